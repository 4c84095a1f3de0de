/*
 * Static helpers built on the ZipForge archiver. They extract a whole zip into a directory, pack a
 * directory's files into a new zip, collect every file path under a directory tree, and check
 * whether a list of files totals 4e9 bytes or more. Both archive methods open the archive, set
 * BaseDir, run one wildcard operation and close the archive in a finally block, so it is closed
 * even when extraction or packing throws.
 */
using System;
using System.IO;
using System.Collections;

using ComponentAce.Compression.ZipForge;
using ComponentAce.Compression.Archiver;

namespace evberia.ClientManager.ContentRepository.Utils.Packer
{
   public class Packer
   {
      public static void UnpackFiles(string inputFile, string dir)
      {
         using (ZipForge zf = new ZipForge())
         {
            // ZipForge problem with max allowed file length - we've got so with 110 packages.
            // The best solution is use ZIP64 extension - without it zip will became broken even with 4Gb archive.
            zf.Zip64Mode = Zip64Mode.Enabled;
            zf.FileName = inputFile;
            zf.UnicodeFilenames = true;

            // FileMode.Open requires the zip to exist already. BaseDir, set next, is the directory
            // the files are extracted into.
            zf.OpenArchive(FileMode.Open);
            try
            {
               zf.BaseDir  = dir;
               zf.ExtractFiles("*.*");
            }
            finally
            {
               zf.CloseArchive();
            }
         }
      }

      public static void PackFiles(string outputFile, string dir)
      {
         using (ZipForge zf = new ZipForge())
         {
            // Packing uses Auto mode, while extraction forces Enabled.
            zf.Zip64Mode = Zip64Mode.Auto;
            zf.FileName = outputFile;
            zf.UnicodeFilenames = true;

            // FileMode.Create starts a new archive at outputFile.
            zf.OpenArchive(FileMode.Create);
            try
            {
               zf.BaseDir = dir;
               zf.AddFiles("*.*");
            }
            finally
            {
               zf.CloseArchive();
            }
         }
      }

      /// <summary>
      /// Appends to the caller's list instead of returning a new one. The files directly in dir
      /// come first, then each subdirectory is walked recursively, depth first. Paths are added as
      /// Directory.GetFiles returns them, which is under dir.
      /// </summary>
      public static void GetDirectoryFiles(string dir, ArrayList files)
      {
         files.AddRange(Directory.GetFiles(dir));
         string[] directories = Directory.GetDirectories(dir);
         foreach (string directory in directories)
         {
            GetDirectoryFiles(directory, files);
         }
      }

      public static bool IsFilesCapacityOver4Gb(ArrayList files)
      {
         // Sizes are summed in a double. The loop returns true as soon as the total reaches 4e9
         // bytes, which is a little under 4 GiB, so later files are not examined. Paths that do
         // not exist add nothing, and any other error is rethrown wrapped, with the original as
         // the inner exception.
         double allFilesCapacity = 0f;
         try
         {
            foreach (string filePath in files)
            {
               if (File.Exists(filePath))
                  allFilesCapacity += new FileInfo(filePath).Length;

               if (allFilesCapacity >= 4e9)
                  return true;
            }
         }
         catch (Exception ex)
         {
            throw new Exception("Get files size exception: ", ex);
         }

         return false;
      }
   }
}
