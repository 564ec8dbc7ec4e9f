using Commands;
using System.Text.RegularExpressions;

namespace IxreLio
{
    /// <summary>
    /// One simulator version on this machine, found by its UserCfg.opt in the Store or the Steam
    /// folder. Its InstalledPackagesPath line gives the Community folder.
    /// </summary>
    public class MSFS
    {
        const string _user_cfg = "UserCfg.opt";
        const string _community = "Community";

        public SimType Type { get; private set; }

        public bool Installed { get; private set; }

        /// <summary>
        /// The folder that holds UserCfg.opt and exe.xml, with a trailing separator.
        /// </summary>
        public string Location { get; private set; } = "";

        /// <summary>
        /// The Community folder, without a trailing separator.
        /// </summary>
        public string Community { get; private set; } = "";

        public MSFS(SimType type, Settings settings)
        {
            Type = type;
            string store = type == SimType.MSFS2020 ? "Microsoft.FlightSimulator_8wekyb3d8bbwe" : "Microsoft.Limitless_8wekyb3d8bbwe";
            string steam = type == SimType.MSFS2020 ? "Microsoft Flight Simulator" : "Microsoft Flight Simulator 2024";
            string[] folders =
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages", store, "LocalCache"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), steam)
            };
            foreach (string folder in folders)
            {
                try
                {
                    Match m = Regex.Match(File.ReadAllText(Path.Combine(folder, _user_cfg)), "InstalledPackagesPath\\s+\"([^\"]+)\"");
                    if (!m.Success)
                        continue;
                    Location = folder + Path.DirectorySeparatorChar;
                    Community = Path.Combine(m.Groups[1].Value, _community);
                    Installed = true;
                    settings.Log(type.ToString() + " found in " + folder + ", community " + Community);
                    return;
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
