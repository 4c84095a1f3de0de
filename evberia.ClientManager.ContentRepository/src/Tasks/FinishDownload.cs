/*
 * Tells the file service that a terminal has finished downloading a package version. It sends the
 * customer, package name, version and terminal ID through the SOAP adapter and returns the
 * service's result unchanged.
 */
using evberia.ClientManager.ContentRepository.Adapters;

namespace evberia.ClientManager.ContentRepository.Tasks
{
   public class FinishDownload
   {
      private FileServiceSoapAdapter _Adapter;
      private int _CustomerID;
      private string _PackageName;
      private int _PackageVersion;
      private string _TerminalID;

      public FinishDownload(FileServiceSoapAdapter adapter, int customerID, string packageName, int packageVersion, string terminalID)
      {
         _Adapter = adapter;
         _CustomerID = customerID;
         _PackageName = packageName;
         _PackageVersion = packageVersion;
         _TerminalID = terminalID;
      }
      /// <summary>
      /// Sends no unit name or version, unlike the per-unit download queries, so it covers the
      /// package as a whole.
      /// </summary>
      public FileServiceNet.FinishDownloadResult FinishDownloadPackage()
      {
         var r = new FileServiceNet.FinishDownloadQuery();
         r.CustomerID = _CustomerID;
         r.PackageName = _PackageName;
         r.PackageVersion = _PackageVersion;
         r.TerminalID = _TerminalID;

         return _Adapter.FinishDownload(r);
      }
   }
}
