/*
 * Downloads the launcher package without a cancel button and keeps the result of DownloadLauncher
 * in Package, which stays empty if the download throws.
 */
namespace IxreLio
{
    public class LauncherDownloadProgress : DownloadProgress
    {
        public string Package { get; private set; }

        public LauncherDownloadProgress(IxreLio launcher) : base(launcher, "", Properties.Resources.Launcher, false)
        {
            Package = "";
        }

        protected override void Install()
        {
            Package = Launcher.UMC.DownloadLauncher(this);
        }
    }
}
