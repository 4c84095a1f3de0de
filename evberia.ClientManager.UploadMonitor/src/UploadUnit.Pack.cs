using System;
using System.Collections;
using System.IO;

using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.FileServiceNet;

namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Pack step of UploadUnit: packs the unit's folder into the archive that Upload sends.
	/// </summary>
	public partial class UploadUnit
	{
		private ComponentAce.Compression.ZipForge.ZipForge _ZipForge;

		/// <summary>
		/// Packs the folder ClientPath of the unit into TempPath: the whole folder as {unit}.zip,
		/// or, when the server holds a previous version of the unit, {unit}.diff with the new and
		/// changed files and UnitDifference.xml. Returns the unit to hand to Upload.
		/// </summary>
		public ContentUnit Pack()
		{
			string root = _Unit.ClientPath.TrimEnd('\\', '/');
			ArrayList files = new ArrayList();
			GetDirectoryFiles(root, files, _Unit.ContentType);

			UnitFileQuery query = new UnitFileQuery();
			query.CustomerID = _CustomerID;
			query.PackageName = _PackageName;
			query.UnitName = _Unit.Name;
			query.UnitVersion = _Unit.Version;
			UnitFileResult res = _Adapter.GetUnitFiles(query);
			if(res == null)
			{
				throw new Exception("Undefined result returned from server");
			}
			if(!res.Result)
			{
				throw new Exception(res.Message);
			}
			if(!String.IsNullOrEmpty(res.UnitFilesXML))
			{
				UnitFiles unitFiles = new UnitFiles();
				unitFiles.LoadFromXml(res.UnitFilesXML);
				// blanks the files that the server's version already holds unchanged
				_Diff = UnitDifference.GetDifference(root, _Unit.Name, _Unit.Version, unitFiles, files);
			}

			string packDir = Path.Combine(TempPath, _Unit.Name);
			Directory.CreateDirectory(packDir);
			foreach(string file in files)
			{
				if(file.Length == 0)
				{
					continue;
				}
				string dest = Path.Combine(packDir, file.Substring(root.Length).TrimStart('\\', '/'));
				Directory.CreateDirectory(Path.GetDirectoryName(dest));
				File.Copy(file, dest, true);
				File.SetLastWriteTime(dest, File.GetLastWriteTime(file));
			}
			if(_Diff != null)
			{
				_Diff.Save(packDir);
			}

			ContentUnit packed = new ContentUnit();
			packed.Name = _Unit.Name;
			packed.Version = _Unit.Version;
			packed.ContentType = _Unit.ContentType;
			packed.ClientPath = Path.Combine(TempPath, _Unit.Name + (_Diff != null ? ".diff" : ".zip"));

			_ZipForge.FileName = packed.ClientPath;
			_ZipForge.OpenArchive(FileMode.Create);
			try
			{
				_ZipForge.BaseDir = packDir;
				_ZipForge.AddFiles("*.*");
			}
			finally
			{
				_ZipForge.CloseArchive();
			}
			Directory.Delete(packDir, true);
			// a cancel in the progress handler stops AddFiles where it was
			MonitorUpload.threadControl.CheckState();
			return packed;
		}
	}
}
