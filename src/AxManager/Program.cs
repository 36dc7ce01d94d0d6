/*
 * Starts the manager program by loading fonts, reading the server address from the registry and
 * connecting a WebSocket, then waiting until that connection is up. Next it runs a login dialog
 * and opens MainForm with the level that dialog returns. Every incoming message is logged with a
 * timestamp and put on a process-wide singleton ConcurrentQueue<string>, so the handler itself
 * does no form work. A disconnect at any later point shows the reason and ends the process.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using UniLib;

namespace AxManager
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // These fonts are registered before any form is built, because every form's
            // constructor calls FontManager.ApplyGlobalFont.
            FontManager.InitializeFont("PretendardVariable.ttf", 12f);
            FontManager.InitializeFont("PretendardVariable.ttf", 16f);
            FontManager.InitializeFont("PretendardVariable.ttf", 24f);
            FontManager.InitializeFont("PretendardVariable.ttf", 11f, System.Drawing.FontStyle.Bold);
            FontManager.InitializeFont("PretendardVariable.ttf", 9f, System.Drawing.FontStyle.Bold);
            FontManager.InitializeFont("PretendardVariable.ttf", 9f);

            // Sets the registry subkey for all later GetString, GetInt and Set calls in this
            // program, including those in SerialPortSettingForm, so it must run before the URL is
            // read.
            RegistryManager.Instance.SetSoftwareKey("AxKiosk\\AxManager");

            string url = RegistryManager.Instance.GetString("ServerURL", "ws://timer-server.example:7699");
            VELTATIA.Network.WebSocketManager.Instance.SetUrl(url);
            VELTATIA.Network.WebSocketManager.Instance.OnDisconnected += (s, e) =>
            {
                MessageBox.Show("서버 연결 오류 발생으로 프로그램을 종료합니다.\n사유: " + e, "네트워크 에러", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            };
            VELTATIA.Network.WebSocketManager.Instance.OnMessageReceived += (s, e) =>
            {
                System.Diagnostics.Trace.WriteLine("Recv time: " + System.DateTime.Now.ToString() + " " + e);
                Singleton<ConcurrentQueue<string>>.Instance.Enqueue(e);
            };
            VELTATIA.Network.WebSocketManager.Instance.Connect();
            int cnt = 0;
            // Polls every 50 ms, with cnt counting the elapsed milliseconds, so after 10000 ms
            // (200 polls) without a connection the process exits silently with code 0.
            while (VELTATIA.Network.WebSocketManager.Instance.IsConnected == false)
            {
                Thread.Sleep(50);
                cnt += 50;
                if (cnt >= 10000)
                {
                    Environment.Exit(0);
                }
            }

            int level = 0;
            // The program continues only if the dialog returns OK with a level of 1 or more;
            // Cancel or a level of 0 or below ends the process.
            using (LoginForm frm = new LoginForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    level = frm.level;
                    if (level < 1)
                    {
                        Environment.Exit(0);
                    }
                }
                else
                {
                    Environment.Exit(0);
                }
            }

            Application.Run(new MainForm(level));
        }
    }
}
