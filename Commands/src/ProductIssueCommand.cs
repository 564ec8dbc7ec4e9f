using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Adds aircraft ID and category ID to the issue header; every derived command sends and loads
    /// them right after the base fields.
    /// </summary>
    public class ProductIssueCommand : IssueManagementCommand
    {
        
        protected int AircraftID { get; set; }
        protected int CategoryID { get; set; }

        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="cmd">Command id</param>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="jg">Junk generator</param>
        protected ProductIssueCommand(Command cmd, string mail, string deviceID, int aircraftID, int categoryID, Socket s, System.Random jg) : base(cmd, mail, deviceID, s, jg) 
        { 
            AircraftID = aircraftID;
            CategoryID = categoryID;
        }
        /// <summary>
        /// Constructs a command object. This constructor should be used by the server when need to load command parameters.
        /// Command should be received already. Socket param is just used for load of the remaining parameters.
        /// </summary>
        /// <param name="cmd">Command id</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        protected ProductIssueCommand(Command cmd, Socket s) : base(cmd, s) { }
        /// <summary>
        /// Copy constructor
        /// </summary>
        protected ProductIssueCommand(ProductIssueCommand cmd, Socket s, System.Random jg) : base(cmd, s, jg) 
        { 
            // Copies the IDs over from the source command; the socket and junk generator passed in
            // are handed to the base constructor.
            AircraftID = cmd.AircraftID;
            CategoryID = cmd.CategoryID;
        }

        public override void Send(bool immediately = true)
        {
            // Passes false so the base fields stay buffered and these two IDs join the same
            // packet.
            base.Send(false);
            // The wire order is AircraftID then CategoryID, and Load reads them back in that
            // order.
            writer.Write((double)AircraftID);
            writer.Write((double)CategoryID);
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            // The base fields must be consumed first, since the stream is read strictly in
            // sequence.
            base.Load();
            AircraftID = SocketUtils.getInt(Socket);
            CategoryID = SocketUtils.getInt(Socket);
        }
    }
}
