using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// User requests a livery of given aircraft.
    /// Server responds with the livery
    /// </summary>
    public class GetLiveryCmd : AircraftManagementCommand
    {
        public int LiveryID { get; private set; }

        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        public GetLiveryCmd(string mail, string deviceID, int aircraftID, int liveryID, SimType type, Socket s, System.Random jg) : base(Command.GetLivery, mail, deviceID, aircraftID, type, s, jg) 
        {
            LiveryID = liveryID;
        }
        /// <summary>
        /// Empty contructor
        /// </summary>
        public GetLiveryCmd(Socket s) : base(Command.GetLivery, 255, s) 
        {
            LiveryID = -1;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">Object to copy from</param>
        /// <param name="s">Socket</param>
        /// <param name="jg">Junk generator</param>
        public GetLiveryCmd(GetLiveryCmd other, Socket s, System.Random jg) : base(other, s, jg) 
        {
            LiveryID = other.LiveryID;
        }

        public override void Send(bool immediately = true)
        {
            base.Send(false);
            // The livery ID goes after the base fields, as Load reads it.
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

        public void Send(Livery l)
        {
            // Nothing is reset here either; the livery is written after any data still in the
            // writer.
            l.Write(this);
            SendPacket();
        }

        public Livery Get()
        {
            // A new Livery is made for each call, so no sims are carried over.
            Livery l = new Livery();
            l.Read(Socket);
            return l;
        }
    }
}
