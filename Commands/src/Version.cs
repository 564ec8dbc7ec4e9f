using System;

namespace Commands
{
    /// <summary>
    /// The package field is set to empty by Build and Empty and plays no part in comparisons.
    /// </summary>
    public struct Version
    {
        public int major;
        public int minor;
        public int build;
        public string package;

        public string GetVersion()
        {
            return major.ToString() + "." + minor.ToString() + "." + build.ToString();
        }

        /// <summary>
        /// Returns true if version is 0.0.0
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            Version empty_v = Empty();
            // Compares numbers only, so a version with a package string is still empty if it is
            // 0.0.0.
            return (major == empty_v.major) && (minor == empty_v.minor) && (build == empty_v.build);
        }

        /// <summary>
        /// Empty version - 0.0.0
        /// </summary>
        /// <returns>{0,0,0}</returns>
        public static Version Empty()
        {
            return new Version() { major = 0, minor = 0, build = 0, package = "" };
        }

        /// <summary>
        ///     Of two different versions - is the left one less
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool Less(Version left, Version right)
        {
            // Orders by major, then minor, then build. Example: 1.2.10 is less than 1.3.0, and
            // equal versions are not less.
            if (left.major < right.major)
            {
                return true;
            }
            if ((left.major == right.major) &&
                (left.minor < right.minor))
            {
                return true;
            }
            if ((left.major == right.major) &&
                (left.minor == right.minor) &&
                (left.build < right.build))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        ///     Checks is one string representing version less then the other string version
        /// </summary>
        /// <param name="left">First string representing version</param>
        /// <param name="right">Second string representing version</param>
        /// <returns></returns>
        public static bool Less(string left, string right)
        {
            // A string that cannot be parsed becomes 0.0.0, which is less than any real version.
            Version leftVersion = Build(left);
            Version rightVersion = Build(right);
            return Less(leftVersion, rightVersion);
        }
        /// <summary>
        /// Builds version structure from the version string
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static Version Build(string version)
        {
            try
            {
                // The dot is unescaped in the pattern, so any character works as a separator, for
                // example "1-2-3".
                System.Text.RegularExpressions.Regex f = new System.Text.RegularExpressions.Regex(@"(\d+).(\d+).(\d+)");
                System.Text.RegularExpressions.Match m = f.Match(version);
                Version v;
                // If nothing matches, the groups are empty, int.Parse throws, and the catch
                // returns Empty.
                v.major = int.Parse(m.Groups[1].Value);
                v.minor = int.Parse(m.Groups[2].Value);
                v.build = int.Parse(m.Groups[3].Value);
                v.package = "";
                return v;
            }
            catch (Exception)
            {
                return Version.Empty();
            }
        }
    }
}
