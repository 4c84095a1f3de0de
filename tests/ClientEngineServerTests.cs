using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using evberia.ClientManager.ClientEngineNet;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.FileServiceNet;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.Business.Managers;
using evberia.ClientManager.DataAccess.MsSqlBroker;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The engine's jobs against the content server (ServerFixture): package Demo published through the server as
    /// the uploader does (its unit U in SETUP state, to be installed), and assigned to the terminal's group in DataAccess.
    /// </summary>
    [Collection("Server")]
    public class ClientEngineServerTests : EngineTest
    {
        static int lastCustomer = Environment.TickCount & 0xFFFFF;
        readonly int customer = ++lastCustomer * 10 + 3;
        readonly ServerFixture server;
        readonly FileService service;
        readonly byte[] media = new byte[150000];

        public ClientEngineServerTests(ServerFixture server)
        {
            this.server = server;
            WriteProfile(server.Port, "WEB");
            service = new FileService { Url = server.Url + "FileServiceNet/FileService.asmx" };
            new Random(3).NextBytes(media);
        }

        /// <summary>Publishes the next version of Demo: unit U (WEB) holding index.html (text, written that day of 2024)
        /// and media.bin (the same in each version); returns the zip.</summary>
        byte[] Publish(string text, int day = 2)
        {
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (var file in new[] { Tuple.Create("index.html", Encoding.UTF8.GetBytes(text)), Tuple.Create("media.bin", media) })
                {
                    ZipArchiveEntry entry = archive.CreateEntry(file.Item1, CompressionLevel.NoCompression);
                    entry.LastWriteTime = new DateTime(2024, 1, file.Item1 == "index.html" ? day : 1);
                    using (Stream stream = entry.Open())
                        stream.Write(file.Item2, 0, file.Item2.Length);
                }
            }
            Guid guid = Guid.NewGuid();
            RepositoryResult sent = service.UploadUnitEx(new UploadUnitQueryEx { CustomerID = customer, PackageName = "Demo", UnitName = "U",
                Guid = guid, Buffer = zip.ToArray(), Offset = 0, Size = (int)zip.Length });
            Assert.True(sent.Result, sent.Message);
            ContentPackage package = new ContentPackage { CustomerID = customer, Name = "Demo", KeyUnit = "U" };
            package.Add(new ContentUnit { Name = "U", ContentType = ContentType.WEB, KeyFile = "index.html", Status = UnitStatus.SETUP });
            Assert.True(service.PublishPackageAsync(new PublishPackageAsyncQuery { PackageXML = package.SaveToXml(), Guid = guid }).Result);
            WaitFor(() => service.CheckPublishingState(new CheckPublishingStateQuery { Guid = guid }).State == PublishingState.Done);
            return zip.ToArray();
        }

        /// <summary>The terminal registered, in a group whose next assignment is Demo of that version, due and played after download.</summary>
        void Assign(int version)
        {
            Sql("INSERT INTO dbo.terminals (terminal_id, customer_id) VALUES ('" + terminal + "', " + customer + ")");
            GroupManager groups = new GroupManager();
            Group group = groups.AddGroup("lobby", "", customer);
            groups.AddTerminalToGroup(group.GroupID, terminal);
            int package = new PackageManager().AddPackage("Demo", customer, null, 1, false, "").PackageID;
            new AssignmentManager().SetNextAssignment(group.GroupID, package, DateTime.Now.AddHours(-2), DateTime.Now.AddHours(-1), true, version);
        }

        static void Sql(string text)
        {
            using (IDbConnection connection = DbConnectionHolder.GetDbConnection())
            {
                connection.Open();
                IDbCommand command = connection.CreateCommand();
                command.CommandText = text;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The terminal's row as the server keeps it (package, next and current state text).</summary>
        GroupTerminal State()
        {
            GroupManager groups = new GroupManager();
            return groups.GetGroupTerminals(groups.GetGroupForTerminal(terminal).GroupID).Cast<GroupTerminal>().Single();
        }

        void Download(int version)
        {
            engine.TryDownloadContent();
            WaitFor(() => State().NextUnitSummaryState == "Downloaded: Demo v." + version);
        }

        [Fact]
        public void AssignedPackageIsDownloadedInTheBackground()
        {
            byte[] zip = Publish("one");
            Assign(1);
            Start(customer);
            Download(1);

            Assert.Equal(zip, File.ReadAllBytes(Path.Combine(profile.DownloadDirExpanded, "U.zip,1")));
            Assert.Equal(new object[] { "Demo", 1 }, new object[] { State().PackageName, State().PackageVersion });
            TerminalStatistic unit = new StatisticManager().GetTerminalStatistic(terminal, "Demo", 1).Cast<TerminalStatistic>().Single();
            Assert.True(unit.EndDownload >= unit.BeginDownload && unit.BeginDownload > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void FinishedDownloadIsInstalledPlayedAndReported()
        {
            Publish("one");
            Assign(1);
            Start(customer);
            WaitFor(() => Running() == 1);
            Download(1);
            engine.TryInstallContent();

            string key = Key("U", 1, "index.html");
            Assert.Equal("one", File.ReadAllText(key));
            Assert.Equal("Playing: Demo v.1", State().CurrentUnitSummaryState);
            ClientContent saved = new ClientContent();
            Assert.True(saved.Load(data + "ContentProfile.xml") && saved.PackageName == "Demo" && saved.CheckFiles());
            WaitFor(() => PlayerRuns().Length == 2 && Running() == 1);
            Assert.Equal(new[] { "(none)", key }, PlayerRuns());
        }

        [Fact]
        public void NewerUnitIsDownloadedAsTheDifferenceToTheOlderOne()
        {
            byte[] first = Publish("one");
            Publish("two", 3);
            Assign(2);
            Start(customer);
            File.WriteAllBytes(Path.Combine(profile.DownloadDirExpanded, "U.zip,1"), first);
            Download(2);
            engine.TryInstallContent();

            Assert.True(File.Exists(Path.Combine(server.RepositoryRoot, customer.ToString(), "Demo", "U.diff,1-2")));
            Assert.Equal("two", File.ReadAllText(Key("U", 2, "index.html")));
            Assert.Equal(media, File.ReadAllBytes(Key("U", 2, "media.bin")));
        }

        [Fact]
        public void ScreenshotIsUploadedAndAServerErrorIsLogged()
        {
            Assign(1);
            Start(customer);
            Assert.False(engine.TryUploadScreenshot());
            byte[] jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            File.WriteAllBytes(data + "TerminalScreenshot.jpg", jpeg);
            Assert.True(engine.TryUploadScreenshot());
            Assert.Equal(jpeg, ScreenshotManager.GetScreenshot(terminal).Picture);

            // the database loses a function: the server answers one item, its error, and nothing is downloaded
            Sql("ALTER FUNCTION dbo.GetTerminalTimeZoneIndex(text) RENAME TO GetTerminalTimeZoneIndexOff");
            try
            {
                engine.TryDownloadContent();
            }
            finally
            {
                Sql("ALTER FUNCTION dbo.GetTerminalTimeZoneIndexOff(text) RENAME TO GetTerminalTimeZoneIndex");
            }
            Assert.Contains("Check available content failed, server result: ", File.ReadAllText(data + "error.log"));
            Assert.Empty(Directory.GetFiles(profile.DownloadDirExpanded));
        }
    }
}
