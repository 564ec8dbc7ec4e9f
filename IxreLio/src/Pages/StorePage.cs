/*
 * Shows a store page where the user buys a license for either one aircraft or a whole aircraft
 * family, picking a duration and a payment method before a purchase dialog opens. SetAircraft and
 * SetFamily are the two entry points, and each clears the other's target, so at most one of
 * CurrentAircraft and Family is set. Changing the duration looks up the price in
 * Launcher.ObjectLicenses for the current target. The resize handlers place the controls, and
 * ArrangeLicensePanel runs after the lists move because it reads their positions.
 * UpdateLicenseStatus reruns whichever Set method applies.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Commands;
using IxreLio.Controls;
using IxreLio.Properties;

namespace IxreLio.Pages;

public class StorePage : LauncherPage {
    /// <summary>
    /// Each value serves as an array index and as the list item ID, and END is the count that sizes
    /// the array in GetPaymentTypesArray. A value added before END but not assigned there leaves a
    /// null slot in that array.
    /// </summary>
    public enum PaymentType : byte {
        CryptoCurrency,
        BankCard,
        PayPal,
        END,
    }

    private IContainer components = null;
    private Panel topPanel, bottomPanel;
    private Label lName, lSelect, lACList;
    private DORMELIAHorizontalList lstDurations, lstPaymentMethod;
    private FlatPriceButton btnBuy;
    private Label lDisableVPN;
    private Panel panLicenseStatus;
    private LicenseData licData;
    private Label lActive;
    /// <summary>
    /// Set only by SetFamily and cleared by SetAircraft; when non-null it wins over CurrentAircraft
    /// for the price lookup and the purchase ID.
    /// </summary>
    private AircraftFamily Family { get; set; }
    private Panel panLeft;
    private Panel panRight;
    private Panel panTop;
    private Panel panBottom;
    private Label lBuyError;

    public StorePage() {
        InitializeComponent();
        lDisableVPN.Font = DORMELIAFonts.Reg12;
        lActive.Font = DORMELIAFonts.Bold12;
        licData.DataFont = DORMELIAFonts.Bold12;
        licData.TextFont = DORMELIAFonts.Reg12;
        lName.Font = DORMELIAFonts.Bold32;
        lSelect.Font = DORMELIAFonts.Reg14;
        lSelect.Visible = false;
        lACList.Font = DORMELIAFonts.Bold12;
        btnBuy.Font = DORMELIAFonts.Reg15;
        btnBuy.PriceFont = DORMELIAFonts.Bold15;
        lstDurations.OnItemChanged += LstDurations_OnItemChanged;
    }

    /// <summary>
    /// itemID is a LicenseType value stored as the list item ID. Family.ID is checked second, so it
    /// overrides the aircraft ID. If no entry matches the object and type, price stays 0 and the
    /// button shows 0.
    /// </summary>
    private void LstDurations_OnItemChanged(int itemID) {
        uint price = 0;
        LicenseType type = (LicenseType)(byte)itemID;
        int objectID = ObjectLicenses._invalid_object_id;

        if(CurrentAircraft != null)
            objectID = CurrentAircraft.ID;

        if(Family != null)
            objectID = Family.ID;

        // An entry with the right ObjectID but without this type does not end the search; a later
        // entry with the same ID can still supply the price.
        foreach(ObjectLicenses licenses in Launcher.ObjectLicenses) {
            if(licenses.ObjectID != objectID)
                continue;
            bool found = false;
            foreach(ObjectLicenses.License license in licenses.Licenses)
                if(license.Type == type) {
                    price = (uint)license.Price;
                    found = true;
                    break;
                }

            if(found)
                break;
        }

        btnBuy.SetPrice((int)price);
    }

    /// <summary>
    /// The top panel height follows the base TopHeight on every page resize, which in turn fires
    /// TopPanel_Resize.
    /// </summary>
    private void StorePage_Resize(object sender, EventArgs e) {
        topPanel.Height = TopHeight;
    }

    /// <summary>
    /// Centers lName vertically across the full width, puts lSelect midway in the gap above it and
    /// lACList just below it, and centers lBuyError in the space between lName and the panel
    /// bottom. Example: height 246, lName 55 gives Y 95; lBuyError 45 gives 150 + (246-150-45)/2 =
    /// 175.
    /// </summary>
    void ArrangeNames() {
        Point location = lName.Location;
        location.X = 0;
        location.Y = (topPanel.Height - lName.Height) / 2;
        lName.Width = topPanel.Width;
        lName.Location = location;
        location.X = (topPanel.Width - lSelect.Width) / 2;
        location.Y = (lName.Location.Y - lSelect.Height) / 2;
        lSelect.Location = location;
        location.X = (topPanel.Width - lACList.Width) / 2;
        location.Y = lName.Location.Y + lName.Height + lACList.Height / 2;
        lACList.Location = location;
        lBuyError.Width = topPanel.Width;
        location.X = 0;
        location.Y = lName.Location.Y + lName.Height + (topPanel.Height - lName.Location.Y - lName.Height - lBuyError.Height) / 2;
        lBuyError.Location = location;
    }

    string Description(PaymentType pt) {
        switch(pt) {
            case PaymentType.CryptoCurrency: return Properties.Resources.CryptoCurrency;
            case PaymentType.BankCard: return Properties.Resources.BankCard;
            case PaymentType.PayPal: return Properties.Resources.PayPal;
        }

        // Reached for END or any value outside the three named cases.
        return "";
    }

    NamedItem<int>[] GetPaymentTypesArray() {
        NamedItem<int>[] arr = new NamedItem<int>[(int)PaymentType.END];
        arr[(int)PaymentType.CryptoCurrency] = new NamedItem<int>((int)PaymentType.CryptoCurrency, Description(PaymentType.CryptoCurrency));
        arr[(int)PaymentType.BankCard] = new NamedItem<int>((int)PaymentType.BankCard, Description(PaymentType.BankCard));
        arr[(int)PaymentType.PayPal] = new NamedItem<int>((int)PaymentType.PayPal, Description(PaymentType.PayPal));
        return arr;
    }

    /// <summary>
    /// Families get Month, Year and Infinite in that order; a single aircraft gets only Infinite.
    /// The selections 2 in SetFamily and 0 in SetAircraft both point at Infinite.
    /// </summary>
    NamedItem<int>[] GetLicensesArray(bool family) {
        NamedItem<int>[] arr = new NamedItem<int>[family ? 3 : 1];

        if(family) {
            arr[0] = new NamedItem<int>((int)(LicenseType.Month), Launcher.Description(LicenseType.Month));
            arr[1] = new NamedItem<int>((int)(LicenseType.Year), Launcher.Description(LicenseType.Year));
            arr[2] = new NamedItem<int>((int)(LicenseType.Infinite), Launcher.Description(LicenseType.Infinite));
        } else
            arr[0] = new NamedItem<int>((int)(LicenseType.Infinite), Launcher.Description(LicenseType.Infinite));

        return arr;
    }

    private void TopPanel_Resize(object sender, EventArgs e) {
        this.SuspendDrawing();
        ArrangeNames();
        this.ResumeDrawing();
    }

    /// <summary>
    /// Dereferences a and CurrentAircraft without null checks. The status panel appears only for a
    /// licensed aircraft. An unlicensed aircraft whose parent aircraft is also unlicensed cannot be
    /// bought, and lBuyError names the parent.
    /// </summary>
    public override void SetAircraft(Aircraft a) {
        this.SuspendDrawing();
        base.SetAircraft(a);
        Family = null;
        topPanel.BackgroundImage = GetBackgroundImage(false);
        lName.Text = a.PublicName;
        lACList.Visible = false;
        lstDurations.Set(GetLicensesArray(false), Resources.SelectPurchaseOptions, 0);
        lstPaymentMethod.Set(GetPaymentTypesArray(), Resources.SelectPayment, (int)PaymentType.BankCard);
        // The last argument marks the license as expired whenever the aircraft is not licensed.
        licData.Update(CurrentAircraft.License.ValidUntil, Launcher.Description(CurrentAircraft.License.Type), CurrentAircraft.License.Infinite, !CurrentAircraft.Licensed);
        panLicenseStatus.Visible = CurrentAircraft.Licensed;
        ArrangeLicensePanel();
        bool needToBuyParentFamily = false;

        // Only the first aircraft whose ID equals ParentAircraft is considered; if none matches,
        // the purchase is not blocked.
        if(!CurrentAircraft.Licensed)
            foreach(Aircraft parentAircraft in Launcher.Aircrafts) {
                if(CurrentAircraft.ParentAircraft != parentAircraft.ID)
                    continue;

                needToBuyParentFamily = !parentAircraft.Licensed;

                if(!needToBuyParentFamily)
                    break;

                lBuyError.Text = Resources.NeedToBuy + parentAircraft.PublicName + Resources.First;
                break;
            }

        // Buying needs all three: no current license, no blocking parent, and
        // Launcher.CanBuyLicense.
        btnBuy.Enabled = !CurrentAircraft.Licensed && !needToBuyParentFamily && Launcher.CanBuyLicense;
        lBuyError.Visible = needToBuyParentFamily;
        this.ResumeDrawing();
    }

    /// <summary>
    /// Only the first license record for the family ID counts. licData is refreshed only when such
    /// a record exists, so with none it keeps its previous values while the panel is hidden.
    /// </summary>
    public void SetFamily(AircraftFamily af) {
        this.SuspendDrawing();
        Family = af;
        CurrentAircraft = null;
        topPanel.BackgroundImage = GetBackgroundImage(false);
        lBuyError.Visible = false;
        lName.Text = af.PurchaseName;
        lACList.Visible = true;

        lstDurations.Set(GetLicensesArray(true), Resources.SelectPurchaseOptions, 2);
        lstPaymentMethod.Set(GetPaymentTypesArray(), Resources.SelectPayment, (int)PaymentType.BankCard);

        bool haveLicense = false;
        bool parentLicense = Launcher.CanBuyFamilyLicense(Family.ID);

        foreach(Commands.License license in Launcher.Licenses)
            if(license.ObjectID == Family.ID) {
                haveLicense = !license.Expired;
                licData.Update(license.ValidUntil, Launcher.Description(license.Type), license.Infinite, license.Expired);
                break;
            }

        panLicenseStatus.Visible = haveLicense;
        ArrangeLicensePanel();
        // The single & gives the same result as && here, because both sides are plain bools.
        btnBuy.Enabled = !haveLicense & parentLicense && Launcher.CanBuyLicense;
        this.ResumeDrawing();

        // Shown after drawing resumes, and again on every call, including refreshes from
        // UpdateLicenseStatus.
        if(!parentLicense)
            MessageBox.Show(Resources.UnableToBuyFamily, Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// The panel spans vertically from the arrow center of the durations list to that of the
    /// payment list. The same padding is used on all four sides: half of the height left after 1.5
    /// times lActive's height and licData's height. Example: with lstDurations at X 287 and a panel
    /// width of 226, X = 61*4/5 = 48.
    /// </summary>
    private void ArrangeLicensePanel() {
        Point p = panLicenseStatus.Location;
        p.Y = lstDurations.Location.Y + lstDurations.ArrowVerticalCenter;
        panLicenseStatus.Height = lstPaymentMethod.Location.Y + lstPaymentMethod.ArrowVerticalCenter - p.Y;
        int paddingSize = (panLicenseStatus.Height - lActive.Height * 3 / 2 - licData.Height) / 2;
        panLeft.Width = paddingSize;
        panRight.Width = paddingSize;
        panTop.Height = paddingSize;
        panBottom.Height = paddingSize;
        int w = lActive.Width > licData.Width ? lActive.Width : licData.Width;
        panLicenseStatus.Width = w + panLeft.Width + panRight.Width;
        p.X = (lstDurations.Location.X - panLicenseStatus.Width) * 4 / 5;
        panLicenseStatus.Location = p;
        p.X = panLeft.Width + (w - lActive.Width) / 2;
        p.Y = panTop.Height;
        lActive.Location = p;
        p.X = panLeft.Width;
        // Aligns licData's bottom with the top of the bottom padding panel.
        p.Y = panBottom.Location.Y - licData.Height;
        licData.Width = w;
        licData.Location = p;
    }

    /// <summary>
    /// The lists take 2/5 of the width and sit in the upper half with equal gaps. Example: height
    /// 393 and list heights of 57 give a spacing of (196-114)/2 = 41. lDisableVPN sits one
    /// label-height above the bottom, and btnBuy is centered in the lower half above it.
    /// </summary>
    private void bottomPanel_Resize(object sender, EventArgs e) {
        this.SuspendDrawing();
        lstDurations.Width = bottomPanel.Width * 2 / 5;
        lstPaymentMethod.Width = lstDurations.Width;
        int spacing = (bottomPanel.Height / 2 - lstDurations.Height - lstPaymentMethod.Height) / 2;
        Point p = lstDurations.Location;
        p.X = (bottomPanel.Width - lstDurations.Width) / 2;
        p.Y = spacing;
        lstDurations.Location = p;
        p.Y += spacing + lstDurations.Height;
        lstPaymentMethod.Location = p;

        p = lDisableVPN.Location;
        p.X = (bottomPanel.Width - lDisableVPN.Width) / 2;
        p.Y = bottomPanel.Height - lDisableVPN.Height * 2;
        lDisableVPN.Location = p;

        p.X = (bottomPanel.Width - btnBuy.Width) / 2;
        p.Y = (bottomPanel.Height / 2 - lDisableVPN.Height * 2 - btnBuy.Height) / 2 + bottomPanel.Height / 2;
        btnBuy.Location = p;
        ArrangeLicensePanel();
        this.ResumeDrawing();
    }

    /// <summary>
    /// For an aircraft whose family has no licensed member, the user is warned with the family's
    /// purchase name and can cancel with No. Family overrides the aircraft for the description and
    /// ID, and id stays -1 only when neither is set. After the dialog closes, the button is
    /// disabled whatever the outcome, and the license check runs.
    /// </summary>
    private void btnBuy_Click(object sender, EventArgs e) {
        string desc = "";
        int id = -1;

        if(CurrentAircraft != null) {
            string BuyAFamily = "";

            foreach(AircraftFamily family in Launcher.Families)
                if(CurrentAircraft.FamilyID == family.ID) {
                    BuyAFamily = family.PurchaseName;
                    break;
                }

            foreach(Aircraft aircraft in Launcher.Aircrafts) {
                if(!aircraft.Licensed || aircraft.FamilyID != CurrentAircraft.FamilyID)
                    continue;

                BuyAFamily = "";
                break;
            }

            if(BuyAFamily != "" && MessageBox.Show(Resources.BuyWarning + BuyAFamily + "\n\n" + Resources.ContinueToBuy, Resources.IxreLio, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            desc = CurrentAircraft.PublicName;
            id = CurrentAircraft.ID;
        }

        if(Family != null) {
            desc = Family.PurchaseName;
            id = Family.ID;
        }

        if(id == -1)
            return;

        Launcher.Settings.Log("Buying " + desc + " for " + lstDurations.SelectedItem.Name + " by " + lstPaymentMethod.SelectedItem.Name);
        using BuyWindow wnd = new BuyWindow(id, Launcher.Settings.User, (LicenseType)(byte)lstDurations.SelectedItem.ID, (PaymentType)(byte)lstPaymentMethod.SelectedItem.ID);
        wnd.ShowDialog();
        btnBuy.Enabled = false;
        Launcher.CheckLicense();
    }

    /// <summary>
    /// enableBuy lasts only when neither target is set, because SetAircraft and SetFamily recompute
    /// btnBuy.Enabled.
    /// </summary>
    public void UpdateLicenseStatus(bool enableBuy) {
        btnBuy.Enabled = enableBuy;

        if(CurrentAircraft != null)
            SetAircraft(CurrentAircraft);

        if(Family != null)
            SetFamily(Family);
    }

    /// <summary>
    /// Releases the designer container before the base class disposes the controls.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if(disposing && (components != null))
            components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree. The sizes and positions here are only starting values that the
    /// resize handlers replace, and the constructor overrides most of the fonts.
    /// </summary>
    private void InitializeComponent() {
        this.topPanel = new System.Windows.Forms.Panel();
        this.lBuyError = new System.Windows.Forms.Label();
        this.lACList = new System.Windows.Forms.Label();
        this.lSelect = new System.Windows.Forms.Label();
        this.lName = new System.Windows.Forms.Label();
        this.bottomPanel = new System.Windows.Forms.Panel();
        this.panLicenseStatus = new System.Windows.Forms.Panel();
        this.panTop = new System.Windows.Forms.Panel();
        this.panBottom = new System.Windows.Forms.Panel();
        this.panLeft = new System.Windows.Forms.Panel();
        this.panRight = new System.Windows.Forms.Panel();
        this.licData = new global::IxreLio.Controls.LicenseData();
        this.lActive = new System.Windows.Forms.Label();
        this.lDisableVPN = new System.Windows.Forms.Label();
        this.btnBuy = new global::IxreLio.Controls.FlatPriceButton();
        this.lstPaymentMethod = new global::IxreLio.Controls.DORMELIAHorizontalList();
        this.lstDurations = new global::IxreLio.Controls.DORMELIAHorizontalList();
        this.topPanel.SuspendLayout();
        this.bottomPanel.SuspendLayout();
        this.panLicenseStatus.SuspendLayout();
        this.SuspendLayout();
        // 
        // topPanel
        // 
        this.topPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.topPanel.Controls.Add(this.lBuyError);
        this.topPanel.Controls.Add(this.lACList);
        this.topPanel.Controls.Add(this.lSelect);
        this.topPanel.Controls.Add(this.lName);
        this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
        this.topPanel.Location = new System.Drawing.Point(0, 0);
        this.topPanel.Name = "topPanel";
        this.topPanel.Size = new System.Drawing.Size(1114, 246);
        this.topPanel.TabIndex = 2;
        this.topPanel.Resize += new System.EventHandler(this.TopPanel_Resize);
        // 
        // lBuyError
        // 
        this.lBuyError.BackColor = System.Drawing.Color.Transparent;
        this.lBuyError.Font = global::IxreLio.Controls.DORMELIAFonts.Bold17;
        this.lBuyError.ForeColor = System.Drawing.Color.Red;
        this.lBuyError.Location = new System.Drawing.Point(418, 196);
        this.lBuyError.Name = "lBuyError";
        this.lBuyError.Size = new System.Drawing.Size(170, 45);
        this.lBuyError.TabIndex = 3;
        this.lBuyError.Text = "DORMELIA 737";
        this.lBuyError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // lACList
        // 
        this.lACList.AutoSize = true;
        this.lACList.BackColor = System.Drawing.Color.Transparent;
        this.lACList.ForeColor = System.Drawing.Color.White;
        this.lACList.Location = new System.Drawing.Point(418, 147);
        this.lACList.Name = "lACList";
        this.lACList.Size = new System.Drawing.Size(441, 21);
        this.lACList.TabIndex = 2;
        this.lACList.Text = "737-300, 737-300SF, 737-400, 737-400SF, 737-500 included";
        // 
        // lSelect
        // 
        this.lSelect.AutoSize = true;
        this.lSelect.BackColor = System.Drawing.Color.Transparent;
        this.lSelect.ForeColor = System.Drawing.Color.White;
        this.lSelect.Location = new System.Drawing.Point(432, 37);
        this.lSelect.Name = "lSelect";
        this.lSelect.Size = new System.Drawing.Size(246, 21);
        this.lSelect.TabIndex = 1;
        this.lSelect.Text = "Select DORMELIA product for purchase";
        // 
        // lName
        // 
        this.lName.BackColor = System.Drawing.Color.Transparent;
        this.lName.ForeColor = System.Drawing.Color.White;
        this.lName.Location = new System.Drawing.Point(441, 81);
        this.lName.Name = "lName";
        this.lName.Size = new System.Drawing.Size(162, 55);
        this.lName.TabIndex = 0;
        this.lName.Text = "DORMELIA 737";
        this.lName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // bottomPanel
        // 
        this.bottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
        this.bottomPanel.Controls.Add(this.panLicenseStatus);
        this.bottomPanel.Controls.Add(this.lDisableVPN);
        this.bottomPanel.Controls.Add(this.btnBuy);
        this.bottomPanel.Controls.Add(this.lstPaymentMethod);
        this.bottomPanel.Controls.Add(this.lstDurations);
        this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.bottomPanel.Location = new System.Drawing.Point(0, 246);
        this.bottomPanel.Name = "bottomPanel";
        this.bottomPanel.Size = new System.Drawing.Size(1114, 393);
        this.bottomPanel.TabIndex = 3;
        this.bottomPanel.Resize += new System.EventHandler(this.bottomPanel_Resize);
        // 
        // panLicenseStatus
        // 
        this.panLicenseStatus.BackColor = System.Drawing.Color.Transparent;
        this.panLicenseStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.panLicenseStatus.Controls.Add(this.panTop);
        this.panLicenseStatus.Controls.Add(this.panBottom);
        this.panLicenseStatus.Controls.Add(this.panLeft);
        this.panLicenseStatus.Controls.Add(this.panRight);
        this.panLicenseStatus.Controls.Add(this.licData);
        this.panLicenseStatus.Controls.Add(this.lActive);
        this.panLicenseStatus.Location = new System.Drawing.Point(17, 44);
        this.panLicenseStatus.Name = "panLicenseStatus";
        this.panLicenseStatus.Size = new System.Drawing.Size(226, 179);
        this.panLicenseStatus.TabIndex = 4;
        // 
        // panTop
        // 
        this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
        this.panTop.Location = new System.Drawing.Point(15, 0);
        this.panTop.Name = "panTop";
        this.panTop.Size = new System.Drawing.Size(194, 15);
        this.panTop.TabIndex = 6;
        // 
        // panBottom
        // 
        this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panBottom.Location = new System.Drawing.Point(15, 162);
        this.panBottom.Name = "panBottom";
        this.panBottom.Size = new System.Drawing.Size(194, 15);
        this.panBottom.TabIndex = 5;
        // 
        // panLeft
        // 
        this.panLeft.Dock = System.Windows.Forms.DockStyle.Left;
        this.panLeft.Location = new System.Drawing.Point(0, 0);
        this.panLeft.Name = "panLeft";
        this.panLeft.Size = new System.Drawing.Size(15, 177);
        this.panLeft.TabIndex = 4;
        // 
        // panRight
        // 
        this.panRight.Dock = System.Windows.Forms.DockStyle.Right;
        this.panRight.Location = new System.Drawing.Point(209, 0);
        this.panRight.Name = "panRight";
        this.panRight.Size = new System.Drawing.Size(15, 177);
        this.panRight.TabIndex = 3;
        // 
        // licData
        // 
        this.licData.ActiveColor = System.Drawing.Color.Lime;
        this.licData.BackColor = System.Drawing.Color.Transparent;
        this.licData.DataFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.licData.ExpiredColor = System.Drawing.Color.Red;
        this.licData.GapRate = 5;
        this.licData.InfiniteImage = global::IxreLio.Properties.Resources.Info;
        this.licData.Location = new System.Drawing.Point(21, 71);
        this.licData.Name = "licData";
        this.licData.Size = new System.Drawing.Size(149, 47);
        this.licData.TabIndex = 2;
        this.licData.TextColor = System.Drawing.Color.White;
        this.licData.TextFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        // 
        // lActive
        // 
        this.lActive.AutoSize = true;
        this.lActive.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.lActive.ForeColor = System.Drawing.Color.White;
        this.lActive.Location = new System.Drawing.Point(21, 30);
        this.lActive.Name = "lActive";
        this.lActive.Size = new System.Drawing.Size(145, 21);
        this.lActive.TabIndex = 1;
        this.lActive.Text = "ALREADY ACTIVE!";
        this.lActive.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // lDisableVPN
        // 
        this.lDisableVPN.AutoSize = true;
        this.lDisableVPN.BackColor = System.Drawing.Color.Transparent;
        this.lDisableVPN.Font = new System.Drawing.Font("Segoe UI", 12F);
        this.lDisableVPN.ForeColor = System.Drawing.Color.White;
        this.lDisableVPN.Location = new System.Drawing.Point(311, 307);
        this.lDisableVPN.Name = "lDisableVPN";
        this.lDisableVPN.Size = new System.Drawing.Size(469, 21);
        this.lDisableVPN.TabIndex = 3;
        this.lDisableVPN.Text = "Disable all active VPN connections during the purchase procedure ";
        // 
        // btnBuy
        // 
        this.btnBuy.Location = new System.Drawing.Point(389, 217);
        this.btnBuy.Name = "btnBuy";
        this.btnBuy.Size = new System.Drawing.Size(241, 60);
        this.btnBuy.TabIndex = 2;
        this.btnBuy.Text = "PURCHASE:";
        this.btnBuy.UseVisualStyleBackColor = true;
        this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
        // 
        // lstPaymentMethod
        // 
        this.lstPaymentMethod.BackColor = System.Drawing.Color.Transparent;
        this.lstPaymentMethod.Location = new System.Drawing.Point(287, 106);
        this.lstPaymentMethod.Name = "lstPaymentMethod";
        this.lstPaymentMethod.Size = new System.Drawing.Size(432, 57);
        this.lstPaymentMethod.TabIndex = 1;
        // 
        // lstDurations
        // 
        this.lstDurations.BackColor = System.Drawing.Color.Transparent;
        this.lstDurations.Location = new System.Drawing.Point(287, 18);
        this.lstDurations.Name = "lstDurations";
        this.lstDurations.Size = new System.Drawing.Size(432, 57);
        this.lstDurations.TabIndex = 0;
        // 
        // StorePage
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.bottomPanel);
        this.Controls.Add(this.topPanel);
        this.Name = "StorePage";
        this.Size = new System.Drawing.Size(1114, 639);
        this.Resize += new System.EventHandler(this.StorePage_Resize);
        this.topPanel.ResumeLayout(false);
        this.topPanel.PerformLayout();
        this.bottomPanel.ResumeLayout(false);
        this.bottomPanel.PerformLayout();
        this.panLicenseStatus.ResumeLayout(false);
        this.panLicenseStatus.PerformLayout();
        this.ResumeLayout(false);

    }
}
