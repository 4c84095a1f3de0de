/*
 * COM-exposed picker contract: call one of the dialog methods first, then read the chosen path or
 * name from the getters.
 */
using System;
using System.Runtime.InteropServices;

namespace evberia.ClientManager.UploadMonitor
{
	[Guid("953E17C9-48F9-43e2-9FDD-E875D96A55D8")]
	public interface ISelectFile
	{
		void SelectSBFileWithoutExtensionDlg();
		void SelectCFileWithoutExtensionDlg();
		void SelectFolderDlg();
		void SelectFileDlg();

		string GetFilePath();
		string GetFileName();
		
	}
}
