/*
 * Runs the account page of the launcher, where a user registers an e-mail, confirms it with a code
 * sent by mail, and activates a purchase code. Each of the three fields' click handlers calls
 * Launcher.UMC, saves Launcher.Settings where needed, then shows a message and refreshes the
 * fields or switches the launcher to another page. Failures are caught inside each handler and
 * shown with Launcher.ShowErrorMessage. UpdateFields enables the two code fields from the current
 * registration and confirmation status. The layout is recomputed in the top panel's Resize
 * handler, with redraw suspended while controls move.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commands;
using IxreLio.Controls;

namespace IxreLio.Pages
{
    public class AccountPage : LauncherPage
    {
        /// <summary>
        /// Share of the page width given to each field; a width of 999 gives (int)(999 * 0.78) =
        /// 779.
        /// </summary>
        private const double _field_rate = 0.78;

        public AccountPage()
        {
            // Must run first, because the fields and labels stay null until InitializeComponent
            // creates them.
            InitializeComponent();
            lWelcome.Font = DORMELIAFonts.Bold32;
            btnDocs.Font = DORMELIAFonts.Bold16;
            // Only the e-mail field shows its value underlined; the fonts set here replace those
            // assigned in InitializeComponent.
            SetupField(cfMail, true);
            SetupField(cfCode, false);
            SetupField(cfActivationCode, false);
        }
        //--------------------------------------------------------------------
        private void SetupField(DORMELIAField field, bool useUnderline)
        {
            field.CaptionFont = DORMELIAFonts.Reg12;
            field.ButtonFont = DORMELIAFonts.Reg12;
            field.LabelFont = DORMELIAFonts.Bold12;
            field.ValueFont = useUnderline ? DORMELIAFonts.Reg12Underline : DORMELIAFonts.Reg12;
        }
        //--------------------------------------------------------------------
        public new void Show()
        {
            // Because this hides rather than overrides Show, a caller holding a LauncherPage
            // reference gets only the base Show and skips FillFields.
            base.Show();
            // Runs on every show, so codes typed on an earlier visit are cleared and the enabled
            // states reflect the current status.
            FillFields();
        }
        //--------------------------------------------------------------------
        private void FillFields()
        {
            cfCode.SetValue("", false, true);
            cfActivationCode.SetValue("", false, true);
            // Also reloads the e-mail field from the saved settings.
            UpdateFields();
        }
        //--------------------------------------------------------------------
        private void topPanel_Resize(object sender, EventArgs e)
        {
            this.SuspendDrawing();
            topPanel.Height = TopHeight;
            var pt = lWelcome.Location;
            // Centres the welcome label in both directions within the top panel.
            pt.X = (topPanel.Width - lWelcome.Width) / 2;
            pt.Y = (topPanel.Height - lWelcome.Height) / 2;
            lWelcome.Location = pt;
            pt.X = (topPanel.Width - btnDocs.Width) / 2;
            // Puts the docs button's bottom a third of its height above the panel's bottom; a
            // height of 35 gives 35 * 4 / 3 = 46, leaving an 11 pixel margin.
            pt.Y = (topPanel.Height - btnDocs.Height * 4 / 3);
            btnDocs.Location = pt;
            btnDocs.UpdateState();
            // Field widths are based on this page's width, not the bottom panel's; all three
            // fields get the same width.
            cfMail.Width = (int)(Width * _field_rate);
            cfActivationCode.Width = cfMail.Width;
            cfCode.Width = cfMail.Width;
            // The area below the top panel is split in half. The upper half holds the mail and
            // code fields with gaps between them, and the gap is capped at one field height. For a
            // height of 557 with a 264 top panel: hSize 293, hBottom 146, hGap (146 - 49 - 49) / 4
            // = 12.
            int hSize = Height - topPanel.Height;
            int hBottom = hSize / 2;
            int hGap = (hBottom - cfMail.Height - cfCode.Height) / 4;
            if (hGap > cfMail.Height) hGap = cfMail.Height;
            pt = cfMail.Location;
            pt.X = (Width - cfMail.Width) / 2;
            pt.Y = hGap;
            cfMail.Location = pt;
            pt = cfCode.Location;
            pt.X = (Width - cfCode.Width) / 2;
            pt.Y = 2 * hGap + cfMail.Height;
            cfCode.Location = pt;
            pt = cfActivationCode.Location;
            pt.X = (Width - cfActivationCode.Width) / 2;
            // The activation field starts one gap below the midpoint of the lower area.
            pt.Y = hBottom + hGap;
            cfActivationCode.Location = pt;
            // The logo takes three fifths of the space under the activation field and is centred
            // vertically in it.
            int yMin = pt.Y + cfActivationCode.Height;
            var logo = Properties.Resources.simMarket;
            // With no argument, MakeTransparent treats the colour of the bitmap's lower-left pixel
            // as transparent.
            logo.MakeTransparent();
            pbLogos.Height = (hSize - yMin) * 3 / 5;
            // Scales the width by the same factor as the height, so the bitmap keeps its aspect
            // ratio.
            pbLogos.Width = logo.Width * pbLogos.Height / logo.Height;
            // A fresh bitmap is fetched on each resize, so the previous one is disposed before it
            // is replaced.
            pbLogos.Image?.Dispose();
            pbLogos.Image = logo;
            pbLogos.SizeMode = PictureBoxSizeMode.StretchImage;
            pt = pbLogos.Location;
            pt.X = (Width - pbLogos.Width) / 2;
            pt.Y = yMin + (hSize - yMin - pbLogos.Height) / 2;
            pbLogos.Location = pt;
            cfMail.UpdateState();
            cfActivationCode.UpdateState();
            cfCode.UpdateState();
            // The background image is assigned only once, on the first resize.
            if (topPanel.BackgroundImage == null)
                topPanel.BackgroundImage = Properties.Resources.DORMELIA_Welcome;
            // The default overload also calls Refresh, so the whole page repaints after redraw is
            // re-enabled.
            this.ResumeDrawing();
        }
        //--------------------------------------------------------------------
        private void cfMail_OnClicked()
        {
            // Asks the user to confirm the typed address before any account call is made.
            var res = MessageBox.Show(
                Properties.Resources.ConfirmMailStart + "\n\n" +
                cfMail.Value + "\n\n" +
                Properties.Resources.ConfirmMailEnd,
                Properties.Resources.IxreLio,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (res != DialogResult.Yes) return;
            // Registered or InvalidMail changes the stored address, NotRegistered starts a
            // registration, and any other status only shows an error.
            var regStatus = Launcher.UMC.CurrentRegStatus;
            if (regStatus == RegistrationStatus.Registered ||
                regStatus == RegistrationStatus.InvalidMail)
            {
                UpdateUserMail();
                return;
            }
            if (regStatus == RegistrationStatus.NotRegistered)
            {
                RegisterUser();
                return;
            }
            Launcher.ShowErrorMessage(Properties.Resources.UnexpectedError);
        }
        //--------------------------------------------------------------------
        private void cfCode_OnClicked()
        {
            try
            {
                if (Launcher.UMC.CurrentRegStatus == RegistrationStatus.NotRegistered)
                {
                    if (Launcher.UMC.CurrentConfStatus == ConfirmationStatus.Waiting)
                    {
                        // Guid.Parse throws on text that is not a GUID; the catch below shows that
                        // as a registration failure.
                        Launcher.UMC.ConfirmUser(Guid.Parse(cfCode.Value));
                        // The settings are saved only after a confirmed registration, not in the
                        // hardware or mail branches.
                        Launcher.Settings.Save();
                    }
                }
                else if (Launcher.UMC.CurrentRegStatus == RegistrationStatus.InvalidHardware)
                {
                    Launcher.UMC.ConfirmHardware(Guid.Parse(cfCode.Value));
                }
                else if (Launcher.UMC.CurrentRegStatus == RegistrationStatus.InvalidMail)
                {
                    Launcher.UMC.ConfirmMail(Guid.Parse(cfCode.Value));
                }
                // The success message, clearing and switch to the store run only if no call above
                // threw.
                Launcher.CheckSystemStatus();
                MessageBox.Show(Properties.Resources.RegistrationCompleted,
                                Properties.Resources.IxreLio,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                cfCode.SetValue("", false, true);
                UpdateFields();
                Launcher.SwitchToStore();
            }
            catch (Exception ex)
            {
                var msg = Properties.Resources.RegistrationFailed + "\n" + ex.Message;
                Launcher.ShowErrorMessage(msg);
            }
        }
        //--------------------------------------------------------------------
        private void UpdateFields()
        {
            cfMail.SetValue(Launcher.Settings.User, false, false);
            // The code field is usable only while a confirmation is waiting, and the activation
            // field only once registered.
            cfCode.Enabled = Launcher.UMC.CurrentConfStatus == ConfirmationStatus.Waiting;
            cfActivationCode.Enabled = Launcher.UMC.CurrentRegStatus == RegistrationStatus.Registered;
        }
        //--------------------------------------------------------------------
        private void SaveCurrentUserStatus()
        {
            // Takes the typed address as the current user and persists it before the fields are
            // reloaded from settings.
            Launcher.Settings.User = cfMail.Value;
            Launcher.Settings.Save();
            UpdateFields();
        }
        //--------------------------------------------------------------------
        private void RegisterUser()
        {
            try
            {
                Launcher.UMC.RegisterUser(cfMail.Value);
                // The outcome is read from the status after the call, not from a return value.
                if (Launcher.UMC.CurrentRegStatus == RegistrationStatus.Registered)
                {
                    SaveCurrentUserStatus();
                    Launcher.CheckSystemStatus();
                    cfMail.SetValue(Launcher.Settings.User, false, false);
                    Launcher.SwitchToStore();
                    return;
                }
                // InvalidHardware and NotRegistered-with-Waiting both fall through to save the
                // user and ask for the mailed code. Any other status throws with the status name
                // as its message, which the catch shows.
                if (Launcher.UMC.CurrentRegStatus == RegistrationStatus.InvalidHardware)
                {
                    Launcher.UpdateHardware(cfMail.Value);
                }
                else if (Launcher.UMC.CurrentRegStatus != RegistrationStatus.NotRegistered ||
                         Launcher.UMC.CurrentConfStatus != ConfirmationStatus.Waiting)
                {
                    throw new Exception(Launcher.UMC.CurrentRegStatus.ToString());
                }
                SaveCurrentUserStatus();
                MessageBox.Show(Properties.Resources.ConfirmRegistration,
                                Properties.Resources.IxreLio,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                var msg = Properties.Resources.RegistrationFailed + "\n" + ex.Message;
                Launcher.ShowErrorMessage(msg);
            }
        }
        //--------------------------------------------------------------------
        private void UpdateUserMail()
        {
            try
            {
                // The address is saved to settings only if this call does not throw.
                Launcher.UMC.UpdateUser(RegistrationStatus.InvalidMail, cfMail.Value);
                Launcher.Settings.User = cfMail.Value;
                Launcher.Settings.Save();
                MessageBox.Show(Properties.Resources.UpdateMail,
                                Properties.Resources.IxreLio,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                UpdateFields();
            }
            catch (System.Net.Sockets.SocketException)
            {
                // Network socket failures get their own message; any other exception gets a
                // generic message without its details.
                Launcher.ShowErrorMessage(Properties.Resources.MailUpdateFailedByNetworkError);
            }
            catch (Exception)
            {
                Launcher.ShowErrorMessage(Properties.Resources.MailUpdateFailed);
            }
        }
        //--------------------------------------------------------------------
        private void cfActivationCode_OnClicked()
        {
            try
            {
                Launcher.UMC.ActivatePurchaseCode(cfActivationCode.Value);
                // A true result from the activation call alone is not enough; LicenseUpdated must
                // also return true, or the failure is reported with LicUpdateFailed.
                if (!Launcher.LicenseUpdated(true))
                    throw new Exception(Properties.Resources.LicUpdateFailed);
                // Cleared only on success, so a failed code stays in the field for correction.
                cfActivationCode.SetValue("", false, true);
                MessageBox.Show(Properties.Resources.CodeActivated + "\n\n" +
                                Properties.Resources.DontEnterCode,
                                Properties.Resources.IxreLio,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                Launcher.SwitchToLibrary();
            }
            catch (Exception ex)
            {
                var msg = Properties.Resources.PCActivationFailed + "\n" + ex.Message;
                Launcher.ShowErrorMessage(msg);
            }
        }

        private void btnDocs_Click(object sender, EventArgs e)
        {
            // Joined by plain concatenation with no separator added between the two settings.
            var docsDirectory = Launcher.Settings.RootDirectory + Launcher.Settings.Docs;
            ControlHelper.OpenFolder(docsDirectory);
        }

        //--------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so in practice only the base
            // Dispose runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //--------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.topPanel = new Panel();
            this.btnDocs = new ImageButton();
            this.lWelcome = new Label();
            this.bottomPanel = new Panel();
            this.pbLogos = new PictureBox();
            this.cfActivationCode = new DORMELIAField();
            this.cfCode = new DORMELIAField();
            this.cfMail = new DORMELIAField();
            this.topPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogos)).BeginInit();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.BackgroundImageLayout = ImageLayout.Stretch;
            this.topPanel.Controls.Add(this.btnDocs);
            this.topPanel.Controls.Add(this.lWelcome);
            this.topPanel.Dock = DockStyle.Top;
            this.topPanel.Location = new Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new Size(999, 264);
            this.topPanel.TabIndex = 0;
            this.topPanel.Resize += new EventHandler(this.topPanel_Resize);
            // 
            // btnDocs
            // 
            this.btnDocs.DisabledColor = Color.Gray;
            this.btnDocs.DisabledTextColor = Color.LightGray;
            this.btnDocs.EnabledTextColor = Color.White;
            this.btnDocs.FlatStyle = FlatStyle.Flat;
            this.btnDocs.Font = new Font("Segoe UI", 15.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.btnDocs.Image = Properties.Resources.Docs;
            this.btnDocs.ImageHeightGap = 5;
            this.btnDocs.ImageTextGap = 5;
            this.btnDocs.ImageWidthGap = 5;
            this.btnDocs.Location = new Point(364, 153);
            this.btnDocs.MainColor = Color.FromArgb(210, 37, 40);
            this.btnDocs.MouseDownColor = Color.FromArgb(192, 0, 0);
            this.btnDocs.MouseOverColor = Color.FromArgb(232, 65, 68);
            this.btnDocs.Name = "btnDocs";
            this.btnDocs.ShiftTextUp = true;
            this.btnDocs.Size = new Size(220, 35);
            this.btnDocs.TabIndex = 1;
            this.btnDocs.Text = "Launcher Docs";
            this.btnDocs.TextAlignment = ImageButtonBase._TextAlignment.Middle;
            this.btnDocs.UseVisualStyleBackColor = true;
            this.btnDocs.Click += new EventHandler(this.btnDocs_Click);
            // 
            // lWelcome
            // 
            this.lWelcome.AutoSize = true;
            this.lWelcome.BackColor = Color.Transparent;
            this.lWelcome.ForeColor = Color.White;
            this.lWelcome.Location = new Point(304, 63);
            this.lWelcome.Name = "lWelcome";
            this.lWelcome.Size = new Size(146, 15);
            this.lWelcome.TabIndex = 0;
            this.lWelcome.Text = "Welcome to DORMELIA Launcher";
            // 
            // bottomPanel
            // 
            this.bottomPanel.BackColor = Color.FromArgb(32, 32, 32);
            this.bottomPanel.BackgroundImageLayout = ImageLayout.None;
            this.bottomPanel.Controls.Add(this.pbLogos);
            this.bottomPanel.Controls.Add(this.cfActivationCode);
            this.bottomPanel.Controls.Add(this.cfCode);
            this.bottomPanel.Controls.Add(this.cfMail);
            this.bottomPanel.Dock = DockStyle.Fill;
            this.bottomPanel.Location = new Point(0, 264);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new Size(999, 293);
            this.bottomPanel.TabIndex = 1;
            // 
            // pbLogos
            // 
            this.pbLogos.BackgroundImageLayout = ImageLayout.Stretch;
            this.pbLogos.Location = new Point(276, 230);
            this.pbLogos.Name = "pbLogos";
            this.pbLogos.Size = new Size(474, 75);
            this.pbLogos.TabIndex = 3;
            this.pbLogos.TabStop = false;
            // 
            // cfActivationCode
            // 
            this.cfActivationCode.BackColor = Color.Transparent;
            this.cfActivationCode.ButtonCaption = "Enter";
            this.cfActivationCode.ButtonFont = new Font("Segoe UI Semibold", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.cfActivationCode.ButtonWidth = 100;
            this.cfActivationCode.CaptionFont = new Font("Segoe UI Semibold", 12F, FontStyle.Bold, GraphicsUnit.Point);
            this.cfActivationCode.CaptionText = "Enter Activation Code (from simMarket)";
            this.cfActivationCode.HeightGap = 1;
            this.cfActivationCode.Label = " Activation Code:  ";
            this.cfActivationCode.LabelFont = new Font("Segoe UI Semibold", 12F, FontStyle.Regular, GraphicsUnit.Point);
            this.cfActivationCode.Location = new Point(112, 169);
            this.cfActivationCode.Name = "cfActivationCode";
            this.cfActivationCode.Size = new Size(794, 49);
            this.cfActivationCode.TabIndex = 2;
            this.cfActivationCode.ValidateMail = false;
            this.cfActivationCode.ValueFont = new Font("Segoe UI Semibold", 12F, FontStyle.Regular, GraphicsUnit.Point);
            this.cfActivationCode.OnClicked += new DORMELIAField._OnClicked(this.cfActivationCode_OnClicked);
            // 
            // cfCode
            // 
            this.cfCode.BackColor = Color.Transparent;
            this.cfCode.ButtonCaption = "Enter";
            this.cfCode.ButtonFont = new Font("Segoe UI Semibold", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.cfCode.ButtonWidth = 100;
            this.cfCode.CaptionFont = new Font("Segoe UI Semibold", 12F, FontStyle.Bold, GraphicsUnit.Point);
            this.cfCode.CaptionText = "Enter Code From Your E-Mail";
            this.cfCode.HeightGap = 1;
            this.cfCode.Label = " Confirmation Code:  ";
            this.cfCode.LabelFont = new Font("Segoe UI Semibold", 12F, FontStyle.Regular, GraphicsUnit.Point);
            this.cfCode.Location = new Point(112, 75);
            this.cfCode.Name = "cfCode";
            this.cfCode.Size = new Size(794, 49);
            this.cfCode.TabIndex = 1;
            this.cfCode.ValidateMail = false;
            this.cfCode.ValueFont = new Font("Segoe UI Semibold", 12F, FontStyle.Regular, GraphicsUnit.Point);
            this.cfCode.OnClicked += new DORMELIAField._OnClicked(this.cfCode_OnClicked);
            // 
            // cfMail
            // 
            this.cfMail.BackColor = Color.Transparent;
            this.cfMail.ButtonCaption = "Send";
            this.cfMail.ButtonFont = new Font("Segoe UI Semibold", 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.cfMail.ButtonWidth = 100;
            this.cfMail.CaptionFont = new Font("Segoe UI Semibold", 12F, FontStyle.Bold, GraphicsUnit.Point);
            this.cfMail.CaptionText = "Enter Account E-Mail";
            this.cfMail.HeightGap = 1;
            this.cfMail.Label = " E-Mail: ";
            this.cfMail.LabelFont = new Font("Segoe UI Semibold", 12F, FontStyle.Regular, GraphicsUnit.Point);
            this.cfMail.Location = new Point(112, 17);
            this.cfMail.Name = "cfMail";
            this.cfMail.Size = new Size(794, 49);
            this.cfMail.TabIndex = 0;
            this.cfMail.ValidateMail = true;
            this.cfMail.ValueFont = new Font("Segoe UI", 12F, FontStyle.Underline, GraphicsUnit.Point);
            this.cfMail.OnClicked += new DORMELIAField._OnClicked(this.cfMail_OnClicked);
            // 
            // AccountPage
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.topPanel);
            this.Name = "AccountPage";
            this.Size = new Size(999, 557);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogos)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private Panel topPanel;
        private Panel bottomPanel;
        private Label lWelcome;
        private ImageButton btnDocs;
        /// <summary>
        /// Holds the address used for registration and address updates.
        /// </summary>
        private DORMELIAField cfMail;
        private DORMELIAField cfActivationCode;
        /// <summary>
        /// Holds the mailed confirmation code, which must parse as a GUID.
        /// </summary>
        private DORMELIAField cfCode;
        private PictureBox pbLogos;
    }
}
