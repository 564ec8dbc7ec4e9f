using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Sends the launcher version the client has installed; the server replies with a
    /// LauncherCheckResult byte.
    /// </summary>
    public class CheckLauncherVersionCmd : CommandHeader
    {
        #region Constructors
        public CheckLauncherVersionCmd(string mail, string deviceID, string localVersion, Socket s, System.Random jg) : base(Command.CheckLauncherVersion, mail, deviceID, s, jg)
        {
            LocalVersion = localVersion;
        }
        protected CheckLauncherVersionCmd(Command cmd, string mail, string deviceID, string localVersion, Socket s, System.Random jg) : base(cmd, mail, deviceID, s, jg)
        {
            LocalVersion = localVersion;
        }
        /// <summary>
        /// The server-side constructor; EncryptDeviceID is taken from the caller and not from the
        /// stream.
        /// </summary>
        protected CheckLauncherVersionCmd(Socket s, bool encryptedDeviceID) : base(Command.CheckLauncherVersion, s) 
        {
            LocalVersion = "";
            EncryptDeviceID = encryptedDeviceID;
        }
        #endregion


        public string LocalVersion
        {
            get;
            protected set;
        }

        public LauncherCheckResult LCR()
        {
            return (LauncherCheckResult)SocketUtils.GetByte(Socket);
        }

        #region Serialization
        public override void Send(bool immediately = true)
        {
            base.Send(false);
            // The second argument is true here and must match the true passed to ReadString in
            // Load, or the two sides encode the string differently.
            Write(LocalVersion, true);
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            base.Load();
            // Must use the same flag as the Write call in Send.
            LocalVersion = ReadString(true);
        }
        #endregion
    }
}
