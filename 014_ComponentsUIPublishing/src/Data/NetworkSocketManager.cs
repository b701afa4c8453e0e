using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Components.UI.Publishing.Data
{
    public static class NetworkSocketManager
    {
        #region Methods
        /// <summary>
        /// Sends an initial Hello message to the SMTP host and confirms that the connection is valid and 
        /// can be reached.  Follows the SMTP protocol.
        /// 
        /// Note: This doesn't check if the sender's mail address (the user credentials) is valid.
        /// </summary>
        public static Task<bool> TestSMTP_Async(SMTPData data)
        {
            // Runs as LongRunning on its own thread because the test blocks on connect and receive
            // waits.
            return Task.Factory.StartNew(new Func<object, bool>((smtp) =>
            {
                bool socketTestResult = false;

                // Make sure the SMTP instance has all the properties needed for the test.
                if (smtp is SMTPData && ((SMTPData)smtp).HasVerifyProperties())
                {
                    try
                    {
                        SMTPData    smtpData        = (SMTPData)smtp;
                        // Only the first address that DNS resolves is tried. A lookup failure ends
                        // up in the catch and gives false.
                        IPEndPoint  remoteEndPoint  = new IPEndPoint(Dns.GetHostEntry(smtpData.Host).AddressList[0], smtpData.Port);
                        Socket      socket          = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                        // SendTimeout is in milliseconds, so this allows sends only 2 ms.
                        socket.SendTimeout          = 2;

                        using (socket)
                        {
                            
                            // The connect is started asynchronously so it can be bounded by the
                            // two-second wait below.
                            IAsyncResult beginConnectResult = socket.BeginConnect(remoteEndPoint, null, null);

                            // Block the thread for a certain amount of time.
                            if (beginConnectResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(2), true))
                            {
                                // Finish the connection test.
                                socket.EndConnect(beginConnectResult);

                                // With 1024 bytes of buffer available, let's wait for the SMTP server to send back some information.
                                DateTime greetingDeadline = DateTime.UtcNow + TimeSpan.FromSeconds(10);
                                while (socket.Available == 0)
                                {
                                    // This wait is bounded to ten seconds. A server that never
                                    // sends a greeting ends up in the catch and gives false.
                                    if (DateTime.UtcNow > greetingDeadline)
                                        throw new TimeoutException();
                                    Task.Delay(100).Wait();
                                }

                                byte[] bytesReceived = new byte[1024];

                                // Reads only the bytes available at this moment, and more than
                                // 1024 of them would throw. The reply code is taken from the first
                                // three characters, and a short or non-numeric reply throws into
                                // the catch.
                                socket.Receive(bytesReceived, 0, socket.Available, SocketFlags.None);

                                int responseValue = Convert.ToInt32(Encoding.UTF8.GetString(bytesReceived).Substring(0, 3));

                                // 220 is the SMTP service-ready greeting. Any other code leaves
                                // the result false.
                                if (responseValue == 220)
                                {
                                    byte[] sendData = Encoding.ASCII.GetBytes(String.Format("HELO {0}\r\n", Dns.GetHostName()));
                                    socket.Send(sendData, 0, sendData.Length, SocketFlags.None);

                                    DateTime replyDeadline = DateTime.UtcNow + TimeSpan.FromSeconds(10);
                                    while (socket.Available == 0)
                                    {
                                        if (DateTime.UtcNow > replyDeadline)
                                            throw new TimeoutException();
                                        System.Threading.Tasks.Task.Delay(100).Wait();
                                    }

                                    bytesReceived = new byte[1024];
                                    socket.Receive(bytesReceived, 0, socket.Available, SocketFlags.None);

                                    responseValue = Convert.ToInt32(Encoding.UTF8.GetString(bytesReceived).Substring(0, 3));

                                    // 250 accepts the HELO, and only this code marks the test as
                                    // passed.
                                    if (responseValue == 250)
                                    {
                                        // The connection was successful.
                                        socketTestResult = true;

                                        // SMTP requires the client to send "quit" in order to disconnect.
                                        sendData = Encoding.ASCII.GetBytes("QUIT");
                                        // Sent without CRLF, so the server may not treat it as a
                                        // complete command. The result is already set, and
                                        // disposing the socket closes the connection either way.
                                        socket.Send(sendData, 0, sendData.Length, SocketFlags.None);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        socketTestResult = false;
                    }
                }

                return socketTestResult;

            }), data, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
        #endregion
    }
}
