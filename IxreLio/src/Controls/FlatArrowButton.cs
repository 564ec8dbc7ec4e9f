/*
 * Draws a flat button with a two-stroke chevron arrow over a solid background, with the stroke
 * colour following the mouse state. The constructor derives hover and pressed pens from the frame
 * colour by shifting every RGB channel up or down. The mouse handlers switch a shared current-pen
 * field between the resting, hover and pressed pens, and OnPaint draws with it. SetDirection must
 * be called once the control has its size, because the arrow's points come from the Width and
 * Height at that moment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxreLio.DORMELIASettings;

namespace IxreLio.Controls
{
    public class FlatArrowButton : Button
    {
        /// <summary>
        /// Amount added to each RGB channel for the hover pen and subtracted for the pressed pen.
        /// </summary>
        private const byte _shift = 40;
        private const int _width = 2;

        private SolidBrush m_backgroundBrush = new SolidBrush(AppearanceSettings.MainColor);
        private Pen m_mouseOver;
        private Pen m_pressed;
        private Pen m_disabledPen = new Pen(Color.Gray, _width);
        private Pen m_enabledPen = new Pen(AppearanceSettings.Frame, _width);
        private Pen m_currentPen;
        /// <summary>
        /// Arrow endpoints in client coordinates, filled by SetDirection and unchanged on resize;
        /// until then they are all (0,0) and both strokes are empty.
        /// </summary>
        private Point top, middle, bottom, middle2;

        public enum Arrow { Prev, Next }

        public FlatArrowButton() : base()
        {
            // Hover and pressed pens are fixed here from the resting pen's colour. For example, a
            // channel of 100 becomes 140 on hover and 60 when pressed.
            m_mouseOver = new Pen(Build(m_enabledPen.Color, +_shift), _width);
            m_pressed = new Pen(Build(m_enabledPen.Color, -_shift), _width);
            m_currentPen = m_enabledPen;

            MouseLeave += FlatArrowButton_MouseLeave;
            MouseMove += FlatArrowButton_MouseMove;
            MouseDown += FlatArrowButton_MouseDown;
            MouseUp += FlatArrowButton_MouseUp;
        }

        /// <summary>
        /// Builds a chevron from two strokes: top to middle, then middle2 to bottom. With Width 30
        /// and Height 20, Prev gives (30,0)-(0,10) and (0,9)-(30,20), a "&lt;" shape. Next mirrors
        /// it horizontally into "&gt;".
        /// </summary>
        public void SetDirection(Arrow direction)
        {
            top.Y = 0;
            middle.Y = Height / 2;
            // The second stroke starts one pixel above the first stroke's end, at the same X as
            // the tip.
            middle2.Y = middle.Y - 1;
            bottom.Y = Height;

            switch (direction)
            {
                case Arrow.Prev:
                    top.X = Width;
                    middle.X = 0;
                    bottom.X = Width;
                    break;

                case Arrow.Next:
                    top.X = 0;
                    middle.X = Width;
                    bottom.X = 0;
                    break;
            }
            middle2.X = middle.X;
        }

        /// <summary>
        /// Adds two channel values and clamps the result to 0..255. For example, 230 + 40 gives 255
        /// and 20 - 40 gives 0.
        /// </summary>
        private int Add(int l, int r)
        {
            int v = l + r;
            if (v < 0) v = 0;
            if (v > 255) v = 255;
            return v;
        }

        /// <summary>
        /// Shifts R, G and B by the same amount. The three-argument FromArgb makes the result fully
        /// opaque, so any alpha in the input is dropped.
        /// </summary>
        private Color Build(Color color, int shift)
        {
            int r = Add(color.R, shift);
            int g = Add(color.G, shift);
            int b = Add(color.B, shift);
            return Color.FromArgb(r, g, b);
        }

        private void FlatArrowButton_MouseLeave(object sender, EventArgs e)
        {
            // While the button is pressed, leaving or moving does not replace the pressed pen.
            // Only MouseUp restores the resting pen.
            if (m_currentPen != m_pressed)
                m_currentPen = m_enabledPen;
        }

        private void FlatArrowButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_currentPen != m_pressed)
                m_currentPen = m_mouseOver;
        }

        private void FlatArrowButton_MouseDown(object sender, MouseEventArgs e)
        {
            m_currentPen = m_pressed;
        }

        private void FlatArrowButton_MouseUp(object sender, MouseEventArgs e)
        {
            m_currentPen = m_enabledPen;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            pevent.Graphics.FillRectangle(m_backgroundBrush, ClientRectangle);
            // A disabled button always draws gray, whatever the current mouse state is.
            Pen pen = (Enabled == false) ? m_disabledPen : m_currentPen;
            pevent.Graphics.DrawLine(pen, top, middle);
            pevent.Graphics.DrawLine(pen, middle2, bottom);
        }

    }
}
