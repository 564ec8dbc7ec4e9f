/*
 * Base command for family-scoped requests. After the header it sends the family name as a string
 * and the sim type as one byte, and Load reads them back in that order. The socket-only
 * constructor starts with an empty family and SimType.None until Load fills them in.
 */
using System;
using System.Net.Sockets;

namespace Commands
{
    public class FamilyCmd : CommandHeader
    {
        #region Properties

        public string Family { get; private set; }

        public SimType Type { get; private set; }

        #endregion

        #region Constructors

        protected FamilyCmd(Command cmd, string mail, string deviceID, SimType type, string family,
                                         Socket s, Random jg) : base(cmd, mail, deviceID, s, jg)
        {
            Family = family;
            Type = type;
        }

        protected FamilyCmd(Command cmd, Socket s) : base(cmd, s)
        {
            Family = "";
            Type = SimType.None;
        }

        #endregion

        #region Methods

        public AFResult AFR()
        {
            // Reads one byte from the socket as the reply code, with no check that the value is
            // defined.
            return ((AFResult)SocketUtils.GetByte(Socket));
        }

        public override void Send(bool immediately = true)
        {
            base.Send(false);

            Write(Family, true);
            writer.Write((byte)Type);

            if (immediately)
                SendPacket();
        }

        public override void Load()
        {
            base.Load();

            Family = this.ReadString(true);
            Type = (SimType)SocketUtils.GetByte(Socket);
        }

        #endregion
    }
}
