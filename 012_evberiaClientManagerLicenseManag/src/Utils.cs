using System;
using System.IO;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace evberia.ClientManager.LicenseManager
{
    class Utils
    {
        #region Constants and fields
        // Ticket DW-3542
        private const string AutoRegProfileFileName = "SetupProfile.ini";
        #endregion

        public static string TerminalProfilePath
        {
            get
            {
                string path
                    = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                string profilePath = Path.Combine(path, @"evberia AG\evberia client service\TerminalProfile.xml");
                return profilePath;
            }
        }

        public static string LicensePath
        {
            get
            {
                string path
                    = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                string profilePath = Path.Combine(path, @"evberia AG\evberia client service\License.lic");
                return profilePath;
            }
        }

        // Ticket DW-3542
        public static string AutoRegProfilePath
        {
            get
            {
                //Get the path to the configured settings
                string systemDrive = Environment.GetEnvironmentVariable("SystemDrive") ?? "C:";
                return systemDrive + "\\" + AutoRegProfileFileName;
            }
        }

        public static bool IsEmail(string email)
        {
            string pattern = "^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}" +
                @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
                @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            Regex expr = new Regex(pattern);
            return expr.IsMatch(email);
        }

        public static void DeleteLicense()
        {
            if (File.Exists(LicensePath))
            {
                File.Delete(LicensePath);
            }
        }

    }
}
