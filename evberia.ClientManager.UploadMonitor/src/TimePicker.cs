/*
 * COM wrapper that forwards the date-time dialog to a ContentRepository.Views.TimePicker created
 * in the constructor and returns its Value. Unlike the other two wrappers, its IObjectSafety
 * reports both the untrusted-caller and untrusted-data options as supported and enabled.
 */
using System;

using System.Runtime.InteropServices;
using evberia.ClientManager.ContentRepository.Views;

namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Summary description for TimePicker.
	/// </summary>
	public class TimePicker: ITimePicker, IObjectSafety
	{
		private evberia.ClientManager.ContentRepository.Views.TimePicker _TimePicker;

		private const int 
			S_OK                             =0x00000000,
			INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001,
			INTERFACESAFE_FOR_UNTRUSTED_DATA   = 0x00000002;

		public TimePicker()
		{
			_TimePicker = new evberia.ClientManager.ContentRepository.Views.TimePicker();
		}
		#region ITimePicker impl
		public void SelectDateTimeDlg()
		{
			this._TimePicker.SelectTimePickerDlg();
		}

		public DateTime GetDateTime()
		{
			return this._TimePicker.Value;
		}
		#endregion		
		#region IObjectSafety impl
		int IObjectSafety.GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
			pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
			return S_OK;
		}

		int IObjectSafety.SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
		{
			// Accepts every option change without looking at the mask or storing anything.
			return S_OK;
		}

		#endregion
	}
}
