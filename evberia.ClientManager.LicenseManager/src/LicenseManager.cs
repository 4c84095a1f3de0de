using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using evberia.ClientManager.LicenseManager.Common;
using evberia.ClientManager.LicenseManager.Controls;
using evberia.shared.AutoSetup.Common;
using ProfileLibraryNet;

namespace evberia.ClientManager.LicenseManager
{
    /// <summary>
    /// The license manager plug-in (loaded by LicenseManagerAccessor): connects the player to the
    /// network services server and keeps the player settings of the terminal profile.
    /// </summary>
    public class LicenseManager : ILicenseManager
    {
        private const string CLIENT_SERVICE = "clientservice";

        // current terminal profile
        private TerminalProfile m_Profile;

        public LicenseManager()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Utils.TerminalProfilePath));
            m_Profile = LoadProfile();
        }

        /// <summary>
        /// The saved terminal profile, or a new one if none is saved yet.
        /// </summary>
        private static TerminalProfile LoadProfile()
        {
            TerminalProfile profile = new TerminalProfileClass();
            if (File.Exists(Utils.TerminalProfilePath))
            {
                profile.Load(Utils.TerminalProfilePath, "");
            }
            return profile;
        }

        public string GetTSPath()
        {
            return m_Profile.TerminalServer.Host;
        }

        public bool IsConnected()
        {
            return File.Exists(Utils.LicensePath);
        }

        public bool IsServiceStarted()
        {
            return Process.GetProcessesByName(CLIENT_SERVICE).Length > 0;
        }

        public string GetCNSHost()
        {
            return ProfileUtils.CNS_SERVER;
        }

        public void ShowLMConfig(IWin32Window wParent)
        {
            // the wizard works on a fresh copy: what it does not save is gone after it closes
            m_Profile = LoadProfile();
            using (FrmLicenseManager frm = new FrmLicenseManager(this, m_Profile))
            {
                frm.ShowDialog(wParent);
            }
            m_Profile = LoadProfile();
        }

        public string MaintenanceScreenPassword
        {
            get { return ProfileUtils.GetMaintenanceScreenPassword(m_Profile); }
            set
            {
                ProfileUtils.SetMaintenanceScreenPassword(m_Profile, value);
                ProfileUtils.SaveProfile(m_Profile);
            }
        }

        public bool EnableMaintenanceScreen
        {
            get { return m_Profile.DesktopProtection.DisplayMaintenanceScreenAtStartup != 0; }
            set
            {
                ProfileUtils.EnableMaintenanceScreen(m_Profile, value);
                ProfileUtils.SaveProfile(m_Profile);
            }
        }

        public void SetHotkeys(long startHotkey, long stopHotkey)
        {
            ProfileUtils.SetHotkeys(m_Profile, startHotkey, stopHotkey);
            ProfileUtils.SaveProfile(m_Profile);
        }

        public void GetHotkeys(out long startHotkey, out long stopHotkey)
        {
            ProfileUtils.GetHotkeys(m_Profile, out startHotkey, out stopHotkey);
        }

        public void GetScreenshotSettings(out bool enabled, out int period, out string application)
        {
            enabled = m_Profile.Screenshot.Enabled;
            period = m_Profile.Screenshot.Period;
            application = m_Profile.Screenshot.Application;
        }

        public void SetScreenshotSettings(bool enabled, int period, string application)
        {
            m_Profile.Screenshot.Enabled = enabled;
            m_Profile.Screenshot.Period = period;
            m_Profile.Screenshot.Application = application;
            ProfileUtils.SaveProfile(m_Profile);
        }

        /// <summary>
        /// Starts the client service (clientservice.exe beside this plug-in) unless it runs already.
        /// </summary>
        public void StartService()
        {
            if (!IsServiceStarted())
            {
                string installDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                Process.Start(Path.Combine(installDir, CLIENT_SERVICE + ".exe"));
            }
        }

        public void ShutdownService()
        {
            foreach (Process process in Process.GetProcessesByName(CLIENT_SERVICE))
            {
                process.Kill();
                process.WaitForExit();
            }
        }

        public bool PerformAutoSetup(AutoSetupConfig asc)
        {
            string setupProfilePath = (asc == null || string.IsNullOrEmpty(asc.SetupProfilePath))
                ? Utils.AutoRegProfilePath : asc.SetupProfilePath;
            return new AutomaticSetup(setupProfilePath, m_Profile).RunRegistration();
        }
    }
}
