/*
 * Base for commands that concern one aircraft: it keeps the aircraft ID byte next to the header
 * data, copies it when a command is cloned, and reads the SecurityResult reply as a single byte.
 */
using System;
using System.Net.Sockets;

namespace Commands
{
    public class SecurityCommand : CommandHeader
    {
        protected byte AircraftID { get; set; }
        protected SecurityCommand(Command cmd, 
            string mail, 
            string deviceID,             
            byte aircraftID,
            Socket s, Random jg) : base(cmd, mail, deviceID, s, jg)
        {
            AircraftID = aircraftID; 
        }
        protected SecurityCommand(Command cmd, byte aircraftID, Socket s) :
            base(cmd, s)
        {
            AircraftID = aircraftID;
        }
        protected SecurityCommand(SecurityCommand cmd, Socket s, Random jg)
            : base(cmd, s, jg)
        {
            AircraftID = cmd.AircraftID;            
        }
        public SecurityResult SR()
        {
            return (SecurityResult)SocketUtils.GetByte(Socket);
        }

    }
}
