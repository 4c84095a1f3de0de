using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using ADODB;

namespace ProfileLibraryNet
{
    /// <summary>
    /// The licence record the server returned for this installation, kept in the licence file.
    /// It only stores what the server sent; it decides nothing.
    /// </summary>
    public interface ILicenseRecord
    {
        string LicenseKey { get; }
        string InstallKey { get; }
        string TerminalID { get; }
        /// <summary>1899-12-30 = no expiry date</summary>
        DateTime ExpireDate { get; }
        void Init();
        void Attach(Recordset rs);
        void Load(string path, string password);
        void Save(string path, string password);
    }

    public interface LicenseRecord : ILicenseRecord
    {
    }

    public class LicenseRecordClass : LicenseRecord
    {
        private static readonly DateTime NoDate = new DateTime(1899, 12, 30);

        public string LicenseKey { get; private set; } = "";
        public string InstallKey { get; private set; } = "";
        public string TerminalID { get; private set; } = "";
        public DateTime ExpireDate { get; private set; } = NoDate;

        public void Init()
        {
            LicenseKey = InstallKey = TerminalID = "";
            ExpireDate = NoDate;
        }

        /// <summary>
        /// Takes the values of the current row of the server's licence recordset.
        /// </summary>
        public void Attach(Recordset rs)
        {
            LicenseKey = Convert.ToString(rs.Fields["license_key"].Value);
            InstallKey = Convert.ToString(rs.Fields["installation_key"].Value);
            TerminalID = Convert.ToString(rs.Fields["terminal_id"].Value);
            object expire = rs.Fields["expire_date"].Value;
            ExpireDate = expire is DateTime ? (DateTime)expire : NoDate;
        }

        public void Load(string path, string password)
        {
            ProfileXml.Read(this, ProfileXml.Load(path, password).DocumentElement);
        }

        public void Save(string path, string password)
        {
            XmlDocument doc = new XmlDocument();
            ProfileXml.Write(this, (XmlElement)doc.AppendChild(doc.CreateElement("LicenseRecord")));
            ProfileXml.Save(doc, path, password);
        }
    }

    public interface IInstallationKey
    {
        string KeyValue { get; }
        void Init();
    }

    public interface InstallationKey : IInstallationKey
    {
    }

    public class InstallationKeyClass : InstallationKey
    {
        public string KeyValue { get; private set; } = "";

        /// <summary>
        /// Computes this machine's installation key from its name and its network adapters' hardware addresses.
        /// </summary>
        public void Init()
        {
            List<string> addresses = new List<string>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string address = nic.GetPhysicalAddress().ToString();
                if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && address.Trim('0').Length > 0)
                    addresses.Add(address);
            }
            addresses.Sort(StringComparer.Ordinal);

            byte[] hash;
            using (SHA1 sha = SHA1.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant() + "|" + string.Join("|", addresses)));

            StringBuilder key = new StringBuilder();
            for (int i = 0; i < 10; i++)
            {
                if (i > 0 && i % 2 == 0)
                    key.Append('-');
                key.Append(hash[i].ToString("X2"));
            }
            KeyValue = key.ToString();
        }
    }
}
