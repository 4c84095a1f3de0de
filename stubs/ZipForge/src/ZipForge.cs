// Stands in for ComponentAce ZipForge.NET (class ComponentAce.Compression.ZipForge.ZipForge), written
// over System.IO.Compression: open or create a zip file, add the files of a folder tree, extract it
// with folders and file times, list its entries, and report progress (cancel stops the operation
// where it is; the caller's own checks then see why).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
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
        public event OnFileProgressDelegate OnFileProgress;

        public ZipForge()
        {
            BaseDir = string.Empty;
        }

        /// <summary>Open (Open, OpenOrCreate on an existing file) or create (Create, CreateNew) FileName.</summary>
        public void OpenArchive(FileMode mode)
        {
            if (mode == FileMode.Open || (mode == FileMode.OpenOrCreate && File.Exists(FileName)))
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

        /// <summary>Adds the files under BaseDir (plus the mask's folder part) whose names match the
        /// mask, in all subfolders, named by their path relative to BaseDir.</summary>
        public void AddFiles(string fileMask)
        {
            if (m_Archive.Mode == ZipArchiveMode.Read)
            {
                m_Archive.Dispose();
                Open(new FileStream(FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None), ZipArchiveMode.Update);
            }
            string baseDir = Path.GetFullPath(BaseDir.Length > 0 ? BaseDir : ".");
            string dir = Path.Combine(baseDir, Path.GetDirectoryName(fileMask));
            string mask = Path.GetFileName(fileMask);
            string root = dir.StartsWith(baseDir) ? baseDir : dir;

            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                if (Matches(mask, Path.GetFileName(file)))
                    files.Add(file);
            long total = 0, done = 0;
            foreach (string file in files)
                total += new FileInfo(file).Length;

            Stopwatch clock = Stopwatch.StartNew();
            if (!Progress(null, 0, 0, 0, 0, clock, ProcessOperation.Add, ProgressPhase.Start))
                return;
            foreach (string file in files)
            {
                string name = file.Substring(root.Length).TrimStart('\\', '/').Replace('\\', '/');
                if (m_Archive.Mode == ZipArchiveMode.Update && m_Archive.GetEntry(name) != null)
                    m_Archive.GetEntry(name).Delete();
                ZipArchiveEntry entry = m_Archive.CreateEntry(name, CompressionLevel.Optimal);
                entry.LastWriteTime = File.GetLastWriteTime(file);
                using (Stream source = File.OpenRead(file))
                using (Stream target = entry.Open())
                    if (!Copy(source, target, name, ref done, total, clock, ProcessOperation.Add))
                        return;
            }
            Progress(null, 0, 0, done, total, clock, ProcessOperation.Add, ProgressPhase.End);
        }

        /// <summary>Extracts the entries whose names match the mask under BaseDir, creating their
        /// folders, overwriting files and setting their times as stored.</summary>
        public void ExtractFiles(string fileMask)
        {
            List<ZipArchiveEntry> entries = Select(fileMask);
            long total = 0, done = 0;
            foreach (ZipArchiveEntry entry in entries)
                total += entry.Length;

            Stopwatch clock = Stopwatch.StartNew();
            if (!Progress(null, 0, 0, 0, 0, clock, ProcessOperation.Extract, ProgressPhase.Start))
                return;
            foreach (ZipArchiveEntry entry in entries)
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
                    if (!Copy(source, target, entry.FullName, ref done, total, clock, ProcessOperation.Extract))
                        return;
                File.SetLastWriteTime(path, entry.LastWriteTime.DateTime);
            }
            Progress(null, 0, 0, done, total, clock, ProcessOperation.Extract, ProgressPhase.End);
        }

        /// <summary>Finds the first entry matching the mask; false when there is none.</summary>
        public bool FindFirst(string fileMask, ref ArchiveItem item)
        {
            m_Found = Select(fileMask);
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

        private List<ZipArchiveEntry> Select(string fileMask)
        {
            List<ZipArchiveEntry> entries = new List<ZipArchiveEntry>();
            foreach (ZipArchiveEntry entry in m_Archive.Entries)
                if (Matches(fileMask, Path.GetFileName(entry.FullName.Replace('\\', '/').TrimEnd('/'))))
                    entries.Add(entry);
            return entries;
        }

        private static bool IsDirectory(ZipArchiveEntry entry)
        {
            return entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\");
        }

        /// <summary>DOS wildcards: '*' any run, '?' one character; "*.*" matches every name.</summary>
        private static bool Matches(string mask, string name)
        {
            if (mask == "*.*" || mask == "*")
                return true;
            string pattern = "^" + Regex.Escape(mask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>Copies in 64 KiB blocks, reporting progress; false when a handler cancels.</summary>
        private bool Copy(Stream source, Stream target, string name, ref long done, long total, Stopwatch clock, ProcessOperation operation)
        {
            byte[] buffer = new byte[65536];
            long fileDone = 0, fileTotal = source.CanSeek ? source.Length : 0;
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                target.Write(buffer, 0, read);
                fileDone += read;
                done += read;
                if (!Progress(name, fileDone, fileTotal, done, total, clock, operation, ProgressPhase.Process))
                    return false;
            }
            return true;
        }

        /// <summary>Raises OnFileProgress (when a file is named) and OnOverallProgress; false when cancelled.</summary>
        private bool Progress(string name, long fileDone, long fileTotal, long done, long total, Stopwatch clock,
            ProcessOperation operation, ProgressPhase phase)
        {
            bool cancel = false;
            TimeSpan elapsed = clock.Elapsed;
            double progress = phase == ProgressPhase.End ? 100 : (total > 0 ? done * 100.0 / total : 0);
            TimeSpan left = progress > 0 ? TimeSpan.FromTicks((long)(elapsed.Ticks * (100 - progress) / progress)) : TimeSpan.Zero;
            if (name != null && OnFileProgress != null)
            {
                double fileProgress = fileTotal > 0 ? fileDone * 100.0 / fileTotal : 100;
                OnFileProgress(this, name, fileProgress, elapsed, left, operation, phase, ref cancel);
            }
            if (OnOverallProgress != null)
                OnOverallProgress(this, progress, elapsed, left, operation, phase, ref cancel);
            return !cancel;
        }
    }
}
