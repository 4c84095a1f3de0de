/*
 * Downloads every unit of a client package through a file service adapter, then reports completion
 * with FinishDownload. HandleDownload makes two passes. The first requests each unit once to learn
 * its length for the progress total. The second fetches each unit either as a difference against
 * the last downloaded version, which is then merged, or in full, which is then unpacked. A shared
 * stop handle is polled before every unit, and any failed step or timeout becomes
 * StopThreadException, which ends the run with false. Progress events from each unit downloader
 * update the package status text.
 */
namespace evberia.ClientManager.ClientEngineNet
{
	using System;
	using System.Threading;
	using System.Net;
	using evberia.ClientManager.ContentRepository.Adapters;
	using evberia.ClientManager.ContentRepository.Tasks;
	using evberia.ClientManager.ContentRepository.FileServiceNet;

	public class PackageDownloader
	{
		private string downloadPath;
		private string tempPath;
		private ClientPackage package;
		private FileServiceSoapAdapter adapter;
		private int customerID;
		private string terminalID;
		private long downloadedSize;
		private long totalSize;
		private WaitHandle stopHandle;

		public PackageDownloader(FileServiceSoapAdapter adapter,	WaitHandle stopHandle, string downloadPath, string tempPath, string terminalID, int customerID, ClientPackage package)
		{
			this.package = package;
			this.downloadPath = downloadPath;
			this.tempPath = tempPath;
			this.adapter = adapter;
			this.customerID = customerID;
			this.terminalID = terminalID;
            this.stopHandle = stopHandle;
		}

		public bool Download()
		{
			// A package named "Empty" or with version 0 skips downloading but is still reported as
			// finished; otherwise it is reported only after a successful download.
			if (package.Name != "Empty" && package.Version != 0 && !HandleDownload())
			{
				return false;
			}
			FinishDownload();
			return true;
		}

		private bool HandleDownload()
		{
			bool resume = false;
			try
			{
                // Reset on each run; the first pass rebuilds both totals.
                totalSize = 0;
                downloadedSize = 0;
                // First pass, sizes only: totalSize sums each unit's UnitLength, and
                // downloadedSize starts from what GetDownloadedSize returns for downloadPath.
                foreach( ClientUnit unit in package)
                {
                    if (stopHandle.WaitOne(0, false))
                    {
                        throw new StopThreadException();
                    }
                    UnitDownloader partDownloader = new UnitDownloader(adapter, stopHandle, terminalID, customerID, package.Name, package.Version, unit);
                    DownloadUnitResult result = null;
                    int lastVersion = partDownloader.GetLastDownloadedVersion(downloadPath, unit);
                    try
                    {
                        if (lastVersion != 0)
                        {
                            // try to resume last unit part download
                            result = partDownloader.DownloadUnitDifferencePart(0, 0, lastVersion);
                            // A null Buffer means no difference is registered for lastVersion. The
                            // resume flag covers the whole package, so once it is set, every unit
                            // is downloaded in full in the second pass.
                            if (result.Buffer == null)
                            {
                                // difference is not registered, download new
                                resume = true;
                                result = partDownloader.DownloadUnitPart(0, 0);
                            }
                        }
                        else
                        {
                            result = partDownloader.DownloadUnitPart(0, 0);
                        }
                    }
                    catch (WebException e)
                    {
                        // A timeout is treated as a stop and is only logged. Other web errors
                        // reach the general handler, which also reports them through
                        // ClientEngine.LogError.
                        if (e.Status == WebExceptionStatus.Timeout)
                        {
                            throw new StopThreadException();
                        }
                        else
                        {
                            throw;
                        }
                    }

                    totalSize += result.UnitLength;
                    downloadedSize += partDownloader.GetDownloadedSize(downloadPath, unit);
                }

                foreach (ClientUnit unit in package)
                {
                    if (stopHandle.WaitOne(0, false))
                    {
                        throw new StopThreadException();
                    }
                    UnitDownloader partDownloader = new UnitDownloader(adapter, stopHandle, terminalID, customerID, package.Name, package.Version, unit);

                    int lastVersion = partDownloader.GetLastDownloadedVersion(downloadPath, unit);
                    // Each part this downloader reports is added to downloadedSize by
                    // OnUnitPartDownloaded.
                    partDownloader.UnitPartDownloaded += new UnitDownloader.UnitPartDownloadedEventHandler(OnUnitPartDownloaded);
                    unit.BeginDownload = DateTime.Now;
                    // The difference path needs an earlier version and no missing difference
                    // anywhere in the package; the difference is downloaded, then merged using
                    // tempPath.
                    if (lastVersion != 0 && !resume)
                    {
                        try
                        {
                            if (!partDownloader.DownloadDifference(downloadPath, unit, lastVersion))
                            {
                                throw new StopThreadException();
                            }
                        }
                        catch (WebException e)
                        {
                            if (e.Status == WebExceptionStatus.Timeout)
                            {
                                throw new StopThreadException();
                            }
                            else
                            {
                                throw;
                            }
                        }
                        if (!partDownloader.MergeDifference(downloadPath, tempPath, unit, lastVersion))
                        {
                            throw new StopThreadException();
                        }
                    }
                    else
                    {
                        // Full path: download, then unpack using tempPath; a false from either
                        // step aborts the whole package.
                        if (!partDownloader.Download(downloadPath, unit))
                        {
                            throw new StopThreadException();
                        }
                        if (!partDownloader.UnpackFiles(downloadPath, tempPath, unit))
                        {
                            throw new StopThreadException();
                        }
                    }
                    unit.EndDownload = DateTime.Now;
                    // Units finished before an abort keep Downloaded set to true and keep their
                    // timestamps.
                    unit.Downloaded = true;
                }
			}
			catch (StopThreadException e)
			{
                iTechSoftware.ITLogLib2.ITLogLib.QuickLog(ClientEngine.ErrorSource, "Download", "Downloader stop thread exception: " + e.ToString());
				return false;
			}
			catch (Exception e)
			{
                iTechSoftware.ITLogLib2.ITLogLib.QuickLog(ClientEngine.ErrorSource, "Download", "Downloader exception: " + e.ToString(), iTechSoftware.ITLogLib2.ITLogLevel.lvlError);
				ClientEngine.LogError(ClientLibraryNet.ErrorType.etError, Globals.ErrorSource, 0, "Download package error: " + e.Message);
				return false;
			}
			return true;
		}

		private void FinishDownload()
		{
			FinishDownload fd = new FinishDownload(adapter, customerID, package.Name, package.Version, terminalID);
			fd.FinishDownloadPackage();
		}

		private void OnUnitPartDownloaded( object sender, UnitPartDownloadedEventArgs arg )
		{
			downloadedSize += arg.Size;
			float percent = downloadedSize;
			package.Status = string.Format("Downloading: {0} v.{1} ({2:N}%)", package.Name, package.Version, percent / totalSize * 100 > 100 ? 100 : (percent / totalSize * 100) );
			ClientEngine.ReplyContentStateEx( package, ClientEngine.ReplyContent.Next, false);
		}

	}
}
