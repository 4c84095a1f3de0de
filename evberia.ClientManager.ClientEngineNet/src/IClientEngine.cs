using System;
using System.Runtime.InteropServices;
using ProfileLibraryNet;
using ClientLibraryNet;

namespace evberia.ClientManager.ClientEngineNet
{
	/// <summary>
	/// What the client service calls on the content engine.
	/// </summary>
	[Guid("FD9A74EE-2F11-4a7b-8D00-57BCBD28A7D5")]
	public interface IClientEngine
	{
		void Initialize(IntPtr parentWindowHandle, string applicationDir, string dataDir, int customerID, string terminalID,
			TerminalProfile profile, ErrorLogObject errorLog);
		void Close();
		void Load();
		void Save();
		void TryDownloadContent();
		void TryInstallContent();
		bool TryUploadScreenshot();
		string GetContentKeyFile(MonitoredApplicationType type);
		void ClearWorkFolders(int periodDays);
		void UpdateSettings();
	}

	/// <summary>
	/// State of the players: running, stopped (maintenance screen), or left to the operator (monitoring off).
	/// </summary>
	public enum RunState
	{
		Start,
		Stop,
		Passive
	}

	/// <summary>
	/// State of a content download; None until a download is started.
	/// </summary>
	public enum DownloadStatus
	{
		None,
		Running,
		Completed,
		Aborted
	}
}
