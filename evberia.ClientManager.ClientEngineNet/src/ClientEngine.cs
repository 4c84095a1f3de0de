/*
 * Runs the terminal's content lifecycle as a COM-visible singleton. The host calls Initialize with
 * directories, identity, profile and error log, then Load, which starts logging, creates working
 * folders and the file-service adapter, and restores the saved playback package. Later calls to
 * TryDownloadContent ask the server what to play now and next and start a download.
 * TryInstallContent swaps a completed download in, saves it with Save and reports the state to the
 * server. playbackContent and downloadingContent are shared under lock(this), and
 * lock(playerManager) keeps GetContentKeyFile from reading playback content while it is being
 * replaced.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Linq;
using System.IO;
using iTechSoftware.ITLogLib2;
using ProfileLibraryNet;
using ClientLibraryNet;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Adapters;
using evberia.ClientManager.ContentRepository.FileServiceNet;
using System.Windows.Forms;


namespace evberia.ClientManager.ClientEngineNet
{
    /// <summary>
    /// The fixed GUID and the AutoDispatch class interface expose the engine to COM clients through
    /// late-bound IDispatch calls.
    /// </summary>
    [GuidAttribute("86C56286-5769-4f1d-9D28-353393CC40A1")]
    [ClassInterfaceAttribute(ClassInterfaceType.AutoDispatch)]
    [ComVisibleAttribute(true)]
    public class ClientEngine : IClientEngine
    {
        /// <summary>
        /// Registers the new object as the static instance that every static accessor reads, so
        /// constructing a second engine replaces it. All other members stay unset until Initialize
        /// runs.
        /// </summary>
        public ClientEngine()
        {
            instance = this;

            playbackContent = null;
            downloadingContent = null;

            playerManager = null;
        
            parentWindowHandle = IntPtr.Zero;
        }

        /// <summary>
        /// The static accessors below read from the last constructed engine. Calling any of them
        /// before construction throws a NullReferenceException; before Initialize they return
        /// defaults such as 0, null or IntPtr.Zero.
        /// </summary>
        public static int CustomerID
        {
            get { return Instance.customerID; }
        }

        public static string TerminalID
        {
            get { return Instance.terminalID; }
        }

        public static TerminalProfile Profile
        {
            get
            {
                return Instance.profile;
            }
        }

        public static string ApplicationDir
        {
            get { return Instance.applicationDir; }
        }

        public static string DataDir
        {
            get { return Instance.dataDir; }
        }

        public static IntPtr WindowHandle
        {
            get 
            {
                return Instance.parentWindowHandle;
            }
        }

        public static ClientEngine Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Null until Load has created the adapter; every server call in this class goes through
        /// it.
        /// </summary>
        public static FileServiceSoapAdapter Adapter
        {
            get { return instance.adapter; }
        }

        public static string ErrorSource
        {
            get { return Globals.ErrorSource; }
        }

        #region public Methods
        /// <summary>
        /// Stores the host-supplied settings, then creates and initializes the player manager
        /// before the screensaver monitor, which receives it. Must run before Load, Close, LogError
        /// and GetContentKeyFile, which all use these fields. applicationDir and dataDir are later
        /// joined to file names by plain string concatenation, so they need a trailing separator.
        /// </summary>
        public void Initialize (IntPtr parentWindowHandle, string applicationDir, string dataDir, int customerID, string terminalID, 
                            TerminalProfile profile, ErrorLogObject errorLog)
        {
            this.applicationDir = applicationDir;
            this.dataDir = dataDir;
            this.customerID = customerID;
            this.terminalID = terminalID;
            this.profile = profile;
            this.errorLog = errorLog;
            this.parentWindowHandle = parentWindowHandle;

            playerManager = new PlayerManager();
            playerManager.Initialize(profile);

            screensaverMonitor = new ScreensaverMonitor();
            // The profile keeps the maintenance-screen setting as a number, and any non-zero value
            // turns it on.
            screensaverMonitor.Initialize(playerManager, profile.DesktopProtection.DisplayMaintenanceScreenAtStartup != 0); 
        }

        /// <summary>
        /// Disposes the monitor and players first so nothing keeps playing, then cancels any
        /// pending download under the content lock. After that it persists the playback state and
        /// closes the log channel. Save catches its own failures, so a missing playback content
        /// only produces a logged error.
        /// </summary>
        public void Close( )
        {
            screensaverMonitor.Dispose();
            playerManager.Dispose();

            lock (this)
            {
                if (downloadingContent != null)
                {
                    downloadingContent.Dispose();
                    downloadingContent = null;
                }
            }

            Save();
            ITLogLib.CloseLogChannel("NetStdLog");
        }

        /// <summary>
        /// Logging must start first, and its failure is the only error this method throws.
        /// Everything after it is caught and logged, so a failed load leaves the engine running
        /// with whatever content was set up before the exception.
        /// </summary>
        public void Load()
        {
            if (!ITLogLib.Initialize("ClientEngineNet", ApplicationDir + "ClientEngineNet.icf", "YOUR-ITLOGLIB-LICENSE-KEY"))
                throw new Exception("Failed to initialize ITLogLib");

            try
            {
                // Empty profile paths are skipped, and CreateDirectory does nothing for folders
                // that already exist.
                if (Profile.DownloadDirExpanded != string.Empty)
                    Directory.CreateDirectory(Profile.DownloadDirExpanded);

                if (Profile.TempDirExpanded != string.Empty)
                    Directory.CreateDirectory(Profile.TempDirExpanded);

                if (Profile.DefaultContentDirExpanded != string.Empty)
                    Directory.CreateDirectory(Profile.DefaultContentDirExpanded);

                // Without a proxy, the adapter gets empty proxy settings and port 0.
                if (Profile.Connection.UseProxy)
                    adapter = new FileServiceSoapAdapter(profile.ContentManagementServer.Url, (int)Profile.ContentManagementServer.Port,
                        Profile.Connection.ProxyServer.Url, (int)Profile.Connection.ProxyServer.Port, Profile.Connection.ProxyServer.User, Profile.Connection.ProxyServer.Password);
                else
                    adapter = new FileServiceSoapAdapter(profile.ContentManagementServer.Url, (int)Profile.ContentManagementServer.Port,
                        string.Empty, 0, String.Empty, String.Empty);

                ITLogLib.QuickLog("ClientEngineNet", "Control", "Create adapter.");

                playbackContent = new ClientContent(); 
                // When the saved profile cannot be loaded, the terminal falls back to the empty
                // package, stores it and reports it to the server as playing, with dropOldContent
                // set.
                if (!playbackContent.Load(DataDir + "ContentProfile.xml"))
                {
                    playbackContent = ClientContent.CreateEmptyContent();
                    playbackContent.SetPlayState(DateTime.Now);
                    Save();
                    ReplyContentStateEx(playbackContent.Package, ReplyContent.Playing, true);
                }

                // Content whose files fail the check is removed from disk and replaced by the
                // empty package, which is reported the same way as after a failed load. The check
                // also runs on an empty package just created above.
                if (!playbackContent.CheckFiles())
                {
                    ITLogLib.QuickLog("ClientEngineNet", "Control",
                        "Remove inconsistent playback content: " + playbackContent.PackageName + ", Version: " + playbackContent.PackageVersion);

                    LogError(ErrorType.etError, Globals.ErrorSource, 0,
                        "Remove inconsistent content package: " + playbackContent.PackageName + ", version: " + playbackContent.PackageVersion);

                    playbackContent.Deinstall();
                    playbackContent = ClientContent.CreateEmptyContent(); 
                    playbackContent.SetPlayState(DateTime.Now);
                    Save();
                    ReplyContentStateEx(playbackContent.Package, ReplyContent.Playing, true);
                }
            
                ITLogLib.QuickLog("ClientEngineNet", "Control",
                    "Load playback content: " + playbackContent.PackageName + ", Version: " + playbackContent.PackageVersion);

                LogError(ErrorType.etInfo, Globals.ErrorSource, 0,
                    "Play content package: " + playbackContent.PackageName + ", version: "+ playbackContent.PackageVersion);
            
                // Players start only after the playback content has been settled by the steps
                // above.
                playerManager.SetState(RunState.Start);

                ITLogLib.QuickLog("ClientEngineNet", "Control", "Start content players");
            }
            catch (Exception exception)
            {
                LogError(ErrorType.etError, Globals.ErrorSource, 0, "Failed to load content profile. " + exception.Message); 
            }

            ITLogLib.QuickLog("ClientEngineNet", "Control", "ClientEngineNet::Load() done.");
        }

        /// <summary>
        /// Writes the playback content to ContentProfile.xml in the data folder, the file Load
        /// reads back. Failures, including a null playbackContent before Load, are logged and
        /// swallowed.
        /// </summary>
        public void Save()
        {
            try
            {
                playbackContent.Save(DataDir + "ContentProfile.xml"); 

                ITLogLib.QuickLog("ClientEngineNet", "Control", "Save content files");
            }
            catch (Exception exception)
            {
                LogError(ErrorType.etError, Globals.ErrorSource, 0, "Failed to store content profile. " + exception.Message);
            }
            
            ITLogLib.QuickLog("ClientEngineNet", "Control", "ClientEngineNet::Save() done.");
        }

        /// <summary>
        /// Asks the server for the scheduled packages and starts at most one download. The result
        /// is read as index 0 for the package that should play now and index 1 for the next one. A
        /// single entry means the server reported an error in its Message. A null result means the
        /// check already failed and was logged inside CheckAvailableContentEx.
        /// </summary>
        public void TryDownloadContent()
        { 
            CheckAvailableContentResultEx2[] result = null;
            try
            {
                result = ClientEngine.CheckAvailableContentEx();
                ITLogLib.QuickLog("ClientEngineNet", "Download", "Check available content done.");
            }
            catch (Exception exception)
            {
                if (!Profile.Logging.SuppressKeepAliveErrors)
                    LogError(ErrorType.etError, Globals.ErrorSource, 0, "Check available content failed: " + exception.Message);
                ITLogLib.QuickLog("ClientEngineNet", "Download", "Check available content failed: " + exception.ToString(), ITLogLevel.Error);
                return;
            }

            if (result == null)
            {
                ITLogLib.QuickLog("ClientEngineNet", "Download", "Try download content returned after exception.");
                return;
            }

            if (result.Length == 1)
            {
                if (!Profile.Logging.SuppressKeepAliveErrors)
                    LogError(ErrorType.etError, Globals.ErrorSource, 0, "Check available content failed, server result: " + result[0].Message);
                ITLogLib.QuickLog("ClientEngineNet", "Download", "Check available content failed, server result: " + result[0].Message, ITLogLevel.Error);
                return;
            }

            // Holding the content lock stops TryInstallContent and ClearWorkFolders from changing
            // the two content fields while a download is chosen and started.
            lock (this)
            {
                bool isPlaybackPackage = playbackContent.HasPackage(result[0]);

                // The current package is downloaded when it is not what is playing, or when a
                // force update is flagged even for the playing one. Otherwise the next package is
                // fetched once its DownloadTime has passed, unless it is named Empty. Example:
                // playing A v3, the server returns A v3 then B v1 with a DownloadTime an hour ago,
                // so B v1 starts downloading.
                if (!isPlaybackPackage || result[0].ForceUpdate)
                {
                    //download current content
                    StartDownload(result[0], result[0].ForceUpdate);
                    ITLogLib.QuickLog("ClientEngineNet", "Download", "Initiate download of current content: " + result[0].PackageName + "," + result[0].PackageVersion);
                }
                else if (isPlaybackPackage && result[1].PackageName != "Empty" && result[1].DownloadTime < DateTime.Now)
                {
                    //download next content
                    StartDownload(result[1], false);
                    ITLogLib.QuickLog("ClientEngineNet", "Download", "Initiate download of current content: " + result[1].PackageName + "," + result[1].PackageVersion + "," + result[1].DownloadTime);
                }
            }
        }

        /// <summary>
        /// Installs a finished download once its PlayTime has passed or it is marked to play right
        /// after download. Otherwise it does nothing, and a later call can try again. Both content
        /// fields change only inside lock(this).
        /// </summary>
        public void TryInstallContent()
        {
            lock (this)
            {
                if ( downloadingContent != null && downloadingContent.DownloadStatus == DownloadStatus.Completed )
                {
                    if (downloadingContent.PlayTime <= DateTime.Now || downloadingContent.PlayAfterDownload)
                    {
                        ITLogLib.QuickLog("ClientEngineNet", "Install", "Content installation required, stop players.");

                        // When the old and new packages share the same key content type, Media or
                        // TextOverlay, the new one is installed next to the running playback,
                        // which is passed to Install, and the players keep running. Any other
                        // combination goes to the else branch, which stops the players and
                        // deinstalls the current content first.
                        if ((downloadingContent.GetKeyContentType() == ContentType.Media &&
                                playbackContent.GetKeyContentType() == ContentType.Media) ||
                           (downloadingContent.GetKeyContentType() == ContentType.TextOverlay &&
                                playbackContent.GetKeyContentType() == ContentType.TextOverlay ))
                        {
                            // A forced update of the very package that is playing, with the same
                            // name and version, is handled by swapping playback for the empty
                            // package and stopping the players until the install finishes.
                            bool reStartPlayback = downloadingContent.ForceUpdate && downloadingContent.PackageName == playbackContent.PackageName &&
                                downloadingContent.PackageVersion == playbackContent.PackageVersion;

                            if (reStartPlayback)
                            {
                                ITLogLib.QuickLog("ClientEngineNet", "Install", "Stop playback for reinstall playing package");
                                playbackContent = ClientContent.CreateEmptyContent();
                                playbackContent.SetPlayState(DateTime.Now);
                                playerManager.SetState(RunState.Stop);
                            }

                            // Taking the player manager lock blocks GetContentKeyFile while
                            // folders are cleaned and playbackContent is replaced.
                            lock (playerManager)
                            {
                                // Deletes content folders that belong to neither package before
                                // the install, so space used by stale packages is freed.
                                CleanContentFolder();

                                if (downloadingContent.Install(playbackContent))
                                {
                                    // The server first hears that the package is installed as the
                                    // next content. After the swap and save, it hears that the
                                    // package is playing, with dropOldContent set.
                                    ReplyContentStateEx(downloadingContent.Package, ReplyContent.Next, false);
                                    ITLogLib.QuickLog("ClientEngineNet", "Install", "Package installed: " + downloadingContent.Package.Name + " v." + downloadingContent.Package.Version);

                                    playbackContent = downloadingContent;
                                    playbackContent.SetPlayState(DateTime.Now);
                                    Save();
                                    downloadingContent = null;
                                    ReplyContentStateEx(playbackContent.Package, ReplyContent.Playing, true);
                                }
                                else
                                {
                                    // A failed install discards the download and reports the
                                    // unchanged playback package as playing again. A new download
                                    // has to be started by TryDownloadContent.
                                    ITLogLib.QuickLog("ClientEngineNet", "Install", "Downloading content was not installed");
                                    downloadingContent = null;
                                    ReplyContentStateEx(playbackContent.Package, ReplyContent.Playing, true);
                                }
                            }

                            // Restarts only in the forced-reinstall case, because the players were
                            // stopped just for it.
                            if (reStartPlayback)
                            {
                                playerManager.SetState(RunState.Start);
                                ITLogLib.QuickLog("ClientEngineNet", "Install", "Start playback for reinstalled package");
                            }
                        }
                        else
                        {
                            // Players stop before deinstalling, so no player uses files that are
                            // about to be removed.
                            playerManager.SetState(RunState.Stop);
                        
                            lock (playerManager)
                            {
                                playbackContent.Deinstall();
                                ITLogLib.QuickLog("ClientEngineNet", "Install", "Deinstall playback content");

                                if (downloadingContent.Install())
                                {
                                    ReplyContentStateEx(downloadingContent.Package, ReplyContent.Next, false);
                                    ITLogLib.QuickLog("ClientEngineNet", "Install", "Package installed: "+ downloadingContent.Package.Name + " v." + downloadingContent.Package.Version);

                                    playbackContent = downloadingContent;
                                    playbackContent.SetPlayState(DateTime.Now);
                                    Save();
                                    downloadingContent = null;
                                    ReplyContentStateEx(playbackContent.Package, ReplyContent.Playing, true);
                                }
                                else
                                {
                                    ITLogLib.QuickLog("ClientEngineNet", "Install", "Downloading content was not installed");
                                    downloadingContent = null;
                                    // After a failed install, the previous content is reinstalled.
                                    // If that also fails, the empty package is stored instead, and
                                    // dropOldContent is true only in that fallback.
                                    bool res = playbackContent.Install();
                                    if (!res)
                                    {
                                        ITLogLib.QuickLog("ClientEngineNet", "Install", "Playback content need to be restored restored");
                                        playbackContent = ClientContent.CreateEmptyContent();
                                        playbackContent.SetPlayState(DateTime.Now);
                                        Save();
                                    }
                                    ReplyContentStateEx(playbackContent.Package, ReplyContent.Playing, !res);
                                }

                                // Runs after the swap, so folders of the replaced package, no
                                // longer listed by either content, are removed.
                                CleanContentFolder();
                            }

                            ITLogLib.QuickLog("ClientEngineNet", "Install", "Content installation done, start players.");

                            // Players restart whether or not the new package was installed.
                            playerManager.SetState(RunState.Start);
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// Reads TerminalScreenshot.jpg from the data folder into memory and uploads it with the
        /// terminal's customer and terminal identity. Returns the server's verdict. A missing file
        /// or any I/O or service exception is logged and yields false.
        /// </summary>
        public bool TryUploadScreenshot( )
        {
            ITLogLib.QuickLog("ClientEngineNet", "Screenshot", "TryUploadScreenshot called.");

            try
            {
                ScreenshotUploadQuery query = new ScreenshotUploadQuery();

                string filepath = Path.Combine(dataDir, "TerminalScreenshot.jpg");
                using (Stream input = File.Open(filepath, FileMode.Open, FileAccess.Read))
                {
                    FileInfo fileInfo = new FileInfo(filepath);
                    long size = fileInfo.Length;

                    // The buffer is sized from the file's length, so the file is held in a single
                    // array for the request.
                    query.Buffer = new byte[size];
                    input.Read(query.Buffer, 0, query.Buffer.Length);

                    query.CustomerID = ClientEngine.CustomerID;
                    query.TerminalID = ClientEngine.TerminalID;
                }

                ScreenshotUploadResult result = adapter.ScreenshotUpload(query);
                if ( result.Result  )
                {
                    ClientEngine.LogError(ClientLibraryNet.ErrorType.etInfo, Globals.ErrorSource, 0, "Screenshot uploaded successfully");
                    ITLogLib.QuickLog("ClientEngineNet", "Screenshot", "Screenshot uploaded successfully");
                }
                else
                {
                    ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "Upload screenshot result: " + result.Message);
                    ITLogLib.QuickLog("ClientEngineNet", "Screenshot", "Upload screenshot result: " + result.Message);
                }

                return result.Result;
            }
            catch (Exception exception)
            {
                if (!Profile.Logging.SuppressKeepAliveErrors)
                    LogError(ErrorType.etError, Globals.ErrorSource, 0, "Upload screenshot error: " + exception.Message);

                ITLogLib.QuickLog("ClientEngineNet", "Screenshot", "Upload screenshot error: " + exception.ToString(), ITLogLevel.Error);
            }
            return false;
        }

        /// <summary>
        /// Uses the same lock that TryInstallContent holds while swapping playback content, so the
        /// caller never reads a half-replaced package. Requires Initialize, because locking on a
        /// null playerManager throws.
        /// </summary>
        public string GetContentKeyFile(MonitoredApplicationType type)
        {
            lock (playerManager)
            {
                return playbackContent.GetKeyFile(type);
            }
        }

        /// <summary>
        /// Empties the temp folder completely, subfolders included. When periodDays is above zero,
        /// it also deletes download files that neither the playback nor the downloading package
        /// uses and that were last written at least that many days ago; zero or less leaves the
        /// download folder alone. Example: periodDays 7 deletes an unused file written 10 days ago
        /// and keeps one written 3 days ago. The first exception stops the cleanup and is logged.
        /// </summary>
        public void ClearWorkFolders(int periodDays)
        {
            // StartDownload calls this while already holding lock(this). The lock is re-entrant
            // for the same thread, so that nested call does not block.
            lock (this)
            {
                try
                {
                    String[] files;
                    String[] dirs = Directory.GetDirectories(Profile.TempDirExpanded);

                    if (dirs.Length > 0)
                    {
                        foreach (String dir in dirs)
                        {
                            Directory.Delete(dir, true);
                        }
                    }

                    files = Directory.GetFiles(Profile.TempDirExpanded);
                    if (files.Length > 0)
                    {
                        foreach (String file in files)
                        {
                            File.Delete(file);
                        }
                    }

                    if (periodDays > 0)
                    {
                        files = Directory.GetFiles(Profile.DownloadDirExpanded);
                        if (files.Length > 0)
                        {
                            foreach (String file in files)
                            {
                                bool bUsed = playbackContent.FindDownloadFile(file) ||
                                             (downloadingContent != null ? downloadingContent.FindDownloadFile(file) : false);
                                if (!bUsed)
                                {
                                    FileInfo fileInfo = new FileInfo(file);

                                    DateTime lastModified = fileInfo.LastWriteTime;
                                    if (DateTime.Now.Subtract(lastModified).TotalDays >= periodDays)
                                        File.Delete(file);

                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "Clean folders failed: " + exception.Message);
                    ITLogLib.QuickLog("ClientEngineNet", "Download", "Clean folders failed: " + exception.ToString(), ITLogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Errors are dropped when the profile suppresses application monitoring errors, while info
        /// and other types always reach the host's error log. Requires Initialize, because both
        /// profile and errorLog come from the instance.
        /// </summary>
        public static void LogError(ErrorType type, string from, int code, string text)
        {
            if (type == ErrorType.etError && Instance.profile.Logging.SuppressAppMonitoringErrors)
                return;
            Instance.errorLog.LogError(type, from, code, text);
        }

        /// <summary>
        /// Passes the current profile to the players so they pick up changed settings. Before
        /// Initialize there is no player manager, and nothing happens.
        /// </summary>
        public void UpdateSettings()
        {
            if (playerManager != null)
                playerManager.UpdateSettings(profile);
        }

        #endregion

        // Service accesors
        #region protected Methods
        protected internal static ContentPackage GetPackage(string packageName, Int32 packageVersion)
        {
            // Fetches a package description by name and version and parses its XML. Returns null
            // when the server returns nothing, reports failure (logged), or succeeds without XML.
            // Also returns null on any exception, which is logged unless keep-alive errors are
            // suppressed.
            try
            {
                GetPackageQuery query = new GetPackageQuery();

                query.CustomerID = ClientEngine.CustomerID;
                query.PackageName = packageName;
                query.PackageVersion = packageVersion;

                ContentPackage package = null;
                GetPackageResult result = ClientEngine.Adapter.GetPackage(query);
                if (result != null && result.Result && result.PackageXML != null)
                {
                    package = new ContentPackage();
                    package.LoadFromXml(result.PackageXML);
                }
                else if (result != null && !result.Result)
                {
                    ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0, "Retrieve package information failed: " + result.Message);
                    ITLogLib.QuickLog("ClientEngineNet", "Download", "Retrieve package information failed: " + result.Message);
                }

                return package;
            }
            catch (Exception exception)
            {
                if (!Instance.profile.Logging.SuppressKeepAliveErrors)
                    ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0, "Retrieve package information exception: " + exception.Message);
                ITLogLib.QuickLog("ClientEngineNet", "Download", "Retrieve package information exception: " + exception.ToString(), ITLogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// Queries the newer CheckAvailableContentEx2 service first. If that throws or returns
        /// null, it calls the older CheckAvailableContentEx and converts each entry. Any failure in
        /// the fallback is logged here and null is returned, which TryDownloadContent treats as
        /// nothing to do.
        /// </summary>
        protected internal static CheckAvailableContentResultEx2[] CheckAvailableContentEx()
        {
            try
            {
                CheckAvailableContentQuery request = new CheckAvailableContentQuery();

                request.CustomerID = ClientEngine.CustomerID;
                request.TerminalID = ClientEngine.TerminalID;

                CheckAvailableContentResultEx2[] result = null;
                try
                {
                    result = ClientEngine.Adapter.CheckAvailableContentEx2(request);
                }
                catch (Exception)
                {
                    result = null;
                }

                if ( result == null)
                {
                    CheckAvailableContentResultEx[] retval = ClientEngine.Adapter.CheckAvailableContentEx(request);
                    result = new CheckAvailableContentResultEx2[retval.Length];

                    int i = 0;
                    foreach (CheckAvailableContentResultEx oldItem in retval)
                    {
                        result[i] = new CheckAvailableContentResultEx2();
                        result[i].Result = oldItem.Result;
                        result[i].Message = oldItem.Message;
                        // Older results carry no package id, so -1 marks it as unknown.
                        result[i].PackageID = -1;
                        result[i].PackageName = oldItem.PackageName;
                        result[i].PackageVersion = oldItem.PackageVersion;
                        // Schedule and flags are copied only for real packages. An entry named
                        // Empty, in any letter case, keeps default times and false flags.
                        if (!String.Equals(oldItem.PackageName, "Empty", StringComparison.InvariantCultureIgnoreCase))
                        {
                            result[i].PlayTime = oldItem.PlayTime;
                            result[i].DownloadTime = oldItem.DownloadTime;
                            result[i].RunAfterDownload = oldItem.RunAfterDownload;
                            result[i].ForceUpdate = oldItem.ForceUpdate;
                        }
                        ++i;
                    }
                }

                return result;   
            }
            catch (Exception exception)
            {
                if (!Instance.profile.Logging.SuppressKeepAliveErrors)
                    ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0, "Check available content exception: " + exception.Message);
                ITLogLib.QuickLog("ClientEngineNet", "Download", "Check available content exception: " + exception.ToString(), ITLogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// Reports a package's scenario XML and status to the server, as the next content when
        /// content is Next and as the playing content otherwise. Returns the server's result, or
        /// false on an exception. A failed server reply is logged regardless of the keep-alive
        /// setting, which applies only to exceptions.
        /// </summary>
        protected internal static bool ReplyContentStateEx(ClientPackage package, ReplyContent content, bool dropOldContent )
        {
            try
            {
                ReplyContentStateQuery request = new ReplyContentStateQuery();

                request.TerminalID = ClientEngine.TerminalID;
                request.CustomerID = ClientEngine.CustomerID;
                request.PackageScenarioXML = package.GetScenario();
                request.StatusMessage = package.Status;
                request.DropOldContent = dropOldContent;

                ReplyContentStateResult result = ClientEngine.Adapter.ReplyContentStateEx(request, content == ReplyContent.Next);
                if (!result.Result)
                    ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0, "Web service response: " + result.Message);

                return result.Result;
            }
            catch (Exception exception)
            {
                if (!Instance.profile.Logging.SuppressKeepAliveErrors)
                    ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0, "Reply content state exception: " + exception.Message);
                ITLogLib.QuickLog("ClientEngineNet", "Download", "Reply content state exception: " + exception.ToString(), ITLogLevel.Error);
            }

            return false;
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Called under lock(this) from TryDownloadContent. A running download is kept when it is
        /// for the same package, is not aborted and no force is asked; otherwise it is cancelled.
        /// Example: while B v1 is downloading, the server now schedules C v2, so B is cancelled and
        /// C started.
        /// </summary>
        private void StartDownload(CheckAvailableContentResultEx2 serverContent, bool forceUpdate)
        {
            if (downloadingContent != null)
            {
                if (!downloadingContent.HasPackage(serverContent) || downloadingContent.DownloadStatus == DownloadStatus.Aborted || forceUpdate)
                {
                    ITLogLib.QuickLog("ClientEngineNet", "Download", "Cancel downloading content");
                    downloadingContent.CancelDownload();
                    downloadingContent = null;
                }
            }

            if (downloadingContent == null)
            {
                // A forced update first empties the temp folder. periodDays 0 leaves downloaded
                // files in place.
                if (forceUpdate)
                {
                    ClearWorkFolders(0);
                    ITLogLib.QuickLog("ClientEngineNet", "Download", "Force update is detected");
                }

                ClientContent newContent = new ClientContent(serverContent);
                newContent.StartDownload();
                // Assigned only after StartDownload returns, so if starting throws, no
                // half-started download is kept.
                downloadingContent = newContent;
                ITLogLib.QuickLog("ClientEngineNet", "Download", "Download started");
            }
        }

        /// <summary>
        /// Deletes each folder in the default content folder that neither package lists. Names are
        /// compared to Directory.GetDirectories paths after lowercasing and without any other
        /// normalization. Packages must therefore report folders as full paths in the same form, or
        /// those folders are removed. Any exception is logged and ends the pass.
        /// </summary>
        private void CleanContentFolder()
        {
            try
            {

                ArrayList names = new ArrayList();
                if( playbackContent != null )
                    playbackContent.EnumContentFolders(names);
                if( downloadingContent != null )
                    downloadingContent.EnumContentFolders(names);
                
                string[] dirs = Directory.GetDirectories(Profile.DefaultContentDirExpanded);
                foreach (string dir in dirs)
                {
                    bool presented = false;
                    foreach (String name in names)
                    {
                        if (name.ToLower() == dir.ToLower())
                        {
                            presented = true;
                            break;
                        }
                    }

                    if (!presented)
                    {
                        if (Directory.Exists(dir))
                        {
                            ClientUnit.DeleteDirectory(dir);
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                ITLogLib.QuickLog("ClientEngineNet", "Control", "Clean folder exception: " + exception.ToString(), ITLogLevel.Error);
            }
        }
        #endregion

        // member data
        #region private data
        private int customerID = 0;
        private string terminalID;
        private TerminalProfile profile = null;
        /// <summary>
        /// The package currently installed for the players; set by Load and replaced in
        /// TryInstallContent.
        /// </summary>
        private ClientContent playbackContent = null;
        /// <summary>
        /// The package being downloaded or waiting to be installed, and null when there is none. It
        /// is cleared on cancel, install or Close.
        /// </summary>
        private ClientContent downloadingContent = null;
        private string applicationDir;
        private string dataDir;
        private ErrorLogObject errorLog = null;
        private PlayerManager playerManager = null;
        private ScreensaverMonitor screensaverMonitor = null;
        private IntPtr parentWindowHandle = IntPtr.Zero;

        private FileServiceSoapAdapter adapter = null;
        /// <summary>
        /// Set by the constructor; all static accessors read through it.
        /// </summary>
        private static ClientEngine instance = null;

        /// <summary>
        /// Selects how ReplyContentStateEx reports a package: Next passes true to the adapter's
        /// next-content flag, and Playing passes false.
        /// </summary>
        public enum ReplyContent
        {
            Playing,
            Next,
        };
        #endregion
    }
}
