/*
 * Full-screen lock form that covers the primary screen with a local HTML page and hides the
 * Windows taskbar when the parent PlayerManager is in the Stop state. UpdateDisplay reads the
 * parent's RunState and sets screen and taskbar visibility to match. It runs forced on Load, and
 * again whenever a hotkey changes the parent's active state. Two global hotkeys from the profile
 * are registered on a separate native window, whose message event sends WM_HOTKEY back to this
 * form. Turning monitoring off can require a password entered in a modal unlock dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace evberia.ClientManager.ClientEngineNet
{
	public class DisplayLock : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The values double as the hotkey ids passed to RegisterHotKey, so the wParam of WM_HOTKEY
		/// maps straight back to an action.
		/// </summary>
		private enum HotkeyAction
		{
			EnableMonitoring = 0,
			DisableMonitor = 1
		};
		private delegate void ShowDelegate(bool show);

		ProfileLibraryNet.DesktopProtection profile = null;
		private PlayerManager parent = null;
		private evberia.ClientManager.ClientEngineNet.Win32.NativeWindowWithEvent nativeWindow = null;
		/// <summary>
		/// Set once from the profile; it decides whether the Stop state shows the lock screen or
		/// leaves the desktop usable.
		/// </summary>
		private bool displayMaintenanceScreen = true;
		/// <summary>
		/// The last state acted on; UpdateDisplay compares against it to skip repeated work.
		/// </summary>
		private RunState parentState = RunState.Start;
		private string screenFile = @"HTML\OutOfService.html";
		private AxSHDocVw.AxWebBrowser axWebBrowser;
		/// <summary>
		/// Non-null only while the unlock dialog is open, which stops a second hotkey press from
		/// opening another one.
		/// </summary>
		private UnlockDialog dlgUnlock = null;

		public DisplayLock(PlayerManager parent, ProfileLibraryNet.DesktopProtection profile)
		{
			InitializeComponent();
			this.parent = parent;
			this.profile = profile;

		    displayMaintenanceScreen = (profile.DisplayMaintenanceScreenAtStartup != 0);

			object navFlags = 0;
			object targetFrameName = string.Empty; 
			object postdata = string.Empty; 
			object headers = string.Empty;
			string openUrl = System.IO.Path.Combine(ClientEngine.ApplicationDir, screenFile);
			axWebBrowser.Navigate(openUrl, ref navFlags, ref targetFrameName, ref postdata, ref headers); 

			nativeWindow = new Win32.NativeWindowWithEvent();
			nativeWindow.RegisterRawInputDevice();
			nativeWindow.ProcessMessage += new Win32.MessageEventsHandler(nativeWindow_ProcessMessage);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DisplayLock));
			this.axWebBrowser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// axWebBrowser
			// 
			this.axWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axWebBrowser.Enabled = true;
			this.axWebBrowser.Location = new System.Drawing.Point(0, 0);
			this.axWebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser.OcxState")));
			this.axWebBrowser.Size = new System.Drawing.Size(272, 221);
			this.axWebBrowser.TabIndex = 0;
			// 
			// DisplayLock
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(272, 221);
			this.Controls.Add(this.axWebBrowser);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DisplayLock";
			this.ShowInTaskbar = false;
			this.Text = "DisplayLock";
			this.Load += new System.EventHandler(this.DisplayLock_Load);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser)).EndInit();
			this.ResumeLayout(false);

		}

		private void DisplayLock_Load(object sender, System.EventArgs e)
		{
			UpdateDisplay(true);
			// Ids 0 and 1 come from HotkeyAction; the profile supplies the modifier flags and the
			// key.
			RegisterHotkey(HotkeyAction.EnableMonitoring, this.profile.EnableAppMonitoringShortcutShift, this.profile.EnableAppMonitoringShortcutKey);
			RegisterHotkey(HotkeyAction.DisableMonitor, this.profile.DisableAppMonitoringShortcutShift, this.profile.DisableAppMonitoringShortcutKey);
            iTechSoftware.ITLogLib2.ITLogLib.QuickLog(ClientEngine.ErrorSource, "DisplayLock", "Display lock started, display at startup is " + displayMaintenanceScreen.ToString());
		}

		private void nativeWindow_ProcessMessage(object sender, ref System.Windows.Forms.Message msg, ref bool handled)
		{
			switch( msg.Msg )
			{
				case (int)Win32.WM.WM_HOTKEY:
					HotkeyAction action = (HotkeyAction)(int)msg.WParam;
					switch(action)
					{
						case HotkeyAction.EnableMonitoring:
							handled = true;
							// When both shortcuts are the same combination, the second
							// registration cannot succeed, so this id works as a toggle: it
							// disables monitoring when the parent is active and enables it
							// otherwise.
							if (parent.Active && this.profile.EnableAppMonitoringShortcutKey == this.profile.DisableAppMonitoringShortcutKey 
								&& this.profile.EnableAppMonitoringShortcutShift == this.profile.DisableAppMonitoringShortcutShift )
							{
								DisableMonitoring();
							}
							else
							{
								EnableMonitoring();
							}
							break;

						case HotkeyAction.DisableMonitor:
							DisableMonitoring();
							handled = true;
							break;
					}
					break;
			}
			
		}

		public void CloseDisplay()
		{
			ShowDisplay(false);
			ShowTaskbar(true);
			PlayerManager.RefreshTaskbar();
			iTechSoftware.ITLogLib2.ITLogLib.QuickLog(ClientEngine.ErrorSource, "DisplayLock", "Display closed");
		}

		public void UpdateDisplay(bool forceUpdate)
		{
			RunState state = parent.State;
			// forceUpdate bypasses the change check. A state that matches no case changes nothing
			// on screen but is still recorded.
			if (state != this.parentState || forceUpdate)
			{
				switch(state)
				{
					case RunState.Start:
						ShowDisplay(false);
						ShowTaskbar(false);
						break;

					case RunState.Passive:
						ShowDisplay(false);
						ShowTaskbar(true);
						PlayerManager.RefreshTaskbar();
						break;

					case RunState.Stop:
						if (displayMaintenanceScreen)
						{
							ShowDisplay(true);
							ShowTaskbar(false);
						}
						else
						{
							ShowDisplay(false);
							ShowTaskbar(true);
							PlayerManager.RefreshTaskbar();
						}
						break;
				}

				this.parentState = state;
                iTechSoftware.ITLogLib2.ITLogLib.QuickLog(ClientEngine.ErrorSource, "DisplayLock", "Display state update, state is " + state + ", display enabled is " + displayMaintenanceScreen);
			}
		}

		private void ShowTaskbar(bool show)
		{
			// Shell_TrayWnd is the taskbar's window class; ShowWindow with 1 shows it and 0 hides
			// it.
			int Handle = Win32.WinAPI.FindWindow("Shell_TrayWnd","");
			int uCmdShow = show ? 1 : 0;
			Win32.WinAPI.ShowWindow(Handle, uCmdShow);
		}

		private void ShowDisplay(bool show)
		{
			// When called off the UI thread, the call is re-run on the UI thread through a
			// blocking Invoke, and only that run touches the form.
			if(this.InvokeRequired)
			{
				ShowDelegate sd = new ShowDelegate(ShowDisplay);
				this.Invoke(sd, new object[]{show});
				return;
			}

			Top = 0;
			Left = 0;
			if (show)
			{
				Width  = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
				Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
				this.Show();
				this.TopMost = true;
			}
			else
			{
				Width = 0;
				Height = 0;
				this.Hide();
				this.TopMost = false;
			}
		}

		private void RegisterHotkey(HotkeyAction action, int modifiers, int key)
		{
			Win32.WinAPI.RegisterHotKey(nativeWindow.Handle, (int)action, modifiers, key);
		}

		private void EnableMonitoring()
		{
			// Already active: nothing to do, so repeated presses don't call SetActive again.
			if (parent.Active)
				return;	

			parent.SetActive(true, true);
			// Not forced, so the display changes only if SetActive actually moved the parent to a
			// new RunState.
			UpdateDisplay(false);
		}

		private void DisableMonitoring()
		{
			if (!parent.Active || dlgUnlock != null)
				return;

			bool dlgResult = true;
			// The password prompt appears only when the startup maintenance screen is configured
			// and a password is set; otherwise disabling goes ahead at once.
			if (profile.DisplayMaintenanceScreenAtStartup != 0 && profile.ExitMaintenanceScreenPassword.Length > 0)
			{
				dlgUnlock = new UnlockDialog(profile.ExitMaintenanceScreenPassword);
				bool topMost = TopMost;
				// The previous TopMost value is restored once ShowDialog returns.
				TopMost = true;
				dlgUnlock.ShowDialog(this);
				TopMost = topMost;
				dlgResult = dlgUnlock.DialogResult == DialogResult.OK;
				dlgUnlock = null;
			}
			
			this.Invalidate();
			if (dlgResult)
			{
				parent.SetActive(false, true);
				UpdateDisplay(false);
			}
			else
			{
				// After a wrong or cancelled unlock the parent stays active, and the form only
				// loses its topmost flag.
				this.TopMost = false;
			}
		}
	}
}
