using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ClientLibraryNet;
using evberia.ClientManager.ClientEngineNet;
using evberia.ClientManager.ContentRepository.Adapters;
using ProfileLibraryNet;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ClientEngine as clientservice drives it. Load stops at the logging library's licence check
    /// ("Failed to initialize ITLogLib"), so the tests begin behind it: Initialize, then the state Load
    /// leaves past the check. The engine has no way in to that state but Load, so Start sets its private
    /// fields adapter and playbackContent and starts the players as Load does. Each test has its own
    /// folders (data, Download, Temp, Content) and a copy of the player stand-in under root.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        protected readonly string root = Path.Combine(Path.GetTempPath(), "ce-" + Guid.NewGuid().ToString("N"));
        protected readonly string data, profilePath, terminal = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        protected readonly TerminalProfile profile = new TerminalProfileClass();
        protected readonly ClientEngine engine = new ClientEngine();
        protected bool started;

        protected EngineTest()
        {
            data = Path.Combine(root, "data") + "/";
            profilePath = data + "TerminalProfile.xml";
            Directory.CreateDirectory(data);
            Directory.CreateDirectory(Path.Combine(root, "player"));
            File.Copy(Bin + "player.exe", Path.Combine(root, "player", "player.exe"));
            WriteProfile(1, "WEB");
        }

        /// <summary>The profile: folders under root, the content server on 127.0.0.1:port, one player stand-in per type.</summary>
        protected void WriteProfile(int port, params string[] types)
        {
            string xml = string.Format("<TerminalProfile DownloadDir=\"{0}/Download\" TempDir=\"{0}/Temp\" DefaultContentDir=\"{0}/Content\">" +
                "<ContentManagementServer Url=\"127.0.0.1\" Port=\"{1}\" />", root, port);
            foreach (string type in types)
                xml += string.Format("<KioskApplication Path=\"{0}/player\" Filename=\"player.exe\" ApplicationType=\"{1}\" ManageContent=\"true\" />", root, type);
            File.WriteAllText(profilePath, xml + "</TerminalProfile>");
            profile.Load(profilePath, "");
        }

        /// <summary>A ContentProfile.xml as Save writes it: Demo v1 playing, its key unit U a WEB unit installed (status OK).</summary>
        protected void WriteContent()
        {
            File.WriteAllText(data + "ContentProfile.xml", "<ContentAssigment><PackageName>Demo</PackageName><PackageVersion>1</PackageVersion>" +
                "<ContentPackage><CustomerID>1</CustomerID><Name>Demo</Name><Version>1</Version><Description /><KeyUnit>U</KeyUnit><Status />" +
                "<ScenarioUnit><ClientPath /><ContentType>5</ContentType><Description /><KeyFile>index.html</KeyFile><UnitName>U</UnitName>" +
                "<Status>0</Status><TerminalPath /><Version>1</Version><VirtualPath /></ScenarioUnit></ContentPackage></ContentAssigment>");
        }

        /// <summary>Initialize, then what Load does past the licence check: folders, adapter, stored content (or Empty), players.</summary>
        protected void Start(int customerID)
        {
            engine.Initialize(IntPtr.Zero, Bin, data, customerID, terminal, profile, new ErrorLogObject(data + "error.log"));
            started = true;
            foreach (string folder in new[] { profile.DownloadDirExpanded, profile.TempDirExpanded, profile.DefaultContentDirExpanded })
                Directory.CreateDirectory(folder);
            Field("adapter").SetValue(engine, new FileServiceSoapAdapter(profile.ContentManagementServer.Url, profile.ContentManagementServer.Port, "", 0, "", ""));
            ClientContent playback = new ClientContent();
            if (!playback.Load(data + "ContentProfile.xml"))
            {
                playback = ClientContent.CreateEmptyContent();
                playback.SetPlayState(DateTime.Now);
            }
            Field("playbackContent").SetValue(engine, playback);
            ((PlayerManager)Field("playerManager").GetValue(engine)).SetState(RunState.Start);
        }

        protected static FieldInfo Field(string name)
        {
            return typeof(ClientEngine).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        protected string Key(string unit, int version, string file)
        {
            return Path.Combine(profile.DefaultContentDirExpanded, unit + ".zip," + version, file);
        }

        /// <summary>The files the player stand-ins were started with, in order.</summary>
        protected string[] PlayerRuns()
        {
            string log = Path.Combine(root, "player", "player.log");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        /// <summary>Player stand-ins of this test that are running.</summary>
        protected int Running()
        {
            return Directory.GetDirectories("/proc").Count(p => { try { return File.ReadAllText(p + "/cmdline").Contains(root + "/player/"); } catch { return false; } });
        }

        protected static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out");
        }

        public virtual void Dispose()
        {
            if (started)
                engine.Close();
            Directory.Delete(root, true);
        }
    }

    public class ClientEngineTests : EngineTest
    {
        [Fact]
        public void ContentProfileIsSavedAndReadBack()
        {
            WriteContent();
            Start(1);
            engine.Save();
            ClientContent read = new ClientContent();
            Assert.True(read.Load(data + "ContentProfile.xml"));
            Assert.Equal("Demo", read.PackageName);
            Assert.Equal("U", ((ClientUnit)read.Package.Cast<object>().Single()).Name);

            // what makes Load fall back to Empty: a key file gone, a damaged file (deleted, content Empty)
            Assert.False(read.CheckFiles());
            Directory.CreateDirectory(Path.GetDirectoryName(Key("U", 1, "index.html")));
            File.WriteAllText(Key("U", 1, "index.html"), "");
            Assert.True(read.CheckFiles());
            File.WriteAllText(data + "ContentProfile.xml", "<ContentAssigment>");
            Assert.False(read.Load(data + "ContentProfile.xml"));
            Assert.Equal("Empty", read.PackageName);
            Assert.False(File.Exists(data + "ContentProfile.xml"));
        }

        [Fact]
        public void PlayersGetTheKeyFileTakeChangedSettingsAndEndAtShutdown()
        {
            WriteContent();
            Start(1);
            string key = Key("U", 1, "index.html");
            Assert.Equal(key, engine.GetContentKeyFile(MonitoredApplicationType.WEB));
            Assert.Null(engine.GetContentKeyFile(MonitoredApplicationType.PP));
            WaitFor(() => PlayerRuns().Length == 1 && Running() == 1);
            Assert.Equal(key, PlayerRuns()[0]);

            WriteProfile(1, "WEB", "NormalWindows");
            engine.UpdateSettings();
            WaitFor(() => PlayerRuns().Length == 3 && Running() == 2);
            Assert.Equal(new[] { "(none)", key, key }, PlayerRuns().OrderBy(f => f));

            engine.Close();
            started = false;
            Assert.Equal(0, Running());
            Assert.True(File.Exists(data + "ContentProfile.xml"));
        }

        [Fact]
        public void ClearWorkFoldersEmptiesTempAndDropsOldUnusedDownloads()
        {
            WriteContent();
            Start(1);
            string download = profile.DownloadDirExpanded, temp = profile.TempDirExpanded;
            Directory.CreateDirectory(Path.Combine(temp, "U.zip,1"));
            File.WriteAllText(Path.Combine(temp, "part"), "");
            string used = Path.Combine(download, "U.zip,1"), old = Path.Combine(download, "U.zip,0"), recent = Path.Combine(download, "V.zip,1");
            foreach (string file in new[] { used, old, recent })
                File.WriteAllText(file, "");
            File.SetLastWriteTime(used, DateTime.Now.AddDays(-10));
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-10));

            engine.ClearWorkFolders(0);
            Assert.Empty(Directory.GetFileSystemEntries(temp));
            Assert.Equal(3, Directory.GetFiles(download).Length);
            engine.ClearWorkFolders(7);
            Assert.Equal(new[] { used, recent }, Directory.GetFiles(download).OrderBy(f => f));
        }

        [Fact]
        public void ClientServiceLogsTheLicenceCheckAndRunsUntilItsInputEnds()
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}clientservice.exe\" \"{1}\" {2} 1", Bin, profilePath, terminal))
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            string log = data + string.Format("TS-{0:yyyy-MM-dd}.log", DateTime.Now);
            using (Process service = Process.Start(info))
            {
                WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("Content engine not loaded: Failed to initialize ITLogLib"));
                Thread.Sleep(1000);
                Assert.False(service.HasExited);
                service.StandardInput.Close();
                Assert.True(service.WaitForExit(30000));
                Assert.Equal(0, service.ExitCode);
            }
            Assert.Contains("Client service stopped", File.ReadAllText(log));
        }
    }
}
