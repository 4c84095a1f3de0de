/*
 * COM-exposed entry point that starts a download or upload of a named unit against a host and
 * port, carrying an opaque ExternalComposerObj that the implementation passes along.
 */
using System;
using System.Runtime.InteropServices;

namespace evberia.ClientManager.UploadMonitor
{
	[Guid("9488425A-508D-48c0-8158-26EB20CFEC91")]
	public interface IViewManager
	{
		void RunDownload(string url, int port, string name, int customerID, int version, string unitName, string filePath);
		void RunUpload(string url, int port, string name, int customerID, int version, string unitName, string unitClientPath);
		
		object ExternalComposerObj
		{
			get;
			set;
		}
	}
}
