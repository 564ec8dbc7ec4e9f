using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WinForms = System.Windows.Forms;
using Commands;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System;
using IxreLio.DORMELIASettings;

namespace IxreLio
{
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
                float itemWidth = e.Graphics.MeasureString(item.ToString(), e.Font).Width;
                Rectangle rect = lb.GetItemRectangle(e.Index);
                rect.Width = textBox.Width;
                // Nudges the text right by 1 px per 100 px of measured width, minimum 1: 250 px
                // gives 2, 60 px gives 1.
                rect.X += (int)(itemWidth / 100) == 0 ? 1 : (int)(itemWidth / 100);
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
            var handler = (EventHandler)Events[EVENT_SELECTEDINDEXCHANGED];
            if (handler != null)
                handler(this, m_eventArgs);
        }

        public int ItemsCount => listBox.Items.Count;

        public Color BorderColor
        {
            get => framePen.Color;
            set => framePen = new Pen(value, framePen.Width);
        }

        public int BorderThickness
        {
            get => (int)framePen.Width;
            set => framePen = new Pen(framePen.Color, value);
        }

        /// <summary>
        /// Space between the drop-down button's edge and its arrow.
        /// </summary>
        public int TriangleGap
        {
            get => button.Padding.All;
            set => button.Padding = new Padding(value);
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
            // Measured on the screen: the list's own window, made this early, would be left
            // outside the form under Mono.
            Graphics gr = Graphics.FromHwnd(IntPtr.Zero);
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
                    var handler = (EventHandler)Events[EVENT_SELECTEDINDEXCHANGED];
                    if (handler != null)
                        handler(this, m_eventArgs);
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
}
