namespace IxreLio.Controls
{
    partial class DORMELIAButton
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
            this.btnDelete = new global::IxreLio.Controls.ImageButton();
            this.btnAction = new global::IxreLio.Controls.ImageButton();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.DisabledColor = System.Drawing.Color.Empty;
            this.btnDelete.DisabledTextColor = System.Drawing.Color.Empty;
            this.btnDelete.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDelete.EnabledTextColor = System.Drawing.Color.Empty;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.ImageHeightGap = 0;
            this.btnDelete.ImageTextGap = 0;
            this.btnDelete.ImageWidthGap = -1;
            this.btnDelete.Location = new System.Drawing.Point(83, 0);
            this.btnDelete.MainColor = System.Drawing.Color.Empty;
            this.btnDelete.MouseDownColor = System.Drawing.Color.Empty;
            this.btnDelete.MouseOverColor = System.Drawing.Color.Empty;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ShiftTextUp = false;
            this.btnDelete.Size = new System.Drawing.Size(35, 18);
            this.btnDelete.TabIndex = 0;
            this.btnDelete.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Middle;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAction
            // 
            this.btnAction.DisabledColor = System.Drawing.Color.Empty;
            this.btnAction.DisabledTextColor = System.Drawing.Color.Empty;
            this.btnAction.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnAction.EnabledTextColor = System.Drawing.Color.Empty;
            this.btnAction.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAction.ImageHeightGap = 0;
            this.btnAction.ImageTextGap = 0;
            this.btnAction.ImageWidthGap = -1;
            this.btnAction.Location = new System.Drawing.Point(0, 0);
            this.btnAction.MainColor = System.Drawing.Color.Empty;
            this.btnAction.MouseDownColor = System.Drawing.Color.Empty;
            this.btnAction.MouseOverColor = System.Drawing.Color.Empty;
            this.btnAction.Name = "btnAction";
            this.btnAction.ShiftTextUp = false;
            this.btnAction.Size = new System.Drawing.Size(78, 18);
            this.btnAction.TabIndex = 1;
            this.btnAction.Text = "button1";
            this.btnAction.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Middle;
            this.btnAction.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAction.UseVisualStyleBackColor = true;
            this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
            // 
            // DORMELIAButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnAction);
            this.Controls.Add(this.btnDelete);
            this.Name = "DORMELIAButton";
            this.Size = new System.Drawing.Size(118, 18);
            this.ResumeLayout(false);

        }

        #endregion

        private ImageButton btnDelete;
        private ImageButton btnAction;
    }
}
