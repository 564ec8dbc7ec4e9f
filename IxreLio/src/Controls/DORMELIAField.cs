/*
 * A user control that shows a caption above a row holding a label, a borderless text box and an
 * action button, laid out from designer-editable font, text and size properties. Those properties
 * are only stored until UpdateState copies them onto the child controls and recomputes sizes and
 * positions. The Resize handler calls UpdateState, so code that changes properties at run time
 * must call it itself. SetValue loads a value and records it as the original. After that, every
 * text change decides again whether the button is enabled, and a click or a bare Enter raises
 * OnClicked.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

#pragma warning disable CS8602 // We know for sure at this point that the value CAN'T be null here.

namespace IxreLio.Controls {
	public class DORMELIAField : UserControl {
		/// <summary>
		/// The font and text properties start from the designer values of the child controls, so
		/// calling UpdateState before any property is set keeps the designer look.
		/// </summary>
		public DORMELIAField() {
			InitializeComponent();
			LabelFont = lName.Font;
			Label = lName.Text;
			ValueFont = tbValue.Font;
			HeightGap = 1;
			ButtonWidth = 100;
			ButtonCaption = btnAction.Text;
			ButtonFont = btnAction.Font;
			CaptionFont = lCaption.Font;
			CaptionText = lCaption.Text;
			OriginalValue = tbValue.Text;
			DisableIfEmptyOnly = false;
			ValidateMail = false;
		}

		private const string _catCaptionProps = "Caption properties";
		[Browsable(true), Category(_catCaptionProps)]
		public Font CaptionFont { get; set; }
		[Browsable(true), Category(_catCaptionProps)]
		public string CaptionText { get; set; }
		private const string _catTextProps = "Text properties";
		[Browsable(true), Category(_catTextProps)]
		public Font LabelFont { get; set; }
		[Browsable(true), Category(_catTextProps)]
		public string Label { get; set; }
		[Browsable(true), Category(_catTextProps)]
		public Font ValueFont { get; set; }
		[Browsable(true), Category(_catTextProps)]
		public int HeightGap { get; set; }
		[Browsable(true), Category(_catTextProps)]
		public bool ValidateMail { get; set; }
		private const string _catButtonProps = "Button properties";
		[Browsable(true), Category(_catButtonProps)]
		public int ButtonWidth { get; set; }
		[Browsable(true), Category(_catButtonProps)]
		public string ButtonCaption { get; set; }
		[Browsable(true), Category(_catButtonProps)]
		public Font ButtonFont { get; set; }
		private const double _button_gap = 0.125; // Percentage of the button width to use as gap
		private const double _caption_gap = 0.25; // Percentage of a given text height to use gaps above and below it

		public string Value => tbValue.Text;
		private string OriginalValue { get; set; }
		private bool DisableIfEmptyOnly { get; set; }
		public delegate void _OnClicked();
		public event _OnClicked OnClicked = delegate { };

		public void UpdateState() {
			lName.Font = LabelFont;
			lName.Text = Label;
			lCaption.Font = CaptionFont;
			lCaption.Text = CaptionText;
			lCaption.ForeColor = Color.White;
			tbValue.BackColor = panValue.BackColor;
			tbValue.Font = ValueFont;
			btnAction.Font = ButtonFont;
			btnAction.Text = ButtonCaption;
			btnAction.Width = ButtonWidth;
			BackColor = Color.Transparent;
			panBottom.BackColor = BackColor;
			// The caption band is the caption height plus 25 percent. For a 15-pixel caption, 15 *
			// 1.25 = 18.75, which truncates to 18. The added 0.001 keeps a product that should be
			// whole from truncating one pixel low.
			int caption_height = (int)(lCaption.Height * (1.0 + _caption_gap) + 0.001);
			// The height is the caption band plus the taller of label and text box, plus HeightGap
			// above and below. For example, 18 + max(15, 16) + 2 * 1 = 36.
			int p_height = caption_height + Math.Max(lName.Height, tbValue.Height) + 2 * HeightGap;
			// Assigning Height raises Resize, which calls UpdateState again. That nested call
			// finds the height already equal and does not assign it, so the recursion stops.
			if (Height != p_height) {
				Height = p_height;
			}
			Point p_location = lCaption.Location; // Set the location of the caption
			p_location.X = (Width - lCaption.Width) / 2;
			p_location.Y = 0;
			lCaption.Location = p_location;
			panBottom.Height = p_height - caption_height;
			// The value panel is docked left and the button is docked right, so the space left
			// between them is 12.5 percent of the button width. With Width 657 and ButtonWidth
			// 100, this gives 657 - 112 = 545.
			panValue.Width = Width - (int)(ButtonWidth * (1.0 + _button_gap) + 0.001);
			p_location = lName.Location;
			p_location.X = 0;
			p_location.Y = (panBottom.Height - lName.Height) / 2;
			lName.Location = p_location;
			// The text box starts right after the label and fills the rest of the value panel.
			p_location.X += lName.Width;
			p_location.Y = (panBottom.Height - tbValue.Height) / 2;
			tbValue.Location = p_location;
			tbValue.Width = panValue.Width - lName.Width;
		}

		private void DORMELIAField_Resize(object sender, EventArgs e) {
			UpdateState();
		}

		private System.ComponentModel.DataAnnotations.EmailAddressAttribute m_mailValidator 
			= new System.ComponentModel.DataAnnotations.EmailAddressAttribute();

		/// <summary>
		/// With enableButton, the caller sets the initial button state directly. With
		/// disableIfEmptyOnly, later edits only disable the button when the text is empty, skipping
		/// the mail and changed-value checks.
		/// </summary>
		public void SetValue(string value, bool enableButton, bool disableIfEmptyOnly) {
			// OriginalValue is set before Text, so a TextChanged raised here compares against the
			// new value. The button state is set last, so TextChanged does not override it.
			OriginalValue = value;
			tbValue.Text = value;
			DisableIfEmptyOnly = disableIfEmptyOnly;
			btnAction.Enabled = enableButton;
		}
		/// <summary>
		/// Any exception thrown by the validator counts as an invalid address.
		/// </summary>
		private bool IsValidEmail(string email) {
			try {
				return m_mailValidator.IsValid(email);
			} catch { return false; }
		}
		private void btnAction_Click(object sender, EventArgs e) {
			OnClicked();
		}

		/// <summary>
		/// The rules are applied in order. Empty text disables the button. In empty-only mode, any
		/// non-empty text enables it. With ValidateMail, an invalid address disables it. Otherwise
		/// the button is enabled only if the text differs from OriginalValue, so retyping the
		/// loaded value disables it again.
		/// </summary>
		private void tbValue_TextChanged(object sender, EventArgs e) {
			btnAction.Enabled = tbValue.Text.Length > 0;
			if (DisableIfEmptyOnly || !btnAction.Enabled) {
				return;
			}
			if (ValidateMail && !IsValidEmail(tbValue.Text)) {
				btnAction.Enabled = false;
				return;
			}
			btnAction.Enabled = tbValue.Text != OriginalValue;
		}

		/// <summary>
		/// Ctrl+V is pasted explicitly and marked handled. Enter acts as a click only when the
		/// button is enabled and no modifier is held, so Enter follows the same rules as the
		/// button.
		/// </summary>
		private void tbValue_KeyDown(object sender, KeyEventArgs e) {
			if (e.Control && e.KeyCode == Keys.V) {
				tbValue.Paste();
				e.Handled = true;
				return;
			}
			if (e.KeyCode == Keys.Enter && btnAction.Enabled && !e.Control && !e.Alt && !e.Shift) {
				e.Handled = true;
				btnAction_Click(sender, e);
				return;
			}
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lName;
		private OnlyEnglishTextBox tbValue;
		private System.Windows.Forms.Panel panValue;
		private FlatButton btnAction;
		private System.Windows.Forms.Panel panBottom;
		private System.Windows.Forms.Label lCaption;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// These designer positions and sizes are overwritten by UpdateState. This method also
		/// wires the text, key, click and resize handlers.
		/// </summary>
		private void InitializeComponent() {
			lName = new System.Windows.Forms.Label();
			tbValue = new OnlyEnglishTextBox();
			panValue = new System.Windows.Forms.Panel();
			btnAction = new FlatButton();
			panBottom = new System.Windows.Forms.Panel();
			lCaption = new System.Windows.Forms.Label();
			panValue.SuspendLayout();
			panBottom.SuspendLayout();
			SuspendLayout();
			// lName
			lName.AutoSize = true;
			lName.BackColor = Color.Transparent;
			lName.ForeColor = Color.White;
			lName.Location = new Point(17, 11);
			lName.Name = "lName";
			lName.Size = new Size(38, 15);
			lName.TabIndex = 0;
			lName.Text = "label1";
			lName.TextAlign = ContentAlignment.MiddleCenter;
			// tbValue
			tbValue.BorderStyle = BorderStyle.None;
			tbValue.ForeColor = Color.White;
			tbValue.Location = new Point(98, 10);
			tbValue.Name = "tbValue";
			tbValue.Size = new Size(334, 16);
			tbValue.TabIndex = 1;
			tbValue.TextChanged += new EventHandler(tbValue_TextChanged);
			tbValue.KeyDown += new KeyEventHandler(tbValue_KeyDown);
			// panValue
			panValue.BackColor = Color.Black;
			panValue.Controls.Add(lName);
			panValue.Controls.Add(tbValue);
			panValue.Dock = DockStyle.Left;
			panValue.Location = new Point(0, 0);
			panValue.Name = "panValue";
			panValue.Size = new Size(483, 67);
			panValue.TabIndex = 2;
			// btnAction
			btnAction.Dock = DockStyle.Right;
			btnAction.Location = new Point(540, 0);
			btnAction.Name = "btnAction";
			btnAction.Size = new Size(117, 67);
			btnAction.TabIndex = 3;
			btnAction.Text = "flatButton1";
			btnAction.UseVisualStyleBackColor = true;
			btnAction.Click += new EventHandler(btnAction_Click);
			// panBottom
			panBottom.Controls.Add(panValue);
			panBottom.Controls.Add(btnAction);
			panBottom.Dock = DockStyle.Bottom;
			panBottom.Location = new Point(0, 73);
			panBottom.Name = "panBottom";
			panBottom.Size = new Size(657, 67);
			panBottom.TabIndex = 4;
			// lCaption
			lCaption.AutoSize = true;
			lCaption.ForeColor = Color.White;
			lCaption.Location = new Point(284, 0);
			lCaption.Name = "lCaption";
			lCaption.Size = new Size(38, 15);
			lCaption.TabIndex = 5;
			lCaption.Text = "label1";
			// DORMELIAField
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(lCaption);
			Controls.Add(panBottom);
			Name = "DORMELIAField";
			Size = new Size(657, 140);
			Resize += new EventHandler(DORMELIAField_Resize);
			panValue.ResumeLayout(false);
			panValue.PerformLayout();
			panBottom.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
