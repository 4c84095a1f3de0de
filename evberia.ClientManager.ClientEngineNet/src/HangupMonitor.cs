/*
 * Detects whether a process has stopped responding by sending a no-op message, with a timeout, to
 * the windows of each of its threads. Start runs a background loop that checks once a second until
 * Stop signals the shutdown event and joins the thread. The static EnumThreadWindows callback
 * cannot see instance state, so it finds its request in a shared table keyed by process id, which
 * is passed as the callback's lParam. Once a hangup is seen, the loop stops checking and
 * HangupDetected stays true.
 */
using System;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Threading;
using System.Runtime.InteropServices;

namespace evberia.ClientManager.ClientEngineNet
{
	public class HangupMonitor : IDisposable
	{
		[Flags()]
		private enum SendMessageTimeoutFlags : uint
		{
			SMTO_NORMAL = 0x0,
			SMTO_BLOCK = 0x1,
			SMTO_ABORTIFHUNG = 0x2,
			SMTO_NOTIMEOUTIFNOTHUNG = 0x8
		}
		private const int WM_NULL = 0x0;
		/// <summary>
		/// The time in milliseconds a window may take to answer before it counts as hung; one check
		/// can block this long for each window.
		/// </summary>
		private const int hangupTimeout = 10000;
		private struct HangupWindowStruct
		{
			public int hwnd;
		}
		public delegate int CallBack(int hwnd, int lParam);

		private bool disposed;
		private AutoResetEvent shutdown;
		private Thread monitorThread;
		private bool hangupDetected;
		private Process process;
		/// <summary>
		/// Shared by all monitors. Only one check per process id can be in progress at a time,
		/// because ListDictionary.Add throws on a duplicate key.
		/// </summary>
		private static ListDictionary requests = new ListDictionary();

		[DllImport("user32")] 
		public static extern int EnumThreadWindows(int threadID,CallBack enumProc,int lParam);
		[DllImport("user32.dll", SetLastError=true, CharSet=CharSet.Auto)]
		private static extern IntPtr SendMessageTimeout(int hWnd,int Msg, int wParam, int lParam, SendMessageTimeoutFlags fuFlags, int uTimeout, out UIntPtr lpdwResult);
		
		public HangupMonitor(Process process)
		{
			this.process = process;
			shutdown = new AutoResetEvent(false);
		}

		~HangupMonitor()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					Stop();
				}
				disposed = true;
			}
		}

		public bool HangupDetected
		{
			get
			{
				lock(this)
				{
					return hangupDetected;
				}
			}
		}

		public void Start()
		{
			monitorThread = new Thread(new ThreadStart(MonitorHangup));
			monitorThread.Start();
		}

		/// <summary>
		/// Start must have run first, since this joins monitorThread; it blocks until the current
		/// check finishes.
		/// </summary>
		public void Stop()
		{
			shutdown.Set();
			monitorThread.Join();
		}

		//note:  don't use hash table because of possibility of thread switching within the EnumThreadWindows procedure
		private static int FindWindowProc(int hwnd, int pid)
		{
			HangupWindowStruct hws;
			lock (requests)
			{
				//retrieve the value associated with the requested process id
				hws = (HangupWindowStruct)requests[pid];
			}

			UIntPtr result;
			// WM_NULL does nothing. SMTO_ABORTIFHUNG returns at once for a window that is already
			// hung; otherwise the call waits up to hangupTimeout. A zero return means no reply
			// came in time, or the call failed.
			IntPtr status = SendMessageTimeout(hwnd, WM_NULL, 0, 0, SendMessageTimeoutFlags.SMTO_BLOCK | SendMessageTimeoutFlags.SMTO_ABORTIFHUNG, hangupTimeout, out result);
			if (status == IntPtr.Zero)
			{
				// The struct is an unboxed copy, so the hwnd must be written back into the table.
				// Returning 0 ends the enumeration of this thread's windows.
				hws.hwnd = hwnd;
				lock(requests)
				{
					requests[pid] = hws;
				}
				return 0;
			}
			return 1;
		}

		private static bool CheckHangup(Process process)
		{
			//add an entry for this process
			HangupWindowStruct hws = new HangupWindowStruct();
			lock (requests)
			{
				requests.Add(process.Id, hws);
			}

			try
			{
				foreach (ProcessThread thread in process.Threads)
				{
					EnumThreadWindows(thread.Id, new CallBack(HangupMonitor.FindWindowProc), process.Id);
					lock (requests)
					{
						hws = (HangupWindowStruct)requests[process.Id];
						// Checked after each thread, so the scan stops at the first thread that
						// has an unresponsive window.
						if (hws.hwnd > 0)
						{
                            iTechSoftware.ITLogLib2.ITLogLib.QuickLog(ClientEngine.ErrorSource, "HangupMonitor", "Hangup detected");
							requests.Remove(process.Id);
							return true;
						}
					}
				}
			}
			catch (InvalidOperationException)
			{
				//the process has exited while it was checked: it does not hang
			}
			lock (requests)
			{
				requests.Remove(process.Id);
			}
			return false;
		}

		private void MonitorHangup()
		{
            iTechSoftware.ITLogLib2.ITLogLib.QuickLog(ClientEngine.ErrorSource, "HangupMonitor", "MonitorHangup thread started");
			while(!shutdown.WaitOne(1000, false))
			{
				lock(this)
				{
					if (hangupDetected)
					{
						// Latched: after one detection no further checks run and the flag stays
						// set.
						continue;
					}
				}
				bool detected = CheckHangup(process);
				lock(this)
				{
					hangupDetected = detected;
				}
			}
            iTechSoftware.ITLogLib2.ITLogLib.QuickLog(ClientEngine.ErrorSource, "HangupMonitor", "MonitorHangup thread end");
		}	
    }
}
