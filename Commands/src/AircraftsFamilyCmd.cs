/*
 * Extends the family command with the caller's local version string. Send appends it after the
 * family fields, and Load reads it back last.
 */
using System;
using System.Net.Sockets;

namespace Commands
{
    public class AircraftsFamilyCmd : FamilyCmd
    {
        #region Properties

        public string LocalVersion { get; protected set; }

        #endregion

        #region Constructors

        protected AircraftsFamilyCmd(Command cmd, string mail, string deviceID, SimType type, string family,
                                    string localVersion, Socket s, Random jg) : base(cmd, mail, deviceID,
                                                                                     type, family, s, jg)
        {
            LocalVersion = localVersion;
        }

        // Only to send
        protected AircraftsFamilyCmd(Command cmd, Socket s) : base(cmd, s)
        {
            LocalVersion = "";
        }

        #endregion

        #region Methods

        public void SendResult(AFResult afr)
        {
            // Writes the result code as one byte straight to the socket, outside the packet stream
            // that Send uses.
            SocketUtils.send(Socket, (byte)afr);
        }

        public override void Send(bool immediately = true)
        {
            // The base writes the family and the type without sending, so the version follows in
            // the same packet.
            base.Send(false);

            Write(LocalVersion, true);

            if (immediately)
                SendPacket();
        }

        public override void Load()
        {
            base.Load();

            LocalVersion = this.ReadString(true);
        }

        #endregion
    }
}
