using Commands;
using IxreLio.DORMELIANet;
using IxreLio.DORMELIASettings;
using IxreLio.DORMELIAUpdateChain;
using IxreLio.Pages;
using System;
using System.IO;
using System.Windows.Forms;

namespace IxreLio
{
    public partial class IxreLio
    {
        /// <summary>
        /// Side effect: a folder named after the livery's Name is moved to its PackageFolder name,
        /// unless that folder exists already. The new path is returned even when nothing exists
        /// there, and an unknown livery or aircraft gives an empty string.
        /// </summary>
        public string GetInstallationFolder(LiveryBase li, SimType type)
        {
            if (li == null)
                return "";
            Aircraft ac = FindAircraft(li.AircraftID, type);
            if (ac == null)
                return "";
            string basePath = Settings.SysInfo.Get(ac.Type).Community + '\\' + GetBoeingAircraftName(ac) + "-";
            string oldPath = basePath + li.Name.Replace(' ', '-');
            string newPath = basePath + li.PackageFolder.Replace(' ', '-');
            if (Directory.Exists(oldPath) && !Directory.Exists(newPath))
                Directory.Move(oldPath, newPath);
            return newPath;
        }

        string GetInstalledLiveryVersion(LiveryBase li, SimType type)
        {
            return GetPackageVersion(GetInstallationFolder(li, type));
        }

        /// <summary>
        /// Yields only NeedUpdate or Actual; a missing installation throws from the manifest read.
        /// </summary>
        public PackageStatus GetLiveryStatus(LiveryBase li, SimType type)
        {
            string currentVersion = GetInstalledLiveryVersion(li, type);
            string actualVersion = li.PackageVersion(type);
            return Commands.Version.Less(currentVersion, actualVersion) ? PackageStatus.NeedUpdate : PackageStatus.Actual;
        }

        public void DeleteAnnouncement(int airlineID, SimType st)
        {
            // If any livery of the airline is still installed, or its state cannot be read, the
            // sounds are kept. Only when none is found are they deleted, with errors ignored.
            foreach (DORMELIAUpdateChain.LiveryCacheItem li in Settings.AirlinesCache.LiveriesCache) // Packages don't change here
                if (li.AirlineID == airlineID)
                {
                    try
                    {
                        if (GetLiveryStatus(li, st) != PackageStatus.NeedInstall)
                            return;
                    }
                    catch (FileNotFoundException) { }
                    catch (DirectoryNotFoundException) { }
                    catch (Exception) { return; }
                }
            try { 
                Settings.AirlinesCache.DeleteSounds(airlineID, st, Settings);
                Directory.Delete(Settings.DORMELIASounds(st, airlineID), true); 
            }
            catch (Exception) { }
        }

    }
}
