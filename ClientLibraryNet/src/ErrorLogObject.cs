using System;
using System.IO;

namespace ClientLibraryNet
{
    /// <summary>
    /// Type of an error log entry. ClientEngineNet uses the et* names, LogTransferClient the Error_* names for the same two types.
    /// </summary>
    public enum ErrorType
    {
        etInfo,
        etError,
        Error_Info = etInfo,
        Error_Serious = etError
    }

    /// <summary>
    /// The terminal's error log: one typed, timestamped line per entry, appended to the file the host names.
    /// </summary>
    public class ErrorLogObject
    {
        private readonly string logFile;

        public ErrorLogObject(string logFile)
        {
            this.logFile = logFile;
        }

        public void LogError(ErrorType type, string source, int code, string text)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}\t{4}{5}",
                DateTime.Now, type == ErrorType.etError ? "Error" : "Info", source, code, text, Environment.NewLine);

            // the engine and the log transfer log from several threads
            lock (this)
            {
                File.AppendAllText(logFile, line);
            }
        }
    }
}
