using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WinForms = System.Windows.Forms;
using Commands;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System;

namespace IxreLio
{
    /// <summary>
    /// Base class for launcher pages; Launcher must be assigned before any member that logs through
    /// it is used.
    /// </summary>
    public class LauncherPage : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Pairs a display name with an integer id; without an explicit id the item gets
        /// _select_tag.
        /// </summary>
        protected class CBStringItem : NamedItem<int>
        {
            public CBStringItem(string name, int id = _select_tag) : base(id, name)
            {
            }
        }

        protected LauncherPage()
        {
        }

        /// <summary>
        /// Id -1 marks an item that carries no real id.
        /// </summary>
        protected const int _select_tag = -1;

        public IxreLio Launcher { get; set; }

        /// <summary>
        /// Decodes the bytes into a new Bitmap and shows it; on undecodable data the box keeps its
        /// previous image and the failure is only logged.
        /// </summary>
        protected void SetPictureBoxImage(System.Windows.Forms.PictureBox pb, byte[] image)
        {
            try
            {
                Bitmap bitmap;
                using (var ms = new MemoryStream(image))
                {
                    bitmap = new Bitmap(ms);
                }
                pb.Image = bitmap;
            }
            catch (Exception ex)
            {
                // Launcher must be set here, or this logging line itself throws.
                Launcher.Settings.Log($"SetPictureBoxImage: Invalid image data, {ex.Message}");
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "LauncherPage";
            Size = new Size(248, 193);
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Button drawn as a flat fill whose colour follows the mouse: base colour, 40 lighter on
    /// hover, 40 darker while held, with the text centred.
    /// </summary>
    public class FlatButton : System.Windows.Forms.Button
    {
        public FlatButton() : base()
        {
            // Each channel is shifted and clamped, e.g. (100, 60, 20) gives (140, 100, 60) on
            // hover and (60, 20, 0) when pressed.
            m_mouseOver = new SolidBrush(Build(AppearanceSettings.ButtonPressed, _shift));
            m_pressed = new SolidBrush(Build(AppearanceSettings.ButtonPressed, -_shift));
            // m_main is set by its field initialiser, which runs before this constructor body, so
            // it is not null here.
            m_currentBrush = m_main;
            MouseLeave += new EventHandler(FlatButton_MouseLeave);
            MouseMove += new MouseEventHandler(FlatButton_MouseMove);
            MouseDown += new MouseEventHandler(FlatButton_MouseDown);
            MouseUp += new MouseEventHandler(FlatButton_MouseUp);

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
        }

        const byte _shift = 40;
        SolidBrush m_main = new SolidBrush(AppearanceSettings.ButtonPressed);
        SolidBrush m_mouseOver;
        SolidBrush m_pressed;
        System.Drawing.Brush m_currentBrush;
        SolidBrush m_disabledText = new SolidBrush(AppearanceSettings.DisabledTextColor);
        SolidBrush m_enabledText = new SolidBrush(Color.White);
        System.Drawing.StringFormat sf = new StringFormat();

        /// <summary>
        /// Clamps to 0..255 so a shifted channel stays in the range Color.FromArgb accepts instead
        /// of throwing.
        /// </summary>
        int Add(int l, int r)
        {
            int result = l + r;
            if (result < 0)
                result = 0;
            if (result > 255)
                result = 255;
            return result;
        }

        /// <summary>
        /// FromArgb with three components yields an opaque colour, so any alpha in the input is
        /// dropped.
        /// </summary>
        Color Build(Color color, int shift)
        {
            int red = Add(color.R, shift);
            int green = Add(color.G, shift);
            int blue = Add(color.B, shift);
            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        void FlatButton_MouseLeave(object sender, EventArgs e)
        {
            // While the button is held, leaving or moving keeps the pressed look; only MouseUp
            // releases it.
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_main;
        }

        void FlatButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_mouseOver;
        }

        void FlatButton_MouseDown(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_pressed;
        }

        /// <summary>
        /// The other handlers only swap the brush for the next paint; this one forces a repaint
        /// after release.
        /// </summary>
        void FlatButton_MouseUp(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_main;
            Invalidate();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // When disabled, the mouse state is ignored: base fill with the disabled text colour.
            if (Enabled)
            {
                pevent.Graphics.FillRectangle(m_currentBrush, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, m_enabledText, ClientRectangle, sf);
            }
            else
            {
                pevent.Graphics.FillRectangle(m_main, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, m_disabledText, ClientRectangle, sf);
            }
        }
    }

    /// <summary>
    /// Same flat button, but filled with a horizontal gradient between the main-menu start and end
    /// colours.
    /// </summary>
    public class FlatGradientButton : System.Windows.Forms.Button
    {
        public FlatGradientButton()
        {
            MouseLeave += new EventHandler(FlatGradientButton_MouseLeave);
            MouseMove += new MouseEventHandler(FlatGradientButton_MouseMove);
            MouseDown += new MouseEventHandler(FlatGradientButton_MouseDown);
            MouseUp += new MouseEventHandler(FlatGradientButton_MouseUp);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
        }

        const byte _gradient_shift = 40;
        System.Drawing.Drawing2D.LinearGradientBrush m_main;
        System.Drawing.Drawing2D.LinearGradientBrush m_mouseOver;
        System.Drawing.Drawing2D.LinearGradientBrush m_pressed;
        Pen m_frame = new Pen(AppearanceSettings.Frame, 2);
        SolidBrush m_disabledText = new SolidBrush(AppearanceSettings.Frame);
        SolidBrush m_enabledText = new SolidBrush(Color.White);
        SolidBrush m_disabled = new SolidBrush(AppearanceSettings.MainColor);
        StringFormat sf = new StringFormat();
        /// <summary>
        /// Until Create runs, the button paints as a solid Frame-coloured block.
        /// </summary>
        Brush m_currentBrush = new SolidBrush(AppearanceSettings.Frame);

        int Add(int l, int r)
        {
            int result = l + r;
            if (result < 0)
                result = 0;
            if (result > 255)
                result = 255;
            return result;
        }

        Color Build(Color color, int shift)
        {
            int red = Add(color.R, shift);
            int green = Add(color.G, shift);
            int blue = Add(color.B, shift);
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Call after the button has its final size and before it receives mouse events: the
        /// brushes span ClientRectangle as it is now and are not rebuilt on resize, and until this
        /// runs the three gradient brushes are null.
        /// </summary>
        public void Create()
        {
            m_main = new LinearGradientBrush(ClientRectangle, AppearanceSettings.MainMenuGradientStart, AppearanceSettings.MainMenuGradientEnd, LinearGradientMode.Horizontal);
            // Hover lightens both gradient ends by 40 per channel and pressed darkens them by 40,
            // clamped to 0..255.
            Color start = Build(AppearanceSettings.MainMenuGradientStart, _gradient_shift);
            Color end = Build(AppearanceSettings.MainMenuGradientEnd, _gradient_shift);
            m_mouseOver = new LinearGradientBrush(ClientRectangle, start, end, LinearGradientMode.Horizontal);
            start = Build(AppearanceSettings.MainMenuGradientStart, -_gradient_shift);
            end = Build(AppearanceSettings.MainMenuGradientEnd, -_gradient_shift);
            m_pressed = new LinearGradientBrush(ClientRectangle, start, end, LinearGradientMode.Horizontal);
            m_currentBrush = m_main;
        }

        void FlatGradientButton_MouseLeave(object sender, EventArgs e)
        {
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_main;
        }

        void FlatGradientButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_mouseOver;
        }

        void FlatGradientButton_MouseDown(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_pressed;
        }

        void FlatGradientButton_MouseUp(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_main;
            Invalidate();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (Enabled)
            {
                pevent.Graphics.FillRectangle(m_currentBrush, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, m_enabledText, ClientRectangle, sf);
            }
            else
            {
                // Disabled look is a solid main colour inside a 2-px frame, with Frame-coloured
                // text.
                pevent.Graphics.FillRectangle(m_disabled, ClientRectangle);
                pevent.Graphics.DrawRectangle(m_frame, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, m_disabledText, ClientRectangle, sf);
            }
        }
    }

    /// <summary>
    /// Button that draws a chevron from two 2-px lines over a solid background.
    /// </summary>
    public class FlatArrowButton : System.Windows.Forms.Button
    {
        const byte _shift = 40;
        const int _width = 2;
        System.Drawing.Pen m_mouseOver;
        System.Drawing.Pen m_pressed;
        System.Drawing.Pen m_currentPen;

        System.Drawing.Point top;
        System.Drawing.Point middle;
        System.Drawing.Point bottom;
        System.Drawing.Point middle2;

        public enum Arrow { Prev, Next };

        /// <summary>
        /// Points come from the current size, so call after sizing; until it is called, every point
        /// is (0,0) and only the background shows.
        /// </summary>
        public void SetDirection(Arrow direction)
        {
            top.Y = 0;
            middle.Y = Height / 2;
            // E.g. Height 20, Prev: lines (Width,0)-(0,10) and (0,9)-(Width,20); the second stroke
            // starts one pixel above the tip.
            middle2.Y = middle.Y - 1;
            bottom.Y = Height;
            switch (direction)
            {
                case Arrow.Prev:
                    {
                        top.X = Width;
                        middle.X = 0;
                        bottom.X = Width;
                        break;
                    }
                case Arrow.Next:
                    {
                        top.X = 0;
                        middle.X = Width;
                        bottom.X = 0;
                        break;
                    }
            }
            middle2.X = middle.X;
        }

        SolidBrush m_bgkBrush = new SolidBrush(AppearanceSettings.MainColor);
        Pen m_disabledPen = new Pen(System.Drawing.Color.Gray, _width);
        Pen m_enabledPen = new Pen(AppearanceSettings.Frame, _width);

        public FlatArrowButton() : base()
        {
            // Hover and pressed pens are the Frame colour shifted by +40 and -40 per channel.
            m_mouseOver = new Pen(Build(m_enabledPen.Color, _shift), _width);
            m_pressed = new Pen(Build(m_enabledPen.Color, -_shift), _width);
            m_currentPen = m_enabledPen;

            MouseLeave += new EventHandler(FlatArrowButton_MouseLeave);
            MouseMove += new MouseEventHandler(FlatArrowButton_MouseMove);
            MouseDown += new MouseEventHandler(FlatArrowButton_MouseDown);
            MouseUp += new MouseEventHandler(FlatArrowButton_MouseUp);
        }

        int Add(int l, int r)
        {
            int result = l + r;
            if (result < 0)
                result = 0;
            if (result > 255)
                result = 255;
            return result;
        }

        Color Build(Color color, int shift)
        {
            int red = Add(color.R, shift);
            int green = Add(color.G, shift);
            int blue = Add(color.B, shift);
            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        void FlatArrowButton_MouseLeave(object sender, EventArgs e)
        {
            if (m_currentPen != m_pressed)
                m_currentPen = m_enabledPen;
        }

        void FlatArrowButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_currentPen != m_pressed)
                m_currentPen = m_mouseOver;
        }

        void FlatArrowButton_MouseDown(object sender, MouseEventArgs e)
        {
            m_currentPen = m_pressed;
        }

        void FlatArrowButton_MouseUp(object sender, MouseEventArgs e)
        {
            m_currentPen = m_enabledPen;
            Invalidate();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            pevent.Graphics.FillRectangle(m_bgkBrush, ClientRectangle);
            // A disabled button always draws gray, whatever the mouse state.
            var pen = Enabled ? m_currentPen : m_disabledPen;
            pevent.Graphics.DrawLine(pen, top, middle);
            pevent.Graphics.DrawLine(pen, middle2, bottom);
        }
    }

    /// <summary>
    /// Dropdown built from a read-only text box that shows the choice, a button, and a list box
    /// revealed by growing the control's own Height downward.
    /// </summary>
    public class FlatComboBox : System.Windows.Forms.UserControl
    {
        private System.Drawing.Brush brush;
        private System.ComponentModel.IContainer components;
        private ReadOnlyTextBox textBox;
        private WinForms.ListBox listBox;
        private AutoSizeButton button;

        /// <summary>
        /// Read-only text box that hides the caret whenever it gets focus, so no cursor blinks in
        /// the display field.
        /// </summary>
        public class ReadOnlyTextBox : WinForms.TextBox
        {
            [DllImport("user32.dll")]
            private static extern bool HideCaret(IntPtr hWnd);

            public ReadOnlyTextBox()
            {
                ReadOnly = true;
                GotFocus += new EventHandler(TextBoxGotFocus);
            }

            private void TextBoxGotFocus(object sender, System.EventArgs args)
            {
                HideCaret(Handle);
            }
        }

        public class AutoSizeButton : WinForms.Button
        {
            /// <summary>
            /// The setter stores a copy scaled to the button's current Width x Height; value must
            /// not be null, since DrawImage is given it directly.
            /// </summary>
            public new Image Image
            {
                get
                {
                    return base.Image;
                }
                set
                {
                    Image scaledImage = new Bitmap(Width, Height);

                    using (Graphics scaledGraphics = Graphics.FromImage(scaledImage))
                    {
                        scaledGraphics.DrawImage(value, 0, 0, Width, Height);
                    }

                    base.Image = scaledImage;
                }
            }

            protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
            {
                base.OnPaint(pevent);
                if (!Enabled)
                {
                    // Covers whatever the base painted, image included, with the back colour while
                    // disabled.
                    pevent.Graphics.FillRectangle(new SolidBrush(BackColor), ClientRectangle);
                }
            }
        }

        /// <summary>
        /// SelectedIndexChanged is raised only by SelectItem and by clicking a list item, never by
        /// the hover highlight in listBox_MouseMove.
        /// </summary>
        private static readonly object EVENT_SELECTEDINDEXCHANGED = new object();

        public event EventHandler SelectedIndexChanged
        {
            add
            {
                Events.AddHandler(EVENT_SELECTEDINDEXCHANGED, value);
            }

            remove
            {
                Events.RemoveHandler(EVENT_SELECTEDINDEXCHANGED, value);
            }
        }

        /// <summary>
        /// Hides Control.Enabled and only toggles the text box; button_Click checks textBox.Enabled
        /// and keeps the list closed when it is false.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return textBox.Enabled;
            }
            set
            {
                textBox.Enabled = value;
            }
        }

        /// <summary>
        /// While the list is open, this follows the item under the pointer, not just the last
        /// committed choice.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return listBox.SelectedItem;
            }
        }

        EventArgs m_eventArgs = new System.EventArgs();
        private StringFormat sf = new StringFormat();
        private Pen framePen = new Pen(AppearanceSettings.Frame, 1);
        /// <summary>
        /// -1 until an item has been chosen.
        /// </summary>
        private int m_lastSelectedIndex = -1;

        public FlatComboBox()
            : base()
        {
            InitializeComponent();
            // Owner drawing lets items be drawn centred, using the brush taken from ForeColor
            // below.
            listBox.DrawMode = DrawMode.OwnerDrawFixed;
            listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);
            Arrange();
            // ForeColor is read once here; changing it later does not recolour item text.
            brush = new SolidBrush(listBox.ForeColor);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            var r = ClientRectangle;
            // DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the right
            // and bottom edges inside the client area.
            r.Width -= 1; r.Height -= 1;
            pevent.Graphics.DrawRectangle(framePen, r);
        }

        void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            WinForms.ListBox lb = (System.Windows.Forms.ListBox)sender;
            // Index can be -1, for example when the list has no items; nothing is drawn then.
            if (e.Index > -1)
            {
                var item = lb.Items[e.Index];
                e.DrawBackground();
                e.DrawFocusRectangle();
                float ItemWidth = e.Graphics.MeasureString(item.ToString(), e.Font).Width;
                Rectangle rect = lb.GetItemRectangle(e.Index);
                rect.Width = textBox.Width;
                // Nudges the text right by 1 px per 100 px of measured width, minimum 1: 250 px
                // gives 2, 60 px gives 1.
                rect.X += (int)(ItemWidth / 100) == 0 ? 1 : (int)(ItemWidth / 100);
                e.Graphics.DrawString(item.ToString(), e.Font, brush, rect, sf);
            }
        }

        public void AddItem(object item)
        {
            listBox.Items.Add(item);
        }

        public void SelectItem(int index)
        {
            if (index < 0 || index >= listBox.Items.Count)
                return;
            // Out-of-range indices are ignored without raising the event; the leading space
            // matches the text set on a click.
            textBox.Text = " " + listBox.Items[index].ToString();
            listBox.SelectedIndex = index;
            m_lastSelectedIndex = index;
            // Raised even when the index equals the current selection.
            var _event = (EventHandler)Events[EVENT_SELECTEDINDEXCHANGED];
            if (_event != null)
                _event(this, m_eventArgs);
        }

        public object GetItem(int index)
        {
            if (index < 0 || index >= listBox.Items.Count)
                return null;
            return listBox.Items[index];
        }

        /// <summary>
        /// The text box and the last chosen index are left as they were.
        /// </summary>
        public void Clear()
        {
            listBox.Items.Clear();
            listBox.Height = 0;
        }

        /// <summary>
        /// Lays out the children from the current Font and Width and collapses the control to its
        /// closed height; call again after changing either.
        /// </summary>
        public void Arrange()
        {
            textBox.Font = Font;
            // The extra 3 px leave room for the frame around the text box placed at (1,1).
            Height = textBox.Height + 3;
            textBox.Width = Width - button.Width - 3;
            Point p = button.Location;
            p.X = textBox.Location.X + textBox.Width;
            p.Y = textBox.Location.Y;
            button.Location = p;
            button.Height = textBox.Height;

            // Reassigning runs AutoSizeButton's setter again, rescaling the current image to the
            // new Height.
            button.Image = button.Image;
            button.BackgroundImage = button.Image;

            listBox.Visible = false;
            listBox.Width = Width - 3;
            listBox.Height = 0;
            listBox.Font = textBox.Font;
            listBox.Location = new Point(textBox.Location.X, textBox.Location.Y + textBox.Height);
            Graphics gr = listBox.CreateGraphics();
            // The +0.01 keeps a measurement just under a whole number from truncating one pixel
            // short, e.g. 15.995 gives 16.
            listBox.ItemHeight = (int)(gr.MeasureString("Text", listBox.Font).Height + 0.01);
        }

        /// <summary>
        /// Toggles the list, always starting from the closed height.
        /// </summary>
        void button_Click(object sender, EventArgs e)
        {
            Height = textBox.Height + 3;
            if (!textBox.Enabled)
            {
                listBox.Visible = false;
                return;
            }
            listBox.Visible = !listBox.Visible;
            if (listBox.Visible)
            {
                // An empty list still opens one text-box-height tall; otherwise e.g. 16 px x 5
                // items = 80, so the control grows by 82.
                listBox.Height = listBox.Items.Count == 0 ? textBox.Height : listBox.GetItemHeight(0) * listBox.Items.Count;
                Height += listBox.Height + 2;

                // Coming to the front lets the expanded area draw over siblings. Capturing the
                // mouse routes clicks outside the list to it, and losing capture closes it.
                this.BringToFront();
                listBox.Capture = true;
            }
            else
            {
                // Closing with no item under the pointer restores the last chosen item.
                if (listBox.SelectedIndex == -1)
                    listBox.SelectedIndex = m_lastSelectedIndex;
            }
        }

        void listBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Highlights the item under the pointer, or none when the pointer is past the last
            // item.
            listBox.SelectedIndex = -1;
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                if (listBox.GetItemRectangle(i).Contains(e.X, e.Y))
                {
                    listBox.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Commits the item under the pointer; a click on no item just closes the list.
        /// </summary>
        void listBox_MouseClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                if (listBox.GetItemRectangle(i).Contains(e.X, e.Y))
                {
                    textBox.Text = " " + listBox.Items[i].ToString();
                    listBox.SelectedIndex = i;
                    m_lastSelectedIndex = i;
                    var _event = (EventHandler)Events[EVENT_SELECTEDINDEXCHANGED];
                    if (_event != null)
                        _event(this, m_eventArgs);
                    break;
                }
            }
            listBox.Visible = false;
            Height = textBox.Height + 3;
        }

        void textBox_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The Visible check stops this from reopening the list when capture drops after a click
        /// has already hidden it.
        /// </summary>
        void listBox_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (!listBox.Capture && listBox.Visible)
                button_Click(sender, e);
        }

        /// <summary>
        /// A left-button release on the text opens or closes the list like the button does.
        /// </summary>
        void textBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                button_Click(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlatComboBox));
            textBox = new ReadOnlyTextBox();
            listBox = new WinForms.ListBox();
            button = new AutoSizeButton();
            SuspendLayout();
            // 
            // textBox
            // 
            textBox.BackColor = Color.Black;
            textBox.BorderStyle = BorderStyle.None;
            textBox.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            textBox.ForeColor = Color.White;
            textBox.Location = new Point(1, 1);
            textBox.Name = "textBox";
            textBox.ReadOnly = true;
            textBox.Size = new Size(215, 16);
            textBox.TabIndex = 0;
            textBox.TabStop = false;
            textBox.TextAlign = HorizontalAlignment.Center;
            textBox.MouseDown += new MouseEventHandler(textBox_MouseDown);
            textBox.MouseUp += new MouseEventHandler(textBox_MouseUp);
            // 
            // listBox
            // 
            listBox.BackColor = Color.Black;
            listBox.BorderStyle = BorderStyle.None;
            listBox.ForeColor = Color.White;
            listBox.FormattingEnabled = true;
            listBox.ItemHeight = 15;
            listBox.Location = new Point(0, 31);
            listBox.Name = "listBox";
            listBox.RightToLeft = RightToLeft.No;
            listBox.Size = new Size(218, 75);
            listBox.TabIndex = 2;
            listBox.MouseClick += new MouseEventHandler(listBox_MouseClick);
            listBox.MouseCaptureChanged += new EventHandler(listBox_MouseCaptureChanged);
            listBox.MouseMove += new MouseEventHandler(listBox_MouseMove);
            // 
            // button
            // 
            button.BackColor = Color.Black;
            button.FlatAppearance.BorderColor = Color.Black;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseDownBackColor = Color.Black;
            button.FlatAppearance.MouseOverBackColor = Color.Black;
            button.FlatStyle = FlatStyle.Flat;
            button.Image = (Image)resources.GetObject("button.Image");
            button.Location = new Point(189, -1);
            button.Name = "button";
            button.Size = new Size(26, 26);
            button.TabIndex = 3;
            button.UseVisualStyleBackColor = false;
            button.Click += new EventHandler(button_Click);
            // 
            // FlatComboBox
            // 
            Controls.Add(button);
            Controls.Add(listBox);
            Controls.Add(textBox);
            Name = "FlatComboBox";
            Size = new Size(218, 111);
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Panel with a 2-px Frame-coloured border drawn over its normal painting.
    /// </summary>
    public class FramePanel : System.Windows.Forms.Panel
    {
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            pevent.Graphics.DrawRectangle(framePen, ClientRectangle);
        }

        System.Drawing.Pen framePen = new System.Drawing.Pen(IxreLio.AppearanceSettings.Frame, 2);

        public FramePanel() : base()
        {
        }
    }

    /// <summary>
    /// Progress bar filled with a horizontal gradient, white to black unless SetGradient is called.
    /// </summary>
    public class GradientProgressBar : System.Windows.Forms.ProgressBar
    {
        private Color _start;
        private Color _end;

        public GradientProgressBar()
            : base()
        {
            _start = System.Drawing.Color.White;
            _end = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Does not repaint; the new colours show on the next paint.
        /// </summary>
        public void SetGradient(Color start, Color end)
        {
            _start = start;
            _end = end;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rec = e.ClipRectangle;
            // The fill is Value/Maximum of the width, less 4 for a 2-px inset on each side: 200 px
            // at 50 of 100 gives 96.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - 4;
            if (System.Windows.Forms.ProgressBarRenderer.IsSupported)
                System.Windows.Forms.ProgressBarRenderer.DrawHorizontalBar(e.Graphics, e.ClipRectangle);
            rec.Height = rec.Height - 4;
            // Nothing to fill at low values, and a gradient brush cannot be built on an empty
            // rectangle.
            if (rec.Width <= 0)
                return;
            using (Brush brush
                = new LinearGradientBrush(rec, _start, _end, LinearGradientMode.Horizontal))
            {
                // Drawn at (2,2) to sit inside the bar's border; rec only sizes and positions the
                // gradient.
                e.Graphics.FillRectangle(brush, 2, 2, rec.Width, rec.Height);
            }
        }
    }
}
