/*
 * Tracks install and update status for one aircraft family in one simulator: a shared core DLL
 * plus, for each aircraft, its package and GSX files. The first aircraft added triggers a core
 * check, and each AircraftUpdate checks its GSX files and package version when built and again on
 * UpdateStatus. GetStatus folds core, aircraft and GSX into one result, where NeedInstall outranks
 * NeedUpdate, which outranks Actual. A core or package version that can't be read yields
 * NeedInstall, while a failed update query falls back to Actual and shows the error.
 */
using Commands;
using System.Diagnostics;

namespace IxreLio.DORMELIAUpdateChain
{
    public class FamilyUpdate
    {
        const string _dll = ".dll";

        public PackageStatus CoreStatus { get; private set; }
        public SimType Type { get; private set; }
        /// <summary>
        /// Empty until CheckCoreStatus reads the core DLL, and stays empty when the file can't be
        /// read.
        /// </summary>
        string CoreVersion { get; set; }
        Settings Settings { get; set; }

        public FamilyUpdate(Settings settings, SimType type)
        {
            this.Settings = settings;
            this.CoreVersion = "";
            this.Type = type;
        }

        public void CheckCoreStatus(string family)
        {
            // The core module is the DLL named after the family inside its own folder. For family
            // "F" this is DORMELIAData(Type) + "F\\F.dll".
            string coreFile = Settings.DORMELIAData(Type) + family + "\\" + family + _dll;
            // Cleared first so a failed read leaves no version from an earlier check.
            this.CoreVersion = "";
            try
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(coreFile);
                this.CoreVersion = info.FileMajorPart.ToString() + "." + info.FileMinorPart.ToString() + "." + info.FileBuildPart.ToString();
            }
            catch (Exception)
            {
                // A core whose version can't be read counts as not installed, and the server is
                // not asked about updates.
                this.CoreStatus = PackageStatus.NeedInstall;
                Settings.Log("Core status: " + CoreStatus.ToString());
                return;
            }

            try
            {
                this.CoreStatus = Settings.Launcher.UMC.IsThereCoreUpdate(Type, family, CoreVersion) ? PackageStatus.NeedUpdate : PackageStatus.Actual;
            }
            catch (Exception ex)
            {
                // When the update query throws, the core counts as current and the error is shown
                // to the user instead of being rethrown.
                this.CoreStatus = PackageStatus.Actual;
                Settings.Launcher.ShowErrorMessage(ex.Message);
            }
            Settings.Log("Core version: " + CoreVersion + " status: " + CoreStatus.ToString());

        }

        /// <summary>
        /// One entry per aircraft added; nothing in this class removes entries.
        /// </summary>
        List<AircraftUpdate> m_aircrafts = new List<AircraftUpdate>();

        public void Add(Aircraft a)
        {
            // The core is shared by the family, so it is checked only when the first aircraft
            // arrives; later additions reuse that status.
            if (m_aircrafts.Count == 0)
            {
                CheckCoreStatus(a.FamilyName);
            }
            m_aircrafts.Add(new AircraftUpdate(a, Settings));
        }

        public void UpdateStatus(Aircraft a)
        {
            Settings.Log("Family: " + a.FamilyName);
            // A matching aircraft rechecks the shared core and then its own files; an unknown
            // aircraft is added instead, which checks the core only if the list was empty.
            foreach (AircraftUpdate auc in this.m_aircrafts)
            {
                if (auc.Aircraft.ID == a.ID && auc.Aircraft.Type == a.Type)
                {
                    CheckCoreStatus(a.FamilyName);
                    auc.UpdateStatus();
                    Settings.Log("Core version: " + CoreVersion + " status: " + CoreStatus.ToString());
                    return;
                }
            }

            Add(a);
        }

        public void UpdateDeletedAircraftStatus(Aircraft a)
        {
            foreach (AircraftUpdate auc in this.m_aircrafts)
            {
                if (auc.Aircraft.ID == a.ID && auc.Aircraft.Type == a.Type)
                {
                    //Do not check core because it is possible that core for deleted aircraft was not downloaded.
                    //In this case the status of other aircrafts would not be good.
                    //If core needs to be updated check other aircrafts from the family
                    auc.UpdateStatus();
                    return;
                }
            }
        }

        public void AircraftStatus(Aircraft a, out PackageStatus aircraftStatus, out PackageStatus gsxStatus)
        {
            // An aircraft not in the list reports NeedInstall for both outputs.
            aircraftStatus = PackageStatus.NeedInstall;
            gsxStatus = PackageStatus.NeedInstall;
            foreach (AircraftUpdate auc in this.m_aircrafts)
            {
                if (auc.Aircraft.ID == a.ID && auc.Aircraft.Type == a.Type)
                {
                    aircraftStatus = auc.AircraftStatus;
                    gsxStatus = auc.GsxStatus;
                    return;
                }
            }
        }

        //Returns the greater of the core version and the aircraft version
        public string AircraftVersion(Aircraft a)
        {
            string v = this.CoreVersion;
            foreach (AircraftUpdate auc in this.m_aircrafts)
            {
                if (auc.Aircraft.ID == a.ID)
                {
                    // Versions are compared as numbers. An empty core version reads as 0.0.0, so
                    // the aircraft version is returned.
                    if (Commands.Version.Less(v, auc.Version))
                    {
                        v = auc.Version;
                    }
                    return v;
                }
            }

            return v;
        }

        public PackageStatus GetStatus(Aircraft a)
        {
            PackageStatus aircraftStatus;
            PackageStatus gsxStatus;
            AircraftStatus(a, out aircraftStatus, out gsxStatus);

            // The worst status wins; for example, core Actual, aircraft NeedUpdate and GSX
            // NeedInstall gives NeedInstall.
            if (this.CoreStatus == PackageStatus.NeedInstall || aircraftStatus == PackageStatus.NeedInstall || gsxStatus == PackageStatus.NeedInstall)
            {
                return PackageStatus.NeedInstall;
            }
            else if (this.CoreStatus == PackageStatus.NeedUpdate || aircraftStatus == PackageStatus.NeedUpdate || gsxStatus == PackageStatus.NeedUpdate)
            {
                return PackageStatus.NeedUpdate;
            }

            return PackageStatus.Actual;
        }

        public bool HasInstalledAircrafts()
        {
            foreach (AircraftUpdate auc in this.m_aircrafts)
            {
                // Any aircraft whose package version was readable counts as installed, even if an
                // update is pending.
                if (auc.AircraftStatus != PackageStatus.NeedInstall)
                {
                    return true;
                }
            }
            return false;
        }

        public bool NeedMandatoryCoreUpdate()
        {
            // True only when the core is behind while every tracked aircraft package is current;
            // with no aircraft, any non-Actual core gives true.
            if (this.CoreStatus == PackageStatus.Actual)
            {
                return false;
            }

            foreach (AircraftUpdate auc in this.m_aircrafts)
            {
                if (auc.AircraftStatus != PackageStatus.Actual)
                {
                    return false;
                }
            }

            return true;
        }

        public void ApplyMandatoryGsxUpdate()
        {
            foreach (AircraftUpdate auc in this.m_aircrafts)
            {
                if (auc.GsxStatus != PackageStatus.Actual)
                {
                    Settings.Log("Applying mandatory gsx update for " + auc.Aircraft.Name);
                    // Passes null where the download dialogs pass themselves as progress sink,
                    // then rechecks GSX so the stored status reflects the install.
                    Settings.Launcher.UMC.InstallAircraftGsx(auc.Aircraft, null);
                    auc.CheckGsxStatus();
                }
            }
        }

        /// <summary>
        /// Status of one aircraft's package and GSX files; the constructor runs UpdateStatus, so
        /// creating one reads the disk and queries for updates.
        /// </summary>
        public class AircraftUpdate
        {
            public PackageStatus GsxStatus { get; private set; }
            public PackageStatus AircraftStatus { get; private set; }
            public Aircraft Aircraft { get; private set; }

            Settings Settings { get; set; }
            public string Version { get; private set; }

            public AircraftUpdate(Aircraft a, Settings settings)
            {
                this.Aircraft = a;
                this.Settings = settings;

                UpdateStatus();
            }

            public void UpdateStatus()
            {
                // GSX is checked first and on its own, so its status is set even when the package
                // version read below fails.
                this.CheckGsxStatus();
                Settings.Log("Gsx status: " + GsxStatus.ToString());

                // Cleared so a failed read leaves Version empty rather than keeping an earlier
                // value.
                this.Version = "";
                try
                {
                    string folder = Settings.Launcher.GetInstallationFolder(Aircraft);
                    this.Version = Settings.Launcher.GetPackageVersion(folder);
                }
                catch (Exception)
                {
                    this.AircraftStatus = PackageStatus.NeedInstall;
                    Settings.Log("Aircraft status: " + AircraftStatus.ToString());
                    return;
                }

                try
                {
                    // Asks whether a package newer than the installed version exists; a thrown
                    // error is handled like the core check.
                    this.AircraftStatus = Settings.Launcher.UMC.IsThereUpdate(Aircraft, this.Version) ? PackageStatus.NeedUpdate : PackageStatus.Actual;
                }
                catch (Exception ex)
                {
                    this.AircraftStatus = PackageStatus.Actual;
                    Settings.Launcher.ShowErrorMessage(ex.Message);
                }

                Settings.Log("Aircraft version: " + Version + " status: " + AircraftStatus.ToString());
            }

            public void CheckGsxStatus()
            {
                try
                {
                    string gsxDir = Settings.GsxAircraftFolder(Aircraft);
                    // GSX counts as Actual only when both the aircraft's GSX folder and its GSX
                    // file exist.
                    if (Directory.Exists(gsxDir))
                    {
                        GsxStatus = File.Exists(Settings.GetGsxFile(Aircraft)) ? PackageStatus.Actual : PackageStatus.NeedInstall;
                    }
                    else
                    {
                        GsxStatus = PackageStatus.NeedInstall;
                    }
                }
                catch (Exception)
                {
                    // Any error while checking counts as Actual, so ApplyMandatoryGsxUpdate skips
                    // this aircraft.
                    this.GsxStatus = PackageStatus.Actual;
                    return;
                }
            }
        }
    }
}
