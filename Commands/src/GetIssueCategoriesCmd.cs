using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Issue categories query command.
    /// User is requesting issue categories. As a response User will
    /// receive list of categories
    /// </summary>
    public class GetIssueCategoriesCmd : IssueManagementCommand
    {
        #region Constructors
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="jg">Junk generator</param>
        public GetIssueCategoriesCmd(string mail, string deviceID, Socket s, System.Random jg) : base(Command.GetIssueCategories, mail, deviceID, s, jg) { }
        /// <summary>
        /// Copy constructor
        /// </summary>
        public GetIssueCategoriesCmd(GetIssueCategoriesCmd cmd, Socket s, System.Random jg) : base(cmd, s, jg) { }
        /// <summary>
        /// Constructs a command object. This constructor should be used by the server when need to load command parameters.
        /// Command should be received already. Socket param is just used for load of the remaining parameters.
        /// </summary>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        public GetIssueCategoriesCmd(Socket s) : base(Command.GetIssueCategories, s) { }
        #endregion
        #region Methods
        /// <summary>
        /// Sends issue categories list
        /// </summary>
        /// <param name="ics">Issue categories list</param>
        public void SendCopy(List<IssueCategory> ics)
        {
            // Clears whatever the writer already holds, so the list goes out as a packet of its
            // own and not appended to the request fields.
            ResetStream();
            Send(ics);
        }
        /// <summary>
        /// Send issue categories object
        /// </summary>
        /// <param name="ics">Issue categories</param>
        protected void Send(List<IssueCategory> ics)
        {
            // The count is written as a double while the reader parses it with getInt, so both
            // sides must agree on how that writer encodes numbers.
            writer.Write((double)ics.Count);
            foreach (var ic in ics)
            {
                // Per category the order is ID then name; Get reads the fields in this same order.
                writer.Write((double)ic.ID);
                Write(ic.Name);
            }
            SendPacket();
        }
        /// <summary>
        ///     Get issue categories list
        ///     User receives issue categories list
        /// </summary>
        /// <param name="ics">Issue categories list</param>
        public void Get(List<IssueCategory> ics)
        {
            // The caller's list is emptied first, so after a read it holds only what the server
            // sent.
            ics.Clear();
            // Zero or a negative count gives an empty list, because the loop body never runs.
            int count = SocketUtils.getInt(Socket);
            for (int i = 0; i < count; ++i)
            {
                int id = SocketUtils.getInt(Socket);
                string name = ReadString();
                ics.Add(new IssueCategory(id, name));
            }
        }
        #endregion
    }
}
