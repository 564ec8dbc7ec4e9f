/*
 * Transfers a list of aircraft as two packets: first the metadata and suitable sims of each
 * aircraft, then a packet pairing each aircraft ID with its avatar. Send writes both packets, and
 * SendCopy resets the stream first. Get reads the metadata into new Aircraft objects, then
 * attaches each avatar by matching its ID against the aircraft already read. AMR and SendResult
 * carry an AircraftManagementResult as a single byte.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;

namespace Commands
{
    public class GetAircraftsCmd : CommandHeader
    {
        public GetAircraftsCmd(string mail, string deviceID, Socket s, Random jg) :
            base((Command)Commands.GetAircrafts, mail, deviceID, s, jg)
        {
        }
        public GetAircraftsCmd(Socket s) : 
            base((Command)Commands.GetAircrafts, s)
        {
        }
        public GetAircraftsCmd(GetAircraftsCmd other, Socket s, Random jg)
            : base(other, s, jg) { }
        public AircraftManagementResult AMR(Socket s)
        {
            return (AircraftManagementResult)SocketUtils.GetByte(s);
        }
        public AircraftManagementResult AMR()
        {
            return AMR(Socket);
        }
        public void SendResult(AircraftManagementResult amr)
        {
            this.SendStatus((byte)amr);            
        }
        public void SendCopy(List<Aircraft> aircrafts)
        {
            this.ResetStream();
            Send(aircrafts);
        }
        protected void Send(List<Aircraft> aircrafts)
        {
            writer.Write((double)aircrafts.Count);
            foreach (Aircraft aircraft in aircrafts)
            {
                writer.Write(aircraft.ID);
                Write(aircraft.FamilyName, true);
                Write(aircraft.PublicFamilyName, true);
                Write(aircraft.AircraftName, true);
                // The validity date goes out in its ToBinary form, and Get turns it back with
                // DateTime.FromBinary.
                writer.Write((double)aircraft.ValidUntil.ToBinary());
                writer.Write(Convert.ToByte(aircraft.Infinite));
                writer.Write(Convert.ToByte(aircraft.AvailableToSale));
                writer.Write((double)aircraft.SuitableSims.Count);
                foreach (Sim sim in aircraft.SuitableSims)
                {
                    writer.Write((double)sim.ID);
                    Write(sim.Name, true);
                }
            }
            SendPacket();
            // Avatars follow in a second packet, so a reader has to finish all the metadata before
            // it reads any avatar.
            SendAvatars(aircrafts);
        }
        protected void SendAvatars(List<Aircraft> aircrafts)
        {
            foreach (Aircraft aircraft in aircrafts)
            {
                writer.Write(aircraft.ID);
                Write(aircraft.Avatar, true);
            }
            SendPacket();
        }
        public void Get(List<Aircraft> aircrafts)
        {
            aircrafts.Clear();
            // This count bounds both the metadata loop and the avatar loop below.
            int count = (int)SocketUtils.getDouble(Socket);
            for (int i = 0; i < count; i++)
            {
                byte aircraftID = SocketUtils.GetByte(Socket);
                string familyName = ReadString(true);
                string publicFamilyName = ReadString(true);
                string aircraftName = ReadString(true);
                DateTime date = DateTime.FromBinary(SocketUtils.getLong(Socket));
                bool infinite = SocketUtils.GetByte(Socket) != 0;
                bool availableToSale = SocketUtils.GetByte(Socket) != 0;
                // The avatar is null here and is filled in later from the avatar section.
                Aircraft aircraft = new Aircraft(aircraftID,
                    aircraftName,
                    familyName,
                    publicFamilyName,
                    date,
                    infinite,
                    availableToSale, null);
            
                int possibleSimIds = SocketUtils.getInt(Socket);
                for (int j = 0; j < possibleSimIds; j++)
                {
                    int simID = SocketUtils.getInt(Socket);
                    string simFamilyName = ReadString(true);
                    aircraft.SuitableSims.Add(new Sim(simID, simFamilyName));
                }
                aircrafts.Add(aircraft);
            }
            // The avatar section has one entry for each aircraft read above, and each entry is an
            // ID, a size and the image bytes.
            for (int i = 0; i < count; i++)
            {
                byte aircraftID = SocketUtils.GetByte(Socket);
                int actualAvatarSize = SocketUtils.getInt(Socket);
                byte[] aircraftAvatar = new byte[actualAvatarSize];
                int actual_avatar_size = 0;
                // A size of zero skips the socket read and leaves ActualAvatarSize at 0 with an
                // empty array.
                if (aircraftAvatar.Length > 0)
                {
                    // The count that getBuffer returns is kept as ActualAvatarSize, separate from
                    // the allocated length.
                    actual_avatar_size = SocketUtils.getBuffer(Socket, aircraftAvatar, true, false);
                }
                // The first aircraft with a matching ID takes the avatar; an avatar whose ID has
                // no match is read and then dropped.
                foreach (Aircraft aircraft in aircrafts)
                {
                    if (aircraft.ID == aircraftID)
                    {
                        aircraft.ActualAvatarSize = actual_avatar_size;
                        aircraft.Avatar = aircraftAvatar;
                        break;
                    }
                }
            }
        }

    }
    
}
