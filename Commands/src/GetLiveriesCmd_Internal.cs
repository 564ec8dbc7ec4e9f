using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    public class GetLiveriesCmd_Internal : InternalCommand
    {
        #region Constructors

        public GetLiveriesCmd_Internal(Socket s) : base(Command.GetLiveriesInternal, s)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Sends protocol with command
        /// </summary>
        protected void Send(List<Livery> liveries)
        {
            Write(liveries.Count);

            foreach (var livery in liveries)
                livery.Write(this);

            SendPacket();
        }

        /// <summary>
        /// Gets protocol without command
        /// </summary>
        public void Get(List<Livery> liveries)
        {
            // Reads only the count and items, since the caller has already handled the command
            // byte.
            liveries.Clear();

            int count = SocketUtils.getInt(Socket);

            for (int i = 0; i < count; i++)
            {
                Livery livery = new Livery();

                livery.Read(Socket);

                liveries.Add(livery);
            }
        }

        #endregion
    }
}
