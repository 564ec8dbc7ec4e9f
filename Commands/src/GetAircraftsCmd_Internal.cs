/*
 * Internal counterpart of the aircraft list transfer: it carries AircraftBase records in a single
 * packet, each with its avatar inline and with no validity date. Get reads the fields in exactly
 * the order Send writes them and builds each AircraftBase with its avatar before adding its sims.
 */
using Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace Commands
{
    public class GetAircraftsCmd_Internal : InternalCommand
    {
        public GetAircraftsCmd_Internal(Socket s) : 
            base((Command)Commands.GetAircraftsInternal, s)
        {
        }
        protected void Send(List<AircraftBase> aircrafts)
        {
            writer.Write((double)aircrafts.Count);
            foreach (AircraftBase aircraft in aircrafts)
            {
                writer.Write(aircraft.ID);
                Write(aircraft.FamilyName, true);
                Write(aircraft.PublicFamilyName, true);
                Write(aircraft.AircraftName, true);
                // The avatar travels inside each record, right after the sale flag, rather than in
                // a separate avatar packet as GetAircraftsCmd sends it.
                writer.Write(Convert.ToByte(aircraft.AvailableToSale));
                Write(aircraft.Avatar, true);
                writer.Write((double)aircraft.SuitableSims.Count);
                foreach (Sim sim in aircraft.SuitableSims)
                {
                    writer.Write((double)sim.ID);
                    Write(sim.Name, true);
                }
            }
            this.SendPacket();
        }
        public void Get(List<AircraftBase> aircrafts)
        {
            // Cleared first so that only records from this read remain.
            aircrafts.Clear();
            int count = (int)SocketUtils.getDouble(this.Socket);
            for (int i = 0; i < count; i++)
            {
                byte aircraftID = SocketUtils.GetByte(this.Socket);
                string familyName = this.ReadString(true);
                string publicFamilyName = this.ReadString(true);
                string aircraftName = this.ReadString(true);
                bool availableToSale = SocketUtils.GetByte(this.Socket) != 0;
                // The size read from the socket sets the buffer length; zero skips the read and
                // gives an empty avatar.
                byte[] aircraftAvatar = new byte[SocketUtils.getInt(this.Socket)];
                if (aircraftAvatar.Length != 0)
                {
                    SocketUtils.getBuffer(this.Socket, aircraftAvatar, true, true);
                }
                AircraftBase aircraft = new AircraftBase(
                    aircraftID,
                    familyName,
                    publicFamilyName,
                    aircraftName,
                    availableToSale,
                    aircraftAvatar);

                // Sim entries come after the avatar, each one an ID followed by a name.
                int possibleSimIds = SocketUtils.getInt(this.Socket);
                for (int j = 0; j < possibleSimIds; j++)
                {
                    int simID = SocketUtils.getInt(this.Socket);
                    string simFamilyName = this.ReadString(true);
                    aircraft.SuitableSims.Add(new Sim(simID, simFamilyName));
                }
                aircrafts.Add(aircraft);
            }
        }
    }
}
