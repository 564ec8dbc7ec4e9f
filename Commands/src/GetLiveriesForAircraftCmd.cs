using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// User requests liveries list for given aircraft.
    /// Server responds with liveries for the aircraft
    /// </summary>
    public class GetLiveriesForAircraftCmd : AircraftManagementCommand
    {
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        public GetLiveriesForAircraftCmd(string mail, string deviceID, int aircraftID, Socket s, System.Random jg) : base(Command.GetLiveriesForAircraft, mail, deviceID, aircraftID, SimType.None, s, jg) { }
        /// <summary>
        /// Empty contructor
        /// </summary>
        public GetLiveriesForAircraftCmd(Socket s) : base(Command.GetLiveriesForAircraft, 0, s) { }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">Object to copy from</param>
        /// <param name="s">Socket</param>
        /// <param name="jg">Junk generator</param>
        public GetLiveriesForAircraftCmd(GetLiveriesForAircraftCmd other, Socket s, System.Random jg) : base(other, s, jg) { }
        /// <summary>
        ///     Sends liveries of aircraft to the client
        /// </summary>
        /// <param name="liveries">Livery list to send</param>
        public void Send(List<LiveryBase> liveries)
        {
            // write liveries count
            writer.Write((double)liveries.Count);
            // write liveries
            foreach (var l in liveries)
            {
                // Each livery writes its own fields, and LiveryBase.Read on the client must stay
                // in the same order.
                l.Write(this);
            }
            SendPacket();
        }
        /// <summary>
        ///     Read liveries for aircraft sent by the server
        ///     Need to call IsError() and GetStatus() before usage
        /// </summary>
        /// <param name="liveries">List of liveries</param>
        public void Get(List<LiveryBase> liveries, ILogger? logger = null)
        {
            if (logger != null)
            {
                logger.Log("Get liveries for aircraft " + AircraftID.ToString());
            }
            liveries.Clear();
            int cnt = SocketUtils.getInt(Socket);
            if (logger != null)
            {
                logger.Log("Liveries count = " + cnt.ToString());
            }
            for (int i = 0; i < cnt; ++i)
            {
                // A new object is made for each entry, since Read appends sims instead of
                // replacing them.
                LiveryBase l = new LiveryBase();
                l.Read(Socket);
                liveries.Add(l);
                if (logger != null)
                {
                    logger.Log("Livery " + l.Name + " got");
                }
            }
        }
    }
}
