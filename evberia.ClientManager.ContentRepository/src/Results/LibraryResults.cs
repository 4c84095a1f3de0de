/*
 * Reply types for repository calls, each adding its payload fields to the Result and Message it
 * inherits from RepositoryResult.
 */
using System;

namespace evberia.ClientManager.ContentRepository.Results {
    public class CheckAvailableContentResult : RepositoryResult
    {
        public int PackageVersion;
        public string PackageName;
        public bool ForceUpdate;
        public DateTime PlayTime;
        public bool RunAfterDownload;
    }

    public class CheckAvailableContentResultEx : RepositoryResult
    {
        public int PackageVersion;
        public string PackageName;
        public bool ForceUpdate;
        public DateTime PlayTime;
        public DateTime DownloadTime;
        public bool RunAfterDownload;
    }

    public class CheckAvailableContentResultEx2 : RepositoryResult
    {
        public int PackageID;
        public int PackageVersion;
        public string PackageName;
        public bool ForceUpdate;
        public DateTime PlayTime;
        public DateTime DownloadTime;
        public bool RunAfterDownload;
    }

    public class CheckPublishingStateResult : RepositoryResult
    {
        public PublishingState State;
        public string Text;

        /// <summary>
        /// Publishing states reported by CheckPublishingState; Unknown also covers a guid with no
        /// files.
        /// </summary>
        public enum PublishingState
        {
            Unknown,
            Processing,
            Done,
            Error
        }
    }

    public class DownloadUnitResult : RepositoryResult
    {
        /// <summary>
        /// Bytes actually read, or -1 when the offset lies past the end of the archive.
        /// </summary>
        public int Size;
        /// <summary>
        /// Always as long as the requested size; only the first Size bytes hold data.
        /// </summary>
        public byte[] Buffer;
        /// <summary>
        /// Total length of the file being read.
        /// </summary>
        public long UnitLength;
    }

    public class FinishDownloadResult : RepositoryResult
    {
    }

    public class GetPackageResult : RepositoryResult
    {
        /// <summary>
        /// Left null when no package was found.
        /// </summary>
        public string PackageXML;
    }
	
    public class PublishPackageAsyncResult : RepositoryResult
    {
    }

    public class PublishPackageResult : RepositoryResult
    {
    }

    public class ReplyContentStateResult : RepositoryResult
    {
    }

    public class UnitFileResult : RepositoryResult
    {
        public string UnitFilesXML;
        /// <summary>
        /// Version whose archive was listed, which may be lower than the one asked for.
        /// </summary>
        public int UnitVersion;
    }

    public class UploadPackageResult : RepositoryResult
    {
    }
}
