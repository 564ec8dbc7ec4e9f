using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// User sends request to server to download files.
    /// Server responds with yes or no.
    /// </summary>
    public class AcceptFilesCmd : CommandHeader
    {
        /// <summary>
        /// Constructs command
        /// </summary>
        /// <param name="mail">User e-mail</param>
        public AcceptFilesCmd(string mail, string deviceID, Socket s, System.Random jg) : base(Command.AcceptFiles, mail, deviceID, s, jg) { }
        /// <summary>
        /// Constructs command
        /// </summary>
        /// <param name="s">Socket</param>
        public AcceptFilesCmd(Socket s) : base(Command.AcceptFiles, s) { }
        /// <summary>
        /// Send command result
        /// </summary>
        /// <param name="accept">Can user send reports</param>
        public void SendResult(bool accept)
        {
            // A yes/no answer is sent as one status byte.
            AcceptFilesResult afr = accept ? AcceptFilesResult.Yes : AcceptFilesResult.No;
            SendStatus((byte)afr);
        }
        /// <summary>
        /// Gets command result
        /// </summary>
        /// <returns></returns>
        public AcceptFilesResult Get() { return (AcceptFilesResult)SocketUtils.GetByte(Socket); }
    }
}
