using System.Net.Sockets;

namespace Commands
{
    public class GetAircraftPackageDataCmd : GetPackageDataCmd
    {
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="aircraftID">Aircraft ID</param>
        /// <param name="jg">Junk generator</param>
        public GetAircraftPackageDataCmd(string mail, string deviceID, int aircraftID, SimType type, Socket s, System.Random jg) : base(Command.GetAircraftPackageData, mail, deviceID, aircraftID, type, s, jg) { }
        /// <summary>
        /// Empty contructor
        /// </summary>
        protected GetAircraftPackageDataCmd(Socket s) : base(Command.GetAircraftPackageData, s) { }


        /// <summary>
        /// The label for this package kind is "Aircraft".
        /// </summary>
        public override string Name()
        {
            return "Aircraft";
        }
    }
}
