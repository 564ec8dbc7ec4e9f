/*
 * Any failure to create the log file is absorbed, leaving a logger that silently ignores Add
 * instead of throwing.
 */
using System;
using System.IO;

namespace IxreLio.DORMELIASettings
{
    /// <summary>
    /// Logs timestamped lines to IxreLio_Log.txt in the given folder, replacing any earlier file.
    /// </summary>
    public class Logger
    {
        private const string _log_file = "\\IxreLio_Log.txt";

        StreamWriter Log { get; set; }

        public Logger(string parentFolder)
        {
            try
            {
                // The file name already begins with a backslash, so parentFolder is joined without
                // a separator of its own.
                Log = File.CreateText(parentFolder + _log_file);
            }
            catch (Exception)
            {
                Log = null;
            }
        }

        public void Add(string message)
        {
            if (Log == null)
                return;
            // The lock serializes concurrent Add calls, and flushing each line keeps the file
            // current even if Close is never called; stamps carry the time only, in the current
            // culture's long format.
            lock (Log)
            {
                string line = DateTime.Now.ToLongTimeString() + " " + message + "\n";
                Log.Write(line);
                Log.Flush();
            }
        }

        public void Close()
        {
            Log?.Close();
        }
    }
}
