/*
 * Tests the UniLib helpers and the RF card-frame parsing. NetClient is run against a loopback
 * listener for JSON lines, split multibyte reads and a connect that times out. Md5Checksum,
 * PipeData and CustomMessageBox get one check each. FedSerialRF exposes TokSerialRF's read buffer
 * so bytes can be fed without a port. Pty supplies a real pseudo-terminal for the port tests.
 * Touches land in the shared Singleton<RFReader> queue, so the tests that read touches drain it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using UniLib;
using Xunit;

namespace AxManager.Tests
{
    public class UniLibTests
    {
        [Fact]
        public void NetClientSendsJsonLinesAndHandsOnWhatItReceives()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // the connect.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            NetClient client = new NetClient();
            string received = null;
            // The handler receives each line with its trailing newline, as the PONG check shows.
            client._ParseReceivedData = data => received = data;

            client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port).Wait();
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                Assert.Equal(NetClient.ConnectState.Connected, client.State);
                // The dictionary goes out as one compact JSON line, keys in insertion order.
                client.Send(new Dictionary<string, object> { { "ID", "PING" }, { "n", 1 } });
                StreamReader reader = new StreamReader(peer.GetStream());
                Assert.Equal("{\"ID\":\"PING\",\"n\":1}", reader.ReadLine());

                byte[] reply = Encoding.UTF8.GetBytes("{\"ID\":\"PONG\"}\n");
                peer.GetStream().Write(reply, 0, reply.Length);
                Assert.True(SpinWait.SpinUntil(() => received != null, 5000));
                Assert.Equal("{\"ID\":\"PONG\"}\n", received);

                // A line that comes in two reads, cut inside a Korean character, is handed on whole.
                received = null;
                // Bytes 0 to 6 are {"ID":" and byte 7 is the first of the three UTF-8 bytes of 카,
                // so the 8-byte write cuts that character. The pause keeps the two writes apart in
                // time.
                byte[] split = Encoding.UTF8.GetBytes("{\"ID\":\"카드\"}\n");
                peer.GetStream().Write(split, 0, 8);
                Thread.Sleep(200);
                peer.GetStream().Write(split, 8, split.Length - 8);
                Assert.True(SpinWait.SpinUntil(() => received != null, 5000));
                Assert.Equal("{\"ID\":\"카드\"}\n", received);
                client.Close();
            }
            listener.Stop();
            Assert.Equal(NetClient.ConnectState.Disconnected, client.State);
        }

        [Fact]
        public void NetClientThatTimesOutStaysDisconnected()
        {
            Socket server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            server.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            server.Listen(0);
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            NetClient client = new NetClient();

            // The first connection fills the backlog, so the client's connect goes unanswered for
            // 30 seconds; once it gave up, room is made and the next try of its connect would get
            // through.
            using (TcpClient first = new TcpClient("127.0.0.1", port))
            {
                // Wait returns once the attempt has given up, with the state left Disconnected.
                client.Connect("127.0.0.1", port).Wait();
                Assert.Equal(NetClient.ConnectState.Disconnected, client.State);
                // Accepting and closing the queued first connection frees the backlog. The
                // 10-second spin must then time out, showing that the client makes no new attempt
                // on its own.
                server.Accept().Close();
                Assert.False(SpinWait.SpinUntil(() => client.State != NetClient.ConnectState.Disconnected, 10000));
            }
            server.Close();
        }

        [Fact]
        public void Md5ChecksumOfMemoryAndFile()
        {
            byte[] data = Encoding.ASCII.GetBytes("abc");
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, data);

            // This is the standard MD5 digest of "abc" in lowercase hex, and both the memory and
            // the file path must give it.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Checksum.FromMemory(data));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Checksum.FromFile(path));
            File.Delete(path);
            // A missing file yields an empty string instead of throwing.
            Assert.Equal("", Md5Checksum.FromFile(path));
        }

        [Fact]
        public void PipeDataLineShowsTimeTypeAndContent()
        {
            // Only the time of day is printed, as HH:mm:ss with leading zeros, and
            // default(MessageType) appears as 0.
            PipeData data = new PipeData(default(MessageType), "카드 터치") { Timestamp = new DateTime(2026, 12, 13, 14, 5, 9) };

            Assert.Equal("[14:05:09] [0] 카드 터치", data.ToString());
        }

        [Fact]
        public void CustomMessageBoxShowsAndCloses()
        {
            string shown = null;
            // A WinForms timer ticks on the UI message loop, which keeps running while Show waits.
            // It finds the box by its title, reads the text of Controls[0] and clicks Controls[1]
            // so that Show returns.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Text == "알림")
                    {
                        // Stopping first keeps a later tick from clicking again.
                        timer.Stop();
                        shown = form.Controls[0].Text;
                        ((Button)form.Controls[1]).PerformClick();
                        break;
                    }
                }
            };
            timer.Start();

            CustomMessageBox.Show("카드를 터치해주세요.");

            timer.Dispose();
            Assert.Equal("카드를 터치해주세요.", shown);
        }
    }

    /// <summary>
    /// TokSerialRF with the serial port's reads fed straight into its read buffer.
    /// </summary>
    public class FedSerialRF : TokSerialRF
    {
        /// <summary>
        /// Appends the bytes after the m_iSizeRead bytes already held, then parses everything held.
        /// A partial frame therefore stays in the buffer until a later call completes it.
        /// </summary>
        public void Feed(byte[] bytes)
        {
            Array.Copy(bytes, 0, m_bufRead, m_iSizeRead, bytes.Length);
            m_iSizeRead += bytes.Length;
            ParseSerialData();
        }

        /// <summary>
        /// Wraps an id as STX, the id, CR LF and ETX, so a 10-character id makes a 14-byte frame.
        /// </summary>
        public static byte[] Frame(string cid)
        {
            return Encoding.ASCII.GetBytes("\u0002" + cid + "\r\n\u0003");
        }

        /// <summary>
        /// Returns the bytes still held after parsing, as ASCII.
        /// </summary>
        public string Held()
        {
            return Encoding.ASCII.GetString(m_bufRead, 0, m_iSizeRead);
        }
    }

    /// <summary>
    /// A socat pty pair in a new folder: Port is the reader's end, and Write writes at the other.
    /// Mono opens Port only with stubs/rf-reader/ptyshim.c preloaded, as the README's test command
    /// does.
    /// </summary>
    public sealed class Pty : IDisposable
    {
        public readonly string Port;
        private readonly FileStream _card;
        /// <summary>
        /// A random folder name keeps parallel or repeated runs from sharing links.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Process _socat;

        public Pty()
        {
            Directory.CreateDirectory(_dir);
            Port = _dir + "/rf";
            // socat links each end of the pty pair to a name in the folder. The spin waits up to 5
            // s for both links before the card end is opened for writing.
            _socat = Process.Start("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + _dir + "/card");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Port) && File.Exists(_dir + "/card"), 5000));
            _card = new FileStream(_dir + "/card", FileMode.Open, FileAccess.Write);
        }

        public void Write(byte[] bytes)
        {
            _card.Write(bytes, 0, bytes.Length);
            _card.Flush();
        }

        /// <summary>
        /// Closes the writer before killing socat, and waits for socat to exit before deleting the
        /// folder and its links.
        /// </summary>
        public void Dispose()
        {
            _card.Dispose();
            _socat.Kill();
            _socat.WaitForExit();
            Directory.Delete(_dir, true);
        }
    }

    public class RFFrameTests
    {
        /// <summary>
        /// Dequeues until an empty string comes back, which marks an empty queue. Called at a
        /// test's start, it clears touches that earlier tests left in the shared singleton.
        /// </summary>
        private static List<string> Touches()
        {
            List<string> cards = new List<string>();
            for (string card = Singleton<RFReader>.Instance.Dequeue(); card != ""; card = Singleton<RFReader>.Instance.Dequeue())
            {
                cards.Add(card);
            }
            return cards;
        }

        private static string NextTouch()
        {
            string card = "";
            // Polls for up to 5 s and returns "" if nothing arrived, so a miss fails the equality
            // check that follows.
            SpinWait.SpinUntil(() => (card = Singleton<RFReader>.Instance.Dequeue()) != "", 5000);
            return card;
        }

        [Fact]
        public void PortIsReadAgainAfterItIsClosedAndOpened()
        {
            Touches();
            using (Pty pty = new Pty())
            {
                FedSerialRF rf = new FedSerialRF { ComPort = pty.Port };
                rf.OpenSerialPort();
                pty.Write(FedSerialRF.Frame("PT12345678"));
                Assert.Equal("PT12345678", NextTouch());

                // The same object must pick up reads again after the port is closed and reopened.
                rf.CloseSerialPort();
                rf.OpenSerialPort();
                pty.Write(FedSerialRF.Frame("PT87654321"));
                Assert.Equal("PT87654321", NextTouch());
                rf.CloseSerialPort();
            }
        }

        [Fact]
        public void NoiseThatFillsTheReadBufferLosesNoBytes()
        {
            using (Pty pty = new Pty())
            {
                FedSerialRF rf = new FedSerialRF { ComPort = pty.Port };
                // 4200 noise bytes come before the frame. Held must still end with the whole frame
                // within 20 s, so no byte may be dropped when the buffer fills.
                List<byte> bytes = new List<byte>(Enumerable.Repeat((byte)'x', 4200));
                bytes.AddRange(FedSerialRF.Frame("NZ12345678"));

                rf.OpenSerialPort();
                pty.Write(bytes.ToArray());
                Assert.True(SpinWait.SpinUntil(() => rf.Held().EndsWith("\u0002NZ12345678\r\n\u0003"), 20000));
                rf.CloseSerialPort();
            }
        }

        [Fact]
        public void FramesBecomeCardTouchesAndBadBytesAreSkipped()
        {
            Touches();
            FedSerialRF rf = new FedSerialRF();

            rf.Feed(FedSerialRF.Frame("AB12345678"));
            Assert.Equal(new[] { "AB12345678" }, Touches());

            // 0x41 is 'A', then a lone ETX and an extra STX. None of these may become a touch, and
            // only the frame that follows counts.
            List<byte> junkFirst = new List<byte> { 0x41, 0x03, 0x02 };
            junkFirst.AddRange(FedSerialRF.Frame("CD12345678"));
            rf.Feed(junkFirst.ToArray());
            Assert.Equal(new[] { "CD12345678" }, Touches());

            List<byte> two = new List<byte>(FedSerialRF.Frame("EF12345678"));
            two.AddRange(FedSerialRF.Frame("GH12345678"));
            // Two frames in one feed become two touches, in order.
            rf.Feed(two.ToArray());
            Assert.Equal(new[] { "EF12345678", "GH12345678" }, Touches());
        }

        [Fact]
        public void FrameSplitAcrossReadsIsJoined()
        {
            Touches();
            FedSerialRF rf = new FedSerialRF();
            byte[] frame = FedSerialRF.Frame("IJ12345678");

            // The first 6 bytes (STX and IJ1234) give no touch, and the remaining 8 complete the
            // 14-byte frame.
            rf.Feed(new ArraySegment<byte>(frame, 0, 6).ToArray());
            Assert.Empty(Touches());
            rf.Feed(new ArraySegment<byte>(frame, 6, 8).ToArray());
            Assert.Equal(new[] { "IJ12345678" }, Touches());
        }
    }
}
