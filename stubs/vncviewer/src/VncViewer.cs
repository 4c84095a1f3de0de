// Stands in for vncviewer.exe, the VNC viewer that 008 VNC.cs starts with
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
			// Mono hands on the path VNC.cs built, "..\" and all: turn its separators round
			string folder = AppDomain.CurrentDomain.BaseDirectory.Replace('\\', Path.DirectorySeparatorChar);
			File.AppendAllText(Path.Combine(folder, "vncviewer.log"), string.Join("|", args) + "\n");
			return 0;
		}
	}
}
