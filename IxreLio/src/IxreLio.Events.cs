/*
 * Handles the window's events: the tray icon, the tab buttons, the tray menu and first-show
 * visibility. A background loop turns signalled notification handles into UI-thread actions.
 * Launches from MSFS keep the window hidden at first, and minimizing or closing sends it to the
 * tray. Quitting only happens through the tray menu or when the sim closes.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IxreLio.Properties;
using Commands;
using Newtonsoft.Json.Linq;

namespace IxreLio
{
    public partial class IxreLio
    {
        private void Notification()
        {
            while (true)
            {
                // WaitAny returns the index of the signalled handle, so the order of
                // Settings.NotificationEvents must match the Notification values.
                Settings.Notification notification = (Settings.Notification)WaitHandle.WaitAny(Settings.NotificationEvents);
                switch (notification)
                {
                    case Settings.Notification.Quit:
                        // Quit, or any index not handled below, ends the thread.
                        return;
                    case Settings.Notification.ConnectToMSFS:
                        // Invoke runs the work on the UI thread and blocks this thread until it
                        // finishes.
                        Invoke(new MethodInvoker(delegate
                        {
                            Settings.Log("Another instance launched by MSFS");
                            AircraftModule.ConnectToSim();
                            SetVisibleCore(false);
                        }));
                        break;
                    case Settings.Notification.BringToFront:
                        Invoke(new MethodInvoker(delegate
                        {
                            ShowWindow();
                        }));
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Only the first visibility request is changed: a registered user launched from MSFS
        /// starts hidden; later calls pass through unchanged.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            /* the first time, set it invisible when it's launched with msfs */
            if (m_firstCall)
            {
                m_firstCall = false;
                if (Settings != null && UMC.CurrentRegStatus == Commands.RegistrationStatus.Registered)
                {
                    value = !Settings.FromMSFS;
                }
            }
            base.SetVisibleCore(value);
        }

        private void niClick(object sender, EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            if (me == null)
            {
                // Click and DoubleClick both come here; events without mouse data are ignored.
                return;
            }
            if (me.Button == MouseButtons.Right)
            {
                // Right clicks are left to open the tray context menu.
                return;
            }
            SendKeys.Send("{ESC}");
            if (Visible)
            {
                SetVisibleCore(!Visible);
            }
            else
            {
                SetVisibleCore(!Visible);
                // ShowWindow restores the window after it was hidden.
                ShowWindow();
            }
        }

        private void IxreLio_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_ni.Visible = false;
            // Signals the third notification handle, which wakes the Notification thread's
            // WaitAny.
            Settings.NotificationEvents[2].Set();
        }

        private void IxreLio_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                // Minimizing hides the window to the tray, leaving no taskbar entry.
                Hide();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The close button only hides the window; the process keeps running.
            Hide();
        }

        private void btnAccount_Click(object sender, EventArgs e)
        {
            // Each tab handler presses one button and releases the other two, then shows one page
            // and hides the other two.
            btnAccount.PressButton();
            btnSupport.ReleaseButton();
            btnProducts.ReleaseButton();
            accountPage.Show();
            productsPage.Hide();
            supportPage.Hide();
        }

        private void btnProducts_Click(object sender, EventArgs e)
        {
            btnProducts.PressButton();
            btnSupport.ReleaseButton();
            btnAccount.ReleaseButton();
            productsPage.ReloadAndShow();
            accountPage.Hide();
            supportPage.Hide();
        }

        private void btnSupport_Click(object sender, EventArgs e)
        {
            btnSupport.PressButton();
            btnAccount.ReleaseButton();
            btnProducts.ReleaseButton();
            supportPage.ReloadAndShow();
            productsPage.Hide();
            accountPage.Hide();
        }

        private void trayMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == menuQuit)
            {
                if (Settings.FromMSFS) KillLauncher(); else CloseLauncher();
            }
            else if (e.ClickedItem == menuSettings)
            {
                // A single settings window is reused; ClearSettingsWindow resets this field so
                // that a new one can be created.
                if (_settingsWindow == null)
                {
                    _settingsWindow = new SettingsWindow(this);
                }
                _settingsWindow.Show();
                _settingsWindow.BringToFront();
            }
        }

        public void ClearSettingsWindow()
        {
            _settingsWindow = null;
        }
        private void LoadFont()
        {
            using (var memory_stream = new MemoryStream(Properties.Resources.WorkSans_VariableFont_wght))
            {
                // AddMemoryFont takes a pointer to unmanaged memory, so the resource bytes are
                // copied into a CoTaskMem block.
                IntPtr data = Marshal.AllocCoTaskMem((int)memory_stream.Length);
                byte[] bytes = new byte[memory_stream.Length];
                memory_stream.Read(bytes, 0, (int)memory_stream.Length);
                Marshal.Copy(bytes, 0, data, (int)memory_stream.Length);
                _private_fonts.AddMemoryFont(data, (int)memory_stream.Length);
                memory_stream.Close();
                // The collection reads the font from this memory for as long as it is used, so it
                // is not freed.
            }
        }

        private void InstallFont(System.Windows.Forms.Button btn)
        {
            // Uses the first family in the collection, so LoadFont must have run before this.
            btn.Font = new Font(_private_fonts.Families[0], 14f);
            // GDI+ rendering is needed, because GDI text rendering cannot use fonts from a
            // PrivateFontCollection.
            btn.UseCompatibleTextRendering = true;
        }
        private void SetupTopPanel()
        {
            LoadFont();
            InstallFont(btnAccount);
            InstallFont(btnProducts);
            InstallFont(btnSupport);
            btnAccount.SetupColor();
            btnProducts.SetupColor();
            btnSupport.SetupColor();
            pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        }
        public void ShowErrorMessage(string message)
        {
            System.Windows.Forms.MessageBox.Show(message, Properties.Resources.IxreLio, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        public void ShowWindow()
        {
            // Setting Minimized fires the Resize handler, which hides the window; Show then
            // displays it again and Normal restores its size.
            WindowState = FormWindowState.Minimized;
            Show();
            WindowState = FormWindowState.Normal;
        }

        private void IxreLio_Shown(object sender, EventArgs e)
        {
            accountPage.UpdateCurrentAircraftView(SimAircrafts);
            accountPage.CheckSystemStatus();
            accountPage.ShowLicenseExpiredMsg();
            if (Settings.FromMSFS)
            {
                // Launches from MSFS stay in the tray after the account page has been refreshed.
                return;
            }
            ShowWindow();
        }
    }
}
