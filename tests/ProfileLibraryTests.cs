using System;
using System.IO;
using System.Reflection;
using System.Text;
using ADODB;
using ProfileLibraryNet;
using TerminalProfileUpdater;
using Xunit;

namespace Tests
{
    public class ProfileLibraryTests
    {
        // the place 006's Updater edits
        static readonly string ProfileFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "evberia AG", "evberia client service", "TerminalProfile.xml");

        [Fact]
        public void SavedProfileLoadsBackAndThenReadsTheUpdatersEdit()
        {
            TerminalProfile saved = new TerminalProfileClass();
            saved.FileServer.Url = "127.0.0.1";
            saved.FileServer.Port = 8080;
            saved.Connection.UseProxy = true;
            saved.Logging.TransferTime = 90;
            saved.DesktopProtection.ExitMaintenanceScreenPassword = "stop";
            ApplicationProfile app = new ApplicationProfileClass();
            app.ApplicationType = MonitoredApplicationType.WEB;
            app.Path = "/opt/old";
            app.WaitTime = 5;
            saved.Applications.Add(app);
            ExternLog log = new ExternLogClass();
            log.LogPath = "/var/old";
            log.StopApp = true;
            saved.Logging.ExternLogs.Add(log);
            saved.Autostart.LaunchApp = "/opt/old/clientservice.exe";
            Directory.CreateDirectory(Path.GetDirectoryName(ProfileFile));
            try
            {
                saved.Save(ProfileFile, "");
                TerminalProfile loaded = new TerminalProfileClass();
                loaded.Load(ProfileFile, "");
                Assert.Equal("127.0.0.1", loaded.FileServer.Url);
                Assert.Equal((short)8080, loaded.FileServer.Port);
                Assert.True(loaded.Connection.UseProxy);
                Assert.Equal(90, loaded.Logging.TransferTime);
                Assert.Equal("stop", loaded.DesktopProtection.ExitMaintenanceScreenPassword);
                Assert.Equal(MonitoredApplicationType.WEB, loaded.Applications[1].ApplicationType);
                Assert.Equal(5, loaded.Applications[1].WaitTime);
                Assert.Equal("/var/old", loaded.Logging.ExternLogs[1].LogPath);

                new Updater().UpdateTerminalProfile("/opt/new");

                loaded.Load(ProfileFile, "");
                Assert.Equal(1, loaded.Applications.Count);
                Assert.Equal("/opt/new", loaded.Applications[1].Path);
                Assert.Equal(120, loaded.Applications[1].WaitTime);
                Assert.Equal(Path.Combine("/opt/new", "clientservice.exe"), loaded.Autostart.LaunchApp);
                Assert.Equal(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(ProfileFile)), "evberia player 9", "Logs"),
                    loaded.Logging.ExternLogs[1].LogPath);
                Assert.True(loaded.Logging.ExternLogs[1].StopApp);
            }
            finally
            {
                File.Delete(ProfileFile);
            }
        }

        [Fact]
        public void AUtf8ProfileLoadsWithExpandedFoldersAndFullServiceUrls()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><TerminalProfile DownloadDir=\"%LIBS_TEST_DIR%/dl\">" +
                "<TerminalServer Url=\"127.0.0.1\" Port=\"8080\" CallPath=\"\\TerminalServiceNet\\TerminalServiceNet.asmx\" />" +
                "<Connection><ProxyServer Url=\"127.0.0.1\" Port=\"3128\" /></Connection></TerminalProfile>", new UTF8Encoding(true));
            Environment.SetEnvironmentVariable("LIBS_TEST_DIR", "/srv");
            try
            {
                TerminalProfile profile = new TerminalProfileClass();
                profile.Load(file, "");
                Assert.Equal("/srv/dl", profile.DownloadDirExpanded);
                Assert.Equal("http://127.0.0.1:8080/TerminalServiceNet/TerminalServiceNet.asmx", profile.TerminalServer.Host);
                Assert.Equal("http://127.0.0.1:3128/", profile.Connection.ProxyServer.Host);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LicenseRecordKeepsTheServersRowEncryptedWithItsPassword()
        {
            Recordset rs = new RecordsetClass();
            foreach (string name in new[] { "license_key", "installation_key", "terminal_id" })
                rs.Fields.Append(name, DataTypeEnum.adWChar, 50, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Fields.Append("expire_date", DataTypeEnum.adDBTimeStamp, 8, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Open(Missing.Value, Missing.Value, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockBatchOptimistic, -1);
            rs.AddNew(new[] { "license_key", "installation_key", "terminal_id", "expire_date" },
                new object[] { "LK-1", "IK-1", "T-1", new DateTime(2031, 5, 1) });
            string file = Path.GetTempFileName();
            try
            {
                LicenseRecord record = new LicenseRecordClass();
                record.Init();
                record.Attach(rs);
                record.Save(file, "evberia");
                Assert.DoesNotContain("LK-1", File.ReadAllText(file));

                LicenseRecord loaded = new LicenseRecordClass();
                loaded.Load(file, "evberia");
                Assert.Equal(new[] { "LK-1", "IK-1", "T-1" }, new[] { loaded.LicenseKey, loaded.InstallKey, loaded.TerminalID });
                Assert.Equal(new DateTime(2031, 5, 1), loaded.ExpireDate);
                Assert.ThrowsAny<Exception>(() => new LicenseRecordClass().Load(file, "other"));

                rs.AddNew(new[] { "license_key" }, new object[] { "LK-2" });
                record.Attach(rs);
                Assert.Equal(new DateTime(1899, 12, 30), record.ExpireDate);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
