using System.Net.Sockets;

namespace Commands
{
    public class DownloadLauncherCmd : CommandHeader
    {
        #region Constructors
        /// <summary>
        /// The download itself is delegated to DownloadUtils over the same socket.
        /// </summary>
        public DownloadLauncherCmd(string mail, string deviceID, Socket s, System.Random jg) : base(Command.DownloadLauncher, mail, deviceID, s, jg) { }
        public DownloadLauncherCmd(Socket s) : base(Command.DownloadLauncher, s) { }
        #endregion


        public LauncherCheckResult LCR()
        {
            return (LauncherCheckResult)SocketUtils.GetByte(Socket);
        }
        /// <summary>
        /// The updater may be null; it is passed on unchanged.
        /// </summary>
        public void Download(string target, IUpdater updater = null)
        {
            DownloadUtils.Download(target, Socket, updater);
        }
    }
}
