// Stands in for ComponentAce ZipForge.NET (namespace ComponentAce.Compression.Archiver): the archive
// item, the progress delegate and the enums that the callers name.
using System;
using System.IO;

namespace ComponentAce.Compression.Archiver
{
    /// <summary>When to write Zip64 records. System.IO.Compression writes them whenever a size needs
    /// them, which serves every mode.</summary>
    public enum Zip64Mode
    {
        Auto,
        Enabled,
        Always
    }

    /// <summary>What a progress event reports on.</summary>
    public enum ProcessOperation
    {
        Add
    }

    /// <summary>Where in the operation a progress event is raised.</summary>
    public enum ProgressPhase
    {
        Start,
        Process,
        End
    }

    /// <summary>Base of the archiver: holds the progress delegate type.</summary>
    public abstract class ArchiverForgeBase
    {
        /// <summary>Progress of the whole operation, 0-100; setting cancel stops it.</summary>
        public delegate void OnOverallProgressDelegate(object sender, double progress, TimeSpan timeElapsed,
            TimeSpan timeLeft, ProcessOperation operation, ProgressPhase progressPhase, ref bool cancel);
    }

    /// <summary>One entry of an archive, filled by FindFirst/FindNext.</summary>
    public class ArchiveItem
    {
        /// <summary>Path in the archive with '\' separators, starting with '\'.</summary>
        public string FullName;
        public DateTime LastWriteTime;
        public FileAttributes ExternalFileAttributes;
        public long UncompressedSize;

        public ArchiveItem()
        {
        }
    }
}
