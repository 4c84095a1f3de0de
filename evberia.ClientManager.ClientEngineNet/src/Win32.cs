using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace evberia.ClientManager.ClientEngineNet.Win32
{
	public delegate void MessageEventsHandler(object sender, ref Message msg, ref bool handled);

	public enum WM
	{
		WM_HOTKEY = 0x0312
	}

	/// <summary>
	/// Window without a form that hands the messages it receives (e.g. hot-keys) to ProcessMessage.
	/// </summary>
	public class NativeWindowWithEvent : NativeWindow
	{
		public event MessageEventsHandler ProcessMessage;

		/// <summary>
		/// Creates the window, so that hot-keys can be registered for its handle.
		/// </summary>
		public void RegisterRawInputDevice()
		{
			if (Handle == IntPtr.Zero)
				CreateHandle(new CreateParams { Caption = string.Empty });
		}

		protected override void WndProc(ref Message m)
		{
			bool handled = false;
			if (ProcessMessage != null)
				ProcessMessage(this, ref m, ref handled);
			if (!handled)
				base.WndProc(ref m);
		}
	}

	public class WinAPI
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int FindWindow(string className, string windowName);

		[DllImport("user32.dll")]
		public static extern int ShowWindow(int hwnd, int cmdShow);

		/// <summary>
		/// modifiers: 1 = Alt, 2 = Ctrl, 4 = Shift (MOD_*), key: virtual key code
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool RegisterHotKey(IntPtr hwnd, int id, int modifiers, int key);
	}
}
