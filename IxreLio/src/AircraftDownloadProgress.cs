/*
 * Installs whichever parts of one aircraft its update chain reports as not current, as the work
 * step of the shared download dialog. The steps run in a fixed order: EFB, core, navigation data,
 * GSX, then the aircraft itself. Each step relabels the dialog and passes it to the installer to
 * report progress. Logs returned by the EFB, core and aircraft installers are appended to the
 * caller's list.
 */
using Commands;

namespace IxreLio
{
    public class AircraftDownloadProgress : DownloadProgress
    {
        private Aircraft AC { get; set; }
        private UpdateChain Chain { get; set; }
        //Debug logs
        private List<PackageLog> Logs { get; set; }

        public AircraftDownloadProgress(IxreLio launcher, string folder, Aircraft ac, UpdateChain chain, List<PackageLog> logs)
            : base(launcher, folder, Properties.Resources.Aircraft, true)
        {
            AC = ac;
            Chain = chain;
            // The list is the caller's own object, so entries added during Install are visible to
            // the caller.
            Logs = logs;
        }

        protected override void Install()
        {
            Launcher.Settings.Log("\n====Installing or updating some parts of aircraft " + AC.Name);

            PackageStatus status;
            PackageStatus gsxStatus;
            // Runs on the dialog's worker thread; an exception from any installer skips the
            // remaining steps and leaves the dialog's Success false.
            if (Chain.GetEfbStatus(AC) != PackageStatus.Actual)
            {
                Reset("EFB");
                Launcher.Settings.Log("Installing EFB");
                string log = Launcher.UMC.InstallEfb(AC.Type, this);
                Logs.Add(new PackageLog(log, PackageLog.PackageType.Efb));
            }

            if (Chain.GetCoreStatus(AC) != PackageStatus.Actual)
            {
                Reset("core");
                Launcher.Settings.Log("Installing CORE");
                string log = Launcher.UMC.InstallCore(AC.Type, AC.FamilyName, this);
                Logs.Add(new PackageLog(log, PackageLog.PackageType.Core));
            }

            if (Chain.GetNavDataStatus(AC) != PackageStatus.Actual)
            {
                Reset("NavData");
                Launcher.Settings.Log("Installing NavData");
                Launcher.UMC.InstallNavData(AC.Type, this);
            }

            // Aircraft and GSX statuses are read only after the EFB, core and NavData steps, in
            // one call that yields both.
            Chain.GetAircraftStatus(AC, out status, out gsxStatus);

            if (gsxStatus != PackageStatus.Actual)
            {
                Reset("GSX");
                Launcher.Settings.Log("Installing GSX");
                Launcher.UMC.InstallAircraftGsx(AC, this);
            }

            if (status != PackageStatus.Actual)
            {
                Reset("aircraft");
                Launcher.Settings.Log("Installing aircraft");
                string log = Launcher.UMC.InstallAircraft(Folder, AC, this);
                Logs.Add(new PackageLog(log, PackageLog.PackageType.Aircraft));
            }

            Launcher.Settings.Log("===Completed");
        }
    }
}
