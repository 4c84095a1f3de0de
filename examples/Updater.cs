using System;

namespace Examples
{
    static partial class Program
    {
        // what the installer does: point the saved terminal profile at the new install folder
        static int Updater(string[] args)
        {
            new TerminalProfileUpdater.Updater().UpdateTerminalProfile(args[0]);
            return 0;
        }
    }
}
