using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Adapters;
using evberia.ClientManager.ContentRepository.FileServiceNet;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.Business.Managers;
using evberia.ClientManager.DataAccess.MsSqlBroker;
using Xunit;

namespace Tests
{
    // FileService.asmx on the running site (ServerFixture), called through the client's proxy and adapter.
    [Collection("Server")]
    public class FileServiceTests
    {
        static int lastCustomer = Environment.TickCount & 0xFFFFF;
        readonly int customer = ++lastCustomer * 10 + 7;
        readonly FileServiceSoapAdapter adapter;
        readonly FileService proxy;

        public FileServiceTests(ServerFixture server)
        {
            adapter = new FileServiceSoapAdapter(ServerFixture.Host, server.Port, "", 0, "", "");
            proxy = new FileService();
            proxy.Url = server.Url + "FileServiceNet/FileService.asmx";
        }

        [Fact]
        public void UnitUploadedInChunksIsPublishedAndServedBack()
        {
            byte[] data = new byte[150000];
            new Random(7).NextBytes(data);
            Guid guid = Guid.NewGuid();
            byte[] buffer = new byte[65536];
            for (int offset = 0; offset < data.Length; offset += buffer.Length)
            {
                int size = Math.Min(buffer.Length, data.Length - offset);
                Array.Copy(data, offset, buffer, 0, size);   // as the uploader sends it: the whole buffer, Size used
                RepositoryResult sent = adapter.UploadUnitEx(new UploadUnitQueryEx { CustomerID = customer, PackageName = "news",
                    UnitName = "video", Guid = guid, Buffer = buffer, Offset = 0, Size = size });
                Assert.True(sent.Result, sent.Message);
            }
            var package = new ContentPackage { CustomerID = customer, Name = "news", KeyUnit = "video" };
            package.Add(new ContentUnit { Name = "video", ContentType = ContentType.Media });
            PublishPackageAsyncResult published = proxy.PublishPackageAsync(new PublishPackageAsyncQuery { PackageXML = package.SaveToXml(), Guid = guid });
            Assert.True(published.Result, published.Message);

            CheckPublishingStateResult state;
            DateTime until = DateTime.Now.AddSeconds(30);
            do
            {
                Thread.Sleep(100);
                state = proxy.CheckPublishingState(new CheckPublishingStateQuery { Guid = guid });
            } while (state.State == PublishingState.Processing && DateTime.Now < until);
            Assert.Equal(PublishingState.Done, state.State);

            GetPackageResult got = adapter.GetPackage(new GetPackageQuery { CustomerID = customer, PackageName = "news" });
            var last = new ContentPackage();
            last.LoadFromXml(got.PackageXML);
            Assert.Equal(new object[] { 1, true, 1, ContentType.Media },
                new object[] { last.Version, last.Uploaded, last.Item("video").Version, last.Item("video").ContentType });

            var served = new MemoryStream();
            DownloadUnitResult part;
            do
            {
                part = adapter.DownloadUnit(new DownloadUnitQuery { CustomerID = customer, PackageName = "news", PackageVersion = 1,
                    UnitName = "video", UnitVertion = 1, Offset = served.Length, Size = 65536 });
                Assert.True(part.Result, part.Message);
                served.Write(part.Buffer, 0, part.Size);
            } while (part.Size > 0);
            Assert.Equal(data, served.ToArray());
        }

        [Fact]
        public void HarmlessMistakesAreAnsweredNotThrown()
        {
            DownloadUnitResult missing = adapter.DownloadUnit(new DownloadUnitQuery { CustomerID = customer, PackageName = "news",
                UnitName = "video", UnitVertion = 9, Size = 100 });
            Assert.False(missing.Result);
            Assert.Contains("video.zip,9", missing.Message);

            CheckAvailableContentResultEx2[] unknown = adapter.CheckAvailableContentEx2(new CheckAvailableContentQuery { CustomerID = customer, TerminalID = "nobody" });
            Assert.Equal(new[] { "Empty", "Empty" }, unknown.Select(r => r.PackageName));
            Assert.All(unknown, r => Assert.True(r.Result && r.PackageVersion == 0));
        }

        // a registered terminal (registration writes its row) in a group that has package "show" version 3 to play
        string Terminal(out int packageID)
        {
            string terminal = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            using (IDbConnection c = DbConnectionHolder.GetDbConnection())
            {
                c.Open();
                IDbCommand cmd = c.CreateCommand();
                cmd.CommandText = "INSERT INTO dbo.terminals (terminal_id, customer_id) VALUES ('" + terminal + "', " + customer + ")";
                cmd.ExecuteNonQuery();
            }
            var groups = new GroupManager();
            Group g = groups.AddGroup("lobby", "", customer);
            groups.AddTerminalToGroup(g.GroupID, terminal);
            packageID = new PackageManager().AddPackage("show", customer, null, 1, false, "").PackageID;
            new AssignmentManager().SetNextAssignment(g.GroupID, packageID, DateTime.Now.AddHours(-2), DateTime.Now.AddHours(-1), true, 3);
            return terminal;
        }

        [Fact]
        public void CheckAvailableContentEx2NamesTheAssignedPackage()
        {
            int packageID;
            string terminal = Terminal(out packageID);
            CheckAvailableContentResultEx2[] r = adapter.CheckAvailableContentEx2(new CheckAvailableContentQuery { CustomerID = customer, TerminalID = terminal });
            Assert.Equal(new object[] { true, "show", 3, packageID, true, "Empty" },
                new object[] { r[0].Result, r[0].PackageName, r[0].PackageVersion, r[0].PackageID, r[0].RunAfterDownload, r[1].PackageName });
        }

        [Fact]
        public void ContentStateAndDownloadAreStored()
        {
            int packageID;
            string terminal = Terminal(out packageID);
            var scenario = new PackageScenario(null) { CustomerID = customer, Name = "show", Version = 3, KeyUnit = "clip", Status = "ok" };
            DateTime end = new DateTime(2024, 5, 6, 7, 8, 9);
            scenario.Add(new ScenarioUnit { UnitName = "clip", ContentType = ContentType.Media, BeginDownload = end.AddMinutes(-1), EndDownload = end });
            ReplyContentStateResult replied = adapter.ReplyContentStateEx(new ReplyContentStateQuery { CustomerID = customer, TerminalID = terminal,
                PackageScenarioXML = scenario.SaveToXml(), StatusMessage = "downloaded", DropOldContent = true }, true);
            Assert.True(replied.Result, replied.Message);
            TerminalStatistic unit = new StatisticManager().GetTerminalStatistic(terminal, "show", 3).Cast<TerminalStatistic>().Single();
            Assert.Equal(new object[] { "clip", "Media", end, packageID }, new object[] { unit.UnitName, unit.UnitType, unit.EndDownload, unit.PackageID });

            FinishDownloadResult finished = adapter.FinishDownload(new FinishDownloadQuery { CustomerID = customer, TerminalID = terminal, PackageName = "show", PackageVersion = 3 });
            Assert.True(finished.Result, finished.Message);
            GroupTerminal row = new GroupManager().GetGroupTerminals(new GroupManager().GetGroupForTerminal(terminal).GroupID).Cast<GroupTerminal>().Single();
            Assert.Equal(new object[] { "show", 3, "downloaded" }, new object[] { row.PackageName, row.PackageVersion, row.NextUnitSummaryState });
        }
    }
}
