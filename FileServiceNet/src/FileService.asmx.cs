using System;
using System.Web.Services;
using System.Xml.Serialization;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Queries;
using evberia.ClientManager.ContentRepository.Results;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.Business.Managers;
using evberia.ClientManager.DataAccess.Business.Soap;

namespace evberia.ClientManager.FileServiceNet
{
    /// <summary>
    /// The content web service (/FileServiceNet/FileService.asmx) that the FileService proxy of
    /// ContentRepository calls: files, packages and publishing go to RepositoryController; what a
    /// terminal should play, its state, downloads and screenshots go to the DataAccess managers.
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
    
        [WebMethod]
        [return: XmlElement("result")]
        public FinishDownloadResult FinishDownload(FinishDownloadQuery query)
        {
            FinishDownloadResult result = new FinishDownloadResult();
            result.Result = true;
            try
            {
                new StatisticManager().FinishDownload(query.TerminalID, query.PackageName, query.PackageVersion);
            }
            catch (Exception exc)
            {
                result.Result = false;
                result.Message = exc.Message;
            }
            return result;
        }

        /// <summary>The current assignment of the terminal's group; "Empty" when there is none yet.</summary>
        [WebMethod]
        [return: XmlElement("result")]
        public CheckAvailableContentResult CheckAvailableContent(CheckAvailableContentQuery query)
        {
            CheckAvailableContentResult result = new CheckAvailableContentResult();
            result.Result = true;
            result.PackageName = EmptyPackage;
            try
            {
                Assignment asn = new AssignmentManager().CheckAvailableContent(query.CustomerID, query.TerminalID);
                if (asn != null)
                {
                    result.PackageName = asn.PackageName;
                    result.PackageVersion = asn.PackageVersion;
                    result.ForceUpdate = asn.ForceUpdate;
                    result.PlayTime = asn.PlayTime;
                    result.RunAfterDownload = asn.RunAfterDownload;
                }
            }
            catch (Exception exc)
            {
                result.Result = false;
                result.Message = exc.Message;
            }
            return result;
        }

        /// <summary>[current, next] (an empty slot is "Empty"); one item with Result=false on error.</summary>
        [WebMethod]
        [return: XmlArray("result")]
        public CheckAvailableContentResultEx[] CheckAvailableContentEx(CheckAvailableContentQuery query)
        {
            CheckAvailableContentResultEx2[] items = CheckAvailableContentEx2(query);
            CheckAvailableContentResultEx[] result = new CheckAvailableContentResultEx[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                result[i] = new CheckAvailableContentResultEx();
                result[i].Result = items[i].Result;
                result[i].Message = items[i].Message;
                result[i].PackageVersion = items[i].PackageVersion;
                result[i].PackageName = items[i].PackageName;
                result[i].ForceUpdate = items[i].ForceUpdate;
                result[i].PlayTime = items[i].PlayTime;
                result[i].DownloadTime = items[i].DownloadTime;
                result[i].RunAfterDownload = items[i].RunAfterDownload;
            }
            return result;
        }

        /// <summary>[current, next] with package ids (an empty slot is "Empty"); one item with Result=false on error.</summary>
        [WebMethod]
        [return: XmlArray("result")]
        public CheckAvailableContentResultEx2[] CheckAvailableContentEx2(CheckAvailableContentQuery query)
        {
            try
            {
                Assignment[] asn = new AssignmentManager().CheckAvailableContentEx(query.CustomerID, query.TerminalID);
                CheckAvailableContentResultEx2[] result = new CheckAvailableContentResultEx2[2];
                for (int i = 0; i < 2; i++)
                {
                    result[i] = new CheckAvailableContentResultEx2();
                    result[i].Result = true;
                    result[i].PackageName = EmptyPackage;
                    if (asn[i] == null)
                        continue;
                    result[i].PackageID = asn[i].PackageID;
                    result[i].PackageVersion = asn[i].PackageVersion;
                    result[i].PackageName = asn[i].PackageName;
                    result[i].ForceUpdate = asn[i].ForceUpdate;
                    result[i].PlayTime = asn[i].PlayTime;
                    result[i].DownloadTime = asn[i].DownloadTime;
                    result[i].RunAfterDownload = asn[i].RunAfterDownload;
                }
                return result;
            }
            catch (Exception exc)
            {
                CheckAvailableContentResultEx2 error = new CheckAvailableContentResultEx2();
                error.Message = exc.Message;
                return new CheckAvailableContentResultEx2[] { error };
            }
        }

        [WebMethod]
        [return: XmlElement("result")]
        public ReplyContentStateResult ReplyContentState(ReplyContentStateQuery query)
        {
            return ReplyContentState(query, null);
        }

        /// <param name="flNextContentState">the state is the one of the next content (else of the playing one)</param>
        [WebMethod]
        [return: XmlElement("result")]
        public ReplyContentStateResult ReplyContentStateEx(ReplyContentStateQuery query, bool flNextContentState)
        {
            return ReplyContentState(query, flNextContentState);
        }

        [WebMethod]
        [return: XmlElement("result")]
        public ScreenshotUploadResult ScreenshotUpload(ScreenshotUploadQuery query)
        {
            return new ScreenshotManager().UploadScreenshot(query);
        }

        /// <summary>Name of the slot that holds no package (as the terminal's ClientContent names it).</summary>
        private const string EmptyPackage = "Empty";

        /// <summary>Stores each unit of the terminal's PackageScenario and the status text.</summary>
        private ReplyContentStateResult ReplyContentState(ReplyContentStateQuery query, bool? flNextContentState)
        {
            ReplyContentStateResult result = new ReplyContentStateResult();
            result.Result = true;
            try
            {
                PackageScenario scenario = new PackageScenario(null);
                scenario.LoadFromXml(query.PackageScenarioXML);
                StatisticManager statistics = new StatisticManager();
                foreach (ScenarioUnit unit in scenario)
                    statistics.ReplyContentState(query.TerminalID, query.CustomerID, scenario.Name, scenario.Version,
                        query.DropOldContent, unit.UnitName, unit.ContentType.ToString(),
                        unit.BeginDownload, unit.EndDownload, unit.InstalledAt, unit.PlaybackSince);
                if (flNextContentState.HasValue)
                    statistics.UpdateUnitSummaryStateEx(query.TerminalID, query.StatusMessage, flNextContentState.Value);
                else
                    statistics.UpdateUnitSummaryState(query.TerminalID, query.StatusMessage);
            }
            catch (Exception exc)
            {
                result.Result = false;
                result.Message = exc.Message;
            }
            return result;
        }
    }
}
