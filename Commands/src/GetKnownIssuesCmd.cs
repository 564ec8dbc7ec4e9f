using System.Collections.Generic;
using System.Net.Sockets;
using System;

namespace Commands
{
    /// <summary>
    /// Asks for the known issues of one aircraft and category; the reply is a list of GUID and name
    /// pairs.
    /// </summary>
    public class GetKnownIssuesCmd : ProductIssueCommand
    {
        #region Constructors
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="jg">Junk generator</param>
        public GetKnownIssuesCmd(string mail, string deviceID, int aircraftID, int categoryID, Socket s, System.Random jg) : base(Command.GetKnownIssues, mail, deviceID, aircraftID, categoryID, s, jg) { }
        /// <summary>
        /// Constructs a command object. This constructor should be used by the server when need to load command parameters.
        /// Command should be received already. Socket param is just used for load of the remaining parameters.
        /// </summary>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        protected GetKnownIssuesCmd(Socket s) : base(Command.GetKnownIssues, s) { }
        /// <summary>
        /// Copy constructor
        /// </summary>
        public GetKnownIssuesCmd(GetKnownIssuesCmd cmd, Socket s, System.Random jg): base(cmd, s, jg) { }
        #endregion
        #region Methods

        /// <summary>
        /// Sends list of known issues to client
        /// </summary>
        /// <param name="kis">Known issues to send</param>
        public void SendCopy(List<KnownIssue> kis)
        {
            // Clears what the writer holds so the reply does not carry the request fields.
            ResetStream();
            Send(kis);
        }
        /// <summary>
        ///     Send list of known issues to client
        /// </summary>
        /// <param name="kis">Known issues list</param>
        protected void Send(List<KnownIssue> kis)
        {
            writer.Write((double)kis.Count);
            foreach (var ki in kis)
            {
                // The ID goes out as a string, and Get parses it back with Guid.Parse.
                Write(ki.ID.ToString());
                Write(ki.Name);
            }
            SendPacket();
        }
        /// <summary>
        ///     Get known issues list
        ///     User receives list of known issues
        /// </summary>
        /// <param name="kis">List of known issues</param>
        public void Get(List<KnownIssue> kis)
        {
            // The list is cleared before reading, so a failed or empty reply leaves it empty.
            kis.Clear();
            int cnt = SocketUtils.getInt(Socket);
            for (int i = 0; i < cnt; ++i)
            {
                string id = ReadString();
                string name = ReadString();
                // An entry whose ID is not a GUID is dropped without notice; its two strings were
                // already read, so the stream stays in step.
                try
                {
                    kis.Add(new KnownIssue(Guid.Parse(id), name));
                }
                catch (Exception) { }
            }
        }
        #endregion
    }
}
