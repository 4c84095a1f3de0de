using System;

namespace Examples
{
    static partial class Program
    {
        // a trace line with its caller, written to the Galsator debug log
        static int Debug(string[] args)
        {
            Galsator.PritaRa.GalsatorDebugCs.GalsatorDebug(string.Join(" ", args));
            return 0;
        }
    }
}
