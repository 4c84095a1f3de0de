using System;
using System.Collections;
using System.Threading;
using System.Xml;
using System.Windows.Forms;
using System.IO;

using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Utils.XML;
using FileServiceNet = evberia.ClientManager.ContentRepository.FileServiceNet;
using ClientLibraryNet;
using ProfileLibraryNet;
using iTechSoftware.ITLogLib2;

namespace evberia.ClientManager.ClientEngineNet
{
	//
	// Summary:
	//     ClientContent class contains info about downloaded or downloading content
	//     downloaded or downloading content on the client.
	public class ClientContent : IXmlSerializable, IDisposable
	{
		private class TagNames
		{
			public const string ClientContent  = "ContentAssigment";
			public const string ClientPackage  = "ContentPackage";
			public const string PackageName    = "PackageName";
			public const string PackageVersion = "PackageVersion";
			public const string DownloadTime   = "DownloadTime";
			public const string PlayTime       = "PlayTime";
			public const string PlayAfterDownload   = "PlayAfterDownload";
			public const string ForceUpdate  = "ForceUpdate";
			public const string PackageId  = "PackageId";
		}

		//
		// Summary:
		//     Constructor.
		//
		// Returns:
		//     A new instance of ClientContent containing empty package
		public ClientContent()
		{
			package = null;
			packageName = String.Empty;
			packageVersion = 0;
			downloadTime = DateTime.MinValue;
			playTime = DateTime.MinValue;
			playAfterDownload = false;
			forceUpdate = false;
		}

		//
		// Summary:
		//     Constructor.
		//
		// Parameters:
		//   serverContent:
		//     Instance of CheckAvailableContentResultEx2 containing package info.
		//
		// Returns:
		//     A new instance of ClientContent based on package info in server content.
		public ClientContent(FileServiceNet.CheckAvailableContentResultEx2 serverContent)
		{
			package = null;
			packageName = serverContent.PackageName;
			packageVersion = serverContent.PackageVersion;
			downloadTime = serverContent.DownloadTime;
			playTime = serverContent.PlayTime;
			forceUpdate = serverContent.ForceUpdate;
			playAfterDownload = serverContent.RunAfterDownload;
			packageID = serverContent.PackageID;
		}

		//
		// Summary:
		//     Destructor.
		~ClientContent()
		{
			// Finalizer calls Dispose(false)
			Dispose(false);
		}

		//
		// Summary:
		//     Cleans up unmanaged resources.
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		//
		// Summary:
		//     Tells whether content is going to play after download or not.
		public bool PlayAfterDownload
		{
			get { return playAfterDownload; }
		}

		//
		// Summary:
		//     Tells whether content has set ForceUpdate flag on.
		public bool ForceUpdate
		{
			get { return forceUpdate; }
		}

		//
		// Summary:
		//     Name of the package the content belongs to.
		public string PackageName
		{
			get { return packageName; }
		}

		//
		// Summary:
		//     Id of the package
		public int PackageId
		{
			get { return packageID; }
		}

		//
		// Summary:
		//     Version of the package the content belongs to.
		public int PackageVersion
		{
			get { return packageVersion; }
		}

		//
		// Summary:
		//     Date and time when the content was downloaded.
		public DateTime DownloadTime
		{
			get { return downloadTime; }
		}

		//
		// Summary:
		//     Date and time of the last time the content was played.
		public DateTime PlayTime
		{
			get { return playTime; }
		}

		public ClientPackage Package
		{
			get
			{
				lock ( this ) 
				{
					return package;
				}
			}
		}

		//
		// Summary:
		//     Tells whether the content is being downloaded right now.
		public bool Downloading
		{
			get
			{
				lock ( this ) 
				{
					return ( downloadThread != null ) && downloadThread.IsAlive;
				}
			}
		}

		//
		// Summary:
		//     Download status of the content
		public DownloadStatus DownloadStatus
		{
			get
			{
				lock ( this ) 
				{
					return downloadStatus;
				}
			}
		}

		//
		// Summary:
		//     Save content to file.
		//
		// Parameters:
		//   fileName:
		//     Path to file to save to.
		public void Save( string fileName )
		{
			using ( MemoryStream stream = new MemoryStream() )
			{
				XmlSerializer.Serialize( this, stream );

				stream.Position = 0;
				XmlDocument doc = new XmlDocument();
				doc.Load( stream );
				doc.Save( fileName );
			}
		}

		//
		// Summary:
		//     Loads content from file.
		//
		// Parameters:
		//   fileName:
		//     Path to file to load from.
		//
		// Returns:
		//     A value indicating success.
		public bool Load( string fileName )
		{
			try
			{
				using ( FileStream stream = new FileStream(
					fileName, FileMode.Open, FileAccess.Read, FileShare.Read ) )
				{
					XmlSerializer.Deserialize( this, stream );
				}

				return true;
			}
			catch ( Exception ex )
			{
				SetEmpty();

        if ( System.IO.File.Exists( fileName ) )
				  System.IO.File.Delete( fileName );

        ITLogLib.QuickLog( "ClientEngineNet", "Control", 
          "ClientContent is set to empty during the load due to exception: " + ex.Message );
			}

			return false;
		}

		//
		// Summary:
		//     Saves content info to XML node.
		//
		// Parameters:
		//   xmlDoc:
		//     XmlDocument used for creating nodes.
		//
		//   parentNode:
		//     XmlNode used as parent node for newly created nodes.
		public void Serialize( XmlDocument xmlDoc, XmlNode parentNode )
		{
			if ( parentNode is XmlDocument )
			{
				parentNode = XmlSerializer.Helpers.CreateElement( xmlDoc, 
					TagNames.ClientContent, parentNode );
			}

			XmlSerializer.Helpers.CreateElement( xmlDoc, TagNames.PackageName,
				packageName, parentNode );

			XmlSerializer.Helpers.CreateElement( xmlDoc, TagNames.PackageVersion,
				packageVersion, parentNode );

			XmlSerializer.Helpers.CreateElement( xmlDoc, TagNames.DownloadTime,
				downloadTime, parentNode );

			XmlSerializer.Helpers.CreateElement( xmlDoc, TagNames.PlayTime,
				playTime, parentNode );

			XmlSerializer.Helpers.CreateElement( xmlDoc, TagNames.PlayAfterDownload,
				playAfterDownload ? 1 : 0, parentNode );

			XmlSerializer.Helpers.CreateElement( xmlDoc, TagNames.ForceUpdate,
				forceUpdate ? 1 : 0, parentNode );

			XmlSerializer.Helpers.CreateElement( xmlDoc, TagNames.PackageId, 
				packageID, parentNode );

			if ( package != null )
			{
				XmlNode packageNode = XmlSerializer.Helpers.CreateElement( xmlDoc,
					TagNames.ClientPackage, parentNode );

				package.Serialize( xmlDoc, packageNode );
			}
		}

		//
		// Summary:
		//     Initializes content object from XML node.
		//
		// Parameters:
		//   parentNode:
		//     XmlNode containing content info.
		public void Deserialize( XmlNode node )
		{
			packageName = node.SelectSingleNode( 
				TagNames.PackageName ).InnerText;

			packageVersion = XmlSerializer.Helpers.GetNodeValueAsInt( 
				node.SelectSingleNode( TagNames.PackageVersion ), packageVersion );

			playAfterDownload = XmlSerializer.Helpers.GetNodeValueAsInt( 
				node.SelectSingleNode( TagNames.PlayAfterDownload ), 0 ) == 1;

			forceUpdate = XmlSerializer.Helpers.GetNodeValueAsInt( 
				node.SelectSingleNode( TagNames.ForceUpdate ), 0 ) == 1;

			playTime = XmlSerializer.Helpers.GetNodeValueAsDateTime( 
				node.SelectSingleNode( TagNames.PlayTime ), playTime );

			downloadTime = XmlSerializer.Helpers.GetNodeValueAsDateTime( 
				node.SelectSingleNode( TagNames.DownloadTime ), downloadTime );

			packageID = XmlSerializer.Helpers.GetNodeValueAsInt(
				node.SelectSingleNode( TagNames.PackageId ), 0 );

			XmlNode packageNode = node.SelectSingleNode( 
				TagNames.ClientPackage ); // may be null

			if ( packageNode != null )
			{
				package = new ClientPackage();
				package.Deserialize( packageNode );
			}
		}

		//
		// Summary:
		//     Checks whether the content has all required files.
		//
		// Returns:
		//     A value indicating success.
		public bool CheckFiles()
		{
			return ( package == null ) || package.CheckFiles();
		}

		//
		// Summary:
		//     Checks whether the content is the same package as described in passed
		//     server content.
		//
		// Parameters:
		//   serverContent:
		//     Instance of CheckAvailableContentResultEx2 containing package info.
		//
		// Returns:
		//     A value indicating whether the content belongs to the package.
		public bool HasPackage( FileServiceNet.CheckAvailableContentResultEx2 serverContent )
		{
			if ( ( serverContent.PackageName == packageName ) &&
				 ( serverContent.PackageVersion == packageVersion ) &&
				   ( ( serverContent.PackageID == -1 ) || ( serverContent.PackageID == PackageId ) ) )
			{
				return true;
			}
			
			return false;
		}

		//
		// Summary:
		//     Starts download of the package.
		public void StartDownload()
		{
			lock ( this )
			{
				downloadStatus = DownloadStatus.Running;

				stopDownload = new AutoResetEvent( false );
				downloadThread = new Thread( new ThreadStart( Download ) );
				downloadThread.Start( );
			}
		}

		//
		// Summary:
		//     Stops download of the package.
		public void CancelDownload( )
		{
			if ( Downloading ) 
			{
				stopDownload.Set( );
				// wait for thread is stopped
				do 
				{
				} while ( Downloading );

        ITLogLib.QuickLog("ClientEngineNet", "Download", "Download canceled");
			}
		}

		//
		// Summary:
		//     Installs package - should be called after the package load or download.
		//
		// Parameters:
		//   installedContent:
		//     Reference on already installed content - removes the installed package.
		//
		// Returns:
		//     A value indicating success.
		public bool Install( ClientContent installedContent )
		{
			lock ( this )
			{
				return ( package != null ) ? package.Install( installedContent.Package ) : true;
			}
		}

		//
		// Summary:
		//     Installs (but not removes installed package) package - should be called after the package load or download.
		//     Use only in case that no other package is currently installed.
		//
		// Returns:
		//     A value indicating success.
		public bool Install()
		{
			lock ( this )
			{
				return ( package != null ) ? package.Install() : true;
			}
		}

		//
		// Summary:
		//     Sets state of the package to "Play" - should be called after 
		//     the package is played.
		//
		// Parameters:
		//   playbackStart:
		//     Playback start time.
		public void SetPlayState( DateTime playbackStart )
		{
			lock ( this )
			{
				if ( package != null )
				{
					package.SetPlayState( playbackStart );
				}
			}
		}

		//
		// Summary:
		//     Deinstallates package.
		public void Deinstall()
		{
			lock ( this )
			{
				if ( package != null )
				{
					package.Deinstall();
				}
			}
		}

		//
		// Summary:
		//     Checks whether the package contains download file with the 
		//     specified name.
		//
		public bool FindDownloadFile( string file )
		{
			lock ( this )
			{
				return ( package != null ) ? package.FindDownloadFile( file ) : false;
			}
		}

		//
		// Summary:
		//     Gets full path to key file for the specified application type.
		public string GetKeyFile( MonitoredApplicationType type )
		{
			lock ( this )
			{
				return ( package != null ) ? package.GetKeyFile( type ) : null;
			}
		}

		//
		// Summary:
		//     Gets type of content key file.
		public ContentType GetKeyContentType()
		{
			lock ( this )
			{
				return ( package != null ) ? 
					package.GetKeyContentType() : 
					ContentType.NONE;
			}
		}

		//
		// Summary:
		//     Creates content with empty package.
		//
		// Returns:
		//     A new instance of ClientContent containing empty package.
		public static ClientContent CreateEmptyContent()
		{
			ClientContent content = new ClientContent();
			content.SetEmpty();

			return content;
		}

		//
		// Summary:
		//     Enumerate all folders of all packages in the content
		//
		// Parameters:
		//   folders:
		//     List of folders of all content packages.
		public void EnumContentFolders( ArrayList folders )
		{
			lock ( this )
			{
				if ( package != null )
				{
					package.EnumContentFolders( folders );
				}
			}
		}

		private void SetEmpty()
		{
			packageName = "Empty";
			packageVersion = 0;
			packageID = 0;
			downloadTime = DateTime.MinValue;
			playTime = DateTime.MinValue;
			playAfterDownload = true;
			forceUpdate = false;

			lock ( this ) // load package
			{
				package = ClientPackage.CreateEmptyPackage();
			}
		}

		private void Dispose( bool disposing )
		{
			// Check to see if Dispose has already been called.
			if ( !this.disposed )
			{
				// If disposing equals true, dispose all managed
				// and unmanaged resources.
				if ( disposing )
				{
					CancelDownload();
					if ( stopDownload != null )
						stopDownload.Close();
				}

				// Note disposing has been done.
				disposed = true;
			}
		}

		private bool LoadFromServer()
		{
			if ( packageName == null )
			{
				return false;
			}

			bool result = true;
			

			// read descriptor
			if ( ( packageName == "Empty" ) && ( packageVersion == 0 ) )
			{
				SetEmpty();

				ClientEngine.LogError( 
					ErrorType.etInfo, Globals.ErrorSource, 0, "Empty package assigned." );

        iTechSoftware.ITLogLib2.ITLogLib.QuickLog("ClientEngineNet", "Download", "Empty package assigned.");

				return true;
			}
			else
			{
				ContentPackage contentPackage = ClientEngine.GetPackage( packageName, packageVersion );

				if ( null == contentPackage )
				{
          ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0,
            "No package " + packageName + " v. " + packageVersion + " on the server.");

          iTechSoftware.ITLogLib2.ITLogLib.QuickLog("ClientEngineNet", "Download",
            "No package " + packageName + " v. " + packageVersion + " on the server.");

					result = false;
				}
				else
				{
					lock( this ) // load package
					{
						package = new ClientPackage( contentPackage );
					}

          ClientEngine.LogError(ErrorType.etInfo, Globals.ErrorSource, 0,
            "Package information " + packageName + " v. " 
            + packageVersion + " loaded from server.");

          iTechSoftware.ITLogLib2.ITLogLib.QuickLog("ClientEngineNet", "Download", 
            "Package information " + packageName + " v. " 
            + packageVersion + " loaded from server.");
				}
			}

			return result;
		}

		private void Download()
		{
			if ( packageName == null )
			{
				return;
			}
			
			if ( !LoadFromServer() )
			{
				// cannot download
				lock ( this ) 
				{
					downloadStatus = DownloadStatus.Aborted;
				}

        ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0,
          "Unable to get package information, download aborted.");

        iTechSoftware.ITLogLib2.ITLogLib.QuickLog("ClientEngineNet", "Download",
          "Unable to get package information, download aborted.");

				return;
			}

			// set download status
			package.Status = "Downloading: " + packageName + " v." + packageVersion;
			ClientEngine.ReplyContentStateEx( package, ClientEngine.ReplyContent.Next, false );

      iTechSoftware.ITLogLib2.ITLogLib.QuickLog("ClientEngineNet", "Download", "Reply content state downloading" );

			ClientEngine.LogError( 
				ErrorType.etInfo, Globals.ErrorSource, 0, package.Status );

			// create downloader
			PackageDownloader downloader = new PackageDownloader( 
				ClientEngine.Adapter,
				stopDownload,
				ClientEngine.Profile.DownloadDirExpanded,
				ClientEngine.Profile.TempDirExpanded, 
				ClientEngine.TerminalID,
				ClientEngine.CustomerID,
				package );

			// start download
			bool result = downloader.Download();

      iTechSoftware.ITLogLib2.ITLogLib.QuickLog("ClientEngineNet", "Download",
        "Download finished with result: " + result.ToString() );

			if ( result )
			{
				lock ( this )
				{
					downloadStatus = DownloadStatus.Completed;
					package.Status = "Downloaded: " + packageName + " v." + packageVersion;
					ClientEngine.ReplyContentStateEx( package, ClientEngine.ReplyContent.Next, false );
				}
			}
			else
			{
				lock ( this ) 
				{
					downloadStatus = DownloadStatus.Aborted;
				}

        iTechSoftware.ITLogLib2.ITLogLib.QuickLog("ClientEngineNet", "Download",
          "Download interrupted");
			}
		}

		private ClientPackage package;
		private String  packageName;
		private Int32   packageVersion;
		private DateTime  downloadTime;
		private DateTime  playTime;
		private Boolean playAfterDownload;
		private Boolean forceUpdate;
		private Int32   packageID;

		private DownloadStatus downloadStatus;
		private Boolean disposed;
		private AutoResetEvent  stopDownload;
		private Thread          downloadThread;
  }
}
