using System;

namespace Examples
{
    static partial class Program
    {
        // a saved terminal profile as clientservice loads it: where it connects and what it starts
        static int Profile(string[] args)
        {
            ProfileLibraryNet.TerminalProfile profile = new ProfileLibraryNet.TerminalProfileClass();
            profile.Load(args[0], "");
            Console.WriteLine("terminal server: " + profile.TerminalServer.Host);
            for (int i = 1; i <= profile.Applications.Count; i++)
                Console.WriteLine("application: " + profile.Applications[i].Path + " (wait " + profile.Applications[i].WaitTime + " s)");
            for (int i = 1; i <= profile.Logging.ExternLogs.Count; i++)
                Console.WriteLine("extern log: " + profile.Logging.ExternLogs[i].LogPath);
            Console.WriteLine("autostart: " + profile.Autostart.StarterApp + ", " + profile.Autostart.LaunchApp);
            return 0;
        }
    }
}
