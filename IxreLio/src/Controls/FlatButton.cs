/*
 * Provides flat, solid-fill buttons whose fill colour follows the mouse state: resting, hover and
 * pressed. FlatButton keeps three brushes derived from one main colour and points a current-brush
 * field at one of them from its mouse handlers. OnPaint fills with that brush and centres the
 * text. FlatPriceButton turns off that centred text and instead draws the caption and a
 * dollar-prefixed price side by side, each centred vertically on its own height. SetMainColor
 * replaces all three brushes together, so hover and pressed always stay 20 above and below the
 * main colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxreLio.DORMELIASettings;

namespace IxreLio.Controls
{
    public class FlatButton : Button
    {
        private SolidBrush m_main = new SolidBrush(AppearanceSettings.ButtonMain);
        private SolidBrush m_mouseOver;
        private SolidBrush m_pressed;
        private Brush m_currentBrush;
        protected SolidBrush m_disabledText = new SolidBrush(AppearanceSettings.DisabledTextColor);
        protected SolidBrush m_enabledText = new SolidBrush(Color.White);
        protected bool m_drawText;
        /// <summary>
        /// Centres the text both ways in the client rectangle; the constructor sets this up.
        /// </summary>
        protected StringFormat sf = new StringFormat();

        public FlatButton() : base()
        {
            m_drawText = true; // Initialize here
            // The hover brush is the main colour lightened by 20 and the pressed brush darkened by
            // 20, using the shared AppearanceSettings.Build.
            m_mouseOver = new SolidBrush(AppearanceSettings.Build(m_main.Color, 20));
            m_pressed = new SolidBrush(AppearanceSettings.Build(m_main.Color, -20));
            m_currentBrush = m_main;

            MouseLeave += FlatButton_MouseLeave;
            MouseMove += FlatButton_MouseMove;
            MouseDown += FlatButton_MouseDown;
            MouseUp += FlatButton_MouseUp;

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
        }


        /// <summary>
        /// Rebuilds all three brushes so hover and pressed stay derived from the new colour, and
        /// returns the button to its resting state, repainted.
        /// </summary>
        public void SetMainColor(Color color)
        {
            m_main.Dispose();
            m_mouseOver.Dispose();
            m_pressed.Dispose();
            m_main = new SolidBrush(color);
            m_mouseOver = new SolidBrush(AppearanceSettings.Build(m_main.Color, 20));
            m_pressed = new SolidBrush(AppearanceSettings.Build(m_main.Color, -20));
            m_currentBrush = m_main;
            Invalidate();
        }

        private void FlatButton_MouseLeave(object sender, EventArgs e)
        {
            // The pressed brush survives leave and move events, so a drag off the button keeps the
            // pressed look until MouseUp resets it.
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_main;
        }

        private void FlatButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_currentBrush != m_pressed)
                m_currentBrush = m_mouseOver;
        }

        private void FlatButton_MouseDown(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_pressed;
        }

        private void FlatButton_MouseUp(object sender, MouseEventArgs e)
        {
            m_currentBrush = m_main;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // A disabled button is filled with the main colour, never with the hover or pressed
            // variant.
            Brush b = Enabled == false ? m_main : m_currentBrush;
            pevent.Graphics.FillRectangle(b, ClientRectangle);
            // Subclasses clear this flag to draw their own text after the base fill.
            if (m_drawText)
            {
                b = Enabled ? m_enabledText : m_disabledText;
                pevent.Graphics.DrawString(Text, Font, b, ClientRectangle, sf);
            }
        }

    }

    /// <summary>
    /// Shows a caption followed by "$" and the Price in PriceFont, centred as one pair.
    /// </summary>
    class FlatPriceButton : FlatButton
    {
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        public Font PriceFont { get; set; } = DORMELIAFonts.Bold15;
        public int Price { get; private set; }

        public FlatPriceButton() : base()
        {
            // Keeps FlatButton.OnPaint from centring Text, so only the background comes from the
            // base class.
            m_drawText = false;
        }

        public void SetPrice(int price)
        {
            Price = price;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            // Price is formatted with the default ToString, so 25 becomes "$25" and -5 becomes
            // "$-5".
            string priceText = "$" + Price.ToString();
            SizeF ts = pevent.Graphics.MeasureString(Text, Font);
            SizeF ps = pevent.Graphics.MeasureString(priceText, PriceFont);

            // The caption and price widths are centred as one block. With Width 200, caption 80
            // and price 40, the caption starts at x 40 and the price at x 120.
            float x = (Width - ts.Width - ps.Width) / 2;
            float y = (Height - ts.Height) / 2;

            Brush b = Enabled ? m_enabledText : m_disabledText;
            pevent.Graphics.DrawString(Text, Font, b, x, y);
            x += ts.Width;
            // The price gets its own vertical centring, so a taller PriceFont stays centred
            // instead of sharing the caption's baseline.
            y = (Height - ps.Height) / 2;
            pevent.Graphics.DrawString(priceText, PriceFont, b, x, y);
        }
    }
}
