using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Sends the local package version of one livery so the server can compare it.
    /// </summary>
    public class CheckLiveryVersionCmd : AircraftManagementCommand
    {
        public string LocalVersion { get; set; }
        public int LiveryID { get; set; }

        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        public CheckLiveryVersionCmd(string mail, string deviceID, int aircraftID, SimType type, int liveryID, string localVersion, Socket s, System.Random jg) : base(Command.CheckLiveryVersion, mail, deviceID, aircraftID, type, s, jg) 
        {
            LocalVersion = localVersion;
            LiveryID = liveryID;
        }
        /// <summary>
        /// Empty contructor
        /// </summary>
        protected CheckLiveryVersionCmd(Socket s) : base(Command.CheckLiveryVersion, 0, s) 
        {
            LocalVersion = "";
            LiveryID = -1;
        }

        public override void Send(bool immediately = true)
        {
            base.Send(false);
            // Order is livery ID then version string; Load reads them back the same way.
            writer.Write((double)LiveryID);
            Write(LocalVersion);
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            base.Load();
            LiveryID = SocketUtils.getInt(Socket);
            LocalVersion = ReadString();
        }
    }
}
