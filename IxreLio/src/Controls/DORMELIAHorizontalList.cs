/*
 * A user control that steps through an array of items, each an integer ID with a name, using
 * previous and next triangle buttons. A caption sits on top, and the selected item's name is
 * centred between the buttons. Set stores the items and selects the start index, and every step
 * goes through SelectItem. SelectItem updates the label and enables each button only when there is
 * a neighbour in that direction. It then re-runs Arrange and raises OnItemChanged with the item's
 * ID.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Commands;

#pragma warning disable CS8602

namespace IxreLio.Controls {
	public class DORMELIAHorizontalList : UserControl {
		public DORMELIAHorizontalList() {
			InitializeComponent();
			lValue.Font = DORMELIAFonts.Bold14;
			lCaption.Font = DORMELIAFonts.Reg14;
		}
		public delegate void _OnItemChanged(int itemID);
		public event _OnItemChanged OnItemChanged = delegate { };

		/// <summary>
		/// This value serves both as the "nothing selected" index and as the ID of the placeholder
		/// item.
		/// </summary>
		public const int _invalid_id = -1;

		private int SelectedIndex { get; set; } = _invalid_id;
		private NamedItem<int>[] Items { get; set; } = Array.Empty<NamedItem<int>>();
		/// <summary>
		/// The vertical middle of the button row, in this control's coordinates. For example, a row
		/// at Y 60 with height 52 gives 86.
		/// </summary>
		public int ArrowVerticalCenter => panBottom.Location.Y + panBottom.Height / 2;

		private void DORMELIAHorizontalList_Resize(object sender, EventArgs e) {
			Arrange();
		}
		/// <summary>
		/// Any index outside the array, including any index into an empty array, returns a
		/// placeholder instead of throwing.
		/// </summary>
		public NamedItem<int> SelectedItem {
			get {
				if(SelectedIndex < 0 || SelectedIndex > Items.Length - 1) {
					return new NamedItem<int>(_invalid_id, "INVALID VALUE");
				} else {
					return Items[SelectedIndex];
				}
			}
		}

		private void Arrange() {
			int p_height = 2 * lValue.Height;
			// Integer math, so a 15-pixel caption gives 150 / 7 = 21.
			int caption_h = lCaption.Height * 10 / 7; // gap above text
			Height = p_height + caption_h;
			Point p_location = lCaption.Location;
			p_location.Y = 0;
			p_location.X = (Width - lCaption.Width) / 2;
			lCaption.Location = p_location;
			int gap = lValue.Height / 2;
			panBottom.Height = p_height;
			btnPrev.Height = p_height;
			// If GetActualWidth returns 45 and lValue is 15 high, the gap is 7. A 472-wide control
			// then gives 472 - 2 * 52 = 368.
			panCentral.Width = Width - 2 * (btnPrev.GetActualWidth() + gap);
			panCentral.Height = p_height;
			p_location = panCentral.Location;
			p_location.Y = 0;
			p_location.X = btnPrev.GetActualWidth() + gap;
			panCentral.Location = p_location;
			p_location = lValue.Location;
			p_location.Y = (p_height - lValue.Height) / 2;
			p_location.X = (panCentral.Width - lValue.Width) / 2;
			lValue.Location = p_location;
		}
		/// <summary>
		/// There is no bounds check here. An out-of-range index shows "INVALID VALUE" and reports
		/// ID -1, while the button states keep clicks within the array.
		/// </summary>
		private void SelectItem(int index) {
			SelectedIndex = index;
			lValue.Text = SelectedItem.Name;
			btnPrev.Enabled = index > 0;
			btnNext.Enabled = index < Items.Length - 1;
			Arrange();
			OnItemChanged(SelectedItem.ID);
		}
		public void Set(NamedItem<int>[] items, string caption, int initialPos = 0) {
			lCaption.Text = caption;
			Items = items;
			SelectItem(initialPos);
		}
		private void btnPrev_Click(object sender, EventArgs e) {
			SelectItem(SelectedIndex - 1);
		}

		private void btnNext_Click(object sender, EventArgs e) {
			SelectItem(SelectedIndex + 1);
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panCentral;
		private System.Windows.Forms.Label lValue;
		private TriangleButton btnPrev;
		private TriangleButton btnNext;
		private System.Windows.Forms.Panel panBottom;
		private System.Windows.Forms.Label lCaption;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			btnPrev = new TriangleButton();
			btnNext = new TriangleButton();
			panCentral = new System.Windows.Forms.Panel();
			lValue = new System.Windows.Forms.Label();
			panBottom = new System.Windows.Forms.Panel();
			lCaption = new System.Windows.Forms.Label();
			panCentral.SuspendLayout();
			panBottom.SuspendLayout();
			SuspendLayout();
			// btnPrev
			btnPrev.BackColor = Color.Transparent;
			btnPrev.BorderGap = 0;
			btnPrev.Direction = TriangleButton._Direction.Left;
			btnPrev.DisabledColor = Color.Gray;
			btnPrev.Dock = DockStyle.Left;
			btnPrev.Equilateral = true;
			btnPrev.FlatAppearance.BorderSize = 0;
			btnPrev.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btnPrev.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btnPrev.FlatStyle = FlatStyle.Flat;
			btnPrev.Location = new Point(0, 0);
			btnPrev.MainColor = Color.White;
			btnPrev.MouseDownColor = Color.Silver;
			btnPrev.MouseOverColor = Color.FromArgb(224, 224, 224);
			btnPrev.Name = "btnPrev";
			btnPrev.Size = new Size(45, 52);
			btnPrev.TabIndex = 0;
			btnPrev.Transparency = 255;
			btnPrev.UseVisualStyleBackColor = false;
			btnPrev.Click += new EventHandler(btnPrev_Click);
			// btnNext
			btnNext.BackColor = Color.Transparent;
			btnNext.BorderGap = 0;
			btnNext.Direction = TriangleButton._Direction.Right;
			btnNext.DisabledColor = Color.Gray;
			btnNext.Dock = DockStyle.Right;
			btnNext.Equilateral = true;
			btnNext.FlatAppearance.BorderSize = 0;
			btnNext.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btnNext.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btnNext.FlatStyle = FlatStyle.Flat;
			btnNext.Location = new Point(442, 0);
			btnNext.MainColor = Color.White;
			btnNext.MouseDownColor = Color.Silver;
			btnNext.MouseOverColor = Color.FromArgb(224, 224, 224);
			btnNext.Name = "btnNext";
			btnNext.Size = new Size(45, 52);
			btnNext.TabIndex = 0;
			btnNext.Transparency = 255;
			btnNext.UseVisualStyleBackColor = false;
			btnNext.Click += new EventHandler(btnNext_Click);
			// panCentral
			panCentral.BackColor = Color.Black;
			panCentral.Controls.Add(lValue);
			panCentral.Location = new Point(50, 3);
			panCentral.Name = "panCentral";
			panCentral.Size = new Size(374, 40);
			panCentral.TabIndex = 2;
			// lValue
			lValue.AutoSize = true;
			lValue.BackColor = Color.Transparent;
			lValue.ForeColor = Color.White;
			lValue.Location = new Point(110, 0);
			lValue.Name = "lValue";
			lValue.Size = new Size(38, 15);
			lValue.TabIndex = 0;
			lValue.Text = "label1";
			// panBottom
			panBottom.Controls.Add(btnNext);
			panBottom.Controls.Add(btnPrev);
			panBottom.Controls.Add(panCentral);
			panBottom.Dock = DockStyle.Bottom;
			panBottom.Location = new Point(0, 60);
			panBottom.Name = "panBottom";
			panBottom.Size = new Size(472, 52);
			panBottom.TabIndex = 3;
			// lCaption
			lCaption.AutoSize = true;
			lCaption.ForeColor = Color.White;
			lCaption.Location = new Point(151, 7);
			lCaption.Name = "lCaption";
			lCaption.Size = new Size(38, 15);
			lCaption.TabIndex = 4;
			lCaption.Text = "label1";
			// DORMELIAHorizontalList
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(lCaption);
			Controls.Add(panBottom);
			Name = "DORMELIAHorizontalList";
			Size = new Size(472, 112);
			Resize += new EventHandler(DORMELIAHorizontalList_Resize);
			panCentral.ResumeLayout(false);
			panCentral.PerformLayout();
			panBottom.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
