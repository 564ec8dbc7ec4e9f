/*
 * Draws a button filled with a horizontal gradient whose brightness follows the mouse state.
 * Create builds three gradient brushes (resting, lighter hover, darker pressed) across the current
 * client rectangle, and the mouse handlers switch a current-brush field among them. Until Create
 * runs, the current brush is a single solid frame-coloured placeholder. A disabled button ignores
 * the gradients and draws a flat fill, a frame and frame-coloured text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxreLio.DORMELIASettings;

namespace IxreLio.Controls
{
    public class FlatGradientButton : Button
    {
        /// <summary>
        /// Added to each gradient end colour's channels for hover and subtracted for pressed.
        /// </summary>
        private const byte _gradient_shift = 40;
        private LinearGradientBrush m_main;
        private LinearGradientBrush m_mouseOver;
        private LinearGradientBrush m_pressed;
        private Pen m_frame = new Pen(AppearanceSettings.Frame, 2);
        private SolidBrush m_disabledText = new SolidBrush(AppearanceSettings.Frame);
        private SolidBrush m_enabledText = new SolidBrush(Color.White);
        private SolidBrush m_disabled = new SolidBrush(AppearanceSettings.MainColor);
        private StringFormat sf = new StringFormat();
        /// <summary>
        /// A solid placeholder that is painted until Create replaces it with the gradient brushes.
        /// </summary>
        private Brush m_currentBrush = new SolidBrush(AppearanceSettings.Frame);

        public FlatGradientButton() : base()
        {
            MouseLeave += FlatGradientButton_MouseLeave;
            MouseMove += FlatGradientButton_MouseMove;
            MouseDown += FlatGradientButton_MouseDown;
            MouseUp += FlatGradientButton_MouseUp;

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Clamps a channel sum to 0..255. For example, 240 + 40 gives 255.
        /// </summary>
        private int Add(int l, int r)
        {
            int v = l + r;
            if (v < 0) v = 0;
            if (v > 255) v = 255;
            return v;
        }

        /// <summary>
        /// Shifts all three channels by the same amount and returns an opaque colour.
        /// </summary>
        private Color Build(Color color, int shift)
        {
            int r = Add(color.R, shift);
            int g = Add(color.G, shift);
            int b = Add(color.B, shift);
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Recreates the three gradient brushes for the current ClientRectangle, so it has to run
        /// after the control is sized. Each call disposes the previous brushes first, so it can be
        /// repeated, for example after a resize. It leaves the button in its resting state.
        /// </summary>
        public void Create()
        {
            // The placeholder until the first call, then the brushes of the previous call.
            if (m_main == null)
                m_currentBrush.Dispose();
            m_main?.Dispose();
            m_mouseOver?.Dispose();
            m_pressed?.Dispose();
            m_main = new LinearGradientBrush(ClientRectangle, AppearanceSettings.MainMenuGradientStart,
                                             AppearanceSettings.MainMenuGradientEnd, LinearGradientMode.Horizontal);
            // The hover gradient keeps the same two end colours, each lightened by 40 per channel.
            Color start = Build(AppearanceSettings.MainMenuGradientStart, _gradient_shift);
            Color end = Build(AppearanceSettings.MainMenuGradientEnd, _gradient_shift);
            m_mouseOver = new LinearGradientBrush(ClientRectangle, start, end, LinearGradientMode.Horizontal);
            // The pressed gradient darkens both end colours by 40 per channel.
            start = Build(AppearanceSettings.MainMenuGradientStart, -_gradient_shift);
            end = Build(AppearanceSettings.MainMenuGradientEnd, -_gradient_shift);
            m_pressed = new LinearGradientBrush(ClientRectangle, start, end, LinearGradientMode.Horizontal);
            m_currentBrush = m_main;
        }

        private void FlatGradientButton_MouseLeave(object sender, EventArgs e)
        {
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_main;
        }

        private void FlatGradientButton_MouseMove(object sender, MouseEventArgs e)
        {
            // While pressed, moving the mouse keeps the pressed brush; only MouseUp goes back to
            // m_main.
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_mouseOver;
        }

        private void FlatGradientButton_MouseDown(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_pressed;
        }

        private void FlatGradientButton_MouseUp(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_main;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (Enabled)
            {
                pevent.Graphics.FillRectangle(m_currentBrush, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, m_enabledText, ClientRectangle, sf);
            }
            else
            {
                // The disabled look is a flat main-colour fill, a 2-pixel frame and text in the
                // frame colour, so no gradient brush is used.
                pevent.Graphics.FillRectangle(m_disabled, ClientRectangle);
                pevent.Graphics.DrawRectangle(m_frame, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, m_disabledText, ClientRectangle, sf);
            }
        }

    }
}
