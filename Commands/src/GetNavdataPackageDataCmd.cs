using System.Net.Sockets;

namespace Commands
{
    public class GetNavdataPackageDataCmd : GetPackageDataCmd
    {
        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="jg">Junk generator</param>
        public GetNavdataPackageDataCmd(string mail, string deviceID, Socket s, System.Random jg) : base(Command.GetNavdataPackageData, mail, deviceID, 0, SimType.None, s, jg) { }
        /// <summary>
        /// Empty contructor
        /// </summary>
        protected GetNavdataPackageDataCmd(Socket s) : base(Command.GetNavdataPackageData, s) { }


        /// <summary>
        /// The label for this package kind is "NavData".
        /// </summary>
        public override string Name()
        {
            return "NavData";
        }
    }
}
