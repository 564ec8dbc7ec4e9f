using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Same payload as the base class but under its own command ID.
    /// </summary>
    public class CheckLauncherVersionDecryptedCmd : CheckLauncherVersionCmd
    {
        #region Constructors
        public CheckLauncherVersionDecryptedCmd(string mail, string deviceID, string localVersion, Socket s, System.Random jg) : base(Command.CheckLauncherVersion_Decrypted, mail, deviceID, localVersion, s, jg) { }
        #endregion
    }
}
