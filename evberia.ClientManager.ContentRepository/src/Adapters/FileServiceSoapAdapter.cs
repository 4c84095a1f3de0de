using System;
using System.Net;
using evberia.ClientManager.ContentRepository.FileServiceNet;

namespace evberia.ClientManager.ContentRepository.Adapters
{
   /// <summary>
   /// Access to the content server's FileService. Each call goes straight to the SOAP proxy;
   /// its exceptions (WebException, SoapException) reach the caller unchanged.
   /// </summary>
   public class FileServiceSoapAdapter
   {
      private const string PATH_TO_SERVICE = "/FileServiceNet/FileService.asmx";
      private FileService _Service;

      /// <param name="url">server host (or http(s)://host)</param>
      /// <param name="port">server port; 443 means https when url names no scheme</param>
      /// <param name="proxyUrl">proxy host; empty for no proxy</param>
      public FileServiceSoapAdapter(string url, int port, string proxyUrl, int proxyPort, string proxyUser, string proxyPassword)
      {
         _Service = new FileService();
         _Service.Url = PrepareUri(url, port, PATH_TO_SERVICE);

         if (!string.IsNullOrEmpty(proxyUrl))
         {
            var uribuilder = new UriBuilder(Uri.UriSchemeHttp, proxyUrl, proxyPort);
            var webproxy = new WebProxy(uribuilder.Uri, true);
            webproxy.Credentials = new NetworkCredential(proxyUser, proxyPassword);
            _Service.Proxy = webproxy;
         }
      }

      private static string PrepareUri(string host, int port, string callPath)
      {
         UriBuilder uribuilder = new UriBuilder(host);
         uribuilder.Port = port;
         uribuilder.Path = callPath;

         if (!host.StartsWith("http://") && !host.StartsWith("https://") && port == 443)
         {
            uribuilder.Scheme = Uri.UriSchemeHttps;
         }

         return uribuilder.Uri.AbsoluteUri;
      }

      public RepositoryResult UploadUnitEx(UploadUnitQueryEx query)
      {
         return _Service.UploadUnitEx(query);
      }

      public UnitFileResult GetUnitFiles(UnitFileQuery query)
      {
         return _Service.GetUnitFiles(query);
      }

      public DownloadUnitResult DownloadUnit(DownloadUnitQuery query)
      {
         return _Service.DownloadUnit(query);
      }

      public DownloadUnitResult DownloadUnitDifference(DownloadUnitQueryEx query)
      {
         return _Service.DownloadUnitDifference(query);
      }

      public FinishDownloadResult FinishDownload(FinishDownloadQuery query)
      {
         return _Service.FinishDownload(query);
      }

      public GetPackageResult GetPackage(GetPackageQuery query)
      {
         return _Service.GetPackage(query);
      }

      public CheckAvailableContentResultEx[] CheckAvailableContentEx(CheckAvailableContentQuery query)
      {
         return _Service.CheckAvailableContentEx(query);
      }

      public CheckAvailableContentResultEx2[] CheckAvailableContentEx2(CheckAvailableContentQuery query)
      {
         return _Service.CheckAvailableContentEx2(query);
      }

      public ReplyContentStateResult ReplyContentStateEx(ReplyContentStateQuery query, bool flNextContentState)
      {
         return _Service.ReplyContentStateEx(query, flNextContentState);
      }

      public ScreenshotUploadResult ScreenshotUpload(ScreenshotUploadQuery query)
      {
         return _Service.ScreenshotUpload(query);
      }
   }
}
