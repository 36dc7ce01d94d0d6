/*
 * Keeps one TCP connection and exchanges newline-terminated UTF-8 text over it. Connect opens the
 * socket with a 30-second limit, then Connected starts a receive loop. Each ReceiveCallback
 * decodes the new bytes, passes whole lines to _ParseReceivedData and arms the next receive. Send
 * starts an asynchronous write under the inherited lock. Socket errors and peer shutdown end in
 * Close, after which State reads Disconnected.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UniLib
{
    public class NetClient : SharedObject, IDisposable
    {
        public delegate void ParseReceivedDataFunc(string data);

        public enum ConnectState { 
            Disconnected,
            Connecting,
            Connected
        }

        /// <summary>
        /// Checks run in this order: no socket means Disconnected, an attempt in progress means
        /// Connecting even if the socket already reports connected, and only then does the socket's
        /// own flag decide.
        /// </summary>
        public ConnectState State
        {
            get
            {
                if (_clientSocket == null)
                {
                    return ConnectState.Disconnected;
                }

                if (isConnecting == true)
                {
                    return ConnectState.Connecting;
                }

                if (_clientSocket.Connected == true)
                {
                    return ConnectState.Connected;
                }

                return ConnectState.Disconnected;
            }
        }

        private Socket _clientSocket;
        private byte[] _receiveBuffer = new byte[16384];
        /// <summary>
        /// Text after the last newline received so far, kept until a later read completes the line.
        /// </summary>
        protected string _receivedData = string.Empty;
        private Decoder _decoder = Encoding.UTF8.GetDecoder();
        private bool isConnecting = false;

        /// <summary>
        /// Called on the receive callback's thread with one or more complete lines, each ending in
        /// a newline. If it is set to null, complete lines are logged and discarded.
        /// </summary>
        public ParseReceivedDataFunc _ParseReceivedData;

        public NetClient()
        {
            _ParseReceivedData = ParseReceivedData;
        }

        /// <summary>
        /// Resets leftover text and decoder state so a reconnect starts clean, then races the
        /// connect against the timeout. Only SocketException is caught; any other exception reaches
        /// the caller's await, and finally still clears isConnecting.
        /// </summary>
        public async Task Connect(string hostname, int serverPort)
        {
            try
            {
                _receivedData = string.Empty;
                _decoder.Reset();
                _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                
                _clientSocket.NoDelay = true;
                Trace.WriteLine("Connecting to server......");

                isConnecting = true;

                Task connectTask = _clientSocket.ConnectAsync(hostname, serverPort);
                // Connect attempts give up after 30 seconds; on timeout the socket is closed, which
                // also ends the pending connect.
                Task timeOutTask = Task.Delay(30000);

                // 두 작업 중 먼저 완료되는 것을 기다림
                if (timeOutTask == await Task.WhenAny(connectTask, timeOutTask))
                {
                    Trace.WriteLine("Failed to connect to server [TIMEOUT]");
                    Close();
                    return;
                }

                // 연결 성공 시 처리
                await connectTask.ConfigureAwait(false);
                Connected();
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Socket error during connect: " + ex.Message);
                Close();
            }
            finally
            {
                isConnecting = false;
            }
        }

        /// <summary>
        /// Starts the receive loop; an override that does not call this base method leaves nothing
        /// reading the socket.
        /// </summary>
        protected virtual void Connected()
        {
            Trace.WriteLine("Connected to server.");

            BeginReceive();
            System.Threading.Thread.Sleep(1);
        }

        private void BeginReceive()
        {
            try
            {
                _clientSocket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, SocketFlags.None, ReceiveCallback, _clientSocket);
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Error starting receive: " + ex.Message);
                Close();
            }
        }

        /// <summary>
        /// The State check returns once Close has dropped the socket, so a receive ended by Close
        /// is neither completed nor re-armed.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            if(State == ConnectState.Disconnected)
            {
                return;
            }

            Socket clientSocket = (Socket)ar.AsyncState;

            try
            {
                int bytesRead = clientSocket.EndReceive(ar);

                if (bytesRead > 0)
                {
                    // The decoder holds a multibyte UTF-8 character split across reads, and the text
                    // after the last newline waits in _receivedData, so the parser gets whole lines.
                    char[] chars = new char[_decoder.GetCharCount(_receiveBuffer, 0, bytesRead)];
                    _decoder.GetChars(_receiveBuffer, 0, bytesRead, chars, 0);
                    _receivedData += new string(chars);
                    // Cuts at the last newline. With "a\nb" buffered, iEnd is 2, the parser gets
                    // "a\n" and "b" waits. With no newline, iEnd is 0 and the parser is skipped.
                    int iEnd = _receivedData.LastIndexOf('\n') + 1;
                    string receivedData = _receivedData.Substring(0, iEnd);
                    _receivedData = _receivedData.Substring(iEnd);
                    Trace.WriteLine("Received: " + receivedData);
                    
                    if(_ParseReceivedData != null && iEnd > 0)
                    {
                        _ParseReceivedData(receivedData);
                    }

                    BeginReceive();
                }
                else
                {
                    // A zero-byte read means the server closed its side.
                    Trace.WriteLine("Server disconnected.");
                    Close();
                }
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Error during receive: " + ex.Message);
                Close();
            }
        }

        /// <summary>
        /// The lock only orders the starts of sends; completion is reported in SendCallback.
        /// Without a connected socket, the data is dropped after a log line.
        /// </summary>
        public void Send(string data)
        {
            Lock();

            try
            {
                if (_clientSocket != null && _clientSocket.Connected)
                {
                    byte[] sendData = Encoding.UTF8.GetBytes(data);
                    try
                    {
                        _clientSocket.BeginSend(sendData, 0, sendData.Length, SocketFlags.None, SendCallback, _clientSocket);
                    }
                    catch (SocketException ex)
                    {
                        Trace.WriteLine("Error starting send: " + ex.Message);
                        Close();
                    }
                }
                else
                {
                    Trace.WriteLine("Not connected to server.");
                }
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Error during send: " + ex.Message);
            }
            finally
            {
                Unlock();
            }
        }

        /// <summary>
        /// Null or empty dictionaries send nothing. Otherwise the JSON text gets a trailing
        /// newline, matching the line framing the receive side uses.
        /// </summary>
        public void Send(Dictionary<string, object> data)
        {
            if (data == null || data.Count == 0)
            {
                Trace.WriteLine("No data to send.");
                return;
            }

            try
            {
                string json = JsonConvert.SerializeObject(data);
                Send(json + "\n");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error serializing data: " + ex.Message);
            }
        }

        /// <summary>
        /// Only logs the byte count; a failed send closes the connection.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            Socket clientSocket = (Socket)ar.AsyncState;

            try
            {
                int bytesSent = clientSocket.EndSend(ar);
                Trace.WriteLine(string.Format("Sent {0} bytes.", bytesSent));
            }
            catch (SocketException ex)
            {
                Trace.WriteLine("Error during send: " + ex.Message);
                Close();
            }
        }

        public virtual void Close()
        {
            // Taken out first: Shutdown ends the pending receive, whose callback calls Close too.
            Socket clientSocket = System.Threading.Interlocked.Exchange(ref _clientSocket, null);

            try
            {
                // Shutdown applies only to a socket that is still connected, and the socket is
                // disposed either way. A second Close finds null and just logs.
                if (clientSocket != null && clientSocket.Connected)
                {
                    clientSocket.Shutdown(SocketShutdown.Both);
                    clientSocket.Close();
                }

                if (clientSocket != null)
                {
                    clientSocket.Dispose();
                }
                Trace.WriteLine("Client closed.");
            }
            catch (SocketException se)
            {
                Trace.WriteLine(se.Message);
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Default parser, which ignores the lines; assign _ParseReceivedData to handle them.
        /// </summary>
        private static void ParseReceivedData(string data)
        {

        }
    }
}
