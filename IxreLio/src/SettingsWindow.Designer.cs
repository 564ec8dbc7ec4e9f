using IxreLio.Properties;

namespace IxreLio
{
    public class SettingsWindow : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        private Controls.TitleBar panTitle;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox cbShowChanges;
        private IxreLio Launcher { get; set; }

        private readonly System.Drawing.Pen _pen =
            new System.Drawing.Pen(System.Drawing.Color.Black, 2);

        public SettingsWindow(IxreLio launcher)
        {
            InitializeComponent();
            Launcher = launcher;
            panTitle.MainWindow = this;
            panTitle.SetCaption(Resources.DORMELIASettings, global::IxreLio.Controls.DORMELIAFonts.TitleBar);
            BackColor = DORMELIASettings.AppearanceSettings.MainColor;
            cbShowChanges.Checked = Launcher.Settings.BehaviorSettings.ShowChangesAndIssues;
            // The title bar's close saves the setting and closes the window.
            panTitle.OnClose += () => SaveAndClose(this, System.EventArgs.Empty);
        }

        private void SaveAndClose(object sender, System.EventArgs e)
        {
            Launcher.Settings.BehaviorSettings.ShowChangesAndIssues = cbShowChanges.Checked;
            Launcher.Settings.Save();
            Close();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            pevent.Graphics.DrawRectangle(_pen, ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
                _pen.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panTitle = new Controls.TitleBar();
            button1 = new System.Windows.Forms.Button();
            cbShowChanges = new System.Windows.Forms.CheckBox();
            panTitle.SuspendLayout();
            SuspendLayout();
            // 
            // panTitle
            // 
            panTitle.BackColor = System.Drawing.Color.FromArgb(32, 150, 253);
            panTitle.ColorShift = 20;
            panTitle.Controls.Add(button1);
            panTitle.Dock = System.Windows.Forms.DockStyle.Top;
            panTitle.Location = new System.Drawing.Point(0, 0);
            panTitle.MainWindow = null;
            panTitle.MinimizeCloseGap = 5;
            panTitle.Name = "panTitle";
            panTitle.ShowMinimize = true;
            panTitle.Size = new System.Drawing.Size(436, 28);
            panTitle.TabIndex = 6;
            // 
            // button1
            // 
            button1.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            button1.FlatAppearance.BorderSize = 0;
            button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            button1.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            button1.ForeColor = System.Drawing.Color.Red;
            button1.Location = new System.Drawing.Point(962, 9);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(26, 26);
            button1.TabIndex = 1;
            button1.Text = "X";
            button1.UseVisualStyleBackColor = true;
            // 
            // cbShowChanges
            // 
            cbShowChanges.AutoSize = true;
            cbShowChanges.ForeColor = System.Drawing.Color.White;
            cbShowChanges.Location = new System.Drawing.Point(12, 73);
            cbShowChanges.Name = "cbShowChanges";
            cbShowChanges.Size = new System.Drawing.Size(311, 19);
            cbShowChanges.TabIndex = 7;
            cbShowChanges.Text = "Show changes and issues window after aircraft update";
            cbShowChanges.UseVisualStyleBackColor = true;
            // 
            // SettingsWindow
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(436, 121);
            Controls.Add(cbShowChanges);
            Controls.Add(panTitle);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "SettingsWindow";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "SettingsWindow";
            panTitle.ResumeLayout(false);
            panTitle.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
