using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace Commands
{
    public class GetUserLicensesCmd : CommandHeader
    {
        public GetUserLicensesCmd(string mail, string deviceID, Socket s, System.Random jg) : base((Command)Command.GetUserLicenses, mail, deviceID, s, jg) { }
        protected GetUserLicensesCmd(Socket s) : base((Command)Command.GetUserLicenses, s) { }
        public GetUserLicensesCmd(GetUserLicensesCmd other, Socket s, System.Random jg) : base(other, s, jg) { }

        public AircraftManagementResult AMR()
        {
            return (AircraftManagementResult)GetStatus();
        }
        public void Send(List<License> licenses)
        {
            ResetStream();
            // The list is written as count, then ID, infinite flag and date for each entry,
            // matching Get.
            Write(licenses.Count());
            foreach (var l in licenses)
            {
                Write(l.ObjectID);
                Write(l.Infinite);
                Write(l.ValidUntil);
            }
            SendPacket();
        }

        public void Get(List<License> licenses)
        {
            licenses.Clear();
            // A count of zero or below yields an empty list.
            int cnt = SocketUtils.getInt(Socket);
            for (int i = 0; i < cnt; ++i)
            {
                int id = SocketUtils.getInt(Socket);
                bool inf = SocketUtils.GetBool(Socket);
                DateTime dt = SocketUtils.GetDateTime(Socket);
                licenses.Add(new License(id, inf, dt));
            }
        }
    }
}
