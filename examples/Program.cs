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
                case "profile": return Profile(rest);
                case "errorlog": return ErrorLog(rest);
                case "timezone": return TimeZone(rest);
            }
            Console.Error.WriteLine("usage: examples.exe updater <startPath> | debug <message> | profile <file> | errorlog <file> <text> | timezone <index>");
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

        // an entry in the terminal's error log
        static int ErrorLog(string[] args)
        {
            new ClientLibraryNet.ErrorLogObject(args[0]).LogError(ClientLibraryNet.ErrorType.etInfo, "examples", 0, string.Join(" ", args.Skip(1)));
            return 0;
        }

        // the current local time of a terminal by its time-zone index, as the content server reckons it
        static int TimeZone(string[] args)
        {
            TimeZoneLibraryNet.ITimeZones zones = new TimeZoneLibraryNet.TimeZonesClass();
            zones.Load();
            TimeZoneLibraryNet.ITimeZone zone = zones[int.Parse(args[0])];
            Console.WriteLine(zone == null ? "unknown time-zone index" : zone.ConvertUTCToLocal(DateTime.UtcNow).ToString("yyyy-MM-dd HH:mm:ss"));
            return zone == null ? 1 : 0;
        }
    }
}
