using System;
using System.Net.Sockets;

namespace Commands
{
    public class GetLauncherPackageDataCmd : GetPackageDataCmd
    {
        public GetLauncherPackageDataCmd(string mail, string deviceID, Socket s, System.Random jg) : base(Command.GetLauncherPackageData, mail, deviceID, 0, SimType.None, s, jg) { }

        protected GetLauncherPackageDataCmd(Command cmd, string mail, string deviceID, Socket s, System.Random jg) : base(cmd, mail, deviceID, 0, SimType.None, s, jg) { }

        /// <summary>
        /// Server-side constructor; the flag is set by the caller, not read from the stream.
        /// </summary>
        protected GetLauncherPackageDataCmd(Socket s, bool encryptedDeviceID) : base(Command.GetLauncherPackageData, s) 
        {
            EncryptDeviceID = encryptedDeviceID;
        }
        

        public override string Name()
        {
            return "Launcher";
        }
    }
}
