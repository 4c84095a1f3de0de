using System;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Utils.XML;
using System.IO;
using ProfileLibraryNet;
using static evberia.ClientManager.ContentRepository.Utils.XML.XmlSerializer;

namespace evberia.ClientManager.ClientEngineNet
{	
	/// <summary>
	/// Class interfaceType for obtaining scenario
	/// </summary>
	public class ClientPackage : ICollection, IXmlSerializable
	{
		/// <summary>
		/// Internal collection 
		/// </summary>
        HybridDictionary innerDictionary;
        /// <summary>
        /// Name of package
        /// </summary>
        string name;
        /// <summary>
        /// CustomerID to identify to server
        /// </summary>
        int customerID;
        /// <summary>
        /// Version of package
        /// </summary>
        int version;
        /// <summary>
        /// Description
        /// </summary>
        string description;
        /// <summary>
        /// Key unit - extension to run
        /// </summary>
        string keyUnit;
        /// <summary>
        /// Run status
        /// </summary>
        string status;
        #region HELP_CLASS
        /// <summary>
        /// Names of managed tag
        /// </summary>
        class TagNames
        {
            public const string ContentPackage = "PackageScenario";
            public const string Name = "Name";
            public const string CustomerID = "CustomerID";
            public const string Version = "Version";
            public const string Description = "Description";
            public const string KeyUnit = "KeyUnit";
            public const string Status = "Status";
            public const string ContentUnit = "ScenarioUnit";
        }
        #endregion
        /// <summary>
        /// Default oonstructor
        /// </summary>
        public ClientPackage ()
			: base()
		{
			innerDictionary = new HybridDictionary ();
            name = "Empty";
            version = 0;
            customerID = -1;
            description = "";
            keyUnit = null;
            status = null;

        }
        /// <summary>
        /// Constructor by existing server pack
        /// </summary>
        /// <param name="package"></param>
        public ClientPackage (ContentPackage package)
        {
            innerDictionary = new HybridDictionary ();
            name = package.Name;
            customerID = package.CustomerID;
            version = package.Version;
            description = package.Description;
            keyUnit     = package.KeyUnit;
            status = null;
            foreach (ContentUnit unit in package)
            {
                ClientUnit clu = new ClientUnit (unit);
                this.Add (clu);
            }
        }
        #region PROPERTIES
        /// <summary>
        /// Gets name
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        /// <summary>
        /// Gets CustomerId
        /// </summary>
        public int CustomerID
        {
            get { return customerID; }
        }
        /// <summary>
        /// Gets version
        /// </summary>
        public int Version
        {
            get { return version; }
        }
        /// <summary>
        /// Gets descr.
        /// </summary>
        public string Description
        {
            get { return description; }
        }
        /// <summary>
        /// Gets key unit
        /// </summary>
        public string KeyUnit
        {
            get { return keyUnit; }
        }
        /// <summary>
        /// Status
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        #endregion
        #region INTERFACE_METHODS
        #region INTERFACE_OVERIDD

		/// <summary>
		/// Add a new unit to package. 
		/// </summary>
		/// <param name="unit">Unit to be added</param>
        public void Add (ClientUnit unit)
        {
            if (Contains (unit.Name.ToLower ()))
            {
                string msg = string.Format ("Specified object (Id = {0}) is already contained in collection", unit.Name);
                throw new ArgumentException (msg);
            }
            innerDictionary.Add (unit.Name.ToLower (), unit);
        }
		/// <summary>
		/// Return true if collection contains unit of specified name
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool Contains (string key) { return innerDictionary.Contains (key.ToLower ()); }
		/// <summary>
		/// Forcely clean all units
		/// </summary>
		public void Clear () { innerDictionary.Clear (); }
		/// <summary>
		/// See <see cref="ICollection.CopyTo">ICollection</see>
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo (Array array, int index) { innerDictionary.CopyTo (array, index); }
		/// <summary>
		/// Gets number of object currently in collection
		/// </summary>
		public int Count { get { return innerDictionary.Count; } }
		/// <summary>
		/// Gets the object that can be used to synchronize access to the collection. 
		/// </summary>
		public object SyncRoot { get { return innerDictionary.SyncRoot; } }
		/// <summary>
		/// Gets a value indicating whether the <strong> ICollection </strong>  is synchronized 
		/// </summary>
		public bool IsSynchronized { get { return innerDictionary.IsSynchronized; } }
		/// <summary>
		/// Gets an enumerator that can iterate through the  <strong> ICollection </strong> 
		/// </summary>
		/// <returns>An <see cref="T:System.Collections.IEnumerator"></see> for the entire  <strong> ICollection </strong> </returns>
		public IEnumerator GetEnumerator () { return innerDictionary.Values.GetEnumerator (); }
        #endregion 
        #region INTERFACE_XmlSerializable
        // IXmlSerializable Interface

		/// <summary>
		/// See <see cref="IXmlSerializable.Serialize">IXmlSerializable</see>
		/// </summary>
		/// <param name="xmlDoc"></param>
		/// <param name="parentNode"></param>
        public void Serialize (XmlDocument xmlDoc, XmlNode parentNode)
        {
            if (parentNode is XmlDocument)
            {
                parentNode = Helpers.CreateElement (xmlDoc, TagNames.ContentPackage, parentNode);
            }
            Helpers.CreateElement (xmlDoc, TagNames.CustomerID, CustomerID, parentNode);
            Helpers.CreateElement (xmlDoc, TagNames.Name, Name, parentNode);
            Helpers.CreateElement (xmlDoc, TagNames.Version, Version, parentNode);
            Helpers.CreateElement (xmlDoc, TagNames.Description, Description, parentNode);
            Helpers.CreateElement (xmlDoc, TagNames.KeyUnit, KeyUnit, parentNode);
            Helpers.CreateElement (xmlDoc, TagNames.Status, Status, parentNode);
            XmlNode itemNode;
            foreach (ClientUnit unit in this)
            {
                itemNode = Helpers.CreateElement (xmlDoc, TagNames.ContentUnit, parentNode);
                unit.Serialize (xmlDoc, itemNode);
            }
        }

        /// <summary>
        /// Serializer for XML scenarios vet. 3.0
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentNode"></param>
        public void SerializeAsScenario (XmlDocument xmlDoc, XmlNode parentNode)
        {
            if (parentNode is XmlDocument)
            {
                parentNode = Helpers.CreateElement (xmlDoc, TagNames.ContentPackage, parentNode);
            }
            Helpers.CreateAttribute (xmlDoc, TagNames.Version, Version, parentNode);
            Helpers.CreateAttribute (xmlDoc, TagNames.KeyUnit, KeyUnit, parentNode);
            Helpers.CreateAttribute (xmlDoc, TagNames.CustomerID, CustomerID, parentNode);
            Helpers.CreateAttribute (xmlDoc, TagNames.Name, Name, parentNode);
            Helpers.CreateAttribute (xmlDoc, TagNames.Status, Status, parentNode);
            XmlNode itemNode;
            foreach (ClientUnit unit in this)
            {
                itemNode = Helpers.CreateElement (xmlDoc, TagNames.ContentUnit, parentNode);
                unit.Serialize (xmlDoc, itemNode);
            }
        }
		/// <summary>
		/// See <see cref="IXmlSerializable.Deserialize"></see>
		/// </summary>
		/// <param name="node"></param>
		public void Deserialize (XmlNode node)
		{
            Clear();
            customerID  = Helpers.GetNodeValueAsInt   ( node.SelectSingleNode(TagNames.CustomerID), CustomerID);
            name        = node.SelectSingleNode(TagNames.Name).InnerText;
            version     = Helpers.GetNodeValueAsInt ( node.SelectSingleNode(TagNames.Version), Version );
            description = node.SelectSingleNode(TagNames.Description).InnerText;
            keyUnit     = node.SelectSingleNode(TagNames.KeyUnit).InnerText;
            status      = node.SelectSingleNode(TagNames.Status).InnerText;
            XmlNodeList unitList = node.SelectNodes(TagNames.ContentUnit);
            ClientUnit unit;
            foreach ( XmlNode unitNode in unitList ) 
            {
                unit = new ClientUnit ();
                unit.Deserialize(unitNode);
                this.Add (unit);
            }
        }
        #endregion
        #endregion
        #region METHODS
		/// <summary>
		/// Gets the package serialized as scenario XML
		/// </summary>
		/// <returns></returns>
		public string GetScenario()
        {
            try {
                XmlDocument XmlDocScenario = new XmlDocument();
                SerializeAsScenario(XmlDocScenario, XmlDocScenario);
                return XmlDocScenario.DocumentElement.OuterXml;
            }
            catch (Exception e) {
                throw e;
            }
        }
        /// <summary>
        /// Check files of all units
        /// </summary>
        public bool CheckFiles ()
        {
            if (this.name == "Empty" && this.version == 0)
            {
                return true;
            }
            else
            {
                foreach (ClientUnit unit in this)
                {
                    if (!unit.CheckFiles())
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Enum content subfolders
        /// </summary>
        /// <param name="folders"></param>
        public void EnumContentFolders (ArrayList folders)
        {
            if (this.name != "Empty" || this.version != 0)
            {
                foreach (ClientUnit unit in this)
                {
                    unit.EnumContentFolders (folders);
                }
            }
        }
        /// <summary>
        /// Install. Note this earlier Add, while installing unit check version with previous installed unit.
        /// Last ones is calculated in ability to identify ...
        /// </summary>
        public bool Install ()
        {
            if (this.name == "Empty" && this.version == 0)
            {
                status = "Installed: " + name;
                return true;
            }
            else
            {
                foreach (ClientUnit unit in this)
                {
                    if (!unit.Install())
                    {
                        return false;
                    }
                }
                status = "Installed: " + this.name + " v." + this.version;
                return true;
            }
        }
        /// <summary>
        /// Install with units from Installed package set
        /// </summary>
        /// <param name="installedPackage"></param>
        /// <returns></returns>
        public bool Install (ClientPackage installedPackage)
        {
            if (this.name == "Empty" && this.version == 0)
            {
                status = "Installed: " + name;
                return true;
            }
            else
            {
                foreach (ClientUnit unit in this)
                {
                    bool isAlreadyInstalled = false;
                    foreach (ClientUnit installedUnit in installedPackage)
                    {
                        if (installedUnit.Name == unit.Name && installedUnit.Version == unit.Version && 
                            installedUnit.Status == UnitStatus.OK)
                        {
                            isAlreadyInstalled = true;
                        }
                    }
                    if (isAlreadyInstalled)
                    {
                        string unitTempPath = Globals.MakePath (ClientEngine.Profile.TempDirExpanded, unit);
                        if (Directory.Exists (unitTempPath))
                        {
                            Directory.Delete (unitTempPath, true);
                        }
                        unit.SetAlreadyInstalled ();
                        continue;
                    }
                    else 
                    {
                        if (!unit.Install ())
                        {
                            return false;
                        }
                    }

                }
                status = "Installed: " + this.name + " v." + this.version;
                return true;
            }
        }
        /// <summary>
		/// Deinstall units
		/// </summary>
		public void Deinstall ()
        {
            if (this.name == "Empty" && this.version == 0)
            {
                return;
            }
            else
            {
                foreach (ClientUnit unit in this)
                {
                    unit.Deinstall();
                }
            }
        }
        /// <summary>
        /// Set play status
        /// </summary>
        public void SetPlayState(DateTime playbackStart)
        {
            if (this.name == "Empty" && this.version == 0)
            {
                status = "Playing: " + name;
            }
            else
            {
                status = "Playing: " + this.name + " v." + this.version;
                foreach (ClientUnit unit in this)
                {
                    unit.SetPlayState(playbackStart);
                }
            }
        } 
        /// <summary>
        /// Check and return true if package contain download file
        /// </summary>
        public bool FindDownloadFile(string file)
        {
            foreach (ClientUnit unit in this)
            {
                if (unit.FindDownloadFile(file))
                {
                    return true;
                }
            }
            return false;
        }
		
        /// <summary>
        /// Get full path of key-file.
        /// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public string GetKeyFile (MonitoredApplicationType type)
        {
            if (keyUnit != null && innerDictionary[keyUnit.ToLower()] != null) { 
                ClientUnit keyClientUnit = (ClientUnit)innerDictionary[keyUnit.ToLower()];
                if ((keyClientUnit.ContentType == ContentType.PP && type == MonitoredApplicationType.PP ||
                    keyClientUnit.ContentType == ContentType.FRE && type == MonitoredApplicationType.FRE ||
                    keyClientUnit.ContentType == ContentType.WEB && type == MonitoredApplicationType.WEB )) {
                    return keyClientUnit.KeyFile;
                }
            }
            return null;
        }
        /// <summary>
        /// Get content type of key unit
        /// </summary>
        public ContentType GetKeyContentType ()
        {
            if (keyUnit != null && innerDictionary[keyUnit.ToLower()] != null) { 
                ClientUnit keyClientUnit = (ClientUnit)innerDictionary[keyUnit.ToLower()];
                return keyClientUnit.ContentType; 
            }
            return ContentType.NONE;
        }
        /// <summary>
        /// Create empty package
        /// </summary>
        public static ClientPackage CreateEmptyPackage ()
        {
            ClientPackage package = new ClientPackage();
            ClientUnit unit = new ClientUnit();
            package.Add(unit);
            package.keyUnit = unit.Name;
            return package;

        }
        #endregion 
    }
}
