/*
 * Tracks install and update state for one simulator: the shared EFB core package, its navigation
 * data folder, and one FamilyUpdate per aircraft family, keyed by family name. Add and
 * UpdateStatus create the family tracker the first time a family is seen. The query methods look
 * up that tracker and fall back to NeedInstall, or to the EFB version, when the lookup or the
 * tracker throws. The EFB status gates the family results: GetFamilyStatus reports it in place of
 * the family's own status, and mandatory core updates run only while it is Actual.
 * ApplyMandatoryUpdates installs navdata first, then each family's core and GSX updates, and
 * re-checks status after each install.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static IxreLio.Settings;
using Commands;

namespace IxreLio.DORMELIAUpdateChain
{
    public class SimUpdate
    {
        public PackageStatus EfbStatus { get; private set; }
        public PackageStatus NavDataStatus { get; private set; }        
        
        public string EfbVersion { get; private set; }     
        public SimType Type { get; private set; }
        /// <summary>
        /// Maps a family name to its tracker, so all aircraft of a family go to the same
        /// FamilyUpdate, which is built with the type of the first aircraft seen.
        /// </summary>
        private Dictionary<string, FamilyUpdate> m_families = new Dictionary<string, FamilyUpdate>();
        private Settings Settings {get; set;}

        public SimUpdate(SimType type, Settings settings)
        {
            // Placeholder only: CheckEfbStatus below overwrites it, and both checks run here so a
            // new instance already has current EFB and navdata statuses.
            EfbStatus = PackageStatus.NeedInstall;
            EfbVersion = "";
            Settings = settings;
            Type = type;
            CheckEfbStatus();
            CheckNavDataStatus();
        }

        /// <summary>
        /// Navdata counts as installed only when the folder holds at least one file at any depth; a
        /// missing folder, or one with only empty subfolders, gives NeedInstall.
        /// </summary>
        public void CheckNavDataStatus()
        {
            if(!Directory.Exists(Settings.NavData(Type)))
            {
                NavDataStatus = PackageStatus.NeedInstall;
                return;
            }

            NavDataStatus =  Directory.GetFiles(Settings.NavData(Type), "*.*", SearchOption.AllDirectories).Length == 0 ? PackageStatus.NeedInstall : PackageStatus.Actual;
        }

        public void Add(Aircraft a)
        {
            if(!m_families.ContainsKey(a.FamilyName))
            {
                m_families.Add(a.FamilyName, new FamilyUpdate(Settings, a.Type));
            }

            m_families[a.FamilyName].Add(a);            
        }
        public void CheckEfbStatus()
        {
            // Cleared first so that a failed lookup leaves an empty version rather than the
            // previous one.
            EfbVersion = "";                        
            try
            {
                EfbVersion = Settings.Launcher.GetPackageVersion(Settings.DORMELIA_CORE(Type));
            }
            catch (Exception )
            {
                // A failure to read the version is taken to mean the core package is not
                // installed.
                EfbStatus = PackageStatus.NeedInstall;                
                Settings.Log("Efb status:" + EfbStatus.ToString());
                return;
            }

            try
            {                            
                EfbStatus = Settings.Launcher.UMC.IsThereEfbUpdate(Type, EfbVersion) ? PackageStatus.NeedUpdate : PackageStatus.Actual;
            }
            catch (Exception e)
            {
                // When only the update check fails, the installed core is treated as current and
                // the error message is shown to the user.
                EfbStatus = PackageStatus.Actual;
                Settings.Launcher.ShowErrorMessage(e.Message);
            }
            Settings.Log("Efb version: " + EfbVersion + " status:" + EfbStatus.ToString());
            
        }
        /// <summary>
        /// Requires the aircraft's family to be tracked already, as UpdateDeletedAircraftStatus
        /// does; otherwise the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public void UpdateDeletedCoreStatus(Aircraft a)
        {
            m_families[a.FamilyName].CheckCoreStatus(a.FamilyName);
        }
        public void UpdateDeletedEfbStatus()
        {
            CheckEfbStatus();
            CheckNavDataStatus();
        }
        public void UpdateDeletedAircraftStatus(Aircraft a)
        {
            m_families[a.FamilyName].UpdateDeletedAircraftStatus(a);
        }

        /// <summary>
        /// Re-checks navdata and EFB state before updating the family, so each call logs current
        /// values.
        /// </summary>
        public void UpdateStatus(Aircraft a)
        {
            CheckNavDataStatus();            
            Settings.Log("Navdata status: " + NavDataStatus.ToString());

            CheckEfbStatus();
            Settings.Log("Efb version: " + EfbVersion + " status: " + EfbStatus.ToString());

            // The first aircraft of a family not tracked yet in this sim starts its tracker.
            if (!m_families.ContainsKey(a.FamilyName))
                m_families.Add(a.FamilyName, new FamilyUpdate(Settings, a.Type));
            m_families[a.FamilyName].UpdateStatus(a);            
        }

        /// <summary>
        /// Any failure, including an untracked family, reports both the aircraft and its GSX
        /// package as NeedInstall.
        /// </summary>
        public void GetAircraftStatus(Aircraft a, out PackageStatus aircraftStatus, out PackageStatus gsxStatus)
        {
            try
            {
                m_families[a.FamilyName].AircraftStatus(a, out aircraftStatus, out gsxStatus);                
            }
            catch (Exception)
            {
                aircraftStatus = PackageStatus.NeedInstall;
                gsxStatus = PackageStatus.NeedInstall;
            }            
        }

        public PackageStatus GetFamilyStatus(Aircraft a)
        {
            try
            {
                // A non-Actual EFB outranks the family: NeedUpdate on the EFB is returned even
                // when the family itself is Actual.
                if (EfbStatus != PackageStatus.Actual)
                    return EfbStatus;

                return m_families[a.FamilyName].GetStatus(a);
            }
            catch (Exception)
            {
                return PackageStatus.NeedInstall;
            }
        }

        /// <summary>
        /// Returns whichever of the aircraft version and EfbVersion ranks higher. If the family is
        /// untracked or its lookup throws, EfbVersion is returned, which is empty when no core
        /// version was found.
        /// </summary>
        public string GetAircraftVersion(Aircraft a)
        {
            try
            {
                var version = m_families[a.FamilyName].AircraftVersion(a);

                // Versions are compared as numbers: "1.10.0" ranks above "1.2.0".
                return Commands.Version.Less(version, EfbVersion) ? EfbVersion : version;
            }
            catch (Exception)
            {
                return EfbVersion;
            }
        }
        
        /// <summary>
        /// Only an Actual EFB allows a mandatory core update; while the EFB is missing or outdated
        /// this returns false.
        /// </summary>
        bool NeedMandatoryCoreUpdate(FamilyUpdate fu)
        {
            if(EfbStatus != PackageStatus.Actual) 
                return false;

            if (fu.NeedMandatoryCoreUpdate())
                return true;

            

            return false;
        }
        public bool NeedMandatoryNavDataUpdate()
        {
            return NavDataStatus != PackageStatus.Actual;            
        }        

        /// <summary>
        /// Does nothing unless some family reports installed aircraft. Each install is followed by
        /// a status re-check, and each failure is shown as a message while the remaining steps
        /// still run.
        /// </summary>
        public void ApplyMandatoryUpdates(SplashScreen splashScreen, List<PackageLog> logs)
        {
            bool inst = false;

            foreach (var f in m_families)
            {
                if (f.Value.HasInstalledAircrafts())
                {
                    inst = true;
                    break;
                }
            }

            if (!inst)
                return;

            Settings.Log("====Mandatory updates for " + Type.ToString());

            if (NeedMandatoryNavDataUpdate())
            {
                try
                {
                    Settings.Log("Applying mandatory navdata update");
                    splashScreen?.SetStatus(Properties.Resources.ApplyMandatoryNavDataUpdate);                    
                    Settings.Launcher.UMC.InstallNavData(Type, null);
                    CheckNavDataStatus();
                }
                catch (Exception e)
                {
                    Settings.Launcher.ShowErrorMessage(e.Message);
                }
            }

            foreach (var f in m_families)
            {
                if (NeedMandatoryCoreUpdate(f.Value))
                {
                    try
                    {
                        Settings.Log("Applying mandatory core update for " + f.Key);
                        splashScreen?.SetStatus(Properties.Resources.ApplyMandatoryCoreUpdate);                        
                        string output = Settings.Launcher.UMC.InstallCore(Type, f.Key, null);
                        // The install output goes into the caller's list, so logs must not be null
                        // whenever a core update runs.
                        logs.Add(new PackageLog(output, PackageLog.PackageType.Core));
                        f.Value.CheckCoreStatus(f.Key);                        
                    }
                    catch (Exception e)
                    {
                        Settings.Launcher.ShowErrorMessage(e.Message);
                    }
                }

                // The GSX step runs for every family, whether or not a core update was needed or
                // succeeded.
                try
                {
                    splashScreen?.SetStatus(Properties.Resources.ApplyMandatoryGsxUpdate);
                    f.Value.ApplyMandatoryGsxUpdate();
                }
                catch (Exception e)
                {
                    Settings.Launcher.ShowErrorMessage(e.Message);
                }
            }

            Settings.Log("====Completed");
        }

        /// <summary>
        /// Reads the tracker's CoreStatus without re-checking it; an untracked family gives
        /// NeedInstall.
        /// </summary>
        public PackageStatus GetCoreStatus(Aircraft a)
        {
            try
            {
                return m_families[a.FamilyName].CoreStatus;
            }
            catch (Exception)
            {
                return PackageStatus.NeedInstall;
            }
        }

        public PackageStatus GetEfbStatus() { return EfbStatus; }
        public PackageStatus GetNavDataStatus() { return NavDataStatus; }

    }
}
