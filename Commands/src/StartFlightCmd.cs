/*
 * Requests a flight start for one aircraft and relays its key data. A sender writes the header,
 * its key and the aircraft ID in one packet. A receiver either Loads it, recovering the reference
 * Guid through ClientKey with the device ID, or RawLoads the payload as fixed-size buffers and
 * forwards them unchanged with RawSend. The reply is a SecurityResult byte followed by an
 * AircraftKey-sized buffer; SendAircraftKey produces it and AircraftKey decodes it.
 */
using System;
using System.Net.Sockets;

namespace Commands
{
    public class StartFlightCmd : SecurityCommand
    {
        protected Guid m_RefGuid;

        protected byte[] rawKey;
        protected byte[] rawValue;
        protected byte[] rawClientKey;
        protected byte[] Key
        {
            get;
            private set;
        }
        public StartFlightCmd(string mail, string deviceID, byte aircraftID, byte[] key,
            Socket s, Random jg) :
            base(Command.StartFlight, mail, deviceID, aircraftID, s, jg)
        {
            Key = key;
            
        }
        public StartFlightCmd(Socket s) :
            base(Command.StartFlight, 0, s)
        {            
        }
        /// <summary>
        /// Copies only what RawSend writes: the raw buffers, the aircraft ID and the mail.
        /// </summary>
        public StartFlightCmd(StartFlightCmd cmd, Socket s) :
            base(Command.StartFlight, 0, s)
        {
            rawKey = cmd.rawKey;
            rawValue = cmd.rawValue;
            rawClientKey = cmd.rawClientKey;
            AircraftID = cmd.AircraftID;
            Mail = cmd.Mail;
            EncryptDeviceID = false;
        }
        public override void Send(bool immediately = true)
        {
            // The base header is written with false, then the key and aircraft ID are added and
            // SendPacket sends them together.
            base.Send(false);
            writer.Write(Key);
            writer.Write(AircraftID);
            SendPacket();
        }
        /// <summary>
        /// The field order has to match RawSend: mail, key, value, client key, aircraft ID.
        /// </summary>
        public void RawLoad()
        {
            Mail = ReadString(true);
            rawKey = new byte[DORMELIAEncoder.KeySize()];
            rawValue = new byte[DORMELIAEncoder.ValueSize()];

            SocketUtils.getBuffer(Socket, rawKey, true, true);
            SocketUtils.getBuffer(Socket, rawValue, true, true);
            rawClientKey = ClientKey.Load(Socket);
            AircraftID = SocketUtils.GetByte(Socket);
        }
        public void RawSend()
        {
            ResetStream();
            writer.Write((byte)Command);
            Write(Mail, true);
            Write(rawKey, false);
            Write(rawValue, false);
            writer.Write(rawClientKey);
            writer.Write(AircraftID);
            SendPacket();
        }
        public override void Load()
        {
            base.Load();
            // Reads the client key buffer and unwinds it with DeviceID; the aircraft ID byte
            // follows it.
            m_RefGuid = ClientKey.Load(Socket, DeviceID);
            AircraftID = SocketUtils.GetByte(Socket);
        }
        public byte[] EncryptedAircraftKey()
        {
            byte[] obscured = new byte[(new AircraftKey()).Size];
            SocketUtils.getBuffer(Socket, obscured, true, true);
            return obscured;
        }
        public double[] AircraftKey(string deviceID, Guid refGuid)
        {
            AircraftKey aircraftKey = new AircraftKey();
            byte[] obscured = EncryptedAircraftKey();
            return aircraftKey.Extract(obscured, refGuid, deviceID);
        }
        /// <summary>
        /// Written straight to the socket in the order a client reads them: SR for the byte, then
        /// AircraftKey for the buffer.
        /// </summary>
        public void SendAircraftKey(SecurityResult sr, byte[] key)
        {
            SocketUtils.send(Socket, (byte)sr);
            SocketUtils.send(Socket, key);
        }
    }
}
