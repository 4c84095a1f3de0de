/*
 * COM wrapper that forwards each picker call to a ContentRepository.Views.SelectFile created in
 * the constructor, then returns that object's FilePath and FileName. A dialog method has to run
 * before the getters return a chosen item. Through IObjectSafety it reports no supported or
 * enabled options and refuses any request that turns one on.
 */
using System;
using System.Runtime.InteropServices;
using evberia.ClientManager.ContentRepository.Views;

namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Summary description for SelectFile.
	/// </summary>
	[Guid("8D4180C0-0B4A-4529-8DCF-3CBE2F76BA95")]
	public class SelectFile: ISelectFile, IObjectSafety
	{
		
		private evberia.ClientManager.ContentRepository.Views.SelectFile _SelectFile;

		private const int 
			S_OK                             =0x00000000,
			INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001,
			INTERFACESAFE_FOR_UNTRUSTED_DATA   = 0x00000002,
			E_FAIL                             = unchecked((int)0x80004005);

		public SelectFile()
		{
			_SelectFile = new evberia.ClientManager.ContentRepository.Views.SelectFile();
		}
		#region ISelectFile impl
		public void SelectSBFileWithoutExtensionDlg()
		{
			this._SelectFile.SelectSBFileWithoutExtensionDlg();
		}
		public void SelectCFileWithoutExtensionDlg()
		{
			this._SelectFile.SelectCFileWithoutExtensionDlg();
		}
		/// <summary>
		/// Not declared on ISelectFile, so a COM client holding only that interface cannot reach
		/// it.
		/// </summary>
		public void SelectSetupFileWithoutExtensionDlg()
		{
			this._SelectFile.SelectSetupFileWithoutExtensionDlg();
		}
		public void SelectFileDlg()
		{
			this._SelectFile.SelectFileDlg();
		}
		public void SelectFolderDlg()
		{
			this._SelectFile.SelectFolderDlg();
		}

		public string GetFilePath()
		{
			return	this._SelectFile.FilePath;
		}

		public string GetFileName()
		{
			return this._SelectFile.FileName;
		}
		#endregion		
		#region IObjectSafety impl
		// it opens file dialogs and hands out local paths: not safe for untrusted callers or data
		int IObjectSafety.GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			pdwSupportedOptions = 0;
			pdwEnabledOptions = 0;
			return S_OK;
		}

		int IObjectSafety.SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
		{
			// Returns E_FAIL only when a bit is both in the mask and enabled. For example, mask 3
			// with enabled 1 gives 1, so E_FAIL, while mask 2 with enabled 1 gives 0, so S_OK.
			return (dwOptionSetMask & dwEnabledOptions & (INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA)) == 0 ? S_OK : E_FAIL;
		}

		#endregion
	}
}
