/*
 * Builds and runs the launcher's main window: the constructor loads settings, contacts the server,
 * checks the account and, when the server reports a newer launcher, downloads it and stops early.
 * It then sets up the tray icon, the sim connection, a background notification thread and two
 * timers. CheckSystemStatus fills Aircrafts from the server and derives SimAircrafts, with one
 * copy per installed MSFS. BuildUpdateChain then records an install or update status for each of
 * those copies. A separate license path polls the server after a purchase until an upgraded
 * license shows up or 30 minutes have passed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using Commands;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IxreLio
{
    public partial class IxreLio : Form
    {
        private NotifyIcon m_ni = new NotifyIcon();
        private bool m_firstCall = true;
        private PrivateFontCollection _private_fonts = new PrivateFontCollection();
        private SettingsWindow _settingsWindow = null;
        System.Windows.Forms.Timer m_ServerCheckTimer = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer m_LicenseCheckTimer = new System.Windows.Forms.Timer();
        DateTime m_licenseBought = DateTime.MinValue;

        /// <summary>
        /// Milliseconds between server checks: 120000 ms is 2 minutes.
        /// </summary>
        private const int _CHECK_SERVER_TIME = 120000;
        /// <summary>
        /// Minutes that license polling may run before it gives up. The polling timer ticks every
        /// _CHECK_LICENSE_INTERVAL ms, so about 30 ticks happen before the limit is reached.
        /// </summary>
        private const int _CHECK_LICENSE_TIME = 30;
        private const int _CHECK_LICENSE_INTERVAL = 60000;
        
        public IxreLio(Settings settings, SplashScreen splashScreen)
        {
            // Settings.Launcher is set first, so settings code can reach this window during the
            // rest of construction.
            Settings = settings;
            Settings.Launcher = this;
            UpdateChain = null;
            splashScreen.SetStatus(Properties.Resources.Initializing);
            UpdateRequired = false;
            Package = "";
            Aircrafts = new List<Aircraft>();
            SimAircrafts = new List<Aircraft>();

            // The designer controls must exist before SetupTopPanel changes their fonts, and
            // before the pages and title bar are wired to this window below.
            InitializeComponent();
            SetupTopPanel();
            Shown += new EventHandler(IxreLio_Shown);
            BackColor = AppearanceSettings.MainColor;
            panTitle.MainWindow = this;
            accountPage.Dock = DockStyle.Fill;
            productsPage.Dock = DockStyle.Fill;
            supportPage.Dock = DockStyle.Fill;
            accountPage.Launcher = this;
            productsPage.Launcher = this;
            supportPage.Launcher = this;
            // Settings must be loaded before UMConnection is built from them and before the server
            // check uses the user and device ID.
            Settings.Load();
            UMC = new UMConnection(Settings);
            splashScreen.SetStatus(Properties.Resources.DetectingServer);
            Settings.Server.Check(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), UMC.JunkGenerator);
            splashScreen.SetStatus(Properties.Resources.CheckingStatus);
            // Only this first call passes the splash screen, so only this call can report a
            // launcher version mismatch.
            if (CheckSystemStatus(splashScreen) == LauncherCheckResult.Inconsistent)
            {
                splashScreen.SetStatus(Properties.Resources.UpdatingLauncher);
                DownloadLauncher();
                // If an update package was downloaded, construction ends here, leaving the tray
                // icon, sim connection, notification thread and timers unset.
                if (UpdateRequired)
                {
                    return;
                }
                else
                {
                    // This call has no splash screen, so it skips the version check and cannot
                    // report Inconsistent again.
                    CheckSystemStatus();
                }
            }
            m_ni.Icon = Properties.Resources.DORMELIAIcon;
            m_ni.Visible = true;
            m_ni.Click += new EventHandler(niClick);
            m_ni.DoubleClick += new EventHandler(niClick);
            m_ni.Text = Properties.Resources.IxreLio;
            m_ni.ContextMenuStrip = trayMenu;
            lLauncherVersion.Text = Properties.Resources.LauncherVersion + Settings.LauncherVersion;
            if (Settings.WorkModel == WorkModel.Internal)
            {
                lLauncherVersion.Text += " INTERNAL VERSION";
            }
            Point loc = lLauncherVersion.Location;
            // Aligns the label's right edge 5 px from the window's right edge. For a 1151 px
            // client width and a 120 px label, X becomes 1151 - 125 = 1026.
            loc.X = ClientRectangle.Width - (lLauncherVersion.Width + 5);
            lLauncherVersion.Location = loc;
            AircraftModule = new AircraftModule(this);
            AircraftModule.ConnectToSim();
            // The thread blocks on Settings.NotificationEvents until one of them is signalled.
            new Thread(new ThreadStart(Notification)).Start();
            // Selects the Account tab as the starting page.
            btnAccount_Click(null, null);
            m_ServerCheckTimer.Interval = _CHECK_SERVER_TIME;
            m_ServerCheckTimer.Tick += ServerCheckTimer_Tick;
            m_ServerCheckTimer.Start();
            m_LicenseCheckTimer.Interval = _CHECK_LICENSE_INTERVAL;
            // This timer is only configured here; CheckLicense starts it.
            m_LicenseCheckTimer.Tick += LicenseCheckTimer_Tick;
            CanBuyLicense = true;
        }

        private void ServerCheckTimer_Tick(object sender, EventArgs e)
        {
            // When the server reports something disabled, the full Check runs again with user and
            // device ID; otherwise a lighter Ping is sent.
            if (Settings.Server.HasDisabled())
            {
                Settings.Server.Check(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), UMC.JunkGenerator);
            }
            else
            {
                Settings.Server.Ping();
            }
        }

        private void DownloadLauncher()
        {
            LauncherDownloadProgress ldp = new LauncherDownloadProgress(this);
            ldp.Start();

            /*
             * If the new package has been downloaded, a restart should occur before execution reaches here
             * So:
             * - if the update has failed, UpdateRequired = false and Package should be ignored
             * - if the update has not started, UpdateRequired = false and Package == ""
             */
            UpdateRequired = ldp.Success;
            Package = ldp.Package;
        }

        /// <summary>
        /// Linear search of SimAircrafts for a match on both ID and sim type; returns null when
        /// there is no match.
        /// </summary>
        public Aircraft FindAircraft(byte id, SimType type)
        {
            foreach (Aircraft a in SimAircrafts)
            {
                if (a.ID == id && a.Type == type)
                {
                    return a;
                }
            }
            return null;
        }

        public string GetPackageVersion(string package)
        {
            // Reads the manifest file inside the package folder and parses it as JSON;
            // File.ReadAllText throws if the file is missing.
            dynamic manifest_info = JObject.Parse(File.ReadAllText(package + "\\" + Settings.Manifest));
            return manifest_info.package_version;
        }

        public bool IsAircraftInstalled(Aircraft ac)
        {
            // Needs UpdateChain, which stays null until BuildUpdateChain has run.
            return (UpdateChain.GetFamilyStatus(ac) != PackageStatus.NeedInstall);
        }

        public string GetBoeingAircraftName(Aircraft a)
        {
            if (a == null)
            {
                return "";
            }
            // Example: "DORMELIA 737 800" becomes "DORMELIA-737-800", then "737-800", and is
            // returned with the prefix in front. Every occurrence of "DORMELIA-" is removed.
            string name = a.Name.Replace(' ', '-');
            name = name.Replace("DORMELIA-", "");
            return Settings.DORMELIABoeingPrefix + name;
        }
        
        public string GetInstallationFolder(Aircraft ac)
        {
            if (ac == null)
            {
                return "";
            }
            // Joins the Community folder of the aircraft's sim type with the derived folder name.
            return Settings.SysInfo.Get(ac.Type).Community + "\\" + GetBoeingAircraftName(ac);
        }

        public void OnSimClosed()
        {
            AircraftModule.StopGate(true);
            if (Settings.FromMSFS)
            {
                // Only a launcher started by MSFS ends when the sim closes.
                KillLauncher();
            }
        }

        private void KillLauncher()
        {
            AircraftModule.Close();
            Settings.Log("Killing launcher");
            // Runs the closing cleanup directly: it hides the tray icon and signals a notification
            // event before the application exits.
            IxreLio_FormClosing(null, null);
            Application.Exit();
        }

        public LauncherCheckResult CheckSystemStatus(SplashScreen splashScreen = null)
        {
            Settings.Log("Checking system status for " + Settings.User);
            // With an empty user, all server queries are skipped, but the menu and the account
            // page are still refreshed and Consistent is returned.
            if (Settings.User != "")
            {
                try
                {
                    UMC.QueryUserStatus();
                    // The version check runs only during startup (when a splash screen is given)
                    // and only if the last update did not fail.
                    if (splashScreen != null && !Settings.UpdateFailed && UMC.CheckLauncherVersion() == LauncherCheckResult.Inconsistent)
                    {
                        return LauncherCheckResult.Inconsistent;
                    }
                    UMC.GetAircrafts(Aircrafts);
                    // SimAircrafts is rebuilt from scratch. With 2 aircraft and 2 installed sims
                    // it holds up to 4 entries, because Clone can return null and those results
                    // are skipped.
                    SimAircrafts.Clear();
                    foreach (Aircraft ac in Aircrafts)
                    {
                        string s = "Aircraft: " + ac.PublicFamilyName + ac.AircraftName;
                        s += " avatarSize = " + ac.ActualAvatarSize.ToString();
                        s += " license = " + ac.License.ToString();
                        Settings.Log(s);
                        foreach (MSFS msfs in Settings.SysInfo.MSFS)
                        {
                            if (msfs.Installed)
                            {
                                Aircraft c = ac.Clone(msfs.Type);
                                if (c != null)
                                {
                                    SimAircrafts.Add(c);
                                }
                            }
                        }
                    }
                    if (splashScreen != null)
                    {
                        splashScreen.SetStatus(Properties.Resources.BuildingUpdateChain);
                    }
                    BuildUpdateChain();
                    List<PackageLog> logs = new List<PackageLog>();
                    UpdateChain.ApplyMandatoryUpdates(splashScreen, logs);
                    ShowChangesAndIssues(logs);
                }
                catch (Exception ex)
                {
                    // Any failure is shown to the user and then swallowed, so the method still
                    // goes on to return Consistent.
                    MessageBox.Show(Properties.Resources.UnexpectedError + ":\n" + ex.Message, Properties.Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            UpdateMainMenu();
            accountPage.UpdateState();
            return LauncherCheckResult.Consistent;
        }
        
        public void ShowChangesAndIssues(List<PackageLog> logs)
        {
            if (logs.Count > 0 && Settings.BehaviorSettings.ShowChangesAndIssues)
            {
                ChangesAndIssuesViewer v = new ChangesAndIssuesViewer(logs);
                v.Show();
                // TopMost is set after Show, so the viewer stays above other windows.
                v.TopMost = true;
            }
        }

        private void CloseLauncher()
        {
            AircraftModule.Close();
            // Close must run on the UI thread. When called from another thread, it is sent there
            // through Invoke, while AircraftModule.Close runs on the calling thread.
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    Settings.Log("Invoke, Closing launcher");
                    Close();
                }));
                return;
            }
            Settings.Log("Closing launcher");
            Close();
        }

        private bool LicenseUpdated()
        {
            List<Aircraft> uas = new List<Aircraft>();
            try
            {
                // The server's aircraft go into a fresh list, so the current Aircrafts and
                // SimAircrafts lists stay unchanged until UpgradeLicense is applied.
                UMC.GetAircrafts(uas);
                // If GetAircrafts throws, CanBuyLicense keeps its old value; if a later step
                // throws, it stays false.
                CanBuyLicense = false;
                List<Aircraft> upgraded_aircrafts = new List<Aircraft>();

                // Every fetched aircraft is offered to every entry in both lists, but only the
                // SimAircrafts entries that report an upgrade are counted and shown.
                foreach (Aircraft ua in uas)
                {
                    foreach (Aircraft ac in Aircrafts)
                    {
                        ac.UpgradeLicense(ua);
                    }
                    foreach (Aircraft ac in SimAircrafts)
                    {
                        if (ac.UpgradeLicense(ua))
                        {
                            upgraded_aircrafts.Add(ac);
                        }
                    }
                }
                CanBuyLicense = upgraded_aircrafts.Count > 0;
                accountPage.UpdateCurrentAircraftView(upgraded_aircrafts);
                return CanBuyLicense;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public void CheckLicense()
        {
            // If the license is already upgraded, no polling starts; otherwise the time is
            // recorded and the timer starts polling.
            if (!LicenseUpdated())
            {
                m_licenseBought = DateTime.Now;
                m_LicenseCheckTimer.Start();            
            }
        }

        private void LicenseCheckTimer_Tick(object sender, EventArgs e)
        {
            if (LicenseUpdated())
            {
                m_LicenseCheckTimer.Stop();
                return;
            }
            // Example: when the first tick that fails comes 31 minutes after the purchase, 31 >
            // 30, so polling stops, buying is allowed again and the view is cleared.
            if ((DateTime.Now - m_licenseBought).TotalMinutes > _CHECK_LICENSE_TIME)
            {
                m_LicenseCheckTimer.Stop();
                CanBuyLicense = true;
                ShowErrorMessage(Properties.Resources.LicenseNotUpdated);
                accountPage.UpdateCurrentAircraftView(new List<Aircraft>());
            }
        }

        private void BuildUpdateChain()
        {
            Settings.Log("Building update chain\n");
            // The chain is created once and reused; later calls only refresh the status of each
            // aircraft.
            if (UpdateChain == null)
            {
                UpdateChain = new UpdateChain(Settings);
            }
            foreach (Aircraft ac in SimAircrafts)
            {
                UpdateChain.UpdateStatus(ac);
            }
        }
    }
}
