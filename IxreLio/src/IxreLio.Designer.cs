using Commands;
using IxreLio.Controls;
using IxreLio.DORMELIASettings;
using IxreLio.DORMELIAUpdateChain;
using IxreLio.Pages;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace IxreLio
{
    partial class IxreLio
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        Controls.MouseTransparentPictureBox pbLogo;
        TitleBar panTitle;
        private System.Windows.Forms.Panel viewPort;
        private SupportPage supportPage;
        private System.Windows.Forms.ContextMenuStrip trayMenu;
        private System.Windows.Forms.ToolStripMenuItem menuQuit;
        private System.Windows.Forms.Label lLauncherVersion;
        private ImageRadioButton btnStore;
        private ImageRadioButton btnLibrary;
        private ImageRadioButton btnSupport;
        private LibraryPage libraryPage;
        private StorePage storePage;
        private ImageRadioButton btnAccount;
        private AccountPage accountPage;
        private Controls.DORMELIATreeControl aircraftsTree;
        private System.Windows.Forms.Panel panBottom;
        private System.Windows.Forms.Panel panMain;
        private System.Windows.Forms.PictureBox pbSimmarketLogo;
        private System.Windows.Forms.PictureBox pbPaypalLogo;
        private System.Windows.Forms.PictureBox pbNavigraphLogo;
        private System.Windows.Forms.PictureBox pbStripeLogo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxreLio));
            this.pbLogo = new global::IxreLio.Controls.MouseTransparentPictureBox();
            this.panTitle = new global::IxreLio.Controls.TitleBar();
            this.viewPort = new System.Windows.Forms.Panel();
            this.accountPage = new global::IxreLio.Pages.AccountPage();
            this.storePage = new global::IxreLio.Pages.StorePage();
            this.libraryPage = new global::IxreLio.Pages.LibraryPage();
            this.supportPage = new global::IxreLio.SupportPage();
            this.lLauncherVersion = new System.Windows.Forms.Label();
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuQuit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnStore = new global::IxreLio.Controls.ImageRadioButton();
            this.btnLibrary = new global::IxreLio.Controls.ImageRadioButton();
            this.btnSupport = new global::IxreLio.Controls.ImageRadioButton();
            this.btnAccount = new global::IxreLio.Controls.ImageRadioButton();
            this.aircraftsTree = new global::IxreLio.Controls.DORMELIATreeControl();
            this.panBottom = new System.Windows.Forms.Panel();
            this.pbPaypalLogo = new System.Windows.Forms.PictureBox();
            this.pbNavigraphLogo = new System.Windows.Forms.PictureBox();
            this.pbStripeLogo = new System.Windows.Forms.PictureBox();
            this.pbSimmarketLogo = new System.Windows.Forms.PictureBox();
            this.panMain = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.viewPort.SuspendLayout();
            this.trayMenu.SuspendLayout();
            this.panBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPaypalLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNavigraphLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStripeLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSimmarketLogo)).BeginInit();
            this.panMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbLogo.Image = global::IxreLio.Properties.Resources.dormelia_logo;
            this.pbLogo.Location = new System.Drawing.Point(12, 10);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(168, 70);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbLogo.TabIndex = 0;
            this.pbLogo.TabStop = false;
            // 
            // panTitle
            // 
            this.panTitle.ColorShift = 20;
            this.panTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTitle.Location = new System.Drawing.Point(0, 0);
            this.panTitle.MainWindow = null;
            this.panTitle.Name = "panTitle";
            this.panTitle.ShowMinimize = true;
            this.panTitle.Size = new System.Drawing.Size(1319, 28);
            this.panTitle.TabIndex = 4;
            // 
            // viewPort
            // 
            this.viewPort.Controls.Add(this.accountPage);
            this.viewPort.Controls.Add(this.storePage);
            this.viewPort.Controls.Add(this.libraryPage);
            this.viewPort.Controls.Add(this.supportPage);
            this.viewPort.Location = new System.Drawing.Point(192, 0);
            this.viewPort.Name = "viewPort";
            this.viewPort.Size = new System.Drawing.Size(1121, 675);
            this.viewPort.TabIndex = 2;
            // 
            // accountPage
            // 
            this.accountPage.Launcher = null;
            this.accountPage.Location = new System.Drawing.Point(766, 294);
            this.accountPage.Name = "accountPage";
            this.accountPage.Size = new System.Drawing.Size(150, 150);
            this.accountPage.TabIndex = 5;
            // 
            // storePage
            // 
            this.storePage.Launcher = null;
            this.storePage.Location = new System.Drawing.Point(453, 290);
            this.storePage.Name = "storePage";
            this.storePage.Size = new System.Drawing.Size(275, 164);
            this.storePage.TabIndex = 4;
            // 
            // libraryPage
            // 
            this.libraryPage.ForeColor = System.Drawing.Color.White;
            this.libraryPage.Launcher = null;
            this.libraryPage.Location = new System.Drawing.Point(133, 309);
            this.libraryPage.Name = "libraryPage";
            this.libraryPage.Size = new System.Drawing.Size(228, 145);
            this.libraryPage.TabIndex = 3;
            // 
            // supportPage
            // 
            this.supportPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.supportPage.Launcher = null;
            this.supportPage.Location = new System.Drawing.Point(371, 62);
            this.supportPage.Name = "supportPage";
            this.supportPage.Size = new System.Drawing.Size(201, 148);
            this.supportPage.TabIndex = 1;
            // 
            // lLauncherVersion
            // 
            this.lLauncherVersion.AutoSize = true;
            this.lLauncherVersion.BackColor = System.Drawing.Color.Transparent;
            this.lLauncherVersion.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lLauncherVersion.ForeColor = System.Drawing.Color.White;
            this.lLauncherVersion.Location = new System.Drawing.Point(12, 19);
            this.lLauncherVersion.Name = "lLauncherVersion";
            this.lLauncherVersion.Size = new System.Drawing.Size(51, 21);
            this.lLauncherVersion.TabIndex = 5;
            this.lLauncherVersion.Text = "label1";
            // 
            // trayMenu
            //
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuQuit});
            this.trayMenu.Name = "trayMenu";
            this.trayMenu.Size = new System.Drawing.Size(117, 48);
            this.trayMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.trayMenu_ItemClicked);
            // 
            // menuQuit
            //
            this.menuQuit.Name = "menuQuit";
            this.menuQuit.Size = new System.Drawing.Size(116, 22);
            this.menuQuit.Text = "Quit";
            // 
            // btnStore
            // 
            this.btnStore.DisabledColor = System.Drawing.Color.Gray;
            this.btnStore.DisabledTextColor = System.Drawing.Color.Silver;
            this.btnStore.EnabledTextColor = System.Drawing.Color.White;
            this.btnStore.Image = global::IxreLio.Properties.Resources.Store;
            this.btnStore.ImageHeightGap = 16;
            this.btnStore.ImageTextGap = 10;
            this.btnStore.ImageWidthGap = 20;
            this.btnStore.Location = new System.Drawing.Point(12, 90);
            this.btnStore.Name = "btnStore";
            this.btnStore.PressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.btnStore.ReleasedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnStore.ShiftTextUp = false;
            this.btnStore.Size = new System.Drawing.Size(168, 60);
            this.btnStore.TabIndex = 6;
            this.btnStore.Text = "Store";
            this.btnStore.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Left;
            this.btnStore.UseVisualStyleBackColor = true;
            // 
            // btnLibrary
            // 
            this.btnLibrary.DisabledColor = System.Drawing.Color.Gray;
            this.btnLibrary.DisabledTextColor = System.Drawing.Color.Silver;
            this.btnLibrary.EnabledTextColor = System.Drawing.Color.White;
            this.btnLibrary.Image = global::IxreLio.Properties.Resources.Library;
            this.btnLibrary.ImageHeightGap = 16;
            this.btnLibrary.ImageTextGap = 10;
            this.btnLibrary.ImageWidthGap = 20;
            this.btnLibrary.Location = new System.Drawing.Point(12, 160);
            this.btnLibrary.Name = "btnLibrary";
            this.btnLibrary.PressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.btnLibrary.ReleasedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnLibrary.ShiftTextUp = false;
            this.btnLibrary.Size = new System.Drawing.Size(168, 60);
            this.btnLibrary.TabIndex = 7;
            this.btnLibrary.Text = "Library";
            this.btnLibrary.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Left;
            this.btnLibrary.UseVisualStyleBackColor = true;
            // 
            // btnSupport
            // 
            this.btnSupport.DisabledColor = System.Drawing.Color.Gray;
            this.btnSupport.DisabledTextColor = System.Drawing.Color.Silver;
            this.btnSupport.EnabledTextColor = System.Drawing.Color.White;
            this.btnSupport.Image = global::IxreLio.Properties.Resources.Support;
            this.btnSupport.ImageHeightGap = 16;
            this.btnSupport.ImageTextGap = 10;
            this.btnSupport.ImageWidthGap = 20;
            this.btnSupport.Location = new System.Drawing.Point(12, 230);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.PressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.btnSupport.ReleasedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnSupport.ShiftTextUp = false;
            this.btnSupport.Size = new System.Drawing.Size(168, 60);
            this.btnSupport.TabIndex = 8;
            this.btnSupport.Text = "Support";
            this.btnSupport.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Left;
            this.btnSupport.UseVisualStyleBackColor = true;
            // 
            // btnAccount
            // 
            this.btnAccount.DisabledColor = System.Drawing.Color.Gray;
            this.btnAccount.DisabledTextColor = System.Drawing.Color.Silver;
            this.btnAccount.EnabledTextColor = System.Drawing.Color.White;
            this.btnAccount.Image = global::IxreLio.Properties.Resources.Account;
            this.btnAccount.ImageHeightGap = 16;
            this.btnAccount.ImageTextGap = 10;
            this.btnAccount.ImageWidthGap = 20;
            this.btnAccount.Location = new System.Drawing.Point(12, 616);
            this.btnAccount.Name = "btnAccount";
            this.btnAccount.PressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.btnAccount.ReleasedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.btnAccount.ShiftTextUp = false;
            this.btnAccount.Size = new System.Drawing.Size(168, 60);
            this.btnAccount.TabIndex = 9;
            this.btnAccount.Text = "Account";
            this.btnAccount.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Left;
            this.btnAccount.UseVisualStyleBackColor = true;
            // 
            // aircraftsTree
            // 
            this.aircraftsTree.BackColor = System.Drawing.Color.Transparent;
            this.aircraftsTree.ItemsGap = 0;
            this.aircraftsTree.Location = new System.Drawing.Point(12, 300);
            this.aircraftsTree.Name = "aircraftsTree";
            this.aircraftsTree.Size = new System.Drawing.Size(121, 125);
            this.aircraftsTree.TabIndex = 10;
            this.aircraftsTree.LocationChanged += new System.EventHandler(this.aircraftsTree_LocationChanged);
            // 
            // panBottom
            // 
            this.panBottom.BackColor = System.Drawing.Color.Black;
            this.panBottom.Controls.Add(this.pbPaypalLogo);
            this.panBottom.Controls.Add(this.pbNavigraphLogo);
            this.panBottom.Controls.Add(this.pbStripeLogo);
            this.panBottom.Controls.Add(this.pbSimmarketLogo);
            this.panBottom.Controls.Add(this.lLauncherVersion);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 703);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(1319, 53);
            this.panBottom.TabIndex = 11;
            // 
            // pbPaypalLogo
            // 
            this.pbPaypalLogo.Location = new System.Drawing.Point(825, 15);
            this.pbPaypalLogo.Name = "pbPaypalLogo";
            this.pbPaypalLogo.Size = new System.Drawing.Size(48, 26);
            this.pbPaypalLogo.TabIndex = 9;
            this.pbPaypalLogo.TabStop = false;
            // 
            // pbNavigraphLogo
            // 
            this.pbNavigraphLogo.Location = new System.Drawing.Point(371, 15);
            this.pbNavigraphLogo.Name = "pbNavigraphLogo";
            this.pbNavigraphLogo.Size = new System.Drawing.Size(48, 26);
            this.pbNavigraphLogo.TabIndex = 8;
            this.pbNavigraphLogo.TabStop = false;
            // 
            // pbStripeLogo
            // 
            this.pbStripeLogo.Location = new System.Drawing.Point(635, 13);
            this.pbStripeLogo.Name = "pbStripeLogo";
            this.pbStripeLogo.Size = new System.Drawing.Size(48, 26);
            this.pbStripeLogo.TabIndex = 7;
            this.pbStripeLogo.TabStop = false;
            // 
            // pbSimmarketLogo
            // 
            this.pbSimmarketLogo.Location = new System.Drawing.Point(505, 14);
            this.pbSimmarketLogo.Name = "pbSimmarketLogo";
            this.pbSimmarketLogo.Size = new System.Drawing.Size(48, 26);
            this.pbSimmarketLogo.TabIndex = 6;
            this.pbSimmarketLogo.TabStop = false;
            // 
            // panMain
            // 
            this.panMain.BackColor = System.Drawing.Color.Black;
            this.panMain.Controls.Add(this.btnSupport);
            this.panMain.Controls.Add(this.btnStore);
            this.panMain.Controls.Add(this.btnLibrary);
            this.panMain.Controls.Add(this.aircraftsTree);
            this.panMain.Controls.Add(this.pbLogo);
            this.panMain.Controls.Add(this.btnAccount);
            this.panMain.Controls.Add(this.viewPort);
            this.panMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMain.Location = new System.Drawing.Point(0, 28);
            this.panMain.Name = "panMain";
            this.panMain.Size = new System.Drawing.Size(1319, 675);
            this.panMain.TabIndex = 12;
            // 
            // IxreLio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.ClientSize = new System.Drawing.Size(1319, 756);
            this.Controls.Add(this.panMain);
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this.panTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = global::IxreLio.Properties.Resources.DORMELIAIcon;
            this.MaximizeBox = false;
            this.Name = "IxreLio";
            this.Text = "DORMELIA Launcher";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IxreLio_FormClosing);
            this.Resize += new System.EventHandler(this.IxreLio_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.viewPort.ResumeLayout(false);
            this.trayMenu.ResumeLayout(false);
            this.panBottom.ResumeLayout(false);
            this.panBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPaypalLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNavigraphLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStripeLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSimmarketLogo)).EndInit();
            this.panMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public bool LicenseUpdated(bool rethrow = false)
        {
            try
            {
                UMC.GetUserLicenses(Licenses);
                CanBuyLicense = false;
                int licences = 0;
                foreach (Aircraft ac in Aircrafts)
                {
                    if (ac.Active)
                    {
                        if (ac.ApplyLicense(Licenses, false))
                        {
                            licences++;
                            Settings.Log("Collected license for " + ac.PublicName + " value = " + ac.License.Type);
                        }
                        foreach (Aircraft simac in SimAircrafts)
                        {
                            simac.ApplyLicense(ac.License);
                        }
                    }
                }
                CanBuyLicense = licences > 0;
                if(CanBuyLicense)
                    storePage.UpdateLicenseStatus(false);
                SetBuyMode();
                return CanBuyLicense;
            }
            catch (Exception)
            {
                if (rethrow)
                    throw;
                return false;
            }
        }
        System.Windows.Forms.Timer m_LicenseCheckTimer = new System.Windows.Forms.Timer();
        const int _CHECK_SERVER_TIME = 600000;
        const int _CHECK_LICENSE_TIME = 30;
        const int _CHECK_LICENSE_INTERVAL = 60000;
        DateTime m_licenseBought = DateTime.MinValue;
        public void CheckLicense()
        {
            if(LicenseUpdated())
                return;
            m_licenseBought = DateTime.Now;
            m_LicenseCheckTimer.Start();
        }
        private void LicenseCheckTimer_Tick(object sender, EventArgs e)
        {
            if (LicenseUpdated())
            {
                m_LicenseCheckTimer.Stop();
                return;
            }
            if ((DateTime.Now - m_licenseBought).TotalMinutes > _CHECK_LICENSE_TIME)
            {
                m_LicenseCheckTimer.Stop();
                CanBuyLicense = true;
                ShowErrorMessage(Properties.Resources.LicenseNotUpdated);
                storePage.UpdateLicenseStatus(true);
                SetBuyMode();
            }
        }

        public bool CanBuyFamilyLicense(int famID)
        {
            foreach(License li in Licenses)
            {
                if (li.ObjectType == ObjectType.Aircraft)
                {
                    foreach(Aircraft ac in Aircrafts)
                    {
                        if (ac.ID == li.ObjectID && famID == ac.FamilyID)
                            return false;
                    }
                }
            }
            return true;
        }
        const int _attempts = 10;
        const int _sleepTime = 200;
        public void UpdateHardware(string mail, SplashScreen splashScreen = null)
        {
            DialogResult dr = DialogResult.No;
            if(splashScreen != null)
                dr = splashScreen.Query(Properties.Resources.HardwareChangeDetected);
            else
                dr = MessageBox.Show(Properties.Resources.HardwareChangeDetected, Properties.Resources.IxreLio, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes)
                throw new Exception(UMC.CurrentRegStatus.ToString());
            UMC.UpdateUser(RegistrationStatus.InvalidHardware, mail);
        }
        private void CheckUserStatus(SplashScreen splashScreen = null)
        {
            UMC.QueryUserStatus();
            if (UMC.CurrentRegStatus != RegistrationStatus.InvalidHardware)
                return;
            if(UMC.GetUserStatus(Settings.User, Settings.SysInfo.GetSuitableDeviceID()) == RegistrationStatus.Registered)
                UMC.UpdateDeprecatedHardware(); // This method quietly sets a new hardware id to the Active user
            else
                UpdateHardware(Settings.User, splashScreen);
        }

        private List<LiveryBase> GetLiveriesForAircraft(Aircraft a)
        {
            List<LiveryBase> temp = new List<LiveryBase>();
            for(int attempt = 1; ;attempt++)
            {
                try
                {
                    Settings.Log("Collecting liveries for aircraft " + a.PublicName + " attempt " + attempt);
                    UMC.GetLiveriesForAircraft(a, temp);
                    break;
                }
                catch (Exception x)
                {
                    Settings.Log("Failed to collect aircraft data, attempt = " + attempt, x);
                    if (attempt + 1 >= _attempts)
                        break;
                    System.Threading.Thread.Sleep(_sleepTime);
                }
            }
            return temp;
        }
        public LauncherCheckResult CheckSystemStatus(SplashScreen splashScreen = null)
        {
            Settings.Log("Checking system status for " + Settings.User);
            if(Settings.User != "")
            {
                try
                {
                    // Check that the hardware id didn't change
                    CheckUserStatus(splashScreen);

                    if (splashScreen != null && !Settings.UpdateFailed && UMC.CheckLauncherVersion() == LauncherCheckResult.NewLauncherAvailable)
                        return LauncherCheckResult.NewLauncherAvailable;

                    // Now, when we are done with the registration, user info and the launcher version, let's go to work!
                    Status = _Status.UnableToCollectData;

                    int attempt = 1;
                    Settings.Log(Properties.Resources.CollectingAllAircraftData);
                    if(splashScreen != null) splashScreen.SetStatus(Properties.Resources.CollectingAllAircraftData);
                    List<LiveryBase> liveries = new List<LiveryBase>();
                    List<AirlineSounds> soundItems = new List<AirlineSounds>();
                    AircraftDataCollectionResult dcr = AircraftDataCollectionResult.Collected;
                    for(; ;)
                    {
                        try
                        {
                            Settings.Log("Attempt " + attempt);
                            dcr = UMC.GetAllAircraftData(Aircrafts, Families, ObjectLicenses, liveries, soundItems);
                            Settings.Log("Done");
                            break;
                        }
                        catch (Exception x)
                        {
                            Settings.Log("Failed to collect aircraft data, attempt = " + attempt, x);
                            if (++attempt >= _attempts)
                                throw;
                            System.Threading.Thread.Sleep(_sleepTime);
                        }
                    }
                    if(dcr == AircraftDataCollectionResult.LiveriesCollectionFailed)
                    {
                        liveries.Clear();
                        foreach (Aircraft a in Aircrafts)
                        {
                            liveries.AddRange(GetLiveriesForAircraft(a));
                        }
                    }
                    Settings.AirlinesCache.Update(liveries, Settings, soundItems);
                    attempt = 1;
                    Settings.Log(Properties.Resources.CollectingUserLicenses);
                    if (splashScreen != null) splashScreen.SetStatus(Properties.Resources.CollectingUserLicenses);
                    for (; ; )
                    {
                        try
                        {
                            Settings.Log("Attempt " + attempt);
                            UMC.GetUserLicenses(Licenses);
                            Settings.Log("Done");
                            break;
                        }
                        catch (Exception x)
                        {
                            Settings.Log(x.Message);
                            if (++attempt >= _attempts)
                                throw;
                            System.Threading.Thread.Sleep(100);
                        }
                    }

                    SimAircrafts.Clear();
                    foreach (Aircraft a in Aircrafts)
                    {
                        a.InstallFamilies(Families);
                        a.ApplyLicense(Licenses, false);
                        if (a.Active)
                        {
                            string message = "Aircraft: " + a.PublicName;
                            message += " license = " + a.License.Type;
                            Settings.Log(message);
                        }
                       foreach (MSFS s in Settings.SysInfo.MSFS)
                        {
                            if (s.Installed)
                            {
                                Aircraft ac = a.Clone(s.Type);
                                if (ac != null)
                                    SimAircrafts.Add(ac);
                            }
                        }
                    }

                    if (splashScreen != null) splashScreen.SetStatus(Properties.Resources.BuildingUpdateChain);
                    BuildUpdateChain();
                    List<PackageLog> log = new List<PackageLog>();
                    UpdateChain.ApplyMandatoryUpdates(splashScreen, log);
                    ShowChangesAndIssues(log);
                    Status = _Status.Ready;
                }
                catch (Exception x)
                {
                    if (UMC.CurrentConfStatus != ConfirmationStatus.Waiting)
                    {
                        if (UMC.CurrentRegStatus == RegistrationStatus.Registered)
                        {
                            if (splashScreen != null)
                                splashScreen.Error(Properties.Resources.UnexpectedError + ":\n" + x.Message);
                            else
                                MessageBox.Show(Properties.Resources.UnexpectedError + ":\n" + x.Message, Properties.Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            if (splashScreen != null)
                                splashScreen.Error(x.Message);
                            else
                                MessageBox.Show(x.Message, Properties.Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        if (splashScreen != null)
                            splashScreen.Info(Properties.Resources.ConfirmRegistration);
                        else
                            MessageBox.Show(Properties.Resources.ConfirmRegistration, Properties.Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Status = _Status.Ready;
                    }
                }
            }
            else
                Status = _Status.Ready;
            return LauncherCheckResult.OK;
        }

        private void CloseLauncher()
        {
            AircraftModule.Close();
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    Settings.Log("Invoke, Closing launcher");
                    Close();
                }));
            }
            else
            {
                Settings.Log("Closing launcher");
                Close();
            }
        }

        public void ShowChangesAndIssues(List<PackageLog> logs)
        {
            // The viewer opens only when there is at least one log entry and the user setting
            // allows it.
            if (logs.Count > 0 && Settings.BehaviorSettings.ShowChangesAndIssues)
            {
                ChangesAndIssuesViewer v = new ChangesAndIssuesViewer(logs);
                v.Show();
                v.TopMost = true;
            }
        }

        private void DownloadLauncher()
        {
            LauncherDownloadProgress ldp = new LauncherDownloadProgress(this);
            ldp.Start();
            Status = ldp.Success ? _Status.UpdateRequired : _Status.UnableToDownloadLauncher;
            Package = ldp.Package;
        }

        public Aircraft FindAircraft(int id, SimType type)
        {
            foreach (Aircraft a in SimAircrafts)
                if (a.ID == id && a.Type == type)
                    return a;
            return null;
        }

        public Aircraft FindInstalledAircraft(int id, SimType type)
        {
            Aircraft ac = FindAircraft(id, type);
            if (ac == null)
                return null;
            if(IsAircraftInstalled(ac))
                return ac;
            return null;
        }

        public string GetPackageVersion(string package)
        {
            dynamic json = JObject.Parse(File.ReadAllText(package + "\\" + Settings.Manifest));
            return json.package_version;
        }

        public bool IsAircraftInstalled(Aircraft ac)
        {
            if (ac == null)
                return false;
            try
            {
                return UpdateChain.GetFamilyStatus(ac) != PackageStatus.NeedInstall;
            }
            catch (Exception) { }
            return false;
        }

        public string GetBoeingAircraftName(Aircraft a)
        {
            if (a == null)
                return "";
            string name = a.PublicName.Replace(' ', '-'); // London Livery fix
            name = name.Replace("DORMELIA-", ""); // Cope with our bug
            return Settings.DORMELIABoeingPrefix + name;
        }

        public string GetInstallationFolder(Aircraft ac)
        {
            if (ac == null)
                return "";
            string boeingName = GetBoeingAircraftName(ac);
            return Settings.SysInfo.Get(ac.Type).Community + '\\' + boeingName;
        }

    }
}
