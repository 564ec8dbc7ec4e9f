using System.ComponentModel;

namespace IxreLio
{
    public partial class IxreLio
    {
        private IContainer components;

        private MouseTransparentPictureBox pbLogo;
        private TitleBar panTitle;
        private System.Windows.Forms.Button btnClose;
        private TopPanelButton btnProducts;
        private TopPanelButton btnSupport;
        private TopPanelButton btnAccount;
        private System.Windows.Forms.Panel viewPort;
        private ProductsPage productsPage;
        private SupportPage supportPage;
        private AccountPage accountPage;
        private System.Windows.Forms.ContextMenuStrip trayMenu;
        private System.Windows.Forms.ToolStripMenuItem menuQuit;
        private System.Windows.Forms.Label lLauncherVersion;
        private System.Windows.Forms.ToolStripMenuItem menuSettings;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxreLio));
            this.pbLogo = new MouseTransparentPictureBox();
            this.panTitle = new TitleBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnProducts = new TopPanelButton();
            this.btnSupport = new TopPanelButton();
            this.btnAccount = new TopPanelButton();
            this.viewPort = new System.Windows.Forms.Panel();
            this.productsPage = new ProductsPage();
            this.supportPage = new SupportPage();
            this.accountPage = new AccountPage();
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuQuit = new System.Windows.Forms.ToolStripMenuItem();
            this.lLauncherVersion = new System.Windows.Forms.Label();
            this.menuSettings = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.panTitle.SuspendLayout();
            this.viewPort.SuspendLayout();
            this.trayMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbLogo.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbLogo.Image = global::IxreLio.Properties.Resources.Logo;
            this.pbLogo.Location = new System.Drawing.Point(0, 0);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(188, 45);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 0;
            this.pbLogo.TabStop = false;
            // 
            // panTitle
            // 
            this.panTitle.BackColor = System.Drawing.Color.Black;
            this.panTitle.Controls.Add(this.btnClose);
            this.panTitle.Controls.Add(this.btnProducts);
            this.panTitle.Controls.Add(this.btnSupport);
            this.panTitle.Controls.Add(this.pbLogo);
            this.panTitle.Controls.Add(this.btnAccount);
            this.panTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTitle.Location = new System.Drawing.Point(0, 0);
            this.panTitle.MainWindow = null;
            this.panTitle.Name = "panTitle";
            this.panTitle.Size = new System.Drawing.Size(1151, 45);
            this.panTitle.TabIndex = 4;
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnClose.ForeColor = System.Drawing.Color.Red;
            this.btnClose.Location = new System.Drawing.Point(1116, 9);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(26, 26);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "X";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnProducts
            // 
            this.btnProducts.BackColor = System.Drawing.Color.Black;
            this.btnProducts.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnProducts.FlatAppearance.BorderSize = 0;
            this.btnProducts.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.btnProducts.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Black;
            this.btnProducts.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProducts.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold);
            this.btnProducts.ForeColor = System.Drawing.Color.White;
            this.btnProducts.Location = new System.Drawing.Point(500, 0);
            this.btnProducts.Name = "btnProducts";
            this.btnProducts.Size = new System.Drawing.Size(151, 45);
            this.btnProducts.TabIndex = 3;
            this.btnProducts.Text = "Products";
            this.btnProducts.UseVisualStyleBackColor = false;
            this.btnProducts.Click += new System.EventHandler(this.btnProducts_Click);
            // 
            // btnSupport
            // 
            this.btnSupport.BackColor = System.Drawing.Color.Black;
            this.btnSupport.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSupport.FlatAppearance.BorderSize = 0;
            this.btnSupport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.btnSupport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Black;
            this.btnSupport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSupport.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold);
            this.btnSupport.ForeColor = System.Drawing.Color.White;
            this.btnSupport.Location = new System.Drawing.Point(651, 0);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.Size = new System.Drawing.Size(151, 45);
            this.btnSupport.TabIndex = 2;
            this.btnSupport.Text = "Support";
            this.btnSupport.UseVisualStyleBackColor = false;
            this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            // 
            // btnAccount
            // 
            this.btnAccount.BackColor = System.Drawing.Color.Black;
            this.btnAccount.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnAccount.FlatAppearance.BorderSize = 0;
            this.btnAccount.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.btnAccount.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Black;
            this.btnAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAccount.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold);
            this.btnAccount.ForeColor = System.Drawing.Color.White;
            this.btnAccount.Location = new System.Drawing.Point(349, 0);
            this.btnAccount.Name = "btnAccount";
            this.btnAccount.Size = new System.Drawing.Size(151, 45);
            this.btnAccount.TabIndex = 1;
            this.btnAccount.Text = "Account";
            this.btnAccount.UseVisualStyleBackColor = false;
            this.btnAccount.Click += new System.EventHandler(this.btnAccount_Click);
            // 
            // viewPort
            // 
            this.viewPort.Controls.Add(this.productsPage);
            this.viewPort.Controls.Add(this.supportPage);
            this.viewPort.Controls.Add(this.accountPage);
            this.viewPort.Location = new System.Drawing.Point(186, 45);
            this.viewPort.Name = "viewPort";
            this.viewPort.Size = new System.Drawing.Size(950, 628);
            this.viewPort.TabIndex = 2;
            // 
            // productsPage
            // 
            this.productsPage.BackColor = System.Drawing.Color.Transparent;
            this.productsPage.Launcher = null;
            this.productsPage.Location = new System.Drawing.Point(664, 85);
            this.productsPage.Name = "productsPage";
            this.productsPage.Size = new System.Drawing.Size(120, 130);
            this.productsPage.TabIndex = 2;
            // 
            // supportPage
            // 
            this.supportPage.BackColor = System.Drawing.Color.Transparent;
            this.supportPage.Launcher = null;
            this.supportPage.Location = new System.Drawing.Point(371, 62);
            this.supportPage.Name = "supportPage";
            this.supportPage.Size = new System.Drawing.Size(201, 148);
            this.supportPage.TabIndex = 1;
            // 
            // accountPage
            // 
            this.accountPage.BackColor = System.Drawing.Color.Transparent;
            this.accountPage.Launcher = null;
            this.accountPage.Location = new System.Drawing.Point(84, 61);
            this.accountPage.Name = "accountPage";
            this.accountPage.Size = new System.Drawing.Size(193, 147);
            this.accountPage.TabIndex = 0;
            // 
            // trayMenu
            // 
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSettings,
            this.menuQuit});
            this.trayMenu.Name = "trayMenu";
            this.trayMenu.Size = new System.Drawing.Size(181, 70);
            this.trayMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.trayMenu_ItemClicked);
            // 
            // menuQuit
            // 
            this.menuQuit.Name = "menuQuit";
            this.menuQuit.Size = new System.Drawing.Size(180, 22);
            this.menuQuit.Text = "Quit";
            // 
            // lLauncherVersion
            // 
            this.lLauncherVersion.AutoSize = true;
            this.lLauncherVersion.BackColor = System.Drawing.Color.Transparent;
            this.lLauncherVersion.ForeColor = System.Drawing.Color.White;
            this.lLauncherVersion.Location = new System.Drawing.Point(1012, 676);
            this.lLauncherVersion.Name = "lLauncherVersion";
            this.lLauncherVersion.Size = new System.Drawing.Size(38, 15);
            this.lLauncherVersion.TabIndex = 5;
            this.lLauncherVersion.Text = "label1";
            // 
            // menuSettings
            // 
            this.menuSettings.Name = "menuSettings";
            this.menuSettings.Size = new System.Drawing.Size(180, 22);
            this.menuSettings.Text = "Settings";
            // 
            // IxreLio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(11, 100, 100);
            this.ClientSize = new System.Drawing.Size(1151, 695);
            this.Controls.Add(this.lLauncherVersion);
            this.Controls.Add(this.panTitle);
            this.Controls.Add(this.viewPort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "IxreLio";
            this.Text = "DORMELIA Launcher";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IxreLio_FormClosing);
            this.Resize += new System.EventHandler(this.IxreLio_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.panTitle.ResumeLayout(false);
            this.viewPort.ResumeLayout(false);
            this.trayMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
