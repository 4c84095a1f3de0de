using System;
using System.Xml;
using System.Collections;
using System.IO;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Utils.XML;
using iTechSoftware.ITLogLib2;
using ADSICtrlNet;
using ComponentAce.Compression.ZipForge;
using ComponentAce.Compression.Archiver;
namespace evberia.ClientManager.ClientEngineNet
{
	/// <summary>
	/// Client side content unit class.
	/// </summary>
	public class ClientUnit : evberia.ClientManager.ContentRepository.Utils.XML.IXmlSerializable
	{
		private string  		name;
		private string  		description;
		private int     		version;
		private ContentType contentType;
		private string  		keyFile;
		private string  		virtualPath;
		private string  		clientPath;
		private string  		terminalPath;
		private PackType    packType;
		private bool    		uploaded;
		private UnitStatus	status;
		private DateTime		beginDownload;
		private DateTime		endDownload;
		private bool				downloaded;
		private DateTime		installedAt;
		private DateTime		playbackSince;


		/// <summary>
		/// Default constructor
		/// </summary>
		public ClientUnit()
		{
			this.name = "Empty";
			this.description = string.Empty;
			this.version = 0;
			this.contentType = ContentType.UNDEFINED;
			this.keyFile = string.Empty;
			this.virtualPath = string.Empty;
			this.clientPath = string.Empty;
			this.terminalPath = string.Empty;
			this.packType = PackType.UNDEFINED; ;
			this.uploaded = false;
			this.status = UnitStatus.OK;
			this.beginDownload = new DateTime(0);
			this.endDownload = new DateTime(0);
			this.downloaded = false;
			this.installedAt = new DateTime(0);
			this.playbackSince = new DateTime(0);
			
		}

		/// <summary>
		/// Overloaded constructor. It converts a ContentUnit on a ClientUnit
		/// </summary>
		/// <param name="unit">
		/// Content unit object.
		/// </param>
		public ClientUnit(evberia.ClientManager.ContentRepository.ContentUnit unit)
		{
			this.name = unit.Name;
			this.description = unit.Description;
			this.version = unit.Version;
			this.contentType = unit.ContentType;
			this.keyFile = unit.KeyFile;
			this.virtualPath = unit.VirtualPath;
			this.clientPath = unit.ClientPath;
			this.terminalPath = unit.TerminalPath;
			this.packType = unit.PackType;
			this.uploaded = unit.Uploaded;
			this.status = unit.Status;
			this.beginDownload = DateTime.MinValue;
			this.endDownload = DateTime.MinValue;
			this.downloaded = false;
			this.installedAt = DateTime.MinValue;
			this.playbackSince = DateTime.MinValue;
		}

		/// <summary>
		/// Gets the name of content unit.
		/// </summary>
		/// <value>Name</value>
		public string Name
		{
			get 
			{
				return this.name;
			}
		}

		/// <summary>
		/// Gets the description of content unit.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get 
			{
				return this.description;
			}
		}

		/// <summary>
		/// Gets the version of content unit.
		/// </summary>
		/// <value>The version.</value>
		public int Version
		{
			get 
			{
				return this.version;
			}
		}

		/// <summary>
		/// Gets the type of content unit.
		/// </summary>
		/// <value>The type of content.</value>
		public ContentType ContentType
		{
			get 
			{
				return this.contentType;
			}
		}

		/// <summary>
		/// Gets the key file of content unit.
		/// </summary>
		/// <value>The key file.</value>
		public string KeyFile
		{
			get 
			{
				string contDir = terminalPath;
				if (contDir == null || contDir == "") contDir = Globals.MakePath(ClientEngine.Profile.DefaultContentDirExpanded, this);
				return Path.Combine(contDir, Path.GetFileName(keyFile));
			}
		}

		/// <summary>
		/// Gets the virtual path of content unit.
		/// </summary>
		/// <value>The virtual path.</value>
		public string VirtualPath
		{
			get 
			{
				return this.virtualPath;
			}
		}

		/// <summary>
		/// Gets the client path of content unit.
		/// </summary>
		/// <value>The client path.</value>
		public string ClientPath
		{
			get 
			{
				return this.clientPath;
			}
		}

		/// <summary>
		/// Gets the terminal path of content unit.
		/// </summary>
		/// <value>The terminal path.</value>
		public string TerminalPath
		{
			get 
			{
				return this.terminalPath;
			}
		}

		/// <summary>
		/// Gets the pack type of content unit.
		/// </summary>
		/// <value>The type of the pack.</value>
		public PackType PackType
		{
			get 
			{
				return this.packType;
			}
		}

		/// <summary>
		/// Gets if the content bundle was uploaded.
		/// </summary>
		/// <value>If content bundle is uploaded.</value>
		public bool Uploaded
		{
			get 
			{
				return this.uploaded;
			}
		}

		/// <summary>
		/// Gets the status of content unit.
		/// </summary>
		/// <value>The status.</value>
		public UnitStatus Status
		{
			get 
			{
				return this.status;
			}
		}

		/// <summary>
		/// Gets or sets the beginning of content unit download.
		/// </summary>
		/// <value>The begin of download.</value>
		public DateTime BeginDownload
		{
			get
			{
				return this.beginDownload;
			}
			set
			{
				this.beginDownload = value;
			}
		}

		/// <summary>
		/// Gets or sets the ending of content unit download.
		/// </summary>
		/// <value>The end of download.</value>
		public DateTime EndDownload
		{
			get
			{
				return this.endDownload;
			}
			set
			{
				this.endDownload = value;
			}
		}

		/// <summary>
		/// Gets or sets if the content unit is downloaded.
		/// </summary>
		/// <value>If content unit is downloaded.</value>
		public bool Downloaded
		{
			get
			{
				return this.downloaded;
			}
			set
			{
				this.downloaded = value;
			}
		}

		/// <summary>
		/// Gets the playback start time.
		/// </summary>
		/// <value>The play back since.</value>
		public DateTime PlaybackSince
		{
			get
			{
				return this.playbackSince;
			}
		}

		/// <summary>
		/// Gets the content installation time.
		/// </summary>
		/// <value>The installed at.</value>
		public DateTime InstalledAt
		{
			get
			{
				return this.installedAt;
			}
		}

		#region IXmlSerializable Members

		/// <summary>
		/// Build an XML node with all relevant information.
		/// </summary>
		/// <param name="xmlDoc">
		/// The XML document.
		/// </param>
		/// <param name="parentNode">
		/// The node to insert the new node
		/// </param>
		public void Serialize(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode parentNode)
		{
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.BeginDownload, beginDownload, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ClientPath, clientPath, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ContentType, (int)contentType, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Description, description, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Downloaded, downloaded?1:0, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.EndDownload, endDownload, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.InstalledAt, installedAt, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.KeyFile, keyFile, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Name, name, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.PackType, (int)packType, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.PlaybackSince, playbackSince, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Status, (int)status, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.TerminalPath, terminalPath, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Uploaded, uploaded?1:0, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Version, version, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.VirtualPath, virtualPath, parentNode);
		}

		/// <summary>
		/// Build an XML node to use as scenario.
		/// </summary>
		/// <param name="xmlDoc">
		/// The XML document.
		/// </param>
		/// <param name="parentNode">
		/// The node to insert the new node
		/// </param>
		public void SerializeAsScenario(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode parentNode)
		{
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Name, this.Name, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.ContentType, (int)this.ContentType, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.BeginDownload, BeginDownload, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.EndDownload, EndDownload, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.Downloaded, Downloaded?1:0, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.InstalledAt, InstalledAt, parentNode);
			XmlSerializer.Helpers.CreateElement(xmlDoc, TagNames.PlaybackSince, PlaybackSince, parentNode);
		}
		
		/// <summary>
		/// Deserialize an XML node to this object
		/// </summary>
		/// <param name="node">
		/// The node to deserialize.
		/// </param>
		public void Deserialize(System.Xml.XmlNode node)
		{
			// Retrieve information
			this.beginDownload = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.BeginDownload), this.BeginDownload);
			this.clientPath = node.SelectSingleNode(TagNames.ClientPath).InnerText;
			this.contentType = (ContentType)XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.ContentType), (int)this.ContentType);
			this.description = node.SelectSingleNode(TagNames.Description).InnerText;
			this.downloaded = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Downloaded), 0) == 1;
			this.endDownload = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.EndDownload), this.EndDownload);
			this.installedAt = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.InstalledAt), this.InstalledAt);
			this.keyFile = node.SelectSingleNode(TagNames.KeyFile).InnerText;
			this.name = node.SelectSingleNode(TagNames.Name).InnerText;
			this.packType = (PackType)XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.PackType), (int)this.PackType);
			this.playbackSince = XmlSerializer.Helpers.GetNodeValueAsDateTime(node.SelectSingleNode(TagNames.PlaybackSince), this.PlaybackSince);
			this.status = (UnitStatus)XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Status), (int)this.Status);
			this.terminalPath = node.SelectSingleNode(TagNames.TerminalPath).InnerText;
			this.uploaded = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Uploaded), 0) == 1;
			this.version = XmlSerializer.Helpers.GetNodeValueAsInt(node.SelectSingleNode(TagNames.Version), 0);
			this.virtualPath = node.SelectSingleNode(TagNames.VirtualPath).InnerText;
		}

		#endregion

		/// <summary>
		/// This function check is the content is installed in Terminal
		/// </summary>
		public bool CheckFiles()
		{
			// Check if unit is installed and if installation still exists.
			if (this.status != UnitStatus.OK) return true;
			string contDir = terminalPath;
			if (contDir == null || contDir == "") contDir = Globals.MakePath(ClientEngine.Profile.DefaultContentDirExpanded, this);
			if (KeyFile != null || KeyFile != string.Empty)
			{
				if (!File.Exists(KeyFile) && !Directory.Exists(KeyFile)) return false;
			}
			return true;
		}

		/// <summary>
		/// This function installs the unit in Terminal. 
		/// It's necessary that the file is already unpacked.
		/// It deletes the unit file when installation is OK.
		/// </summary>
		public bool Install()
		{
			if (this.status != UnitStatus.SETUP) return true;

			string contDir = terminalPath;
			if (contDir == null || contDir == "") contDir = Globals.MakePath(ClientEngine.Profile.DefaultContentDirExpanded, this);

			switch(this.contentType)
			{
				case ContentType.SBROWSER:
				case ContentType.COMPOSER_5:
				case ContentType.COMPOSER_7:
					// Create content directory
					try
					{
						if (contDir.Length>0)
						{
							if (Directory.Exists(contDir) && Directory.GetFiles(contDir, "securebrowser.exe").Length == 0 ||
								Directory.Exists(contDir) && Directory.GetFiles(contDir,	"player.exe").Length == 0) DeleteDirectory(contDir);
							Directory.CreateDirectory(contDir); // Just in case we didn't delete it
						}

						// Create temp dir in the download dir
						string TempDir = Globals.MakePath(ClientEngine.Profile.TempDirExpanded, this);

						// Unpack files to new directory or move files
						UnpackFiles(Globals.MakePath(ClientEngine.Profile.DownloadDirExpanded, this), TempDir);

						// Move files to the content directory
						MoveDirectory(TempDir, contDir);

						// Delete temp directory
						DeleteDirectory(TempDir);

						// Adjust status
						this.status = UnitStatus.OK;
						this.installedAt = DateTime.Now;
						if (contentType == ContentType.COMPOSER_5 || contentType == ContentType.COMPOSER_7)
							ClientEngine.LogError(ClientLibraryNet.ErrorType.etInfo, Globals.ErrorSource, 0, "composer content unit " + Globals.GetName(this) + " installed.");		
						else
							ClientEngine.LogError(ClientLibraryNet.ErrorType.etInfo, Globals.ErrorSource, 0, "secure browser content unit " + Globals.GetName(this) + " installed.");		
						ITLogLib.QuickLog("ClientEngineNet", "Install", "Content unit " + Globals.GetName(this) + " installed.");
					}
					catch(Exception ex)
					{
						if (contentType == ContentType.COMPOSER_5 || contentType == ContentType.COMPOSER_7)
							ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "composer content unit " + Globals.GetName(this) + " installation failed: " + ex.Message);		
						else
							ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "secure browser content unit " + Globals.GetName(this) + " installation failed: " + ex.Message);		
						ITLogLib.QuickLog("ClientEngineNet", "Install", "Content unit " + Globals.GetName(this) + " installation failed: " + ex.Message);
						return false;
					}
					break;

				case ContentType.WEB:
				case ContentType.ASP_WEB:
					// Create iisRoot directory
					try
					{
						if (contDir.Length>0)
						{
							if (this.contentType == ContentType.ASP_WEB && Directory.Exists(contDir)) DeleteDirectory(contDir); // delete files
							if (!Directory.Exists(contDir)) Directory.CreateDirectory(contDir); // iisRoot folder
						}

						// Create temp dir in the download dir
						string TempDir = Globals.MakePath(ClientEngine.Profile.TempDirExpanded, this);

						// Unpack files to new directory or move files
						UnpackFiles(Globals.MakePath(ClientEngine.Profile.DownloadDirExpanded, this), TempDir);

						// Move files to the content directory
						MoveDirectory(TempDir, contDir);

						// Delete temp directory
						if (Directory.Exists(TempDir)) DeleteDirectory(TempDir);

						// Create the virtual directory after are unpacked content files
						if (this.contentType == ContentType.WEB && virtualPath.Length>0) 
						{
							ADSIControl adsi = new ADSIControlClass();
							adsi.CreateVDir(virtualPath, contDir);
						}
						
						// Adjust status
						this.status = UnitStatus.OK;
						this.installedAt = DateTime.Now;
						ClientEngine.LogError(ClientLibraryNet.ErrorType.etInfo, Globals.ErrorSource, 0, "Web content unit " + Globals.GetName(this) + " installed.");		
					}
					catch(Exception ex)
					{
						ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "Web content unit " + Globals.GetName(this) + " installation failed: " + ex.Message);		
						ITLogLib.QuickLog("ClientEngineNet", "Install", "content unit " + Globals.GetName(this) + " installation failed: " + ex.ToString(), ITLogLevel.Error);
						return false;
					}
					break;
			}
			return true;
		}

		/// <summary>
		/// This function deinstall this unit.
		/// </summary>
		public void Deinstall()
		{
			if (this.status != UnitStatus.OK) return;

			string contDir = terminalPath;
			if (contDir == null || contDir == "") contDir = Globals.MakePath(ClientEngine.Profile.DefaultContentDirExpanded, this);

			switch(contentType)
			{
				case ContentType.SBROWSER:
					try
					{
						if (Directory.Exists(contDir) && Directory.GetFiles(contDir, "securebrowser.exe").Length == 0) // there are no more units
						{
							DeleteDirectory(contDir);
							ClientEngine.LogError(ClientLibraryNet.ErrorType.etInfo, Globals.ErrorSource, 0, "secure browser content unit " + Globals.GetName(this) + " deinstalled.");		
							ITLogLib.QuickLog("ClientEngineNet", "Install", "secure browser content unit " + Globals.GetName(this) + " deinstalled.");
						}
						this.status = UnitStatus.SETUP;
					}
					catch(Exception ex)
					{
						ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "secure browser content unit " + Globals.GetName(this) + " deinstallations failed: " + ex.Message);		
						ITLogLib.QuickLog("ClientEngineNet", "Install", "secure browser content unit " + Globals.GetName(this) + " deinstallations failed: " + ex.ToString(), ITLogLevel.Error);
					}
					break;
				case ContentType.COMPOSER_7:
					try
					{
						if (Directory.Exists(contDir) && Directory.GetFiles(contDir, "player2007.exe").Length == 0)
						{
							DeleteDirectory(contDir);
							ClientEngine.LogError(ClientLibraryNet.ErrorType.etInfo, Globals.ErrorSource, 0, "composer 7 content unit " + Globals.GetName(this) + " deinstalled.");		
						}
						this.status = UnitStatus.SETUP;
					}
					catch(Exception ex)
					{
						ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "composer 7 content unit " + Globals.GetName(this) + " deinstalled failed: " + ex.Message);		
					}
					break;
				case ContentType.COMPOSER_5:
					try
					{
						// Only delete files when there is nothing left !
						if (Directory.Exists(contDir) && Directory.GetFiles(contDir, "player.exe").Length == 0)
						{
							DeleteDirectory(contDir);
							ClientEngine.LogError(ClientLibraryNet.ErrorType.etInfo, Globals.ErrorSource, 0, "composer content unit " + Globals.GetName(this) + " deinstalled.");		
							ITLogLib.QuickLog("ClientEngineNet", "Install", "composer content unit " + Globals.GetName(this) + " deinstalled.");
						}

						this.status = UnitStatus.SETUP;
					}
					catch(Exception ex)
					{
						ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "composer content unit " + Globals.GetName(this) + " deinstalled failed: " + ex.Message);		
						ITLogLib.QuickLog("ClientEngineNet", "Install", "composer content unit " + Globals.GetName(this) + " deinstalled failed: " + ex.ToString(), ITLogLevel.Error);
					}
					break;

				case ContentType.WEB:
				case ContentType.ASP_WEB:
					try
					{

						// Delete virtual root
						if (this.contentType == ContentType.WEB && virtualPath.Length>0) 
						{
							ADSIControl adsi = new ADSIControlClass();
							if (adsi.ExistsVDir(virtualPath)) 
							{
								adsi.DeleteVDir(virtualPath);
								ITLogLib.QuickLog("ClientEngineNet", "Install", "Virtual directory " + virtualPath + " deleted.");
							}
						}

						// Delete files
						if (Directory.Exists(contDir)) 
						{
							DeleteDirectory(contDir);
						}

						this.status = UnitStatus.SETUP;
						ClientEngine.LogError(ClientLibraryNet.ErrorType.etInfo, Globals.ErrorSource, 0, "Web content unit " + Globals.GetName(this) + " deinstalled.");		
						ITLogLib.QuickLog("ClientEngineNet", "Install", "Web content unit " + Globals.GetName(this) + " deinstalled.");
					}
					catch(Exception ex)
					{
						ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "Web content unit " + Globals.GetName(this) + " deinstallation failed: " + ex.Message);		
						ITLogLib.QuickLog("ClientEngineNet", "Install", "Web content unit " + Globals.GetName(this) + " deinstallation failed: " + ex.ToString(), ITLogLevel.Error);
					}
					break;
			}
		}

		/// <summary>
		/// Enumerates the content folders. It's used to 
		/// set file permissions.
		/// </summary>
		/// <param name="folders">Folders ArrayList to add found folders </param>
		public void EnumContentFolders(ArrayList folders)
		{
			string contDir = terminalPath;
			if (contDir == null || contDir == "") contDir = Globals.MakePath(ClientEngine.Profile.DefaultContentDirExpanded, this);

			folders.Add(contDir);
		}

		/// <summary>
		/// Updates the playbackSince field
		/// </summary>
		public void SetPlayState(System.DateTime playbackStart)
		{
			this.playbackSince = playbackStart;
		}

		/// <summary>
		/// Sets the content unit to alreadyInstalled.
		/// </summary>
		public void SetAlreadyInstalled()
		{
			this.status = UnitStatus.OK;
		}

		/// <summary>
		/// Looks for a download file between the current downloaded units.
		/// </summary>
		/// <param name="file">Search file</param>
		/// <returns>True if the file is the download file of this unit.</returns>
		public bool FindDownloadFile(string file)
		{
			return (Globals.MakePath(ClientEngine.Profile.DownloadDirExpanded, this) == file);
		}

		#region Private methods
		/// <summary>
		/// This function move all the files of a directory to another.
		/// If the file already exists on destination it will be deleted.
		/// </summary>
		/// <param name="source">
		/// The source folder.
		/// </param>
		/// <param name="dest">
		/// The destination folder.
		/// </param>
		private static void MoveDirectory(string source, string dest)
		{
			if (source==dest) return; // same dir

			// Create the destination folder
			Directory.CreateDirectory(dest);
			
			// Move files
			foreach(string fileName in Directory.GetFiles(source))
			{
				string destFile = Path.Combine(dest, Path.GetFileName(fileName));
				if (fileName==destFile) break; // the same file
				if (File.Exists(destFile)) File.Delete(destFile);
				File.Move(fileName, destFile);
			}

			// Move subdirs
			foreach(string dirName in Directory.GetDirectories(source))
			{
				MoveDirectory(dirName, Path.Combine(dest, Path.GetFileName(dirName)));
				DeleteDirectory(dirName);
			}
		}

		/// <summary>
		/// Deletes a directory and all the subdirectories.
		/// </summary>
		/// <param name="path">The directory path to delete.</param>
		public static void DeleteDirectory(string path)
		{
			// Delete the subdirectories.
			foreach(string directory in Directory.GetDirectories(path))
				DeleteDirectory(directory);

			// Delete all files
			foreach(string file in Directory.GetFiles(path))
			{
				if ((File.GetAttributes(file) & FileAttributes.ReadOnly) >0)
					File.SetAttributes(file, FileAttributes.Normal); //eg get rid of the ReadOnly attrubute
			}
			// Delete the directory.
			Directory.Delete(path, true);
		}

		/// <summary>
		/// Unpacks files from input file to destDir directory.
		/// </summary>
		/// <param name="inputFile">Input file</param>
		/// <param name="dir">Destination directory</param>
		public static void UnpackFiles(string inputFile, string dir)
		{
			if (dir != "" && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
			using (ZipForge archiver = new ZipForge()) 
			{
				archiver.UnicodeFilenames = true;
				archiver.Zip64Mode = Zip64Mode.Auto;
				archiver.FileName = inputFile;
				archiver.OpenArchive(System.IO.FileMode.Open);
				try
				{
					archiver.BaseDir = dir;
					archiver.ExtractFiles("*.*");
				}
				catch(Exception ex)
				{
					archiver.CloseArchive();
					DeleteDirectory(dir);
					throw ex;
				}
				finally
				{
					archiver.CloseArchive();
				}
			}
		}
		#endregion

		/// <summary>
		/// Tag names for serialized unit
		/// </summary>
		private class TagNames
		{
			public const string Name = "UnitName";
			public const string Description = "Description";
			public const string Version = "Version";
			public const string ContentType = "ContentType";
			public const string KeyFile = "KeyFile";
			public const string VirtualPath = "VirtualPath";
			public const string ClientPath = "ClientPath";
			public const string TerminalPath = "TerminalPath";
			public const string PackType = "PackType";
			public const string Uploaded = "Uploaded";
			public const string Status = "Status";
			public const string BeginDownload = "BeginDownload";
			public const string EndDownload = "EndDownload";
			public const string Downloaded = "Downloaded";
			public const string PlaybackSince = "PlaybackSince";
			public const string InstalledAt = "InstalledAt";
		}
	}
}
