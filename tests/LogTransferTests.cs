using System;
using System.IO;
using System.Threading;
using ClientLibraryNet;
using evberia.ClientManager.LogTransferClient;
using ProfileLibraryNet;
using Xunit;

namespace Tests
{
    /// <summary>
    /// LogTransferClient driven as its host does (Init, Start, wait, Stop) against the LogTransferService
    /// stand-in on AspNetHost. The first pass of the send thread sends at once when Logging.TransferTime is the
    /// current minute; later checks come once a minute, so each phase below is one Start..Stop.
    /// </summary>
    [Collection("Server")]
    public class LogTransferTests : IDisposable
    {
        static readonly string QuickLog = Path.Combine(Path.GetTempPath(), "ClientEngineNet.log");
        readonly ServerFixture site;
        readonly string data = Path.Combine(Path.GetTempPath(), "ltc-" + Guid.NewGuid().ToString("N"));
        readonly string terminal = Guid.NewGuid().ToString("N");
        readonly ErrorLogObject errorLog;
        readonly string today;
        static readonly Random Random = new Random();
        static readonly string[] Due = { "TS-2020-01-01.log", "Statistic/Online20200101.xml", "ext/player.log" };

        public LogTransferTests(ServerFixture site)
        {
            // the first pass sends only within the minute of TransferTime
            if (DateTime.Now.Second >= 55)
                Thread.Sleep((61 - DateTime.Now.Second) * 1000);
            this.site = site;
            today = string.Format("TS-{0:yyyy-MM-dd}.log", DateTime.Now);
            Directory.CreateDirectory(Path.Combine(data, "Statistic"));
            Directory.CreateDirectory(Path.Combine(data, "ext"));
            errorLog = new ErrorLogObject(Path.Combine(data, "error.log"));
            Write("TS-2020-01-01.log", 5000);
            Write(today, 10);
            Write(Path.Combine("Statistic", "Online20200101.xml"), 4096);
            Write(Path.Combine("Statistic", string.Format("Online{0:yyyyMMdd}.xml", DateTime.Now)), 10);
            Write(Path.Combine("ext", "player.log"), 100);
        }

        public void Dispose()
        {
            Directory.Delete(data, true);
        }

        void Write(string name, int size)
        {
            byte[] bytes = new byte[size];
            Random.NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(data, name), bytes);
        }

        TerminalProfile Profile(bool enable, string password, int transferTime)
        {
            TerminalProfileClass profile = new TerminalProfileClass();
            profile.FileServer.Url = "127.0.0.1";
            profile.FileServer.Port = (short)site.Port;
            profile.TerminalServer.User = "demo";
            profile.TerminalServer.Password = password;
            profile.Logging.EnableTransfer = enable;
            profile.Logging.TransferServiceLog = true;
            profile.Logging.TransferOnlineLog = true;
            profile.Logging.TransferTime = transferTime;
            ExternLogClass ext = new ExternLogClass();
            ext.LogPath = Path.Combine(data, "ext");
            ext.FilePattern = "*";
            ext.LogExtension = "log";
            profile.Logging.ExternLogs.Add(ext);
            return profile;
        }

        static int Now
        {
            get { return DateTime.Now.Hour * 60 + DateTime.Now.Minute; }
        }

        string Stored(string name)
        {
            return Path.Combine(site.SiteFolder, "App_Data", "LogTransfer", terminal, name);
        }

        // runs one pass: Start, wait until done() or the time is up, Stop
        static void Run(LogTransferClient client, Func<bool> done, int seconds)
        {
            client.Start();
            for (int i = 0; i < seconds * 10 && !done(); i++)
                Thread.Sleep(100);
            client.Stop();
        }

        void AssertSent(bool sent)
        {
            foreach (string name in Due)
            {
                Assert.Equal(sent, File.Exists(Stored(Path.GetFileName(name))));
                Assert.Equal(!sent, File.Exists(Path.Combine(data, name)));
            }
            Assert.True(File.Exists(Path.Combine(data, today)));
            Assert.False(File.Exists(Stored(today)));
        }

        [Fact]
        public void DueLogFilesArriveByteForByteAndAreDeleted()
        {
            byte[][] contents = Array.ConvertAll(Due, name => File.ReadAllBytes(Path.Combine(data, name)));
            LogTransferClient client = new LogTransferClient();
            client.Init(terminal, data, data, Profile(true, "demo", Now), errorLog);
            Run(client, () => File.Exists(Stored("player.log")), 20);

            AssertSent(true);
            for (int i = 0; i < Due.Length; i++)
                Assert.Equal(contents[i], File.ReadAllBytes(Stored(Path.GetFileName(Due[i]))));
        }

        [Fact]
        public void WrongPasswordStoresNothingAndLogsTheFailure()
        {
            long start = File.Exists(QuickLog) ? new FileInfo(QuickLog).Length : 0;
            // the outcome that SendAllFiles logs after the fifth failed pass (5 s apart) of this client
            // (other runs may log to the same file)
            Func<string> outcome = () =>
            {
                int failures = 0;
                using (FileStream stream = new FileStream(QuickLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Position = start;
                    foreach (string line in new StreamReader(stream).ReadToEnd().Split('\n'))
                        if (line.Contains(data) && line.Contains("can't be transferred"))
                            failures++;
                        else if (failures == 5 && line.Contains("\tSendAllFiles "))
                            return line.Trim();
                }
                return null;
            };
            LogTransferClient client = new LogTransferClient();
            client.Init(terminal, data, data, Profile(true, "wrong", Now), errorLog);
            Run(client, () => outcome() != null, 40);

            AssertSent(false);
            Assert.EndsWith("SendAllFiles failed", outcome());
            Assert.Contains("Log file TS-2020-01-01.log can't be transferred", File.ReadAllText(Path.Combine(data, "error.log")));
        }

        [Fact]
        public void NothingIsSentWhileTransferIsOffAndSetPropertiesTakesEffect()
        {
            LogTransferClient client = new LogTransferClient();
            client.Init(terminal, data, data, Profile(false, "demo", Now), errorLog);
            Run(client, () => false, 1);
            AssertSent(false);

            client.SetProperties(Profile(true, "demo", (Now + 30) % 1440));
            Run(client, () => false, 1);
            AssertSent(false);

            client.SetProperties(Profile(true, "demo", Now));
            Run(client, () => File.Exists(Stored("player.log")), 20);
            AssertSent(true);
        }
    }
}
