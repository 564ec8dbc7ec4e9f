using System.Net.Sockets;

namespace Commands
{
    public class DownloadPackageCmd : CommandHeader
    {
        #region Properties

        /// <summary>
        /// Package path on the server, as GetPackageDataCmd.LoadData received it.
        /// </summary>
        public string PackagePath { get; private set; }

        #endregion

        #region Constructors

        public DownloadPackageCmd(string mail, string deviceID, string packagePath, Socket s, System.Random jg) : base(Command.DownloadPackage, mail, deviceID, s, jg)
        {
            PackagePath = packagePath;
        }

        public DownloadPackageCmd(Socket s) : base(Command.DownloadPackage, s)
        {
            PackagePath = "";
        }

        #endregion

        #region Methods

        public override void Send(bool immediately = true)
        {
            base.Send(false);
            Write(PackagePath);
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            base.Load();
            PackagePath = ReadString();
        }

        public PackageResult PR()
        {
            return (PackageResult)SocketUtils.GetByte(Socket);
        }

        /// <summary>
        /// Server side: the status byte, then for OK the size and the file's bytes.
        /// </summary>
        public void SendPackage(PackageResult result, string package = "")
        {
            SendStatus((byte)result);
            if (result == PackageResult.OK)
            {
                UploadPackage(package);
            }
        }

        /// <summary>
        /// The updater may be null; the transfer runs over this command's socket.
        /// </summary>
        public void Download(string target, IUpdater updater = null)
        {
            DownloadUtils.Download(target, Socket, updater);
        }

        #endregion
    }
}
