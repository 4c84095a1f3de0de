/*
 * Appends timestamped debug lines, tagged with the caller's file, member and line, to a per-day
 * log file under the machine-wide application data folder, echoing each line to Trace first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace Galsator.PritaRa
{
    public static class GalsatorDebugCs
    {
        /// <summary>
        /// Calls, including evaluation of their arguments, are omitted unless the calling code is
        /// built with GALSATOR_DEBUG_RUNTIME defined.
        /// </summary>
        [Conditional("GALSATOR_DEBUG_RUNTIME")]
        static public void
            GalsatorDebug(String message = "",
                   [CallerMemberName]string memberName = "",
                   [CallerFilePath] string sourceFilePath = "",
                   [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Produces one CRLF-terminated line, e.g. "14:03:07 [Foo.cs][Run][L:42] #### started".
            var logInput = DateTime.Now.ToString("HH:mm:ss") + " " + "[" + Path.GetFileName(sourceFilePath) + "]" + "[" + memberName +
                      "][L:" + sourceLineNumber + "] #### " + message + "\r\n";

            var galsatorLogFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"Northwind Systems");

            galsatorLogFilePath = Path.Combine(galsatorLogFilePath, "Northwind client service");
            // The local date in the name starts a new file each day.
            galsatorLogFilePath = Path.Combine(galsatorLogFilePath, "M-LoggerCs-" + DateTime.Now.ToString("yyyy-MM-dd") +
                                            ".log");

            Trace.WriteLine("[GalsatorDebugCs] " + logInput);

            try
            {
                // Append creates the file but not missing folders, so the folder is ensured first.
                Directory.CreateDirectory(Path.GetDirectoryName(galsatorLogFilePath));
                File.AppendAllText(galsatorLogFilePath, logInput);
            }
            catch (Exception ex)
            {
                // Write failures are reported only to Trace and not rethrown to the caller.
                Trace.WriteLine("GalsatorDebugCs: Failed to write file, exception: " + ex.Message);
            }
        }
    }

}
