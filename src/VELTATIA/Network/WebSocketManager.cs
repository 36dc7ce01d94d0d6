/*
 * Keeps one WebSocket connection to the timer server. Connect opens it on the thread pool and,
 * once it is open, starts a background thread that reads whole text messages and raises
 * OnMessageReceived for each one. The Send helpers build a JSON object from a command ID and
 * name/value pairs, and they block the caller until the frame is sent. A Send before a successful
 * Connect is dropped with a trace line. _socket, _connected and _forceDisconnected are shared by
 * the caller, the connect task and the receive thread; a loop whose socket has been replaced stays
 * silent when it ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UniLib;

namespace VELTATIA.Network
{
    /// <summary>
    /// WebSocket client of the timer server. A request is one JSON object with ID naming the
    /// command; every text message received is handed on through OnMessageReceived.
    /// </summary>
    public class WebSocketManager : SharedObject
    {
        /// <summary>
        /// Instance kept by Singleton; the public constructor can still make separate objects, each
        /// with its own socket and events.
        /// </summary>
        public static WebSocketManager Instance
        {
            get
            {
                return Singleton<WebSocketManager>.Instance;
            }
        }

        /// <summary>
        /// Raised on the receive thread, not the UI thread, with the full decoded text of one
        /// message; handlers that touch controls have to marshal to the UI thread themselves.
        /// </summary>
        public event EventHandler<string> OnMessageReceived;
        /// <summary>
        /// The reason is the close status and description, an exception message, or empty when the
        /// socket left the Open state without a Close message; not raised after ForceDisconnect or
        /// for a socket that a later Connect replaced.
        /// </summary>
        public event EventHandler<string> OnDisconnected;

        private string _url = "";
        /// <summary>
        /// The most recent socket; ReceiveLoop compares its own socket with it, and Send takes a
        /// snapshot of it.
        /// </summary>
        private ClientWebSocket _socket;
        /// <summary>
        /// Set by ForceDisconnect before the abort and cleared by Connect, so only a drop the
        /// caller did not ask for reaches OnDisconnected.
        /// </summary>
        private bool _forceDisconnected = false;
        private bool _connected = false;

        /// <summary>
        /// Turns false on ForceDisconnect, or once the OnDisconnected handlers have run.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _connected;
            }
        }

        public WebSocketManager()
        {

        }

        public void SetUrl(string url)
        {
            _url = url;
        }

        /// <summary>
        /// Connects in the background and then receives on a thread of its own; a failed connect
        /// only leaves IsConnected false.
        /// </summary>
        public void Connect()
        {
            // The new socket is also held in a local, so the connect task and its receive loop
            // keep working on it even if a later Connect replaces _socket.
            ClientWebSocket socket = new ClientWebSocket();
            _socket = socket;
            _forceDisconnected = false;

            Task.Run(async () =>
            {
                try
                {
                    // The Uri is built inside the try, so a URL that Uri rejects is traced and
                    // dropped like a refused connection, leaving IsConnected false.
                    await socket.ConnectAsync(new Uri(_url), CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Failed to connect to server: " + ex.Message);
                    return;
                }

                // Set before the receive thread starts, so Send works as soon as IsConnected turns
                // true.
                _connected = true;
                // ReceiveLoop waits synchronously on every receive for the life of the connection,
                // so it gets this dedicated thread; as a background thread it does not keep the
                // process alive.
                Thread receiveThread = new Thread(() => ReceiveLoop(socket));
                receiveThread.IsBackground = true;
                receiveThread.Start();
            });
        }

        /// <summary>
        /// Drops the connection without raising OnDisconnected.
        /// </summary>
        public void ForceDisconnect()
        {
            // The flag is set before Abort because aborting ends the pending receive, and the loop
            // checks the flag as it exits; in the other order OnDisconnected could fire for a drop
            // the caller asked for.
            _forceDisconnected = true;
            _connected = false;
            if (_socket != null)
            {
                _socket.Abort();
            }
        }

        private void ReceiveLoop(ClientWebSocket socket)
        {
            // Each receive fills at most 16384 bytes, so longer messages are gathered across
            // reads: 40000 bytes arrive as 16384 + 16384 + 7232, and only the last read has
            // EndOfMessage set.
            byte[] buffer = new byte[16384];
            MemoryStream message = new MemoryStream();
            string reason = "";

            try
            {
                // The loop also ends quietly when the state leaves Open without a Close frame, and
                // reason then stays empty.
                while (socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        // The reason passed on is the close status name followed by the server's
                        // description.
                        reason = result.CloseStatus.ToString() + " " + result.CloseStatusDescription;
                        break;
                    }

                    // A message may come in several frames; it is handed on once it is whole.
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        // Decoding only the whole message keeps intact a multi-byte UTF-8
                        // character that was split between two reads.
                        string text = Encoding.UTF8.GetString(message.ToArray());
                        // SetLength(0) empties the stream so the next message starts fresh in the
                        // same buffer.
                        message.SetLength(0);
                        // Handlers run synchronously on this thread, so a slow handler delays the
                        // reading of the next message.
                        OnMessageReceived?.Invoke(this, text);
                    }
                }
            }
            catch (Exception ex)
            {
                // GetBaseException unwraps the AggregateException that .Result throws, so the
                // reason is the socket error's own message.
                reason = ex.GetBaseException().Message;
            }

            // A replaced socket's loop or a forced drop stays silent; _connected is cleared only
            // after the handlers run, so they still see IsConnected true.
            if (_forceDisconnected == false && socket == _socket)
            {
                OnDisconnected?.Invoke(this, reason);
                _connected = false;
            }
        }

        /// <summary>
        /// fields holds name and value in turn. Sends are made one at a time.
        /// </summary>
        private void Send(string id, params object[] fields)
        {
            // The snapshot stops a concurrent Connect from changing the socket between the check
            // and the send; IsConnected is tested first, so before any successful Connect the
            // possibly null socket is never touched.
            ClientWebSocket socket = _socket;
            if (IsConnected == false || socket.State != WebSocketState.Open)
            {
                Trace.WriteLine("Not connected to server.");
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();
            data["ID"] = id;
            // Pairs are read two at a time, and a trailing name without a value is skipped:
            // ("card", "AB12345678", "amount") yields only card. A repeated name keeps its last
            // value, a name "ID" overwrites the command, and a name that is not a string throws
            // InvalidCastException before anything is sent.
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                data[(string)fields[i]] = fields[i + 1];
            }

            // For SendChargeToCard("AB12345678", 10000) the body is
            // {"ID":"CHARGE_TO_CARD","card":"AB12345678","amount":10000}, with numbers kept as
            // JSON numbers.
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            Lock();
            try
            {
                // Wait blocks the caller until the frame is out, and its AggregateException is
                // unwrapped for the trace below; Unlock is in finally, so a failed send still
                // releases the lock.
                Task.Run(() => socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)).Wait();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error during send: " + ex.GetBaseException().Message);
            }
            finally
            {
                Unlock();
            }
        }

        public void SendManagerLogin(string password)
        {
            Send("MANAGER_LOGIN", "password", password);
        }

        public void SendManagerChangePassword(int level, string password, string newPassword)
        {
            Send("MANAGER_CHANGE_PASSWORD", "level", level, "password", password, "new_password", newPassword);
        }

        public void SendQueryCard(string card)
        {
            Send("QUERY_CARD", "card", card);
        }

        public void SendChargeToCard(string card, int amount)
        {
            Send("CHARGE_TO_CARD", "card", card, "amount", amount);
        }

        public void SendResetCard(string card)
        {
            Send("RESET_CARD", "card", card);
        }

        public void SendRegisterCard(int idx, string card)
        {
            Send("REGISTER_CARD", "idx", idx, "card", card);
        }

        public void SendListCard(int idx)
        {
            Send("LIST_CARD", "idx", idx);
        }

        public void SendCardHistory(int idx, DateTime date)
        {
            // The date goes as text in yyyy-MM-dd form, and the card's index goes under card_idx,
            // not idx.
            Send("CARD_HISTORY_v2", "card_idx", idx, "date", date.ToString("yyyy-MM-dd"));
        }

        public void SendListMachine()
        {
            Send("LIST_MACHINE");
        }

        public void SendMachineHistory(int mid, DateTime date)
        {
            Send("MACHINE_HISTORY_v2", "mid", mid, "date", date.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// secs 0 takes back all the machine's time.
        /// </summary>
        public void SendDeleteTime(int mid, int secs)
        {
            Send("DELETE_TIME", "mid", mid, "secs", secs);
        }

        public void SendRebootPC(int mid)
        {
            Send("REBOOT_PC", "mid", mid);
        }

        public void SendShutdownPC(int mid)
        {
            Send("SHUTDOWN_PC", "mid", mid);
        }

        public void SendRebootAllPC()
        {
            Send("REBOOT_ALL_PC");
        }

        public void SendShutdownAllPC()
        {
            Send("SHUTDOWN_ALL_PC");
        }

        public void SendDailySettlement()
        {
            Send("DAILY_SETTLEMENT");
        }

        public void SendClearDailySettlement()
        {
            Send("CLEAR_DAILY_SETTLEMENT");
        }
    }
}
