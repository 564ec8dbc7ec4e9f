using System.Net.Sockets;

namespace Commands
{
    public class GetEfbPackageDataCmd : GetFamilyPackageDataCmd
    {
        /// <summary>
        /// The family is always sent empty from this constructor.
        /// </summary>
        public GetEfbPackageDataCmd(string mail, string deviceID, SimType type, Socket s, System.Random jg) : base(Command.GetEfbPackageData, mail, deviceID, "", type, s, jg) { }
        protected GetEfbPackageDataCmd(Socket s) : base(Command.GetEfbPackageData, s) { }


        public override string Name()
        {
            return "Efb";
        }
    }
}
