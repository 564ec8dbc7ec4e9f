/*
 * A WinForms user control that shows a license type and an expiry value in two docked rows: a
 * "License:" caption with the type on top, and an "Exp date:" caption with a date or placeholder
 * below. The appearance properties hold fonts and colors, and the constructor fills them with
 * defaults. Update writes the texts, fonts and colors, then calls _Resize, which fits the
 * control's size to the labels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxreLio.Controls;

public class LicenseData : UserControl
{
    /// <summary>
    /// Shown as the expiry text when the license is expired.
    /// </summary>
    private const string _empty = "-        ";
    /// <summary>
    /// Shown as the expiry text when the license does not expire.
    /// </summary>
    private const string _infinite = "∞      ";

    private const string _catAppearance = "Data Appearance";

    private IContainer components;
    private Panel panTop;
    private Panel panBottom;
    private Label lLicType;
    private Label lLic;
    private Label lExpDate;
    private PictureBox pbExpDate;
    private Label lExp;

    [Browsable(true)]
    [Category(_catAppearance)]
    public Font DataFont { get; set; }

    [Browsable(true)]
    [Category(_catAppearance)]
    public Font TextFont { get; set; }

    [Browsable(true)]
    [Category(_catAppearance)]
    public Color ActiveColor { get; set; }

    [Browsable(true)]
    [Category(_catAppearance)]
    public Color ExpiredColor { get; set; }

    [Browsable(true)]
    [Category(_catAppearance)]
    public Color TextColor { get; set; }

    [Browsable(true)]
    [Category(_catAppearance)]
    public Image InfiniteImage { get; set; }

    /// <summary>
    /// Divisor for the gap height: _Resize adds lLic.Height / GapRate to the control height, and it
    /// turns 0 into 1.
    /// </summary>
    [Browsable(true)]
    [Category(_catAppearance)]
    public byte GapRate { get; set; }

    public LicenseData()
    {
        this.InitializeComponent();
        this.TextFont = lLic.Font;
        this.DataFont = lLicType.Font;
        this.ActiveColor = Color.Lime;
        this.ExpiredColor = Color.Red;
        this.TextColor = Color.White;
        this.GapRate = 5;
        this._Resize();
    }

    /// <summary>
    /// Width is the wider of the two label rows. Height is both data labels plus a gap, e.g. 15 +
    /// 15 + 15 / 5 = 33.
    /// </summary>
    private void _Resize()
    {
        // Keeps the height formula below from dividing by zero.
        if (this.GapRate == 0)
        {
            this.GapRate = 1;
        }

        this.Width = this.lLic.Width + this.lLicType.Width;
        if (this.Width < this.lExp.Width + this.lExpDate.Width)
        {
            this.Width = this.lExp.Width + this.lExpDate.Width;
        }
        this.Height = this.lLicType.Height + this.lExpDate.Height + this.lLic.Height / this.GapRate;

        this.pbExpDate.Image = InfiniteImage;
        this.pbExpDate.SizeMode = PictureBoxSizeMode.Zoom;
        this.pbExpDate.Height = this.lExp.Height;
        this.pbExpDate.Width = this.pbExpDate.Height;
        if (InfiniteImage != null)
        {
            // Keeps the image's aspect ratio at the label height, e.g. a 64x32 image at height 15
            // gets width 64 * 15 / 32 = 30.
            this.pbExpDate.Width = InfiniteImage.Width * pbExpDate.Height / InfiniteImage.Height;
        }
        Point pt = this.lExpDate.Location;
        // Keeps the date label's Y and centers the picture box under the type label.
        pt.X = this.lLicType.Location.X + (this.lLicType.Width - pbExpDate.Width) / 2;
        this.pbExpDate.Location = pt;

        this.panTop.Height = this.lLicType.Height;
        this.panBottom.Height = this.lLicType.Height;

        this.Invalidate();
    }

    /// <summary>
    /// An expired license takes precedence over an infinite one. The date uses the current
    /// culture's short format. licenseType must not be null.
    /// </summary>
    public void Update(DateTime validUntil, string licenseType, bool infinite, bool expired)
    {
        this.pbExpDate.Visible = false;
        this.lExpDate.Visible = true;
        if (expired)
            this.lExpDate.Text = _empty;
        else if (infinite)
            this.lExpDate.Text = _infinite.ToUpper();
        else
            this.lExpDate.Text = validUntil.ToShortDateString().ToUpper();

        this.lLicType.Text = licenseType.ToUpper();

        this.lLic.Font = this.TextFont;
        this.lLic.ForeColor = this.TextColor;
        this.lExp.Font = this.TextFont;
        this.lExp.ForeColor = this.TextColor;

        this.lLicType.Font = this.DataFont;
        this.lLicType.ForeColor = expired ? this.ExpiredColor : this.ActiveColor;
        // The expiry text copies the type label's font and color, so both values switch to
        // ExpiredColor together.
        this.lExpDate.Font = this.lLicType.Font;
        this.lExpDate.ForeColor = this.lLicType.ForeColor;

        // Text changes resize the AutoSize labels, so the control size is recomputed here.
        this._Resize();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.panTop = new Panel();
        this.lLicType = new Label();
        this.lLic = new Label();
        this.panBottom = new Panel();
        this.lExpDate = new Label();
        this.pbExpDate = new PictureBox();
        this.lExp = new Label();
        this.panTop.SuspendLayout();
        this.panBottom.SuspendLayout();
        ((ISupportInitialize)this.pbExpDate).BeginInit();
        this.SuspendLayout();

        this.panTop.BackColor = Color.Transparent;
        this.panTop.Controls.Add(this.lLicType);
        this.panTop.Controls.Add(this.lLic);
        this.panTop.Dock = DockStyle.Top;
        this.panTop.Location = new Point(0, 0);
        this.panTop.Name = "panTop";
        this.panTop.Size = new Size(280, 39);
        this.panTop.TabIndex = 0;

        this.lLicType.AutoSize = true;
        this.lLicType.Dock = DockStyle.Right;
        this.lLicType.Font = new Font("Segoe UI", 9f, FontStyle.Bold, GraphicsUnit.Point);
        this.lLicType.Location = new Point(252, 0);
        this.lLicType.Name = "lLicType";
        this.lLicType.Size = new Size(28, 15);
        this.lLicType.TabIndex = 1;
        this.lLicType.Text = "VAL";

        this.lLic.AutoSize = true;
        this.lLic.Dock = DockStyle.Left;
        this.lLic.Location = new Point(0, 0);
        this.lLic.Name = "lLic";
        this.lLic.Size = new Size(52, 15);
        this.lLic.TabIndex = 0;
        this.lLic.Text = "License: ";

        this.panBottom.Controls.Add(this.lExpDate);
        this.panBottom.Controls.Add(this.pbExpDate);
        this.panBottom.Controls.Add(this.lExp);
        this.panBottom.Dock = DockStyle.Bottom;
        this.panBottom.Location = new Point(0, 57);
        this.panBottom.Name = "panBottom";
        this.panBottom.Size = new Size(280, 42);
        this.panBottom.TabIndex = 1;

        this.lExpDate.AutoSize = true;
        this.lExpDate.Dock = DockStyle.Right;
        this.lExpDate.Location = new Point(242, 0);
        this.lExpDate.Name = "lExpDate";
        this.lExpDate.Size = new Size(38, 15);
        this.lExpDate.TabIndex = 2;
        this.lExpDate.Text = "label1";

        this.pbExpDate.Location = new Point(249, 0);
        this.pbExpDate.Name = "pbExpDate";
        this.pbExpDate.Size = new Size(31, 42);
        this.pbExpDate.SizeMode = PictureBoxSizeMode.Zoom;
        this.pbExpDate.TabIndex = 1;
        this.pbExpDate.TabStop = false;

        this.lExp.AutoSize = true;
        this.lExp.Dock = DockStyle.Left;
        this.lExp.Location = new Point(0, 0);
        this.lExp.Name = "lExp";
        this.lExp.Size = new Size(58, 15);
        this.lExp.TabIndex = 0;
        this.lExp.Text = "Exp date: ";

        this.AutoScaleDimensions = new SizeF(7f, 15f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.Transparent;
        this.Controls.Add(this.panBottom);
        this.Controls.Add(this.panTop);
        this.Name = "LicenseData";
        this.Size = new Size(280, 99);
        this.panTop.ResumeLayout(false);
        this.panTop.PerformLayout();
        this.panBottom.ResumeLayout(false);
        this.panBottom.PerformLayout();
        ((ISupportInitialize)this.pbExpDate).EndInit();
        this.ResumeLayout(false);
    }
}
