// Stands in for a player application of the terminal profile (player.exe, a presentation or web
// player), which the client engine's PlayerManager starts with the key file of the playing content.
// It records the file it was given, one run a line ("(none)" without one), in player.log beside
// itself (players started together take turns), and shows that file's path in a full-screen
// window until it is closed or ended.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Player
{
	public class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			string file = args.Length > 0 ? args[0] : "(none)";
			byte[] line = Encoding.UTF8.GetBytes(file + "\n");
			using (FileStream log = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "player.log"), FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
			{
				// players started together write in turn (the system drops the lock of a player that ends)
				while (!TryLock(log))
					Thread.Sleep(10);
				log.Seek(0, SeekOrigin.End);
				log.Write(line, 0, line.Length);
				log.Flush();
				log.Unlock(0, 1);
			}

			Form form = new Form { Text = "player display window", WindowState = FormWindowState.Maximized, BackColor = Color.Black };
			form.Controls.Add(new Label { Text = "Playing: " + file, Dock = DockStyle.Fill, ForeColor = Color.White,
				Font = new Font(FontFamily.GenericSansSerif, 20), TextAlign = ContentAlignment.MiddleCenter });
			Application.Run(form);
			return 0;
		}

		static bool TryLock(FileStream stream)
		{
			try
			{
				stream.Lock(0, 1);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}
	}
}
