// Stands in for the TerminalService server (/TerminalServiceNet/TerminalServiceNet.asmx), which is not in
// the sources. It is a licence server, so it refuses every licence operation: it holds no licence and
// makes none. Sign-in accepts the one user and password of its settings (Web.config beside the .asmx).
// Terminal operations work on its own store: one XML file (terminals.xml) in the store folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Linq;
using System.Xml.Serialization;
using ADODB;
using evberia.ClientManager.TerminalService.Adapters;

namespace TerminalServiceNet
{
    [WebService(Namespace = Ns)]
    [WebServiceBinding(Name = "TerminalServiceSoap", Namespace = Ns)]
    public class TerminalService : WebService
    {
        public const string Ns = "http://evberia.com/ClientManager/";

        private static readonly object StoreLock = new object();

        public AuthenticationHeader Authentication;

        // ---- sign-in ----

        [WebMethod]
        public TerminalServiceResult LicenseLogin(string licKey, string user, string password,
            out int customerID, out int customerStatus, out int errCode)
        {
            bool valid = user == Setting("User") && password == Setting("Password");
            customerID = valid ? int.Parse(Setting("CustomerID")) : 0;
            customerStatus = 0;
            errCode = valid ? 0 : 1;
            return Ok();
        }

        // ---- licence operations: there is no licence here ----

        [WebMethod]
        public TerminalServiceResult CustomerRegister(string firstName, string lastName, string company, string street,
            string city, string postalCode, string state, string countryCode, string phone, string email)
        {
            return Fail("This server registers no customers and issues no trial licences.");
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult GetLicense(string installKey, out string license)
        {
            license = "";
            return SignedIn() ?? Fail("No licence is registered for installation key " + installKey + ".");
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult GetLicenseList(int customerID, out string licenseList)
        {
            licenseList = Xml(NewRecordset("license_key", DataTypeEnum.adWChar, "customer_id", DataTypeEnum.adInteger,
                "install_count", DataTypeEnum.adInteger, "max_installs", DataTypeEnum.adInteger,
                "registered_count", DataTypeEnum.adInteger, "expire_date", DataTypeEnum.adDBTimeStamp,
                "description", DataTypeEnum.adWChar, "in_use", DataTypeEnum.adInteger));
            return SignedIn() ?? Ok();
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult GetLicenseDetails(string licKey, out string licenseDetails)
        {
            licenseDetails = Xml(NewRecordset("license_key", DataTypeEnum.adWChar, "max_installs", DataTypeEnum.adInteger,
                "expire_date", DataTypeEnum.adDBTimeStamp, "LicenseInstallations", DataTypeEnum.adChapter));
            return SignedIn() ?? Ok();
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult AddInstallationWithTerminalID(string licKey, string installKey, string terminalID,
            out int errCode, out string license)
        {
            errCode = 1; // no such licence
            license = "";
            return SignedIn() ?? Ok();
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult RemoveInstallation(string licKey, string installKey, out int errCode)
        {
            errCode = 1; // unknown licence
            return SignedIn() ?? Ok();
        }

        // ---- terminal operations ----

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult GetCustomerList(int customerID, out string customerList)
        {
            Recordset rs = NewRecordset("customer_id", DataTypeEnum.adInteger, "name", DataTypeEnum.adWChar);
            if (customerID.ToString() == Setting("CustomerID"))
                rs.AddNew(new object[] { "customer_id", "name" }, new object[] { customerID, Setting("CustomerName") });
            customerList = Xml(rs);
            return SignedIn() ?? Ok();
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult RegisterTerminal(string customerID, string terminalID, string regData, out int errCode)
        {
            errCode = 0;
            TerminalServiceResult refused = SignedIn();
            if (refused != null)
                return refused;
            Recordset reg = RecordsetSOAPAdapter.GetRecordset(regData);
            lock (StoreLock)
            {
                XElement store = LoadStore();
                if (Find(store, terminalID) != null)
                    errCode = 1;
                else if (customerID != Setting("CustomerID"))
                    errCode = 2;
                else
                {
                    store.Add(new XElement("terminal", new XAttribute("id", terminalID), new XAttribute("customer", customerID),
                        new XAttribute("location", reg.Fields["location_name"].Value), new XElement("registration", regData)));
                    SaveStore(store);
                }
            }
            return Ok();
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult UploadProfile(string terminalID, string profile, out int errCode)
        {
            errCode = 0;
            return SignedIn() ?? Update(terminalID, t => t.SetElementValue("profile", profile));
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult GetTerminalList(int customerID, out string terminalList)
        {
            Recordset rs = NewRecordset("terminal_id", DataTypeEnum.adWChar, "location_name", DataTypeEnum.adWChar);
            lock (StoreLock)
                foreach (XElement t in LoadStore().Elements().Where(t => (string)t.Attribute("customer") == customerID.ToString()))
                    rs.AddNew(new object[] { "terminal_id", "location_name" }, new object[] { (string)t.Attribute("id"), (string)t.Attribute("location") });
            terminalList = Xml(rs);
            return SignedIn() ?? Ok();
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult DeleteTerminal(string terminalID)
        {
            return SignedIn() ?? Update(terminalID, t => t.Remove());
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult CallServer(string terminalID, string ipAddress, short memoryState, short deadState,
            short cpuState, short[] diskState, string errors, out DateTime serverTime, out string storeList)
        {
            serverTime = DateTime.Now;
            storeList = "";
            Recordset errorList = RecordsetSOAPAdapter.GetRecordset(errors);
            int errorCount = 0;
            for (; errorList != null && !errorList.EOF; errorList.MoveNext())
                errorCount++;
            DateTime now = serverTime;
            XElement entry = null;
            TerminalServiceResult result = SignedIn() ?? Update(terminalID, t =>
            {
                t.SetAttributeValue("ip_address", ipAddress);
                t.SetAttributeValue("memory_state", memoryState);
                t.SetAttributeValue("dead_state", deadState);
                t.SetAttributeValue("cpu_state", cpuState);
                t.SetAttributeValue("disk_state", string.Join(",", diskState ?? new short[0]));
                t.SetAttributeValue("errors", ((int?)t.Attribute("errors") ?? 0) + errorCount);
                t.SetAttributeValue("last_call", now);
                entry = new XElement(t);
            });
            if (entry == null)
                return result;
            Recordset rs = NewRecordset("terminal_id", DataTypeEnum.adWChar, "ip_address", DataTypeEnum.adWChar,
                "memory_state", DataTypeEnum.adInteger, "dead_state", DataTypeEnum.adInteger, "cpu_state", DataTypeEnum.adInteger,
                "disk_state", DataTypeEnum.adWChar, "errors", DataTypeEnum.adInteger, "runtime_error", DataTypeEnum.adInteger,
                "last_call", DataTypeEnum.adDBTimeStamp);
            rs.AddNew(new object[] { "terminal_id", "ip_address", "memory_state", "dead_state", "cpu_state", "disk_state", "errors", "runtime_error", "last_call" },
                new object[] { terminalID, ipAddress, memoryState, deadState, cpuState, (string)entry.Attribute("disk_state"),
                    (int)entry.Attribute("errors"), (int?)entry.Attribute("runtime_error"), now });
            storeList = Xml(rs);
            return result;
        }

        [WebMethod, SoapHeader("Authentication")]
        public TerminalServiceResult SetRuntimeError(string terminalID, int errorCode)
        {
            return SignedIn() ?? Update(terminalID, t => t.SetAttributeValue("runtime_error", errorCode));
        }

        // ---- helpers ----

        private static TerminalServiceResult Ok()
        {
            return new TerminalServiceResult { Success = true };
        }

        private static TerminalServiceResult Fail(string message)
        {
            return new TerminalServiceResult { Success = false, ErrMsg = message };
        }

        /// <summary>null when the request carries the user and password of the settings, else the refusal.</summary>
        private TerminalServiceResult SignedIn()
        {
            if (Authentication != null && Authentication.User == Setting("User") && Authentication.Password == Setting("Password"))
                return null;
            return Fail("Invalid user name or password.");
        }

        /// <summary>Changes the stored terminal and saves the store; a failure if the terminal is unknown.</summary>
        private static TerminalServiceResult Update(string terminalID, Action<XElement> change)
        {
            lock (StoreLock)
            {
                XElement store = LoadStore();
                XElement terminal = Find(store, terminalID);
                if (terminal == null)
                    return Fail("Unknown terminal " + terminalID + ".");
                change(terminal);
                SaveStore(store);
                return Ok();
            }
        }

        private static XElement Find(XElement store, string terminalID)
        {
            return store.Elements().FirstOrDefault(t => (string)t.Attribute("id") == terminalID);
        }

        /// <summary>A value of the settings (appSettings key TerminalService + key).</summary>
        private static string Setting(string key)
        {
            return WebConfigurationManager.AppSettings["TerminalService" + key];
        }

        private static string StoreFile
        {
            get { return Path.Combine(HostingEnvironment.MapPath(Setting("Store")), "terminals.xml"); }
        }

        private static XElement LoadStore()
        {
            return File.Exists(StoreFile) ? XElement.Load(StoreFile) : new XElement("terminals");
        }

        private static void SaveStore(XElement store)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
            store.Save(StoreFile);
        }

        /// <summary>An open, empty recordset with the given fields (name, type pairs).</summary>
        private static Recordset NewRecordset(params object[] fields)
        {
            Recordset rs = new RecordsetClass();
            for (int i = 0; i < fields.Length; i += 2)
                rs.Fields.Append((string)fields[i], (DataTypeEnum)fields[i + 1], 255, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Open(Missing.Value, Missing.Value, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockBatchOptimistic, 0);
            return rs;
        }

        private static string Xml(Recordset rs)
        {
            return RecordsetSOAPAdapter.GetXmlString(rs);
        }
    }

    [XmlType(Namespace = TerminalService.Ns)]
    [XmlRoot(Namespace = TerminalService.Ns, IsNullable = false)]
    public class AuthenticationHeader : SoapHeader
    {
        public string User;
        public string Password;
    }

    [XmlType(Namespace = TerminalService.Ns)]
    public class TerminalServiceResult
    {
        public bool Success;
        public string ErrMsg;
    }
}
