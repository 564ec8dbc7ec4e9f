/*
 * Main launcher window. The constructor wires up the form and pages, loads settings, contacts the
 * server and runs CheckSystemStatus to collect aircraft and licenses. It then stops early if a new
 * launcher is being installed or data could not be collected; otherwise it opens the store or
 * account page. It then shows a tray icon, connects to the simulator and starts two threads,
 * Notification and ServerCheckThread, which both wait on the shared NotificationEvents. The close
 * button only hides the window. The tray menu's Quit or the simulator's exit goes through
 * IxreLio_FormClosing, which signals Quit so both threads finish.
 */
using IxreLio.Controls;
using Commands;
using IxreLio.Pages;
using IxreLio.DORMELIANet;
using IxreLio.DORMELIASettings;
using IxreLio.DORMELIAUpdateChain;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace IxreLio
{
    public partial class IxreLio : Form
    {
        /// <summary>
        /// The same list is passed to all four page buttons as their RBContainer.
        /// </summary>
        private List<ImageRadioButton> m_rbContainer = new List<ImageRadioButton>();
        public DORMELIANet.UMConnection UMC { get; private set; } = null;
        public Settings Settings { get; private set; } = null;
        public _Status Status { get; private set; }
        public string Package { get; private set; }
        public List<Aircraft> Aircrafts { get; private set; } // real aircrafts from the server
        public List<Aircraft> SimAircrafts { get; private set; } // real aircrafts with installed sims
        public List<AircraftFamily> Families { get; private set; }
        public List<License> Licenses { get; private set; }
        public List<ObjectLicenses> ObjectLicenses { get; private set; }
        private AircraftModule AircraftModule { get; set; } = null;
        NotifyIcon m_ni = new NotifyIcon();
        /// <summary>
        /// Lets SetVisibleCore replace only the first visibility request.
        /// </summary>
        bool m_firstCall = true;
        public UpdateChain UpdateChain { get; set; } = null;
        /// <summary>
        /// Starts true. LicenseUpdated sets it to whether any active aircraft collected a license,
        /// and the license timer sets it back to true after _CHECK_LICENSE_TIME minutes without
        /// one.
        /// </summary>
        public Boolean CanBuyLicense { get; private set; } = true;

        /// <summary>
        /// Ready is the only state in which the constructor goes on past the status checks;
        /// UpdateRequired makes it return quietly.
        /// </summary>
        public enum _Status
        {
            Ready,
            UpdateRequired,
            UnableToDownloadLauncher,
            UnableToCollectData,
        }

        public IxreLio(Settings settings, SplashScreen splashScreen)
        {
            Settings = settings;
            Settings.Launcher = this;
            Settings.AirlinesCache.Load(Settings.RootDirectory);
            try
            {
                // An existing desktop shortcut is recreated; a missing one is not added. Shortcut
                // failures are only logged, so startup continues.
                if (Program.DesktopShortcutExists())
                {
                    Program.RemoveDesktopShortcut();
                    Program.CreateDesktopShortcut();
                }
            }
            catch (Exception x)
            {
                Settings.Log("Desktop shortcut creation failed: " + x.Message);
            }
            try
            {
                Program.CreateStartMenuShortcut();
            }
            catch (Exception x)
            {
                Settings.Log("Start menu shortcut creation failed: " + x.Message);
            }
            UpdateChain = null;
            splashScreen.SetStatus(Properties.Resources.Initializing);
            // Status stays UnableToCollectData until CheckSystemStatus succeeds; the empty lists
            // are filled by that check.
            Status = _Status.UnableToCollectData;
            Package = "";
            Aircrafts = new List<Aircraft>();
            SimAircrafts = new List<Aircraft>();
            Families = new List<AircraftFamily>();
            Licenses = new List<License>();
            ObjectLicenses = new List<ObjectLicenses>();
            CanBuyLicense = true;
            InitializeComponent();

            // Measured from the designer layout: 160 − (90 + 60) = 10 pixels. The tree also uses
            // this value as its indent.
            m_buttonsGap = btnLibrary.Location.Y - (btnStore.Location.Y + btnStore.Height);
            aircraftsTree.ItemsGap = m_buttonsGap;
            btnStore.RBContainer = m_rbContainer;
            btnStore.Font = DORMELIAFonts.Bold12;
            btnLibrary.RBContainer = m_rbContainer;
            btnLibrary.Font = DORMELIAFonts.Bold12;
            btnSupport.RBContainer = m_rbContainer;
            btnSupport.Font = DORMELIAFonts.Bold12;
            btnAccount.RBContainer = m_rbContainer;
            btnAccount.Font = DORMELIAFonts.Bold12;
            lLauncherVersion.Font = DORMELIAFonts.Bold10;

            btnStore.OnPressed += BtnStore_OnPressed;
            btnLibrary.OnPressed += BtnLibrary_OnPressed;
            btnSupport.OnPressed += BtnSupport_OnPressed;
            btnAccount.OnPressed += btnAccount_OnPressed;
            Shown += IxreLio_Shown;

            BackColor = AppearanceSettings.MainColor;
            panTitle.MainWindow = this;
            panTitle.SetCaption(Properties.Resources.IxreLio, DORMELIAFonts.TitleBar);
            // Closing from the title bar only hides the window; the process keeps running in the
            // tray.
            panTitle.OnClose += btnClose_Click;
            panTitle.OnMinimize += PanTitle_OnMinimize;

            libraryPage.Dock = DockStyle.Fill;
            storePage.Dock = DockStyle.Fill;
            accountPage.Dock = DockStyle.Fill;
            supportPage.Dock = DockStyle.Fill;
            // Each page gets this window as Launcher; only the support page has Init called here.
            supportPage.Launcher = this;
            libraryPage.Launcher = this;
            storePage.Launcher = this;
            accountPage.Launcher = this;
            supportPage.Init();

            // Settings are loaded before the connection is built from them and before
            // Settings.User is sent to the server check.
            Settings.Load();
            UMC = new UMConnection(Settings);
            splashScreen.SetStatus(Properties.Resources.DetectingServer);
            Settings.Server.Check(Settings.User, Settings.SysInfo.MACAddress, UMC.JunkGenerator);
            splashScreen.SetStatus(Properties.Resources.CheckingStatus);
            // A new launcher is reported only when a splash screen is passed. A successful
            // download leaves Status as UpdateRequired and the constructor returns. After a failed
            // download, the check runs again without a splash screen, so it cannot ask for a
            // launcher again and any error goes to a message box.
            if (CheckSystemStatus(splashScreen) == LauncherCheckResult.NewLauncherAvailable)
            {
                splashScreen.SetStatus(Properties.Resources.UpdatingLauncher);
                DownloadLauncher();
                if (Status == _Status.UpdateRequired)
                    return;
                CheckSystemStatus();
            }
            // Any other status, including UnableToDownloadLauncher, shows an error on the splash
            // screen and returns before the tray icon, simulator link and threads are set up.
            if (Status != _Status.Ready)
            {
                splashScreen?.Error(Properties.Resources.UnableToRun);
                return;
            }
            // Unregistered users land on the account page with the other three page buttons
            // disabled.
            if (UMC.CurrentRegStatus == RegistrationStatus.Registered)
                btnStore.Press();
            else
            {
                btnAccount.Press();
                btnStore.Enabled = false;
                btnLibrary.Enabled = false;
                btnSupport.Enabled = false;
            }

            m_ni.Icon = Properties.Resources.DORMELIAIcon;
            m_ni.Visible = true;
            // Single and double clicks share niClick; the tray menu offers only Quit.
            m_ni.Click += niClick;
            m_ni.DoubleClick += niClick;
            m_ni.Text = Properties.Resources.IxreLio;
            m_ni.ContextMenuStrip = trayMenu;

            // A launch from MSFS stays hidden and would get no window; the notification thread
            // and the simulator's end are marshalled through it.
            CreateHandle();
            AircraftModule = new AircraftModule(this);
            AircraftModule.ConnectToSim();
            // These are not background threads, so the process stays alive until both loops end.
            // That happens only when the Quit event is signalled, which IxreLio_FormClosing does.
            new Thread(Notification).Start();
            new Thread(ServerCheckThread).Start();
            // The license timer is only configured here. CheckLicense starts it, and it then polls
            // every 60000 ms (one minute).
            m_LicenseCheckTimer.Interval = _CHECK_LICENSE_INTERVAL;
            m_LicenseCheckTimer.Tick += LicenseCheckTimer_Tick;
        }

        private void Notification()
        {
            while (true)
            {
                // WaitAny returns the index of the signalled event, which is cast to
                // Settings.Notification, so the order of NotificationEvents must match that enum.
                Settings.Notification notification = (Settings.Notification) WaitHandle.WaitAny(global::IxreLio.Settings.NotificationEvents);
                switch (notification)
                {
                    case Settings.Notification.Quit:
                        return;
                    case Settings.Notification.ConnectToMSFS:
                        // This loop runs on its own thread, so form work goes through Invoke,
                        // which waits until the UI thread has run it.
                        Invoke(new MethodInvoker(() =>
                        {
                            Settings.Log("Another instance launched by MSFS");
                            AircraftModule.ConnectToSim();
                            // Keeps the window hidden after the new simulator connection is made.
                            SetVisibleCore(false);
                        }));
                        break;
                    case Settings.Notification.BringToFront:
                        Invoke(new MethodInvoker(() => ShowWindow()));
                        break;
                    // An unknown index ends the loop just as Quit does.
                    default:
                        return;
                }
            }
        }

        protected override void SetVisibleCore(Boolean value)
        {
            // Only the first call is changed: a registered user launched from the simulator starts
            // hidden. Unregistered users and all later calls get the requested visibility.
            if (m_firstCall)
            {
                m_firstCall = false;
                if(Settings != null && UMC.CurrentRegStatus == RegistrationStatus.Registered)
                    value = !Settings.FromMSFS;
            }
            base.SetVisibleCore(value);
        }

        private void niClick(object sender, EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            // Only mouse events are handled; any other EventArgs is ignored.
            if (me == null)
                return;
            // A left click restores a minimized window, hides a visible one, or shows and raises a
            // hidden one.
            if (me.Button == MouseButtons.Left) // left click
            {
                SendKeys.Send("{ESC}");
                if(WindowState == FormWindowState.Minimized)
                {
                    WindowState = FormWindowState.Normal;
                    return;
                }
                if(Visible)
                {
                    SetVisibleCore(!Visible);
                    return;
                }
                SetVisibleCore(!Visible);
                ShowWindow();
                return;
            }
        }

        // clear the tray icon on app exit:
        private void IxreLio_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_ni.Visible = false;
            // Signalling Quit ends both Notification and ServerCheckThread. KillLauncher also
            // calls this handler directly, passing null arguments, which the handler does not
            // read.
            Settings.NotificationEvents[(int)Settings.Notification.Quit].Set();
        }

        private void IxreLio_Resize(object sender, EventArgs e)
        {
            ArrangeControls();
        }

        private void btnClose_Click()
        {
            Hide();
        }

        private void trayMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // A launcher started from the simulator is killed; otherwise the form is closed. Both
            // paths reach IxreLio_FormClosing.
            if(e.ClickedItem == menuQuit)
            {
                if(Settings.FromMSFS)
                    KillLauncher();
                else
                    CloseLauncher();
            }
        }

        private void InstallFont(Button btn)
        {
        }

        public void ShowErrorMessage(String message)
        {
            MessageBox.Show(message, Properties.Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowWindow()
        {
            WindowState = FormWindowState.Minimized; // Looks like a bug in .NET. This hack helps to bring it to front explicitly
            Show();
            WindowState = FormWindowState.Normal;
        }

        private void IxreLio_Shown(object sender, EventArgs e)
        {
            // A simulator launch stays in the tray; otherwise the window is forced to the front.
            if (Settings.FromMSFS)
                return;
            ShowWindow();
        }

        private void BtnSupport_OnPressed()
        {
            libraryPage.Hide();
            storePage.Hide();
            accountPage.Hide();
            m_currentPage = supportPage;
            // The support and library pages nest aircraft under their families. The store uses
            // clickable families plus a flat list of aircraft, and the account page hides the
            // tree.
            LoadAircraftsTree(btnSupport, true, true);
        }

        private void BtnStore_OnPressed()
        {
            // Set before the tree is rebuilt, so the first-item selection made during the rebuild
            // may skip an already licensed family.
            m_maySkipFamily = true;
            libraryPage.Hide();
            accountPage.Hide();
            supportPage.Hide();
            storePage.Show();
            m_currentPage = storePage;
            LoadAircraftsTree(btnStore, true, false);
        }
        private void BtnLibrary_OnPressed()
        {
            storePage.Hide();
            accountPage.Hide();
            supportPage.Hide();
            libraryPage.Show();
            m_currentPage = libraryPage;
            LoadAircraftsTree(btnLibrary, true, true);
        }

        private void btnAccount_OnPressed()
        {
            storePage.Hide();
            libraryPage.Hide();
            supportPage.Hide();
            accountPage.Show();
            m_currentPage = accountPage;
            LoadAircraftsTree(btnAccount, false, false);
        }

        public string Description(LicenseType lt)
        {
            // Any other license type is described as expired.
            return lt switch
            {
                LicenseType.Month => Properties.Resources.LicMonth,
                LicenseType.Year => Properties.Resources.LicYear,
                LicenseType.Infinite => Properties.Resources.LicInfinite,
                _ => Properties.Resources.Expired,
            };
        }

        public void OnSimClosed()
        {
            // The gate is stopped in every case. Only a launcher started by the simulator exits
            // with it; otherwise it keeps running.
            AircraftModule.StopGate(true);
            if (Settings.FromMSFS)
                KillLauncher();
        }

        private void KillLauncher()
        {
            AircraftModule.Close();
            Settings.Log("Killing launcher");
            // Runs the closing handler itself, so the tray icon is removed and Quit is signalled
            // before Application.Exit.
            IxreLio_FormClosing(null, null);
            Application.Exit();
        }

        public void SwitchToLibrary()
        {
            // SetBuyMode runs first so the buttons' enabled state follows CanBuyLicense before the
            // target page is pressed.
            SetBuyMode();
            btnLibrary.Press();
        }

        public void SwitchToStore()
        {
            SetBuyMode();
            btnStore.Press();
        }

    }
}
