/*
 * Gives fixed file locations for the profile, the license and the auto-registration file, checks
 * text against an e-mail pattern, finds the local time zone's index in a shared table, and deletes
 * the license file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using TimeZoneLibraryNet;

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

                // This and LicensePath are rebuilt on every read under the machine-wide common
                // application data folder, so all users of the machine share the same files.
                string profilePath = Path.Combine(path, "evberia AG", "evberia client service", "TerminalProfile.xml");
                return profilePath;
            }
        }

        public static string LicensePath
        {
            get
            {
                string path
                    = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                string profilePath = Path.Combine(path, "evberia AG", "evberia client service", "License.lic");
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
                // If SystemDrive isn't set, C: is used, which gives C:\SetupProfile.ini at the
                // drive root.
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

        /// <summary>
        /// The index of this computer's time zone in the time-zone table the server reads
        /// (TimeZoneLibraryNet): the entry of the same zone id, else the first one with the same
        /// UTC offsets in January and July; -1 if there is none.
        /// </summary>
        public static int GetTimeZoneIndex()
        {
            TimeZoneInfo local = TimeZoneInfo.Local;
            // Comparing offsets on 1 January and 1 July of the current UTC year checks both the
            // standard and the daylight-saving offset, so two zones at the same base offset but
            // with different summer rules don't match.
            DateTime january = new DateTime(DateTime.UtcNow.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime july = january.AddMonths(6);
            // An exact id match in either column beats any offset match, and the first table entry
            // that fits is returned.
            foreach (TimeZoneIndex entry in TimeZoneIndex.Table)
            {
                if (entry.IanaId == local.Id || entry.WindowsId == local.Id)
                {
                    return entry.Index;
                }
            }
            foreach (TimeZoneIndex entry in TimeZoneIndex.Table)
            {
                TimeZoneInfo zone = entry.FindTimeZone();
                if (zone != null && zone.GetUtcOffset(january) == local.GetUtcOffset(january)
                    && zone.GetUtcOffset(july) == local.GetUtcOffset(july))
                {
                    return entry.Index;
                }
            }
            return -1;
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
