using Commands;
using IxreLio.DORMELIAUpdateChain;
using IxreLio.Pages;
using IxreLio.Properties;

namespace IxreLio.Controls
{
    /// <summary>
    /// One livery of the library: its avatar, name and registration, a button per simulator to
    /// install, update or delete it together with its airline's announcement pack, and the pack's
    /// state per simulator.
    /// </summary>
    public class LiveryHolder : UserControl
    {
        private const int _gap = 4;
        private const int _button_height = 24;

        public LiveryCacheItem Livery { get; private set; }
        private IxreLio Launcher { get; set; }
        private LibraryPage Page { get; set; }

        private readonly PictureBox m_avatar = new PictureBox();
        private readonly Label m_name = new Label();
        private readonly Label m_sounds = new Label();
        private readonly Dictionary<SimType, DORMELIAButton> m_buttons = new Dictionary<SimType, DORMELIAButton>();

        /// <param name="manage">Shows the install, update and delete buttons.</param>
        public LiveryHolder(LiveryCacheItem livery, IxreLio launcher, Size avatarSize, bool manage, LibraryPage page)
        {
            Livery = livery;
            Launcher = launcher;
            Page = page;
            BackColor = Color.FromArgb(32, 32, 32);

            m_avatar.Image = livery.Avatar;
            m_avatar.SizeMode = PictureBoxSizeMode.StretchImage;
            m_avatar.Bounds = new Rectangle(0, 0, avatarSize.Width, avatarSize.Height);
            Controls.Add(m_avatar);

            m_name.AutoSize = false;
            m_name.ForeColor = Color.White;
            m_name.Font = DORMELIAFonts.Bold10;
            m_name.Text = livery.Name + "  " + livery.RegistrationNumber;
            m_name.Bounds = new Rectangle(0, avatarSize.Height + _gap, avatarSize.Width, DORMELIAFonts.Bold10.Height + _gap);
            Controls.Add(m_name);
            int y = m_name.Bottom + _gap;

            if (manage)
            {
                int width = (avatarSize.Width - _gap) / 2;
                int x = 0;
                foreach (SimType st in new[] { SimType.MSFS2020, SimType.MSFS2024 })
                {
                    DORMELIAButton btn = new DORMELIAButton();
                    btn.ButtonText = st == SimType.MSFS2020 ? Resources.FS2020 : Resources.FS2024;
                    btn.ButtonFont = DORMELIAFonts.Bold10;
                    btn.ImageHeightGap = 3;
                    btn.ImageWidthGap = 6;
                    btn.ActualMainColor = btn.ActualMouseOverColor = btn.ActualMouseDownColor = DORMELIASettings.AppearanceSettings.ButtonMain;
                    btn.DownloadMainColor = Color.FromArgb(12, 12, 12);
                    btn.DownloadMouseOverColor = Color.FromArgb(22, 22, 22);
                    btn.DownloadMouseDownColor = Color.Black;
                    btn.Bounds = new Rectangle(x, y, width, _button_height);
                    btn.OnDownload += () => Install(st);
                    btn.OnUpdate += () => Install(st);
                    btn.OnDelete += () => Delete(st);
                    m_buttons[st] = btn;
                    Controls.Add(btn);
                    x += width + _gap;
                }
                y += _button_height + _gap;
            }

            m_sounds.AutoSize = false;
            m_sounds.ForeColor = Color.LightGray;
            m_sounds.Font = DORMELIAFonts.Reg10;
            m_sounds.Bounds = new Rectangle(0, y, avatarSize.Width, DORMELIAFonts.Reg10.Height + _gap);
            Controls.Add(m_sounds);
            Size = new Size(avatarSize.Width, m_sounds.Bottom);

            foreach (SimType st in m_buttons.Keys)
                UpdateState(st);
            UpdateSoundsText();
        }

        /// <summary>
        /// The folder the livery installs into for the simulator; empty when the aircraft is not
        /// there for it.
        /// </summary>
        private string Folder(SimType st)
        {
            if (!Livery.SuitableSims.Exists(s => s.Type == st) || !Launcher.Settings.SysInfo.Get(st).Installed)
                return "";
            return Launcher.GetInstallationFolder(Livery, st);
        }

        private void UpdateState(SimType st)
        {
            DORMELIAButton btn = m_buttons[st];
            if (Folder(st) == "")
            {
                btn.Disable();
                return;
            }
            btn.Enable();
            PackageStatus status = PackageStatus.NeedInstall;
            try
            {
                status = Launcher.GetLiveryStatus(Livery, st);
            }
            catch (Exception)
            {
            }
            btn.SetState(status);
        }

        private void Install(SimType st)
        {
            string folder = Folder(st);
            if (folder == "")
                return;
            bool soundsNeeded = Launcher.Settings.NeedSoundsUpdate(Livery.AirlineID, st);
            new LiveryDownloadProgress(Launcher, folder, Livery, st).Start();
            UpdateState(st);
            if (soundsNeeded && !Launcher.Settings.NeedSoundsUpdate(Livery.AirlineID, st))
                Page.OnAnnouncementInstalled(st, Livery.AirlineID);
            UpdateSoundsText();
        }

        /// <summary>
        /// Deleting the airline's last installed livery deletes its announcement pack too.
        /// </summary>
        private void Delete(SimType st)
        {
            if (MessageBox.Show(Resources.AreYouSure, Resources.IxreLio, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                Directory.Delete(Folder(st), true);
            }
            catch (Exception ex)
            {
                Launcher.Settings.Log("Livery delete failed: " + ex.Message);
            }
            Launcher.DeleteAnnouncement(Livery.AirlineID, st);
            UpdateState(st);
            Page.OnAnnouncementInstalled(st, Livery.AirlineID);
        }

        public void UpdateAnnouncementStatus(SimType st, int airlineID)
        {
            if (airlineID != Livery.AirlineID)
                return;
            if (m_buttons.ContainsKey(st))
                UpdateState(st);
            UpdateSoundsText();
        }

        private void UpdateSoundsText()
        {
            string text = "";
            foreach (SimType st in new[] { SimType.MSFS2020, SimType.MSFS2024 })
            {
                SoundsCacheItem item = Launcher.Settings.AirlinesCache.GetSounds(Livery.AirlineID, st);
                if (item != null && item.InstalledVersion > 0)
                    text += " " + (st == SimType.MSFS2020 ? Resources.FS2020 : Resources.FS2024);
            }
            m_sounds.Text = Resources.AnnouncementPack + ":" + (text == "" ? " -" : text);
        }
    }
}
