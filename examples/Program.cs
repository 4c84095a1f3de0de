using System;
using System.Linq;

namespace Examples
{
    /// <summary>
    /// One short example per hosted part or library, chosen by the first argument.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string[] rest = args.Skip(1).ToArray();
            switch (args.Length > 0 ? args[0] : "")
            {
                case "updater": return Updater(rest);
                case "debug": return Debug(rest);
                case "remote": return Remote(rest);
            }
            Console.Error.WriteLine("usage: examples.exe updater <startPath> | debug <message> | remote send|vnc <host> <port> <command|password>");
            return 2;
        }

        // what the installer does: point the saved terminal profile at the new install folder
        static int Updater(string[] args)
        {
            new TerminalProfileUpdater.Updater().UpdateTerminalProfile(args[0]);
            return 0;
        }

        // a trace line with its caller, written to the Galsator debug log
        static int Debug(string[] args)
        {
            Galsator.PritaRa.GalsatorDebugCs.GalsatorDebug(string.Join(" ", args));
            return 0;
        }

        // what the admin page does with the remote-access control: a command to the terminal, or a VNC
        // session; the call returns at once and the program ends when its dialog is closed
        static int Remote(string[] args)
        {
            var remote = new evberia.ClientManager.RemoteAccess.RemoteAccess();
            Console.WriteLine("RemoteAccess " + remote.Version);
            if (args[0] == "send")
                remote.SendCommand("T1", args[1], int.Parse(args[2]), args[3]);
            else
                remote.StartVNC("T1", args[1], int.Parse(args[2]), args[3]);
            return 0;
        }
    }
}
