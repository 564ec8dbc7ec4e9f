/*
 * Defines two version-check commands that share the AircraftsFamilyCmd layout: one for a named
 * family's core and one for the Efb. Each pairs a public constructor with a protected socket-only
 * one bound to its command code.
 */
using System;
using System.Net.Sockets;

namespace Commands
{
    public class CheckCoreVersionCmd : AircraftsFamilyCmd
    {
        #region Constructors

        public CheckCoreVersionCmd(string mail, string deviceID, SimType type, string family,
                                            string localVersion, Socket s, Random jg) :
                                            base(Command.CheckCoreVersion, mail, deviceID, type, family, localVersion, s, jg)
        { }

        // Only to send 
        protected CheckCoreVersionCmd(Socket s) : base(Command.CheckCoreVersion, s)
        { }

        #endregion
    }

    public class CheckEfbVersionCmd : AircraftsFamilyCmd
    {
        #region Constructors

        public CheckEfbVersionCmd(string mail, string deviceID, SimType type, string localVersion,
                                  Socket s, Random jg) :
                                  base(Command.CheckEfbVersion, mail, deviceID, type, "", localVersion, s, jg)
        { }

        // Only to send 
        protected CheckEfbVersionCmd(Socket s) : base(Command.CheckEfbVersion, s)
        { }

        #endregion
    }
}
