/*
 * Holds the launcher's configuration. The constructor reads command-line flags, opens the log and
 * creates the GSX profile folder. Load and Save move the user name, the license-message flag and
 * the behavior settings to and from an XML file in the application folder. Path helpers build
 * per-simulator folders from the simulator's Community folder. Static members create or open one
 * named wait handle per Notification so separate launcher processes can signal each other, and
 * CheckAddon edits the simulator's exe.xml so the simulator starts the launcher with the from_msfs
 * argument.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Commands;
using System.Xml;
using static IxreLio.Settings;
using System.Threading;
using System.Text.RegularExpressions;

namespace IxreLio
{
    public class Settings
    {
        /// <summary>
        /// Number of leading characters of a family name used in GSX folder names.
        /// </summary>
        const int _family_index_length = 4;
        const string _settings = "Settings.dormelia";

        const string _root = "settings";
        const string _user = "mail";
        const string _license_expired_msg = "license_expired_shown";
        const string _beh_set = "behavior_settings";

        const string _ixrelio_folder = @"\DORMELIA Software\DORMELIA Launcher";
        const string _dormelia_core = @"dormelia-core\";
        const string _dormelia_data = @"Data\";        
        const string _nav_data = @"NavData\";
        const string _dormelia_boeing_prefix = @"dormelia-aircraft-b";
        const string _docs = @"Docs\";

        const string _gsx_folder = @"\Virtuali\Airplanes\";
        const string _product_gsx_prefix  = "dormelia_";
        const string _gsx_file = "gsx.cfg";

        Logger m_logger;

        /// <summary>
        /// Always Release; the constructor writes it to the log.
        /// </summary>
        public WorkModel WorkModel 
        {
            get
            {
                return Commands.WorkModel.Release;
            }
        }
        public string Docs { get { return _docs; }  }    
        public string DORMELIABoeingPrefix { get { return _dormelia_boeing_prefix; }  }    
        public string Manifest { get { return "manifest.json"; } }
        public string RootDirectory { get; private set; }
        public bool FromMSFS { get; private set; }
        public bool Install { get; private set; }
        public bool Uninstall { get; private set; }
        public string User { get; set; } 
        public bool QuitOnClose { get; set; }
        public bool ToTrayOnMinimize { get; set; }

        /// <summary>
        /// Hard-coded rather than read from the assembly; it is logged at startup.
        /// </summary>
        public string LauncherVersion
        {
            get
            {
                return "1.1.2";                
            }
        }

        /// <summary>
        /// RootDirectory is the application base directory, which ends with a separator, so plain
        /// concatenation gives a valid path.
        /// </summary>
        public string Updater
        {
            get
            {
                return RootDirectory + @"Updater.exe";
            }

        }
        public string Gate 
        {
            get
            {
                return RootDirectory + @"Gate.exe";
            }

        }
        
        public string DORMELIADataOnly { get { return _dormelia_data; } }
        public Server Server { get; private set; }
        public IxreLio Launcher { get; set; }
        
        const string _exe = "exe.xml";
        const string _addon = "Launch.Addon";
        const string _node_path = "Path";
        const string _simbase = "SimBase.Document";
        
        /// <summary>
        /// Split around the path so the escaped executable path can be inserted; part1 + path +
        /// part2 forms one Launch.Addon element.
        /// </summary>
        const string _addon_template_part1 = @"<Launch.Addon>
    <Name>IxreLio</Name>
    <Disabled>False</Disabled>
    <Path>";


        const string _addon_template_part2 = @"</Path>
    <CommandLine>from_msfs</CommandLine>
  </Launch.Addon>";


        /// <summary>
        /// The same entry wrapped in a complete SimBase.Document, used when exe.xml does not exist
        /// yet.
        /// </summary>
        const string _exe_template_part1 = @"<?xml version=""1.0"" encoding=""utf-8""?>
<SimBase.Document Type=""SimConnect"" version=""1.0"">
  <Descr>SimConnect</Descr>
  <Filename>SimConnect.xml</Filename>
  <Disabled>False</Disabled>

<Launch.Addon>
    <Name>IxreLio</Name>
    <Disabled>False</Disabled>
    <Path>";

        const string _exe_template_part2 = @"</Path>
    <CommandLine>from_msfs</CommandLine>
  </Launch.Addon>
</SimBase.Document>";

        /// <summary>
        /// Matched against whole arguments, except update_failed, which the constructor accepts
        /// anywhere inside an argument.
        /// </summary>
        const string CMD_FromMSFS = "from_msfs";
        const string CMD_Install = "/install";        
        const string CMD_Uninstall = "/uninstall";
        const string CMD_UpdateFailed = "update_failed";

        /// <summary>
        /// Prepended to each Notification name to form the system-wide event names.
        /// </summary>
        const string _prefix = "74FDA616-5109-40B7-9065-C824A6260B04-";

        public static EventWaitHandle[] NotificationEvents { get; private set; }
        /// <summary>
        /// Builds one handle per Notification value below END. With open true it attaches to events
        /// another process already created; with false it creates them as auto-reset events, so
        /// each Set releases a single waiting thread. A slot whose open or create fails stays null.
        /// </summary>
        public static void BuildNotificationEvents(bool open)
        {
            NotificationEvents = new EventWaitHandle[(int)Notification.END];

            for (int i = 0; i < (int)Notification.END; ++i)
            {
                try
                {
                    string name = _prefix + ((Notification)i).ToString();

                    NotificationEvents[i] = open?
                                               EventWaitHandle.OpenExisting(name)
                                            :
                                               new EventWaitHandle(false, EventResetMode.AutoReset, name);
                }
                catch (Exception ) { }
            }
        }

        /// <summary>
        /// BuildNotificationEvents must have run first; null slots left by failed opens are
        /// skipped.
        /// </summary>
        public static void CloseNotificationEvents()
        {
            for (int i = 0; i < (int)Notification.END; ++i)
            {
                NotificationEvents[i]?.Close();
            }
        }
        /// <summary>
        /// Applies the same whole-argument test the constructor uses, without needing a Settings
        /// instance.
        /// </summary>
        public static bool CalledFromMSFS(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.CompareTo(CMD_FromMSFS) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        public SystemInfo SysInfo { get; private set; }
        public string LogFile { get; private set; }        
        
        public bool UpdateFailed { get; private set; }
        public SBehaviorSettings BehaviorSettings { get; set; }
        /// <summary>
        /// The logger is created first because every later step logs, and SysInfo receives this
        /// partly built instance. Defaults set here hold until Load overrides them. Argument flags
        /// are independent, so one argument list can set several of them.
        /// </summary>
        public Settings(string[] args)
        {
            RootDirectory = AppDomain.CurrentDomain.BaseDirectory;
            m_logger = new Logger(RootDirectory);
            Log("Version = "+ LauncherVersion.ToString() + " Model = " + WorkModel.ToString());

            BehaviorSettings = new SBehaviorSettings();
            SysInfo  = new SystemInfo(this);
            Log("Device " + SysInfo.GetSuitableDeviceID());
            // Lives under roaming application data and is created if missing, so GSX file paths
            // built from it resolve.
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
            // Defaults to true, so the expiry message counts as already shown unless the saved
            // file says 0.
            LicenseExpiredShown = true;
            UpdateFailed = false;

            Server = new Server();

            foreach (string arg in args)
            {
                if (arg.CompareTo(CMD_FromMSFS) == 0)
                {
                    FromMSFS = true;
                    Log("Started by MSFS");
                }
                if (arg.CompareTo(CMD_Install) == 0)
                {
                    Install = true;
                    Log("Install");
                }


                if (arg.CompareTo(CMD_Uninstall) == 0)
                {

                    Uninstall = true;
                    Log("Uninstall");
                }
                
                if(arg.Contains(CMD_UpdateFailed)) 
                {    
                    UpdateFailed = true;
                    Log("Update failed!");
                }
                                
            }
            if ((FromMSFS == false) && (Install == false) && (Uninstall == false))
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

        public string GsxFolder { get; private set; }

        public string Community(SimType type)
        {
            return SysInfo.Get(type).Community;
        }
        /// <summary>
        /// Each path ends with a backslash so the next part can be appended directly, for example
        /// Community\dormelia-core\Data\NavData\.
        /// </summary>
        public string DORMELIA_CORE(SimType type)
        {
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

        public bool LicenseExpiredShown { get; private set; }
        /// <summary>
        /// Persists immediately by rewriting the whole settings file.
        /// </summary>
        public void SetLicenseExpiredShownStatus(bool status)
        {
            LicenseExpiredShown = status;
            Save();
        }

        private XmlNode GetRootChild(XmlDocument doc, string name)
        {
            return doc.SelectSingleNode(_root + "/" + name);
        }


        /// <summary>
        /// A missing or unreadable file is at once replaced by Save with the current values. The
        /// rethrown error is then swallowed by the outer catch, so loading never throws and the
        /// in-memory defaults remain.
        /// </summary>
        public void Load()
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                try
                {
                    doc.Load(RootDirectory+_settings);
                }
                catch (Exception)
                {
                    Save();
                    throw;
                }

                
                XmlNode user = GetRootChild(doc, _user);
                // An absent mail element yields an empty user.
                User = user == null ? "" : user.InnerText;   
                
                try
                {
                    // Any nonzero integer means shown: "0" gives false, while "5", a missing
                    // element or non-numeric text such as "x" give true.
                    XmlNode license_expired_root = GetRootChild(doc, _license_expired_msg);
                    if (license_expired_root == null)
                        LicenseExpiredShown = true;
                    else
                        LicenseExpiredShown = int.Parse(license_expired_root.InnerText) != 0;
                }
                catch (Exception)
                {
                    LicenseExpiredShown = true;
                }
                
                try
                {                            
                    // GetRootChild can return null here, which SBehaviorSettings.Load treats as
                    // keep the defaults.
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
        /// Rebuilds the document from scratch on each call, so any element not written here is
        /// dropped from the file. Any failure, such as an unwritable folder, is silently ignored.
        /// </summary>
        public void Save()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode root = doc.CreateElement(_root);
                doc.AppendChild(root);

                XmlNode user = doc.CreateElement(_user);
                user.InnerText = User;                
                root.AppendChild(user);

                XmlNode license_expired_root = doc.CreateElement(_license_expired_msg);
                license_expired_root.InnerText = LicenseExpiredShown ? "1" : "0";
                root.AppendChild(license_expired_root);
                                
                XmlNode beh = doc.CreateElement(_beh_set);
                BehaviorSettings.Save(beh);
                root.AppendChild(beh);

                doc.Save(RootDirectory+_settings);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Example: family "ABCDEF", aircraft "X1" gives GsxFolder + "dormelia_ABCD_X1\".
        /// </summary>
        public string GsxAircraftFolder(Aircraft a)
        {
            // FamilyName must have at least four characters, or Substring throws.
            return GsxFolder + _product_gsx_prefix + a.FamilyName.Substring(0,_family_index_length) +"_"+ a.AircraftName + "\\";
        }
        public string GetGsxFile(Aircraft a)
        {
            return GsxAircraftFolder(a) + _gsx_file;
        }


        /// <summary>
        /// A null node, from an exe.xml without a SimBase.Document root, leaves the document
        /// unchanged.
        /// </summary>
        private void CreateMSFSAddonEntry(XmlNode node, string fullPath, XmlDocument doc)
        {
            if (node == null)
                return;

            string line = _addon_template_part1;
            // Escaping keeps characters such as & or < in the path from breaking the XML.
            line += System.Security.SecurityElement.Escape(fullPath);
            line += _addon_template_part2;

            // The fragment is parsed in its own document and then imported, because a node can
            // only be appended within the document that owns it.
            XmlDocument child = new XmlDocument();
            child.LoadXml(line);

            if (child.FirstChild != null)
            {
                XmlNode newAddon = doc.ImportNode(child.FirstChild, true);
                node.AppendChild(newAddon);
            }            
        }
        private void CreateExe(string exename, string fullPath)
        {
            Log("Creating exe.xml");
            string line = _exe_template_part1;
            line += System.Security.SecurityElement.Escape(fullPath);
            line += _exe_template_part2;            
            
            XmlDocument doc = new XmlDocument();            
            doc.LoadXml(line);

            doc.Save(exename);
        }

        
        /// <summary>
        /// Deletes the settings file, ignoring failure, then removes this launcher's Launch.Addon
        /// entry from exe.xml if the simulator is installed.
        /// </summary>
        public void Clear(MSFS msfs)
        {
            try
            {
                File.Delete(RootDirectory+_settings);
            }
            catch (Exception) 
            {
            }

            if (!msfs.Installed)
                return;

            string exe_path = "";
            XmlNode node = CheckAddon(msfs, false, out exe_path);

            if (node == null)
                return;

            // CheckAddon returns the Path node, so its parent is the Launch.Addon element and the
            // grandparent is the root that holds it.
            XmlNode simbase_document = node.ParentNode.ParentNode;
            simbase_document.RemoveChild(node.ParentNode);
            simbase_document.OwnerDocument.Save(exe_path);
        }

        /// <summary>
        /// Returns the Path node of the exe.xml entry whose path equals this executable's path,
        /// ignoring case, or null. With create set, a missing exe.xml is written whole and a
        /// missing entry is appended and saved; null is still returned in both cases.
        /// </summary>
        private XmlNode CheckAddon(MSFS msfs, bool create, out string exe_path)
        {
            Log("Check addon for " + msfs.Type.ToString());
            
            exe_path = "";

            if (!msfs.Installed)
                return null;

            exe_path = msfs.Location + _exe;

            // This string is both written into new entries and compared against existing ones.
            string fullPath = AppDomain.CurrentDomain.BaseDirectory;
            fullPath += AppDomain.CurrentDomain.FriendlyName + ".exe";

            if (!File.Exists(exe_path))
            {
                if (create)
                {
                    CreateExe(exe_path, fullPath);
                }
                return null;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(exe_path);
                }
                catch (XmlException exe)
                {
                    Log("Load exe.xml failed with: " + exe.Message);
                    Log("Try to correct and load again");
                    try
                    {
                        // Takes the code-page digits from the parser message, so "Windows-1252"
                        // gives 1252, and registers the code-pages provider so the second Load can
                        // use such encodings. Any failure here is ignored and the reload is still
                        // attempted.
                        Regex rx = new Regex(@"(?i)Windows-(\d+)");
                        string cp = rx.Match(exe.Message).Groups[1].Value;
                        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                        Encoding enc = Encoding.GetEncoding(int.Parse(cp));
                    }
                    catch (Exception)
                    {
                    }
                    doc.Load(exe_path);                    
                }

                Log("exe.xml loaded");

                // Null when the root element has another name; CreateMSFSAddonEntry then adds
                // nothing.
                XmlNode simbase_document = doc.SelectSingleNode(_simbase);

                // Matches Launch.Addon children of the root element, whatever the root is named.
                var addons = doc.SelectNodes("*/Launch.Addon");

                if (addons != null)
                {
                    foreach (XmlNode node in addons)
                    {
                        try
                        {
                            XmlNode path = node.SelectSingleNode(_node_path);

                            if (string.Compare(path.InnerText, fullPath, true) == 0)
                            {
                                return path;
                            }
                        }
                        catch (Exception e)
                        {
                            // An entry without a Path child fails here and is skipped, so the
                            // search continues.
                            Log("Invalid node, skipping it, error: " + e.Message);
                        }
                    }
                }

                if (create)
                {                    
                    Log("exe.xml entry created, path: " + fullPath);
                    CreateMSFSAddonEntry(simbase_document, fullPath, doc);
                    doc.Save(exe_path);
                }
            }
            catch (Exception e) 
            {
                Log("Load exe.xml failed with: " + e.Message);
                // The dialog is shown only for interactive starts; install and uninstall runs only
                // log the error.
                if ((Install == false) && (Uninstall == false))
                {

                    string msgs = "";
                    switch (msfs.Type)
                    {
                        case SimType.MSFS_2020:
                            msgs = " MSFS 2020:";
                            break;

                        case SimType.MSFS_2024:
                            msgs = " MSFS 2024:";
                            break;
                    }

                    MessageBox.Show(
                          "Unable to create add-on entry for" + msgs + e.Message
                        , "ERROR"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Error
                    );
                }
            }
            return null;
        }
        
        public void CheckMSFSExeAddon(MSFS msfs)
        {
            
            string exe_path = "";
                
            CheckAddon(msfs, true, out exe_path);
        }        
        
        /// <summary>
        /// Nested settings stored under the behavior_settings element.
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
            /// A null root, or a missing or non-numeric show_changes value, keeps the current
            /// value.
            /// </summary>
            public void Load(XmlNode root)
            {
                if (root == null)
                    return;

                try
                {
                    XmlNode value = root.SelectSingleNode(_show_changes);

                    ShowChangesAndIssues = int.Parse(value.InnerText) != 0;
                }
                catch (Exception )
                { 
                }
            }

            /// <summary>
            /// The root must belong to a document, since the new element is created through its
            /// OwnerDocument.
            /// </summary>
            public void Save(XmlNode root)
            {
                XmlNode value = root.OwnerDocument.CreateElement(_show_changes);
                value.InnerText = ShowChangesAndIssues ? "1" : "0";
                root.AppendChild(value);                
            }
        }
        /// <summary>
        /// END is not a notification; it is the count used to size and iterate NotificationEvents.
        /// </summary>
        public enum Notification
        {
            BringToFront = 0,
            ConnectToMSFS,
            Quit,
            END
        }              
    }
}
