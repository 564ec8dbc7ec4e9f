/*
 * Models the licenses held for each aircraft and moves a list of them over a socket. Send writes
 * the aircraft count, then for each aircraft its ID, its license count and each license as a type
 * byte and a double value, all in one packet. Get reads the entries back in that same field order
 * into a cleared list.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    public class AircraftLicenses
    {
        public byte AircraftID { get; set; }
        public struct License
        {
            public LicenseType Type { get; set; }
            public double Value { get; set; }
            public License(LicenseType type, double value)
            {
                Type = type;
                Value = value;
            }
        }

        /// <summary>
        /// The setter is private, so callers fill the list through Add, as Get does.
        /// </summary>
        public List<License> Licenses {  get; private set; }
        
        public AircraftLicenses(byte aircraftID)
        {
            AircraftID = aircraftID;
            Licenses = new List<License>();
        }
    }

    public class GetAircraftsLicensesCmd : CommandHeader
    {
        public GetAircraftsLicensesCmd(string mail, string deviceID, Socket s, Random jg) :
            base((Command)Commands.GetLicenses, mail, deviceID, s, jg)
        {
        }
        public GetAircraftsLicensesCmd(Socket s) : 
            base((Command)Commands.GetLicenses, s)
        {
        }
        public GetAircraftsLicensesCmd(GetAircraftsLicensesCmd other, Socket s, Random jg)
            : base(other, s, jg) { }
        public void Get(List<AircraftLicenses> licenses)
        {
            // Cleared first so that the list holds only what this read returned.
            licenses.Clear();
            int count = SocketUtils.getInt(Socket);
            for (int i = 0; i < count; i++)
            {
                AircraftLicenses lic = new AircraftLicenses(SocketUtils.GetByte(Socket));
                int lics = SocketUtils.getInt(Socket);
                // The inner count bounds the licenses read for this aircraft before the next
                // aircraft ID is read.
                for (int j = 0; j < lics; j++)
                {
                    lic.Licenses.Add(
                        new AircraftLicenses.License(
                            (LicenseType)SocketUtils.GetByte(Socket), 
                            SocketUtils.getDouble(Socket)));
                }
                licenses.Add(lic);
            }
        }
        public void Send(List<AircraftLicenses> licenses)
        {
            // ResetStream runs before any write and SendPacket after the last license, so the
            // whole list goes out through one SendPacket call.
            this.ResetStream();
            this.writer.Write((double)licenses.Count);
            foreach (AircraftLicenses l in licenses)
            {
                this.writer.Write(l.AircraftID);
                this.writer.Write((double)l.Licenses.Count);
                foreach (AircraftLicenses.License lic in l.Licenses)
                {
                    this.writer.Write((byte)lic.Type);
                    this.writer.Write(lic.Value);
                }
            }
            this.SendPacket();
        }
 
    }
    
}
