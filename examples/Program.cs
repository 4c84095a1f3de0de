using System;
using System.Linq;
using System.Reflection;

namespace Examples
{
    /// <summary>
    /// One short example per hosted part or library, chosen by the first argument:
    /// each is a static method of this class (one file each), named like the argument.
    /// </summary>
    static partial class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            MethodInfo example = args.Length == 0 ? null : typeof(Program).GetMethod(args[0],
                BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.IgnoreCase, null, new[] { typeof(string[]) }, null);
            if (example == null || example.Name == "Main")
            {
                Console.Error.WriteLine("usage: examples.exe <example> [arguments], examples: " + string.Join(", ",
                    typeof(Program).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                    .Where(m => m.Name != "Main" && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(string[]) }))
                    .Select(m => m.Name.ToLower())));
                return 2;
            }
            return (int)example.Invoke(null, new object[] { args.Skip(1).ToArray() });
        }
    }
}
