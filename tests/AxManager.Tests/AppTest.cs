/*
 * Base for the UI tests. Each test object starts a Node server on a free loopback port, points the
 * shared WebSocketManager at it, drains leftover replies and card reads, and runs a 50 ms WinForms
 * timer that answers modal dialogs. Replies reach a Singleton queue through a handler added once
 * in the static constructor, and Request and the forms both read from that queue. The manager, the
 * queue, the card reader and the registry key are process-wide, so the assembly attribute turns
 * off parallel test runs. Dispose undoes the setup in order: timer, forms, connection, then
 * server.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxManager;
using UniLib;
using VELTATIA.Network;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AxManager.Tests
{
    /// <summary>
    /// The timer server's stand-in (stubs/timer-server) on a free loopback port, with its output
    /// kept.
    /// </summary>
    public sealed class StubServer : IDisposable
    {
        /// <summary>
        /// Server stdout lines, filled from the process's output thread; tests search it for the
        /// commands the server logged.
        /// </summary>
        public readonly ConcurrentQueue<string> Output = new ConcurrentQueue<string>();
        public readonly int Port;
        private readonly Process _process;

        public StubServer()
        {
            // Binding port 0 lets the system pick a free port; the listener is stopped at once so
            // the node process can bind that port itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Walks up from the test output directory to the first directory holding a stubs
            // folder; if there is none, GetDirectoryName finally returns null and Path.Combine
            // throws.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir);
            }

            _process = Process.Start(new ProcessStartInfo("node", "server.js " + Port)
            {
                WorkingDirectory = Path.Combine(dir, "stubs", "timer-server"),
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            _process.OutputDataReceived += (s, e) => { if (e.Data != null) Output.Enqueue(e.Data); };
            _process.BeginOutputReadLine();
            // Waits up to 10 s for a line containing "listening" and then goes on either way; a
            // server that never started shows up as the connect assertion failing.
            SpinWait.SpinUntil(() => Output.Any(line => line.Contains("listening")), 10000);
        }

        public void Dispose()
        {
            // Waiting for exit ensures the process is gone before the next test starts its own.
            _process.Kill();
            _process.WaitForExit();
        }
    }

    /// <summary>
    /// Each test gets a new stand-in server, the program's connection to it wired as Program.Main
    /// wires it, and an answer to every dialog the code opens: message boxes are recorded in
    /// Messages and answered with Answer; another modal form is handed once to OnDialog.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the server is up when Connect
        /// runs.
        /// </summary>
        protected readonly StubServer Server = new StubServer();
        protected readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Result given to every message box; tests change it before clicks whose confirmation
        /// should be refused.
        /// </summary>
        protected DialogResult Answer = DialogResult.Yes;
        /// <summary>
        /// Used once: cleared as soon as it is handed to a modal form.
        /// </summary>
        protected Action<Form> OnDialog;
        protected MainForm Main;
        /// <summary>
        /// A WinForms timer ticks only while messages are pumped, which happens in a dialog's modal
        /// loop or in Wait's DoEvents.
        /// </summary>
        private readonly System.Windows.Forms.Timer _dialogTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Fonts, the registry key and the reply handler are set once per process; adding the
        /// handler per test object would enqueue each reply once for every test run so far.
        /// </summary>
        static AppTest()
        {
            FontManager.InitializeFont("PretendardVariable.ttf", 12f);
            FontManager.InitializeFont("PretendardVariable.ttf", 16f);
            FontManager.InitializeFont("PretendardVariable.ttf", 24f);
            FontManager.InitializeFont("PretendardVariable.ttf", 11f, System.Drawing.FontStyle.Bold);
            FontManager.InitializeFont("PretendardVariable.ttf", 9f, System.Drawing.FontStyle.Bold);
            FontManager.InitializeFont("PretendardVariable.ttf", 9f);
            RegistryManager.Instance.SetSoftwareKey("AxKiosk\\AxManagerTest");
            WebSocketManager.Instance.OnMessageReceived += (s, e) => Singleton<ConcurrentQueue<string>>.Instance.Enqueue(e);
        }

        protected AppTest()
        {
            WebSocketManager.Instance.SetUrl("ws://127.0.0.1:" + Server.Port);
            WebSocketManager.Instance.Connect();
            Assert.True(SpinWait.SpinUntil(() => WebSocketManager.Instance.IsConnected, 10000));
            // The || reads the card reader only once the reply queue is empty, so replies are
            // drained first and then one reader entry per turn, until TryDequeue fails and Dequeue
            // returns an empty string.
            while (Singleton<ConcurrentQueue<string>>.Instance.TryDequeue(out string _) || Singleton<RFReader>.Instance.Dequeue() != "")
            {
            }

            _dialogTimer.Interval = 50;
            _dialogTimer.Tick += AnswerDialogs;
            _dialogTimer.Start();
        }

        private void AnswerDialogs(object sender, EventArgs e)
        {
            // The modal forms are copied first because answering one closes it and changes
            // OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            {
                // Message boxes are recognised by type name, and their text is read from the
                // private msgbox_text field; setting DialogResult ends their ShowDialog with
                // Answer.
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)Field<object>(form, "msgbox_text"));
                    form.DialogResult = Answer;
                }
                else if (OnDialog != null)
                {
                    // Run after this tick, so that a dialog it opens in turn is answered too.
                    form.BeginInvoke(OnDialog, form);
                    // Clearing it keeps the same form from being handed over again on the next
                    // tick.
                    OnDialog = null;
                }
            }
        }

        protected MainForm Open(int level)
        {
            Main = new MainForm(level);
            Main.Show();
            return Main;
        }

        /// <summary>
        /// Runs the UI, timers included, until done() holds or the time passes.
        /// </summary>
        protected static bool Wait(Func<bool> done, int milliseconds = 10000)
        {
            // DoEvents runs pending timer ticks and BeginInvoke calls, so replies and dialogs are
            // handled while waiting. done() is checked once more at the end, so a condition met at
            // the deadline still counts. With a done that is always false, this is a plain pump
            // for the given time.
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        protected static T Field<T>(object target, string name)
        {
            // Walks up the base types because GetField does not return private fields declared on
            // a base class; a wrong T throws InvalidCastException.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
            throw new MissingFieldException(name);
        }

        protected static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls; Single throws when no control, or more than one, has
            // the name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        protected static void Click(Control parent, string name)
        {
            // Button.PerformClick does nothing unless the button can be selected, so a hidden or
            // disabled button is skipped without an error.
            Find<Button>(parent, name).PerformClick();
        }

        /// <summary>
        /// Sends a request before any form drains the replies, and returns the reply.
        /// </summary>
        protected static Dictionary<string, string> Request(Action send)
        {
            // Takes the first reply in the queue whatever request it answers, so only one request
            // may be waiting at a time; values are read as strings, so an error of 0 comes back as
            // "0".
            send();
            string reply = null;
            Assert.True(SpinWait.SpinUntil(() => Singleton<ConcurrentQueue<string>>.Instance.TryDequeue(out reply), 5000));
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(reply);
        }

        protected static void RegisterCard(int idx, string card, int charge = 0)
        {
            // A charge of 0 or less skips the charge request; each reply sent must carry error
            // "0".
            Assert.Equal("0", Request(() => WebSocketManager.Instance.SendRegisterCard(idx, card))["error"]);
            if (charge > 0)
            {
                Assert.Equal("0", Request(() => WebSocketManager.Instance.SendChargeToCard(card, charge))["error"]);
            }
        }

        public void Dispose()
        {
            // The timer stops first so no tick touches forms being disposed, and the forms are
            // copied because disposing removes them from OpenForms; ForceDisconnect runs before
            // the server is killed so the dropped connection does not raise OnDisconnected.
            _dialogTimer.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                form.Dispose();
            }
            WebSocketManager.Instance.ForceDisconnect();
            Server.Dispose();
        }
    }
}
