/*
 * Holds the launcher's configuration and works out its file paths. The constructor must run first:
 * it sets RootDirectory and the logger, which Log, Load and Save all depend on. It also reads the
 * command-line flags into properties. Load reads the user, license-message flag and behavior
 * options from an XML file in RootDirectory, and Save rewrites that file whole. Path helpers build
 * on each other, from the sim's Community folder down to the Data, NavData and Sound folders, and
 * on AirlinesCache for the sound folder names. CheckAddon finds, adds or creates the launcher's
 * Launch.Addon entry in MSFS's exe.xml, and Clear removes it. Static named events let processes
 * signal each other.
 */
using Commands;
using IxreLio.DORMELIANet;
using IxreLio.DORMELIASettings;
using IxreLio.DORMELIAUpdateChain;
using IxreLio.Properties;
using System;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Logger = IxreLio.DORMELIASettings.Logger;


namespace IxreLio
{
    /// <summary>
    /// Implements ILogger through the two Log overloads, which forward to the Logger created in the
    /// constructor.
    /// </summary>
    public class Settings : ILogger
    {
        const int _family_index_length = 4;
        /// <summary>
        /// CheckSoundsUpdate counts files in all subfolders. A sound folder with fewer files than
        /// this is treated as incomplete.
        /// </summary>
        const int min_amount_of_sound_files = 30;

        const string _settings = "Settings.dormelia";
        const string _root = "settings";
        const string _user = "mail";
        const string _license_expired_msg = "license_expired_shown";

        const string _beh_set = "behavior_settings";

        /// <summary>
        /// Option group stored as children of the behavior_settings element. Save writes each value
        /// as "1" or "0", and Load reads it back.
        /// </summary>
        public class SBehaviorSettings 
        {
            const string _show_changes = "show_changes";

            public bool ShowChangesAndIssues { get; set; }

            public SBehaviorSettings()
            {
                ShowChangesAndIssues = false;
            }

            /// <summary>
            /// A null root keeps the current values. A missing child or non-integer text throws
            /// inside the try, and the exception is swallowed, so the value is left as it was. Any
            /// nonzero integer counts as true, so "2" gives true.
            /// </summary>
            public void Load(XmlNode root)
            {
                if (root == null)
                    return;

                try
                {
                    var node = root.SelectSingleNode(_show_changes);
                    ShowChangesAndIssues = int.Parse(node.InnerText) != 0;
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Uses root.OwnerDocument to create the element, so root must already belong to an
            /// XmlDocument, as the element built in Settings.Save does.
            /// </summary>
            public void Save(XmlNode root)
            {
                // show changes on update
                var xs = root.OwnerDocument.CreateElement(_show_changes);
                xs.InnerText = ShowChangesAndIssues ? "1" : "0";
                root.AppendChild(xs);
            }
        }

        const string _ixrelio_folder = "\\DORMELIA Software\\DORMELIA Launcher";
        const string _dormelia_core = "dormelia-core\\";
        const string _dormelia_data = "Data\\";
        const string _nav_data = "NavData\\";
        const string _dormelia_boeing_prefix = "dormelia-aircraft-b";
        const string _docs = "Docs\\";

        const string _gsx_folder = "\\Virtuali\\Airplanes\\";
        const string _product_gsx_prefix = "dormelia_";
        const string _gsx_file = "gsx.cfg";

        /// <summary>
        /// from_msfs, /install and /uninstall must match a whole argument exactly. update_failed
        /// matches any argument that contains it, so "--update_failed=1" also sets UpdateFailed.
        /// </summary>
        const string CMD_FromMSFS = "from_msfs";
        const string CMD_Install = "/install";
        const string CMD_Uninstall = "/uninstall";
        const string CMD_UpdateFailed = "update_failed";

        public WorkModel WorkModel => WorkModel.Public;
        public string Docs => _docs;

        public string DORMELIABoeingPrefix { get { return  _dormelia_boeing_prefix; } }
        public string Manifest { get {
                return "manifest.json";
            } }
        const string _sound = "Sound\\";
        public string RootDirectory { get; private set; }

        public bool FromMSFS { get; private set; }

        public bool Install { get; private set; }

        public bool Uninstall { get; private set; }

        public string User { get; set; }

        public bool QuitOnClose { get; set; }

        public bool ToTrayOnMinimize { get; set; }

        Logger m_logger = null;

        public string LauncherVersion => "2.0.36";

        /// <summary>
        /// Plain concatenation works because RootDirectory comes from AppDomain.BaseDirectory,
        /// which ends with a separator. The settings file path is built the same way.
        /// </summary>
        public string Updater => RootDirectory + "Updater.exe";

        public string Gate => RootDirectory + "Gate.exe";

        public string DORMELIADataOnly => _dormelia_data;

        public Server Server { get; private set; }

        public IxreLio Launcher { get; set; }

        /// <summary>
        /// Set to true in the constructor and whenever the stored value is missing or unreadable.
        /// SetLicenseExpiredShownStatus changes it and saves at once.
        /// </summary>
        public bool LicenseExpiredShown { get; private set; }

        public string GsxFolder { get; private set; }

        /// <summary>
        /// Created inline so the sound path helpers can query it before anything else runs. An
        /// entry's Name becomes a folder name, and its UpdateRequired flag feeds the update checks.
        /// </summary>
        public AirlinesCache AirlinesCache { get; private set; } = new AirlinesCache();

        public SystemInfo SysInfo { get; private set; }

        public bool UpdateFailed { get; private set; }

        public SBehaviorSettings BehaviorSettings { get; set; }

        /// <summary>
        /// Static, so it can be called before a Settings instance exists. It uses the same exact
        /// match as the constructor's from_msfs test.
        /// </summary>
        public static bool CalledFromMSFS(string[] args)
        {
            foreach (string a in args)
            {
                if (a.CompareTo(CMD_FromMSFS) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters: RootDirectory is needed to create the logger, and the logger must exist
        /// before the first Log call. If reading the MAC address throws, the error is logged and
        /// shown, and Application.Exit is requested. The settings file is not read here; Load has
        /// to be called separately.
        /// </summary>
        public Settings(string[] args)
        {
            RootDirectory = AppDomain.CurrentDomain.BaseDirectory;
            m_logger = new Logger(RootDirectory);
            Log("Version = " + LauncherVersion + " Model = " + WorkModel.ToString());
            BehaviorSettings = new SBehaviorSettings();
            SysInfo = new SystemInfo(this);
            try
            {
                Log("Device " + SysInfo.MACAddress);
            }
            catch (Exception ex)
            {
                Log("MACAddress failed: " + ex.Message);
                System.Windows.Forms.MessageBox.Show(ex.Message, Resources.IxreLio, 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                System.Windows.Forms.Application.Exit();
            }
            // The GSX folder name ends with a separator, so GsxAircraftFolder appends the product
            // folder name directly. CreateDirectory also creates any missing parent folders.
            GsxFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + _gsx_folder;
            if (!Directory.Exists(GsxFolder))
            {
                Directory.CreateDirectory(GsxFolder);
            }
            FromMSFS = false;
            User = "";
            QuitOnClose = false;
            ToTrayOnMinimize = true;
            Install = false;
            Uninstall = false;
            LicenseExpiredShown = true;
            UpdateFailed = false;

            Server = new Server();

            // Every argument is tested against all four tokens, so flags combine. For example,
            // {"from_msfs", "/install"} sets both FromMSFS and Install and skips the "Started by
            // user" line.
            foreach (string a in args)
            {
                if (a.CompareTo(CMD_FromMSFS) == 0)
                {
                    FromMSFS = true;
                    Log("Started by MSFS");
                }
                if (a.CompareTo(CMD_Install) == 0)
                {
                    Install = true;
                    Log("Install");
                }
                if (a.CompareTo(CMD_Uninstall) == 0)
                {
                    Uninstall = true;
                    Log("Uninstall");
                }
                if (a.Contains(CMD_UpdateFailed))
                {
                    UpdateFailed = true;
                    Log("Update failed!");
                }
            }
            if (!FromMSFS && !Install && !Uninstall)
            {
                Log("Started by user");
            }
        }

        public void CloseLog()
        {
            m_logger.Close();
        }

        public void Log(string message)
        {
            m_logger.Add(message);
        }

        /// <summary>
        /// Writes the header, a line break, and then ex.ToString(), which includes the exception
        /// type, message and stack trace.
        /// </summary>
        public void Log(string header, Exception ex)
        {
            m_logger.Add(header + "\r\n" + ex.ToString());
        }

        public string Community(SimType type)
        {
            return SysInfo.Get(type).Community;
        }

        public string DORMELIA_CORE(SimType type)
        {
            // Community is joined with a separator here, and every later part ends in one. For
            // example, "...\Community" becomes "...\Community\dormelia-core\Data\Sound\".
            return Community(type) + "\\" + _dormelia_core;
        }

        public string DORMELIAData(SimType type)
        {
            return DORMELIA_CORE(type) + _dormelia_data;
        }

        public string NavData(SimType type)
        {
            return DORMELIAData(type) + _nav_data;
        }

        public string DORMELIASound(SimType st)
        {
            return DORMELIAData(st) + _sound;
        }

        /// <summary>
        /// If AirlinesCache has no default entry, this returns the Sound folder itself, and
        /// NeedMandatorySoundsUpdate then checks that folder instead.
        /// </summary>
        public string DORMELIADefaultSounds(SimType st)
        {
            var p = DORMELIASound(st);

            var item = AirlinesCache.GetDefault(st);
            if (item != null)
            {
                p += item.Name + "\\";
            }
            return p;
        }

        /// <summary>
        /// Returns "" when the airline has no sound entry, so callers should confirm the entry
        /// exists first, as NeedSoundsUpdate does. For an entry named "ABC" the result ends in
        /// "\Sound\ABC\".
        /// </summary>
        public string DORMELIASounds(SimType st, int airlineID)
        {
            var item = AirlinesCache.GetSounds(airlineID, st);
            if (item != null)
            {
                return DORMELIASound(st) + item.Name + "\\";
            }
            return "";
        }

        /// <summary>
        /// Save writes the whole file, so the current User and behavior settings are written along
        /// with this flag.
        /// </summary>
        public void SetLicenseExpiredShownStatus(bool status)
        {
            LicenseExpiredShown = status;
            Save();
        }

        /// <summary>
        /// The XPath "settings/&lt;name&gt;" matches only direct children of the settings root
        /// element. It returns null when the element is absent.
        /// </summary>
        private XmlNode GetRootChild(XmlDocument doc, string name)
        {
            return doc.SelectSingleNode(_root + "/" + name);
        }

        /// <summary>
        /// No exception escapes this method. If the file is missing or malformed, Save writes the
        /// current in-memory values (the constructor defaults unless already changed), and the
        /// rethrow skips all parsing. A missing mail element gives an empty User.
        /// </summary>
        public void Load()
        {
            var doc = new XmlDocument();
            try
            {
                try
                {
                    doc.Load(RootDirectory + _settings);
                }
                catch (Exception)
                {
                    Save();
                    throw;
                }

                var user = GetRootChild(doc, _user);
                User = user == null ? "" : user.InnerText;

                try
                {
                    // license was expired message
                    var xler = GetRootChild(doc, _license_expired_msg);
                    // A missing element and an unparsable value both give true, the same as the
                    // constructor default.
                    if (xler == null)
                    {
                        LicenseExpiredShown = true;
                    }
                    else
                    {
                        LicenseExpiredShown = int.Parse(xler.InnerText) != 0;
                    }
                }
                catch (Exception)
                {
                    LicenseExpiredShown = true;
                }

                try
                {
                    // behavior settings
                    BehaviorSettings.Load(GetRootChild(doc, _beh_set));
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a new document on every call and overwrites the file, with the elements in the
        /// order mail, license flag, behavior settings. Write errors are swallowed, so the caller
        /// is never told when saving fails.
        /// </summary>
        public void Save()
        {
            try
            {
                var xd = new XmlDocument();
                var xr = xd.CreateElement(_root);
                xd.AppendChild(xr);

                var xu = xd.CreateElement(_user);
                xu.InnerText = User;
                xr.AppendChild(xu);

                var xs = xd.CreateElement(_license_expired_msg);
                xs.InnerText = LicenseExpiredShown ? "1" : "0";
                xr.AppendChild(xs);

                var xb = xd.CreateElement(_beh_set);
                // show changes on update
                BehaviorSettings.Save(xb);
                xr.AppendChild(xb);

                xd.Save(RootDirectory + _settings);
            }
            catch (Exception)
            {
            }
        }

        public string GsxAircraftFolder(Aircraft a)
        {
            // FamilyName must have at least 4 characters, or Substring throws. For example,
            // FamilyName "b737x" and Name "800" give "dormelia_b737_800\". MSFS2024 nests a second
            // "800\" folder under it.
            string path = GsxFolder + _product_gsx_prefix + a.FamilyName.Substring(0, _family_index_length) + 
                "_" + a.Name + "\\";
            if (a.Type == SimType.MSFS2024)
            {
                path += a.Name + "\\";
            }
            return path;
        }

        public string GetGsxFile(Aircraft a)
        {
            return GsxAircraftFolder(a) + _gsx_file;
        }

        /// <summary>
        /// Returns true when the folder is missing (it is created first) or holds fewer than
        /// min_amount_of_sound_files files, counting all subfolders. A newly created, empty folder
        /// keeps returning true on later calls, because 0 is below the threshold. For example, 29
        /// files gives true and 30 gives false.
        /// </summary>
        bool CheckSoundsUpdate(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
                return true;
            }
            DirectoryInfo directory = new DirectoryInfo(folder);
            if (directory.GetFiles("*.*", SearchOption.AllDirectories).Length < min_amount_of_sound_files)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks in order: no airline entry gives false, an incomplete folder gives true, and
        /// otherwise the entry's UpdateRequired flag decides.
        /// </summary>
        public bool NeedSoundsUpdate(int airlineID, SimType st)
        {
            // проверяем UpdateRequired
            var item = AirlinesCache.GetSounds(airlineID, st);
            if (item == null)
            {
                // ничего делать не требуется, персональных не нужно
                // но они будут, если он пытался их установить и не успел
                return false;
            }

            // предварительная проверка на существование папки и файлов
            if (CheckSoundsUpdate(DORMELIASounds(st, airlineID)))
            {
                return true;
            }

            return item.UpdateRequired; 
        }

        /// <summary>
        /// Unlike NeedSoundsUpdate, the folder is checked before the cache. A missing default entry
        /// also forces an update (true), where a missing airline entry gives false.
        /// </summary>
        public bool NeedMandatorySoundsUpdate(SimType st)
        {
            // предварительная проверка на существование папки и файлов
            if (CheckSoundsUpdate(DORMELIADefaultSounds(st)))
            {
                return true;
            }

            // проверяем должно быть существование клиентом обязательных звуков
            var item = AirlinesCache.GetDefault(st);
            if (item == null)
            {
                return true;
            }

            return item.UpdateRequired;
        }

        const string _exe = "exe.xml";
        const string _addon = "Launch.Addon";
        const string _node_path = "Path";
        const string _simbase = "SimBase.Document";

        /// <summary>
        /// The two parts wrap one Launch.Addon element around the escaped exe path. Its CommandLine
        /// is from_msfs, so a launch by MSFS is detected by the constructor and by CalledFromMSFS.
        /// </summary>
        const string _addon_template_part1 = 
            "<" + _addon + ">\r\n" +
            "    <Name>IxreLio</Name>\r\n" +
            "    <Disabled>False</Disabled>\r\n" +
            "    <Path>";

        const string _addon_template_part2 = 
            "</Path>\r\n" +
            "    <CommandLine>" + CMD_FromMSFS + "</CommandLine>\r\n" +
            "  </" + _addon + ">";

        /// <summary>
        /// A complete exe.xml document whose SimBase.Document root holds only the launcher's entry.
        /// CreateExe uses it when no exe.xml exists yet.
        /// </summary>
        const string _exe_template_part1 =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
            "<SimBase.Document Type=\"SimConnect\" version=\"1.0\">\r\n" +
            "  <Descr>SimConnect</Descr>\r\n" +
            "  <Filename>SimConnect.xml</Filename>\r\n" +
            "  <Disabled>False</Disabled>\r\n" +
            "\r\n" +
            "<Launch.Addon>\r\n" +
            "    <Name>IxreLio</Name>\r\n" +
            "    <Disabled>False</Disabled>\r\n" +
            "    <Path>";

        const string _exe_template_part2 =
            "</Path>\r\n" +
            "    <CommandLine>" + CMD_FromMSFS + "</CommandLine>\r\n" +
            "  </" + _addon + ">\r\n" + 
            "</" + _simbase + ">";

        /// <summary>
        /// Escape keeps characters such as &amp; or &lt; in the path from breaking the XML. The
        /// fragment is parsed in a separate document, so ImportNode with deep copy is needed before
        /// it can be appended to doc. If node is null (no SimBase.Document root), nothing is added,
        /// but CheckAddon still saves the file.
        /// </summary>
        void CreateMSFSAddonEntry(XmlNode node, string fullPath, XmlDocument doc)
        {
            if (node == null)
            {
                return;
            }
            string entry = _addon_template_part1 + System.Security.SecurityElement.Escape(fullPath) + _addon_template_part2;
            XmlDocument work = new XmlDocument();
            work.LoadXml(entry);
            if (work.FirstChild != null)
            {
                var e = doc.ImportNode(work.FirstChild, true);
                node.AppendChild(e);
            }            
        }

        /// <summary>
        /// Writes a new exe.xml at exename that holds only the launcher entry for fullPath.
        /// </summary>
        void CreateExe(string exename, string fullPath)
        {
            Log("Creating exe.xml");
            string entry = _exe_template_part1 + System.Security.SecurityElement.Escape(fullPath) + _exe_template_part2;
            XmlDocument work = new XmlDocument();
            work.LoadXml(entry);
            work.Save(exename);
        }

        /// <summary>
        /// Deleting the settings file ignores errors. Passing create false to CheckAddon means a
        /// missing exe.xml or a missing entry is left alone here, and nothing is removed.
        /// </summary>
        public void Clear(MSFS msfs)
        {
            try
            {
                File.Delete(RootDirectory + _settings);
            }
            catch (Exception)
            {
            }
            if (!msfs.Installed)
            {
                return;
            }
            string exe_path;
            var x = CheckAddon(msfs, false, out exe_path);
            if (x == null)
            {
                return;
            }
            // x is the Path node, so its parent is the launcher's Launch.Addon element and the
            // grandparent is the root element it is removed from.
            var p = x.ParentNode.ParentNode;
            p.RemoveChild(x.ParentNode);
            p.OwnerDocument.Save(exe_path);
        }

        /// <summary>
        /// Returns the Path node of the Launch.Addon entry whose path matches this executable's
        /// full path, ignoring case. It returns null when MSFS is not installed, when no entry
        /// matches, or when an error occurs. With create true, it creates exe.xml if the file is
        /// missing, or appends an entry when none matched, and saves. exe_path is "" only when MSFS
        /// is not installed.
        /// </summary>
        private XmlNode CheckAddon(MSFS msfs, bool create, out string exe_path)
        {
            Log("Check addon for " + msfs.Type.ToString());
            exe_path = "";
            if (!msfs.Installed)
            {
                return null;
            }
            // Plain concatenation, so msfs.Location must end with a separator.
            exe_path = msfs.Location + _exe;
            var path = AppDomain.CurrentDomain.BaseDirectory + Path.ChangeExtension(AppDomain.CurrentDomain.FriendlyName, ".exe");
            if (!File.Exists(exe_path))
            {
                if (create)
                {
                    CreateExe(exe_path, path);
                }
                return null;
            }
            try
            {
                var xd = new XmlDocument();
                // On an XmlException the load is retried once. If the retry fails as well, the
                // outer catch logs and reports the error.
                try
                {
                    xd.Load(exe_path);
                }
                catch (XmlException ex)
                {
                    Log("Load exe.xml failed with: " + ex.Message);
                    Log("Try to correct and load again");
                    try
                    {
                        var regex = new Regex(@"(?i)Windows-(\d+)");
                        string codepage_string = regex.Match(ex.Message).Groups[1].Value;
                        // Can change display code page for windows to Russian or Western
                        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                        Encoding encoding = Encoding.GetEncoding(int.Parse(codepage_string));
                    }
                    catch(Exception)
                    {

                    }
                    xd.Load(exe_path);
                }
                Log("exe.xml loaded");
                var root = xd.SelectSingleNode(_simbase);
                var addons = xd.SelectNodes("*/" + _addon);
                if (addons != null)
                {
                    foreach (XmlNode n in addons)
                    {
                        // An entry with no Path child makes cnode null, and reading it throws.
                        // That entry is logged and skipped, and the rest are still checked.
                        try
                        {
                            var cnode = n.SelectSingleNode(_node_path);
                            if (String.Compare(cnode.InnerText, path, true) == 0)
                            {
                                return cnode;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("Invalid node, skipping it, error: " + ex.Message);
                        }
                    }
                }
                if (create)
                {
                    Log("exe.xml entry created, path: " + path);
                    CreateMSFSAddonEntry(root, path, xd);
                    xd.Save(exe_path);
                }

            }
            catch (Exception ex)
            {
                // During /install or /uninstall the error is only logged. In a normal run it is
                // also shown, with the sim label, for example " MSFS 2020:".
                Log("Load exe.xml failed with: " + ex.Message);
                if (!Install && !Uninstall)
                {
                    string _type = "";
                    switch (msfs.Type)
                    {
                        case SimType.MSFS2020:
                            _type = " MSFS 2020:";
                            break;
                        case SimType.MSFS2024:
                            _type = " MSFS 2024:";
                            break;
                        default:
                            break;
                    }
                    System.Windows.Forms.MessageBox.Show("Unable to create add-on entry for"+ _type + ex.Message, "ERROR",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            return null;
        }

        /// <summary>
        /// Registers the launcher in exe.xml if it is not already there; the file path is not
        /// needed.
        /// </summary>
        public void CheckMSFSExeAddon(MSFS msfs)
        {
            CheckAddon(msfs, true, out string _);
        }

        /// <summary>
        /// END is not a notification: it is the count of the values before it, so it sizes
        /// NotificationEvents, and each other value is an index into that array.
        /// </summary>
        public enum Notification
        {
            BringToFront,
            ConnectToMSFS,
            Quit,
            END
        }

        /// <summary>
        /// Each event name is this prefix plus the enum name, for example the prefix followed by
        /// "Quit". Because named events are system-wide, separate processes building the same names
        /// share the same events.
        /// </summary>
        static string _prefix = "74FDA616-5109-40B7-9065-C824A6260B04-";

        public static EventWaitHandle[] NotificationEvents { get; private set; }

        /// <summary>
        /// With open true, each event must already exist (for example, created by another process),
        /// and a failed open leaves that slot null. Quit is manual-reset, so once set it stays
        /// signaled for every waiter. The others are auto-reset and release a single waiter per
        /// signal.
        /// </summary>
        public static void BuildNotificationEvents(bool open)
        {
            NotificationEvents = new EventWaitHandle[(int)Notification.END];
            for (int i = 0; i < (int)Notification.END; i++)
            {
                EventResetMode mode = EventResetMode.AutoReset;
                if (i == (int)Notification.Quit)
                    mode = EventResetMode.ManualReset;

                try
                {
                    string s = _prefix + ((Notification)i).ToString();
                    NotificationEvents[i] = open ? EventWaitHandle.OpenExisting(s) :
                        new EventWaitHandle(false, mode, s);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Slots that failed to open or create are null and are skipped. BuildNotificationEvents
        /// must have run first, or the array is null.
        /// </summary>
        public static void CloseNotificationEvents()
        {
            for (int i = 0; i < (int)Notification.END; i++)
            {
                NotificationEvents[i]?.Close();
            }
        }
    }
}
