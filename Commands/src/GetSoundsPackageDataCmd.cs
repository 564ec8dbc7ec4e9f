using System.Net.Sockets;

namespace Commands
{
    public class GetSoundsPackageDataCmd : GetPackageDataCmd
    {
        public int AirlineID { get; private set; }

        public GetSoundsPackageDataCmd(string mail, string deviceID, int airlineID, Socket s, System.Random jg) : base(Command.GetSoundsPackageData, mail, deviceID, 0, SimType.None, s, jg) 
        {
            AirlineID = airlineID;
        }
        protected GetSoundsPackageDataCmd(Socket s) : base(Command.GetSoundsPackageData, s) { }


        /// <summary>
        /// The label for this package kind is "Announcement".
        /// </summary>
        public override string Name()
        {
            return "Announcement";
        }

        public override void Send(bool immediately = true)
        {
            base.Send(false);
            // AirlineID is appended after the base fields; Load reads it with getInt.
            Write(AirlineID);
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            base.Load();
            AirlineID = SocketUtils.getInt(Socket);
        }
    }
}
