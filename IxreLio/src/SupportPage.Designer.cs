using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Commands;
using IxreLio.Controls;
using IxreLio.Pages;

namespace IxreLio
{
	partial class SupportPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        private FlatComboBox cbCategories;

        private OnlyEnglishTextBox tbDescription;
        private System.Windows.Forms.Label lFiles;
        private System.Windows.Forms.TextBox tbFiles;
        private ImageButton btnAdd;
	    private FlatButton btnSubmit;
        private DORMELIAListView clvKnownIssues;

        private List<IssueCategory> Categories { get; set; }
	    private System.Windows.Forms.Panel topPanel;
	    private System.Windows.Forms.Label lSelect;
	    private System.Windows.Forms.Label lName;
	    private List<ImageRadioButton> m_rbContainer = new List<ImageRadioButton>();
	    private System.Windows.Forms.Panel panBottom;
	    private System.Windows.Forms.Label lSelectSim;
	    private ImageRadioButton btn2024;
        private ImageRadioButton btn2020;
	    private System.Windows.Forms.Label lSizeWarning;
        private ImageButton btnDeleteAll;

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
            this.cbCategories = new global::IxreLio.FlatComboBox();
            this.tbDescription = new global::IxreLio.Controls.OnlyEnglishTextBox();
            this.lFiles = new System.Windows.Forms.Label();
            this.tbFiles = new System.Windows.Forms.TextBox();
            this.btnAdd = new global::IxreLio.Controls.ImageButton();
            this.btnSubmit = new global::IxreLio.Controls.FlatButton();
            this.clvKnownIssues = new global::IxreLio.Controls.DORMELIAListView();
            this.topPanel = new System.Windows.Forms.Panel();
            this.lSelect = new System.Windows.Forms.Label();
            this.lName = new System.Windows.Forms.Label();
            this.panBottom = new System.Windows.Forms.Panel();
            this.btnDeleteAll = new global::IxreLio.Controls.ImageButton();
            this.lSizeWarning = new System.Windows.Forms.Label();
            this.btn2024 = new global::IxreLio.Controls.ImageRadioButton();
            this.btn2020 = new global::IxreLio.Controls.ImageRadioButton();
            this.lSelectSim = new System.Windows.Forms.Label();
            this.topPanel.SuspendLayout();
            this.panBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbCategories
            // 
            this.cbCategories.BackColor = System.Drawing.Color.Transparent;
            this.cbCategories.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.cbCategories.BorderThickness = 1;
            this.cbCategories.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbCategories.Location = new System.Drawing.Point(159, 108);
            this.cbCategories.Name = "cbCategories";
            this.cbCategories.Size = new System.Drawing.Size(712, 20);
            this.cbCategories.TabIndex = 2;
            this.cbCategories.TriangleGap = 4;
            // 
            // tbDescription
            // 
            this.tbDescription.BackColor = System.Drawing.Color.Black;
            this.tbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbDescription.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tbDescription.ForeColor = System.Drawing.Color.White;
            this.tbDescription.Location = new System.Drawing.Point(159, 253);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(712, 111);
            this.tbDescription.TabIndex = 4;
            this.tbDescription.TextChanged += new System.EventHandler(this.tbDescription_TextChanged);
            this.tbDescription.Enter += new System.EventHandler(this.tbDescription_Enter);
            // 
            // lFiles
            // 
            this.lFiles.AutoSize = true;
            this.lFiles.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lFiles.ForeColor = System.Drawing.Color.White;
            this.lFiles.Location = new System.Drawing.Point(159, 373);
            this.lFiles.Name = "lFiles";
            this.lFiles.Size = new System.Drawing.Size(100, 21);
            this.lFiles.TabIndex = 5;
            this.lFiles.Text = "Attachments:";
            // 
            // tbFiles
            // 
            this.tbFiles.BackColor = System.Drawing.Color.Black;
            this.tbFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbFiles.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tbFiles.ForeColor = System.Drawing.Color.White;
            this.tbFiles.Location = new System.Drawing.Point(265, 369);
            this.tbFiles.Multiline = true;
            this.tbFiles.Name = "tbFiles";
            this.tbFiles.ReadOnly = true;
            this.tbFiles.Size = new System.Drawing.Size(492, 23);
            this.tbFiles.TabIndex = 6;
            // 
            // btnAdd
            // 
            this.btnAdd.DisabledColor = System.Drawing.Color.Gray;
            this.btnAdd.DisabledTextColor = System.Drawing.Color.LightGray;
            this.btnAdd.EnabledTextColor = System.Drawing.Color.White;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Image = global::IxreLio.Properties.Resources.Add;
            this.btnAdd.ImageHeightGap = 5;
            this.btnAdd.ImageTextGap = 0;
            this.btnAdd.ImageWidthGap = 5;
            this.btnAdd.Location = new System.Drawing.Point(787, 369);
            this.btnAdd.MainColor = System.Drawing.Color.Empty;
            this.btnAdd.MouseDownColor = System.Drawing.Color.Empty;
            this.btnAdd.MouseOverColor = System.Drawing.Color.Empty;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.ShiftTextUp = true;
            this.btnAdd.Size = new System.Drawing.Size(47, 29);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Middle;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnSubmit
            // 
            this.btnSubmit.FlatAppearance.BorderSize = 0;
            this.btnSubmit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSubmit.ForeColor = System.Drawing.Color.White;
            this.btnSubmit.Location = new System.Drawing.Point(448, 459);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(132, 32);
            this.btnSubmit.TabIndex = 9;
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // clvKnownIssues
            // 
            this.clvKnownIssues.AlwaysShowScrollBar = false;
            this.clvKnownIssues.BackColor = System.Drawing.Color.Black;
            this.clvKnownIssues.Location = new System.Drawing.Point(159, 144);
            this.clvKnownIssues.MinScrollWheelLength = 3;
            this.clvKnownIssues.Name = "clvKnownIssues";
            this.clvKnownIssues.ScrollBackColor = System.Drawing.Color.DimGray;
            this.clvKnownIssues.ScrollBarRightShift = 5;
            this.clvKnownIssues.ScrollBarThickness = 8;
            this.clvKnownIssues.ScrollBarVerticalShift = 5;
            this.clvKnownIssues.ScrollLocked = false;
            this.clvKnownIssues.ScrollWheelGrow = 3;
            this.clvKnownIssues.Size = new System.Drawing.Size(712, 104);
            this.clvKnownIssues.SliderColor = System.Drawing.Color.White;
            this.clvKnownIssues.TabIndex = 10;
            // 
            // topPanel
            // 
            this.topPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.topPanel.Controls.Add(this.lSelect);
            this.topPanel.Controls.Add(this.lName);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(1040, 156);
            this.topPanel.TabIndex = 11;
            this.topPanel.Resize += new System.EventHandler(this.topPanel_Resize);
            // 
            // lSelect
            // 
            this.lSelect.AutoSize = true;
            this.lSelect.BackColor = System.Drawing.Color.Transparent;
            this.lSelect.ForeColor = System.Drawing.Color.White;
            this.lSelect.Location = new System.Drawing.Point(388, 29);
            this.lSelect.Name = "lSelect";
            this.lSelect.Size = new System.Drawing.Size(168, 15);
            this.lSelect.TabIndex = 3;
            this.lSelect.Text = "Select DORMELIA product for support";
            // 
            // lName
            // 
            this.lName.BackColor = System.Drawing.Color.Transparent;
            this.lName.ForeColor = System.Drawing.Color.White;
            this.lName.Location = new System.Drawing.Point(407, 50);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(162, 55);
            this.lName.TabIndex = 2;
            this.lName.Text = "DORMELIA 737";
            this.lName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panBottom
            // 
            this.panBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.panBottom.Controls.Add(this.btnDeleteAll);
            this.panBottom.Controls.Add(this.lSizeWarning);
            this.panBottom.Controls.Add(this.btn2024);
            this.panBottom.Controls.Add(this.btn2020);
            this.panBottom.Controls.Add(this.lSelectSim);
            this.panBottom.Controls.Add(this.tbFiles);
            this.panBottom.Controls.Add(this.lFiles);
            this.panBottom.Controls.Add(this.cbCategories);
            this.panBottom.Controls.Add(this.tbDescription);
            this.panBottom.Controls.Add(this.btnAdd);
            this.panBottom.Controls.Add(this.clvKnownIssues);
            this.panBottom.Controls.Add(this.btnSubmit);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBottom.Location = new System.Drawing.Point(0, 156);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(1040, 589);
            this.panBottom.TabIndex = 12;
            this.panBottom.Resize += new System.EventHandler(this.panBottom_Resize);
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.BackColor = System.Drawing.Color.Red;
            this.btnDeleteAll.DisabledColor = System.Drawing.Color.Gray;
            this.btnDeleteAll.DisabledTextColor = System.Drawing.Color.LightGray;
            this.btnDeleteAll.EnabledTextColor = System.Drawing.Color.White;
            this.btnDeleteAll.FlatAppearance.BorderSize = 0;
            this.btnDeleteAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteAll.Image = global::IxreLio.Properties.Resources.Delete;
            this.btnDeleteAll.ImageHeightGap = 5;
            this.btnDeleteAll.ImageTextGap = 0;
            this.btnDeleteAll.ImageWidthGap = 5;
            this.btnDeleteAll.Location = new System.Drawing.Point(842, 369);
            this.btnDeleteAll.MainColor = System.Drawing.Color.Red;
            this.btnDeleteAll.MouseDownColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnDeleteAll.MouseOverColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.ShiftTextUp = true;
            this.btnDeleteAll.Size = new System.Drawing.Size(29, 29);
            this.btnDeleteAll.TabIndex = 15;
            this.btnDeleteAll.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Middle;
            this.btnDeleteAll.UseVisualStyleBackColor = false;
            this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // lSizeWarning
            // 
            this.lSizeWarning.AutoSize = true;
            this.lSizeWarning.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lSizeWarning.ForeColor = System.Drawing.Color.White;
            this.lSizeWarning.Location = new System.Drawing.Point(438, 403);
            this.lSizeWarning.Name = "lSizeWarning";
            this.lSizeWarning.Size = new System.Drawing.Size(331, 21);
            this.lSizeWarning.TabIndex = 14;
            this.lSizeWarning.Text = "You cannot attach files lager than 1 MB in total";
            // 
            // btn2024
            // 
            this.btn2024.DisabledColor = System.Drawing.Color.Gray;
            this.btn2024.DisabledTextColor = System.Drawing.Color.LightGray;
            this.btn2024.EnabledTextColor = System.Drawing.Color.White;
            this.btn2024.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn2024.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btn2024.ForeColor = System.Drawing.Color.White;
            this.btn2024.ImageHeightGap = 0;
            this.btn2024.ImageTextGap = 0;
            this.btn2024.ImageWidthGap = -1;
            this.btn2024.Location = new System.Drawing.Point(577, 49);
            this.btn2024.Name = "btn2024";
            this.btn2024.PressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.btn2024.ReleasedColor = System.Drawing.Color.Black;
            this.btn2024.ShiftTextUp = false;
            this.btn2024.Size = new System.Drawing.Size(204, 43);
            this.btn2024.TabIndex = 13;
            this.btn2024.Text = "MSFS 2024";
            this.btn2024.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Middle;
            this.btn2024.UseVisualStyleBackColor = true;
            this.btn2024.OnPressed += new global::IxreLio.Controls.ImageRadioButton._OnPressed(this.btn2024_OnPressed);
            // 
            // btn2020
            // 
            this.btn2020.DisabledColor = System.Drawing.Color.Gray;
            this.btn2020.DisabledTextColor = System.Drawing.Color.LightGray;
            this.btn2020.EnabledTextColor = System.Drawing.Color.White;
            this.btn2020.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn2020.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btn2020.ForeColor = System.Drawing.Color.White;
            this.btn2020.ImageHeightGap = 0;
            this.btn2020.ImageTextGap = 0;
            this.btn2020.ImageWidthGap = 0;
            this.btn2020.Location = new System.Drawing.Point(324, 49);
            this.btn2020.Name = "btn2020";
            this.btn2020.PressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(150)))), ((int)(((byte)(253)))));
            this.btn2020.ReleasedColor = System.Drawing.Color.Black;
            this.btn2020.ShiftTextUp = false;
            this.btn2020.Size = new System.Drawing.Size(204, 43);
            this.btn2020.TabIndex = 12;
            this.btn2020.Text = "MSFS 2020";
            this.btn2020.TextAlignment = global::IxreLio.Controls.ImageButtonBase._TextAlignment.Middle;
            this.btn2020.UseVisualStyleBackColor = true;
            this.btn2020.OnPressed += new global::IxreLio.Controls.ImageRadioButton._OnPressed(this.btn2020_OnPressed);
            // 
            // lSelectSim
            // 
            this.lSelectSim.AutoSize = true;
            this.lSelectSim.BackColor = System.Drawing.Color.Transparent;
            this.lSelectSim.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lSelectSim.ForeColor = System.Drawing.Color.White;
            this.lSelectSim.Location = new System.Drawing.Point(369, 12);
            this.lSelectSim.Name = "lSelectSim";
            this.lSelectSim.Size = new System.Drawing.Size(239, 21);
            this.lSelectSim.TabIndex = 11;
            this.lSelectSim.Text = "Select a flight simulator version";
            // 
            // SupportPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this.topPanel);
            this.Name = "SupportPage";
            this.Size = new System.Drawing.Size(1040, 745);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.panBottom.ResumeLayout(false);
            this.panBottom.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
