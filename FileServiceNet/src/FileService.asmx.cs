using System;
using System.Web.Services;
using System.Xml.Serialization;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Queries;
using evberia.ClientManager.ContentRepository.Results;

namespace evberia.ClientManager.FileServiceNet
{
    /// <summary>
    /// The content web service (/FileServiceNet/FileService.asmx) that the FileService proxy of
    /// ContentRepository calls: files, packages and publishing go to RepositoryController.
    /// </summary>
    [WebService(Namespace = "http://evberia.com/ClientManager/")]
    [WebServiceBinding(Name = "FileServiceSoap", Namespace = "http://evberia.com/ClientManager/")]
    public class FileService : WebService
    {
        [WebMethod]
        [return: XmlElement("result")]
        public UploadPackageResult UploadPackage(UploadPackageQuery query)
        {
            return new RepositoryController().UploadPackage(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public RepositoryResult UploadUnit(UploadUnitQuery query)
        {
            return new RepositoryController().UploadUnit(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public RepositoryResult UploadUnitEx(UploadUnitQueryEx query)
        {
            return new RepositoryController().UploadUnitEx(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public UnitFileResult GetUnitFiles(UnitFileQuery query)
        {
            return new RepositoryController().GetUnitFiles(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public DownloadUnitResult DownloadUnit(DownloadUnitQuery query)
        {
            return new RepositoryController().DownloadUnit(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public DownloadUnitResult DownloadUnitDifference(DownloadUnitQueryEx query)
        {
            return new RepositoryController().DownloadUnitDifference(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public PublishPackageResult PublishPackage(PublishPackageQuery query)
        {
            return new RepositoryController().PublishPackage(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public PublishPackageAsyncResult PublishPackageAsync(PublishPackageAsyncQuery query)
        {
            return new RepositoryController().PublishPackageAsync(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public CheckPublishingStateResult CheckPublishingState(CheckPublishingStateQuery query)
        {
            return new RepositoryController().CheckPublishingState(query);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public GetPackageResult GetPackage(GetPackageQuery query)
        {
            return new RepositoryController().GetPackage(query);
        }
    }
}
