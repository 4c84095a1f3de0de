// Stands in for vncviewer.exe, the VNC viewer that RemoteAccess's VNC.cs starts with
// "-connect host::port -password pwd -nostatus": it records its arguments, one run a line,
// in vncviewer.log beside itself, and exits 0 as a viewer does when its session is closed.
using System;
using System.IO;

namespace VncViewer
{
	public class Program
	{
		public static int Main(string[] args)
		{
			File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vncviewer.log"), string.Join("|", args) + "\n");
			return 0;
		}
	}
}
