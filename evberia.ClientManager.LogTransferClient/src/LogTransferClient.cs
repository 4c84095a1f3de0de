/*
 * Periodically uploads the client's log files to a SOAP log transfer service on the file server
 * named in the terminal profile. Init configures the service proxy with its URL, authentication
 * header and optional HTTP proxy, and it must succeed before Start launches a worker thread. Stop
 * signals a shared event and joins that thread. Every minute the worker checks the profile's
 * transfer schedule. When a send is due, SendAllFiles walks the service log, online statistics and
 * external log folders, making up to five attempts. Each file is sent through SendLogFiles as an
 * initialize, chunked process and finalize session, and is deleted locally once the server
 * finalizes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Runtime.InteropServices;

using ClientLibraryNet;
using LogTransferService = ixnobex.ClientManager.LogTransferClient.LogTransferService;
using ProfileLibraryNet;

using iTechSoftware.ITLogLib2;

namespace evberia.ClientManager.LogTransferClient
{
    /// <summary>
    /// Exposed to COM with a late-bound dispatch interface; the fixed Guid attribute gives the
    /// class a stable CLSID for COM clients that create it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Guid("8BD37906-2560-4610-AD4B-027E16980C21")]
    public class LogTransferClient : ILogTransferClient
    {
        //***************************************************************
        //* Constants
        //***************************************************************
        private const string PATH_TO_SERVICE = "/LogTransferService/LogTransferService.asmx";                                                     // Path to LogTransferService
        /// <summary>
        /// Default call timeout in milliseconds, as the proxy's Timeout expects; 1,200,000 ms is 20
        /// minutes. TimeOut uses it when no registry override can be read.
        /// </summary>
        private const int TIMEOUT = 1200000;                                                                   // Timeout for service synchronous methods
        /// <summary>
        /// Fallback block size for TransferFile when the FileBlock registry value is missing or
        /// unreadable.
        /// </summary>
        private const int FILE_BLOCK = 2048;                                                                   // Size of file block in bytes
        private const string ERROR_SOURCE = "LogTransferClient";                                               // Log source 
        /// <summary>
        /// Worker polling interval in milliseconds, so the schedule in SendLogNow is re-evaluated
        /// once per minute, matching its minute-level time check.
        /// </summary>
        private const int CHECK_PERIOD = 1000 * 60;                                                           // Period
    
        //***************************************************************
        //* Private members
        //***************************************************************
        private DateTime m_LastSendTime;
        /// <summary>
        /// Worker created by Start; Stop joins it and then aborts it.
        /// </summary>
        private Thread m_SendLogThread;
        /// <summary>
        /// Stop signal shared by Stop, the worker's per-minute wait and the retry back-off in
        /// SendAllFiles; it is created in Start.
        /// </summary>
        private ManualResetEvent m_EventStopThread;
        /// <summary>
        /// SOAP proxy configured once in Init. SetProperties does not rebuild it, so URL,
        /// credential and proxy changes in a new profile do not reach it.
        /// </summary>
        private LogTransferService.LogTransferService m_Service;
        /// <summary>
        /// Current profile. The worker locks on it while reading Logging settings, and
        /// SetProperties swaps it under the same lock.
        /// </summary>
        private TerminalProfile m_Profile;
        private string m_TerminalID;
        private string m_DataDir;
        /// <summary>
        /// Set only when Init completes. Start, Stop and the transfer methods check it and return
        /// early with a log entry when it is false.
        /// </summary>
        private bool m_Initialized;
        private ErrorLogObject m_ErrorLog;      
      
        //***************************************************************
        // Method: LogTransferClient
        // Description: LogTransferClient constructor
        //***************************************************************        
        public LogTransferClient()
        {            
            m_Initialized = false;
        }

        //***************************************************************
        // Method: Init
        // Description: Initializes LogTransferClient
        // Params: 
        //      [in] terminalID TerminalID of the client
        //      [in] applicationDir application directory of the client engine
        //      [in] dataDir data directory of the client engine
        //      [in] profile terminal profile
        //      [in] errorLog log object
        //***************************************************************
        public void Init(string terminalID, string applicationDir, string dataDir, TerminalProfile profile, ErrorLogObject errorLog)
        {
            // A failure of ITLogLib initialization, whether returned or thrown, is swallowed here
            // so the rest of Init still runs and configures the service.
            try
            {
                if (!ITLogLib.Initialize("ClientEngineNet", Path.Combine(applicationDir, "ClientEngineNet.icf"), "YOUR-ITLOGLIB-LICENSE-KEY"))
                {
                    throw new Exception("Failed to initialize ITLogLib");
                }
            }
            catch (Exception)
            {
            }

            try
            {
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "LogTransferClient initialization started");

                //Profile
                m_Profile = profile;
                
                //Log object
                m_ErrorLog = errorLog;

                //TerminalID
                m_TerminalID = terminalID;

                //Data folder
                m_DataDir = dataDir;

                //Service
                m_Service = new LogTransferService.LogTransferService();

                // The service URL comes from the file server entry; prepareUri decides the scheme.
                m_Service.Url = prepareUri(m_Profile.FileServer.Url, m_Profile.FileServer.Port, PATH_TO_SERVICE);
                // Reads the TimeOut property, which consults the registry before falling back to
                // TIMEOUT.
                m_Service.Timeout = TimeOut;

                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Set LogTransferService URL: {0}", m_Service.Url));

                // We need autenfication header value
                LogTransferService.AuthenticationHeader _AuthenticationHeader =
                        new LogTransferService.AuthenticationHeader();

                // Credentials for the SOAP authentication header come from the terminal server
                // entry, not from the file server whose URL is used above.
                _AuthenticationHeader.User = m_Profile.TerminalServer.User;
                _AuthenticationHeader.Password = m_Profile.TerminalServer.Password;

                m_Service.AuthenticationHeaderValue = _AuthenticationHeader;
                
                // Proxy
                if (m_Profile.Connection.UseProxy)
                {
                    // The proxy password is written as a fixed mask, so this log line does not
                    // contain it.
                    ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("LogTransferClient must use proxy. \r\nHost: {0}\r\nPort: {1}\r\nUser: {2}\r\nPassword: {3}", m_Profile.Connection.ProxyServer.Host, m_Profile.Connection.ProxyServer.Port, m_Profile.Connection.ProxyServer.User, "********"));

                    WebProxy proxy = new WebProxy();
                    // The proxy address is always built with the http scheme from the profile's
                    // proxy host and port.
                    UriBuilder uriBuilder = new UriBuilder(Uri.UriSchemeHttp, m_Profile.Connection.ProxyServer.Url, m_Profile.Connection.ProxyServer.Port);

                    proxy.Address = uriBuilder.Uri;
                    proxy.Credentials = new NetworkCredential(m_Profile.Connection.ProxyServer.User, m_Profile.Connection.ProxyServer.Password);

                    m_Service.Proxy = proxy;
                }
                
                // Initialize
                m_LastSendTime = DateTime.Now;

                // Set only after every step above succeeded. The last send time set just before
                // means a frequency-based send waits a full interval after Init.
                m_Initialized = true;
                
                LogError(ErrorType.Error_Info, 0, "Log transfer has been initialized...");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "LogTransferClient successfull initialized");
            }
            catch (Exception ex)
            {
                // Any exception above leaves the client uninitialized, so Start and Stop later
                // only log and return.
                m_Initialized = false;
                
                LogError(ErrorType.Error_Serious, 0, "Log transfer initialization failed...");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("LogTransferClient initialization failed: {0}", ex.Message));
            }
        }

        //***************************************************************
        // Method: SetProperties
        // Description: Change properties
        // Params: 
        //      [in] profile terminal profile
        //***************************************************************
        public void SetProperties(TerminalProfile profile)
        {
            //Profile
            lock (m_Profile)
            {
                // Only the reference is swapped; the worker picks up the new Logging settings at
                // its next locked read.
                m_Profile = profile;
            }
        }

        //***************************************************************
        // Method: Start
        // Description: Starts threads for log transfer
        //***************************************************************
        public void Start()
        {
            //check
            if (!m_Initialized)
            {                
                LogError(ErrorType.Error_Serious, 0, "Log transfer hasn't been initialized");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Log transfer hasn't been initialized");
                return;
            }         
          
            // start the c# worker thread for periodic log transfer
            try
            {
                // A new event and thread are created on every Start call. The event starts
                // unsignaled, so the worker loops until Stop sets it.
                m_EventStopThread = new ManualResetEvent(false);
                m_SendLogThread = new Thread(new ThreadStart(SendLogThread));
                m_SendLogThread.Start();

                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Log transfer main thread started");
            }
            catch (Exception ex)
            {
                LogError(ErrorType.Error_Serious, 0, "Log transfer internal error");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Main thread of log transfer start failed: {0}", ex.Message));
            }
        }

        //***************************************************************
        // Method: Stop
        // Description: Stops threads for log transfer
        //***************************************************************
        public void Stop()
        {
            //check
            if (!m_Initialized)
            {
                LogError(ErrorType.Error_Serious, 0, "Log transfer hasn't been initialized");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Log transfer hasn't been initialized");
                return;
            }

            // signal the stop event
            m_EventStopThread.Set();            
         
            // After the signal, the worker's WaitOne returns true and its loop exits. Join gives
            // it up to 20 seconds, for example to finish an upload in progress, before Abort
            // forces it down.
            if (m_SendLogThread.IsAlive)
            {
                //20 sec
                m_SendLogThread.Join(20 * 1000);
                m_SendLogThread.Abort();
            }

            ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Log transfer has been stopped");
        }

        //***************************************************************
        // Method: SendLogThread
        // Description: Thread for sending log periodic
        //***************************************************************
        private void SendLogThread()
        {
            //check
            if (!m_Initialized)
            {                
                LogError(ErrorType.Error_Serious, 0, "Log transfer hasn't been initialized");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Log transfer hasn't been initialized");
                return;
            }

            // send all files to the log server periodically until the stop event is signaled
            while(true)
            {
                // The outer while runs its body once: the normal exit and both catches lead to
                // break, so any exception ends the worker thread until Start is called again.
                try
                {
                    do
                    {
                        //If transfer is disabled then sleeping
                        lock (m_Profile)
                        {
                            // With transfer disabled, continue jumps to the do-while condition, so
                            // the thread waits another CHECK_PERIOD and checks again.
                            if (!m_Profile.Logging.EnableTransfer)
                            {
                                continue;
                            }
                        }

                        //Check send time
                        if (SendLogNow) 
                        {
                            // SendLogNow decides whether the schedule is due. After SendAllFiles
                            // returns, successful or not, the last send time is reset, which
                            // restarts the frequency interval.
                            LogError(ErrorType.Error_Info, 0, "Try sending log files to the server...");
                            ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Try sending log files to the server");
                            
                            SendAllFiles();

                            //Set the last send time
                            m_LastSendTime = DateTime.Now;
                        }

                        //Check the stop event
                    } while (!m_EventStopThread.WaitOne(CHECK_PERIOD, true));

                    // Reached only when WaitOne returned true, meaning Stop signaled the event.
                    break;
                }
                catch (ThreadAbortException abortEx)
                {
                    // The runtime raises a ThreadAbortException again at the end of this catch, so
                    // an abort from Stop still ends the thread after this log line.
                    ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, String.Format("SendLogThread has been aborted: {0}", abortEx.Message));
                }
                catch (Exception ex)
                {                                     
                    LogError(ErrorType.Error_Serious, 0, "Internal error in SendLogThread");
                    ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, String.Format("Internal error in SendLogThread: {0}", ex.Message));
                }

                break;
            }
        }

        //***************************************************************
        // Method: SendAllFiles
        // Description: Sends all log files to the server
        //***************************************************************
        private void SendAllFiles()
        {
            //check
            if (!m_Initialized)
            {
                LogError(ErrorType.Error_Serious, 0, "Log transfer hasn't been initialized");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Log transfer hasn't been initialized");
                return;
            }

            ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "SendAllFiles started");

            // Counts failed passes. A failure with the count still at 4 or below waits 5 seconds
            // and retries, so one call makes at most five passes.
            int failCounter = 0;            //number of fail attemption

            do
            {
                try
                {
                    // send all files from the local log directory and forward them to the log transfer service
                    // using the function TransferFile.
                    string errorMessage;
                    // Each pass starts again with the first category. Files sent in an earlier
                    // pass were already deleted, so they are not sent twice.
                    lock (m_Profile)
                    {
                        //Transfer service log
                        if (m_Profile.Logging.TransferServiceLog)
                        {
                            //Search transfer service log file
                            string logPattern = String.Format("TS-{0:yyyy-MM-dd}.log", DateTime.Now);

                            // Sends every TS-*.log in the data folder except today's file, whose
                            // name is built from the current date above.
                            if (!SendLogFiles(m_DataDir, "TS-*.log", logPattern, out errorMessage))
                            {
                                //error occured
                                //throw exception for repetition
                                throw new Exception(errorMessage);
                            }
                        }

                        //Online log
                        if (m_Profile.Logging.TransferOnlineLog)
                        {
                            //Statistic folder
                            string statFolder = Path.Combine(m_DataDir, "Statistic");

                            // A missing Statistic folder skips online logs without error.
                            // SendLogFiles would report a missing folder as a failure.
                            if (Directory.Exists(statFolder))
                            {
                                //Search transfer service log file
                                string logPattern = string.Format("Online{0:yyyyMMdd}.xml", DateTime.Now);

                                // Every *.xml in the folder is sent, not only Online files; only
                                // today's Online file is excluded.
                                if (!SendLogFiles(statFolder, "*.xml", logPattern, out errorMessage))
                                {
                                    //error occured
                                    //throw exception for repetition
                                    throw new Exception(errorMessage);
                                }
                            }
                        }
                    }

                    //Extern log
                    lock (m_Profile)
                    {
                        // Indexes run from 1 through Count inclusive on the ExternLogs collection,
                        // and each entry is handled in turn.
                        for (int i = 1; i <= m_Profile.Logging.ExternLogs.Count; i++)
                        {
                            //Extern log
                            ExternLog externLog = m_Profile.Logging.ExternLogs[i];

                            // Entries whose path is empty after trimming, or whose folder does not
                            // exist, are skipped without error.
                            if (externLog.LogPath.Trim() != "" && Directory.Exists(externLog.LogPath))
                            {
                                //is stopping needed
                                bool needStart = true;
                                try
                                {
                                    // When StopApp is set, processes named after the application
                                    // file are killed before its logs are read.
                                    if (externLog.StopApp)
                                    {
                                        //stop application
                                        if (!StopApplication(externLog.AppPath))
                                        {
                                            //error
                                            needStart = false;

                                            // If no such process was running, StopApplication
                                            // returns false. The logs are still sent, but
                                            // needStart stays false, so the application is not
                                            // launched afterwards.
                                            ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Cannot stop application  {0} for log transfer", externLog.AppPath));
                                        }
                                    }

                                    //Extern log transfer
                                    if (!SendLogFiles(externLog.LogPath, string.Format("{0}.{1}", externLog.FilePattern, externLog.LogExtension), "", out errorMessage))
                                    {
                                        //error occured
                                        //throw exception for repetition
                                        throw new Exception(errorMessage);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                                finally
                                {
                                    //should we start application after log transfer
                                    if (externLog.StopApp)
                                    {
                                        //start application
                                        if (needStart)
                                        {
                                            // The finally runs whether the transfer succeeded or
                                            // threw, so a stopped application is restarted even
                                            // when its logs failed to send. This also happens when
                                            // StopApplication itself threw. A start failure is
                                            // logged but does not fail the pass.
                                            if (!StartApplication(externLog.AppPath, externLog.RestartMinimized))
                                            {
                                                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Cannot start application  {0} after log transfer", externLog.AppPath));
                                                LogError(ErrorType.Error_Serious, 0, string.Format("Cannot start application  {0} after log transfer", externLog.AppPath));
                                            }
                                        }
                                    }
                                }
                            }

                        }//for
                    }
                }
                catch (Exception ex)
                {                   
                    //error can be on server side
                    failCounter++;
                    // Worked trace: failures 1 to 4 each wait 5 seconds and retry; the fifth
                    // failure logs the last error message and returns.
                    if (failCounter <= 4)
                    {
                        // WaitOne returning true means Stop was signaled during the back-off. The
                        // break leaves the do-while, and only the final failure line is logged.
                        if (m_EventStopThread.WaitOne(1000 * 5, true))
                        {
                            //application exit
                            break;
                        }

                        // In a do-while, continue jumps to the condition, which holds because the
                        // counter is at most 4 here.
                        continue;
                    }

                    //Error
                    LogError(ErrorType.Error_Serious, 0, ex.Message);
                    // Only the message of the last failure reaches the error log; earlier ones
                    // appear only in the quick log written by SendLogFiles.
                    ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "SendAllFiles failed");
                    return;
                }

                // Reached when a whole pass completes without an exception. The method returns at
                // once, so the do-while condition matters only after a continue.
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "SendAllFiles successfully");
                return;
            } while (failCounter <= 4);

            //Error End
            ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "SendAllFiles failed");
        }

        //***************************************************************
        // Method: SendLogFiles
        // Description: Sends all log files to the server
        // Params: 
        //      [in] folder sources folder of the log files
        //      [in] patternFind search pattern
        //      [in] patternExcludeFile name of the file to skip
        //      [out] errorMessage detailed description of error
        // Return value: true if log was sent, otherwise false 
        //***************************************************************
        private bool SendLogFiles(string folder, string patternFind, string patternExcludeFile, out string errorMessage)
        {            
            //default value
            errorMessage = "";

            //Check
            if (!m_Initialized)
            {
                LogError(ErrorType.Error_Serious, 0, "Log transfer hasn't been initialized");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Log transfer hasn't been initialized");
                return false;
            }

            try
            {
                // First find all log file names
                string[] files;
                // GetFiles throws for a missing folder, and the outer catch turns that into false
                // with a message. A folder with no matching files returns true.
                files = Directory.GetFiles(folder, patternFind);

                // Files are sent one by one. The first failure ends the loop, leaving later files
                // for the next pass.
                foreach (string file in files)
                {
                    //File name only
                    string fileName = Path.GetFileName(file);

                    //Test exclude file
                    if (patternExcludeFile == fileName)
                    {
                        //skip
                        continue;
                    }

                    // Transfer every log file
                    string tmpFile = null;
                    try
                    {
                        ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Initializing of transfer log file {0}", file));
                        
                        Guid session;
                        // Each file gets its own server session; the Guid returned here ties the
                        // process, finalize and cancel calls together.
                        bool ret = m_Service.LogTransferInitialize(m_TerminalID, fileName, out session);
                        if (!ret)
                        {
                            // On any step the server refuses, the session is cancelled before
                            // throwing, so the inner catch only has to clean up and report.
                            m_Service.LogTransferCancel(session);

                            throw new Exception("Error occured while log file initialization of sending");
                        }

                        //Temporary file
                        tmpFile = Path.GetTempFileName();

                        // The upload reads this temporary copy rather than the log file itself.
                        // The copy overwrites the empty temp file that GetTempFileName created.
                        System.IO.File.Copy(file, tmpFile, true);

                        ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Copy log file {0} to the temporary directory: {1}", file, tmpFile));                        
                        ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Log file {0} transfering", tmpFile));

                        // Exceptions from TransferFile, such as a read or SOAP failure, propagate
                        // to the catch below.
                        ret = TransferFile(tmpFile, session);
                        if (!ret)
                        {
                            m_Service.LogTransferCancel(session);

                            throw new Exception("Error occured while log file initialization of  transfering");
                        }

                        ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Transfer log file {0} finalizing", file));
                        
                        // Finalize is the server's confirmation. Only after it returns true are
                        // the original and the temp file deleted.
                        ret = m_Service.LogTransferFinalize(session);
                        if (!ret)
                        {
                            m_Service.LogTransferCancel(session);
                            throw new Exception("Error occured while log file finalizating");
                        }

                        //If no error occurred then delete files
                        System.IO.File.Delete(file);
                        System.IO.File.Delete(tmpFile);
                        
                        ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Log file {0} transferred", file));
                        
                        LogError(ErrorType.Error_Info, 0, string.Format("Log file {0} transferred", fileName));
                    }                   
                    catch (Exception ex)
                    {                        
                        // tmpFile is still null if the failure happened before the temp file was
                        // created, so only a created temp file is removed.
                        if (tmpFile != null)
                            System.IO.File.Delete(tmpFile);
                        ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Log file {0} can't be transferred. {1}", file, ex.Message));
                        
                        errorMessage = String.Format("Log file {0} can't be transferred. {1}", fileName, ex.Message);
                        // The message names the file and the underlying cause. SendAllFiles throws
                        // it to trigger a retry.
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {                                        
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, string.Format("Log files can't be transferred. {0}", ex.Message));
                errorMessage = String.Format("Log files can't be transferred. {0}", ex.Message);
                return false;
            }

            // True covers both cases: all files were sent, or there were no files to send.
            return true;
        }
        

        //***************************************************************
        // Method: TransferFile
        // Description: Sends a log file to the server
        // Params: 
        //      [in] file fully qualified file name
        //      [in] session session identification
        // Return value: true if log was sent, otherwise false 
        //***************************************************************
        private bool TransferFile(string file, Guid session)
        {
            //check
            if (!m_Initialized)
            {
                LogError(ErrorType.Error_Serious, 0, "Log transfer hasn't been initialized");
                ITLogLib.QuickLog("ClientEngineNet", ERROR_SOURCE, "Log transfer hasn't been initialized");
                return false;
            }

            // Open the log file for transfer. The file is not touched while it's
            // in transfer.
            try
            {
                // FileShare.Read lets other readers open the temp copy while it is being streamed.
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // FileBlock rereads the registry on each access; this value sets how many
                    // bytes each read requests.
                    int blockSize = FileBlock;
                    int offset = 0;

                    while (true)
                    {
                        // Read the file into a buffer.
                        byte[] buffer = new byte[FileBlock];
                        // Worked trace with the default 2048-byte block and a 5000-byte file:
                        // reads return 2048, 2048 and 904 bytes, sent at offsets 0, 2048 and 4096,
                        // then 0 ends the loop. The whole buffer is passed, and nBytesRead tells
                        // how many of its bytes are valid.
                        int nBytesRead = fs.Read(buffer, 0, blockSize);
                        if (nBytesRead == 0)
                        {
                            // Done.
                            break;
                        }

                        // Transfer the buffer to the log receiver.
                        bool ret = m_Service.LogTransferProcess(session, offset, nBytesRead, buffer);
                        // A false from the service makes SendLogFiles cancel the session and
                        // report the file as failed.
                        if (!ret)
                        {
                            return false;
                        }

                        // we sleep a little bit to let the service process some more pakets (DoEvents does not work)
                        Thread.Sleep(10);

                        // Advance the offset into the file.
                        offset += nBytesRead;
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }

            // Reached at end of file, once every block was accepted.
            return true;
        }

        //***************************************************************
        // Method: LogError
        // Description: Logs an error in error log
        // Params: 
        //      [in] type error type (error, warning, info...)
        //      [in] code error code
        //      [in] text error text
        //***************************************************************
        private void LogError(ErrorType type, int code, string text)
        {
            //Remove new line chars
            text = text.Replace("\r\n", " ");

            //Write to error log
            m_ErrorLog.LogError(type, ERROR_SOURCE, code, text);
        }

        //***************************************************************
        // Method: StopApplication
        // Description: Stop appplication by terminate all processes
        // Params: 
        //      [in] appFile fully qualified application fileName
        //***************************************************************
        private bool StopApplication(string appFile)
        {
            // Processes are matched by the executable name without path or extension, so every
            // running instance with that name is killed, not only one started from that path.
            Process[] proc = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(appFile));

            // No running process counts as failure, which tells SendAllFiles not to restart the
            // application later.
            if (proc.Length == 0)
            {
                return false;
            }

            try
            {
                for (int i = 0; i < proc.Length; i++)
                {
                   proc[i].Kill();
                   // Waits without a time limit for each killed process, so the method returns
                   // only after every matched process has exited.
                   proc[i].WaitForExit();
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //***************************************************************
        // Method: StartApplication
        // Description: Start appplication
        // Params: 
        //      [in] appFile fully qualified application fileName
        //      [in] minimized start state
        //***************************************************************
        private bool StartApplication(string appFile, bool minimize)
        {
            try
            {
                // appFile is started as given. Any exception, such as a missing file, yields false
                // instead of propagating.
                ProcessStartInfo startInfo = new ProcessStartInfo(appFile);

                if (minimize)
                {
                    startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                }

                Process.Start(startInfo);

                return true;
            }
            catch { return false; }
        }

        //***************************************************************
        // Method: prepareUri
        // Description: Prepare URI for remote call
        // Params: 
        //      [in] host hostname
        //      [in] port server port number
        //      [in] callPath call path
        //***************************************************************
        private string prepareUri(string host, short port, string callPath)
        {
            UriBuilder uriPrepare = new UriBuilder(host);
            
            uriPrepare.Port = port;
            uriPrepare.Path = callPath;

            //If port == 443 and scheme is not specified
            // then create HTTPS scheme
            if ((host.StartsWith("http://") == false) && (host.StartsWith("https://") == false) && (port == 443))
            {
                uriPrepare.Scheme = Uri.UriSchemeHttps;
            }

            return uriPrepare.Uri.AbsoluteUri;
        }

        //***************************************************************
        // Access methods
        //***************************************************************

        //***************************************************************
        // Method: SendLogNow
        // Description: Returns true if it is time to send log
        //***************************************************************
        private bool SendLogNow
        {
            get
            {
                // A TransferTime of -1 disables the daily time check; any other value is read as
                // minutes after midnight.
                if (m_Profile.Logging.TransferTime != -1)
                {
                    // Worked example: TransferTime 150 gives a span of 2 hours 30 minutes, so the
                    // check below matches while the clock reads 02:30.
                    TimeSpan sendTime = new TimeSpan(0, 0, m_Profile.Logging.TransferTime, 0 /*set seconds to zero*/);

                    // check if the frequency is reached and if the time is reached
                    DateTime current = DateTime.Now;
                    // The match lasts a whole minute and the worker polls once per minute, so the
                    // daily check is usually true on one poll. This check does not look at
                    // m_LastSendTime.
                    if ((current.Hour == sendTime.Hours) &&
                        (DateTime.Now.Minute == sendTime.Minutes)
                        )
                    {
                        return (true);
                    }
                }

                // TransferFrequency is an interval in minutes; zero or a negative value disables
                // it.
                if (m_Profile.Logging.TransferFrequency > 0)
                {
                    // Worked example: with a frequency of 30 and a last send at the top of an
                    // hour, the first poll more than 30 minutes later returns true.
                    if (DateTime.Now > m_LastSendTime + new TimeSpan(0, 0, m_Profile.Logging.TransferFrequency, 0))
                    {
                        return (true);
                    }
                }

                return (false);
            }
        }

        //***************************************************************
        // Method: TimeOut
        // Description: Returns stored soap timeout
        // Return value: TimeOut for soap calling
        //***************************************************************
        private int TimeOut
        {
            get
            {
                try
                {
                    // Opens the client's settings key under HKLM for reading; a missing key
                    // returns the TIMEOUT default.
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\evberia AG\LogTransferClient"))
                    {
                        if (key == null)
                        {
                            return TIMEOUT;
                        }
                        else
                        {
                            // A missing value, or one not stored as a 32-bit integer, makes the
                            // cast throw, and the catch below returns TIMEOUT instead.
                            int retValue = (Int32)key.GetValue("TimeOut");
                            key.Close();
                            return retValue;
                        }
                    }

                }
                catch
                {
                    return TIMEOUT;
                }
            }
        }

        //***************************************************************
        // Method: FileBlock
        // Description: Returns Size of file block in bytes by transporting
        // Return value: Size of file block in bytes by transporting
        //***************************************************************
        private int FileBlock
        {
            get
            {
                try
                {
                    // There is no null check here: a missing key makes the next line throw, and
                    // the catch turns that into FILE_BLOCK.
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\evberia AG\LogTransferClient"))
                    {
                        int retValue = (Int32)key.GetValue("FileBlock");
                        key.Close();

                        return retValue;
                    }
                }
                catch
                {
                    // Also covers a missing or non-integer FileBlock value.
                    return FILE_BLOCK;
                }
            }
        }
    }
}
