/*
 * ProductsPage lets the user pick a simulator aircraft and one of its liveries, view the livery's
 * picture, and install, update or uninstall it. ReloadAndShow builds the Liveries cache from
 * Launcher.UMC and fills the product combo. Picking a product refills the livery combo from that
 * cache. Picking a livery shows its avatar and recomputes the buttons in EnableButtons. Install
 * and Update both download into the folder that GetInstallationFolder builds, Uninstall deletes
 * that folder, and each action then runs EnableButtons again. Both combos open with a placeholder
 * item whose ID is -1, which the handlers treat as nothing selected.
 */
using Commands;
using IxreLio.Controls;
using IxreLio.Pages;
using IxreLio.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxreLio
{
    public partial class ProductsPage : LauncherPage 
    {
        /// <summary>
        /// Product combo item that adds the simulator type to the name and ID, so an aircraft is
        /// matched by both ID and type.
        /// </summary>
        private class CBSimStringItem : CBStringItem
        {
            public SimType Type { get; private set; }
            public CBSimStringItem(SimType type, string name, int id = -1) : base(name, id)
            {
                Type = type;
            }
        }
        private class CBLiveryItem : NamedItem<int>
        {
            public Livery Livery { get; private set; }
            public SimType Type { get; private set; }

            /// <summary>
            /// Placeholder item with ID -1 and a null Livery; handlers return on ID -1 before
            /// touching Livery.
            /// </summary>
            public CBLiveryItem(string name, SimType type) : base(-1, name)
            {
                Livery = null;
                Type = type;
            }
            /// <summary>
            /// Takes its ID and name from the livery itself.
            /// </summary>
            public CBLiveryItem(Livery l, SimType type) : base(l.ID, l.Name)
            {
                Livery = l;
                Type = type;
            }
        }

        // CTOR ///////////////////////////////////////////////////////////////

        public ProductsPage()
        {
            InitializeComponent();
            // Starts empty; ReloadAndShow fills it and CbProduct_SelectedIndexChanged reads it.
            Liveries = new List<AircraftLiveries>();
            // Setup of Combos
            cbProduct.Arrange();
            cbLivery.Arrange();
            btnInstall.Create();
            btnUpdate.Create();
            btnUninstall.Create();

            cbProduct.SelectedIndexChanged += CbProduct_SelectedIndexChanged;
            cbLivery.SelectedIndexChanged += CbLivery_SelectedIndexChanged;
            btnDocs.Click += BtnDocs_Click;
        }

        // The Aircraft and a list of liveries
        private class AircraftLiveries
        {
            public List<Livery> Liveries { get; set; }
            public Aircraft Aircraft { get; set; }

            public AircraftLiveries (Aircraft ac)
            {
                Aircraft = ac;
                Liveries = new List<Livery>();
            }
        }
        /// <summary>
        /// One entry per aircraft that is licensed and installed; aircraft missing here get only
        /// the placeholder in the livery combo.
        /// </summary>
        private List<AircraftLiveries> Liveries { get; set; }

        private void BtnDocs_Click(object sender, EventArgs e)
        {
            CBSimStringItem si = (CBSimStringItem)cbProduct.SelectedItem;
            // Returns without opening anything when no aircraft matches the selected ID and type.
            Aircraft ac = Launcher.FindAircraft((byte)si.ID, si.Type);
            if (ac == null)
                return;
            // The docs folder is Settings.Docs under the aircraft's installation folder, opened in
            // Explorer.
            string folder = Launcher.GetInstallationFolder(ac) + "\\" + Launcher.Settings.Docs;
            System.Diagnostics.Process.Start("explorer.exe", folder);
        }

        private void EnableButtons()
        {
            // All three start disabled, so an early return on the placeholder leaves them off.
            btnInstall.Enabled = btnUpdate.Enabled = btnUninstall.Enabled = false;
            CBLiveryItem l = (CBLiveryItem)cbLivery.SelectedItem;
            CBSimStringItem si = (CBSimStringItem)cbProduct.SelectedItem;
            // Docs follows the product selection only, independent of the livery.
            btnDocs.Enabled = (si.ID != -1);
            if( l.ID == -1)
                return;

            // Reading the installed version decides the state: if it succeeds, Uninstall is
            // enabled and Update only when UMC reports a change against that version; if it
            // throws, only Install is enabled.
            try
            {
                string currentInstalledVersion = GetInstalledLiveryVersion(l.Livery, l.Type);
                btnUpdate.Enabled = Launcher.UMC.IsThereUpdate(l.Livery, si.Type, currentInstalledVersion);
                btnUninstall.Enabled = true;
            }
            catch (Exception)
            {
                btnInstall.Enabled = true;
            }
        }

        private void CbLivery_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs first so the buttons are reset even when the placeholder is chosen.
            EnableButtons();
            CBLiveryItem l = (CBLiveryItem)cbLivery.SelectedItem;
            if (l.ID == -1)
            {
                pbLivery.Visible = false;
                return;
            }
            SetPictureBoxImage(pbLivery, l.Livery.Avatar);
            pbLivery.Visible = true;
        }

        private void LoadLiveriesCombo(AircraftLiveries al, SimType type)
        {
            // Only liveries that report support for the selected simulator type are listed.
            foreach (Livery livery in al.Liveries)
                if (livery.Support(type))
                    cbLivery.AddItem(new CBLiveryItem(livery, type));
        }

        private void CbProduct_SelectedIndexChanged(object sender, EventArgs e)
        {
            CBSimStringItem si = (CBSimStringItem)cbProduct.SelectedItem;
            cbLivery.Clear();
            // The placeholder goes in at index 0 and is selected before any real livery is added.
            cbLivery.AddItem(new CBLiveryItem(Resources.SelectLivery, si.Type));
            cbLivery.SelectItem(0);
            foreach (AircraftLiveries al in Liveries)
            {
                // Stops at the first cache entry matching both ID and type.
                if ((al.Aircraft.ID == si.ID) && (al.Aircraft.Type == si.Type))
                {
                    LoadLiveriesCombo(al, si.Type);
                    return;
                }
            }
        }

        public void ReloadAndShow()
        {
            var oldCursor = Cursor.Current;
            // The page is disabled under a wait cursor, and DoEvents lets it paint before the UMC
            // queries; the finally block restores both.
            Cursor.Current = Cursors.WaitCursor;
            Enabled = false;
            Show();
            Application.DoEvents();
            try
            {
                // Clearing up
                cbProduct.Clear();
                cbLivery.Clear();
                Liveries.Clear();
                foreach (Aircraft ac in Launcher.SimAircrafts)
                {
                    // Liveries are gathered only for licensed, installed aircraft, each fetched
                    // one by one from its description.
                    if (ac.License.Type != LicenseType.None)
                        if (Launcher.IsAircraftInstalled(ac))
                        {
                            AircraftLiveries aircraftLiveries = new AircraftLiveries(ac);
                            var descriptions = new List<LiveryDescription>();
                            Launcher.UMC.GetLiveriesList(ac.ID, ac.Type, descriptions);
                            foreach (LiveryDescription ld in descriptions)
                                aircraftLiveries.Liveries.Add(Launcher.UMC.GetLivery(ac.ID, ld.ID, ac.Type));
                            Liveries.Add(aircraftLiveries);
                        }
                }
                // select the item at index 0
                cbProduct.AddItem(new CBSimStringItem(SimType.None, Resources.SelectProduct, -1));
                // After the placeholder, every aircraft in SimAircrafts is listed as "Name
                // TypeName", whether licensed or not.
                cbProduct.SelectItem(0);
                foreach (Aircraft ac in Launcher.SimAircrafts)
                    cbProduct.AddItem(new CBSimStringItem(ac.Type, ac.Name + " " + ac.TypeName, ac.ID));
            }
            catch (Exception e)
            {
                // An exception stops filling the lists part way and is shown as a message.
                Launcher?.ShowErrorMessage(e.Message);
            }
            finally
            {
                Cursor.Current = oldCursor;
                Enabled = true;
                Application.DoEvents();
            }
        }

        private string GetInstalledLiveryVersion(Livery li, SimType type)
        {
            // The version is read from the livery's computed installation folder.
            return Launcher.GetPackageVersion(GetInstallationFolder(li, type));
        }

        private string GetInstallationFolder(Livery li, SimType type)
        {
            // Returns "" for a null livery or an unknown aircraft. Otherwise the path is community
            // folder + "\" + GetBoeingAircraftName(ac) + "-" + livery name with spaces as hyphens,
            // e.g. "Blue Sky" gives "...-Blue-Sky".
            if (li == null) return "";
            Aircraft ac = Launcher.FindAircraft(li.AircraftID, type);
            if (ac == null)
                return "";
            MSFS info = Launcher.Settings.SysInfo.Get(ac.Type);
            return info.Community + "\\" + Launcher.GetBoeingAircraftName(ac) + "-" + li.Name.Replace(' ', '-');
        }

        private void InstallLivery()
        {
            try
            {
                CBLiveryItem item = (CBLiveryItem)cbLivery.SelectedItem;
                if (item == null)
                    return;
                _ = (CBSimStringItem)cbProduct.SelectedItem;
                string installationFolder = GetInstallationFolder(item.Livery, item.Type);
                // Starts the download into that folder for the selected livery and simulator type.
                new LiveryDownloadProgress(Launcher, installationFolder, new DORMELIAUpdateChain.LiveryCacheItem(item.Livery), item.Type).Start();
            }
            catch (Exception e)
            {
                Launcher.ShowErrorMessage(Resources.InstallLiveryError + "\n" + e.Message);
            }
            // Runs after success or failure so the buttons match what is now on disk.
            EnableButtons();
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            InstallLivery();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Update reuses the install path and downloads again into the same folder.
            InstallLivery();
        }

        private void btnUninstall_Click(object sender, EventArgs e)
        {
            try
            {
                CBLiveryItem item = (CBLiveryItem)cbLivery.SelectedItem;
                if (item == null)
                    return;
                // Recursive delete removes the whole livery folder. A failure is shown, and the
                // buttons are then recomputed from what remains on disk.
                System.IO.Directory.Delete(GetInstallationFolder(item.Livery, item.Type), true);
            }
            catch (Exception ex)
            {
                Launcher.ShowErrorMessage(ex.Message);
            }
            EnableButtons();
        }
    }
}
