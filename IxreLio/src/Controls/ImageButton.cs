/*
 * Provides a colour-filled image button whose background follows mouse hover and press, on top of
 * the image and text layout of ImageButtonBase. The mouse handlers set the base class's current
 * colour, and DoPaint fills with it before the base draws the image and text. A one-shot flag
 * makes the first mouse move after a release be ignored, so the button shows its main colour right
 * after a click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxreLio.Controls
{
    public class ImageButton : ImageButtonBase
    {
        private const string _appearance = "Image Button Appearance";

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public Color MainColor { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public Color MouseOverColor { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public Color MouseDownColor { get; set; }

        /// <summary>
        /// Set by MouseUp and cleared by the next MouseMove or MouseLeave, so that one move does
        /// not switch to the hover colour.
        /// </summary>
        bool m_up;

        public ImageButton() : base()
        {
            MouseLeave += new EventHandler(ImageButton_MouseLeave);
            MouseMove += new MouseEventHandler(ImageButton_MouseMove);
            MouseDown += new MouseEventHandler(ImageButton_MouseDown);
            MouseUp += new MouseEventHandler(ImageButton_MouseUp);
        }

        /// <summary>
        /// Resets the fill to MainColor, queues a repaint, and moves the control one pixel right
        /// and back again, so its final Location is unchanged.
        /// </summary>
        public void UpdateState()
        {
            m_current = MainColor;
            Point p = Location;
            p.X++;
            Location = p;
            Invalidate();
            p.X--;
            Location = p;
        }

        protected override void DoPaint(PaintEventArgs pevent)
        {
            // A disabled button gets no fill here; the base class then covers it with
            // DisabledColor.
            if (Enabled)
                using (var brush = new SolidBrush(m_current))
                    pevent.Graphics.FillRectangle(brush, ClientRectangle);
        }

        void ImageButton_MouseLeave(object sender, EventArgs e)
        {
            m_up = false;
            if (m_current != MouseDownColor)
                m_current = MainColor;
        }

        void ImageButton_MouseMove(object sender, MouseEventArgs e)
        {
            // The first move after MouseUp only clears the flag and returns. This keeps MainColor,
            // which MouseUp set, instead of switching to the hover colour.
            if (m_up)
            {
                m_up = false;
                return;
            }

            // The press colour is kept while the mouse moves; only MouseUp or MouseLeave clears
            // it.
            if (m_current != MouseDownColor)
                m_current = MouseOverColor;
            Invalidate();
        }

        void ImageButton_MouseDown(object sender, MouseEventArgs e)
        {
            m_current = MouseDownColor;
        }

        void ImageButton_MouseUp(object sender, MouseEventArgs e)
        {
            m_up = true;
            m_current = MainColor;
            Invalidate();
        }
    }
}
