using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    public class GetAirlineSoundsCmd_Internal : InternalCommand
    {   
        #region Constructors

        public GetAirlineSoundsCmd_Internal(Socket s) : base(Command.GetAirlineSoundsInternal, s)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Sends protocol with command
        /// </summary>
        protected void Send(List<AirlineSounds> sounds)
        {
            Write(sounds.Count);

            foreach (var sound in sounds)
                sound.Write(this);

            SendPacket();
        }

        /// <summary>
        /// Gets protocol without command
        /// </summary>
        public void Get(List<AirlineSounds> sounds)
        {
            // Expects the stream to start at the count, with no leading command byte.
            sounds.Clear();

            int count = SocketUtils.getInt(Socket);

            for (int i = 0; i < count; i++)
            {
                AirlineSounds sound = new AirlineSounds();

                sound.Read(Socket);

                sounds.Add(sound);
            }
        }

        #endregion
    }
}
