/*
 * Custom WinForms controls drawn in AppearanceSettings colors: a base page for launcher screens,
 * three owner-drawn buttons, a framed panel and a gradient progress bar. Each button keeps one
 * current brush or pen field, which its MouseMove, MouseLeave, MouseDown and MouseUp handlers
 * switch between a normal, a hover and a pressed variant, and OnPaint draws with whatever is
 * current. The hover and pressed variants are the base color shifted 40 up or down on each RGB
 * channel. FlatGradientButton needs Create, and FlatArrowButton needs SetDirection, once their
 * size is final, because both capture Width, Height or ClientRectangle at the moment they run.
 */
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
    /// Base for launcher pages; the protected constructor lets only subclasses be created. The
    /// catch path in SetPictureBoxImage reads Launcher.Settings, so Launcher must be set before bad
    /// image data is passed.
    /// </summary>
    public class LauncherPage : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Combo-box entry pairing a display name with an int id; the base constructor takes the
        /// two in the opposite order, id first.
        /// </summary>
        protected class CBStringItem : NamedItem<int>
        {
            /// <summary>
            /// Leaving id out tags the item with _select_tag, which is -1.
            /// </summary>
            public CBStringItem(string name, int id = _select_tag) : base(id, name)
            {
            }
        }

        protected LauncherPage()
        {
        }

        protected const int _select_tag = -1;

        public IxreLio Launcher { get; set; }

        /// <summary>
        /// Decodes image bytes into pb.Image. Undecodable or null data leaves the box's image
        /// unchanged and only writes a log line with the exception message.
        /// </summary>
        protected void SetPictureBoxImage(System.Windows.Forms.PictureBox pb, byte[] image)
        {
            try
            {
                Bitmap bitmap;
                // A bitmap read from a stream needs it while it lives, so a copy is kept.
                using (var ms = new MemoryStream(image))
                using (var source = new Bitmap(ms))
                {
                    bitmap = new Bitmap(source);
                }
                pb.Image = bitmap;
            }
            catch (Exception ex)
            {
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
    /// Solid button whose fill lightens on hover and darkens while pressed; text is drawn centered,
    /// white when enabled and in DisabledTextColor otherwise.
    /// </summary>
    public class FlatButton : System.Windows.Forms.Button
    {
        public FlatButton() : base()
        {
            // Field initializers have already created m_main, so the hover brush is ButtonPressed
            // lightened by 40 per channel and the pressed brush is the same color darkened by 40.
            m_mouseOver = new SolidBrush(Build(AppearanceSettings.ButtonPressed, _shift));
            m_pressed = new SolidBrush(Build(AppearanceSettings.ButtonPressed, -_shift));
            m_currentBrush = m_main;
            MouseLeave += new EventHandler(FlatButton_MouseLeave);
            MouseMove += new MouseEventHandler(FlatButton_MouseMove);
            MouseDown += new MouseEventHandler(FlatButton_MouseDown);
            MouseUp += new MouseEventHandler(FlatButton_MouseUp);

            // Centering on both axes puts the text in the middle of ClientRectangle when OnPaint
            // draws it.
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
        /// Adds, then clamps the sum to the 0–255 range of a color channel: 230 + 40 gives 255, and
        /// 20 - 40 gives 0.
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
        /// Shifts R, G and B by the same amount through Add; alpha is not carried over, so the
        /// result is opaque. Example: (100, 200, 240) shifted by 40 becomes (140, 240, 255).
        /// </summary>
        Color Build(Color color, int shift)
        {
            int red = Add(color.R, shift);
            int green = Add(color.G, shift);
            int blue = Add(color.B, shift);
            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// After a press, leaving the button keeps the pressed look until MouseUp; otherwise the
        /// normal brush comes back.
        /// </summary>
        void FlatButton_MouseLeave(object sender, EventArgs e)
        {
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_main;
        }

        /// <summary>
        /// Any movement over the button selects the hover brush unless a press is in progress.
        /// </summary>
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
        /// Release always returns to the normal brush, even with the pointer still over the button,
        /// and is the only handler here that calls Invalidate.
        /// </summary>
        void FlatButton_MouseUp(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_main;
            Invalidate();
        }

        /// <summary>
        /// The full-area fill covers whatever the base Button painted; a disabled button ignores
        /// the mouse state and uses the normal fill.
        /// </summary>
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
                pevent.Graphics.FillRectangle(m_main, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, m_disabledText, ClientRectangle, sf);
            }
        }
    }

    /// <summary>
    /// Button filled with a horizontal MainMenuGradient; the hover and pressed gradients shift both
    /// ends by 40. When disabled it shows a MainColor fill with a 2-pixel Frame border.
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
        /// Until Create runs, this plain Frame brush is what an enabled button paints.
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
        /// Builds all three gradient brushes over the current ClientRectangle, so call it after the
        /// button has its final size; a later resize leaves the gradient spanning the old
        /// rectangle. It also resets the state to normal.
        /// </summary>
        public void Create()
        {
            m_main = new LinearGradientBrush(ClientRectangle, AppearanceSettings.MainMenuGradientStart, AppearanceSettings.MainMenuGradientEnd, LinearGradientMode.Horizontal);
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

        /// <summary>
        /// As in FlatButton, release restores the normal gradient and is the only state change that
        /// triggers a repaint.
        /// </summary>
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
                pevent.Graphics.FillRectangle(m_disabled, ClientRectangle);
                pevent.Graphics.DrawRectangle(m_frame, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, m_disabledText, ClientRectangle, sf);
            }
        }
    }

    /// <summary>
    /// Button drawn as a two-stroke chevron on a MainColor background; the stroke is Frame-colored,
    /// lighter on hover, darker while pressed and gray when disabled.
    /// </summary>
    public class FlatArrowButton : System.Windows.Forms.Button
    {
        const byte _shift = 40;
        const int _width = 2;
        System.Drawing.Pen m_mouseOver;
        System.Drawing.Pen m_pressed;
        System.Drawing.Pen m_currentPen;

        /// <summary>
        /// Ends and tip of the chevron; they stay at (0,0), so nothing visible is drawn, until
        /// SetDirection fills them.
        /// </summary>
        System.Drawing.Point top;
        System.Drawing.Point middle;
        System.Drawing.Point bottom;
        System.Drawing.Point middle2;

        public enum Arrow { Prev, Next };

        /// <summary>
        /// Places the points from the current Width and Height, so call it after sizing. Prev
        /// points left: for a 20x30 button the strokes run (20,0) to (0,15) and (0,14) to (20,30);
        /// Next mirrors this with the tip at x = Width.
        /// </summary>
        public void SetDirection(Arrow direction)
        {
            top.Y = 0;
            middle.Y = Height / 2;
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
            // m_enabledPen already exists from its initializer, so the hover and pressed pens take
            // its Frame color shifted by 40 up or down, at the same 2-pixel width.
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
            // A disabled arrow ignores the mouse state and is drawn with the gray pen.
            var pen = Enabled ? m_currentPen : m_disabledPen;
            pevent.Graphics.DrawLine(pen, top, middle);
            pevent.Graphics.DrawLine(pen, middle2, bottom);
        }
    }


    /// <summary>
    /// Panel that draws a 2-pixel Frame-colored border along its ClientRectangle after the normal
    /// panel painting.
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
    /// Progress bar painted by hand: UserPaint makes the control call OnPaint instead of drawing
    /// natively, and the filled part is a horizontal gradient from _start to _end, white to black
    /// until SetGradient is called.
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
            SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Only stores the colors; they show at the next repaint.
        /// </summary>
        public void SetGradient(Color start, Color end)
        {
            _start = start;
            _end = end;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rec = ClientRectangle;
            // Filled width is the Value/Maximum share of the client width minus 4 for the inset:
            // width 204, Value 50 and Maximum 100 give 102 - 4 = 98.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - 4;
            // When visual styles are available, the themed empty bar is drawn over the whole
            // client area first as the background for the fill.
            if (System.Windows.Forms.ProgressBarRenderer.IsSupported)
                System.Windows.Forms.ProgressBarRenderer.DrawHorizontalBar(e.Graphics, ClientRectangle);
            rec.Height = rec.Height - 4;
            // At low values the width reaches zero or below, e.g. Value 0 gives -4, and only the
            // background is drawn; a gradient brush cannot be built over an empty rectangle.
            if (rec.Width <= 0)
                return;
            using (Brush brush
                = new LinearGradientBrush(rec, _start, _end, LinearGradientMode.Horizontal))
            {
                // The fill starts 2 pixels in from the top-left, matching the 4 subtracted from
                // both width and height.
                e.Graphics.FillRectangle(brush, 2, 2, rec.Width, rec.Height);
            }
        }
    }
}
