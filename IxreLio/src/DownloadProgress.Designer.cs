namespace IxreLio
{
    partial class DownloadProgress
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            pbDownload = new GradientProgressBar();
            btnCancel = new FlatButton();
            lCaption = new Label();
            SuspendLayout();
            // 
            // pbDownload
            // 
            pbDownload.BackColor = Color.Black;
            pbDownload.ForeColor = Color.Black;
            pbDownload.Location = new Point(15, 30);
            pbDownload.Name = "pbDownload";
            pbDownload.Size = new Size(349, 19);
            pbDownload.TabIndex = 0;
            // 
            // btnCancel
            // 
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.ForeColor = Color.White;
            btnCancel.Location = new Point(282, 55);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(82, 21);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // lCaption
            // 
            lCaption.AutoSize = true;
            lCaption.BackColor = Color.Transparent;
            lCaption.ForeColor = Color.White;
            lCaption.Location = new Point(15, 12);
            lCaption.Name = "lCaption";
            lCaption.Size = new Size(38, 15);
            lCaption.TabIndex = 2;
            lCaption.Text = "label1";
            // 
            // DownloadProgress
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(378, 87);
            ControlBox = false;
            Controls.Add(lCaption);
            Controls.Add(btnCancel);
            Controls.Add(pbDownload);
            FormBorderStyle = FormBorderStyle.None;
            Name = "DownloadProgress";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Downloading...";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private GradientProgressBar pbDownload;
        private FlatButton btnCancel;
        private Label lCaption;
    }
}
