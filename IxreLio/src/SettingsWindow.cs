/*
 * Shows a borderless dialog with a single checkbox for the show-changes behavior setting. The
 * constructor copies the current value into the checkbox, and the red X button writes it back,
 * saves the settings file and closes the window. OnPaint draws a 2-pixel black frame around the
 * client area, and Dispose releases the pen used for it.
 */
using Commands;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using static IxreLio.Settings;

namespace IxreLio
{
    public class SettingsWindow : Form
    {
        private System.ComponentModel.IContainer components = null;
        
        private TitleBar panTitle;
        private MouseTransparentLabel label1;
        private System.Windows.Forms.Button button1;
        private MouseTransparentPictureBox pbLogo;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox cbShowChanges;

        private IxreLio Launcher { get; set; }
        public SettingsWindow(IxreLio launcher)
        {
            InitializeComponent();

            Launcher = launcher;
            // Set after InitializeComponent, which leaves MainWindow null.
            panTitle.MainWindow = this;

            this.BackColor = AppearanceSettings.MainColor;
            cbShowChanges.Checked = Launcher.Settings.BehaviorSettings.ShowChangesAndIssues;

        }

        private Pen _pen = new Pen(Color.Black, 2);
        /// <summary>
        /// The checkbox value reaches the settings only through this handler;
        /// Launcher.ClearSettingsWindow is called before Close.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Launcher.Settings.BehaviorSettings.ShowChangesAndIssues = cbShowChanges.Checked;
            Launcher.Settings.Save();
            Launcher.ClearSettingsWindow();
            this.Close();
        }
        protected override void OnPaint(PaintEventArgs pevent)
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
            // Each form creates its own pen, so the pen is released together with the form.
            if (disposing)
                _pen.Dispose();
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panTitle = new IxreLio.TitleBar();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new IxreLio.MouseTransparentLabel();
            this.button1 = new System.Windows.Forms.Button();
            this.pbLogo = new IxreLio.MouseTransparentPictureBox();
            this.cbShowChanges = new System.Windows.Forms.CheckBox();
            this.panTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // panTitle
            // 
            this.panTitle.BackColor = System.Drawing.Color.Black;
            this.panTitle.Controls.Add(this.button2);
            this.panTitle.Controls.Add(this.label1);
            this.panTitle.Controls.Add(this.button1);
            this.panTitle.Controls.Add(this.pbLogo);
            this.panTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTitle.Location = new System.Drawing.Point(0, 0);
            this.panTitle.MainWindow = null;
            this.panTitle.Name = "panTitle";
            this.panTitle.Size = new System.Drawing.Size(436, 45);
            this.panTitle.TabIndex = 6;
            // 
            // button2
            // 
            this.button2.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.button2.ForeColor = System.Drawing.Color.Red;
            this.button2.Location = new System.Drawing.Point(398, 9);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(26, 26);
            this.button2.TabIndex = 7;
            this.button2.Text = "X";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(215, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 25);
            this.label1.TabIndex = 2;
            this.label1.Text = "Settings";
            // 
            // button1
            // 
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.button1.ForeColor = System.Drawing.Color.Red;
            this.button1.Location = new System.Drawing.Point(962, 9);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(26, 26);
            this.button1.TabIndex = 1;
            this.button1.Text = "X";
            this.button1.UseVisualStyleBackColor = true;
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
            // cbShowChanges
            // 
            this.cbShowChanges.AutoSize = true;
            this.cbShowChanges.ForeColor = System.Drawing.Color.White;
            this.cbShowChanges.Location = new System.Drawing.Point(12, 73);
            this.cbShowChanges.Name = "cbShowChanges";
            this.cbShowChanges.Size = new System.Drawing.Size(311, 19);
            this.cbShowChanges.TabIndex = 7;
            this.cbShowChanges.Text = "Show changes and issues window after aircraft update";
            this.cbShowChanges.UseVisualStyleBackColor = true;
            // 
            // SettingsWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 121);
            this.Controls.Add(this.cbShowChanges);
            this.Controls.Add(this.panTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SettingsWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SettingsWindow";
            this.panTitle.ResumeLayout(false);
            this.panTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion        
    }
}
