using IxreLio;
using IxreLio.Controls;
using IxreLio.Properties;

namespace IxreLio.Pages
{
    partial class LibraryPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibraryPage));
            panAircrafts = new Panel();
            topAircraftsPanel = new Panel();
            lAircraftName = new Label();
            licData = new LicenseData();
            lCurrentBuilds = new Label();
            btn2024 = new DORMELIAButton();
            btn2020 = new DORMELIAButton();
            bottomAircraftPanel = new Panel();
            btnDocs = new ImageButton();
            btnChangeLog = new ImageButton();
            panLiveries = new Panel();
            liveriesList = new DORMELIAListView();
            panAircrafts.SuspendLayout();
            topAircraftsPanel.SuspendLayout();
            bottomAircraftPanel.SuspendLayout();
            panLiveries.SuspendLayout();
            SuspendLayout();
            // 
            // panAircrafts
            // 
            panAircrafts.Controls.Add(topAircraftsPanel);
            panAircrafts.Controls.Add(bottomAircraftPanel);
            panAircrafts.Dock = DockStyle.Top;
            panAircrafts.Location = new Point(0, 0);
            panAircrafts.Name = "panAircrafts";
            panAircrafts.Size = new Size(1018, 186);
            panAircrafts.TabIndex = 0;
            // 
            // topAircraftsPanel
            // 
            topAircraftsPanel.BackgroundImageLayout = ImageLayout.Stretch;
            topAircraftsPanel.Controls.Add(lAircraftName);
            topAircraftsPanel.Controls.Add(licData);
            topAircraftsPanel.Controls.Add(lCurrentBuilds);
            topAircraftsPanel.Controls.Add(btn2024);
            topAircraftsPanel.Controls.Add(btn2020);
            topAircraftsPanel.Dock = DockStyle.Fill;
            topAircraftsPanel.Location = new Point(0, 0);
            topAircraftsPanel.Name = "topAircraftsPanel";
            topAircraftsPanel.Size = new Size(1018, 156);
            topAircraftsPanel.TabIndex = 1;
            // 
            // lAircraftName
            // 
            lAircraftName.AutoSize = true;
            lAircraftName.BackColor = Color.Transparent;
            lAircraftName.Location = new Point(465, 27);
            lAircraftName.Name = "lAircraftName";
            lAircraftName.Size = new Size(25, 15);
            lAircraftName.TabIndex = 2;
            lAircraftName.Text = "NO";
            // 
            // licData
            // 
            licData.ActiveColor = Color.Lime;
            licData.BackColor = Color.Transparent;
            licData.DataFont = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            licData.ExpiredColor = Color.Red;
            licData.GapRate = 5;
            licData.InfiniteImage = Resources.Info;
            licData.Location = new Point(914, 16);
            licData.Name = "licData";
            licData.Size = new Size(96, 61);
            licData.TabIndex = 4;
            licData.TextColor = Color.White;
            licData.TextFont = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            // 
            // lCurrentBuilds
            // 
            lCurrentBuilds.AutoSize = true;
            lCurrentBuilds.BackColor = Color.Transparent;
            lCurrentBuilds.Location = new Point(925, 97);
            lCurrentBuilds.Name = "lCurrentBuilds";
            lCurrentBuilds.Size = new Size(85, 15);
            lCurrentBuilds.TabIndex = 3;
            lCurrentBuilds.Text = "Current Builds:";
            // 
            // btn2024
            // 
            btn2024.ActualImage = (Image)resources.GetObject("btn2024.ActualImage");
            btn2024.ActualMainColor = Color.FromArgb(32, 150, 253);
            btn2024.ActualMouseDownColor = Color.FromArgb(32, 150, 253);
            btn2024.ActualMouseOverColor = Color.FromArgb(32, 150, 253);
            btn2024.BackColor = Color.Transparent;
            btn2024.ButtonFont = new Font("Segoe UI", 14.25F, FontStyle.Bold, GraphicsUnit.Point);
            btn2024.ButtonText = "FS2024";
            btn2024.DeleteImage = (Image)resources.GetObject("btn2024.DeleteImage");
            btn2024.DeleteImageGap = 5;
            btn2024.DeleteMainColor = Color.FromArgb(210, 37, 40);
            btn2024.DeleteMouseDownColor = Color.DarkRed;
            btn2024.DeleteMouseOverColor = Color.FromArgb(232, 65, 68);
            btn2024.DisabledButtonColor = Color.Gray;
            btn2024.DisabledTextColor = Color.LightGray;
            btn2024.DownloadImage = Resources.Download;
            btn2024.DownloadMainColor = Color.FromArgb(12, 12, 12);
            btn2024.DownloadMouseDownColor = Color.Black;
            btn2024.DownloadMouseOverColor = Color.FromArgb(22, 22, 22);
            btn2024.EnabledTextColor = Color.White;
            btn2024.ImageHeightGap = 3;
            btn2024.ImageTextGap = 10;
            btn2024.ImageWidthGap = 6;
            btn2024.InitialState = DORMELIAUpdateChain.PackageStatus.NeedUpdate;
            btn2024.Location = new Point(515, 85);
            btn2024.Margin = new Padding(4, 5, 4, 5);
            btn2024.Name = "btn2024";
            btn2024.Size = new Size(160, 27);
            btn2024.TabIndex = 2;
            btn2024.UpdateImage = (Image)resources.GetObject("btn2024.UpdateImage");
            btn2024.UpdateMainColor = Color.FromArgb(242, 165, 0);
            btn2024.UpdateMouseDownColor = Color.DarkOrange;
            btn2024.UpdateMouseOverColor = Color.FromArgb(236, 184, 73);
            // 
            // btn2020
            // 
            btn2020.ActualImage = Resources.Actual;
            btn2020.ActualMainColor = Color.FromArgb(32, 150, 253);
            btn2020.ActualMouseDownColor = Color.FromArgb(32, 150, 253);
            btn2020.ActualMouseOverColor = Color.FromArgb(32, 150, 253);
            btn2020.BackColor = Color.Transparent;
            btn2020.ButtonFont = new Font("Segoe UI", 14.25F, FontStyle.Bold, GraphicsUnit.Point);
            btn2020.ButtonText = "FS2020";
            btn2020.DeleteImage = Resources.Delete;
            btn2020.DeleteImageGap = 5;
            btn2020.DeleteMainColor = Color.FromArgb(210, 37, 40);
            btn2020.DeleteMouseDownColor = Color.DarkRed;
            btn2020.DeleteMouseOverColor = Color.FromArgb(232, 65, 68);
            btn2020.DisabledButtonColor = Color.Gray;
            btn2020.DisabledTextColor = Color.LightGray;
            btn2020.DownloadImage = Resources.Download;
            btn2020.DownloadMainColor = Color.FromArgb(12, 12, 12);
            btn2020.DownloadMouseDownColor = Color.Black;
            btn2020.DownloadMouseOverColor = Color.FromArgb(22, 22, 22);
            btn2020.EnabledTextColor = Color.White;
            btn2020.ImageHeightGap = 3;
            btn2020.ImageTextGap = 10;
            btn2020.ImageWidthGap = 6;
            btn2020.InitialState = DORMELIAUpdateChain.PackageStatus.NeedUpdate;
            btn2020.Location = new Point(301, 85);
            btn2020.Margin = new Padding(4, 5, 4, 5);
            btn2020.Name = "btn2020";
            btn2020.Size = new Size(160, 27);
            btn2020.TabIndex = 1;
            btn2020.UpdateImage = Resources.Update;
            btn2020.UpdateMainColor = Color.FromArgb(242, 165, 0);
            btn2020.UpdateMouseDownColor = Color.DarkOrange;
            btn2020.UpdateMouseOverColor = Color.FromArgb(236, 184, 73);
            // 
            // bottomAircraftPanel
            // 
            bottomAircraftPanel.BackColor = Color.FromArgb(32, 32, 32);
            bottomAircraftPanel.Controls.Add(btnDocs);
            bottomAircraftPanel.Controls.Add(btnChangeLog);
            bottomAircraftPanel.Dock = DockStyle.Bottom;
            bottomAircraftPanel.Location = new Point(0, 156);
            bottomAircraftPanel.Name = "bottomAircraftPanel";
            bottomAircraftPanel.Size = new Size(1018, 30);
            bottomAircraftPanel.TabIndex = 0;
            // 
            // btnDocs
            // 
            btnDocs.DisabledColor = Color.Gray;
            btnDocs.DisabledTextColor = Color.LightGray;
            btnDocs.EnabledTextColor = Color.White;
            btnDocs.FlatStyle = FlatStyle.Flat;
            btnDocs.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnDocs.Image = Resources.Docs;
            btnDocs.ImageHeightGap = 1;
            btnDocs.ImageTextGap = 5;
            btnDocs.ImageWidthGap = 5;
            btnDocs.Location = new Point(674, 2);
            btnDocs.MainColor = Color.FromArgb(210, 37, 40);
            btnDocs.MouseDownColor = Color.FromArgb(192, 0, 0);
            btnDocs.MouseOverColor = Color.FromArgb(232, 65, 68);
            btnDocs.Name = "btnDocs";
            btnDocs.ShiftTextUp = false;
            btnDocs.Size = new Size(166, 18);
            btnDocs.TabIndex = 1;
            btnDocs.Text = "Aircraft Docs";
            btnDocs.TextAlignment = ImageButtonBase._TextAlignment.Middle;
            btnDocs.UseVisualStyleBackColor = false;
            btnDocs.Click += btnDocs_Click;
            // 
            // btnChangeLog
            // 
            btnChangeLog.DisabledColor = Color.Gray;
            btnChangeLog.DisabledTextColor = Color.LightGray;
            btnChangeLog.EnabledTextColor = Color.White;
            btnChangeLog.FlatStyle = FlatStyle.Flat;
            btnChangeLog.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnChangeLog.Image = Resources.ChangeLog;
            btnChangeLog.ImageHeightGap = 1;
            btnChangeLog.ImageTextGap = 5;
            btnChangeLog.ImageWidthGap = 5;
            btnChangeLog.Location = new Point(875, 3);
            btnChangeLog.MainColor = Color.Black;
            btnChangeLog.MouseDownColor = Color.FromArgb(12, 12, 12);
            btnChangeLog.MouseOverColor = Color.FromArgb(52, 52, 52);
            btnChangeLog.Name = "btnChangeLog";
            btnChangeLog.ShiftTextUp = false;
            btnChangeLog.Size = new Size(166, 20);
            btnChangeLog.TabIndex = 0;
            btnChangeLog.Text = "Changelog";
            btnChangeLog.TextAlignment = ImageButtonBase._TextAlignment.Middle;
            btnChangeLog.UseVisualStyleBackColor = false;
            btnChangeLog.Click += btnChangeLog_Click;
            // 
            // panLiveries
            // 
            panLiveries.Controls.Add(liveriesList);
            panLiveries.Dock = DockStyle.Fill;
            panLiveries.Location = new Point(0, 186);
            panLiveries.Name = "panLiveries";
            panLiveries.Size = new Size(1018, 370);
            panLiveries.TabIndex = 1;
            // 
            // liveriesList
            // 
            liveriesList.AlwaysShowScrollBar = true;
            liveriesList.BackColor = Color.FromArgb(32, 32, 32);
            liveriesList.Dock = DockStyle.Fill;
            liveriesList.Location = new Point(0, 0);
            liveriesList.Margin = new Padding(4, 5, 4, 5);
            liveriesList.MinScrollWheelLength = 10;
            liveriesList.Name = "liveriesList";
            liveriesList.ScrollBackColor = Color.FromArgb(64, 64, 64);
            liveriesList.ScrollBarRightShift = 0;
            liveriesList.ScrollBarThickness = 10;
            liveriesList.ScrollBarVerticalShift = 0;
            liveriesList.ScrollLocked = false;
            liveriesList.ScrollWheelGrow = 6;
            liveriesList.Size = new Size(1018, 370);
            liveriesList.SliderColor = Color.Black;
            liveriesList.SmoothScrolling = true;
            liveriesList.TabIndex = 0;
            // 
            // LibraryPage
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panLiveries);
            Controls.Add(panAircrafts);
            ForeColor = Color.White;
            Name = "LibraryPage";
            Size = new Size(1018, 556);
            panAircrafts.ResumeLayout(false);
            topAircraftsPanel.ResumeLayout(false);
            topAircraftsPanel.PerformLayout();
            bottomAircraftPanel.ResumeLayout(false);
            panLiveries.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private Panel panAircrafts;
        private Panel panLiveries;
        private global::IxreLio.Controls.DORMELIAListView liveriesList;
        private System.Windows.Forms.Panel topAircraftsPanel;
        private System.Windows.Forms.Panel bottomAircraftPanel;
        private System.Windows.Forms.Label lAircraftName;
        private global::IxreLio.Controls.DORMELIAButton btn2020;
        private global::IxreLio.Controls.DORMELIAButton btn2024;
        private global::IxreLio.Controls.ImageButton btnChangeLog;
        private global::IxreLio.Controls.ImageButton btnDocs;
        private System.Windows.Forms.Label lCurrentBuilds;
        private global::IxreLio.Controls.LicenseData licData;
    }
}
