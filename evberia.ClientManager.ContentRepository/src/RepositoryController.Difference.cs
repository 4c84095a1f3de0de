using System;
using System.Collections;
using System.IO;
using ComponentAce.Compression.Archiver;
using ComponentAce.Compression.ZipForge;

using evberia.ClientManager.ContentRepository.Queries;

namespace evberia.ClientManager.ContentRepository
{
	public partial class RepositoryController
	{
		/// <summary>
		/// Writes to diffFile the difference that turns the unit archive oldZip into newZip:
		/// the new and changed files plus UnitDifference.xml, the list that MergeDifference applies.
		/// </summary>
		private void BuildDifference(string diffFile, string oldZip, string newZip, DownloadUnitQueryEx query)
		{
			string tempRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(tempRoot);
			try
			{
				UnitFiles oldFiles;
				using (ZipForge arc = new ZipForge())
				{
					arc.FileName = oldZip;
					arc.Zip64Mode = Zip64Mode.Auto;
					arc.UnicodeFilenames = true;
					arc.OpenArchive(FileMode.Open);
					try
					{
						oldFiles = new UnitFiles(arc);
					}
					finally
					{
						arc.CloseArchive();
					}
				}
				Utils.Packer.Packer.UnpackFiles(newZip, tempRoot);

				ArrayList files = new ArrayList();
				Utils.Packer.Packer.GetDirectoryFiles(tempRoot, files);
				ArrayList unpacked = (ArrayList)files.Clone();
				UnitDifference diff = UnitDifference.GetDifference(tempRoot, query.UnitName, query.VersionDifference, oldFiles, files);
				// GetDifference blanks the unchanged files: they stay out of the difference
				for (int i = 0; i < files.Count; i++)
					if (((string)files[i]).Length == 0)
						FileDelete((string)unpacked[i]);
				diff.Save(tempRoot);

				Utils.Packer.Packer.PackFiles(diffFile, tempRoot);

			}
			finally
			{
				DeleteDirectory(tempRoot);
			}
		}
	}
}
