using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// User requests liveries list for given aircraft.
    /// Server responds with liveries for the aircraft
    /// </summary>
    public class GetLiveriesListCmd : AircraftManagementCommand
    {
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        public GetLiveriesListCmd(string mail, string deviceID, int aircraftID, SimType type, Socket s, System.Random jg) : base(Command.GetLiveriesList, mail, deviceID, aircraftID, type, s, jg) { }
        /// <summary>
        /// Empty contructor
        /// </summary>
        public GetLiveriesListCmd(Socket s) : base(Command.GetLiveriesList, 255, s) { }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">Object to copy from</param>
        /// <param name="s">Socket</param>
        /// <param name="jg">Junk generator</param>
        public GetLiveriesListCmd(GetLiveriesListCmd other, Socket s, System.Random jg) : base(other, s, jg) { }
        /// <summary>
        ///     Sends liveries of aircraft to the client
        /// </summary>
        /// <param name="livList">Livery list to send</param>
        public void Send(List<LiveryDescription> livList)
        {
            // write liveries count
            writer.Write((double)livList.Count);
            // write liveries
            foreach (var l in livList)
            {
                Write(l.ID);
                Write(l.Name);
            }
            SendPacket();
        }
        /// <summary>
        ///     Read liveries for aircraft sent by the server
        ///     Need to call IsError() and GetStatus() before usage
        /// </summary>
        /// <param name="livList">List of liveries</param>
        public void Get(List<LiveryDescription> livList)
        {
            // The list is cleared first; a count of zero or below leaves it empty.
            livList.Clear();
            int cnt = SocketUtils.getInt(Socket);
            for (int i = 0; i < cnt; ++i)
            {
                int id = SocketUtils.getInt(Socket);
                string name = ReadString();
                livList.Add(new LiveryDescription(id, name));
            }
        }
    }
}
