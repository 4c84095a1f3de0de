using System;
using System.Reflection;
using ADODB;
using evberia.ClientManager.TerminalService.Adapters;
using Xunit;

namespace Tests
{
    public class RecordsetSOAPAdapterTests
    {
        [Fact]
        public void ARecordsetSurvivesXmlAndBack()
        {
            Recordset child = new Recordset();
            child.Fields.Append("terminal_id", DataTypeEnum.adWChar, 50, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            child.Open(Missing.Value, Missing.Value, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockBatchOptimistic, 0);
            child.AddNew(new[] { "terminal_id" }, new object[] { "client7-1" });
            child.AddNew(new[] { "terminal_id" }, new object[] { "a <\"&'>\r\nb" });

            Recordset rs = new Recordset();
            rs.Fields.Append("max_installs", DataTypeEnum.adInteger, 4, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Fields.Append("expire_date", DataTypeEnum.adDBTimeStamp, 16, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Fields.Append("license_key", DataTypeEnum.adWChar, 50, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Fields.Append("LicenseInstallations", DataTypeEnum.adChapter, 0, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Open(Missing.Value, Missing.Value, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockBatchOptimistic, 0);
            DateTime expiry = new DateTime(2031, 5, 17, 13, 45, 10, 250);
            rs.AddNew(new[] { "max_installs", "expire_date", "license_key", "LicenseInstallations" }, new object[] { 3, expiry, "K-1", child });
            rs.AddNew(new[] { "max_installs", "license_key" }, new object[] { 0, "" });

            Recordset back = RecordsetSOAPAdapter.GetRecordset(RecordsetSOAPAdapter.GetXmlString(rs));

            Assert.False(back.BOF || back.EOF);
            Assert.Equal(3, back.Fields[0].Value);
            Assert.Equal(expiry, back.Fields["expire_date"].Value);
            Assert.Equal("K-1", back.Fields["license_key"].Value);
            Recordset installations = back.Fields["LicenseInstallations"].Value as Recordset;
            Assert.Equal("client7-1", installations.Fields["terminal_id"].Value);
            installations.MoveNext();
            Assert.Equal("a <\"&'>\r\nb", installations.Fields["terminal_id"].Value);
            installations.MoveNext();
            Assert.True(installations.EOF);

            back.MoveNext();
            Assert.Equal(0, back.Fields["max_installs"].Value);
            Assert.Equal(DBNull.Value, back.Fields["expire_date"].Value);
            Assert.Equal("", back.Fields["license_key"].Value);
            Assert.True(((Recordset)back.Fields["LicenseInstallations"].Value).EOF);
            back.MoveNext();
            Assert.True(back.EOF);
        }
    }
}
