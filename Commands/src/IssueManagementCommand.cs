using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Base class for all commands associated with issues and issue categories
    /// </summary>
    public class IssueManagementCommand : CommandHeader
    {
        #region Constructors
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="cmd">Command id</param>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="jg">Junk generator</param>
        protected IssueManagementCommand(Command cmd, string mail, string deviceID, Socket s, System.Random jg) : base(cmd, mail, deviceID, s, jg) { }
        /// <summary>
        /// Constructs a command object. This constructor should be used by the server when need to load command parameters.
        /// Command should be received already. Socket param is just used for load of the remaining parameters.
        /// </summary>
        /// <param name="cmd">Command id</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        protected IssueManagementCommand(Command cmd, Socket s) : base(cmd, s) { }
        /// <summary>
        /// Copy constructor
        /// </summary>
        protected IssueManagementCommand(IssueManagementCommand cmd, Socket s, System.Random jg) : base(cmd, s, jg) { }
        #endregion
        /// <summary>
        /// Get last command result
        /// </summary>
        /// <returns>Status</returns>
        public IssueManagementResult IMR(Socket s)
        {
            // Reads exactly one status byte from the given socket and casts it; the byte is not
            // checked against the defined IssueManagementResult values.
            return (IssueManagementResult)SocketUtils.GetByte(s);
        }
        /// <summary>
        /// Get last command result
        /// </summary>
        /// <returns>Status</returns>
        public IssueManagementResult IMR()
        {
            // Same as the overload above, but reads from the command's own socket.
            return IMR(Socket);
        }
        /// <summary>
        /// Sends command result to client
        /// </summary>
        /// <param name="imr"></param>
        public void SendResult(IssueManagementResult imr)
        {
            // The result travels as a single byte, so every IssueManagementResult value must fit
            // in a byte.
            SendStatus((byte)imr);
        }
    }
}
