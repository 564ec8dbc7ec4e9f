/*
 * Family-level download commands. Each subclass fixes a command code and sends the family command
 * fields. Download then writes the file that the server streams over the same socket. Efb
 * downloads pass an empty family name, and nav data downloads also pass SimType.None.
 */
using System;
using System.Net.Sockets;

namespace Commands
{
    public class DownloadFamilyCmd : FamilyCmd
    {
        #region Constructor

        protected DownloadFamilyCmd(Command cmd, string mail, string deviceID, SimType type,
                                    string family, Socket s, Random jg) :
                                    base(cmd, mail, deviceID, type, family, s, jg)
        { }

        // Only to send
        protected DownloadFamilyCmd(Command cmd, Socket s) : base(cmd, s)
        { }

        #endregion

        #region Methods

        public void Download(string target, IUpdater? updater = null)
        {
            // Delegates to DownloadUtils.Download, which reads a size and then the file bytes from
            // Socket into target.
            DownloadUtils.Download(target, Socket, updater);
        }

        #endregion
    }

    public class DownloadCoreCmd : DownloadFamilyCmd
    {
        #region Constructors

        public DownloadCoreCmd(string mail, string deviceID, SimType type, string family,
                              Socket s, Random jg) :
                              base(Command.DownloadCore, mail, deviceID, type, family, s, jg)
        { }

        // Only to send
        protected DownloadCoreCmd(Socket s) : base(Command.DownloadCore, s)
        { }

        #endregion
    }

    public class DownloadEfbCmd : DownloadFamilyCmd
    {
        #region Constructors

        public DownloadEfbCmd(string mail, string deviceID, SimType type,
                              Socket s, Random jg) :
                              base(Command.DownloadEfb, mail, deviceID, type, "", s, jg)
        { }

        // Only to send
        protected DownloadEfbCmd(Socket s) : base(Command.DownloadEfb, s)
        { }

        #endregion
    }

    public class DownloadNavDataCmd : DownloadFamilyCmd
    {
        #region Constructors

        public DownloadNavDataCmd(string mail, string deviceID, Socket s, Random jg) :
                                  base(Command.DownloadNavData, mail, deviceID, SimType.None, "", s, jg)
        { }

        // Only to send
        protected DownloadNavDataCmd(Socket s) : base(Command.DownloadNavData, s)
        { }

        #endregion
    }
}
