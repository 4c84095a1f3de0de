namespace evberia.ClientManager.ClientEngineNet
{
	using System;
	using System.IO;
	using System.Net;
	using System.Threading;
	using evberia.ClientManager.ContentRepository;
	using evberia.ClientManager.ContentRepository.Adapters;
	using evberia.ClientManager.ContentRepository.Tasks;
	using evberia.ClientManager.ContentRepository.FileServiceNet;
	using iTechSoftware.ITLogLib2;

	/// <summary>
	/// Downloads one unit of a package into the download folder ({Name}.zip,{Version}), in parts,
	/// either whole or as the difference to an older version already there.
	/// </summary>
	public class UnitDownloader
	{
		public delegate void UnitPartDownloadedEventHandler(object sender, UnitPartDownloadedEventArgs args);

		public event UnitPartDownloadedEventHandler UnitPartDownloaded;

		private const int PartSize = 64 * 1024;

		private FileServiceSoapAdapter adapter;
		private WaitHandle stopHandle;
		private string terminalID;
		private int customerID;
		private string packageName;
		private int packageVersion;
		private ClientUnit unit;

		public UnitDownloader(FileServiceSoapAdapter adapter, WaitHandle stopHandle, string terminalID, int customerID, string packageName, int packageVersion, ClientUnit unit)
		{
			this.adapter = adapter;
			this.stopHandle = stopHandle;
			this.terminalID = terminalID;
			this.customerID = customerID;
			this.packageName = packageName;
			this.packageVersion = packageVersion;
			this.unit = unit;
		}

		/// <summary>
		/// The highest version below the unit's own whose archive is in the download folder, or 0.
		/// </summary>
		public int GetLastDownloadedVersion(string downloadPath, ClientUnit unit)
		{
			int last = 0;
			foreach (string file in Directory.GetFiles(downloadPath, unit.Name + ".zip,*"))
			{
				int version;
				string suffix = Path.GetFileName(file).Substring(unit.Name.Length + 5);
				if (int.TryParse(suffix, out version) && version < unit.Version && version > last)
					last = version;
			}
			return last;
		}

		/// <summary>
		/// Bytes of the unit's archive already in the download folder.
		/// </summary>
		public long GetDownloadedSize(string downloadPath, ClientUnit unit)
		{
			string file = Globals.MakePath(downloadPath, unit);
			return File.Exists(file) ? new FileInfo(file).Length : 0;
		}

		public DownloadUnitResult DownloadUnitPart(long offset, int size)
		{
			DownloadUnitQuery query = new DownloadUnitQuery();
			FillQuery(query, offset, size);
			query.UnitVertion = unit.Version;
			return adapter.DownloadUnit(query);
		}

		/// <summary>
		/// A part of the difference from lastVersion to the unit's version; Buffer is null when the server has none.
		/// </summary>
		public DownloadUnitResult DownloadUnitDifferencePart(long offset, int size, int lastVersion)
		{
			DownloadUnitQueryEx query = new DownloadUnitQueryEx();
			FillQuery(query, offset, size);
			query.UnitVertion = lastVersion;
			query.VersionDifference = unit.Version;
			return adapter.DownloadUnitDifference(query);
		}

		/// <summary>
		/// Downloads the unit's archive, going on from what is already there; false when stopped.
		/// </summary>
		public bool Download(string downloadPath, ClientUnit unit)
		{
			string file = Globals.MakePath(downloadPath, unit);
			using (FileStream stream = new FileStream(file, FileMode.Append, FileAccess.Write))
			{
				return DownloadParts(stream, delegate(long offset) { return DownloadUnitPart(offset, PartSize); });
			}
		}

		/// <summary>
		/// Downloads the difference from version last ({Name}.diff,{last}-{Version}); false when stopped.
		/// </summary>
		public bool DownloadDifference(string downloadPath, ClientUnit unit, int last)
		{
			using (FileStream stream = new FileStream(GetDifferencePath(downloadPath, unit, last), FileMode.Create, FileAccess.Write))
			{
				return DownloadParts(stream, delegate(long offset) { return DownloadUnitDifferencePart(offset, PartSize, last); });
			}
		}

		/// <summary>
		/// Unpacks the downloaded archive into the unit's temp folder.
		/// </summary>
		public bool UnpackFiles(string downloadPath, string tempPath, ClientUnit unit)
		{
			try
			{
				ClientUnit.UnpackFiles(Globals.MakePath(downloadPath, unit), Globals.MakePath(tempPath, unit));
				return true;
			}
			catch (Exception e)
			{
				ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "Unpack unit " + Globals.GetName(unit) + " failed: " + e.Message);
				ITLogLib.QuickLog("ClientEngineNet", "Download", "Unpack unit failed: " + e.ToString(), ITLogLevel.Error);
				return false;
			}
		}

		/// <summary>
		/// Applies the downloaded difference to the archive of version last, unpacked in the unit's temp
		/// folder, and packs the result as the unit's archive in the download folder.
		/// </summary>
		public bool MergeDifference(string downloadPath, string tempPath, ClientUnit unit, int last)
		{
			string differenceFile = GetDifferencePath(downloadPath, unit, last);
			string differenceDir = Path.Combine(tempPath, Path.GetFileName(differenceFile));
			string unitDir = Globals.MakePath(tempPath, unit);
			try
			{
				ClientUnit.UnpackFiles(Path.Combine(downloadPath, string.Format("{0}.zip,{1}", unit.Name, last)), unitDir);
				ClientUnit.UnpackFiles(differenceFile, differenceDir);

				UnitDifference difference = new UnitDifference();
				difference.Load(differenceDir);
				new RepositoryController().MergeDifference(difference, differenceDir, unitDir);

				evberia.ClientManager.ContentRepository.Utils.Packer.Packer.PackFiles(Globals.MakePath(downloadPath, unit), unitDir);
				ClientUnit.DeleteDirectory(differenceDir);
				File.Delete(differenceFile);
				return true;
			}
			catch (Exception e)
			{
				ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "Merge difference of unit " + Globals.GetName(unit) + " failed: " + e.Message);
				ITLogLib.QuickLog("ClientEngineNet", "Download", "Merge difference failed: " + e.ToString(), ITLogLevel.Error);
				return false;
			}
		}

		private delegate DownloadUnitResult PartRequest(long offset);

		// writes the parts from the stream's length on until the server sends no more; false when stopped
		private bool DownloadParts(FileStream stream, PartRequest request)
		{
			try
			{
				while (!stopHandle.WaitOne(0, false))
				{
					DownloadUnitResult result = request(stream.Length);
					if (result == null || !result.Result)
						throw new Exception(result == null ? "No result from server" : result.Message);
					if (result.Size <= 0)
						return true;

					stream.Write(result.Buffer, 0, result.Size);
					if (UnitPartDownloaded != null)
						UnitPartDownloaded(this, new UnitPartDownloadedEventArgs(result.Size));
				}
			}
			catch (WebException e)
			{
				if (e.Status != WebExceptionStatus.Timeout)
					throw;
			}
			return false;
		}

		private void FillQuery(DownloadUnitQuery query, long offset, int size)
		{
			query.CustomerID = customerID;
			query.TerminalID = terminalID;
			query.PackageName = packageName;
			query.PackageVersion = packageVersion;
			query.UnitName = unit.Name;
			query.Offset = offset;
			query.Size = size;
		}

		private static string GetDifferencePath(string downloadPath, ClientUnit unit, int last)
		{
			return Path.Combine(downloadPath, string.Format("{0}.diff,{1}-{2}", unit.Name, last, unit.Version));
		}
	}
}
