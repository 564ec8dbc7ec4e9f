/*
 * Shows one aircraft: a top panel with its name, license data, current build versions and one
 * install, update and delete button per simulator; a bottom bar with docs and changelog buttons;
 * and a grid of livery thumbnails built row by row. SetAircraft drives a refresh: PrepareTopPanel
 * updates buttons, builds and license, both size handlers re-lay out the controls, and
 * ChangeAircraft rebuilds the livery list. A loading pass opens with StartLiveriesLoading, which
 * clears the list and locks scrolling, feeds liveries to LoadLivery, which fills m_currentRow and
 * pushes full rows, and ends with CompleteLiveryLoading, which adds the last row and unlocks
 * scrolling. Background progress callbacks reach the list only through Invoke on the UI thread.
 */
using Commands;
using IxreLio.Controls;
using IxreLio.Properties;

namespace IxreLio.Pages
{
    public partial class LibraryPage : LauncherPage
    {
        /// <summary>
        /// Appended in place of a version when the simulator or this aircraft build is not
        /// installed.
        /// </summary>
        private const string _empty = "     -";
        private const int _slider_gap = 0;
        /// <summary>
        /// Column count used in LoadLivery to scale thumbnails so this many fit across the list.
        /// </summary>
        private const int _desired_cols = 3;
        /// <summary>
        /// Minimum pixels kept between the bottom of lCurrentBuilds and the bottom of the top
        /// panel.
        /// </summary>
        private const int _min_builds_gap= 5;
        private const int _lic_descr_gap = 2;

        /// <summary>
        /// Row being filled during a loading pass; null between passes and at the start of each
        /// one.
        /// </summary>
        private LiveriesRow? m_currentRow = null;
        /// <summary>
        /// Thumbnail size computed once per loading pass from the first livery that has an avatar,
        /// then reused for every holder in that pass.
        /// </summary>
        Size DesiredSize { get; set; }

        /// <summary>
        /// Wires the size handlers and both buttons' events after the designer setup, then replaces
        /// the designer fonts with the shared DORMELIAFonts.
        /// </summary>
        public LibraryPage()
        {
            InitializeComponent();
            topAircraftsPanel.SizeChanged += TopAircraftPanel_SizeChanged;
            bottomAircraftPanel.SizeChanged += BottomAircraftPanel_SizeChanged;

            btn2020.OnDelete += Btn2020_OnDelete;
            btn2020.OnDownload += Btn2020_OnDownload;
            btn2020.OnUpdate += Btn2020_OnUpdate;
            btn2020.ButtonFont = DORMELIAFonts.Bold12;

            btn2024.OnDelete += Btn2024_OnDelete;
            btn2024.OnDownload += Btn2024_OnDownload;
            btn2024.OnUpdate += Btn2024_OnUpdate;
            btn2024.ButtonFont = DORMELIAFonts.Bold12;

            licData.DataFont = DORMELIAFonts.Bold10;
            licData.TextFont = DORMELIAFonts.Bold10;
            lCurrentBuilds.Font = DORMELIAFonts.Reg10;
            btnDocs.Font = DORMELIAFonts.Bold12;
            btnChangeLog.Font = DORMELIAFonts.Bold12;
            lAircraftName.Font = DORMELIAFonts.Bold32;
        }

        /// <summary>
        /// Passes the simulator type and airline ID to every LiveryHolder in every LiveriesRow;
        /// list items that are not rows and row children that are not holders are skipped.
        /// </summary>
        public void OnAnnouncementInstalled(SimType st, int airlineID)
        {
            for (int i = 0; i < liveriesList.ItemsCount(); i++)
            {
                LiveriesRow? row = liveriesList.GetItem(i) as LiveriesRow;
                if (row != null)
                {
                    foreach (Control c in row.Controls)
                    {
                        LiveryHolder? lh = c as LiveryHolder;
                        if (lh != null)
                        {
                            lh.UpdateAnnouncementStatus(st, airlineID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls both size handlers directly with null arguments, which they ignore, so the new
        /// name and build texts are laid out without waiting for a resize.
        /// </summary>
        public override void SetAircraft(Aircraft a)
        {
            base.SetAircraft(a);
            PrepareTopPanel();
            TopAircraftPanel_SizeChanged(this, null);
            BottomAircraftPanel_SizeChanged(this, null);
            ChangeAircraft();
        }
        /// <summary>
        /// Deletes the family folder recursively unless some aircraft of the same simulator type
        /// and family is still reported installed. A throw from Directory.Delete reaches the outer
        /// catch in RemoveAircraft.
        /// </summary>
        private void RemoveCoreIfNeeded(Aircraft ac)
        {
            foreach (Aircraft a in Launcher.SimAircrafts)
            {
                if (a.Type == ac.Type && a.FamilyName == ac.FamilyName)
                {
                    if (Launcher.IsAircraftInstalled(a))
                    {
                        //at least 1 more family member installed, do not deelte core
                        return;
                    }
                }
            }
             Directory.Delete(Launcher.Settings.DORMELIAData(ac.Type) + ac.FamilyName,true);
        }
        /// <summary>
        /// Same check at simulator level: the core folder for the type is deleted only when no
        /// aircraft of that type is reported installed.
        /// </summary>
        private void RemoveEfbIfNeeded(SimType type)
        {
            foreach (Aircraft a in Launcher.SimAircrafts)
            {
                if (a.Type == type)
                {
                    if (Launcher.IsAircraftInstalled(a))
                    {
                        //at least 1 more aircraft installed, do not deelte core
                        return;
                    }
                }
            }
            Directory.Delete(Launcher.Settings.DORMELIA_CORE(type), true);
        }

        /// <summary>
        /// Uninstalls the current aircraft's build for one simulator after a Yes/No confirmation;
        /// any answer but Yes leaves everything untouched.
        /// </summary>
        private void RemoveAircraft(SimType type)
        {
            if (CurrentAircraft == null)
            {
                return;
            }
            Aircraft? act = CurrentAircraft.Clone(type);
            if (act == null)
            {
                return;
            }
            if (MessageBox.Show(Resources.AreYouSure, Resources.IxreLio, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                // GSX cleanup; every failure in this block is swallowed. The folder delete is
                // non-recursive and throws on a non-empty folder, so the ini file has to go first.
                try
                {
                    try 
                    {
                        File.Delete(Launcher.Settings.GetGsxFile(act));
                    }
                    catch (Exception) { } //delete gsx ini first
                    Directory.Delete(Launcher.Settings.GsxAircraftFolder(act),false);
                    // For MSFS2024 the grandparent of the GSX aircraft folder is removed too,
                    // again non-recursively, so it only disappears when empty.
                    if (act.Type == SimType.MSFS2024)
                    {
                        //delete package folder too
                        DirectoryInfo? di = Directory.GetParent(Launcher.Settings.GsxAircraftFolder(act));
                        if (di != null)
                        {
                            Directory.Delete(di.Parent!.FullName, false);
                        }
                    }
                }catch (Exception) { }
                // Recursive delete of the installation folder.
                try { 
                    // A failure here is shown, and the status updates below still run.
                    Directory.Delete(Launcher.GetInstallationFolder(act),true);
                }
                catch (Exception ex)
                {
                    Launcher.ShowErrorMessage(Resources.UninstallAircraftFailed + ex.Message);
                }
                // A throw from RemoveCoreIfNeeded or RemoveEfbIfNeeded jumps to the outer catch
                // and skips the status updates after it.
                Launcher.UpdateChain.UpdateDeletedAircraftStatus(act);
                RemoveCoreIfNeeded(act);
                Launcher.UpdateChain.UpdateDeletedCoreStatus(act);
                RemoveEfbIfNeeded(act.Type);
                Launcher.UpdateChain.UpdateDeletedEfbStatus(act.Type);
            }
            catch (Exception ex)
            {
                Launcher.ShowErrorMessage(Resources.UninstallAircraftFailed + ex.Message);
            }
            // Runs after a successful or a failed uninstall, so the button and build text always
            // reflect the outcome.
            UpdateAircraftButtonAndBuildState(type);
        }

        /// <summary>
        /// Starts the download into the installation folder, then refreshes status and the button.
        /// If Start throws, both refreshes are skipped and only the error is shown.
        /// </summary>
        private void InstallAircraft(SimType type)
        {
            if (CurrentAircraft == null)
            {
                return;
            }
            Aircraft? act = CurrentAircraft.Clone(type);
            if (act == null)
            {
                return;
            }
            string path = Launcher.GetInstallationFolder(act);
            try
            {
                new AircraftDownloadProgress(Launcher, path, act, Launcher.UpdateChain).Start();
                Launcher.UpdateChain.UpdateStatus(act);
                UpdateAircraftButtonAndBuildState(type);
            } catch (Exception ex) 
            {
                Launcher.ShowErrorMessage(Resources.InstallAircraftError+"\n" + ex.Message);
            }
        }

        /// <summary>
        /// Download and update take the same install path; the button state alone decides which
        /// event fires.
        /// </summary>
        private void Btn2024_OnUpdate()
        {
            InstallAircraft(SimType.MSFS2024);
        }

        private void Btn2024_OnDownload()
        {
            InstallAircraft(SimType.MSFS2024);
        }

        private void Btn2024_OnDelete()
        {
            RemoveAircraft(SimType.MSFS2024);
        }

        private void Btn2020_OnUpdate()
        {
            InstallAircraft(SimType.MSFS2020);
        }

        private void Btn2020_OnDownload()
        {
            InstallAircraft(SimType.MSFS2020);
        }

        private void Btn2020_OnDelete()
        {
            RemoveAircraft(SimType.MSFS2020);
        }

        /// <summary>
        /// Appends the label prefix, then the installed version, or _empty when the simulator or
        /// this build is missing. With no current aircraft nothing is appended, not even the
        /// prefix.
        /// </summary>
        private void AddBuildVersion(string left, SimType st)
        {
            if (CurrentAircraft == null)
            {
                return;
            }
            lCurrentBuilds.Text += left;
            Aircraft? act = CurrentAircraft.Clone(st);

            if (Launcher.Settings.SysInfo.Get(st).Installed) 
            { 
                if (Launcher.IsAircraftInstalled(act))
                {
                    lCurrentBuilds.Text += Launcher.UpdateChain.GetAircraftVersion(act);
                    return;
                }
            }
            //not installed
            lCurrentBuilds.Text += _empty;
        }

        /// <summary>
        /// Builds a three-line text and right-aligns it to the list width, level with btn2024. The
        /// label is pulled up when the bottom gap drops under 5: with a panel height of 156, button
        /// Y 85 and a label height of 70, 156-155=1, so Y becomes 156-75=81.
        /// </summary>
        private void ShowCurrentBuildsVersion()
        {
            lCurrentBuilds.Text = Resources.CurrentBuilds+'\n';
            AddBuildVersion(Resources.FS2020, SimType.MSFS2020);
            lCurrentBuilds.Text += '\n';
            AddBuildVersion(Resources.FS2024, SimType.MSFS2024);

            Point pt = lCurrentBuilds.Location;
            pt.X = GetMaxRight()-lCurrentBuilds.Width;
            pt.Y = btn2024.Location.Y;
            if (topAircraftsPanel.Height - (pt.Y+lCurrentBuilds.Height) < _min_builds_gap) 
            {
                pt.Y = topAircraftsPanel.Height - (lCurrentBuilds.Height+_min_builds_gap);
            }
            lCurrentBuilds.Location = pt;
        }

        /// <summary>
        /// Hides the license block when no aircraft is set; otherwise it passes expiry, license
        /// description, the infinite flag and whether the aircraft is unlicensed, then right-aligns
        /// the block.
        /// </summary>
        private void ShowLicenseData()
        {
            if (CurrentAircraft == null)
            {
                licData.Visible = false;
                return;
            }
            licData.Visible = true;
            licData.Update(
                CurrentAircraft.License.ValidUntil, Launcher.Description(CurrentAircraft.License.Type), 
                CurrentAircraft.License.Infinite, !CurrentAircraft.Licensed);
            Point pt = licData.Location;
            pt.X = GetMaxRight() - licData.Width;
            licData.Location = pt;
        }
        /// <summary>
        /// Centres the name, then centres both buttons side by side with a gap equal to the button
        /// height, vertically in the space under the name. Example: a 25x15 name in a 1018x156
        /// panel sits at (496,70); the buttons are 160 wide, so the total is 347, X=335,
        /// Y=85+(156-85-27)/2=107, and btn2024 sits at X=522.
        /// </summary>
        private void TopAircraftPanel_SizeChanged(object? sender, EventArgs? e)
        {
            ControlHelper.SuspendDrawing(this);
            Point pt = new();
            pt.X = (topAircraftsPanel.Width - lAircraftName.Width) / 2;
            pt.Y = (topAircraftsPanel.Height - lAircraftName.Height) / 2;
            lAircraftName.Location = pt;

            int gap = btn2020.Height; //should be equal to btn height
            //top buttons panel
            int width = btn2020.Width + btn2024.Width + gap;
            pt.X = (topAircraftsPanel.Width - width)/2;
            pt.Y = lAircraftName.Location.Y + lAircraftName.Height;
            int delta = (topAircraftsPanel.Height - pt.Y - btn2020.Height) / 2;
            pt.Y += delta;
            btn2020.Location = pt;
            pt.X = pt.X + btn2020.Width + gap;
            btn2024.Location = pt;
            ControlHelper.ResumeDrawing(this);
        }

        /// <summary>
        /// Right edge shared by the top and bottom panel layouts, so their controls line up with
        /// the livery list.
        /// </summary>
        private int GetMaxRight()
        {
            return liveriesList.ActualWidth;
        }

        /// <summary>
        /// Sizes the buttons from the bar height with integer division: a height of 30 gives a gap
        /// of 3, button height 24 and Y 3. btnDocs sits left of btnChangeLog, separated by 24/3=8.
        /// </summary>
        private void BottomAircraftPanel_SizeChanged(object? sender, EventArgs? e)
        {
            ControlHelper.SuspendDrawing(this);
            int right = GetMaxRight();
            Point pt = btnChangeLog.Location;
            int gap = bottomAircraftPanel.Height / 10;
            pt.X = right - btnChangeLog.Width;
            pt.Y = gap;
            btnChangeLog.Height = bottomAircraftPanel.Height - 2 * gap;
            btnChangeLog.Location = pt;
            btnChangeLog.UpdateState();

            int width = btnChangeLog.Height / 3;
            btnDocs.Height = btnChangeLog.Height;
            pt.X = pt.X - width - btnDocs.Width;
            btnDocs.Location = pt;
            btnDocs.UpdateState();
            ControlHelper.ResumeDrawing(this);
        }
        private void CompleteLiveryLoading()
        {
            // This is the only place that releases the scroll lock taken at the start of a loading
            // pass, also when the pass opened no row.
            liveriesList.ScrollLocked = false;
            if (m_currentRow == null)
            {
                return;
            }
            // Only the last row is trimmed here, then added, then given the first row's gap. When
            // it is the only row, GetItem(0) returns the row itself.
            m_currentRow.CutHeightGap();
            liveriesList.Add(m_currentRow);
            //liveries are eliveredd in acending order!
            LiveriesRow? lr = liveriesList.GetItem(0) as LiveriesRow;
            if (lr != null)
            {
                m_currentRow.SetLiveriesGap(lr.GetLiveriesGap());
            }
            m_currentRow = null;
        }

        /// <summary>
        /// Items without an avatar are skipped. The first usable item of a pass opens a row and
        /// sets DesiredSize: with ActualWidth 1008 and MinLiveryGap 12, (1008-48)/3=320, so a
        /// 640x360 avatar scales by 0.5 to 320x180.
        /// </summary>
        private void LoadLivery(DORMELIAUpdateChain.LiveryCacheItem livery)
        {
            if (livery.Avatar == null)
            {
                //livery is not loaded yet
                return;
            }
            if (m_currentRow == null)
            {
                m_currentRow = new(liveriesList.Width, 0);

                double rate = (double)((liveriesList.ActualWidth - m_currentRow.MinLiveryGap * (_desired_cols + 1)) / _desired_cols) / livery.Avatar.Width;
                DesiredSize = new((int)(livery.Avatar.Width * rate), (int)(livery.Avatar.Height * rate));

            }
            LiveryHolder lh = new(livery, Launcher, DesiredSize, true, this);
            // A false return means the row is full: it is added to the list and a fresh row takes
            // the holder.
            if (!m_currentRow.AddLivery(lh))
            {
                liveriesList.Add(m_currentRow);
                m_currentRow = new(liveriesList.Width,0);
                m_currentRow.AddLivery(lh);
            }
        }

        /// <summary>
        /// Progress callbacks arrive off the UI thread; Invoke blocks until the list and
        /// m_currentRow have been updated on it.
        /// </summary>
        private void OnLoadingCompleted()
        {
            Invoke(new MethodInvoker(() =>
            {
                CompleteLiveryLoading();
            }));
        }
        private void OnLiveryLoaded(DORMELIAUpdateChain.LiveryCacheItem livery)
        {

            Invoke(new MethodInvoker(() =>
            {
                LoadLivery(livery);
            }));

        }

        /// <summary>
        /// Enables the button and sets the family status only when the simulator supports this
        /// aircraft, otherwise disables it; the build text is refreshed either way.
        /// </summary>
        private void UpdateAircraftButtonAndBuildState(SimType type)
        {
            DORMELIAButton btn = (type == SimType.MSFS2020) ? btn2020 : btn2024;
            if (Launcher.Settings.SysInfo.Supported(CurrentAircraft, type))
            {
                btn.Enable();
                btn.SetState(Launcher.UpdateChain.GetFamilyStatus(CurrentAircraft.Clone(type)));
            }
            else
            { 
                btn.Disable();
            }
            ShowCurrentBuildsVersion();
        }

        /// <summary>
        /// Drawing stays suspended so the background, name, both buttons and license data repaint
        /// once.
        /// </summary>
        private void PrepareTopPanel()
        {
            ControlHelper.SuspendDrawing(this);
            topAircraftsPanel.BackgroundImage = GetBackgroundImage(true);          
            lAircraftName.Text = CurrentAircraft?.PublicName;
            UpdateAircraftButtonAndBuildState(SimType.MSFS2020);
            UpdateAircraftButtonAndBuildState(SimType.MSFS2024);
            ShowLicenseData();
            ControlHelper.ResumeDrawing(this);
        }
        /// <summary>
        /// Synchronous pass over cached liveries; DoEvents keeps the UI responsive between items.
        /// Returns whether the cache held any items, counting ones without avatars.
        /// CompleteLiveryLoading must follow to unlock scrolling and add the last row.
        /// </summary>
        private bool StartLiveriesLoading()
        {
            liveriesList.Clear();
            liveriesList.ScrollLocked = true;
            m_currentRow = null;
            List<DORMELIAUpdateChain.LiveryCacheItem> lst = Launcher.Settings.AirlinesCache.GetLiveries(CurrentAircraft!.ID, true);
            foreach (DORMELIAUpdateChain.LiveryCacheItem itm in lst)
            {
                Application.DoEvents();
                LoadLivery(itm);
            }
            return lst.Count > 0;            
        }
        /// <summary>
        /// When a background collection is started, its completion callback ends that pass. If the
        /// cached pass also found items, a second cached pass is built and completed right away.
        /// Without a background collection, loaded is cleared so the pass completes only once.
        /// </summary>
        private void ChangeAircraft()
        {
            bool loaded = StartLiveriesLoading();
            if (Launcher.Settings.AirlinesCache.GetLiveries(CurrentAircraft!.ID, false).Count > 0)
            {

                CollectLiveriesProgress progress = new(Launcher, CurrentAircraft.ID);
                progress.OnLiveryLoaded += OnLiveryLoaded;
                progress.OnLoadingCompleted += OnLoadingCompleted;
                progress.Start();
            }
            else
            {
                loaded = false;
                CompleteLiveryLoading();
            }
            if (loaded) //try 1 more time
            {
                StartLiveriesLoading();
                CompleteLiveryLoading();
            }
        }

        /// <summary>
        /// Opens the viewer without blocking the page.
        /// </summary>
        private void btnChangeLog_Click(object sender, EventArgs e)
        {
            if (CurrentAircraft == null)
            {
                return;
            }
            new ChangesAndIssuesViewer(CurrentAircraft, Launcher).Show();
        }

        /// <summary>
        /// Prefers the installed MSFS2024 build, falls back to MSFS2020, and does nothing when
        /// neither is installed; it opens the docs subfolder of that installation.
        /// </summary>
        private void btnDocs_Click(object sender, EventArgs e)
        {
            if (CurrentAircraft == null)
            {
                return;
            }
            Aircraft? act = Launcher.FindInstalledAircraft(CurrentAircraft.ID, SimType.MSFS2024);
            if (act == null)
            {
                act = Launcher.FindInstalledAircraft(CurrentAircraft.ID, SimType.MSFS2020);
                if (act == null)
                {
                    return;
                }
            }
            string path = Launcher.GetInstallationFolder(act) + @"\" + Launcher.Settings.Docs;
            ControlHelper.OpenFolder(path);
        }
    }
}
