using System;
using System.Reflection;
using System.Xml;
using ADODB;

namespace ProfileLibraryNet
{
    /// <summary>
    /// The terminal's settings, saved as TerminalProfile.xml.
    /// </summary>
    public interface ITerminalProfile
    {
        string DownloadDirExpanded { get; }
        string TempDirExpanded { get; }
        string DefaultContentDirExpanded { get; }
        Server TerminalServer { get; }
        Server FileServer { get; }
        Server ContentManagementServer { get; }
        Connection Connection { get; }
        Logging Logging { get; }
        DesktopProtection DesktopProtection { get; }
        ProfileCollection<ApplicationProfile> Applications { get; }
        Autostart Autostart { get; }
        Screenshot Screenshot { get; }
        Recordset ExportData();
        string ExtractPathString(string path, string defaultValue);
        void Load(string path, string password);
        void Save(string path, string password);
    }

    public interface TerminalProfile : ITerminalProfile
    {
    }

    public class TerminalProfileClass : TerminalProfile
    {
        // folders as saved, with %VARIABLE% patterns
        private string downloadDir = "";
        private string tempDir = "";
        private string defaultContentDir = "";

        // variables whose folders ExtractPathString turns back into patterns
        private static readonly string[] PathVariables = { "ProgramFiles", "ProgramFiles(x86)", "CommonProgramFiles", "ProgramData", "ALLUSERSPROFILE", "SystemRoot" };

        public string DownloadDirExpanded
        {
            get { return Environment.ExpandEnvironmentVariables(downloadDir); }
        }

        public string TempDirExpanded
        {
            get { return Environment.ExpandEnvironmentVariables(tempDir); }
        }

        public string DefaultContentDirExpanded
        {
            get { return Environment.ExpandEnvironmentVariables(defaultContentDir); }
        }

        public Server TerminalServer { get; } = new Server();
        public Server FileServer { get; } = new Server();
        public Server ContentManagementServer { get; } = new Server();
        public Connection Connection { get; } = new Connection();
        public Logging Logging { get; } = new Logging();
        public DesktopProtection DesktopProtection { get; } = new DesktopProtectionClass();
        public ProfileCollection<ApplicationProfile> Applications { get; } = new ProfileCollection<ApplicationProfile>("KioskApplication", () => new ApplicationProfileClass());
        public Autostart Autostart { get; } = new Autostart();
        public Screenshot Screenshot { get; } = new Screenshot();

        /// <summary>
        /// The profile as a recordset of (name, value) rows, one per saved value, named by its place in the
        /// saved XML (e.g. "TerminalServer@Url", "Logging/ExtLog@LogPath").
        /// </summary>
        public Recordset ExportData()
        {
            Recordset rs = new RecordsetClass();
            rs.Fields.Append("name", DataTypeEnum.adVarWChar, 255, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Fields.Append("value", DataTypeEnum.adVarWChar, 1024, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Open(Missing.Value, Missing.Value, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockBatchOptimistic, -1);
            Export(rs, ToXml().DocumentElement, "");
            rs.MoveFirst();
            return rs;
        }

        private static void Export(Recordset rs, XmlElement element, string path)
        {
            foreach (XmlAttribute attribute in element.Attributes)
                rs.AddNew(new string[] { "name", "value" }, new object[] { path + "@" + attribute.Name, attribute.Value });
            foreach (XmlElement child in element.SelectNodes("*"))
                Export(rs, child, path.Length == 0 ? child.Name : path + "/" + child.Name);
        }

        /// <summary>
        /// Makes a path independent of the machine: a leading standard folder becomes its %VARIABLE% pattern.
        /// An empty path gives defaultValue.
        /// </summary>
        public string ExtractPathString(string path, string defaultValue)
        {
            if (string.IsNullOrEmpty(path))
                return defaultValue;

            string name = null, folder = "";
            foreach (string variable in PathVariables)
            {
                string value = Environment.GetEnvironmentVariable(variable) ?? "";
                if (value.Length > folder.Length && path.StartsWith(value, StringComparison.OrdinalIgnoreCase)
                    && (path.Length == value.Length || path[value.Length] == '\\' || path[value.Length] == '/'))
                {
                    name = variable;
                    folder = value;
                }
            }
            return name == null ? path : "%" + name + "%" + path.Substring(folder.Length);
        }

        public void Load(string path, string password)
        {
            XmlElement root = ProfileXml.Load(path, password).DocumentElement;
            downloadDir = root.GetAttribute("DownloadDir");
            tempDir = root.GetAttribute("TempDir");
            defaultContentDir = root.GetAttribute("DefaultContentDir");
            ProfileXml.Read(this, root);
        }

        public void Save(string path, string password)
        {
            ProfileXml.Save(ToXml(), path, password);
        }

        private XmlDocument ToXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("TerminalProfile"));
            root.SetAttribute("DownloadDir", downloadDir);
            root.SetAttribute("TempDir", tempDir);
            root.SetAttribute("DefaultContentDir", defaultContentDir);
            ProfileXml.Write(this, root);
            return doc;
        }
    }
}
