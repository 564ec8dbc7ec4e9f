/*
 * Draws a panel with a 2-pixel frame-coloured border over the normal panel painting on every
 * repaint.
 */
using System.Drawing;
using System.Windows.Forms;
using IxreLio.DORMELIASettings;

namespace IxreLio.Controls
{
    public class FramePanel : Panel
    {
        private Pen framePen = new Pen(AppearanceSettings.Frame, 2);

        public FramePanel() : base()
        {
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            pevent.Graphics.DrawRectangle(framePen, ClientRectangle);
        }
    }
}
