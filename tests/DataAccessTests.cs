using System;
using System.Collections;
using System.Data;
using System.Linq;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.Business.Managers;
using evberia.ClientManager.DataAccess.Business.Soap;
using evberia.ClientManager.DataAccess.MsSqlBroker;
using Xunit;

namespace Tests
{
    // Run against the PostgreSQL cluster that tests/run starts (evberia.ClientManager.DataAccess/db/start.sh, EVBERIA_DB_CONNECTION).
    public class DataAccessTests
    {
        // TimeZoneLibraryNet indexes of a zone far east (UTC+13) and far west (UTC-11) of UTC
        const int East = 300, West = 1;

        static int lastCustomer = Environment.TickCount & 0xFFFFF;
        readonly int customer = ++lastCustomer * 10;
        readonly GroupManager groups = new GroupManager();
        readonly AssignmentManager assignments = new AssignmentManager();
        readonly PackageManager packages = new PackageManager();

        // a terminal row as registration writes it; null zone = none known
        string Terminal(int? zone)
        {
            string id = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            using (IDbConnection c = DbConnectionHolder.GetDbConnection())
            {
                c.Open();
                IDbCommand cmd = c.CreateCommand();
                cmd.CommandText = "INSERT INTO dbo.terminals (terminal_id, customer_id, time_zone_index) VALUES ('"
                    + id + "', " + customer + ", " + (zone.HasValue ? zone.ToString() : "NULL") + ")";
                cmd.ExecuteNonQuery();
            }
            return id;
        }

        Group GroupOf(params string[] terminals)
        {
            Group g = groups.AddGroup("G" + customer, "group", customer);
            foreach (string t in terminals)
                groups.AddTerminalToGroup(g.GroupID, t);
            return g;
        }

        // whole seconds of the wall clock: the database keeps microseconds
        static DateTime Clock(DateTime t) { return new DateTime(t.Ticks - t.Ticks % TimeSpan.TicksPerSecond); }

        GroupTerminal Row(int groupID, string terminal)
        {
            return groups.GetGroupTerminals(groupID).Cast<GroupTerminal>().Single(t => t.TerminalID == terminal);
        }

        [Fact]
        public void GroupsAreCreatedRenamedListedAndHoldTerminals()
        {
            string t1 = Terminal(East), t2 = Terminal(West);
            Group g = groups.AddGroup("Lobby", "ground floor", customer);
            Assert.True(g.GroupID > 0);
            Assert.Equal(customer, g.CustomerID);
            groups.UpdateGroup(g.GroupID, "Foyer", "entrance");
            groups.AddTerminalToGroup(g.GroupID, t1);
            groups.AddTerminalToGroup(g.GroupID, t2);

            Group read = groups.GetGroup(g.GroupID);
            Assert.Equal(new object[] { "Foyer", "entrance", 2 }, new object[] { read.Name, read.Description, read.TotalTerminals });
            Assert.Equal(new[] { g.GroupID }, groups.GetGroups(customer).Cast<Group>().Select(x => x.GroupID));
            Assert.Equal(g.GroupID, groups.GetGroupForTerminal(t2).GroupID);

            groups.DeleteTerminalFromGroup(g.GroupID, t1);
            Assert.Null(groups.GetGroupForTerminal(t1));
            Assert.Equal(new[] { t2 }, groups.GetGroupTerminals(g.GroupID).Cast<GroupTerminal>().Select(t => t.TerminalID));
            groups.DeleteAllTerminalsFromGroup(g.GroupID);
            Assert.Empty(groups.GetGroupTerminals(g.GroupID));
        }

        [Fact]
        public void NextContentBecomesCurrentOnceEveryTerminalOfTheGroupHasReachedItsPlayTime()
        {
            string east = Terminal(East), west = Terminal(West);
            Group g = GroupOf(east, west);
            Package p = packages.AddPackage("news", customer, null, 3, false, "daily news");
            DateTime play = Clock(DateTime.UtcNow.AddHours(1));   // past in the east, to come in the west

            assignments.SetNextAssignment(g.GroupID, p.PackageID, play.AddHours(-2), play, true, 4);
            Group read = groups.GetGroup(g.GroupID);
            Assert.Equal(0, read.CurrentContentID);
            Assignment next = assignments.GetAssignment(read.NextContentID);
            Assert.Equal(new object[] { p.PackageID, "news", "daily news", 4, play, true },
                new object[] { next.PackageID, next.PackageName, next.Description, next.PackageVersion, next.PlayTime, next.RunAfterDownload });
            Assert.True(groups.IsInstallationNextContentInProgress(g.GroupID));
            Assert.Equal(new[] { g.GroupID }, groups.GetGroupsOfAssignedPackage(p.PackageID).Cast<Group>().Select(x => x.GroupID));

            assignments.RiseForceUpdate(west, true);
            Assert.True(Row(g.GroupID, west).ForceUpdate);
            Assert.False(Row(g.GroupID, east).ForceUpdate);

            groups.DeleteTerminalFromGroup(g.GroupID, west);   // only the east terminal is left: its time has come
            read = groups.GetGroup(g.GroupID);
            Assert.Equal(new[] { next.AssignmentID, 0 }, new[] { read.CurrentContentID, read.NextContentID });
            Assert.False(groups.IsInstallationNextContentInProgress(g.GroupID));
        }

        [Fact]
        public void CheckAvailableContentAnswersByTheTerminalsLocalTimeAndForceUpdateFlag()
        {
            string east = Terminal(East), west = Terminal(West);
            Group g = GroupOf(east, west);
            int pkg = packages.AddPackage("show", customer, null, 1, false, "").PackageID;
            DateTime now = Clock(DateTime.UtcNow);
            assignments.SetNextAssignment(g.GroupID, pkg, now.AddDays(-3), now.AddDays(-2), false, 1);
            int current = groups.GetGroup(g.GroupID).CurrentContentID;
            assignments.SetNextAssignment(g.GroupID, pkg, now.AddHours(-1), now.AddHours(1), true, 2);
            int next = groups.GetGroup(g.GroupID).NextContentID;
            assignments.RiseForceUpdate(east, true);

            Assignment[] r = assignments.CheckAvailableContentEx(customer, east);
            Assert.Equal(next, r[0].AssignmentID);
            Assert.Null(r[1]);
            Assert.True(r[0].ForceUpdate);
            Assert.False(Row(g.GroupID, east).ForceUpdate);   // reset once handed out

            r = assignments.CheckAvailableContentEx(customer, west);
            Assert.Equal(new[] { current, next }, r.Select(a => a.AssignmentID));
            Assert.False(r[0].ForceUpdate);
            Assert.Equal(next, groups.GetGroup(g.GroupID).NextContentID);   // the west has not reached it yet

            assignments.RiseForceUpdate(west, true);
            Assignment old = assignments.CheckAvailableContent(customer, west);
            Assert.Equal(current, old.AssignmentID);
            Assert.True(old.ForceUpdate);
            Assert.False(Row(g.GroupID, west).ForceUpdate);
        }

        [Fact]
        public void PackageLibraryAddsReadsUpdatesCountsAndDeletes()
        {
            Assert.True(packages.IsPackageRelationSupported());
            packages.AddPackage(customer, "clips", "first", 5);
            Package clips = packages.GetPackage(customer, "clips");
            Assert.Equal(new object[] { "first", 5, false }, new object[] { clips.Description, clips.TotalUnits, clips.IsMaster });
            Assert.Equal("clips", packages.GetPackage(clips.PackageID).Name);
            Assert.Equal(clips.PackageID, packages.GetPackageId(customer, "clips"));
            Assert.Equal(-1, packages.GetPackageId(customer, "none"));
            Assert.Null(packages.GetPackage(customer, "none"));

            packages.UpdatePackage(customer, "clips", "second", 7);
            PackageManager.UpdateUnitCount(customer, "clips", 9);
            clips = packages.GetPackage(clips.PackageID);
            Assert.Equal(new object[] { "second", 9 }, new object[] { clips.Description, clips.TotalUnits });
            packages.UpdatePackage(clips.PackageID, "movies", "renamed");
            Assert.Equal("renamed", packages.GetPackage(customer, "movies").Description);

            packages.AssignPackage(clips.PackageID, 3);
            packages.FreePackage(clips.PackageID, 1);
            Assert.Equal(2, packages.GetPackage(clips.PackageID).UseCount);
            Assert.Equal(new[] { "movies" }, PackageManager.GetPackages(customer).Cast<Package>().Select(x => x.Name));

            packages.DeletePackage(clips.PackageID);
            Assert.Null(packages.GetPackage(clips.PackageID));
        }

        [Fact]
        public void ChildPackagesAreFoundThroughTheirMasterOrParentList()
        {
            Package master = packages.AddPackage("master", customer, null, 2, true, "m");
            Package plain = packages.AddPackage("plain", customer, null, 1, false, "p");
            Package child = packages.AddPackage("child", customer, "master", 1, false, "c");
            Package mapped = packages.AddPackage("mapped", customer, null, 1, false, "x");
            mapped.Parent_Packages = new[] { plain };
            mapped.UpdateParentPackage = true;
            mapped.PlayTime = Clock(DateTime.Now);
            PackageManager.UpdatePackage(mapped);

            Assert.Equal(new[] { "child" }, packages.GetChildPackages(customer, "master").Cast<Package>().Select(x => x.Name));
            Assert.Equal(new[] { "mapped" }, packages.GetChildPackages(customer, "plain").Cast<Package>().Select(x => x.Name));
            Assert.Equal(new[] { "master", "plain" }, PackageManager.GetPackages(customer, true).Cast<Package>().Select(x => x.Name));
            Package read = packages.GetPackage(mapped.PackageID);
            Assert.Equal(new object[] { true, mapped.PlayTime }, new object[] { read.UpdateParentPackage, read.PlayTime });
            Assert.Equal(new[] { master.PackageID }, new MappedPackageManager().GetMasterPackagesByMappedPackage(child.PackageID).Select(x => x.PackageID));
            Assert.Equal(new[] { plain.PackageID }, new MappedPackageManager().GetMasterPackagesByMappedPackage(mapped.PackageID).Select(x => x.PackageID));
        }

        [Fact]
        public void DownloadStatisticsAndContentStateAreRecordedPerUnit()
        {
            string t = Terminal(East);
            Group g = GroupOf(t);
            int clip = packages.AddPackage("clip", customer, null, 2, false, "").PackageID;
            StatisticManager stats = new StatisticManager();
            stats.StartDownload(t, "clip", 3);
            stats.BeginDownloadUnit(t, "clip", 3, "u1");
            stats.EndDownloadUnit(t, "clip", 3, "u1");
            stats.BeginDownloadUnit(t, "clip", 3, "u2");
            stats.FinishDownload(t, "clip", 3);
            stats.UpdateUnitSummaryState(t, "2/2");
            stats.UpdateUnitSummaryStateEx(t, "1/2", false);

            TerminalStatistic[] rows = stats.GetTerminalStatistic(t, "clip", 3).Cast<TerminalStatistic>().ToArray();
            Assert.Equal(new[] { "u1", "u2" }, rows.Select(r => r.UnitName));
            Assert.All(rows, r => Assert.Equal(clip, r.PackageID));
            Assert.True(rows[0].EndDownload >= rows[0].BeginDownload && rows[0].BeginDownload > DateTime.MinValue);
            Assert.Equal(DateTime.MinValue, rows[1].EndDownload);
            GroupTerminal row = Row(g.GroupID, t);
            Assert.Equal(new object[] { "clip", 3, "2/2", "1/2" },
                new object[] { row.PackageName, row.PackageVersion, row.NextUnitSummaryState, row.CurrentUnitSummaryState });

            DateTime at = Clock(DateTime.Now);
            stats.ReplyContentState(t, customer, "clip", 4, true, "u1", "video", at, at, at, DateTime.MinValue);
            Assert.Empty(stats.GetTerminalStatistic(t, "clip", 3));   // the old content was dropped
            TerminalStatistic state = stats.GetTerminalStatistic(t, "clip", 4).Cast<TerminalStatistic>().Single();
            Assert.Equal(new object[] { "video", at, DateTime.MinValue }, new object[] { state.UnitType, state.InstalleAt, state.PlaybackSince });

            int val;
            new TerminalManager().UpdateStatistic(customer, t, clip, "u9", "image", 4, "image/png", at, at, at, at, out val);
            Assert.Equal(1, val);
            Assert.Equal("image/png", stats.GetTerminalStatistic(t, "clip", 4).Cast<TerminalStatistic>().Single(r => r.UnitName == "u9").ContentType);
            new TerminalManager().UpdateStatistic(customer, t, -1, "u9", "image", 4, "", at, at, at, at, out val);
            Assert.Equal(0, val);
        }

        [Fact]
        public void ScreenshotsAreReadListedAndDeleted()
        {
            string t1 = Terminal(East), t2 = Terminal(West);
            new TerminalManager().UpdateScreenshot(customer, t1, new byte[] { 1, 2, 3 }, 3);
            new TerminalManager().UpdateScreenshot(customer, t2, new byte[] { 9, 8, 7, 6 }, 2);

            TerminalScreenshot shot = ScreenshotManager.GetScreenshot(t1);
            Assert.Equal(new byte[] { 1, 2, 3 }, shot.Picture);
            Assert.True(Math.Abs((shot.UpdateDate - DateTime.Now).TotalMinutes) < 1);
            Assert.Equal(new[] { t1, t2 }.OrderBy(x => x), ScreenshotManager.GetScreenshots(customer).Cast<TerminalScreenshot>().Select(s => s.TerminalID));
            Assert.Equal(new byte[] { 9, 8 }, new TerminalManager().GetScreenshot(customer, t2).Picture);
            Assert.Null(new TerminalManager().GetScreenshot(customer + 1, t2));

            new TerminalManager().DeleteScreenshot(customer, t2);
            Assert.Null(ScreenshotManager.GetScreenshot(t2));
        }

        [Fact]
        public void UnknownGroupsAndTerminalsWithoutTimeZoneFallBack()
        {
            Assert.Null(groups.GetGroup(-5));
            Assert.False(groups.IsInstallationNextContentInProgress(-5));
            Assert.Empty(groups.GetGroupTerminals(-5));

            string t = Terminal(null);
            Assert.Equal(new Assignment[2], assignments.CheckAvailableContentEx(customer, t));   // not in a group yet
            Assert.Null(assignments.CheckAvailableContent(customer, t));
            Assert.Equal(-1, groups.GetTerminalTimeZoneIndex(t));
            Assert.Equal(-1, groups.GetTerminalTimeZoneIndex("unknown"));

            // without a time zone the server's own clock decides
            Group g = GroupOf(t);
            int pkg = packages.AddPackage("p", customer, null, 1, false, "").PackageID;
            DateTime now = Clock(DateTime.Now);
            assignments.SetNextAssignment(g.GroupID, pkg, now.AddMinutes(-5), now.AddMinutes(-1), false, 1);
            Assert.Equal(groups.GetGroup(g.GroupID).CurrentContentID, assignments.CheckAvailableContentEx(customer, t)[0].AssignmentID);
            assignments.SetNextAssignment(g.GroupID, pkg, now.AddMinutes(-5), now.AddMinutes(30), false, 2);
            Assert.Equal(2, assignments.CheckAvailableContentEx(customer, t)[1].PackageVersion);
        }
    }
}
