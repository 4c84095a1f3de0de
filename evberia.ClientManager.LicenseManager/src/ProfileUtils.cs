/*
 * Edits a terminal profile and the machine registry for the client. It points the profile's
 * monitored application and external log at an installed player, converts hotkeys between the
 * profile's integer key and modifier fields and WinForms Keys values, and adds or removes a
 * Run-key autostart entry. GetHotKey and the GetKeyCode/GetShiftCode pair mirror each other
 * through one modifier bit layout. SaveProfile rewrites path strings through ExtractPaths before
 * writing to the path Utils supplies.
 */
using System.Windows.Forms;
using System;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using ProfileLibraryNet;

namespace evberia.ClientManager.LicenseManager
{
    internal static class ProfileUtils
    {
        #region Constants
        private const string REGKEY_COMPOSER = @"SOFTWARE\evberia AG\Composer 2007";
        private const string REGKEY_PLAYER = @"SOFTWARE\evberia AG\Player 2007";
        private const string REGVALUE_INSTALL = "InstallLocation";
        private const string PLAYER = "player.exe";		// player executable
        private const string PLAYER_CAPTION = "player display window";
        private const string PLAYER_APP_NAME = "evberia player 9";

        private static readonly string PATH_TO_LOGS = Path.Combine("evberia AG", "evberia player 9", "Logs");

        // autostart constants
        private const string REGKEY_AUTORUN = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private const string REGVALUE_AUTORUN = "evberiaPlayer";

        // waittime for player to start up
        private const int WAIT_TIME = 120;
        // DW-3530
        public const string CNS_SERVER = "www.cloud-hub.example";

        public const string CALLPATH_TERMINALSERVICE = @"\TerminalServiceNet\TerminalServiceNet.asmx";
        public const string CALLPATH_FILESERVICE = @"\FileServiceNet\FileService.asmx";
        public const string CALLPATH_LOGTRANSFERSERVICE = @"\LogTransferService\LogTransferService.asmx";

        #endregion

        /// <summary>
        /// Tries the composer install location first and the player one second, taking the first
        /// whose directory really holds the player executable. If neither does, the profile is left
        /// untouched; otherwise the application list and the external log list are each replaced by
        /// one entry.
        /// </summary>
        public static void ConfigurePlayer(TerminalProfile profile)
        {
            // find player whether installed along with composer or player

            String playerPath = "";
            // try composer first
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REGKEY_COMPOSER))
            {
                // A missing key or missing InstallLocation value just leaves playerPath empty, so
                // the player key is tried next.
                if (key != null)
                {
                    Object value = key.GetValue(REGVALUE_INSTALL);
                    if (value != null)
                    {
                        // check whether player.exe is in dir
                        String fullpath = Path.Combine((String) value, PLAYER);
                        // The registry value alone doesn't count as an install; the executable
                        // must exist on disk.
                        if (File.Exists(fullpath))
                        {
                            playerPath = (String) value;
                        }
                    }
                }
            }

            // now try player
            if (playerPath.Length == 0)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REGKEY_PLAYER))
                {
                    if (key != null)
                    {
                        Object value = key.GetValue(REGVALUE_INSTALL);
                        if (value != null)
                        {
                            // check whether player.exe is in dir
                            String fullpath = Path.Combine((String)value, PLAYER);
                            if (File.Exists(fullpath))
                            {
                                playerPath = (String)value;
                            }
                        }
                    }
                }
            }

            // An empty path means no player was found, and the return below also skips the log
            // setup.
            if (playerPath.Length > 0)
            {
                ApplicationProfile app = new ApplicationProfileClass();
                // init app
                app.ApplicationName = PLAYER_APP_NAME;
                app.ApplicationType = MonitoredApplicationType.NormalWindows;
                app.DisplayMaintenanceScreen = true;
                app.ManageContent = true;
                app.Monitoring = 1;
                app.Path = playerPath;
                app.WaitTime = WAIT_TIME;
                app.Caption = PLAYER_CAPTION;
                app.Filename = PLAYER;


                // Clearing before adding makes the player the only monitored application, so
                // calling this again adds no duplicate.
                profile.Applications.Clear();
                profile.Applications.Add(app);

            }
            else return;

            // configure log path
            String pathToLogs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PATH_TO_LOGS); 
            {
                // The player's Logs folder under the common application data folder is registered
                // with pattern * and extension log, and as with applications the list is cleared
                // first so this is the only external log.
                ExternLog elog = new ExternLogClass();
                elog.AppName = PLAYER_APP_NAME;
                elog.AppPath = "";
                elog.FilePattern = "*";
                elog.LogExtension = "log";
                elog.LogPath = pathToLogs;
                profile.Logging.ExternLogs.Clear();
                profile.Logging.ExternLogs.Add(elog);
            }
        }

        /// <summary>
        /// Passes both autostart paths through the profile's own ExtractPathString with an empty
        /// second argument. The in-memory profile is changed, so after SaveProfile both it and the
        /// file hold the rewritten strings.
        /// </summary>
        public static void ExtractPaths(TerminalProfile profile)
        {
            // make paths independent of installation directory (replace with patterns!)
            profile.Autostart.StarterApp = profile.ExtractPathString(profile.Autostart.StarterApp, "");
            profile.Autostart.LaunchApp = profile.ExtractPathString(profile.Autostart.LaunchApp, "");
        }


        #region Autostart

        /// <summary>
        /// Writes a value under the HKLM Run key that points at clientservice.exe in the running
        /// assembly's directory, so Windows starts it at logon. The key is opened writable, which
        /// needs rights to HKLM; if it can't be opened, nothing happens.
        /// </summary>
        public static void SetAutostart()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REGKEY_AUTORUN, true))
            {
                if (key == null)
                {
                    // should never happen on a PM but can't test in sandbox
                    // so better safe than sorry
                    return;
                }
                // quotes in case there are blanks in installation path
                string installDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                key.SetValue(REGVALUE_AUTORUN, "\"" + Path.Combine(installDir, "clientservice.exe") + "\"");
            }
        }

        /// <summary>
        /// Removes the value SetAutostart writes, under the same name, and returns quietly when the
        /// Run key can't be opened.
        /// </summary>
        public static void RemoveAutostart()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REGKEY_AUTORUN, true))
            {
                if (key == null)
                {
                    // should never happen on a PM but can't test in sandbox
                    // so better safe than sorry
                    return;
                }
                // throws no exception if key not present
                key.DeleteValue(REGVALUE_AUTORUN, false);
            }
        }
        #endregion

        #region Hotkeys
        /// <summary>
        /// Both outputs are set to 0 first, so a null profile or missing DesktopProtection yields 0
        /// (no key, no modifiers).
        /// </summary>
        public static void GetHotkeys(TerminalProfile profile, out long startHotkey, out long stopHotkey)
        {
            startHotkey = 0;
            stopHotkey = 0;

            if (profile == null || profile.DesktopProtection == null)
            {
                return;
            }

            startHotkey = GetHotKey(profile.DesktopProtection.EnableAppMonitoringShortcutKey, profile.DesktopProtection.EnableAppMonitoringShortcutShift);
            stopHotkey = GetHotKey(profile.DesktopProtection.DisableAppMonitoringShortcutKey, profile.DesktopProtection.DisableAppMonitoringShortcutShift);
        }

        /// <summary>
        /// Packs a stored key code and modifier mask into one Keys value, where mask bit 1 is Alt,
        /// 2 is Ctrl and 4 is Shift. Example: key 69 (Keys.E) with mask 6 gives Keys.E | Control |
        /// Shift, that is Ctrl+Shift+E. GetShiftCode uses the same bit layout in reverse, so any
        /// change must be made in both places.
        /// </summary>
        private static long GetHotKey(int ShortcutKey, int ShortcutShift)
        {
            long keyData = 0;
            // Masking with Keys.KeyCode drops modifier bits held in the key field, so only the
            // mask decides the modifiers.
            keyData = ShortcutKey & (int)Keys.KeyCode;								// Key
            if ((ShortcutShift & 1) > 0)
                keyData = keyData | (long)Keys.Alt;					// ALT
            if ((ShortcutShift & 2) > 0)
                keyData = keyData | (long)Keys.Control;					// CTRL
            if ((ShortcutShift & 4) > 0)
                keyData = keyData | (long)Keys.Shift;					// SHIFT

            return keyData;
        }

        /// <summary>
        /// Splits each packed value back into the profile's key and modifier fields. Nothing is
        /// written if the profile or its DesktopProtection is null.
        /// </summary>
        public static void SetHotkeys(TerminalProfile profile, long startHotkey, long stopHotkey)
        {
            if (profile == null || profile.DesktopProtection == null)
            {
                return;
            }

            profile.DesktopProtection.EnableAppMonitoringShortcutKey = GetKeyCode(startHotkey);
            profile.DesktopProtection.EnableAppMonitoringShortcutShift = GetShiftCode(startHotkey);
            profile.DesktopProtection.DisableAppMonitoringShortcutKey = GetKeyCode(stopHotkey);
            profile.DesktopProtection.DisableAppMonitoringShortcutShift = GetShiftCode(stopHotkey);
        }


        // like keybd_event but without Windows-key, like "Ctrl+Shift+E"
        public static void SetHotkeys(TerminalProfile profile, String startHotkey, String stopHotkey)
        {
            // The strings go through the framework's Keys converter, so they use its text form,
            // such as Ctrl+Shift+E, and are then stored exactly like the long overload's values.
            long start = ParseShortcut(startHotkey);
            long stop = ParseShortcut(stopHotkey);
            SetHotkeys(profile, start, stop);
        }
        #endregion

        public static void EnableMaintenanceScreen(TerminalProfile profile, bool enable)
        {
            if (profile == null)
            {
                return;
            }
            // The startup flag is stored as 1 or 0, and the loop below copies the same choice onto
            // every monitored application.
            profile.DesktopProtection.DisplayMaintenanceScreenAtStartup = (enable ? 1 : 0);
            
            if (profile.Applications == null)
            {
                return;
            }
            
            // The applications collection is indexed from 1 to Count here, not from 0.
            for (int i = 1; i <= profile.Applications.Count; i++)
            {
                ApplicationProfile app = profile.Applications[i];
                app.DisplayMaintenanceScreen = enable;
            }
        }
        
        public static void SetMaintenanceScreenPassword(TerminalProfile profile, String text)
        {
            // now we store a a clear text in the profile
            profile.DesktopProtection.ExitMaintenanceScreenPassword = (text == null ? "" : text);
        }

        /// <summary>
        /// A null profile gives an empty string, the same value SetMaintenanceScreenPassword stores
        /// for null text.
        /// </summary>
        public static String GetMaintenanceScreenPassword(TerminalProfile profile)
        {
            if (profile == null)
            {
                return "";
            }
            
            // password is clear text in profile
            return profile.DesktopProtection.ExitMaintenanceScreenPassword;
        }

        /// <summary>
        /// The result is always true and doesn't report whether Save worked.
        /// </summary>
        public static bool SaveProfile(TerminalProfile profile)
        {

            ExtractPaths(profile);
            profile.Save(Utils.TerminalProfilePath, "");
            return true;
        }

        /// <summary>
        /// Reverses the modifier part of GetHotKey: Alt gives 1, Control 2, Shift 4. Example:
        /// Ctrl+Shift+E gives 2 | 4 = 6.
        /// </summary>
        private static int GetShiftCode(long keyData)
        {
            int keyShift = 0;
            if ((keyData & (long)Keys.Alt) > 0)
                keyShift = keyShift | 1;									// Alt
            if ((keyData & (long)Keys.Control) > 0)
                keyShift = keyShift | 2;									// Ctrl
            if ((keyData & (long)Keys.Shift) > 0)
                keyShift = keyShift | 4;									// Shift

            return keyShift;
        }

        /// <summary>
        /// Keeps only the key bits; for Ctrl+Shift+E this returns 69, the value of Keys.E.
        /// </summary>
        private static int GetKeyCode(long keyData)
        {
            return (int)(keyData & (long)Keys.KeyCode);
        }


        private static long ParseShortcut(String shortcut)
        {
            System.Windows.Forms.Keys keys = (Keys)TypeDescriptor.GetConverter(typeof(System.Windows.Forms.Keys)).ConvertFromString(shortcut);
            return (int) keys;
        }
    }
}
