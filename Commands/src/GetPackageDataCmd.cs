using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Base class for commands used for downloading things which are associated with some sort of package:
    /// aircrafts, navdata, liveries, etc.
    /// </summary>
    public abstract class GetPackageDataCmd : AircraftManagementCommand
    {
        #region Constructors
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        protected GetPackageDataCmd(Command cmd, string mail, string deviceID, int aircraftID, SimType type, Socket s, System.Random jg) : base(cmd, mail, deviceID, aircraftID, type, s, jg) 
        {
            PackagePath = "";
            Size = 0;
        }
        /// <summary>
        /// Empty contructor
        /// </summary>
        protected GetPackageDataCmd(Command cmd, Socket s) : base(cmd, 0, s) 
        {
            PackagePath = "";
            Size = 0;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Name of the package kind
        /// </summary>
        public abstract string Name();
        /// <summary>
        /// Sends package to client
        /// </summary>
        protected void SendData(PackageResult result)
        {
            // The status byte always goes out first; a payload follows only for OK.
            SendStatus((byte)result);
            if (result != PackageResult.OK)
            {
                return;
            }
            // Clears what the writer holds before writing the size and path, so the request fields
            // are not sent again.
            ResetStream();
            writer.Write((double)Size);
            Write(PackagePath);
            SendPacket();
        }
        public PackageResult LoadData()
        { 
            // Sends the request and then waits for the reply on the same socket, so it blocks
            // until the status byte arrives.
            Send(true);
            var result = (PackageResult)SocketUtils.GetByte(Socket);
            if (result != PackageResult.OK)
            {
                // On failure Size and PackagePath keep their old values, which are 0 and "" unless
                // set earlier.
                return result;
            }
            // The size is written as a double but read as a long; the two sides must agree on that
            // format.
            Size = SocketUtils.getLong(Socket);
            PackagePath = ReadString();
            return PackageResult.OK;
        }

        #endregion
        #region Properties
        public string PackagePath { get; protected set; }
        public long Size { get; protected set; }

        #endregion
    }
}
