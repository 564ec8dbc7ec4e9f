/*
 * Drives the left navigation column. For each page, a tree of families and aircraft is rebuilt,
 * placed below the pressed button, and the buttons below it are shifted down. LoadAircraftsTree
 * fills the tree and hands over to MoveAircraftsTree, which builds the ordered control list that
 * ArrangeLeftControls stacks using m_buttonsGap. Tree clicks go to m_currentPage. On the store
 * page, a family click may instead skip to the next family. ArrangeControls lays out the bottom
 * panel, version label, viewport and logos on each resize, and a worker loop checks or pings the
 * server every ten minutes until Quit is signalled.
 */
using IxreLio.Pages;
using Commands;
using IxreLio.Controls;
using System;
using System.Collections.Generic;
using IxreLio.DORMELIASettings;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Drawing;
using IxreLio.DORMELIAUpdateChain;
using System.Linq;
namespace IxreLio
{
    public partial class IxreLio
    {
        /// <summary>
        /// Set by BtnStore_OnPressed and cleared after the next family click, so a family with an
        /// existing aircraft license can be skipped only while this flag is still set.
        /// </summary>
        bool m_maySkipFamily;
        /// <summary>
        /// Enables or disables every navigation button and the tree together, following
        /// CanBuyLicense; LicenseUpdated and the license timer call this after they change that
        /// flag.
        /// </summary>
        private void SetBuyMode()
        {
            btnAccount.Enabled = CanBuyLicense;
            btnStore.Enabled = CanBuyLicense;
            btnLibrary.Enabled = CanBuyLicense;
            btnSupport.Enabled = CanBuyLicense;
            aircraftsTree.Enabled = CanBuyLicense;
        }

        /// <summary>
        /// Page that receives aircraft clicks; it stays null until a navigation button is pressed.
        /// </summary>
        LauncherPage m_currentPage = null;
        int m_buttonsGap;

        private void ServerCheckThread()
        {
            while(true)
            {
                try
                {
                    // WaitOne returns true only when Quit is signalled, which ends the thread; a
                    // timeout of _CHECK_SERVER_TIME (600000 ms, ten minutes) falls through to one
                    // server round.
                    if (Settings.NotificationEvents[(int)Settings.Notification.Quit].WaitOne(_CHECK_SERVER_TIME))
                        break;
                    // When HasDisabled reports true, a full Check runs again with the user and MAC
                    // address, otherwise only a ping. Any exception is swallowed so the loop keeps
                    // going.
                    if (Settings.Server.HasDisabled())
                        Settings.Server.Check(Settings.User, Settings.SysInfo.MACAddress, UMC.JunkGenerator);
                    else
                        Settings.Server.Ping();
                }
                catch (Exception) { }
            }
        }

        void LoadAircraftsTree(Button under, bool visible, bool moveAircraftsToFamily)
        {
            // The tree takes the width of the button it sits under and is cleared before each
            // rebuild, so pressing a page again does not add items twice.
            aircraftsTree.Width = under.Width;
            aircraftsTree.Clear();
            // With moveAircraftsToFamily, active aircraft are nested under their family and
            // families take no clicks. Otherwise families are clickable, and active aircraft for
            // sale follow them as a flat list sorted by PublicNameNoDORMELIA.
            if (visible)
            {
                foreach (AircraftFamily aircraftFamily in Families)
                {
                    // Every family gets an item in both modes, in the order of Families.
                    DORMELIAFamilyTreeItem famItem = new DORMELIAFamilyTreeItem(aircraftFamily, aircraftsTree, true);
                    famItem.TextFont = DORMELIAFonts.Reg12;
                    famItem.UpdateState();
                    if (moveAircraftsToFamily)
                    {
                        foreach (Aircraft aircraft in Aircrafts)
                        {
                            // Inactive aircraft are left out even when their family matches.
                            if (aircraft.FamilyID == aircraftFamily.ID && aircraft.Active)
                            {
                                DORMELIAAircraftTreeItem acItem = new DORMELIAAircraftTreeItem(aircraft);
                                acItem.TextFont = DORMELIAFonts.Reg12;
                                acItem.OnClicked += OnAircraftClicked;
                                acItem.UpdateState();
                                famItem.Add(acItem);
                            }
                        }
                    }
                    else
                        famItem.OnClicked += OnFamilyClicked;
                    aircraftsTree.Add(famItem);
                }

                if (!moveAircraftsToFamily)
                {
                    foreach (Aircraft aircraft in from o in Aircrafts orderby o.PublicNameNoDORMELIA select o)
                    {
                        if (aircraft.AvailableToSale && aircraft.Active)
                        {
                            DORMELIAAircraftTreeItem acItem = new DORMELIAAircraftTreeItem(aircraft);
                            acItem.TextFont = DORMELIAFonts.Reg12;
                            acItem.OnClicked += OnAircraftClicked;
                            acItem.UpdateState();
                            aircraftsTree.Add(acItem);
                        }
                    }
                }
            }
            // Runs even when visible is false, so the account page hides the tree and the buttons
            // close up over the gap it leaves.
            MoveAircraftsTree(under, visible);
        }

        /// <summary>
        /// Each control is stacked under the previous one. controls[0] keeps its place and sets the
        /// X and width for all the others.
        /// </summary>
        void ArrangeLeftControls(List<Control> controls)
        {
            Point trPos = new Point(-1, -1);
            for (int i = 1; i < controls.Count; i++)
            {
                // When the previous control is the tree, its pending trPos is used, because the
                // tree's Location has not been moved yet.
                Point p = controls[i - 1] == aircraftsTree ? trPos : controls[i - 1].Location;
                p.X = controls[0].Location.X;
                // Example: btnStore at Y 90 with height 60 and a gap of 10 puts the next control
                // at Y 160.
                p.Y += controls[i - 1].Height + m_buttonsGap;

                controls[i].Width = controls[0].Width;
                if (controls[i] == aircraftsTree)
                {
                    // The tree is indented by ItemsGap and narrowed by the same amount, so its
                    // right edge lines up with the buttons.
                    p.X += aircraftsTree.ItemsGap;
                    aircraftsTree.Width -= aircraftsTree.ItemsGap;
                    trPos.X = p.X;
                    trPos.Y = p.Y;
                }
                else
                    controls[i].Location = p;
            }
            // trPos stays at (-1, -1) when the tree is not in the list, so a hidden tree keeps its
            // position. Otherwise this single assignment raises LocationChanged, whose handler
            // selects the first item.
            if (trPos.X > 0 && trPos.Y > 0)
                aircraftsTree.Location = trPos;
        }

        private void MoveAircraftsTree(Button under, Boolean visible)
        {
            aircraftsTree.Visible = visible;
            // btnAccount is never in this list; ArrangeControls pins it to the bottom of panMain
            // instead.
            List<Control> controls = new List<Control> { btnStore, btnLibrary, btnSupport };
            if (visible)
            {
                for (int i = 0; i < controls.Count; i++)
                {
                    // The tree goes right after the pressed button. An under that is not in the
                    // list leaves the tree out of the layout.
                    if (controls[i] == under)
                    {
                        if (controls.Count == i + 1)
                            controls.Add(aircraftsTree);
                        else
                            controls.Insert(i + 1, aircraftsTree);
                        break;
                    }
                }
                aircraftsTree.SelectFirstItem(false);
            }
            else
            {
                // A hidden tree is moved fully above the panel's top edge (Y = -Height).
                Point p = aircraftsTree.Location;
                p.Y = -aircraftsTree.Height;
                aircraftsTree.Location = p;
            }
            ArrangeLeftControls(controls);
        }

        private void aircraftsTree_LocationChanged(object sender, EventArgs e)
        {
            // Fires whenever ArrangeLeftControls actually moves the tree, so each new placement
            // selects the first item again.
            if (aircraftsTree.HasItems())
                aircraftsTree.SelectFirstItem(true);
        }

        private void OnAircraftClicked(DORMELIAAircraftTreeItem item)
        {
            // Clicks before any page has been chosen are ignored.
            if (m_currentPage != null)
                m_currentPage.SetAircraft(item.Aircraft);
        }

        private void OnFamilyClicked(DORMELIAFamilyTreeItem item)
        {
            // Family clicks act only on the store page. There, a family is shown unless a skip is
            // allowed and CanBuyFamilyLicense finds an aircraft license in it, in which case the
            // next item is selected instead.
            if (m_currentPage == storePage)
            {
                if (CanBuyFamilyLicense(item.ID()) || !m_maySkipFamily)
                    storePage.SetFamily(item.Family);
                else
                    aircraftsTree.SelectNextItem(item.ID(), true);
            }
            m_maySkipFamily = false;
        }

        private void LoadLogo(PictureBox pb, Bitmap logo, int heightGap)
        {
            // The box height is the panel height minus heightGap at top and bottom, and the width
            // keeps the logo's aspect ratio. Example: a panel of 53 with a gap of 2 gives 49, and
            // a 200×100 logo becomes 200·49/100 = 98 wide.
            pb.Height = panBottom.Height - 2 * heightGap;
            pb.Width = logo.Width * pb.Height / logo.Height;
            logo.MakeTransparent();
            pb.Image = logo;
            pb.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        void ArrangeControls()
        {
            // The bottom panel's height follows the version label's height scaled by PanelRatio;
            // it is set first because LoadLogo sizes the logos from it.
            panBottom.Height = (int)(DORMELIASettings.AppearanceSettings.PanelRatio * lLauncherVersion.Height);
            
            Point p = btnAccount.Location;
            // btnAccount sits flush with the bottom of panMain.
            p.Y = panMain.Height - btnAccount.Height;
            btnAccount.Location = p;

            lLauncherVersion.Text = Properties.Resources.LauncherVersion + Settings.LauncherVersion;
            if (Settings.WorkModel == WorkModel.Internal)
                lLauncherVersion.Text += " INT. VER.";
            // The text is set before centring because the auto-sized label's width follows it. The
            // label is centred under btnAccount's column and vertically within panBottom.
            p.X = btnAccount.Location.X + (btnAccount.Width - lLauncherVersion.Width) / 2;
            p.Y = (panBottom.Height - lLauncherVersion.Height) / 2;
            lLauncherVersion.Location = p;

            p = viewPort.Location;
            p.Y = 0;
            // The viewport starts after the button column, with a right margin equal to its left
            // margin: 2·12 + 168 = 192 for the designer layout.
            p.X = 2*btnAccount.Location.X + btnAccount.Width;
            viewPort.Location = p;
            viewPort.Height = panMain.Height;
            viewPort.Width = panMain.Width - p.X;
            viewPort.Dock = DockStyle.None;

            // logos
            int vgap = 2;
            LoadLogo(pbNavigraphLogo, Properties.Resources.Navigraph, vgap);
            LoadLogo(pbSimmarketLogo, Properties.Resources.simMarket, vgap);
            LoadLogo(pbStripeLogo, Properties.Resources.Stripe, vgap);
            LoadLogo(pbPaypalLogo, Properties.Resources.PayPalLogo, vgap);

            p.Y = vgap;
            // The viewport width, minus a 2-pixel margin on each side and the four logo widths, is
            // split into three equal gaps between the logos; integer division may leave a few
            // pixels at the right.
            int hgap = (viewPort.Width - 2 * vgap - pbNavigraphLogo.Width - pbSimmarketLogo.Width - pbStripeLogo.Width - pbPaypalLogo.Width) / 3;
            p.X = viewPort.Location.X + vgap;
            pbNavigraphLogo.Location = p;
            p.X += hgap + pbNavigraphLogo.Width;
            pbSimmarketLogo.Location = p;
            p.X += hgap + pbSimmarketLogo.Width;
            pbStripeLogo.Location = p;
            p.X += hgap + pbStripeLogo.Width;
            pbPaypalLogo.Location = p;
        }

        /// <summary>
        /// Raised by the title bar's minimize button.
        /// </summary>
        private void PanTitle_OnMinimize()
        {
            WindowState = FormWindowState.Minimized;
        }
    }
}
