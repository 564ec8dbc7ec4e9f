/*
 * Records a package's folder and kind, and derives the paths of its change log and known-issues
 * files by appending fixed names.
 */
using Commands;

namespace IxreLio.DORMELIAUpdateChain
{
    public class PackageLog
    {
        public enum PackageType
        {
            Core,
            Efb,
            Aircraft,
        };

        const string _change_log = @"\ChangeLog.txt";
        const string _known_issues = @"\KnownIssues.txt";

        private string Folder { get; set; }
        public string Changes { get { return Folder + _change_log; } }
        public string Issues { get { return Folder + _known_issues; } }
        public PackageType Type { get; private set; }
        public PackageLog(string folder, PackageType pt)
        {
            // Trimming makes "C:\Pkg\" and "C:\Pkg" both give "C:\Pkg\ChangeLog.txt", never a
            // doubled backslash.
            Folder = folder.TrimEnd('\\');
            Type = pt;
        }
    }
}
