using System;
using System.Threading;
using Microsoft.Win32;
using iTechSoftware.ITLogLib2;

namespace evberia.ClientManager.ClientEngineNet
{
	/// <summary>
	/// Keeps the Windows screen saver off while the players run or the maintenance screen is to be
	/// seen, allows it otherwise, and gives back the user's setting at the end.
	/// </summary>
	public class ScreensaverMonitor : IDisposable
	{
		private const string DesktopKey = @"Control Panel\Desktop";
		private const string ActiveValue = "ScreenSaveActive";

		private PlayerManager playerManager = null;
		private bool displayMaintenanceScreen = false;
		private object savedValue = null;
		private Thread monitorThread = null;
		private ManualResetEvent shutdown = new ManualResetEvent(false);

		public ScreensaverMonitor()
		{
		}

		public void Initialize(PlayerManager playerManager, bool displayMaintenanceScreenAtStartup)
		{
			this.playerManager = playerManager;
			this.displayMaintenanceScreen = displayMaintenanceScreenAtStartup;

			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DesktopKey))
				savedValue = key.GetValue(ActiveValue);

			monitorThread = new Thread(new ThreadStart(Monitor));
			monitorThread.IsBackground = true;
			monitorThread.Start();
		}

		public void Dispose()
		{
			if (monitorThread == null)
				return;
			shutdown.Set();
			monitorThread.Join();
			monitorThread = null;
			SetActive(savedValue);
		}

		private void Monitor()
		{
			do
			{
				RunState state = playerManager.State;
				bool screenShown = state == RunState.Start || (state == RunState.Stop && displayMaintenanceScreen);
				SetActive(screenShown ? "0" : savedValue);
			}
			while (!shutdown.WaitOne(1000, false));
		}

		private void SetActive(object value)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DesktopKey))
				{
					if (value == null)
						key.DeleteValue(ActiveValue, false);
					else if (!value.Equals(key.GetValue(ActiveValue)))
						key.SetValue(ActiveValue, value);
				}
			}
			catch (Exception e)
			{
				ITLogLib.QuickLog("ClientEngineNet", "ScreensaverMonitor", "Screen saver setting: " + e.Message, ITLogLevel.Error);
			}
		}
	}
}
