using System.Net.Sockets;

namespace Commands
{
    public class DownloadLiveryCmd : AircraftManagementCommand
    {
        public int LiveryID { get; set; }

        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        public DownloadLiveryCmd(string mail, string deviceID, int aircraftID, SimType type, int liveryID, Socket s, System.Random jg) : base(Command.DownloadLivery, mail, deviceID, aircraftID, type, s, jg) 
        {
            LiveryID = liveryID;
        }
        /// <summary>
        /// Empty contructor
        /// </summary>
        public DownloadLiveryCmd(Socket s) : base(Command.DownloadLivery, 0, s) 
        {
            LiveryID = -1;
        }

        public override void Send(bool immediately = true)
        {
            base.Send(false);
            // The livery ID follows the base fields, matching Load.
            writer.Write((double)LiveryID);
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            base.Load();
            LiveryID = SocketUtils.getInt(Socket);
        }


        /// <summary>
        /// The updater may be null; the transfer runs over this command's socket.
        /// </summary>
        public void Download(string target, IUpdater updater = null)
        {
            DownloadUtils.Download(target, Socket, updater);
        }
    }
}
