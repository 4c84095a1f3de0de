using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ProfileLibraryNet;
using ClientLibraryNet;
using iTechSoftware.ITLogLib2;

namespace evberia.ClientManager.ClientEngineNet
{
	/// <summary>
	/// Starts the player applications of the terminal profile (each with the key file of the playing
	/// content for its type), stops them, shows the maintenance screen while they are stopped, and
	/// restarts those with monitoring on when they end or hang. ClientEngine locks it while it
	/// changes the content.
	/// </summary>
	public class PlayerManager : IDisposable
	{
		private class Player
		{
			public ApplicationProfile Application;
			public Process Process;
			public HangupMonitor Monitor;
			public DateTime Started;
		}

		private TerminalProfile profile = null;
		private ArrayList players = new ArrayList();
		private volatile RunState state = RunState.Stop;
		private volatile bool active = true;
		private DisplayLock displayLock = null;
		private Thread watchThread = null;
		private ManualResetEvent shutdown = new ManualResetEvent(false);

		public PlayerManager()
		{
		}

		public RunState State
		{
			get { return state; }
		}

		/// <summary>
		/// Whether application monitoring is on (the operator switches it with the hot-keys).
		/// </summary>
		public bool Active
		{
			get { return active; }
		}

		public void Initialize(TerminalProfile profile)
		{
			this.profile = profile;

			// the maintenance screen lives on a thread of its own, which runs its messages
			ManualResetEvent created = new ManualResetEvent(false);
			Thread displayThread = new Thread(new ThreadStart(delegate
			{
				try
				{
					displayLock = new DisplayLock(this, profile.DesktopProtection);
					IntPtr handle = displayLock.Handle;
				}
				catch (Exception e)
				{
					displayLock = null;
					ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0, "Maintenance screen not available: " + e.Message);
				}
				created.Set();
				if (displayLock != null)
					Application.Run();
			}));
			displayThread.SetApartmentState(ApartmentState.STA);
			displayThread.IsBackground = true;
			displayThread.Start();
			created.WaitOne();
			UpdateDisplay(true);

			watchThread = new Thread(new ThreadStart(Watch));
			watchThread.IsBackground = true;
			watchThread.Start();
		}

		/// <summary>
		/// Start runs the players (Passive while monitoring is off), Stop ends them.
		/// </summary>
		public void SetState(RunState newState)
		{
			lock (this)
			{
				if (newState == RunState.Start && !active)
					newState = RunState.Passive;

				if (newState == RunState.Start)
					StartPlayers();
				else
					StopPlayers();
				state = newState;
			}
			ITLogLib.QuickLog("ClientEngineNet", "PlayerManager", "Run state: " + newState);
			UpdateDisplay(false);
		}

		/// <summary>
		/// Switches application monitoring on or off; with applyNow the players are started or ended
		/// at once, unless the engine holds them stopped.
		/// </summary>
		public void SetActive(bool active, bool applyNow)
		{
			lock (this)
			{
				this.active = active;
				if (applyNow && state != RunState.Stop)
				{
					if (active)
						StartPlayers();
					else
						StopPlayers();
					state = active ? RunState.Start : RunState.Passive;
				}
			}
			ClientEngine.LogError(ErrorType.etInfo, Globals.ErrorSource, 0, "Application monitoring " + (active ? "enabled" : "disabled"));
		}

		/// <summary>
		/// Takes the changed profile; running players are restarted with its applications.
		/// </summary>
		public void UpdateSettings(TerminalProfile profile)
		{
			lock (this)
			{
				this.profile = profile;
				if (state == RunState.Start)
				{
					StopPlayers();
					StartPlayers();
				}
			}
			ITLogLib.QuickLog("ClientEngineNet", "PlayerManager", "Settings updated");
		}

		/// <summary>
		/// Makes the taskbar show the current windows again after it was hidden.
		/// </summary>
		public static void RefreshTaskbar()
		{
			int handle = Win32.WinAPI.FindWindow("Shell_TrayWnd", "");
			Win32.WinAPI.ShowWindow(handle, 5); // SW_SHOW
		}

		public void Dispose()
		{
			shutdown.Set();
			if (watchThread != null)
				watchThread.Join();
			lock (this)
			{
				StopPlayers();
				state = RunState.Stop;
			}
			if (displayLock != null)
			{
				try
				{
					displayLock.Invoke(new MethodInvoker(delegate
					{
						displayLock.CloseDisplay();
						displayLock.Dispose();
						Application.ExitThread();
					}));
				}
				catch (Exception e)
				{
					ITLogLib.QuickLog("ClientEngineNet", "PlayerManager", "Close maintenance screen: " + e.Message, ITLogLevel.Error);
				}
				displayLock = null;
			}
		}

		private void UpdateDisplay(bool force)
		{
			try
			{
				if (displayLock != null)
					displayLock.UpdateDisplay(force);
			}
			catch (Exception e)
			{
				ITLogLib.QuickLog("ClientEngineNet", "PlayerManager", "Maintenance screen update: " + e.Message, ITLogLevel.Error);
			}
		}

		private void StartPlayers()
		{
			if (players.Count > 0)
				return;
			for (int i = 1; i <= profile.Applications.Count; i++)
				StartPlayer(profile.Applications[i]);
		}

		private void StartPlayer(ApplicationProfile application)
		{
			string file = Path.Combine(application.Path, application.Filename);
			string keyFile = application.ManageContent ? ClientEngine.Instance.GetContentKeyFile(application.ApplicationType) : null;
			try
			{
				ProcessStartInfo info = new ProcessStartInfo(file, keyFile != null ? "\"" + keyFile + "\"" : "");
				info.WorkingDirectory = application.Path;
				info.UseShellExecute = false;

				Player player = new Player();
				player.Application = application;
				player.Started = DateTime.Now;
				player.Process = Process.Start(info);
				players.Add(player);
				ITLogLib.QuickLog("ClientEngineNet", "PlayerManager", "Started " + file + " " + info.Arguments);
			}
			catch (Exception e)
			{
				ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0, "Failed to start application " + file + ": " + e.Message);
			}
		}

		private void StopPlayers()
		{
			foreach (Player player in players)
				StopPlayer(player);
			players.Clear();
		}

		private void StopPlayer(Player player)
		{
			try
			{
				if (player.Monitor != null)
					player.Monitor.Dispose();
				if (!player.Process.HasExited)
				{
					player.Process.Kill();
					player.Process.WaitForExit(5000);
				}
				ITLogLib.QuickLog("ClientEngineNet", "PlayerManager", "Stopped " + player.Application.Filename);
			}
			catch (Exception e)
			{
				ITLogLib.QuickLog("ClientEngineNet", "PlayerManager", "Stop " + player.Application.Filename + ": " + e.Message, ITLogLevel.Error);
			}
			player.Process.Dispose();
		}

		// once a second: applications with monitoring on are watched for hangs once their wait time
		// is over, and restarted when they ended or hang
		private void Watch()
		{
			while (!shutdown.WaitOne(1000, false))
			{
				lock (this)
				{
					if (state != RunState.Start)
						continue;

					foreach (Player player in players.ToArray())
					{
						if (player.Application.Monitoring == 0)
							continue;

						bool exited = player.Process.HasExited;
						if (!exited && player.Monitor == null && DateTime.Now >= player.Started.AddSeconds(player.Application.WaitTime))
						{
							player.Monitor = new HangupMonitor(player.Process);
							player.Monitor.Start();
						}
						if (exited || (player.Monitor != null && player.Monitor.HangupDetected))
						{
							ClientEngine.LogError(ErrorType.etError, Globals.ErrorSource, 0,
								"Application " + player.Application.Filename + (exited ? " ended" : " hangs") + ", restart it");
							StopPlayer(player);
							players.Remove(player);
							StartPlayer(player.Application);
						}
					}
				}
			}
		}
	}
}
