/*
 * Moves one content unit between this client and a file service through a FileServiceSoapAdapter.
 * DownloadUnitPart fetches a byte range of the unit, and Upload streams a local file to the
 * service in 64 KB chunks tagged with this instance's Guid. The long loops and archiver callbacks
 * call the shared MonitorUpload.threadControl, so a Stop or Pause on the controller ends or holds
 * the work. Progress and log text go to the optional IProcessView. Helpers list directory files,
 * compare them with a server file list to build a UnitDifference, and check whether a set of files
 * reaches 4 GB.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using ComponentAce.Compression.ZipForge;


using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Adapters;
using evberia.ClientManager.ContentRepository.FileServiceNet;
		
namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Summary description for UploadUnit.
	/// </summary>
	public partial class UploadUnit
	{
		private FileServiceSoapAdapter _Adapter;
		private ContentUnit			   _Unit;
		private int					   _CustomerID;
		private string				   _PackageName;

		private IProcessView _Ctrl;
		private UnitDifference _Diff;
		private Guid _Guid;

		public UploadUnit(FileServiceSoapAdapter adapter, int customerID, string packageName, ContentUnit unit, Guid guid)
		{
			this._Adapter = adapter;
			this._Unit = unit;
			this._CustomerID = customerID;
			this._PackageName = packageName;
			this._Guid = guid;
			_ZipForge = new ComponentAce.Compression.ZipForge.ZipForge();
			_ZipForge.Zip64Mode = ComponentAce.Compression.Archiver.Zip64Mode.Always;
			// Overall archiver progress goes to zf_OnOverallProgress, which also turns a stop
			// signal into a cancelled archive operation.
			_ZipForge.OnOverallProgress += new ComponentAce.Compression.Archiver.ArchiverForgeBase.OnOverallProgressDelegate(zf_OnOverallProgress);
		}

		

		/// <summary>
		/// Builds the query from the stored customer, package and unit name and version, plus the
		/// requested offset and size, and returns the adapter's result unchanged; it does no stop
		/// check or progress reporting.
		/// </summary>
		public DownloadUnitResult DownloadUnitPart(long offset, int size)
		{

			DownloadUnitQuery downloadQuery = new DownloadUnitQuery();
			downloadQuery.CustomerID = _CustomerID;
			downloadQuery.PackageName = _PackageName;
			downloadQuery.UnitName = _Unit.Name;
			downloadQuery.UnitVertion = _Unit.Version;
			downloadQuery.Offset = offset;
			downloadQuery.Size = size;

			return _Adapter.DownloadUnit(downloadQuery);
		}
		

		/// <summary>
		/// Reads contentUnit.ClientPath rather than the unit held in _Unit, while customer and
		/// package come from the constructor. An empty file throws before any request is sent.
		/// </summary>
		public void Upload(ContentUnit contentUnit)
		{
			using(FileStream fs = System.IO.File.OpenRead(contentUnit.ClientPath)) 
			{
				if(fs.Length == 0)
				{
					throw new Exception("Package is corrupted");
				}
				int bufferSize = 65536;
				byte[] buffer = new byte[bufferSize];
				long progressPos = 0;
				// The maximum is the count of full chunks. A 200,000-byte file gives 200000/65536
				// = 3, while the loop reports positions 1 to 4 for its reads and 5 for the final
				// empty read.
				ShowProgress((int)(fs.Length/bufferSize ), progressPos, "");

				while(true)
				{
					// Checked before each read: a Stop makes CheckState throw StopThreadException
					// out of Upload, and a Pause blocks here between chunks.
					MonitorUpload.threadControl.CheckState();

					// bufferSize is reused as the byte count of this read; the last chunk is
					// usually shorter than the buffer, and 0 means end of file.
					bufferSize = fs.Read(buffer, 0, buffer.Length);

					ShowProgress(0, ++progressPos, null);
					if (bufferSize <= 0)
					{
						break;
					}

					UploadUnitQueryEx uploadUnitQueryEx = new UploadUnitQueryEx();
					uploadUnitQueryEx.Guid = _Guid;
					uploadUnitQueryEx.CustomerID = this._CustomerID;
					uploadUnitQueryEx.PackageName = this._PackageName;
					uploadUnitQueryEx.Buffer = buffer;
					uploadUnitQueryEx.Offset = 0;
					// The whole reused buffer is attached with Offset 0, and only the first Size
					// bytes hold data from this read.
					uploadUnitQueryEx.Size = bufferSize;
					uploadUnitQueryEx.UnitName = contentUnit.Name;
					uploadUnitQueryEx.IsDifference = (this._Diff != null)?true:false;

					RepositoryResult res = _Adapter.UploadUnitEx(uploadUnitQueryEx);
					// A null result or a false Result both end the upload with an exception, and
					// the server's Message becomes the exception text.
					if(res != null)
					{
						if(!res.Result)
						{
							throw new Exception(res.Message);
						}
					}
					else
					{
						throw new Exception("Undefined result returned from server");
					}
						
				}
				fs.Close();
			}
		}
		

		/// <summary>
		/// Progress and log calls are dropped when no ProgressView is set, so the transfer code
		/// also runs without a view.
		/// </summary>
		private void ShowProgress(int max, double newValue, string message)
		{
			if(_Ctrl != null)
			{
				_Ctrl.UpdateProgressBar(max, newValue, message);
			}
		}

		private void LogEvent(string message)
		{
			if(_Ctrl != null)
			{
				_Ctrl.LogEvent(message);
			}
		}

		/// <summary>
		/// Appends the source to destFile one 64 KB block at a time, reopening the destination for
		/// each block. Any existing content of destFile stays in front, and an empty source throws.
		/// </summary>
		private void CopyFile(string sourceFile, string destFile)
		{
			using(FileStream fs = System.IO.File.OpenRead(sourceFile)) 
			{
				if(fs.Length == 0)
				{
					throw new Exception("Package is corrupted");
				}
				int bufferSize = 65536;
				byte[] buffer = new byte[bufferSize];
				int progressPos = 0;
				ShowProgress((int)(fs.Length/bufferSize ), progressPos, "");

				while(true)
				{
					bufferSize = fs.Read(buffer, 0, buffer.Length);

					ShowProgress(0, ++progressPos, null);
					if (bufferSize <= 0)
					{
						break;
					}

					using(FileStream writeFs = System.IO.File.Open(destFile, FileMode.Append)) 
					{
						writeFs.Write(buffer, 0, bufferSize); 
						writeFs.Close();
					}
				}
				fs.Close();
			}
		}

		/// <summary>
		/// Turns a stop into the archiver's cancel flag and reports progress only when it is above
		/// zero.
		/// </summary>
		private void zf_OnFileProgress(object sender, string fileName, double progress, TimeSpan timeElapsed, 
			TimeSpan timeLeft, ComponentAce.Compression.Archiver.ProcessOperation operation, 
			ComponentAce.Compression.Archiver.ProgressPhase progressPhase, ref bool cancel)
		{
			try
			{
				MonitorUpload.threadControl.CheckState();
			}
			catch
			{
				cancel = true;
			}

			if(progress > 0)
			{
				ShowProgress(100, progress, null);
			}
			
		}

		/// <summary>
		/// Same stop-to-cancel handling as zf_OnFileProgress, except that zero progress is also
		/// reported.
		/// </summary>
		private void _ZipForge_OnFileProgress(object sender, string fileName, double progress, TimeSpan timeElapsed, 
			TimeSpan timeLeft, ComponentAce.Compression.Archiver.ProcessOperation operation, 
			ComponentAce.Compression.Archiver.ProgressPhase progressPhase, ref bool cancel)
		{
			try
			{
				MonitorUpload.threadControl.CheckState();
			}
			catch
			{
				cancel = true;
			}
			ShowProgress(100, progress, null);
		}

		/// <summary>
		/// Catching the StopThreadException here keeps it from escaping into the archiver's
		/// callback and sets cancel instead; a pause still blocks inside CheckState.
		/// </summary>
		private void zf_OnOverallProgress(object sender, double progress, TimeSpan timeElapsed, TimeSpan timeLeft, ComponentAce.Compression.Archiver.ProcessOperation operation, ComponentAce.Compression.Archiver.ProgressPhase progressPhase, ref bool cancel)
		{
			try
			{
				MonitorUpload.threadControl.CheckState();
			}
			catch
			{
				cancel = true;
			}
			ShowProgress(100, progress, null);
		}

		
		
		public IProcessView ProgressView
		{
			get
			{
				return _Ctrl;
			}
			set
			{
				_Ctrl = value;
			}
		}

		/// <summary>
		/// Builds the per-upload scratch path InternetCache\&lt;Guid&gt;\&lt;PackageName&gt;, so
		/// uploads of the same package with different Guids get separate folders; the folder is not
		/// created here.
		/// </summary>
		public string TempPath
		{
			get
			{
				string res = Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache);
				res = Path.Combine(res, _Guid.ToString());
				res = Path.Combine(res, _PackageName);
				return res;
			}
		}


		/// <summary>
		/// Recursively adds every file path under dir, parent files before subfolders; a missing
		/// dir adds nothing.
		/// </summary>
		private void GetSubDirectoryFiles(string dir, ArrayList files)
		{
			if(!Directory.Exists(dir))
			{
				return;
			}

			files.AddRange(Directory.GetFiles(dir));

			string[] list = Directory.GetDirectories(dir);

			foreach(string d in list)
			{
				GetSubDirectoryFiles(d, files);
			}
		}


		/// <summary>
		/// Like GetSubDirectoryFiles, but for Update content it skips direct subfolders whose path
		/// ends with "temp" in any case. Deeper folders with such names are still walked.
		/// </summary>
		private void GetDirectoryFiles(string dir, ArrayList files, ContentType type)
		{
			if(!Directory.Exists(dir))
			{
				return;
			}

			

			files.AddRange(Directory.GetFiles(dir));

			string[] list = Directory.GetDirectories(dir);

			foreach(string d in list)
			{
				if(type == ContentType.Update && d.ToLower().EndsWith("temp"))
				{
					continue;
				}
				GetSubDirectoryFiles(d, files);
			}
		}

		

		/// <summary>
		/// Returns null when the server list is null. Otherwise it lowercases each local path and
		/// makes it relative to _Unit.ClientPath. Files missing from unitFiles become Insert, and
		/// files with a different size or time become Replace. Unchanged files are blanked to
		/// string.Empty in files so callers can skip them, and server entries with no local match
		/// become Delete.
		/// </summary>
		private UnitDifference GetDifference(UnitFiles unitFiles, ArrayList files)
		{
			if(unitFiles != null)
			{
				UnitDifference	diff = new UnitDifference(this._Unit.Name, this._Unit.Version);
				HybridDictionary hashtable = new HybridDictionary();

				for(int k = 0; k < files.Count; ++k)
				{
					string filePath = (string)files[k];
					filePath = filePath.ToLower();
					string fileName = filePath;

					int pos = filePath.IndexOf(_Unit.ClientPath.ToLower());
					if(pos != -1 && _Unit.ClientPath.Length < filePath.Length)
					{
						fileName = filePath.Substring(_Unit.ClientPath.ToLower().Length);
					}

					// HybridDictionary.Add throws on a duplicate key, so two paths that differ
					// only in case stop the comparison.
					hashtable.Add(fileName, filePath);

					if(unitFiles.Contains(fileName))
					{
						UnitFileEntry unitEntry = unitFiles.GetAt(fileName);

						FileInfo fileInfo = new FileInfo(filePath);
						if(!this.CompareFileTimes(fileInfo.LastWriteTime, unitEntry.FileTime)
							|| fileInfo.Length != unitEntry.FileSize)
						{
							diff.Add(new UnitDifferenceEntry(fileName, UnitDifferenceEntry.Operation.Replace));
						}
						else
						{
							files[k] = string.Empty;
						}
					}
					else
					{
						diff.Add(new UnitDifferenceEntry(fileName, UnitDifferenceEntry.Operation.Insert));
					}
				}

				foreach(UnitFileEntry fileEntry in unitFiles)
				{
					if(!hashtable.Contains(fileEntry.EntryName))
					{
						diff.Add(new UnitDifferenceEntry(fileEntry.EntryName, UnitDifferenceEntry.Operation.Delete));
					}
				}

				return diff;
			}
			return null;
		}


		/// <summary>
		/// Drops milliseconds, then accepts an exact match or, when the local second is odd, an
		/// archive stamp one second either side, which tolerates times stored at 2-second
		/// resolution. Example: local 10:00:05 matches 10:00:04 or 10:00:06, while local 10:00:04
		/// needs exactly 10:00:04.
		/// </summary>
		private bool CompareFileTimes(DateTime file, DateTime archive)
		{
			DateTime f = new DateTime(file.Year, file.Month, file.Day, file.Hour,
				file.Minute, file.Second, 0);
			DateTime a = new DateTime(archive.Year, archive.Month, archive.Day, archive.Hour,
				archive.Minute, archive.Second, 0);

			if((f.Second%2) != 0)
			{
				DateTime right = f - new TimeSpan(0, 0, 0, 1, 0);
				DateTime left = f + new TimeSpan(0, 0, 0, 1, 0);

				return right == a || left == a;
			}
			
			return f == a;
		}


		/// <summary>
		/// Sums the sizes of paths that exist, so blanked and missing entries add nothing, and
		/// returns true as soon as the total reaches 4,000,000,000 bytes, which is below 4 GiB
		/// (4,294,967,296). Any exception is rethrown wrapped.
		/// </summary>
		public static bool IsFilesCapacityOver4Gb(ArrayList files)
		{
			double allFilesCapacity = 0;
			try
			{
				foreach(string item in files)
				{
					FileInfo fileInfo;
					if(File.Exists(item))
					{
						fileInfo = new FileInfo(item);
						allFilesCapacity += fileInfo.Length;
					}

					if(allFilesCapacity >= 4000000000)
					{
						return true;
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("Get files size exception: ", ex);
			}

			return false;
		}
	}
}
