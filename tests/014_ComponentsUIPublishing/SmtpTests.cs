using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Components.UI.Config;
using Components.UI.Publishing.Data;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Xunit;

namespace Components.UI.Publishing.Tests
{
    // The panels that hold these steps are WPF controls, which don't load under Mono: their steps are
    // run here through the classes they call.
    public class SmtpTests
    {
        static SMTPData Settings(string host, int port)
        {
            return new SMTPData
            {
                Host = host, Port = port, Sender = "noreply@publisher.example", Recipient = "recipient@mail.example",
                UseAuthentication = true, EnableSSL = true, Username = "producer", Password = "p&ss=word"
            };
        }

        // The SMTP panel writes the tested settings into the account's export location, which is saved
        // with the account and read back when the panel loads.
        [Fact]
        public void SettingsAreSavedInTheAccountAndReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "publishing-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.eAppData_local_dir, folder);
                PublishingServices.Initialize();
                var account = new Account { PresetName = "Mail", SiteName = "SMTP", SiteID = Guid.NewGuid() };
                AccountManager.Accounts.Add(account);
                // The location is saved with the account's encoding.
                account.SelectedEncodingGroup = PublishingServices.RenderPresets.First(group => group.Name == "Same as Source");
                account.RemoteMediaLocation = Settings("mail.example", 587).GetExportLocation();
                Assert.True(PublishingServices.Save());

                PublishingServices.Initialize();
                SMTPData loaded = SMTPData.FromExportLocation(AccountManager.Find(account.ID).RemoteMediaLocation);

                Assert.Equal("mail.example", loaded.Host);
                Assert.Equal(587, loaded.Port);
                Assert.Equal("noreply@publisher.example", loaded.Sender);
                Assert.Equal("recipient@mail.example", loaded.Recipient);
                Assert.True(loaded.UseAuthentication && loaded.EnableSSL);
                Assert.Equal("producer", loaded.Username);
                Assert.Equal("p&ss=word", loaded.Password);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task IncompleteSettingsAreRefusedWithoutAConnection()
        {
            var noServer = Settings("", 25);
            var badSender = Settings("mail.example", 25);
            badSender.Sender = "not an address";
            var noPassword = Settings("mail.example", 25);
            noPassword.Password = "";

            foreach (SMTPData data in new[] { noServer, badSender, noPassword })
            {
                Assert.Equal("", data.GetExportLocation());
                Assert.False(await NetworkSocketManager.TestSMTP_Async(data));
            }
        }

        /// <summary>A server on this machine that greets with the first reply and answers HELO with the second.</summary>
        static async Task<bool> TestAgainst(string greeting, string heloReply)
        {
            var listener = new TcpListener(Dns.GetHostEntry("localhost").AddressList[0], 0);
            listener.Start();
            try
            {
                Task server = Task.Run(() =>
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        byte[] reply = Encoding.ASCII.GetBytes(greeting + "\r\n");
                        stream.Write(reply, 0, reply.Length);
                        stream.Read(new byte[1024], 0, 1024);
                        reply = Encoding.ASCII.GetBytes(heloReply + "\r\n");
                        stream.Write(reply, 0, reply.Length);
                        stream.Read(new byte[1024], 0, 1024);
                    }
                });
                bool result = await NetworkSocketManager.TestSMTP_Async(Settings("localhost", ((IPEndPoint)listener.LocalEndpoint).Port));
                await server;
                return result;
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task ServerIsTestedByItsGreetingAndHeloReply()
        {
            Assert.True(await TestAgainst("220 mail.example ESMTP", "250 mail.example"));
            Assert.False(await TestAgainst("220 mail.example ESMTP", "502 not implemented"));
        }

        // A server that accepts the connection but stops answering, before its greeting or after
        // HELO, fails the test instead of leaving it waiting for ever.
        [Fact]
        public async Task ServerThatStopsAnsweringFailsTheTest()
        {
            foreach (bool greets in new[] { false, true })
            {
                var listener = new TcpListener(Dns.GetHostEntry("localhost").AddressList[0], 0);
                listener.Start();
                try
                {
                    Task<TcpClient> accepted = listener.AcceptTcpClientAsync();
                    Task<bool> test = NetworkSocketManager.TestSMTP_Async(Settings("localhost", ((IPEndPoint)listener.LocalEndpoint).Port));
                    using (TcpClient client = await accepted)
                    {
                        if (greets)
                        {
                            byte[] greeting = Encoding.ASCII.GetBytes("220 mail.example ESMTP\r\n");
                            client.GetStream().Write(greeting, 0, greeting.Length);
                        }
                        Assert.Same(test, await Task.WhenAny(test, Task.Delay(TimeSpan.FromSeconds(30))));
                        Assert.False(await test);
                    }
                }
                finally
                {
                    listener.Stop();
                }
            }
        }
    }
}
