using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ProfileLibraryNet
{
    public enum MonitoredApplicationType
    {
        NormalWindows,
        PP,
        FRE,
        WEB
    }

    /// <summary>
    /// A server entry of the profile (terminal, file, content management or proxy server).
    /// </summary>
    public class Server
    {
        public string Url { get; set; } = "";
        public short Port { get; set; }
        public string CallPath { get; set; } = "";
        public string User { get; set; } = "";
        public string Password { get; set; } = "";

        /// <summary>
        /// The full service URL from Url, Port and CallPath (a call path is stored with backslashes).
        /// </summary>
        public string Host
        {
            get
            {
                UriBuilder uri = new UriBuilder(Url);
                if (Port > 0)
                    uri.Port = Port;
                if (Port == 443 && !Url.StartsWith("http://") && !Url.StartsWith("https://"))
                    uri.Scheme = Uri.UriSchemeHttps;
                uri.Path = CallPath.Replace('\\', '/');
                return uri.Uri.AbsoluteUri;
            }
        }
    }

    public class Connection
    {
        public bool UseProxy { get; set; }
        public Server ProxyServer { get; } = new Server();
    }

    public class Logging
    {
        public bool EnableTransfer { get; set; }
        public bool TransferServiceLog { get; set; }
        public bool TransferOnlineLog { get; set; }
        /// <summary>minutes after midnight, -1 = off</summary>
        public int TransferTime { get; set; } = -1;
        /// <summary>minutes, 0 = off</summary>
        public int TransferFrequency { get; set; }
        public bool SuppressKeepAliveErrors { get; set; }
        public bool SuppressAppMonitoringErrors { get; set; }
        public ProfileCollection<ExternLog> ExternLogs { get; } = new ProfileCollection<ExternLog>("ExtLog", () => new ExternLogClass());
    }

    public class Autostart
    {
        public string StarterApp { get; set; } = "";
        public string LaunchApp { get; set; } = "";

        /// <summary>
        /// Switches the Windows automatic logon of the given user on or off.
        /// </summary>
        public void SetWinlogon(string user, string password, string domain, bool enable)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon"))
            {
                key.SetValue("AutoAdminLogon", enable ? "1" : "0");
                key.SetValue("DefaultUserName", user ?? "");
                key.SetValue("DefaultDomainName", domain ?? "");
                if (enable)
                    key.SetValue("DefaultPassword", password ?? "");
                else
                    key.DeleteValue("DefaultPassword", false);
            }
        }
    }

    /// <summary>
    /// The terminal's screenshot settings for the host (ILicenseManager.Get/SetScreenshotSettings):
    /// on or off, the period between two screenshots, and the application whose window is taken.
    /// </summary>
    public class Screenshot
    {
        public bool Enabled { get; set; }
        public int Period { get; set; }
        public string Application { get; set; } = "";
    }

    public interface IDesktopProtection
    {
        int EnableAppMonitoringShortcutKey { get; set; }
        int EnableAppMonitoringShortcutShift { get; set; }
        int DisableAppMonitoringShortcutKey { get; set; }
        int DisableAppMonitoringShortcutShift { get; set; }
        int DisplayMaintenanceScreenAtStartup { get; set; }
        string ExitMaintenanceScreenPassword { get; set; }
    }

    public interface DesktopProtection : IDesktopProtection
    {
    }

    public class DesktopProtectionClass : DesktopProtection
    {
        public int EnableAppMonitoringShortcutKey { get; set; }
        public int EnableAppMonitoringShortcutShift { get; set; }
        public int DisableAppMonitoringShortcutKey { get; set; }
        public int DisableAppMonitoringShortcutShift { get; set; }
        public int DisplayMaintenanceScreenAtStartup { get; set; }
        public string ExitMaintenanceScreenPassword { get; set; } = "";
    }

    /// <summary>
    /// An application the terminal starts and monitors (saved as KioskApplication).
    /// </summary>
    public interface IApplicationProfile
    {
        string ApplicationName { get; set; }
        MonitoredApplicationType ApplicationType { get; set; }
        bool DisplayMaintenanceScreen { get; set; }
        bool ManageContent { get; set; }
        int Monitoring { get; set; }
        string Path { get; set; }
        int WaitTime { get; set; }
        string Caption { get; set; }
        string Filename { get; set; }
    }

    public interface ApplicationProfile : IApplicationProfile
    {
    }

    public class ApplicationProfileClass : ApplicationProfile
    {
        public string ApplicationName { get; set; } = "";
        public MonitoredApplicationType ApplicationType { get; set; }
        public bool DisplayMaintenanceScreen { get; set; }
        public bool ManageContent { get; set; }
        public int Monitoring { get; set; }
        public string Path { get; set; } = "";
        public int WaitTime { get; set; }
        public string Caption { get; set; } = "";
        public string Filename { get; set; } = "";
    }

    /// <summary>
    /// The log files of another application that the log transfer sends too (saved as Logging/ExtLog).
    /// </summary>
    public interface IExternLog
    {
        string AppName { get; set; }
        string AppPath { get; set; }
        string FilePattern { get; set; }
        string LogExtension { get; set; }
        string LogPath { get; set; }
        bool StopApp { get; set; }
        bool RestartMinimized { get; set; }
    }

    public interface ExternLog : IExternLog
    {
    }

    public class ExternLogClass : ExternLog
    {
        public string AppName { get; set; } = "";
        public string AppPath { get; set; } = "";
        public string FilePattern { get; set; } = "";
        public string LogExtension { get; set; } = "";
        public string LogPath { get; set; } = "";
        public bool StopApp { get; set; }
        public bool RestartMinimized { get; set; }
    }

    internal interface IProfileCollection
    {
        string ItemName { get; }
        IEnumerable Items { get; }
        void Clear();
        object AddNew();
    }

    /// <summary>
    /// A collection of the profile, indexed from 1 as the COM collections were.
    /// </summary>
    public class ProfileCollection<T> : IProfileCollection where T : class
    {
        private readonly List<T> items = new List<T>();
        private readonly string itemName;
        private readonly Func<T> create;

        internal ProfileCollection(string itemName, Func<T> create)
        {
            this.itemName = itemName;
            this.create = create;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index - 1]; }
        }

        public void Clear()
        {
            items.Clear();
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        string IProfileCollection.ItemName
        {
            get { return itemName; }
        }

        IEnumerable IProfileCollection.Items
        {
            get { return items; }
        }

        object IProfileCollection.AddNew()
        {
            T item = create();
            items.Add(item);
            return item;
        }
    }
}
