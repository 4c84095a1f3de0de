/*
 * Launches a VNC viewer executable found beside the assembly, waits for it to exit and maps the
 * outcome to VncErrorEnum. The constructor checks the host, port and password. Run builds the
 * command line from those values, quoting each one for Windows argument parsing. In every outcome
 * it tries to kill a viewer that is still running and to release the Process handle.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace evberia.ClientManager.RemoteAccess
{
	public enum VncErrorEnum
	{
		VncOK    = 0,
		VncNotFound,
		VncError
	}

	public class VNC
	{
		private const string VNC_VIEWER	= "vncviewer.exe";
		private string m_Host,
					   m_Password;
		private int m_Port;

		public VNC(string Host, int Port, string Password)
		{
			if(Host == null || Host.Length==0)
			{
				throw new ArgumentException("Host can't be empty");
			}
			if(Port < 0 || Port > 65535)
			{
				throw new	ArgumentException("Port value must be more than 0 and less than 65536");
			}
			if(Password == null || Password.Length == 0)
			{
				throw new	ArgumentException("Password can't be empty");
			}
 
			m_Host		= Host;
			m_Port		= Port;			
			m_Password	= Password;
		}

		public VncErrorEnum Run()
		{
			Process p = null;
			try
			{
				string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				// When the folder name ends in "debug", the viewer is looked up four levels above
				// that folder.
				if(path.ToLower().EndsWith("debug")) // Application runs under Visual Studio
				{
					path = Path.Combine(path, @"..\..\..\..\");
				}

				path = Path.Combine(path, VNC_VIEWER);

				ProcessStartInfo pi = new ProcessStartInfo();
				pi.FileName = path;
				pi.Arguments = BuildCmdArguments();
			
				p = Process.Start(pi);

				p.WaitForExit();
				if(p.ExitCode == 0)
				{
					return VncErrorEnum.VncOK;
				}
				else
				{
					return VncErrorEnum.VncError;
				}

			}
			catch(System.ComponentModel.Win32Exception)
			{
				// Process.Start throws Win32Exception when the file cannot be started, which is
				// reported as a missing viewer.
				return VncErrorEnum.VncNotFound;
			}
			catch(Exception)
			{
				return VncErrorEnum.VncError;
			}
			finally
			{
				try
				{
					// A process still running here means an exception came after the start, so it
					// is killed before its handle is closed.
					if(p!= null && !p.HasExited)
					{
						p.Kill();
					}

					if(p != null)
					{
						p.Close();
					}
				}
				catch{}
			}
		}

		private string BuildCmdArguments()
		{
			StringBuilder sb = new StringBuilder();
			// Host and port form one argument: host pc1 and port 5900 give "-connect pc1::5900".
			sb.AppendFormat(" -connect {0}", QuoteArgument(m_Host + "::" + m_Port));
			sb.AppendFormat(" -password {0}", QuoteArgument(m_Password));
			sb.Append(" -nostatus");
			return sb.ToString();
		}

		private static string QuoteArgument(string value)
		{
			// Values with no whitespace or double quote are returned unchanged.
			if(value.IndexOfAny(new char[]{' ', '\t', '\r', '\n', '"'}) < 0)
			{
				return value;
			}

			StringBuilder sb = new StringBuilder("\"");
			int backslashes = 0;
			foreach(char ch in value)
			{
				if(ch == '\\')
				{
					backslashes++;
					continue;
				}
				// Follows the Windows parser's backslash rules: a run of backslashes before a
				// quote is doubled plus one to escape the quote, and other runs are kept as they
				// are.
				sb.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
				sb.Append(ch);
				backslashes = 0;
			}
			// Trailing backslashes are doubled so the closing quote is not escaped: for example, a
			// b\ becomes "a b\\".
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
			return sb.ToString();
		}
	}
}
