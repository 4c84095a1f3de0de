using System;
using System.IO;
using System.Reflection;
using System.Text;
using ADODB;
using ProfileLibraryNet;
using Xunit;

namespace Tests
{
    public class ProfileLibraryTests
    {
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
