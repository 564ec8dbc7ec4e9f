using IxreLio.Controls;

namespace IxreLio
{
    partial class ProductsPage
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
            cbProduct = new FlatComboBox();
            cbLivery = new FlatComboBox();
            pbLivery = new System.Windows.Forms.PictureBox();
            btnInstall = new FlatGradientButton();
            btnDocs = new FlatButton();
            btnUpdate = new FlatGradientButton();
            btnUninstall = new FlatGradientButton();
            ((System.ComponentModel.ISupportInitialize)pbLivery).BeginInit();
            SuspendLayout();
            // 
            // cbProduct
            // 
            cbProduct.Location = new System.Drawing.Point(59, 42);
            cbProduct.Name = "cbProduct";
            cbProduct.Size = new System.Drawing.Size(639, 23);
            cbProduct.TabIndex = 0;
            // 
            // cbLivery
            // 
            cbLivery.Location = new System.Drawing.Point(59, 77);
            cbLivery.Name = "cbLivery";
            cbLivery.Size = new System.Drawing.Size(639, 23);
            cbLivery.TabIndex = 1;
            // 
            // pbLivery
            // 
            pbLivery.Location = new System.Drawing.Point(59, 174);
            pbLivery.Name = "pbLivery";
            pbLivery.Size = new System.Drawing.Size(639, 319);
            pbLivery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pbLivery.TabIndex = 2;
            pbLivery.TabStop = false;
            // 
            // btnInstall
            // 
            btnInstall.FlatAppearance.BorderSize = 0;
            btnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnInstall.ForeColor = System.Drawing.Color.White;
            btnInstall.Location = new System.Drawing.Point(150, 125);
            btnInstall.Name = "btnInstall";
            btnInstall.Size = new System.Drawing.Size(136, 34);
            btnInstall.TabIndex = 3;
            btnInstall.Text = "Install";
            btnInstall.UseVisualStyleBackColor = true;
            btnInstall.Click += new System.EventHandler(btnInstall_Click);
            // 
            // btnDocs
            // 
            btnDocs.FlatAppearance.BorderSize = 0;
            btnDocs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDocs.ForeColor = System.Drawing.Color.White;
            btnDocs.Location = new System.Drawing.Point(310, 506);
            btnDocs.Name = "btnDocs";
            btnDocs.Size = new System.Drawing.Size(136, 32);
            btnDocs.TabIndex = 4;
            btnDocs.Text = "Aircraft Docs";
            btnDocs.UseVisualStyleBackColor = true;
            // 
            // btnUpdate
            // 
            btnUpdate.FlatAppearance.BorderSize = 0;
            btnUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnUpdate.ForeColor = System.Drawing.Color.White;
            btnUpdate.Location = new System.Drawing.Point(310, 125);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new System.Drawing.Size(136, 34);
            btnUpdate.TabIndex = 5;
            btnUpdate.Text = "Update";
            btnUpdate.UseVisualStyleBackColor = true;
            btnUpdate.Click += new System.EventHandler(btnUpdate_Click);
            // 
            // btnUninstall
            // 
            btnUninstall.FlatAppearance.BorderSize = 0;
            btnUninstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnUninstall.ForeColor = System.Drawing.Color.White;
            btnUninstall.Location = new System.Drawing.Point(470, 125);
            btnUninstall.Name = "btnUninstall";
            btnUninstall.Size = new System.Drawing.Size(136, 34);
            btnUninstall.TabIndex = 6;
            btnUninstall.Text = "Uninstall";
            btnUninstall.UseVisualStyleBackColor = true;
            btnUninstall.Click += new System.EventHandler(btnUninstall_Click);
            // 
            // ProductsPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ActiveBorder;
            Controls.Add(btnUninstall);
            Controls.Add(btnUpdate);
            Controls.Add(btnDocs);
            Controls.Add(btnInstall);
            Controls.Add(pbLivery);
            Controls.Add(cbLivery);
            Controls.Add(cbProduct);
            Name = "ProductsPage";
            Size = new System.Drawing.Size(753, 592);
            ((System.ComponentModel.ISupportInitialize)pbLivery).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private FlatComboBox cbProduct;
        private FlatComboBox cbLivery;
        private System.Windows.Forms.PictureBox pbLivery;
        private FlatGradientButton btnInstall;
        private FlatButton btnDocs;
        private FlatGradientButton btnUpdate;
        private FlatGradientButton btnUninstall;
    }
}
