using System.Net.Sockets;

namespace Commands
{
    public class GetLiveryPackageDataCmd : GetPackageDataCmd
    {
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        public GetLiveryPackageDataCmd(string mail, string deviceID, int aircraftID, SimType type, int liveryID, Socket s, System.Random jg) : base(Command.GetLiveryPackageData, mail, deviceID, aircraftID, type, s, jg) 
        {
            LiveryID = liveryID;
        }
        /// <summary>
        /// Empty contructor
        /// </summary>
        public GetLiveryPackageDataCmd(Socket s) : base(Command.GetLiveryPackageData, s) 
        {
            LiveryID = -1;
        }

        public int LiveryID { get; set; }


        public override void Send(bool immediately = true)
        {
            base.Send(false);
            // LiveryID is appended after the base fields; Load reads it in that order.
            writer.Write((double)LiveryID);
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            base.Load();
            LiveryID = SocketUtils.getInt(Socket);
        }
        

        /// <summary>
        /// The label for this package kind is "Livery".
        /// </summary>
        public override string Name()
        {
            return "Livery";
        }
    }
}
