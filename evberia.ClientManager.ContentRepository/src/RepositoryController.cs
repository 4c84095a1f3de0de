/*
 * Stores and serves versioned content packages on disk under a root folder taken from the app
 * config, then from the registry. Each package lives in RepositoryRoot\{customer}\{package}; its
 * {package}.xml holds the version list, loaded into a PackageContainer, beside unit archives named
 * {unit}.zip,{version} and cached differences named {unit}.diff,{old}-{new}. Package edits load
 * that file, change it and save it back between WaitOne and Done on a MutexSecurityNuetral named
 * after the file path. Uploads append chunks under {customer}\Temp\{guid}\{package}, downloads
 * read chunks from stored archives, and publish requests and their state files sit in a publishing
 * folder. The query-style methods report errors through Result and Message instead of throwing.
 */
using System;
using System.IO;
using ComponentAce.Compression.Archiver;
using ComponentAce.Compression.ZipForge;

using evberia.ClientManager.ContentRepository.Queries;
using evberia.ClientManager.ContentRepository.Results;

using SecUtil;


namespace evberia.ClientManager.ContentRepository
{
    public partial class RepositoryController
    {
        /// <summary>
        /// Starting value for the root: the ContentRepository app setting, or c:\Repository when
        /// that setting is absent; the constructor may replace it.
        /// </summary>
        private string _Root = System.Configuration.ConfigurationManager.AppSettings["ContentRepository"] ?? @"c:\Repository";
 

		/// <summary>
		/// A ContentRepository value in the product's local-machine registry key overrides the
		/// configured root; when the key is absent the configured value stays.
		/// </summary>
		public RepositoryController()
        {
			//=============================
			//Read path for Repository from
			//the Registry
			//=============================
			using (Microsoft.Win32.RegistryKey hkLocalMachine = 
					   Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\evberia AG\\Client Manager")) 
			{

				// Any failure while reading the value falls back to the hard-coded c:\Repository,
				// not to the app setting.
				try
				{
					//Check is client manager Installed 
					if (hkLocalMachine!= null)
					{
						//Get path for Repository
						_Root = hkLocalMachine.GetValue("ContentRepository", _Root).ToString();
					}
				}
				catch
				{
					//Set default path for Repository
					_Root = @"c:\Repository";
				}
			}
        }
		
		/// <summary>
		/// Appends a package as the newest version in its data file, creating the package folder
		/// first, and returns the version number it assigned.
		/// </summary>
		public int AddPackage(ContentPackage package)
		{
			string destFolder = Path.Combine(RepositoryRoot, package.CustomerID.ToString());
			destFolder = Path.Combine(destFolder, package.Name);
			if(!Directory.Exists(destFolder))
				Directory.CreateDirectory(destFolder);
			
			string packageDataFile = Path.Combine(destFolder, string.Format("{0}.xml", package.Name));			

			// The whole load, add and save sequence runs between WaitOne and Done on the lock
			// named after this data file, and Done is also called on the failure path before
			// rethrowing.
			MutexSecurityNuetral mutexSecurity = new SecUtil.MutexSecurityNuetral(packageDataFile);
			try
			{
				mutexSecurity.WaitOne();
				PackageContainer packages = new PackageContainer();
				packages.Load(packageDataFile);
				// Versions are one-based positions: the value returned by Add plus one becomes the
				// version, e.g. Add returns 2 so the package becomes version 3, which the lookups
				// below read at index 2.
				int retVersion = packages.Add(package);
				package.Version = ++retVersion;
				package.Uploaded = false;

				packages.Save(packageDataFile);
				mutexSecurity.Done();

				return retVersion;
			}
			catch(Exception exc)
			{
				mutexSecurity.Done();
				throw exc;
			}
		}

		/// <summary>
		/// Marks the stored entry for package.Version as uploaded and returns that stored entry,
		/// not the argument.
		/// </summary>
		public ContentPackage UpdatePackage(ContentPackage package)
		{
			string destFolder = Path.Combine(RepositoryRoot, package.CustomerID.ToString());
			destFolder = Path.Combine(destFolder, package.Name);
			if(!Directory.Exists(destFolder))
				Directory.CreateDirectory(destFolder);
			
			string packageDataFile = Path.Combine(destFolder, string.Format("{0}.xml", package.Name));

			MutexSecurityNuetral mutexSecurity = new SecUtil.MutexSecurityNuetral(packageDataFile);
			try
			{
				mutexSecurity.WaitOne();
				PackageContainer packages = new PackageContainer();
				packages.Load(packageDataFile);
				// Version n sits at index n-1, so version 1 is the first entry.
				int verIndex = package.Version-1;
				ContentPackage pack = packages[verIndex];
				pack.Uploaded = true;			   
				packages.Save(packageDataFile);
				mutexSecurity.Done();
				return pack;
			}
			catch(Exception exc)
			{
				mutexSecurity.Done();
				throw exc;
			}
		}

		/// <summary>
		/// Removes one version from the data file; when it was the last one, the data file and the
		/// whole package folder, unit archives included, are deleted.
		/// </summary>
		public void RollbackPackage(ContentPackage package)
		{
			string destFolder = Path.Combine(RepositoryRoot, package.CustomerID.ToString());
			destFolder = Path.Combine(destFolder, package.Name);
			string packageDataFile = Path.Combine(destFolder, string.Format("{0}.xml", package.Name));
			MutexSecurityNuetral mutexSecurity = new SecUtil.MutexSecurityNuetral(packageDataFile);
			try
			{
				mutexSecurity.WaitOne();
				PackageContainer packages = new PackageContainer();
				packages.Load(packageDataFile);
				int verIndex = package.Version-1;
				packages.RemoveAt(verIndex);
				if (packages.Count > 0)
				{
					packages.Save(packageDataFile);
				}
				else
				{
					FileDelete(packageDataFile);
					DeleteDirectory(destFolder);
				}

				mutexSecurity.Done();
			}
			catch(Exception exc)
			{
				mutexSecurity.Done();
				throw exc;
			}
		}
		
		/// <summary>
		/// Records new content for one unit: it may copy the unit's archive to a fresh version
		/// number, puts the unit into the package version named by package.Version and saves the
		/// result as a new package version marked uploaded.
		/// </summary>
		public void UpdatePackageUnit(ContentPackage package, ContentUnit unit)
		{
			string destFolder = Path.Combine(RepositoryRoot, package.CustomerID.ToString());
			destFolder = Path.Combine(destFolder, package.Name);
			if(!Directory.Exists(destFolder))
				Directory.CreateDirectory(destFolder);

			string packageDataFile = Path.Combine(destFolder, string.Format("{0}.xml", package.Name));
			string sourceFolder = Path.Combine(RepositoryRoot, package.CustomerID.ToString());
			sourceFolder = Path.Combine(sourceFolder, package.Name); 
			if(!Directory.Exists(sourceFolder))
				Directory.CreateDirectory(sourceFolder);

			MutexSecurityNuetral mutexSecurity = new SecUtil.MutexSecurityNuetral(packageDataFile);
			try
			{
				mutexSecurity.WaitOne();
				PackageContainer packages = new PackageContainer();
				packages.Load(packageDataFile);

				// The new archive number follows the unit's version in the newest package when
				// that package has a unit of this name, otherwise the incoming unit's own version.
				int unitVersion = unit.Version;
				if (packages.Count > 0)
				{
					ContentPackage prevPackage = packages[packages.Count-1];
					ContentUnit prevUnit = prevPackage.Item(unit.Name);
					if (prevUnit != null) unitVersion = prevUnit.Version;
				}

				string dest = string.Format("{0}.zip,{1}", unit.Name, unit.Version);
				dest = Path.Combine(sourceFolder, dest);
				// Only when the archive for the incoming version exists is it copied forward, e.g.
				// incoming version 2 with version 4 in the newest package copies {unit}.zip,2 to
				// {unit}.zip,5 and sets the unit to version 5; otherwise the unit keeps its
				// version.
				if(File.Exists(dest))
				{
					unit.Version = unitVersion + 1 ;
					string newDest = string.Format("{0}.zip,{1}", unit.Name, unit.Version);
					newDest = Path.Combine(sourceFolder, newDest);
					unit.Uploaded = true;

					File.Copy(dest, newDest, true);					
				}
					
				// The edited unit replaces any same-named unit in the version the caller based its
				// change on, and that edited version is then added as the newest version.
				int verIndex = package.Version-1;

				ContentPackage pack = packages[verIndex];	
				pack.Remove(unit.Name);
				pack.Add(unit);
			
				packages.Load(packageDataFile);
				// As in AddPackage, the value returned by Add plus one becomes the new version.
				int newVer = packages.Add(pack);
				pack.Version = ++newVer;
				pack.Uploaded = true;

				packages.Save(packageDataFile);
				mutexSecurity.Done();

			}
			catch(Exception exc)
			{
				mutexSecurity.Done();
				throw exc;
			}
		}
		
		/// <summary>
		/// Swaps one unit inside an existing version in place, without creating a new package
		/// version or touching any archive.
		/// </summary>
		public void UpdatePackageUnitIntern(ContentPackage package, ContentUnit unit)
		{
			string destFolder = Path.Combine(RepositoryRoot, package.CustomerID.ToString());
			destFolder = Path.Combine(destFolder, package.Name);
			if(!Directory.Exists(destFolder))
				Directory.CreateDirectory(destFolder);

			string packageDataFile = Path.Combine(destFolder, string.Format("{0}.xml", package.Name));
			MutexSecurityNuetral mutexSecurity = new SecUtil.MutexSecurityNuetral(packageDataFile);
			try
			{
				mutexSecurity.WaitOne();
				PackageContainer packages = new PackageContainer();
				packages.Load(packageDataFile);

				int verIndex = package.Version-1;

				ContentPackage pack = packages[verIndex];	
				pack.Remove(unit.Name);
				pack.Add(unit);

				packages.Save(packageDataFile);
				mutexSecurity.Done();

			}
			catch(Exception exc)
			{
				mutexSecurity.Done();
				throw exc;
			}
		}
		
		/// <summary>
		/// Removes every file of the package and its folder tree; a package with no folder is
		/// ignored without taking the lock.
		/// </summary>
		public void DeletePackage(ContentPackage package)
		{
			string destFolder = Path.Combine(RepositoryRoot, package.CustomerID.ToString());
			destFolder = Path.Combine(destFolder, package.Name);
			if (!Directory.Exists(destFolder)) return;
			
			string packageDataFile = Path.Combine(destFolder, string.Format("{0}.xml", package.Name));

			MutexSecurityNuetral mutexSecurity = new SecUtil.MutexSecurityNuetral(packageDataFile);
			try
			{
				mutexSecurity.WaitOne();
				// Top-level files go through FileDelete so read-only ones are made writable first;
				// DeleteDirectory then handles the subfolders.
				string[] destFiles = Directory.GetFiles(destFolder);
				foreach(string dest in destFiles)
					FileDelete(dest);
				DeleteDirectory(destFolder);
				mutexSecurity.Done();
			}
			catch(Exception exc)
			{
				mutexSecurity.Done();
				throw exc;
			}
		}

		/// <summary>
		/// Returns the first name of the form '{dirName}, d, {n}', counting n from 0, for which no
		/// directory exists; e.g. with 'x, d, 0' present it returns 'x, d, 1'.
		/// </summary>
		private string GetUniqueName(string dirName)
		{
			int cnt = 0;
			string curName = string.Empty;
			do
			{
				curName = string.Format("{0}, d, {1}", dirName, cnt++);
			}while(Directory.Exists(curName));
			

			return curName;
		}

		/// <summary>
		/// Returns one stored version, or the newest when version is -1, or null when the data file
		/// gives no versions.
		/// </summary>
		public ContentPackage GetPackage(int customerId, string packageName, int version)
		{
			PackageContainer packages = new PackageContainer();
			string packageDataFile = Path.Combine(RepositoryRoot, customerId.ToString());
			// Both name-derived steps pass through InsideFolder, so a package name that resolves
			// outside the customer folder throws before any file is read.
			packageDataFile = InsideFolder(packageDataFile, Path.Combine(packageDataFile, packageName));
			packageDataFile = InsideFolder(packageDataFile, Path.Combine(packageDataFile, string.Format("{0}.xml", packageName)));
			
			MutexSecurityNuetral mutexSecurity = new SecUtil.MutexSecurityNuetral(packageDataFile);
			try
			{
				mutexSecurity.WaitOne();
				packages.Load(packageDataFile);
				// The lock is released right after loading; choosing the entry works only on the
				// in-memory container.
				mutexSecurity.Done();
				
				if (packages.Count == 0)
					return null;

				// --version turns the one-based version into its index, e.g. version 3 reads
				// packages[2].
				ContentPackage package = 
					(version == -1) ? packages[packages.Count-1] : packages[--version];

				return package;
			}
			catch(Exception exc)
			{
				mutexSecurity.Done();
				throw exc;
			}
		}
		
		/// <summary>
		/// Returns the whole version list of a package, loaded under the same lock and path checks
		/// as GetPackage.
		/// </summary>
		public PackageContainer GetPackageContainer(int customerId, string packageName)
		{
			PackageContainer packages = new PackageContainer();
			string packageDataFile = Path.Combine(RepositoryRoot, customerId.ToString());
			packageDataFile = InsideFolder(packageDataFile, Path.Combine(packageDataFile, packageName));
			packageDataFile = InsideFolder(packageDataFile, Path.Combine(packageDataFile, string.Format("{0}.xml", packageName)));
			
			MutexSecurityNuetral mutexSecurity = new SecUtil.MutexSecurityNuetral(packageDataFile);
			try
			{
				mutexSecurity.WaitOne();
				packages.Load(packageDataFile);
				mutexSecurity.Done();
			}
			catch(Exception exc)
			{
				mutexSecurity.Done();
				throw exc;
			}

			return packages;
		}

		/// <summary>
		/// Any positive PackageVersion selects that version, while zero or a negative value selects
		/// the newest. When no package exists Result stays true and PackageXML stays null;
		/// exceptions become Result false with their message.
		/// </summary>
		public GetPackageResult GetPackage(GetPackageQuery query)
		{
			GetPackageResult result = new GetPackageResult();
			result.Result = true;
			try
			{
				ContentPackage package = 
					(query.PackageVersion > 0)
							? GetPackage(query.CustomerID, query.PackageName, query.PackageVersion) 
							: GetLastPackage(query.CustomerID, query.PackageName);

				if (package != null)
				{
					result.PackageXML = package.SaveToXml();
				}
			}
			catch(Exception exc)
			{
				result.Result = false;
				result.Message = exc.Message;
			}
			
			return result;
		}
		
		public ContentPackage GetLastPackage(int customerId, string packageName)
		{
			return GetPackage(customerId, packageName, -1);
		}
			
		/// <summary>
		/// Applies a unit difference: inserted or replaced files are moved from diffolder into
		/// unitfolder, deleted files are removed from unitfolder, and other operations are ignored.
		/// </summary>
		public void MergeDifference(UnitDifference diff, string diffolder, string unitfolder)
		{
			foreach(UnitDifferenceEntry entry in diff)
			{
				switch(entry.FileOperation)
				{
					case UnitDifferenceEntry.Operation.Insert:						
					case UnitDifferenceEntry.Operation.Replace:
						{
							string fileName = entry.FileName;
                            // A leading backslash is dropped and the remaining backslashes become
                            // the platform separator; names without it keep their separators as
                            // given.
                            if (fileName.StartsWith(@"\"))
                                fileName = entry.FileName.Substring(1).Replace('\\', Path.DirectorySeparatorChar);
							// The source spelling is resolved in diffolder, and the same resolved
							// name is used for the target in unitfolder.
							fileName = StoredFileName(diffolder, fileName);
							
							string src = Path.Combine(diffolder, fileName);
							string dest = Path.Combine(unitfolder, fileName);
							string dir = Path.GetDirectoryName(dest);
							if (!Directory.Exists(dir))
								Directory.CreateDirectory(dir);

							// The existing target is removed first because File.Move does not
							// overwrite an existing file.
							if (File.Exists(dest)) 
								FileDelete(dest);
							
							File.Move(src, dest);
						}
						break;

					case UnitDifferenceEntry.Operation.Delete:
						{
							string fileName = entry.FileName;
                            if (fileName.StartsWith(@"\"))
                                fileName = entry.FileName.Substring(1).Replace('\\', Path.DirectorySeparatorChar);
							// Here the spelling is resolved against unitfolder, where the file to
							// delete lives.
							fileName = StoredFileName(unitfolder, fileName);

							string dest = Path.Combine(unitfolder, fileName);
							FileDelete(dest);

							// Only the file's own folder is removed when it is left with no files
							// and no subfolders; parents are not checked, and for a top-level file
							// that folder is unitfolder itself.
							string dir = Path.GetDirectoryName(dest);
							string[] files = Directory.GetFiles(dir);
							if (files.Length == 0 && Directory.GetDirectories(dir).Length == 0)
								DeleteDirectory(dir);
						}
						break;

					default:
						break;			
				}
			}
		}
		
		/// <summary>
		/// Always fails with a message directing callers to a newer client; the query is ignored.
		/// </summary>
		public PublishPackageResult PublishPackage(PublishPackageQuery query)
		{
			PublishPackageResult result = new PublishPackageResult();
			result.Result = false;
			result.Message = "The method is no more supported. Please use newer version of CMSPack";
			return result;
		}

		/// <summary>
		/// Queues a publish request by writing the package XML to publishing\{guid}_query.xml; the
		/// XML is parsed into a ContentPackage and serialized again before writing.
		/// </summary>
		public PublishPackageAsyncResult PublishPackageAsync(PublishPackageAsyncQuery query)
		{
			PublishPackageAsyncResult result = new PublishPackageAsyncResult();
			result.Result = true;
			try
			{
				ContentPackage package = new ContentPackage();
				package.LoadFromXml(query.PackageXML);

				string destFolder = Path.Combine(RepositoryRoot,"publishing");
				if(!Directory.Exists(destFolder))
					Directory.CreateDirectory(destFolder);

				destFolder = Path.Combine(destFolder, string.Format("{0}_query.xml", query.Guid.ToString()));

				string xml = package.SaveToXml();
				StreamWriter writer = File.CreateText(destFolder);
				writer.Write(xml);
				writer.Close();
			}
			catch(Exception exc)
			{
				result.Result = false;
				result.Message = exc.Message;
				return result;
			}
									
            return result;
		}

		/// <summary>
		/// Reports the state of a publish request from the files named after its guid in the
		/// publishing folder, checked in the order done, processing, query, error; the first hit
		/// wins, and no file gives Unknown.
		/// </summary>
		public CheckPublishingStateResult CheckPublishingState(CheckPublishingStateQuery query)
		{
			CheckPublishingStateResult result = new CheckPublishingStateResult();
			result.Result = true;
			result.State = CheckPublishingStateResult.PublishingState.Unknown;

			// Lock named 'publishing', released at the end only if WaitOne reported that it was
			// obtained.
			MutexSecurityNuetral mutexSecurity = new MutexSecurityNuetral("publishing");
			bool lock_obtained = mutexSecurity.WaitOne();

			try
			{				
				string destFolder = Path.Combine(RepositoryRoot,"publishing");

				string destFile = Path.Combine(destFolder, string.Format("{0}_done.xml", query.Guid.ToString()));
				// A done file is deleted once reported, so a later check for the same guid falls
				// through to the remaining files.
				if (File.Exists(destFile))
				{
					result.State = CheckPublishingStateResult.PublishingState.Done;
					FileDelete(destFile);
				}
							
				if (result.State == CheckPublishingStateResult.PublishingState.Unknown)
				{
					destFile = Path.Combine(destFolder, string.Format("{0}_processing.xml", query.Guid.ToString()));
					if (File.Exists(destFile)) result.State = CheckPublishingStateResult.PublishingState.Processing;
				}

				if (result.State == CheckPublishingStateResult.PublishingState.Unknown)
				{
					// A request still waiting as its query file also counts as Processing.
					destFile = Path.Combine(destFolder, string.Format("{0}_query.xml", query.Guid.ToString()));
					if (File.Exists(destFile)) result.State = CheckPublishingStateResult.PublishingState.Processing;
				}
				
				if (result.State == CheckPublishingStateResult.PublishingState.Unknown)
				{
					destFile = Path.Combine(destFolder, string.Format("{0}_error.txt", query.Guid.ToString()));
					if (File.Exists(destFile))
					{
						// The whole text of the error file is returned in Text.
						StreamReader reader = File.OpenText(destFile);
						result.State = CheckPublishingStateResult.PublishingState.Error;
						result.Text = reader.ReadToEnd();
						reader.Close();
					}
				}
			}
			catch(Exception exc)
			{
				result.Result = false;
				result.Message = exc.Message;
			}

			if (lock_obtained) 
				mutexSecurity.Done();
			
			
			return result;

		}
	
		/// <summary>
		/// Appends one chunk of a package archive to
		/// {customer}\Temp\{guid}\{package}\{package}.zip, creating the file on the first chunk.
		/// Offset and Size select bytes within Buffer, not a file position, so chunks must arrive
		/// in order and a repeated chunk is appended twice.
		/// </summary>
		public UploadPackageResult UploadPackage(UploadPackageQuery query)
		{
			UploadPackageResult result = new UploadPackageResult();
			result.Result = true;
                       
			try
			{
				string destFolder = Path.Combine(RepositoryRoot, query.CustomerID.ToString());
				destFolder = Path.Combine(destFolder, "Temp");
				destFolder = Path.Combine(destFolder, query.Guid.ToString());
				destFolder = InsideFolder(destFolder, Path.Combine(destFolder, query.PackageName));

				if(!Directory.Exists(destFolder))
					Directory.CreateDirectory(destFolder);
				
				destFolder = InsideFolder(destFolder, Path.Combine(destFolder, query.PackageName + ".zip"));
				
				FileStream writer = File.Open(destFolder, FileMode.Append);
				writer.Write(query.Buffer, query.Offset, query.Size);
				writer.Close();                               								
			}
			catch(Exception exc)
			{
				result.Result = false;
				result.Message = exc.Message;
				return result;
			}

			return result;
		}

		/// <summary>
		/// Does the same chunked append as UploadPackage, for a unit, into {unit}.diff when
		/// isDifference is set and into {unit}.zip otherwise, in the same Temp folder.
		/// </summary>
		private RepositoryResult _UploadUnit(UploadUnitQuery query, bool isDifference)
		{
			RepositoryResult result = new RepositoryResult();
			result.Result = true;
                       
			try
			{
				string destFolder = Path.Combine(RepositoryRoot, query.CustomerID.ToString());
				destFolder = Path.Combine(destFolder, "Temp");
				destFolder = Path.Combine(destFolder, query.Guid.ToString());
				destFolder = InsideFolder(destFolder, Path.Combine(destFolder, query.PackageName));
				if(!Directory.Exists(destFolder))
					Directory.CreateDirectory(destFolder);
				if (isDifference)
					destFolder = InsideFolder(destFolder, Path.Combine(destFolder, string.Format("{0}.diff", query.UnitName)));
				else
					destFolder = InsideFolder(destFolder, Path.Combine(destFolder, string.Format("{0}.zip", query.UnitName)));

				FileStream writer = File.Open(destFolder, FileMode.Append);
				writer.Write(query.Buffer, query.Offset, query.Size);
				writer.Close();                               								
			}
			catch(Exception exc)
			{
				result.Result = false;
				result.Message = exc.Message;
				return result;
			}


			return result;
		}

		public RepositoryResult UploadUnit(UploadUnitQuery query)
		{
			return _UploadUnit(query, false);
		}
		
		/// <summary>
		/// Lets the caller choose between a full archive and a difference; UploadUnit always writes
		/// the full archive.
		/// </summary>
		public RepositoryResult UploadUnitEx(UploadUnitQueryEx query)
		{
			return _UploadUnit(query, query.IsDifference);
		}

		/// <summary>
		/// Reads one chunk of the stored unit archive {unit}.zip,{version}. Size is the count
		/// actually read and Buffer is always query.Size long, so a 1000-byte archive read at
		/// Offset 800 with Size 500 gives Size 200 and UnitLength 1000.
		/// </summary>
		public DownloadUnitResult DownloadUnit(DownloadUnitQuery query)
		{
			DownloadUnitResult result = new DownloadUnitResult();
			result.Result = true;
			try
			{
				string destFolder = Path.Combine(RepositoryRoot, query.CustomerID.ToString());		
				destFolder = InsideFolder(destFolder, Path.Combine(destFolder, query.PackageName));
				if(!Directory.Exists(destFolder))
					Directory.CreateDirectory(destFolder);

				destFolder = InsideFolder(destFolder, Path.Combine(destFolder, string.Format("{0}.zip,{1}", query.UnitName, query.UnitVertion)));	

				
				FileStream reader = File.OpenRead(destFolder);
                byte[] bytes = new byte[query.Size];
                reader.Position = query.Offset;
				result.Size = reader.Read(bytes, 0, bytes.Length);
				FileInfo file = new FileInfo(destFolder); 
				
				// An offset past the end gives Size -1, e.g. Offset 1200 on the 1000-byte archive;
				// an offset equal to the length gives 0.
				if (file.Length < query.Offset)
					result.Size = -1;
				
				result.Buffer = bytes;

				result.UnitLength = reader.Length;

				

				reader.Close();

			}
			catch(Exception exc)
			{
				result.Result = false;
				result.Message = exc.Message;
				return result;
			}
			
			return result;
		}
		
		/// <summary>
		/// Serves a chunk of the difference between two unit versions, building the file
		/// {unit}.diff,{from}-{to} on the first request and reusing it afterwards.
		/// </summary>
		public DownloadUnitResult DownloadUnitDifference(DownloadUnitQueryEx query) 
		{
			DownloadUnitResult result = new DownloadUnitResult();
			result.Result = true;
			try
			{
				
				string destFolder = Path.Combine(RepositoryRoot, query.CustomerID.ToString());		
				destFolder = InsideFolder(destFolder, Path.Combine(destFolder, query.PackageName));
				if(!Directory.Exists(destFolder))
					Directory.CreateDirectory(destFolder);

				string oldUnitPath = InsideFolder(destFolder, Path.Combine(destFolder, string.Format("{0}.zip,{1}", query.UnitName, query.UnitVertion)));	
				string newUnitPath = InsideFolder(destFolder, Path.Combine(destFolder, string.Format("{0}.zip,{1}", query.UnitName, query.VersionDifference)));	
				string dfnam = InsideFolder(destFolder, Path.Combine(destFolder, string.Format("{0}.diff,{1}-{2}", query.UnitName, query.UnitVertion, query.VersionDifference)));
				
				// A named system mutex for each customer and package keeps two requests from
				// building differences of that package at the same time.
				string mname = query.CustomerID.ToString() + "/" + query.PackageName; 
				System.Threading.Mutex mutex = new System.Threading.Mutex(false, mname);
				try
				{
					mutex.WaitOne();
					
					if (!File.Exists(dfnam)) BuildDifference(dfnam, oldUnitPath, newUnitPath, query);
					
					mutex.ReleaseMutex();
					mutex.Close();
				}
				catch(Exception exc)
				{
					mutex.ReleaseMutex();
					mutex.Close();
					throw exc;
				}

				// The chunk read matches DownloadUnit, except that a read past the end returns
				// Size 0 rather than -1.
				FileStream reader = File.OpenRead(dfnam);
				byte[] bytes = new byte[query.Size];
                reader.Position = query.Offset;
				result.Size = reader.Read(bytes, 0, bytes.Length);
				result.Buffer = bytes;

				result.UnitLength = reader.Length;

				reader.Close();

			}
			catch(Exception exc)
			{
				result.Result = false;
				result.Message = exc.Message;
				return result;
			}
			
			return result;
		}


		/// <summary>
		/// Lists the files of a unit archive, searching from query.UnitVersion down to 1 for the
		/// first existing {unit}.zip,{n}; e.g. asking for 5 when only version 3 exists returns the
		/// listing of version 3 with UnitVersion 3.
		/// </summary>
		public UnitFileResult GetUnitFiles(UnitFileQuery query)
		{
			UnitFileResult result = new UnitFileResult();
			result.Result = true;
			try
			{
				string destFolder = Path.Combine(RepositoryRoot, query.CustomerID.ToString());		
				destFolder = InsideFolder(destFolder, Path.Combine(destFolder, query.PackageName));
				if(!Directory.Exists(destFolder))
					Directory.CreateDirectory(destFolder);

				
				// When no version exists, or UnitVersion is 0 or less, Result stays true with no
				// listing and UnitVersion 0.
				for (int indx=query.UnitVersion; indx > 0; indx--)
				{
					string destPath = InsideFolder(destFolder, Path.Combine(destFolder, string.Format("{0}.zip,{1}", query.UnitName, indx)));	
					if (File.Exists(destPath))
					{
						// Zip64 is chosen automatically and names are read as Unicode; the archive
						// is closed even if the listing fails.
						ZipForge arc = new ZipForge();
						arc.FileName = destPath;
                        arc.Zip64Mode = Zip64Mode.Auto;
                        arc.UnicodeFilenames = true;

						using (arc)
						{
							arc.OpenArchive(FileMode.Open);
							try
							{
								UnitFiles unitFiles = new UnitFiles(arc);
								
								result.UnitFilesXML = unitFiles.SaveToXml();
								result.UnitVersion = indx;
							}
							finally
							{
								arc.CloseArchive();
							}
						}

						return result;

					}
				}

			}
			catch(Exception exc)
			{
				result.Result = false;
				result.Message = exc.Message;
				return result;
			}
			
			return result;
		}		

		/// <summary>
		/// Uses the same version assignment as AddPackage, but takes no lock on the data file and
		/// marks the new version uploaded.
		/// </summary>
		public int AddUploadePackage(ContentPackage package)
		{
			string destFolder = Path.Combine(RepositoryRoot, package.CustomerID.ToString());
			destFolder = Path.Combine(destFolder, package.Name);
			if(!Directory.Exists(destFolder))
				Directory.CreateDirectory(destFolder);
			
			string packageDataFile = Path.Combine(destFolder, string.Format("{0}.xml", package.Name));

			PackageContainer packages = new PackageContainer();
			packages.Load(packageDataFile);
			int retVersion = packages.Add(package);
			package.Version = ++retVersion;
			package.Uploaded = true;

			packages.Save(packageDataFile);

			return retVersion;
		}
		
		#region private methods
		
		/// <summary>
		/// Empties subfolders depth-first and makes read-only files writable before the recursive
		/// delete, since Directory.Delete fails on read-only files.
		/// </summary>
		static void DeleteDirectory(string path)
		{
			string[] folders = Directory.GetDirectories(path);
			foreach(string folder in folders)
				DeleteDirectory(folder);

			string[] files = Directory.GetFiles(path);
			foreach(string file in files)
			{
				FileAttributes attributes = File.GetAttributes(file);
				if ((attributes & FileAttributes.ReadOnly) != 0)
					File.SetAttributes(file, ~FileAttributes.ReadOnly);
			}
				
			Directory.Delete(path, true);
		}


		// the name of the file under folder as it is spelled there, found folder by folder along its path:
		// difference entries keep their names lower-cased
		static string StoredFileName(string folder, string fileName)
		{
			string stored = string.Empty;
			foreach (string part in fileName.Split(Path.DirectorySeparatorChar))
			{
				// Each part is looked up case-insensitively among the entries of the folder built
				// so far; the first match supplies the stored spelling and a part with no match
				// keeps its given spelling, e.g. 'images\logo.png' becomes 'Images\Logo.PNG' when
				// those exist.
				string dir = Path.Combine(folder, stored), found = null;
				if (Directory.Exists(dir))
					foreach (string entry in Directory.GetFileSystemEntries(dir))
						if (found == null && string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
							found = Path.GetFileName(entry);
				stored = Path.Combine(stored, found ?? part);
			}
			return stored;
		}

		// path, when it lies below folder: package and unit names come from the caller and must not lead out of it
		static string InsideFolder(string folder, string path)
		{
			// The base ends with a separator so that a sibling sharing a prefix is rejected: with
			// folder c:\Repository\5, a name giving c:\Repository\55\a fails, as does ..\6
			// resolving to c:\Repository\6. The comparison ignores case.
			string baseDir = Path.GetFullPath(folder);
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir += Path.DirectorySeparatorChar;
			if (!Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
				throw new Exception("Invalid package or unit name");
			return path;
		}

		/// <summary>
		/// Deletes a file after clearing its read-only flag; a missing file throws from
		/// File.GetAttributes.
		/// </summary>
		void FileDelete(string dest)
		{
			FileAttributes attributes = File.GetAttributes(dest);
			if ((attributes & FileAttributes.ReadOnly) != 0)
				File.SetAttributes(dest, ~FileAttributes.ReadOnly);
				
			File.Delete(dest);
		}
		#endregion

		#region Properties
		
		/// <summary>
		/// Root that every path-building method reads on each call, so setting it redirects all
		/// later operations.
		/// </summary>
		public string RepositoryRoot
		{
			get
			{
				return _Root;
			}
			set
			{
				_Root = value;
			}
		}


		#endregion
    }
}
