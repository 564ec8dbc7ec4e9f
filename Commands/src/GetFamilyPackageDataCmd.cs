using System;
using System.Net.Sockets;

namespace Commands
{
    public abstract class GetFamilyPackageDataCmd : GetPackageDataCmd
    {
        public string Family { get; private set; }

        protected GetFamilyPackageDataCmd(Command cmd, string mail, string deviceID, string family, SimType type, Socket s, System.Random jg) : base(cmd, mail, deviceID, 0, type, s, jg)
        {
            Family = family;
        }
        /// <summary>
        /// Family starts empty until Load fills it.
        /// </summary>
        protected GetFamilyPackageDataCmd(Command cmd, Socket s) : base(cmd, s) 
        {
            Family = "";
        }

        public override void Send(bool immediately = true)
        {
            base.Send(false);
            // The family string comes after the base fields; Load reads it back in the same spot.
            Write(Family);
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            base.Load();
            Family = ReadString();
        }
    }
}
