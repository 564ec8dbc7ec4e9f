using System.Net.Sockets;

namespace Commands
{
    public class GetGsxPackageDataCmd : GetPackageDataCmd
    {
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        public GetGsxPackageDataCmd(string mail, string deviceID, int aircraftID, SimType type, Socket s, System.Random jg) : base(Command.GetGsxPackageData, mail, deviceID, aircraftID, type, s, jg) { }
        /// <summary>
        /// Empty contructor
        /// </summary>
        protected GetGsxPackageDataCmd(Socket s) : base(Command.GetGsxPackageData, s) { }


        /// <summary>
        /// The label for this package kind is "GSX".
        /// </summary>
        public override string Name()
        {
            return "GSX";
        }
    }
}
