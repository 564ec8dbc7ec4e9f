/*
 * Picture box and label that let mouse input pass through them to whatever lies beneath.
 */
using System;
using System.Windows.Forms;

namespace IxreLio.Controls
{
    public class MouseTransparentPictureBox : System.Windows.Forms.PictureBox
    {
        const int WM_NCHITTEST = 0x84;
        const int HTTRANSPARENT = -1;

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Answering WM_NCHITTEST with HTTRANSPARENT makes Windows offer the mouse message to
            // the window underneath in the same thread; every other message takes the normal path.
            if (m.Msg == WM_NCHITTEST)
                m.Result = (IntPtr)HTTRANSPARENT;
            else
                base.WndProc(ref m);
        }
    }

    public class MouseTransparentLabel : System.Windows.Forms.Label
    {
        const int WM_NCHITTEST = 0x84;
        const int HTTRANSPARENT = -1;

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_NCHITTEST)
                m.Result = (IntPtr)HTTRANSPARENT;
            else
                base.WndProc(ref m);
        }
    }
}
