/*
 * Rewrites selected attributes of an XML terminal profile kept in a machine-wide application data
 * folder so that they point at a caller-given start folder and a fixed log folder.
 * UpdateTerminalProfile loads the file, sets the log path, kiosk path and wait time, and the
 * autostart executables, but only on elements and attributes that already exist. It writes the
 * file back only if at least one value was set. A missing file returns at once, and any exception
 * during load, edit or save is swallowed.
 */
namespace TerminalProfileUpdater {
    using System;
    using System.IO;
    using System.Xml;

    public class Updater {
        /// <summary>
        /// Kept as a string because it is written straight into an XML attribute value.
        /// </summary>
        private const string WAIT_TIME = "120";

        /// <summary>
        /// The common application data folder is shared by all users, so both the profile and the
        /// log folder below are per machine, not per user.
        /// </summary>
        private string EvberiaCommonFolder {
            get {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "evberia AG");
            }
        }

        private string TerminalProfileFile {
            get {
                return Path.Combine(this.EvberiaCommonFolder, Path.Combine("evberia client service", "TerminalProfile.xml"));
            }
        }

        private string BillingLogFolder {
            get {
                return Path.Combine(this.EvberiaCommonFolder, Path.Combine("evberia player 9", "Logs"));
            }
        }

        private string PlayerInstallFolder {
            get {
                string installFolder = string.Empty;

                // The key is opened read-only; an absent key or value leaves the result as the
                // empty string.
                Microsoft.Win32.RegistryKey kRootKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\evberia AG\Player 2007");
                if (kRootKey != null) {
                    object value = kRootKey.GetValue("InstallLocation");
                    if ((value != null)) {
                        installFolder = value.ToString();
                    }
                    kRootKey.Close();
                }

                return installFolder;
            }
        }

        /// <summary>
        /// startPath is written unchanged as the kiosk Path and also prefixed to the executable
        /// names, so "D:\App" yields "D:\App\terminalstarter.exe".
        /// </summary>
        public void UpdateTerminalProfile(string startPath) {
            string terminalProfileFile = this.TerminalProfileFile;
            if (!File.Exists(terminalProfileFile))
                return;

            XmlDocument doc = new XmlDocument();
            try {
                doc.Load(terminalProfileFile);

                bool savingNeeded = false;

                // SelectSingleNode with "//" returns only the first match anywhere in the
                // document, so later duplicates stay unchanged.
                XmlNode node = doc.SelectSingleNode(@"//Logging/ExtLog");
                // Attributes are only overwritten, never added, so a profile without them keeps
                // its shape.
                if ((node != null) && (node.Attributes["LogPath"] != null)) {
                    node.Attributes["LogPath"].Value = this.BillingLogFolder;
                    savingNeeded = true;
                }

                node = doc.SelectSingleNode(@"//KioskApplication");
                if (node != null) {
                    if (node.Attributes["Path"] != null) {
                        node.Attributes["Path"].Value = startPath;
                        savingNeeded = true;
                    }

                    if (node.Attributes["WaitTime"] != null) {
                        node.Attributes["WaitTime"].Value = WAIT_TIME;
                        savingNeeded = true;
                    }
                }

                node = doc.SelectSingleNode(@"//Autostart");
                if (node != null) {
                    if (node.Attributes["StarterApp"] != null) {
                        node.Attributes["StarterApp"].Value = Path.Combine(startPath, "terminalstarter.exe");
                        savingNeeded = true;
                    }

                    if (node.Attributes["LaunchApp"] != null) {
                        node.Attributes["LaunchApp"].Value = Path.Combine(startPath, "clientservice.exe");
                        savingNeeded = true;
                    }
                }

                // Skipping the save leaves the file, and its timestamp, untouched when nothing
                // matched.
                if (savingNeeded) {
                    // save updated xml file
                    using (StreamWriter strmWriter = new StreamWriter(terminalProfileFile, false, System.Text.Encoding.Unicode)) {
                        doc.Save(strmWriter);
                    }
                }
            }
            // don't throw exception here because the cs call is no longer critical
            catch (Exception) {
            }
        }


    }
}
