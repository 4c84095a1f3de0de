/*
 * Runs an unattended terminal registration against a license web service, with each step writing a
 * line to a timestamped log file. It loads a setup profile, logs in, registers a terminal under a
 * built or configured ID, uploads the local terminal profile, obtains a license installation and
 * writes the license file, then copies the setup values into the local terminal profile and saves
 * it. RunRegistration drives these steps in a fixed order, and any failed step triggers Rollback.
 * The steps share state through fields: setupProfile, the authenticated wsClient, customerId and
 * terminalId, each of which is filled by an earlier step and read by a later one.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.IO;
using ADODB;
using ProfileLibraryNet;
using evberia.ClientManager.LicenseManager.TerminalServiceClient;
using evberia.ClientManager.TerminalService.Adapters;

namespace evberia.ClientManager.LicenseManager
{
    /// <summary>
    /// Holds the state of one registration run; RunRegistration is meant to be called once per
    /// instance, because customerId, terminalId and terminalRegistered are never reset between
    /// runs.
    /// </summary>
    class AutomaticSetup
    {
        private string profilePath;
        /// <summary>
        /// Relative folder for the log file; the trailing separator lets the constructor append the
        /// file name by plain string concatenation before combining it with the common application
        /// data folder.
        /// </summary>
        private static readonly string logPath = Path.Combine("evberia AG", "evberia client service") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Path of the web service endpoint, joined to the configured server address and port in
        /// CreateWebServiceClient.
        /// </summary>
        private const string PathToTerminalService = @"/TerminalServiceNet/TerminalServiceNet.asmx";
        private string logFilePath;
        /// <summary>
        /// Null until RunRegistration loads it; every later step reads its server, proxy,
        /// credential and terminal values from it.
        /// </summary>
        private SetupProfile setupProfile;
        private TerminalProfile terminalProfile;        
        /// <summary>
        /// Created after the setup profile is loaded, and given an authentication header only after
        /// a successful login, so every call made after LoginProcess carries the user's
        /// credentials.
        /// </summary>
        private evberia.ClientManager.LicenseManager.TerminalServiceClient.TerminalService wsClient;

        /// <summary>
        /// Set by the login call; it stays 0 until then, and Rollback uses 0 to tell that no login
        /// took place.
        /// </summary>
        private int customerId;
        /// <summary>
        /// Set by RegisterTerminal before the server is contacted, so Rollback also checks
        /// terminalRegistered before deleting anything.
        /// </summary>
        private string terminalId;
        private string licenseKey;
        //<summary>Flag if terminal has been registered</summary>
        private bool terminalRegistered;

        /// <summary>
        /// Fixes the log file name at construction, so all entries of one run go to one file named
        /// "autoreg-" plus a 14-digit timestamp down to the second; a null terminal profile is
        /// rejected here rather than failing later in RegisterTerminal or ChangeProfile.
        /// </summary>
        public AutomaticSetup(string profilePath, TerminalProfile profile)
        {
            this.terminalRegistered = false;
            this.profilePath = profilePath;
            string fileName = logPath + "autoreg-" + 
                              DateTime.Now.ToString("yyyyMMddHHmmss") + 
                              ".log";
            logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                       fileName);
            if (profile != null)
            {
                terminalProfile = profile;
            }
            else
            {
                throw new ApplicationException("Terminal profile was not loaded");
            }
        }

        /// <summary>
        /// Runs the registration steps in order, and each one depends on fields set by the one
        /// before: login supplies customerId and the auth header, registration supplies terminalId,
        /// installation uses both. It returns true only when all four steps succeed, and calls
        /// Rollback after any failure that comes after the profile is loaded.
        /// </summary>
        public bool RunRegistration()
        {
            try
            {
                LogNotice("Start automatic registration process");
                // The load result is checked for null, and a syntax error surfaces as
                // SetupProfileSyntaxException, which is caught below.
                setupProfile = SetupProfile.Load(profilePath);
                
                if (setupProfile == null)
                {
                    LogError(String.Format("{0} can't be read", profilePath));
                    return false;
                }
                LogNotice(String.Format("{0} has been loaded successfully", profilePath));
                // A positive ManualDisconnected value ends the run with false, without logging and
                // without contacting the server.
                if (setupProfile.ManualDisconnected > 0)
                {
                    return false;
                }
                LogNotice("Create and configure web-service client");
                wsClient = CreateWebServiceClient();
                
                LogNotice("Try login to the server");
                if (!LoginProcess())
                {
                    Rollback();
                    return false;
                }
                LogNotice("Login and Password is correct");
                LogNotice(String.Format("Registration terminal by user {0}", setupProfile.User));

                if (!RegisterTerminal())
                {
                    Rollback();
                    return false;
                }
                LogNotice(String.Format("Terminal {0} has been registered successfully", terminalId));

                LogNotice("License installation");
                if (!AddInstallation())
                {
                    Rollback();
                    return false;
                }

                LogNotice("Set terminal settings");
                if (!ChangeProfile())
                {
                    Rollback();
                    return false;
                }

                LogNotice("Automatic registration complete");

                return true;
            }
            catch (SetupProfileSyntaxException e)
            {
                LogError(String.Format("Invalid syntax in {0}", profilePath), e);
                return false;
            }
            catch (Exception e)
            {
                LogError("Can't register player on the server", e);
                Rollback();
                return false;
            }
        }

        internal void LogWarning(String msg)
        {
            LogWrite("Warning", msg);
        }

        internal void LogError(String msg)
        {
            LogWrite("Error", msg);
        }

        /// <summary>
        /// Puts the exception message and stack trace on separate lines after the caller's message,
        /// so a single log entry spans several lines.
        /// </summary>
        internal void LogError(String msg, Exception ex)
        {
            String fullMessage = msg + "\r\nException: " + ex.Message + "\r\n" + ex.StackTrace;
            LogWrite("Error", fullMessage);
        }

        internal void LogNotice(String msg)
        {
            LogWrite("Notice", msg);
        }

        // Function for writing a new line consisting of a log event
        // type,date and the error message in the log file
        private void LogWrite(string category, string message)
        {
            using (TextWriter textWriter = new StreamWriter(logFilePath, true))
            {
                string textReport = string.Format("{0} {1}: {2}",
                    DateTime.Now.ToString(), category, message);
                textWriter.WriteLine(textReport);
            }
        }
        
        /// <summary>
        /// Chooses HTTPS only when the configured port is exactly 443 and HTTP for every other
        /// port; for example, server "srv" with port 8080 gives an http URL to srv on port 8080
        /// with the service path appended.
        /// </summary>
        private evberia.ClientManager.LicenseManager.TerminalServiceClient.TerminalService CreateWebServiceClient()
        {
            evberia.ClientManager.LicenseManager.TerminalServiceClient.TerminalService wsClient = new evberia.ClientManager.LicenseManager.TerminalServiceClient.TerminalService();

            UriBuilder builder = new UriBuilder(setupProfile.ServerPort == 443 ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, setupProfile.ServerAddress, (int) setupProfile.ServerPort, PathToTerminalService);
            wsClient.Url = builder.ToString();
            // A proxy is used only when a proxy host is given and its port is positive; its
            // credentials are set from the profile even when they are empty.
            if (setupProfile.ProxyServer.Length > 0 && setupProfile.ProxyPort > 0)
            {
                LogNotice("Connection via proxy: " + setupProfile.ProxyServer + ":" + setupProfile.ProxyPort);
                WebProxy proxy = new System.Net.WebProxy(setupProfile.ProxyServer, (int)setupProfile.ProxyPort);
                proxy.Credentials = new NetworkCredential(setupProfile.ProxyUser, setupProfile.ProxyPassword);
                wsClient.Proxy = proxy;                
            }
            
            return wsClient;
        }

        /// <summary>
        /// Sends the locally stored license key with the user and password; on success the service
        /// fills customerId, and the same user and password are then attached as a SOAP header for
        /// all later calls.
        /// </summary>
        private bool LoginProcess()
        {
            try
            {
                int result, authResult;
                LicenseRecord licenseRecord = new LicenseRecordClass();
                // Init loads the local license record, whose LicenseKey identifies this machine's
                // license to the server.
                licenseRecord.Init();
                TerminalServiceResult serviceResult = wsClient.LicenseLogin(licenseRecord.LicenseKey, setupProfile.User,
                                                                            setupProfile.Password, out customerId, out result, out authResult);
                // Success reports only whether the call itself worked; whether the login was
                // accepted is reported separately in authResult.
                if (!serviceResult.Success)
                {
                    LogError(String.Format("Can't login to the server: {0}", serviceResult.ErrMsg));
                    return false;
                }

                // Any positive authResult means the login was refused, including codes not listed
                // below, which return false without a log entry; 1 and 2 both mean bad
                // credentials, 3 an unknown license key, and 4 credentials that do not match the
                // key.
                if (authResult > 0)
                {
                    switch (authResult)
                    {
                        case 3:
                            LogError("Unknown license key was used by login to license server");
                            break;
                        case 1:
                        case 2:
                            LogError("Invalid user name or password by login to license server");
                            break;
                        case 4:
                            LogError("Invalid user name and password for this license key");
                            break;
                    }
                    return false;
                }
                else
                {
                    AuthenticationHeader authHeader = new AuthenticationHeader();
                    authHeader.User = setupProfile.User;
                    authHeader.Password = setupProfile.Password;
                    wsClient.AuthenticationHeaderValue = authHeader;
                    return true;
                }

            }
            catch (Exception e)
            {
                LogError("Login process has been interrupted", e);
            }
            return false;
        }

        /// <summary>
        /// Registers the terminal ID with the server along with the location data, then uploads the
        /// exported terminal profile under that ID; only after a successful upload is
        /// terminalRegistered set, which is what lets Rollback delete the terminal.
        /// </summary>
        private Boolean RegisterTerminal()
        {
            try
            {
                terminalId = MakeTerminalId();
                LogNotice(String.Format("Terminal will register with name {0}", terminalId));
                string registationData = MakeRegistrationData();
                int result;
                TerminalServiceResult serviceResult = wsClient.RegisterTerminal(customerId.ToString(), terminalId,
                                                                                registationData, out result);
                if (!serviceResult.Success)
                {
                    LogError(String.Format("Can't register terminal on the server: {0}", serviceResult.ErrMsg));
                    return false;
                }
                // Result 1 means the ID already exists and counts as success, but it returns
                // before the upload and before terminalRegistered is set, so a later Rollback
                // leaves the existing terminal on the server; result 2 means the customer was not
                // found, and other positive codes fall through to the upload.
                if (result > 0)
                {
                    switch (result)
                    {
                        case 1:
                            LogWarning(String.Format("Terminal with ID {0} does already exists", terminalId));
                            return true;
                        case 2:
                            LogError(String.Format("Unable to find customer account with id {0}", customerId));
                            return false;
                    }
                }
                Recordset rst = null;
                try
                {
                    // The terminal profile is exported as an ADO recordset and sent as XML text,
                    // since the service takes recordsets in that serialized form.
                    rst = terminalProfile.ExportData();
                    result = 0;
                    serviceResult = wsClient.UploadProfile(terminalId, RecordsetSOAPAdapter.GetXmlString(rst), out result);
                    if (!serviceResult.Success)
                    {
                        LogError(String.Format("Can't upload profile: {0}", serviceResult.ErrMsg));
                        return false;
                    }
                    if (result != 0)
                    {
                        LogError("Terminal profile was not uploaded to server");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    LogError(String.Format("Can't upload profile: {0}", ex.Message));
                    return false;
                }
                finally
                {
                    // State 0 is a closed recordset, so only an open one is closed; the COM
                    // reference is then released explicitly so the runtime callable wrapper does
                    // not hold the COM object until garbage collection.
                    if (rst != null && rst.State != 0)
                    {
                        rst.Close();
                    }
                    if (rst != null && Marshal.IsComObject(rst))
                    {
                        Marshal.ReleaseComObject(rst);
                    }
                }
                terminalRegistered = true;
                return true;
            }
            catch (Exception e)
            {
                LogError("Registration terminal is failed", e);
                return false;
            }
        }

        /// <summary>
        /// Builds the ID from the profile's prefix and postfix: with neither set, customer 42 whose
        /// highest numbered terminal is 3 gets "client42-4"; a prefix "shop" alone gives "shop-"
        /// plus the next number; a postfix "kiosk" alone gives "kiosk"; both give "shop-kiosk".
        /// Only the first two cases query the server.
        /// </summary>
        private String MakeTerminalId()
        {
            string idPrefix = setupProfile.TerminalIDPrefix;
            string idPostfix = setupProfile.TerminalIDPostfix;
            string terminalId = "";
            if (String.IsNullOrEmpty(idPrefix) && String.IsNullOrEmpty(idPostfix))
            {
                terminalId = "client" + customerId.ToString()+"-" + FindNextTerminalPostfix();
            }
            else if (String.IsNullOrEmpty(idPostfix))
            {
                terminalId = idPrefix +"-"+ FindNextTerminalPostfix();
            }
            else if (String.IsNullOrEmpty(idPrefix))
            {
                terminalId = idPostfix;
            }
            else
            {
                terminalId = idPrefix + "-" + idPostfix;
            }
            return terminalId;
        }

        /// <summary>
        /// Returns one more than the highest number found after the dash across all of the
        /// customer's terminals, whatever their prefix: for "client42-3", "shop-7" and "a-b-9" the
        /// result is "8", because "a-b-9" splits into three parts and is skipped. An empty list
        /// gives "1".
        /// </summary>
        private string FindNextTerminalPostfix()
        {
            string xmlData;
            Recordset rst = null;
            TerminalServiceResult serviceResult = wsClient.GetTerminalList(customerId, out xmlData);
            if (!serviceResult.Success)
            {
                // A failed list call throws instead of returning a default, so RegisterTerminal's
                // handler logs it and the run fails before any terminal is created.
                throw new WebException("Can't get terminal list: " + serviceResult.ErrMsg);
            }
            string nextPostfix;
            try
            {
                rst = RecordsetSOAPAdapter.GetRecordset(xmlData);
                // EOF and BOF are both true only for an empty recordset, where MoveFirst would
                // raise an error, so it is skipped and the loop below does not run.
                if (!(rst.EOF && rst.BOF))
                {
                    rst.MoveFirst();
                }
                int maxTerminalPostfix = 0;
                while (!rst.EOF)
                {
                    string termId = "";
                    try
                    {
                        // Reads the first column as the terminal ID; a row that cannot be read or
                        // split is logged as a warning and skipped, so one bad entry does not stop
                        // the scan.
                        termId = (String) rst.Fields[0].Value;
                        String[] split = termId.Split('-');
                        if (split.Length == 2)
                        {
                            int nextPostfixCandidate = 0;
                            if (Int32.TryParse(split[1], out nextPostfixCandidate))
                            {
                                if (nextPostfixCandidate > maxTerminalPostfix)
                                {
                                    maxTerminalPostfix = nextPostfixCandidate;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogWarning("TerminalId " + termId + " can't be parsed. \r\nReason: " + e.Message + "\r\nStack trace:" + e.StackTrace);
                    }
                    rst.MoveNext();
                }
                maxTerminalPostfix++;
                LogNotice("Find last terminal postfix: " + maxTerminalPostfix);
                nextPostfix = maxTerminalPostfix.ToString();
            }
            finally
            {
                if (rst != null && rst.State != 0)
                {
                    rst.Close();
                }
                if (rst != null && Marshal.IsComObject(rst))
                {
                    Marshal.ReleaseComObject(rst);
                }
            }
            return nextPostfix;
        }

        /// <summary>
        /// Builds an in-memory recordset with one row holding the location data from the setup
        /// profile and returns it serialized as XML, the form RegisterTerminal sends to the server;
        /// product_name is always sent as an empty string.
        /// </summary>
        private String MakeRegistrationData()
        {
            Recordset rst = null;
            try
            {
                rst = new Recordset();
                rst.Fields.Append("product_name", DataTypeEnum.adWChar, 50, FieldAttributeEnum.adFldUpdatable, Type.Missing);
                rst.Fields.Append("location_name", DataTypeEnum.adWChar, 200, FieldAttributeEnum.adFldUpdatable, Type.Missing);
                rst.Fields.Append("country", DataTypeEnum.adWChar, 30, FieldAttributeEnum.adFldUpdatable, Type.Missing);
                rst.Fields.Append("postal_code", DataTypeEnum.adWChar, 50, FieldAttributeEnum.adFldUpdatable, Type.Missing);
                rst.Fields.Append("city", DataTypeEnum.adWChar, 80, FieldAttributeEnum.adFldUpdatable, Type.Missing);
                rst.Fields.Append("street", DataTypeEnum.adWChar, 200, FieldAttributeEnum.adFldUpdatable, Type.Missing);
                rst.Fields.Append("state", DataTypeEnum.adWChar, 30, FieldAttributeEnum.adFldUpdatable, Type.Missing);
                rst.Fields.Append("time_zone_index", DataTypeEnum.adInteger, 8, FieldAttributeEnum.adFldUpdatable, Type.Missing);
                // Opening with no source and no connection gives a disconnected recordset made
                // only of the fields appended above, so rows can be added without a database.
                rst.Open(Type.Missing, Type.Missing, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockBatchOptimistic, 0);
                
                int timeZoneIndex = (String.IsNullOrEmpty(setupProfile.TimeZone)) ? Utils.GetTimeZoneIndex() : Utils.GetTimeZoneIndex();

                rst.AddNew(
                    new[]
                        {
                            "product_name", "location_name", "country", "postal_code", "city", "street",
                            "state", "time_zone_index"},
                    new object[]
                        {
                            "",
                            setupProfile.Location,
                            setupProfile.Country,
                            setupProfile.Postalcode,
                            setupProfile.City,
                            setupProfile.StreetAddress,
                            setupProfile.State,
                            timeZoneIndex
                        });
                string result = RecordsetSOAPAdapter.GetXmlString(rst);
                return result;
            }
            finally
            {
                if (rst != null && rst.State != 0)
                {
                    rst.Close();
                }
                if (rst != null && Marshal.IsComObject(rst))
                {
                    Marshal.ReleaseComObject(rst);
                }
            }
        }

        /// <summary>
        /// Picks a usable license for the customer, asks the server to add an installation that
        /// ties this machine's installation key to that license and the terminal ID, and writes the
        /// license data the server returns to the local license file. Exceptions, including an
        /// empty or failed license list from GetAvailableLicense, are logged and give false.
        /// </summary>
        private Boolean AddInstallation()
        {
            Recordset rst = null;
            try
            {
                InstallationKey installationKey = new InstallationKeyClass();
                // Init provides this machine's installation key; its KeyValue is what the server
                // records for the installation.
                installationKey.Init();
                licenseKey = GetAvailableLicense();
                if (String.IsNullOrEmpty(licenseKey))
                {
                    LogError("Can't found available license for " + terminalId);
                    return false;
                }
                String xml;
                int result;
                TerminalServiceResult serviceResult = wsClient.AddInstallationWithTerminalID
                    (
                        licenseKey,
                        installationKey.KeyValue,
                        terminalId,
                        out result,
                        out xml
                    );
                if (!serviceResult.Success)
                {
                    LogError("Can't add installation. Reason: " + serviceResult.ErrMsg);
                    return false;
                }

                // Any positive result is a refusal: 1 unknown license key, 2 installation key
                // already used, 3 terminal already has an installation, 4 installation limit
                // reached, 5 unknown terminal ID; other positive codes return false without a log
                // entry.
                if (result > 0)
                {
                    switch (result)
                    {
                        case 1:
                            LogError("Can't add installation. Unknown license key " + licenseKey);
                            break;
                        case 2:
                            LogError("Can't add installation. Installation with key " + installationKey.KeyValue +
                                     " does already exists");
                            break;
                        case 3:
                            LogError("Can't add installation. Installation for Terminal ID " + terminalId +
                                     " does already exists");
                            break;
                        case 4:
                            LogError("Can't add installation. Number of maximal installations cannot be exceeded");
                            break;
                        case 5:
                            LogError("Can't add installation. Unknown Terminal ID " + terminalId);
                            break;
                    }
                    return false;
                }

                LogNotice("Generating license file");
                // The server's XML is turned back into a recordset and attached to a fresh license
                // record, which then writes the license file to Utils.LicensePath.
                rst = RecordsetSOAPAdapter.GetRecordset(xml);
                LicenseRecord licenseRecord = new LicenseRecordClass();
                licenseRecord.Init();
                licenseRecord.Attach(rst);
                licenseRecord.Save(Utils.LicensePath, "evberia");
                LogNotice("License file has been generated successfully");
                return true;
            }
            catch (Exception e)
            {
                LogError("Can't add installation for terminal " + terminalId, e);
            }
            finally
            {
                if (rst != null && rst.State != 0)
                {
                    rst.Close();
                }
                if (rst != null && Marshal.IsComObject(rst))
                {
                    Marshal.ReleaseComObject(rst);
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the customer's licenses and returns the key of the first row that passes the count
        /// check and is not expired; it returns an empty string when no row qualifies, and throws
        /// when the list call fails or the list is empty.
        /// </summary>
        private String GetAvailableLicense()
        {
            String licenecKey = "";
            String xml;
            TerminalServiceResult serviceResult = wsClient.GetLicenseList(customerId, out xml);
            if (!serviceResult.Success)
            {
                throw new ApplicationException("Can't get license list: " + serviceResult.ErrMsg);
            }
                
            Recordset rst = null;
            try
            {
                rst = RecordsetSOAPAdapter.GetRecordset(xml);
                if (rst.EOF && rst.BOF)
                {
                    throw new ApplicationException("License list is empty");
                }
                rst.MoveFirst();
                while (!rst.EOF)
                {
                    int maxInstalls = (int)rst.Fields["max_installs"].Value;
                    int installCount = (int)rst.Fields["install_count"].Value;
                    int registred = (int)rst.Fields["registered_count"].Value;
                    // A row qualifies when max_installs is at least install_count and
                    // install_count is at least registered_count; for example, 5, 2 and 2
                    // qualifies, while 5, 2 and 3 does not.
                    if (maxInstalls >= installCount && installCount >= registred)
                    {
                        // A null expire_date means the license does not expire, so the row is
                        // taken at once; otherwise the date is converted to local time and must
                        // lie after the current moment.
                        if (rst.Fields["expire_date"].Value == System.DBNull.Value)
                        {
                            licenecKey = (String)rst.Fields["license_key"].Value;
                            break;
                        }
                        DateTime expireDate = (DateTime)rst.Fields["expire_date"].Value;
                        expireDate = expireDate.ToLocalTime();
                        if (expireDate > DateTime.Now)
                        {
                            licenecKey = (String)rst.Fields["license_key"].Value;
                            break;
                        }
                    }
                    rst.MoveNext();
                }
            }
            finally
            {
                if (rst != null && rst.State != 0)
                {
                    rst.Close();
                }
                if (rst != null && Marshal.IsComObject(rst))
                {
                    Marshal.ReleaseComObject(rst);
                }
            }
            return licenecKey;
        }
        #region Terminal profile settings
        /// <summary>
        /// Applies the setup values to the in-memory terminal profile in a fixed sequence and saves
        /// it to Utils.TerminalProfilePath only at the end, so a failure in any step leaves the
        /// saved profile file unchanged; the failure is logged and reported as false.
        /// </summary>
        private bool ChangeProfile()
        {
            try
            {                
                SetNetworkSettings();
                SetUserCredentials();                
                SetAutostartSettings();

                LogNotice("Find player on the machine");
                ProfileUtils.ConfigurePlayer(terminalProfile);

                LogNotice(String.Format("Set hotkeys: StartHotkey: {0} StopHotkey: {1}", setupProfile.StartHotkey, setupProfile.StopHotkey));
                ProfileUtils.SetHotkeys(terminalProfile, setupProfile.StartHotkey, setupProfile.StopHotkey);
                
                SetMaintenanceScreenSettings();                
                ProfileUtils.ExtractPaths(terminalProfile);
                terminalProfile.Save(Utils.TerminalProfilePath, "");
                return true;
            }
            catch (Exception e)
            {
                LogError("Can't change terminal profile settings", e);
                return false;
            }
        }

        /// <summary>
        /// Points the terminal, content management and file servers at the same host and port, each
        /// with its own service path, with ports narrowed to short as the profile requires.
        /// </summary>
        private void SetNetworkSettings()
        {
            LogNotice(String.Format("Set connection settings. Server: {0}, Port: {1}", setupProfile.ServerAddress, setupProfile.ServerPort));
            terminalProfile.TerminalServer.Url = setupProfile.ServerAddress;
            terminalProfile.TerminalServer.Port = (short)setupProfile.ServerPort;
            terminalProfile.TerminalServer.CallPath = @"\TerminalServiceNet\TerminalServiceNet.asmx";

            terminalProfile.ContentManagementServer.Url = setupProfile.ServerAddress;
            terminalProfile.ContentManagementServer.Port = (short)setupProfile.ServerPort;
            terminalProfile.ContentManagementServer.CallPath = @"\FileServiceNet\FileService.asmx";

            terminalProfile.FileServer.Url = setupProfile.ServerAddress;
            terminalProfile.FileServer.Port = (short)setupProfile.ServerPort;
            terminalProfile.FileServer.CallPath = @"\LogTransferService\LogTransferService.asmx";

            // Proxy settings are written only when a proxy host and a positive port are set;
            // otherwise the proxy settings already in the profile are left as they are.
            if (!String.IsNullOrEmpty(setupProfile.ProxyServer) && setupProfile.ProxyPort > 0)
            {
                LogNotice(String.Format("Set connection via proxy. Server: {0}, Port:{1}, User: {2}", setupProfile.ProxyServer, setupProfile.ProxyPort, setupProfile.ProxyUser));
                terminalProfile.Connection.UseProxy = true;
                terminalProfile.Connection.ProxyServer.Url = setupProfile.ProxyServer;
                terminalProfile.Connection.ProxyServer.Port = (short)setupProfile.ProxyPort;
                terminalProfile.Connection.ProxyServer.User = setupProfile.ProxyUser;
                terminalProfile.Connection.ProxyServer.Password = setupProfile.ProxyPassword;
            }
        }

        private void SetUserCredentials()
        {            
            // Stores the login used for registration in the profile, so the terminal later
            // authenticates to the server with the same user.
            terminalProfile.TerminalServer.User = setupProfile.User;
            terminalProfile.TerminalServer.Password = setupProfile.Password;
        }

        /// <summary>
        /// Turns player autostart on or off to match the setup profile, then sets up Windows
        /// automatic logon; the logon domain falls back to the machine name when none is given, and
        /// the final flag is true only when a domain user is set.
        /// </summary>
        private void SetAutostartSettings()
        {
            if (setupProfile.Autostart)
            {
                LogNotice("Player will be started automatically");
                ProfileUtils.SetAutostart();
            }
            else
            {
                ProfileUtils.RemoveAutostart();
            }
            String domain = setupProfile.DomainName;
            if (String.IsNullOrEmpty(domain))
            {
                domain = Environment.MachineName;
            }
            if (!String.IsNullOrEmpty(setupProfile.DomainUser))
            {
                LogNotice(String.Format("Set automatic logon to the Windows under user {0}\\{1}", setupProfile.DomainName, setupProfile.DomainUser));
                terminalProfile.Autostart.SetWinlogon(setupProfile.DomainUser, setupProfile.DomainPassword, domain, true);
            }
            else
            {
                terminalProfile.Autostart.SetWinlogon(setupProfile.DomainUser, setupProfile.DomainPassword, domain, false);
            }
        }

        /// <summary>
        /// The maintenance screen flag and its password are both written to the profile, and the
        /// password is set whether or not the screen is enabled.
        /// </summary>
        private void SetMaintenanceScreenSettings()
        {
            ProfileUtils.EnableMaintenanceScreen(terminalProfile, setupProfile.ShowMaintenanceScreen);            
            if (setupProfile.ShowMaintenanceScreen)
            {
                LogNotice("Maintenance screen is enabled");
            }
            else
            {
                LogNotice("Maintenance screen is disabled");
            }
            ProfileUtils.SetMaintenanceScreenPassword(terminalProfile, setupProfile.StopPassword);
        }

        #endregion Terminal profile settings
        /// <summary>
        /// Undoes server-side work only when it is known to have happened: it stops if login never
        /// set customerId, or if no terminal was marked registered. The local license file is
        /// deleted only after the server has confirmed deleting the terminal.
        /// </summary>
        private void Rollback()
        {
            LogNotice("Start rollback operation");
            if (customerId == 0)
            {
                LogNotice("User wasn't loggined to the server");
                return; 
            }
            if (String.IsNullOrEmpty(terminalId) || !terminalRegistered)
            {
                LogNotice("Terminal hasn't been registered on the server");
                return;
            }
            LogNotice("Delete terminal " + terminalId + " from the server");
            // Uses the authenticated client from the login; a failed delete ends the rollback and
            // leaves any license file in place.
            var result = wsClient.DeleteTerminal(terminalId);
            if (!result.Success)
            {
                LogNotice("Can't delete terminal from the server");
                return;                
            }
            if (File.Exists(Utils.LicensePath))
            {
                LogNotice("Deliting license from local machine");
                File.Delete(Utils.LicensePath);
                LogNotice("License file has been deleted successfully");
            }
        }
    }
}
