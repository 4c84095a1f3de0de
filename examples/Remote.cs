using System;

namespace Examples
{
    static partial class Program
    {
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
