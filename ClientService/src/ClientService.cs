using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ProfileLibraryNet;
using ClientLibraryNet;
using evberia.ClientManager.ClientEngineNet;
using evberia.ClientManager.TerminalServiceClient;

namespace evberia.ClientManager.ClientService
{
    /// <summary>
    /// The terminal's client service: loads the terminal profile, creates the clients of the terminal
    /// side and drives them. Start sets them going, Tick is one pass of the service loop, Stop ends them.
    /// </summary>
    public class ClientService
    {
        public const string ErrorSource = "ClientService";

        private static readonly TimeSpan ContentCheckPeriod = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan ScreenshotPeriod = TimeSpan.FromMinutes(15);
        private static readonly TimeSpan CleanPeriod = TimeSpan.FromDays(1);
        private const int KeepDownloadsDays = 7;

        private string profilePath;
        private string terminalID;
        private int customerID;
        private string applicationDir;
        private string dataDir;
        private TerminalProfile profile;
        private ErrorLogObject errorLog;
        private ClientEngine engine;
        private LogTransferClient.LogTransferClient logTransfer;
        private TerminalServiceNetClient terminalService;
        private bool engineLoaded;
        private DateTime lastContentCheck = DateTime.MinValue;
        private DateTime lastScreenshot = DateTime.MinValue;
        private DateTime lastClean = DateTime.MinValue;

        /// <summary>
        /// The License Manager's place of the terminal profile; its folder holds the service's data.
        /// </summary>
        public static string DefaultProfilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Path.Combine("evberia AG", Path.Combine("evberia client service", "TerminalProfile.xml")));
            }
        }

        public ClientService(string profilePath, string terminalID, int customerID)
        {
            this.profilePath = Path.GetFullPath(profilePath);
            this.terminalID = terminalID;
            this.customerID = customerID;
            applicationDir = AppDomain.CurrentDomain.BaseDirectory;
            dataDir = Path.GetDirectoryName(this.profilePath) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Loads the profile, opens the error log (TS-date.log in the data folder) and starts the content engine.
        /// </summary>
        public void Start()
        {
            profile = new TerminalProfileClass();
            profile.Load(profilePath, "");

            errorLog = new ErrorLogObject(Path.Combine(dataDir, string.Format("TS-{0:yyyy-MM-dd}.log", DateTime.Now)));
            errorLog.LogError(ErrorType.etInfo, ErrorSource, 0, "Client service started: terminal " + terminalID + ", customer " + customerID + ", profile " + profilePath);

            engine = new ClientEngine();
            engine.Initialize(IntPtr.Zero, applicationDir, dataDir, customerID, terminalID, profile, errorLog);
            try
            {
                engine.Load();
                engineLoaded = true;
            }
            catch (Exception e)
            {
                errorLog.LogError(ErrorType.etError, ErrorSource, 0, "Content engine not loaded: " + e.Message);
            }

            terminalService = new TerminalServiceNetClient();
            terminalService.URL = profile.TerminalServer.Url;
            terminalService.Port = profile.TerminalServer.Port;
            terminalService.CallPath = profile.TerminalServer.CallPath;
            terminalService.User = profile.TerminalServer.User;
            terminalService.Password = profile.TerminalServer.Password;
            terminalService.UseProxy = profile.Connection.UseProxy;
            terminalService.ProxyAddress = profile.Connection.ProxyServer.Url;
            terminalService.ProxyPort = profile.Connection.ProxyServer.Port;
            terminalService.ProxyUser = profile.Connection.ProxyServer.User;
            terminalService.ProxyPassword = profile.Connection.ProxyServer.Password;

            logTransfer = new LogTransferClient.LogTransferClient();
            logTransfer.Init(terminalID, applicationDir, dataDir, profile, errorLog);
            logTransfer.Start();
        }

        /// <summary>
        /// One pass of the service loop: what is due now.
        /// </summary>
        public void Tick()
        {
            DateTime now = DateTime.Now;
            CallTerminalService();
            if (!engineLoaded)
                return;

            if (now - lastClean >= CleanPeriod)
            {
                engine.ClearWorkFolders(KeepDownloadsDays);
                lastClean = now;
            }
            if (now - lastContentCheck >= ContentCheckPeriod)
            {
                engine.TryDownloadContent();
                lastContentCheck = now;
            }
            engine.TryInstallContent();
            if (now - lastScreenshot >= ScreenshotPeriod)
            {
                if (TakeScreenshot())
                    engine.TryUploadScreenshot();
                lastScreenshot = now;
            }
        }

        public void Stop()
        {
            logTransfer.Stop();
            if (engineLoaded)
                engine.Close();
            errorLog.LogError(ErrorType.etInfo, ErrorSource, 0, "Client service stopped");
        }

        // the keep-alive call to the terminal server: it answers with its time
        private void CallTerminalService()
        {
            try
            {
                string serverTime;
                terminalService.CallService(terminalID, LocalAddress(), 0, 0, 0, new short[0], null, out serverTime);
                errorLog.LogError(ErrorType.etInfo, ErrorSource, 0, "Terminal server time: " + serverTime);
            }
            catch (Exception e)
            {
                errorLog.LogError(ErrorType.etError, ErrorSource, 0, "Terminal server call failed: " + e.Message);
            }
        }

        private static string LocalAddress()
        {
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
                if (address.AddressFamily == AddressFamily.InterNetwork)
                    return address.ToString();
            return "";
        }

        // the primary screen as TerminalScreenshot.jpg in the data folder, which the engine uploads
        private bool TakeScreenshot()
        {
            try
            {
                Rectangle bounds = Screen.PrimaryScreen.Bounds;
                using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                        graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                    bitmap.Save(Path.Combine(dataDir, "TerminalScreenshot.jpg"), ImageFormat.Jpeg);
                }
                return true;
            }
            catch (Exception e)
            {
                errorLog.LogError(ErrorType.etError, ErrorSource, 0, "Screenshot failed: " + e.Message);
                return false;
            }
        }
    }
}
