/*
 * Owner-drawn top-panel button that fills its whole area itself, with centred text on top. It uses
 * a horizontal gradient while marked pressed and a flat released color otherwise. Pressed changes
 * only through PressButton and ReleaseButton, not through a click, and the gradient brush comes
 * from SetupColor.
 */
using System.Drawing.Drawing2D;

namespace IxreLio
{
    public class TopPanelButton : Button
    {
        private LinearGradientBrush lgb;
        private bool Pressed { get; set; }
        private SolidBrush bb = new SolidBrush(AppearanceSettings.ButtonReleased);
        private SolidBrush dtb = new SolidBrush(AppearanceSettings.DisabledTextColor);
        private SolidBrush fb = new SolidBrush(AppearanceSettings.MainMenuTextColor);

        private StringFormat sf = new StringFormat();

        public TopPanelButton()
        {
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // A disabled button shows the released fill and the disabled text color, whether or
            // not it is marked pressed.
            if (!Enabled)
            {
                pevent.Graphics.FillRectangle(bb, ClientRectangle);
                pevent.Graphics.DrawString(Text, Font, dtb, ClientRectangle, sf);
                return;
            }
            Brush brush = Pressed ? lgb : bb;
            pevent.Graphics.FillRectangle(brush, ClientRectangle);
            pevent.Graphics.DrawString(Text, Font, fb, ClientRectangle, sf);

        }

        /// <summary>
        /// The gradient spans ClientRectangle as it is at call time. Call this before a pressed
        /// button is painted and again after a resize; the previous brush is disposed first.
        /// </summary>
        public void SetupColor()
        {
            lgb?.Dispose();
            lgb = new LinearGradientBrush(ClientRectangle,
                AppearanceSettings.MainMenuGradientStart,
                AppearanceSettings.MainMenuGradientEnd,
                LinearGradientMode.Horizontal);
        }

        public void PressButton()
        {
            Pressed = true;
            FlatAppearance.MouseDownBackColor = AppearanceSettings.ButtonPressed;
            FlatAppearance.MouseOverBackColor = AppearanceSettings.ButtonPressed;
        }

        public void ReleaseButton()
        {
            Pressed = false;
            FlatAppearance.MouseDownBackColor = AppearanceSettings.ButtonReleased;
            FlatAppearance.MouseOverBackColor = AppearanceSettings.ButtonReleased;
        }
    }
}
