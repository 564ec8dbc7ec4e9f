/*
 * Draws a progress bar whose filled part is a horizontal two-colour gradient, with a 2-pixel inset
 * on every side. The start and end colours default to white and black. SetGradient changes them,
 * and the change shows on the next paint.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxreLio.Controls
{
    public class GradientProgressBar : ProgressBar
    {
        private Color _start;
        private Color _end;
        public GradientProgressBar() : base()
        {
            _start = Color.White;
            _end = Color.Black;
            // UserPaint makes the OnPaint below draw the bar instead of the native control.
            SetStyle(ControlStyles.UserPaint, true);
        }

        public void SetGradient(Color start, Color end)
        {
            _start = start;
            _end = end;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = ClientRectangle;
            // The filled width is proportional to Value/Maximum, minus the 4 pixels taken by the
            // insets. With Width 200, Value 50 and Maximum 100, it is 100 - 4 = 96.
            rect.Width = (int)(rect.Width * ((double)Value / Maximum)) - 4;
            if (ProgressBarRenderer.IsSupported)
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, ClientRectangle);
            rect.Height = rect.Height - 4;
            // At low values the width goes to zero or below (Value 0 gives -4). Then only the
            // system bar background is drawn.
            if (rect.Width <= 0) return;
            using (Brush b = new LinearGradientBrush(rect, _start, _end, LinearGradientMode.Horizontal))
            {
                // The fill starts at (2,2) so a 2-pixel border of the background stays visible.
                e.Graphics.FillRectangle(b, 2, 2, rect.Width, rect.Height);
            }
        }

    }
}
