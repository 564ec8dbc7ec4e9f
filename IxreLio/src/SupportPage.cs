/*
 * Builds the support form where the user picks a simulator, chooses an issue category, reads that
 * category's known issues, writes a description and attaches files, then sends them through
 * Launcher.UMC. SetAircraft and ReloadAndShow fill the category combo through LoadData. A category
 * change reloads the known issues, and EnableUserControls recomputes the enabled controls after
 * selection, text, scroll and file changes. Submit stays disabled until the known issues list
 * raises OnScrolledDown, which sets KnownIssuesChecked. Full paths of attachments are kept in
 * filesToSubmit while tbFiles only shows their quoted names, and the two resize handlers recentre
 * the layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using Commands;
using System.Windows.Forms;
using Newtonsoft.Json;
using IxreLio.Controls;
using IxreLio.Pages;
using IxreLio.Properties;

namespace IxreLio
{
    public partial class SupportPage : global::IxreLio.Pages.LauncherPage
    {
        /// <summary>
        /// Fraction of panBottom's width given to the category combo; the known issues list and
        /// description box copy that width. For a 1040 pixel panel this gives 624.
        /// </summary>
        private const double _controls_width_rate = 0.6;
        /// <summary>
        /// Limit in bytes (1024 * 1024) on the total size of the files picked in one open-file
        /// dialog.
        /// </summary>
        private const long _max_size = 1048576; // 1 MB

        /// <summary>
        /// Full paths of the attached files, sent with the issue; cleared whenever the form is
        /// reset.
        /// </summary>
        private List<string> filesToSubmit = new List<string>();
        private OpenFileDialog addIssueFilesDlg = new OpenFileDialog();

        /// <summary>
        /// Set only when the known issues list reports it was scrolled down; it gates the Submit
        /// button.
        /// </summary>
        private bool KnownIssuesChecked { get; set; }

        public SupportPage()
        {
            InitializeComponent();

            KnownIssuesChecked = false;
            // Scrolling the known issues to the bottom is the only path that sets
            // KnownIssuesChecked to true.
            clvKnownIssues.OnScrolledDown += ClvKnownIssues_OnScrolledDown;
            Categories = new List<IssueCategory>();
            cbCategories.SelectedIndexChanged += CbCategories_SelectedIndexChanged;

            addIssueFilesDlg.Multiselect = true;
            addIssueFilesDlg.RestoreDirectory = true;
            // FileOk fires before the dialog closes, so CheckTotalFileSize can keep it open by
            // cancelling.
            addIssueFilesDlg.FileOk += CheckTotalFileSize;

            // Both radio buttons get the same m_rbContainer list instance.
            btn2020.RBContainer = m_rbContainer;
            btn2024.RBContainer = m_rbContainer;

            btn2024.Font = DORMELIAFonts.Bold14;
            btn2020.Font = DORMELIAFonts.Bold14;
            lName.Font = DORMELIAFonts.Bold32;
            lSelect.Font = DORMELIAFonts.Reg14;
            lSelect.Visible = false;
            lSelectSim.Font = DORMELIAFonts.Reg12;
            lFiles.Font = DORMELIAFonts.Reg12;
            tbFiles.Font = DORMELIAFonts.Reg12;
            lSizeWarning.Font = DORMELIAFonts.Reg12;
            btnAdd.MainColor = DORMELIASettings.AppearanceSettings.ButtonMain;
            btnAdd.MouseDownColor = DORMELIASettings.AppearanceSettings.Build(DORMELIASettings.AppearanceSettings.ButtonMain, -20);
            btnAdd.MouseOverColor = DORMELIASettings.AppearanceSettings.Build(DORMELIASettings.AppearanceSettings.ButtonMain, +20);
            btnSubmit.Font = DORMELIAFonts.Reg14;
            tbDescription.Font = DORMELIAFonts.Reg12;
        }

        private void ClvKnownIssues_OnScrolledDown()
        {
            KnownIssuesChecked = true;
            EnableUserControls();
        }

        private void ClearKnownIssues()
        {
            clvKnownIssues.Clear();
            // The prompt row is always the first item, even when no category is selected or
            // loading fails.
            clvKnownIssues.Add(new CLV_StringItem(global::IxreLio.Properties.Resources.CheckAllKnownIssues));
            KnownIssuesChecked = false;
        }

        private void LoadKnownIssues()
        {
            ClearKnownIssues();

            var si = (CBStringItem)cbCategories.SelectedItem;
            // A null selection or the prompt item leaves only the prompt row in the list.
            if (si == null || si.ID == _select_tag)
            {
                return;
            }

            List<KnownIssue> issues = new List<KnownIssue>();
            var oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Lets the wait cursor appear before the blocking server call.
            Application.DoEvents();
            try
            {
                // The call fills issues; if it throws, the error is shown and the list keeps only
                // the prompt row.
                Launcher.UMC.GetKnownIssues(CurrentAircraft.ID, si.ID, issues);
            }
            catch (Exception ex)
            {
                Cursor.Current = oldCursor;
                Launcher.ShowErrorMessage(ex.Message);
                return;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }

            foreach (KnownIssue issue in issues)
            {
                clvKnownIssues.Add(new CLV_StringItem(issue.Name));
            }
            // Turned on after the rows are added, so the scroll-down check sees the full list.
            clvKnownIssues.EnableScrollDownCheck();
        }

        private void CbCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The known issues are loaded first, so Submit follows their reset reading state.
            LoadKnownIssues();
            EnableUserControls();
        }

        private void EnableUserControls()
        {
            var si = (CBStringItem)cbCategories.SelectedItem;
            // Every input control follows this one rule: enabled only when a real category is
            // selected.
            btnAdd.Enabled = si != null && si?.ID != _select_tag;
            tbDescription.Enabled = btnAdd.Enabled;
            tbFiles.Enabled = btnAdd.Enabled;
            clvKnownIssues.Enabled = btnAdd.Enabled;
            // Submit also needs the known issues scrolled through and either a typed description
            // (not empty and not the placeholder text) or at least one attached file.
            btnSubmit.Enabled =
                btnAdd.Enabled
                && KnownIssuesChecked
                && ((tbDescription.Text.Length != 0 && tbDescription.Text != global::IxreLio.Properties.Resources.Description)
                    || filesToSubmit.Count != 0);
        }

        /// <summary>
        /// Resets attachments and restores the placeholder description; with reloadIssues it then
        /// reloads known issues for the current category and recomputes control states.
        /// </summary>
        private void CleanAndReload(bool reloadIssues)
        {
            filesToSubmit.Clear();
            tbDescription.Text = global::IxreLio.Properties.Resources.Description;
            tbFiles.Text = "";

            if (reloadIssues)
                CbCategories_SelectedIndexChanged(this, null);
        }

        private void SetupInitialState()
        {
            // Index 0 is the prompt item that LoadData adds first, so this returns the combo to
            // "no category".
            if (cbCategories.ItemsCount != 0)
                cbCategories.SelectItem(0);

            CleanAndReload(false);
        }

        public void Init()
        {
            btn2020.Press();
        }

        /// <summary>
        /// Rebuilds the category list from the server: first the prompt item, then the categories,
        /// with the ID 0 category moved to the end.
        /// </summary>
        private void LoadData()
        {
            try
            {
                filesToSubmit.Clear();
                Categories.Clear();
                ClearKnownIssues();
                cbCategories.Clear();

                cbCategories.AddItem(new CBStringItem(global::IxreLio.Properties.Resources.SelectIssueCategory, _select_tag));

                try
                {
                    Launcher.UMC.GetIssueCategories(Categories);
                }
                catch (Exception ex)
                {
                    Launcher.ShowErrorMessage(ex.Message);
                    // On failure the combo holds only the prompt item and the form is not reset.
                    return;
                }

                IssueCategory commonIssueCategory = null;
                foreach (IssueCategory issueCategory in Categories)
                {
                    // Example: categories with IDs 0, 3, 5 appear as prompt, 3, 5, 0.
                    if (issueCategory.ID == 0)
                    {
                        commonIssueCategory = issueCategory;
                        continue;
                    }

                    cbCategories.AddItem(new CBStringItem(issueCategory.Name, issueCategory.ID));
                }

                if (commonIssueCategory != null)
                    cbCategories.AddItem(new CBStringItem(commonIssueCategory.Name, commonIssueCategory.ID));

                SetupInitialState();
            }
            catch (Exception)
            {
            }
        }

        public void ReloadAndShow()
        {
            var oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Shown before DoEvents so the page paints before the blocking load.
            Show();
            Application.DoEvents();
            LoadData();
            Cursor.Current = oldCursor;
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                var si = (CBStringItem)cbCategories.SelectedItem;

                // Nothing is sent while the ID -1 category is selected, or with neither a
                // description nor a file.
                if (si.ID == _select_tag || (tbDescription.Text == "" && filesToSubmit.Count == 0))
                    return;

                // Sends the full file paths; if this throws, the error is shown and the form keeps
                // its input so the user can retry.
                Launcher.UMC.SubmitIssue(CurrentAircraft.ID, si.ID, tbDescription.Text, filesToSubmit);

                string mes = global::IxreLio.Properties.Resources.ThanksForIssue;
                string caption = Resources.IxreLio;
                MessageBox.Show(mes, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // After a successful send the form returns to the prompt category with attachments
                // cleared.
                SetupInitialState();
            }
            catch (Exception ex)
            {
                Launcher.ShowErrorMessage(ex.Message);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (addIssueFilesDlg.ShowDialog() != DialogResult.OK)
                return;

            // Each picked file adds its full path to filesToSubmit and its quoted name to tbFiles,
            // so two files show as "a.log" "b.png".
            string separator = " ";
            foreach (string fileName in addIssueFilesDlg.FileNames)
            {
                filesToSubmit.Add(fileName);

                if (tbFiles.Text.Length > 0)
                    tbFiles.Text += separator;

                tbFiles.Text += '"' + Path.GetFileName(fileName) + '"';
                separator = " ";
            }
            EnableUserControls();
        }

        /// <summary>
        /// Sums only the files picked in this dialog; when the running total passes _max_size the
        /// dialog stays open with an error. Example: three 409600 byte files reach 1228800 on the
        /// third, which cancels. A file whose size can't be read adds nothing.
        /// </summary>
        private void CheckTotalFileSize(object sender, CancelEventArgs e)
        {
            long sumSize = 0;
            foreach (string fileName in addIssueFilesDlg.FileNames)
            {
                try
                {
                    FileInfo fi = new FileInfo(fileName);
                    sumSize += fi.Length;

                    if (sumSize > _max_size)
                    {
                        e.Cancel = true;
                        MessageBox.Show(
                            Resources.TooBigData,
                            "Error",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            MessageBoxIcon.Error
                        );
                        break;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void tbDescription_Enter(object sender, EventArgs e)
        {
            // Clears the placeholder on focus; the resulting TextChanged recomputes Submit's
            // state.
            if (tbDescription.Text == global::IxreLio.Properties.Resources.Description)
                tbDescription.Text = "";
        }

        private void tbDescription_TextChanged(object sender, EventArgs e)
        {
            EnableUserControls();
        }

        public override void SetAircraft(Aircraft a)
        {
            this.CurrentAircraft = a;
            // CurrentAircraft is set before the resize calls because topPanel_Resize does nothing
            // while it is null.
            topPanel.BackgroundImage = GetBackgroundImage(true);

            topPanel_Resize(this, null);
            panBottom_Resize(this, null);

            // With both simulators installed, MSFS 2020 is chosen and both buttons stay enabled;
            // with only one, that one is pressed and the other disabled; with neither, no button
            // is pressed.
            if (Launcher.Settings.SysInfo.Get(SimType.MSFS2020).Installed &&
                Launcher.Settings.SysInfo.Get(SimType.MSFS2024).Installed)
            {
                btn2020.Press();
            }
            else
            {
                if (Launcher.Settings.SysInfo.Get(SimType.MSFS2020).Installed)
                {
                    btn2020.Press();
                    btn2024.Enabled = false;
                }
                if (Launcher.Settings.SysInfo.Get(SimType.MSFS2024).Installed)
                {
                    btn2024.Press();
                    btn2020.Enabled = false;
                }
            }

            // A hidden page is shown and its categories loaded before the form is reset.
            if (!Visible)
                ReloadAndShow();

            SetupInitialState();
        }

        private void topPanel_Resize(object sender, EventArgs e)
        {
            if (CurrentAircraft == null)
                return;

            this.SuspendDrawing();
            lName.Text = CurrentAircraft.PublicName;
            Point loc = lName.Location;
            loc.X = 0;
            // Centres lName vertically in topPanel and spans its full width; with a 156 pixel
            // panel and a 55 pixel label, Y is 50.
            loc.Y = (topPanel.Height - lName.Height) / 2;
            lName.Width = topPanel.Width;
            lName.Location = loc;

            loc = lSelect.Location;
            loc.X = (topPanel.Width - lSelect.Width) / 2;
            // Places lSelect midway in the space above lName.
            loc.Y = (lName.Location.Y - lSelect.Height) / 2;
            lSelect.Location = loc;
            this.ResumeDrawing();
        }

        private void panBottom_Resize(object sender, EventArgs e)
        {
            this.SuspendDrawing();
            Point loc = lSelectSim.Location;
            loc.X = (panBottom.Width - lSelectSim.Width) / 2;
            lSelectSim.Location = loc;

            // Two buttons plus a gap equal to one button height; 204 + 43 + 204 = 451, so on a
            // 1040 pixel panel btn2020 sits at X 294 and btn2024 at X 541.
            int w = btn2020.Width + btn2020.Height + btn2024.Width;
            loc = btn2020.Location;
            loc.X = (panBottom.Width - w) / 2;
            btn2020.Location = loc;
            loc.X = btn2020.Location.X + btn2020.Width + btn2020.Height;
            btn2024.Location = loc;

            cbCategories.Width = (int)(_controls_width_rate * panBottom.Width);
            loc = cbCategories.Location;
            loc.X = (panBottom.Width - cbCategories.Width) / 2;
            cbCategories.Location = loc;

            clvKnownIssues.Width = cbCategories.Width;
            loc = clvKnownIssues.Location;
            loc.X = cbCategories.Location.X;
            clvKnownIssues.Location = loc;

            tbDescription.Width = cbCategories.Width;
            loc = tbDescription.Location;
            loc.X = clvKnownIssues.Location.X;
            tbDescription.Location = loc;

            // The file box is twice the label's height, and the label is centred on it vertically.
            tbFiles.Height = 2 * lFiles.Height;
            loc = lFiles.Location;
            loc.X = tbDescription.Location.X;
            loc.Y = tbFiles.Location.Y + (tbFiles.Height - lFiles.Height) / 2;
            lFiles.Location = loc;

            btnAdd.Height = tbFiles.Height;
            btnAdd.Width = btnAdd.Height;
            btnDeleteAll.Height = btnAdd.Height;
            btnDeleteAll.Width = btnDeleteAll.Height;
            // Spacing between the file row's parts, one third of the square button size.
            int offset = btnAdd.Height / 3;

            loc = btnAdd.Location;
            loc.Y = tbFiles.Location.Y;
            // Right-aligns both buttons with the combo. Example: combo at X 208 and 624 wide,
            // buttons 42 square, offset 14 gives btnAdd at X 734 and btnDeleteAll at 790, ending
            // at 832.
            loc.X = cbCategories.Location.X + cbCategories.Width
                  - (btnAdd.Width + offset + btnDeleteAll.Width);
            btnAdd.Location = loc;
            btnAdd.UpdateState();

            loc.X = btnAdd.Location.X + btnAdd.Width + offset;
            btnDeleteAll.Location = loc;
            btnDeleteAll.UpdateState();

            loc = tbFiles.Location;
            loc.X = lFiles.Location.X + offset + lFiles.Width;
            tbFiles.Location = loc;
            // The file box fills the space between its label and btnAdd, keeping an offset gap on
            // both sides.
            tbFiles.Width = btnAdd.Location.X - offset - tbFiles.Location.X;

            loc = lSizeWarning.Location;
            loc.Y = tbFiles.Location.Y + tbFiles.Height + lSizeWarning.Height / 2;
            loc.X = (panBottom.Width - lSizeWarning.Width) / 2;
            lSizeWarning.Location = loc;

            loc = btnSubmit.Location;
            loc.X = (panBottom.Width - btnSubmit.Width) / 2;
            loc.Y = lSizeWarning.Location.Y + lSizeWarning.Height;
            // Centres Submit vertically in the space left below the size warning.
            loc.Y += (panBottom.Height - loc.Y - btnSubmit.Height) / 2;
            btnSubmit.Location = loc;

            cbCategories.Arrange();

            this.ResumeDrawing();
        }

        /// <summary>
        /// Changing the simulator discards attachments and reloads the known issues, so Submit
        /// needs a fresh scroll-through.
        /// </summary>
        private void btn2020_OnPressed()
        {
            CleanAndReload(true);
        }

        private void btn2024_OnPressed()
        {
            CleanAndReload(true);
        }

        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            // Removes all attachments at once; the description is kept.
            filesToSubmit.Clear();
            tbFiles.Text = "";
            EnableUserControls();
        }
    }
}
