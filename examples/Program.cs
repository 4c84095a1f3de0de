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
            }
            Console.Error.WriteLine("usage: examples.exe updater <startPath> | debug <message>");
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
    }
}
