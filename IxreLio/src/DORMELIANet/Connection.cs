using Commands;
using System.IO.Compression;
using System.Net.Sockets;

namespace IxreLio.DORMELIANet
{
    /// <summary>
    /// One connection to the best server at a time: UMConnection opens it for each command and
    /// closes it afterwards. Packages are fetched here by the path their Get*PackageData answer gave.
    /// </summary>
    public class Connection
    {
        public Settings Settings { get; private set; }

        public Socket Socket { get; private set; }

        public Random JunkGenerator { get; private set; } = new Random();

        /// <summary>
        /// Set when the user cancelled the last package download; the partly received file is then
        /// left for the caller to delete.
        /// </summary>
        public bool DownloadCancelledByUser { get; private set; }

        public Connection(Settings settings)
        {
            Settings = settings;
        }

        /// <summary>
        /// Issues with attached files go to a server that accepts files.
        /// </summary>
        public void Connect(bool acceptFiles = false)
        {
            Disconnect();
            Socket = Settings.Server.GetTheBest(acceptFiles).Connect();
            if (!Socket.Connected)
                throw new SocketException((int)SocketError.HostUnreachable);
        }

        public void Disconnect()
        {
            if (Socket == null)
                return;
            try
            {
                if (Socket.Connected)
                    Socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            Socket.Close();
            Socket = null;
        }

        /// <summary>
        /// Reads every entry of the archive, so a broken package throws before anything it would
        /// replace is deleted.
        /// </summary>
        public void CheckZip(string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    using (Stream s = entry.Open())
                        s.CopyTo(Stream.Null);
                }
            }
        }

        /// <summary>
        /// Downloads the package into the launcher's folder and returns the file's path.
        /// </summary>
        public string DownloadPackage(string packagePath, IUpdater updater)
        {
            string target = Settings.RootDirectory + Path.GetFileName(packagePath);
            DownloadPackage(packagePath, updater, target);
            return target;
        }

        public void DownloadPackage(string packagePath, IUpdater updater, string target)
        {
            DownloadCancelledByUser = false;
            CancelWatch watch = updater == null ? null : new CancelWatch(updater);
            try
            {
                Connect();
                DownloadPackageCmd cmd = new DownloadPackageCmd(Settings.User, Settings.SysInfo.MACAddress, packagePath, Socket, JunkGenerator);
                cmd.Send();
                PackageResult pr = cmd.PR();
                if (pr != PackageResult.OK)
                    throw new Exception("Download failed with: " + pr.ToString());
                cmd.Download(target, watch);
            }
            catch (SocketException)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception)
            {
                if (watch == null || !watch.Cancelled)
                    throw;
                DownloadCancelledByUser = true;
                Settings.Log("Download cancelled by user");
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Passes progress on to the dialog and remembers whether the user cancelled.
        /// </summary>
        class CancelWatch : IUpdater
        {
            readonly IUpdater m_updater;

            public bool Cancelled { get; private set; }

            public CancelWatch(IUpdater updater)
            {
                m_updater = updater;
            }

            public void SetTotalSize(long size) => m_updater.SetTotalSize(size);

            public bool SetReceivedSize(long size)
            {
                Cancelled = !m_updater.SetReceivedSize(size);
                return !Cancelled;
            }

            public bool AddReceivedSize(long size) => m_updater.AddReceivedSize(size);

            public void SetStatus(string status) => m_updater.SetStatus(status);

            public void DisableCancel() => m_updater.DisableCancel();
        }
    }
}
