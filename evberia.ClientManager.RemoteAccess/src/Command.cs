/*
 * Sends one text command to a terminal over TCP and reports progress through an event. Run opens a
 * TcpClient to the stored host and port, writes the command as ASCII and reads one reply. It
 * raises CommandChangeState before and after each step, and any exception ends the sequence with
 * an error message.
 */
using System;
using System.Text;
using System.Net.Sockets;

namespace evberia.ClientManager.RemoteAccess
{
	public delegate void CommandChangeStateHandler(object o, CommandChangeStateEventArgs e);

	public class Command
	{
		private string m_TerminalID;
		private string m_Host, m_Command;
		private int m_Port;

		public event CommandChangeStateHandler CommandChangeState;

		/// <summary>
		/// Throws ArgumentException for a null or empty host or command and for a port outside 0 to
		/// 65535. The terminal ID is not checked and only appears in messages.
		/// </summary>
		public Command(string terminalID, string host, int port, string command)
		{
			if(host == null || host.Length==0)
			{
				throw new ArgumentException("Host can't be empty");
			}
			if(port < 0 || port > 65535)
			{
				throw new	ArgumentException("Port value must be more than 0 and less than 65536");
			}
			if(command == null || command.Length == 0)
			{
				throw new	ArgumentException("Command can't be empty");
			}

			m_TerminalID = terminalID;
			m_Host		= host;
			m_Port		= port;			
			m_Command	= command;
		}

		public void Run()
		{
			// Lets the catch tell a failed connect, reported with a fixed text, from a later
			// failure, reported with the exception message.
			bool connected = false;
			try
			{
				OnChangeState("Connecting to the terminal " + m_TerminalID +  "...", false);
				using(TcpClient client = new TcpClient(m_Host, m_Port))
				{
					connected = true;
					using(NetworkStream nws = client.GetStream())
					{
						if(nws.CanWrite)
						{
							OnChangeState(string.Format("Sending command {0} to the terminal {1}...", m_Command, m_TerminalID), false);
							byte[] buff = Encoding.ASCII.GetBytes(m_Command);
							nws.Write(buff, 0, buff.Length);

							if(nws.CanRead)
							{
								// Only one Read is made, so the state text is whatever the first
								// read returns, at most 100 bytes. A read of 0 bytes gives an
								// empty state text.
								buff = new byte[100];
								int n = nws.Read(buff, 0, buff.Length);
								OnChangeState("Received state: " + Encoding.ASCII.GetString(buff, 0, n), false);
							}	
						}
						OnChangeState("Disconnecting...", false);
					}
				}
				OnChangeState("Disconnected", false);
			}
			catch(Exception ex)
			{
				OnChangeState(connected ? ex.Message : "Connection can't be established", true);
			}
		}

		/// <summary>
		/// Handlers run synchronously on the thread that called Run, and the sender passed is a new
		/// object rather than this command.
		/// </summary>
		private void OnChangeState(string message, bool error)
		{
			if(CommandChangeState!=null)
			{
				CommandChangeStateEventArgs e = new CommandChangeStateEventArgs(message, error);
				CommandChangeState(new Object(), e);
			}
		}
	}

	public class CommandChangeStateEventArgs : EventArgs
	{
		public readonly string Message;
		public readonly bool Error;

		public CommandChangeStateEventArgs(string message, bool error)
		{
			Message = message;
			Error	= error;
		}
	}
}
