using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using ProfileLibraryNet;
using ClientLibraryNet;
using evberia.ClientManager.ClientEngineNet;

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

        public ErrorLogObject ErrorLog
        {
            get { return errorLog; }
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
            engine.Close();
            errorLog.LogError(ErrorType.etInfo, ErrorSource, 0, "Client service stopped");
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
