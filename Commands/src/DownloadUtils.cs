/*
 * Moves files over a socket. Download reads a size and then chunks of data into a new file. Upload
 * sends a whole file and retries when the send fails.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Commands
{
    public static class DownloadUtils
    {
        #region Consts

        private const int _attempts = 10;
        private const int _sleep = 500; // 0.5 second
        private const long _bufferSize = 20000;

        #endregion

        #region Methods

        public static void Download(string target, Socket s, IUpdater? updater)
        {
            // The size arrives as a double; adding 0.5 before truncating rounds it, so 1023.6
            // becomes 1024.
            long size = (long)(SocketUtils.getDouble(s) + 0.5); // rounding

            if (updater != null)
                updater.SetTotalSize(size);

            byte[] buffer = new byte[_bufferSize];
            // File.Create truncates any existing file. On failure the partial file stays on disk,
            // since only the stream is closed.
            FileStream fs = File.Create(target);
            long loaded = 0;
            bool work = true;
            try
            {
                while ((loaded < size) && work)
                {
                    int l = SocketUtils.getBuffer(s, buffer, false, true);

                    loaded += l;

                    // A zero-length read before the expected size has arrived is treated as a
                    // cancel from the server.
                    if ((l == 0) && (loaded < size))
                        throw new Exception(Properties.Resources.DownloadCancelledByServer);

                    fs.Write(buffer, 0, l);

                    if (updater != null)
                        work = updater.SetReceivedSize(loaded);
                }

                if (!work)
                    throw new Exception("Download Cancelled");
            }
            finally
            {
                fs.Close();
            }
        }

        public static void Upload(string package, Socket s)
        {
            int currAttempts = 0;

            while(true)
            {
                try
                {
                    s.SendFile(package);
                }
                catch (Exception)
                {
                    // The counter is checked before it is incremented, so with _attempts = 10 the
                    // send is tried up to 11 times, 500 ms apart, before the last exception is
                    // rethrown.
                    if (currAttempts++ >= _attempts)
                        throw;

                    Thread.Sleep(_sleep);

                    continue;
                }

                break;
            }
        }

        #endregion
    }
}
