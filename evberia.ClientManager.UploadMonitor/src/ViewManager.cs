/*
 * COM entry point that opens a MonitorUpload window for a download or upload against the given
 * host and port. Each call builds a new monitor, hands it the external composer object and starts
 * the transfer. It then shows the window modeless when no composer is set and modal otherwise. Any
 * exception from these steps is shown in a message box and does not reach the COM caller. The
 * IObjectSafety import declared below is the interface all three wrappers here implement.
 */
using System;

using System.Runtime.InteropServices;

namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Summary description for ViewManager.
	/// </summary>
	[Guid("062B94F5-84CF-4305-91D6-D95E3CBACF89")]
	public class ViewManager: IViewManager, IObjectSafety
	{
		const int S_OK = 0x00000000;
		const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
		const int INTERFACESAFE_FOR_UNTRUSTED_DATA   = 0x00000002;
		const int E_FAIL = unchecked((int)0x80004005);

		/// <summary>
		/// Opaque object from the COM caller, handed unchanged to each new MonitorUpload.
		/// </summary>
		private object objExtComposer;

		#region constructors
		public ViewManager()
		{
		}

		#endregion
		#region IViewManager impl

		public void RunDownload(string host, int port, string name, int customerID, int version, string unitName, string filePath)
		{
			try
			{
				MonitorUpload uploadMonitor = new MonitorUpload(host, port);
				uploadMonitor.ExtComposerObj = objExtComposer;
				uploadMonitor.RunDownload(name, customerID, version, unitName, filePath);
				// With a composer, ShowDialog keeps this call blocked until the window closes;
				// without one, Show returns at once and the window stays open by itself.
				if( objExtComposer == null)
					uploadMonitor.Show();
				else
					uploadMonitor.ShowDialog();
			}
			catch(Exception e)
			{
				System.Windows.Forms.MessageBox.Show("error: " + e.Message);
			}
		}

		public void RunUpload(string host, int port, string name, int customerID, int version, string unitName, string unitClientPath)
		{
			try
			{
				MonitorUpload uploadMonitor = new MonitorUpload(host, port);
				uploadMonitor.ExtComposerObj = objExtComposer;
				uploadMonitor.RunUpload(name, customerID, version, unitName, unitClientPath);
				if( objExtComposer == null)
					uploadMonitor.Show();
				else
					uploadMonitor.ShowDialog();
			}
			catch(Exception e)
			{
				System.Windows.Forms.MessageBox.Show("error: " + e.Message);
			}
		}

		public object ExternalComposerObj
		{
			get
			{
				return objExtComposer;
			}
			set
			{
				objExtComposer = value;
			}
		}
		
		#endregion
		#region IObjectSafety impl
		// it sends local files to any host and writes where it is told: not safe for untrusted callers or data
		int IObjectSafety.GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			pdwSupportedOptions = 0;
			pdwEnabledOptions = 0;
			return ViewManager.S_OK;
		}

		int IObjectSafety.SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
		{
			// Returns E_FAIL for any request that both selects and enables an untrusted option;
			// clearing options or touching other bits returns S_OK.
			return (dwOptionSetMask & dwEnabledOptions & (INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA)) == 0 ? ViewManager.S_OK : ViewManager.E_FAIL;
		}

		#endregion
	}

	/// <summary>
	/// Standard COM IObjectSafety interface; PreserveSig keeps the int HRESULT as the return value,
	/// so implementations return S_OK or E_FAIL directly instead of throwing.
	/// </summary>
	[ComImport, Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IObjectSafety
	{
		[PreserveSig]
		int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);

		[PreserveSig]
		int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
	}
}
