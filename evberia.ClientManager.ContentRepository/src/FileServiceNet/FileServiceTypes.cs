#pragma warning disable 1591

// The data contracts of the FileService proxy (FileService.cs): the same fields, in the same
// order, as their server twins in Queries/ and Results/ (and DataAccess's Business/Soap).
namespace evberia.ClientManager.ContentRepository.FileServiceNet {
    using System;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class RepositoryResult {
        public bool Result;
        public string Message;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class UploadPackageResult : RepositoryResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class UnitFileResult : RepositoryResult {
        public string UnitFilesXML;
        public int UnitVersion;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class DownloadUnitResult : RepositoryResult {
        public int Size;
        public byte[] Buffer;
        public long UnitLength;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class FinishDownloadResult : RepositoryResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class PublishPackageResult : RepositoryResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class PublishPackageAsyncResult : RepositoryResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class CheckPublishingStateResult : RepositoryResult {
        public PublishingState State;
        public string Text;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public enum PublishingState {
        Unknown,
        Processing,
        Done,
        Error,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class GetPackageResult : RepositoryResult {
        public string PackageXML;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class CheckAvailableContentResult : RepositoryResult {
        public int PackageVersion;
        public string PackageName;
        public bool ForceUpdate;
        public DateTime PlayTime;
        public bool RunAfterDownload;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class CheckAvailableContentResultEx : RepositoryResult {
        public int PackageVersion;
        public string PackageName;
        public bool ForceUpdate;
        public DateTime PlayTime;
        public DateTime DownloadTime;
        public bool RunAfterDownload;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class CheckAvailableContentResultEx2 : RepositoryResult {
        public int PackageID;
        public int PackageVersion;
        public string PackageName;
        public bool ForceUpdate;
        public DateTime PlayTime;
        public DateTime DownloadTime;
        public bool RunAfterDownload;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class ReplyContentStateResult : RepositoryResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class ScreenshotUploadResult : RepositoryResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class UploadPackageQuery {
        public int CustomerID;
        public string PackageName;
        public Guid Guid;
        public byte[] Buffer;
        public int Offset;
        public int Size;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class UploadUnitQuery {
        public int CustomerID;
        public string PackageName;
        public string UnitName;
        public Guid Guid;
        public byte[] Buffer;
        public int Offset;
        public int Size;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class UploadUnitQueryEx : UploadUnitQuery {
        public bool IsDifference;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class UnitFileQuery {
        public int CustomerID;
        public string PackageName;
        public string UnitName;
        public int UnitVersion;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class DownloadUnitQuery {
        public int CustomerID;
        public string TerminalID;
        public string PackageName;
        public int PackageVersion;
        public string UnitName;
        public int UnitVertion;
        public long Offset;
        public int Size;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class DownloadUnitQueryEx : DownloadUnitQuery {
        public int VersionDifference;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class FinishDownloadQuery {
        public int CustomerID;
        public string TerminalID;
        public string PackageName;
        public int PackageVersion;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class PublishPackageQuery {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class PublishPackageAsyncQuery {
        public string PackageXML;
        public Guid Guid;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class CheckPublishingStateQuery {
        public Guid Guid;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class GetPackageQuery {
        public int CustomerID;
        public string PackageName;
        public int PackageVersion;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class CheckAvailableContentQuery {
        public int CustomerID;
        public string TerminalID;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class ReplyContentStateQuery {
        public int CustomerID;
        public string TerminalID;
        public string PackageScenarioXML;
        public string StatusMessage;
        public bool DropOldContent;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public class ScreenshotUploadQuery {
        public int CustomerID;
        public byte[] Buffer;
        public string TerminalID;
    }
}

#pragma warning restore 1591
