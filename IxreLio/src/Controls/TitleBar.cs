/*
 * Title bar for a borderless window: a panel holding a caption label and flat close and minimize
 * buttons, which also lets the user drag the owning form around. A left-button press on the panel
 * or the caption records an anchor point, mouse moves shift MainWindow by the distance from that
 * point, and mouse up ends the drag. Button clicks are passed on through OnClose and OnMinimize.
 * ArrangeButtons places the controls and sets their colors on every layout pass and after
 * SetCaption.
 */
namespace IxreLio.Controls
{
    public class TitleBar : Panel
    {
        /// <summary>
        /// Form moved by a drag; set it before the user drags with the left button, because
        /// TitleBar_MouseMove reads it without a check.
        /// </summary>
        public Form MainWindow { get; set; }
        int m_X;
        int m_Y;
        bool m_move;

        public delegate void _OnButton();
        /// <summary>
        /// Both events start with an empty handler, so the button clicks can raise them even when
        /// nobody has subscribed.
        /// </summary>
        public event _OnButton OnClose = () => { };
        public event _OnButton OnMinimize = () => { };

        /// <summary>
        /// How much lighter the buttons get under the mouse, and darker when pressed.
        /// </summary>
        public int ColorShift { get; set; }
        public bool ShowMinimize { get => m_minimize.Visible; set => m_minimize.Visible = value; }
        public int MinimizeCloseGap { get; set; }

        readonly Label m_caption = new Label();
        readonly Button m_close = new Button();
        readonly Button m_minimize = new Button();

        public TitleBar()
        {
            m_move = false;
            MouseDown += TitleBar_MouseDown;
            MouseMove += TitleBar_MouseMove;
            MouseUp += TitleBar_MouseUp;

            m_caption.AutoSize = true;
            m_caption.ForeColor = Color.White;
            m_caption.BackColor = Color.Transparent;
            // The caption covers part of the panel, so its mouse events are forwarded, letting a
            // drag start from the text as well.
            m_caption.MouseDown += (s, e) => TitleBar_MouseDown(s, e);
            m_caption.MouseMove += (s, e) => TitleBar_MouseMove(s, e);
            m_caption.MouseUp += (s, e) => TitleBar_MouseUp(s, e);
            foreach (Button b in new[] { m_minimize, m_close })
            {
                b.FlatStyle = FlatStyle.Flat;
                b.FlatAppearance.BorderSize = 0;
                b.ForeColor = Color.White;
                b.TabStop = false;
                b.Paint += Button_Paint;
                Controls.Add(b);
            }
            m_close.Click += (s, e) => OnClose();
            m_minimize.Click += (s, e) => OnMinimize();
            Controls.Add(m_caption);
            Layout += (s, e) => ArrangeButtons();
        }

        public void SetCaption(string caption, Font font)
        {
            m_caption.Text = caption;
            m_caption.Font = font;
            ArrangeButtons();
        }

        /// <summary>
        /// Both buttons are squares as tall as the panel. With Width 300, Height 30 and a gap of 4,
        /// close goes at x 270, minimize at x 236 and the caption at x 10, centred vertically.
        /// Hover and press colors come from BackColor and ColorShift only here, so a change to
        /// either shows after the next layout or SetCaption.
        /// </summary>
        private void ArrangeButtons()
        {
            int size = Height;
            m_close.Bounds = new Rectangle(Width - size, 0, size, size);
            m_minimize.Bounds = new Rectangle(Width - 2 * size - MinimizeCloseGap, 0, size, size);
            m_caption.Location = new Point(Height / 3, (Height - m_caption.Height) / 2);
            foreach (Button b in new[] { m_minimize, m_close })
            {
                b.BackColor = BackColor;
                b.FlatAppearance.MouseOverBackColor = DORMELIASettings.AppearanceSettings.Build(BackColor, ColorShift);
                b.FlatAppearance.MouseDownBackColor = DORMELIASettings.AppearanceSettings.Build(BackColor, -ColorShift);
            }
        }

        /// <summary>
        /// A cross on the close button and a bar on the minimize button.
        /// </summary>
        private void Button_Paint(object? sender, PaintEventArgs e)
        {
            Button b = (Button)sender!;
            // The margin is a third of the height: on a 30-pixel button m is 10, so the cross runs
            // from (10,10) to (Width-10,20).
            int m = b.Height / 3;
            using (Pen pen = new Pen(Color.White, 2))
            {
                if (b == m_close)
                {
                    e.Graphics.DrawLine(pen, m, m, b.Width - m, b.Height - m);
                    e.Graphics.DrawLine(pen, b.Width - m, m, m, b.Height - m);
                }
                else
                    e.Graphics.DrawLine(pen, m, b.Height - m, b.Width - m, b.Height - m);
            }
        }

        private void TitleBar_MouseUp(object? sender, MouseEventArgs e)
        {
            m_move = false;
        }

        private void TitleBar_MouseMove(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && m_move)
            {
                Point location = MainWindow.Location;
                // The offset is the cursor's distance from the press point. As the window follows
                // the cursor, the cursor returns near that point, so each move shifts the window
                // by how far the mouse went. Pressed at (40,10) and now at (45,12), the window
                // moves 5 right and 2 down.
                location.Offset(e.X - m_X, e.Y - m_Y);
                MainWindow.Location = location;
            }
        }

        private void TitleBar_MouseDown(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_move = true;
                m_X = e.X;
                m_Y = e.Y;
            }
        }
    }
}
