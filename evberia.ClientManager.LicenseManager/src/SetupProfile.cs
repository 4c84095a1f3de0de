/*
 * Reads a setup profile in INI format through the Windows private-profile functions and exposes
 * its values as read-only properties. Load builds the object only when the file exists and
 * otherwise returns null. It then fills the properties section by section: Server, Authentication,
 * Registration, Proxy, Address and DesktopProtection. A missing or out-of-range required value
 * throws SetupProfileSyntaxException, which Load passes on without returning a profile.
 * ManualDisconnected is the only value that can be changed, and its setter writes the new value
 * back to the file at once.
 */
using System;
using System.Text;
using System.IO;

namespace evberia.ClientManager.LicenseManager
{
    class SetupProfile
	{
        #region Declare variables
        /// <summary>
        /// Capacity of the StringBuilder used as the read buffer for string values; each loader
        /// reuses one buffer for all of its keys.
        /// </summary>
        const int BUFFER_SIZE = 255;

        /// <summary>
        /// Path of the INI file that every read and the ManualDisconnected write go to.
        /// </summary>
        readonly string profilePath;
        /// <summary>
        /// Backing value for ManualDisconnected, read from the Registration section with default 0.
        /// </summary>
        uint manualDisconnected; 
        #endregion

        /// <summary>
        /// Protected, so outside code obtains instances through Load, which fills the properties; a
        /// bare instance has nothing loaded.
        /// </summary>
        protected SetupProfile(string profilePath)
        {
            this.profilePath = profilePath;           
        }

        /// <summary>
        /// The loaders run in a fixed order and the first one that throws stops the rest, so a file
        /// missing ServerAddress fails before its User or Location is checked.
        /// </summary>
        public static SetupProfile Load(string setupProfilePath)
        {
            SetupProfile progfile = null;

            if (File.Exists(setupProfilePath))
            {
                progfile = new SetupProfile (setupProfilePath);
                progfile.LoadServerSettings ();
                progfile.LoadAuthenticationSettings ();
                progfile.LoadRegistrationSettings ();
                progfile.LoadProxySettings ();
                progfile.LoadAddressSettings();
                progfile.LoadDesktopProtection();
            }

            return progfile;
        }

        private void LoadServerSettings()
        {
            StringBuilder sbBuffer = new StringBuilder (BUFFER_SIZE);

            Win32API.GetPrivateProfileString("Server", "ServerAddress", "", 
                sbBuffer, BUFFER_SIZE, profilePath);
            ServerAddress = sbBuffer.ToString();
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new SetupProfileSyntaxException("ServerAddress can't be empty");
            }

            // A missing ServerPort key yields 80; 0 or anything above 65535 is rejected, so 8080
            // passes and 70000 throws.
            ServerPort = Win32API.GetPrivateProfileInt("Server", "ServerPort", 80,
                profilePath);
            if (ServerPort == 0 || ServerPort > 65535)
            {
                throw new SetupProfileSyntaxException("ServerPort has incorrect value");
            }
        }

        /// <summary>
        /// User and Password are both required; an empty or missing value throws.
        /// </summary>
        void LoadAuthenticationSettings()
        {
            StringBuilder sbBuffer = new StringBuilder(BUFFER_SIZE);

            Win32API.GetPrivateProfileString("Authentication", "User", "",
                sbBuffer, BUFFER_SIZE, profilePath);
            User = sbBuffer.ToString();
            if (string.IsNullOrEmpty(User))
            {
                throw new SetupProfileSyntaxException("User must be defined");
            }

            Win32API.GetPrivateProfileString("Authentication", "Password", "",
                sbBuffer, BUFFER_SIZE, profilePath);
            Password = sbBuffer.ToString();
            if (string.IsNullOrEmpty(Password))
            {
                throw new SetupProfileSyntaxException("Password must be defined");
            }
        }

        void LoadRegistrationSettings()
        {
            // Autostart is true only for the value 1; 0, 2 or a missing key give false.
            uint ra = Win32API.GetPrivateProfileInt("Registration", "Autostart", 0, profilePath);
            Autostart = ra == 1;

            StringBuilder sbBuffer = new StringBuilder(BUFFER_SIZE);

            Win32API.GetPrivateProfileString("Registration", "TerminalIDPrefix", "",
                sbBuffer, BUFFER_SIZE, profilePath);
            TerminalIDPrefix = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Registration", "TerminalIDPostfix", "",
                sbBuffer, BUFFER_SIZE, profilePath);
            TerminalIDPostfix = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Registration", "DomainName", "",
                sbBuffer, BUFFER_SIZE, profilePath);
            DomainName = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Registration", "DomainUser", "",
                sbBuffer, BUFFER_SIZE, profilePath);
            DomainUser = sbBuffer.ToString();
            
            Win32API.GetPrivateProfileString("Registration", "DomainPassword", "",
                sbBuffer, BUFFER_SIZE, profilePath);
            DomainPassword = sbBuffer.ToString();

            // Stored in the field rather than an auto property so the ManualDisconnected setter
            // can write changes back.
            manualDisconnected = Win32API.GetPrivateProfileInt("Registration", "ManualDisconnected", 0, profilePath);
        }

        private void LoadProxySettings()
        {
            StringBuilder sbBuffer = new StringBuilder(BUFFER_SIZE);

            Win32API.GetPrivateProfileString("Proxy", "ProxyServer", "", 
                sbBuffer, BUFFER_SIZE, profilePath);
            ProxyServer = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Proxy", "ProxyUser", "",
               sbBuffer, BUFFER_SIZE, profilePath);
            ProxyUser = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Proxy", "ProxyPassword", "",
               sbBuffer, BUFFER_SIZE, profilePath);
            ProxyPassword = sbBuffer.ToString();

            // The port defaults to 0, so a profile naming a ProxyServer without a valid ProxyPort
            // throws; with no ProxyServer the port is not checked.
            ProxyPort = Win32API.GetPrivateProfileInt("Proxy", "ProxyPort", 0,
               profilePath);
                        
            if (ProxyServer.Length > 0)
            {
                if (ProxyPort == 0 || ProxyPort > 65535)
                {
                    throw new SetupProfileSyntaxException("ProxyPort has incorrect value");
                }
            }
        }

        private void LoadAddressSettings()
        {
            StringBuilder sbBuffer = new StringBuilder(BUFFER_SIZE);

            Win32API.GetPrivateProfileString("Address", "StreetAddress", "",
               sbBuffer, BUFFER_SIZE, profilePath);
            StreetAddress = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Address", "Postalcode", "",
                    sbBuffer, BUFFER_SIZE, profilePath);
            Postalcode = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Address", "City", "",
               sbBuffer, BUFFER_SIZE, profilePath);
            City = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Address", "State", "",
               sbBuffer, BUFFER_SIZE, profilePath);
            State = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Address", "TimeZone", "",
               sbBuffer, BUFFER_SIZE, profilePath);
            TimeZone = sbBuffer.ToString();

            Win32API.GetPrivateProfileString("Address", "Location", "",
               sbBuffer, BUFFER_SIZE, profilePath);
            Location = sbBuffer.ToString();
            // Location is the only required value in the Address section.
            if (string.IsNullOrEmpty(Location))
            {
                throw new SetupProfileSyntaxException("Location is required parameter. It can't be empty or null");
            }

            // Country falls back to DE when the key is missing.
            Win32API.GetPrivateProfileString("Address", "Country", "DE",
               sbBuffer, BUFFER_SIZE, profilePath);
            Country = sbBuffer.ToString();
        }

        private void LoadDesktopProtection()
        {
            StringBuilder sbBuffer = new StringBuilder(BUFFER_SIZE);
            string tmp = "";
            // Both hotkeys fall back to their defaults whether the key is missing or present but
            // empty, so a line StartHotkey= gives Ctrl+P.
            Win32API.GetPrivateProfileString("DesktopProtection", "StartHotkey", "Ctrl+P",
                sbBuffer, BUFFER_SIZE, profilePath);
            tmp = sbBuffer.ToString();
            StartHotkey = string.IsNullOrEmpty(tmp) ? "Ctrl+P" : tmp;

            Win32API.GetPrivateProfileString("DesktopProtection", "StopHotkey", "Ctrl+S",
               sbBuffer, BUFFER_SIZE, profilePath);
            tmp = sbBuffer.ToString();
            StopHotkey = string.IsNullOrEmpty(tmp) ? "Ctrl+S" : tmp;
            
            Win32API.GetPrivateProfileString("DesktopProtection", "Password", "",
                sbBuffer, BUFFER_SIZE, profilePath);
            // The DesktopProtection Password key is exposed as StopPassword; an empty value is
            // allowed.
            StopPassword = sbBuffer.ToString();

            // ShowMaintenanceScreen is true only for the value 1.
            uint showMaintance = Win32API.GetPrivateProfileInt("DesktopProtection", "ShowMaintenanceScreen", 0, profilePath);
            ShowMaintenanceScreen = showMaintance == 1;

        }

        #region Public properties and methods
        /// <summary>
        /// Set only by the loaders; after Load, ServerAddress is non-empty and ServerPort lies
        /// between 1 and 65535.
        /// </summary>
        public string ServerAddress
        {
            get;
            private set;
        }

        public uint ServerPort
        {
            get; 
            private set;
        }

        public string User
        {
            get;
            private set;         
        }

        public string Password
        {
            get;
            private set;          
        }
		
		public bool Autostart
		{
			get;
			private set;
		}

        public string TerminalIDPrefix
        {
            get;
            private set;
        }

        public string TerminalIDPostfix
        {
            get;
            private set;
        }

        public string DomainName
        {
            get;
            private set;
        }

        public string DomainUser
        {
            get;
            private set;
        }

        public string DomainPassword
        {
            get;
            private set;
        }

        /// <summary>
        /// Setting this writes the value to Registration/ManualDisconnected in the profile file
        /// immediately, so the change persists without any separate save.
        /// </summary>
        public uint ManualDisconnected
        {
            get
            {
               return manualDisconnected;
            }

            set
            {
                manualDisconnected = value;
                Win32API.WritePrivateProfileString("Registration", "ManualDisconnected",
                                                   manualDisconnected.ToString(), profilePath);
            }
        }

        public string StreetAddress
        {
            get;
            private set;
        }

        public string Postalcode
        {
            get;
            private set;
        }

        public string City
        {
            get;
            private set;
        }
        public string State
        {
            get;
            private set;
        }
        public string TimeZone
        {
            get;
            private set;
        }
        public string Location
        {
            get;
            private set;
        }
        public string Country
        {
            get;
            private set;
        }
        public string StartHotkey
        {
            get; 
            private set;
        }
        public string StopHotkey
        {
            get;
            private set;
        }
        public bool ShowMaintenanceScreen
        {
            get;
            private set;
        }

        public string StopPassword
        {
            get; 
            private set;
        }

        /// <summary>
        /// Empty when no proxy is configured; ProxyPort is validated only when this is non-empty.
        /// </summary>
        public string ProxyServer
        {
            get;
            private set;
        }

        public string ProxyUser
        {
            get;
            private set;
        }

        public string ProxyPassword
        {
            get;
            private set;
        }

        public uint ProxyPort
        {
            get;
            private set;
        }
        #endregion
    }
}
