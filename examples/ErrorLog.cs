using System;
using System.Linq;

namespace Examples
{
    static partial class Program
    {
        // an entry in the terminal's error log
        static int ErrorLog(string[] args)
        {
            new ClientLibraryNet.ErrorLogObject(args[0]).LogError(ClientLibraryNet.ErrorType.etInfo, "examples", 0, string.Join(" ", args.Skip(1)));
            return 0;
        }
    }
}
