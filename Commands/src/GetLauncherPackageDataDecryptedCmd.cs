using System;
using System.Net.Sockets;

namespace Commands
{
    public class GetLauncherPackageDataDecryptedCmd : GetLauncherPackageDataCmd
    {
        /// <summary>
        /// Reuses the launcher request under the decrypted command ID.
        /// </summary>
        public GetLauncherPackageDataDecryptedCmd(string mail, string deviceID, Socket s, System.Random jg) : base(Command.GetLauncherPackageData_Decrypted, mail, deviceID, s, jg) { }
    }
}
