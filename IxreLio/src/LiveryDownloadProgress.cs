/*
 * Installs one livery into the given folder for one simulator type, running InstallLivery on the
 * base dialog's worker thread, with a cancel button and the dialog as progress sink.
 */
using Commands;

namespace IxreLio
{
    public class LiveryDownloadProgress : DownloadProgress
    {
        Livery LI { get; set; }
        SimType Type { get; set; }

        public LiveryDownloadProgress(IxreLio launcher, string folder, Livery li, SimType type) : base(launcher, folder, Properties.Resources.Livery, true)
        {
            this.LI = li;
            this.Type = type;
        }

        protected override void Install()
        {
            Launcher.UMC.InstallLivery(Folder, Type, LI, this);
        }
    }
}
