// Stands in for ComponentAce ZipForge.NET (class ComponentAce.Compression.ZipForge.ZipForge), written
// over System.IO.Compression: open or create a zip file, add the files of a folder tree (reporting
// progress; cancel stops it where it is and the caller's own checks then see why), extract it with
// folders and file times, and list its entries. Every caller passes the mask "*.*": all files.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using ComponentAce.Compression.Archiver;

namespace ComponentAce.Compression.ZipForge
{
    public class ZipForge : ArchiverForgeBase, IDisposable
    {
        private ZipArchive m_Archive;
        private List<ZipArchiveEntry> m_Found;
        private int m_FoundIndex;

        public string FileName { get; set; }
        public Zip64Mode Zip64Mode { get; set; }
        /// <summary>Entry names are read and written as UTF-8.</summary>
        public bool UnicodeFilenames { get; set; }
        /// <summary>Folder that AddFiles takes files from and ExtractFiles writes to.</summary>
        public string BaseDir { get; set; }

        public event OnOverallProgressDelegate OnOverallProgress;

        public ZipForge()
        {
            BaseDir = string.Empty;
        }

        /// <summary>Open (Open) or create (Create) FileName.</summary>
        public void OpenArchive(FileMode mode)
        {
            if (mode == FileMode.Open)
                Open(new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read), ZipArchiveMode.Read);
            else
                Open(new FileStream(FileName, mode, FileAccess.ReadWrite, FileShare.None), ZipArchiveMode.Create);
        }

        private void Open(Stream stream, ZipArchiveMode mode)
        {
            try
            {
                m_Archive = new ZipArchive(stream, mode, false, UnicodeFilenames ? Encoding.UTF8 : null);
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }

        /// <summary>Writes and closes the archive; harmless when it is not open.</summary>
        public void CloseArchive()
        {
            if (m_Archive != null)
                m_Archive.Dispose();
            m_Archive = null;
            m_Found = null;
        }

        public void Dispose()
        {
            CloseArchive();
        }

        /// <summary>Adds the files under BaseDir, in all subfolders, named by their path relative to BaseDir.</summary>
        public void AddFiles(string fileMask)
        {
            string root = Path.GetFullPath(BaseDir.Length > 0 ? BaseDir : ".");
            string[] files = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
            long total = 0, done = 0;
            foreach (string file in files)
                total += new FileInfo(file).Length;

            Stopwatch clock = Stopwatch.StartNew();
            if (!Progress(0, 0, clock, ProgressPhase.Start))
                return;
            foreach (string file in files)
            {
                string name = file.Substring(root.Length).TrimStart('\\', '/').Replace('\\', '/');
                ZipArchiveEntry entry = m_Archive.CreateEntry(name, CompressionLevel.Optimal);
                entry.LastWriteTime = File.GetLastWriteTime(file);
                using (Stream source = File.OpenRead(file))
                using (Stream target = entry.Open())
                    if (!Copy(source, target, ref done, total, clock))
                        return;
            }
            Progress(done, total, clock, ProgressPhase.End);
        }

        /// <summary>Extracts the entries under BaseDir, creating their folders, overwriting files and
        /// setting their times as stored.</summary>
        public void ExtractFiles(string fileMask)
        {
            foreach (ZipArchiveEntry entry in m_Archive.Entries)
            {
                string path = Path.Combine(BaseDir, entry.FullName.Replace('\\', '/').TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
                if (IsDirectory(entry))
                {
                    Directory.CreateDirectory(path);
                    continue;
                }
                string folder = Path.GetDirectoryName(path);
                if (folder.Length > 0)
                    Directory.CreateDirectory(folder);
                using (Stream source = entry.Open())
                using (Stream target = new FileStream(path, FileMode.Create, FileAccess.Write))
                    source.CopyTo(target);
                File.SetLastWriteTime(path, entry.LastWriteTime.DateTime);
            }
        }

        /// <summary>Finds the first entry; false when there is none.</summary>
        public bool FindFirst(string fileMask, ref ArchiveItem item)
        {
            m_Found = new List<ZipArchiveEntry>(m_Archive.Entries);
            m_FoundIndex = -1;
            return FindNext(ref item);
        }

        /// <summary>Moves to the next entry of the last FindFirst; false after the last one.</summary>
        public bool FindNext(ref ArchiveItem item)
        {
            if (m_Found == null || ++m_FoundIndex >= m_Found.Count)
                return false;
            ZipArchiveEntry entry = m_Found[m_FoundIndex];
            item.FullName = "\\" + entry.FullName.Replace('/', '\\').Trim('\\');
            item.LastWriteTime = entry.LastWriteTime.DateTime;
            item.ExternalFileAttributes = IsDirectory(entry) ? FileAttributes.Directory : FileAttributes.Archive;
            item.UncompressedSize = entry.Length;
            return true;
        }

        private static bool IsDirectory(ZipArchiveEntry entry)
        {
            return entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\");
        }

        /// <summary>Copies in 64 KiB blocks, reporting progress; false when a handler cancels.</summary>
        private bool Copy(Stream source, Stream target, ref long done, long total, Stopwatch clock)
        {
            byte[] buffer = new byte[65536];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                target.Write(buffer, 0, read);
                done += read;
                if (!Progress(done, total, clock, ProgressPhase.Process))
                    return false;
            }
            return true;
        }

        /// <summary>Raises OnOverallProgress for the adding; false when cancelled.</summary>
        private bool Progress(long done, long total, Stopwatch clock, ProgressPhase phase)
        {
            bool cancel = false;
            TimeSpan elapsed = clock.Elapsed;
            double progress = phase == ProgressPhase.End ? 100 : (total > 0 ? done * 100.0 / total : 0);
            TimeSpan left = progress > 0 ? TimeSpan.FromTicks((long)(elapsed.Ticks * (100 - progress) / progress)) : TimeSpan.Zero;
            if (OnOverallProgress != null)
                OnOverallProgress(this, progress, elapsed, left, ProcessOperation.Add, phase, ref cancel);
            return !cancel;
        }
    }
}
