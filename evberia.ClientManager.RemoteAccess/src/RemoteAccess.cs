/*
 * A COM-visible component that opens a DlgOperation window for either a VNC session or a single
 * terminal command. Each accepted request starts a new thread that shows the dialog modally. While
 * that thread is alive, any further request only brings the open dialog to the front. The
 * parameters are stored in fields before the thread starts and are read by it, and through
 * IObjectSafety the class reports no safety options and refuses requests to enable them.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace evberia.ClientManager.RemoteAccess
{
	/// <summary>
	/// A fixed GUID gives COM clients a stable identity for this interface.
	/// </summary>
	[Guid("9E075EAE-FFB8-483d-9572-4719A480AEA3")]
	public interface IRemoteAccess
	{
		string Version{get;}
		void StartVNC(string terminalId, string host, int port, string password);
		void SendCommand(string terminalId, string host, int port, string command);
	}

	/// <summary>
	/// Declares the standard COM IObjectSafety interface. PreserveSig makes the HRESULT the int
	/// return value, so failures are returned rather than thrown.
	/// </summary>
	[ComImport]
	[Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IObjectSafety
	{
		[ PreserveSig ]
		int GetInterfaceSafetyOptions( ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions );

		[PreserveSig]
		int SetInterfaceSafetyOptions( ref Guid riid, int dwOptionSetMask, int dwEnabledOptions );
	}


	[ComVisible(true), Guid("6AD22010-A723-44c3-A95C-0506AF501C3A")]
	public class RemoteAccess:IRemoteAccess, IObjectSafety
	{
		private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
		private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;

		private const int S_OK = 0;
		private const int E_FAIL = unchecked((int)0x80004005);
		private Thread m_Thread;
		private string m_TerminalID;
		private string m_Host;
		private int m_Port;
		private string m_Password;
		private string m_Command;
		private DlgOperation m_DlgOperation;

		public RemoteAccess()
		{}

		public string Version
		{
			get
			{
				return typeof(RemoteAccess).Assembly.GetName().Version.ToString();
			}
		}

		public void StartVNC(string terminalID, string host, int port, string password)
		{
			// Fields are overwritten only when no operation thread is alive, so a running thread
			// keeps the values it started with.
			if(m_Thread == null || m_Thread.IsAlive == false)
			{
				m_TerminalID = terminalID;
				m_Host		= host;
				m_Port		= port;
				m_Password  = password;
				m_Thread	= new Thread(new ThreadStart(VNCThread));
				m_Thread.Start();
			}
			else
			{
				// The field is copied to a local because the worker thread sets it to null when
				// the dialog closes. BeginInvoke runs Activate on the dialog's own thread without
				// blocking the caller.
				DlgOperation dlg = m_DlgOperation;
				if(dlg != null && dlg.IsHandleCreated)
					dlg.BeginInvoke(new MethodInvoker(dlg.Activate));
			}
		}


		public void SendCommand(string terminalID, string host, int port, string command)
		{
			if(m_Thread == null || m_Thread.IsAlive == false)
			{
				m_TerminalID = terminalID;
				m_Host		= host;
				m_Port		= port;
				m_Command	= command;
				m_Thread	= new Thread(new ThreadStart(CommandThread));
				m_Thread.Start();
			}
			else
			{
				DlgOperation dlg = m_DlgOperation;
				if(dlg != null && dlg.IsHandleCreated)
					dlg.BeginInvoke(new MethodInvoker(dlg.Activate));
			}
		}

		private void VNCThread()
		{
			try
			{
				m_DlgOperation = new DlgOperation(DlgOperation.DlgTypeEnum.VNC,
											  m_TerminalID,
											  m_Host,
											  m_Port,
											  "",
											  m_Password);

				// ShowDialog runs the message loop on this thread and returns when the form
				// closes.
				m_DlgOperation.ShowDialog();
				m_DlgOperation = null;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Internal error: \r\n" + ex.Message, "Remote access", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void CommandThread()
		{
			try
			{
				m_DlgOperation = new DlgOperation(DlgOperation.DlgTypeEnum.SendCommand,
												  m_TerminalID,
												  m_Host,
												  m_Port,
												  m_Command,
												  "");

				m_DlgOperation.ShowDialog();
				m_DlgOperation = null;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Internal error: \r\n" + ex.Message, "Remote access", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#region IObjectSafety Members

		// it starts remote sessions and sends commands to any host: not safe for untrusted callers or data
		public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			// Reports that no safety options are supported and none are enabled.
			pdwSupportedOptions = 0;
			pdwEnabledOptions = 0;
			return S_OK;
		}

		public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
		{
			// Fails if any requested option is also enabled. For example, mask 3 with enabled 1
			// gives 1 and E_FAIL, while mask 3 with enabled 0 gives 0 and S_OK.
			return (dwOptionSetMask & dwEnabledOptions & (INTERFACESAFE_FOR_UNTRUSTED_DATA | INTERFACESAFE_FOR_UNTRUSTED_CALLER)) == 0 ? S_OK : E_FAIL;
		}

		#endregion
	}

}
