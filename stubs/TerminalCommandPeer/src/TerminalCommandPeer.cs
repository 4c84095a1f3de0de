// Stands in for the terminal-side command listener that RemoteAccess's Command.cs talks to: a plain TCP
// peer on 127.0.0.1 that accepts a connection, reads the command once, answers at once with
// a short ASCII status made from it ("OK <command>", at most 100 bytes) and closes.
// Usage: TerminalCommandPeer.exe <port>   (0 picks a free port; the port in use is printed)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace TerminalCommandPeer
{
	public class Peer
	{
		public static int Main(string[] args)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Console.WriteLine(((IPEndPoint)listener.LocalEndpoint).Port);
			Serve(listener);
			return 0;
		}

		/// <summary>
		/// Answers one connection after the other until the listener is stopped.
		/// </summary>
		public static void Serve(TcpListener listener)
		{
			while(true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch(SocketException)
				{
					return;
				}
				catch(ObjectDisposedException)
				{
					return;
				}
				try
				{
					using(client)
					using(NetworkStream nws = client.GetStream())
					{
						byte[] buff = new byte[1024];
						int n = nws.Read(buff, 0, buff.Length);
						string state = "OK " + Encoding.ASCII.GetString(buff, 0, n);
						byte[] reply = Encoding.ASCII.GetBytes(state.Length > 100 ? state.Substring(0, 100) : state);
						nws.Write(reply, 0, reply.Length);
					}
				}
				catch(IOException)
				{
					// the client went away: serve the next one
				}
			}
		}
	}
}
