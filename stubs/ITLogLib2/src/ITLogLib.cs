// Stands in for iTechSoftware ITLogLib2 (class iTechSoftware.ITLogLib2.ITLogLib). Initialize is the
// library's licence check: this replacement holds no valid key and refuses every key. QuickLog
// appends one line "time<TAB>channel<TAB>source<TAB>level<TAB>message" to <channel>.log in the temp
// folder (Path.GetTempPath(), i.e. $TMPDIR or /tmp on Mono), whether or not Initialize succeeded.
using System;
using System.IO;

namespace iTechSoftware.ITLogLib2
{
    /// <summary>Level of a log line; lvlError is another name for Error.</summary>
    public enum ITLogLevel
    {
        Info,
        Error,
        lvlError = Error
    }

    public class ITLogLib
    {
        private static readonly object s_Lock = new object();

        /// <summary>Licence check of the library: no key is valid here, so it always returns false.</summary>
        public static bool Initialize(string channel, string configFile, string licenseKey)
        {
            return false;
        }

        public static void QuickLog(string channel, string source, string message)
        {
            QuickLog(channel, source, message, ITLogLevel.Info);
        }

        public static void QuickLog(string channel, string source, string message, ITLogLevel level)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}{5}", DateTime.Now,
                channel, source, level == ITLogLevel.Error ? "Error" : "Info", message, Environment.NewLine);
            lock (s_Lock)
                File.AppendAllText(Path.Combine(Path.GetTempPath(), channel + ".log"), line);
        }

        /// <summary>Each line is written and closed at once, so there is nothing left open to close.</summary>
        public static void CloseLogChannel(string channel)
        {
        }
    }
}
