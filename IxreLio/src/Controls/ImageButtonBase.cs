/*
 * Base for flat buttons that lay out an optional scaled image and a text line; subclasses supply
 * the background fill through DoPaint. OnPaint runs in a fixed order: the subclass fill, a
 * DisabledColor overlay when disabled, the image, then the text. The image is scaled to a square
 * whose side is the height minus the top and bottom gaps. When ImageWidthGap is left at -1, the
 * image and text are centred together as one block; otherwise the image sits at that left offset.
 * DrawText then places the text according to TextAlignment, measured from the image's right edge.
 */
using System.Drawing;
using System.Windows.Forms;
using IxreLio.DORMELIASettings;

namespace IxreLio.Controls
{
    public abstract class ImageButtonBase : Button
    {
        /// <summary>
        /// The background colour that subclasses set from their mouse or press state and fill with
        /// in DoPaint.
        /// </summary>
        protected Color m_current = Color.Empty;
        protected abstract void DoPaint(PaintEventArgs pevent);

        private const string _appearance = "Base Appearance";

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public int ImageHeightGap { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public int ImageWidthGap { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public int ImageTextGap { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public Color DisabledColor { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public Color EnabledTextColor { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public Color DisabledTextColor { get; set; }

        public enum _TextAlignment { Left, Right, Middle }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public _TextAlignment TextAlignment { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category(_appearance)]
        public bool ShiftTextUp { get; set; }

        /// <summary>
        /// Marks ImageWidthGap as unset, which makes the image and text centre as one block.
        /// </summary>
        public const int _not_set_value = -1;

        StringFormat sf = new StringFormat();

        public ImageButtonBase() : base()
        {
            ImageWidthGap = _not_set_value;
            ImageHeightGap = 0;
            ImageTextGap = 0;
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // No image by default, so nothing is drawn until one is assigned.
            Image = null;

            DisabledColor = Color.Gray;
            DisabledTextColor = Color.LightGray;
            EnabledTextColor = Color.White;
            TextAlignment = _TextAlignment.Middle;
            ShiftTextUp = true;

            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// The side of the square the image is scaled to. With Height 40 and ImageHeightGap 5, it
        /// is 40 - 10 = 30. Without an image it is 0.
        /// </summary>
        public int GetImageSize()
        {
            if (Image == null) return 0;
            return Height - ImageHeightGap * 2;
        }

        /// <summary>
        /// Positions the text from the image's right edge. Left adds ImageTextGap. Middle centres
        /// the text in the remaining width, for example 83 + (200 - 83 - 60) / 2 = 111.5. Right is
        /// measured from the right edge and applies only when ImageWidthGap &gt; 0; otherwise the
        /// text starts right at the image edge.
        /// </summary>
        private void DrawText(Graphics g, float pictureRightPos, float y, float textSize)
        {
            if (Text.Length == 0) return;

            float x = pictureRightPos;

            if (TextAlignment == _TextAlignment.Right && ImageWidthGap > 0)
                x = Width - ImageWidthGap - textSize;

            if (TextAlignment == _TextAlignment.Left)
                x = pictureRightPos + ImageTextGap;

            if (TextAlignment == _TextAlignment.Middle)
                x = pictureRightPos + (Width - pictureRightPos - textSize) / 2;

            using (var brush = new SolidBrush(Enabled ? EnabledTextColor : DisabledTextColor))
                g.DrawString(Text, Font, brush, new PointF(x, y));
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The subclass fill comes first, so the disabled overlay, image and text are drawn
            // over it.
            DoPaint(pevent);

            if (!Enabled)
                using (var brush = new SolidBrush(DisabledColor))
                    pevent.Graphics.FillRectangle(brush, ClientRectangle);

            SizeF ts = pevent.Graphics.MeasureString(Text, Font);
            // Vertically centred on the measured height of Text in Font.
            float y = (Height - ts.Height) / 2;

            if (Image != null)
            {
                int imageSize = GetImageSize();

                // The image is rescaled into a new square bitmap on every paint, freed after it.
                using Bitmap img = new Bitmap(imageSize, imageSize);
                using (Graphics imageGraphics = Graphics.FromImage(img))
                    imageGraphics.DrawImage(Image, 0, 0, imageSize, imageSize);

                img.MakeTransparent();

                // With an image, the text baseline is moved up one pixel.
                if (ShiftTextUp)
                    y--;

                // Centred mode: with Width 200, image 30, ImageTextGap 4 and text 60, the block is
                // 94 wide, so the image starts at 53 and the text is placed from 83.
                if (ImageWidthGap == _not_set_value)
                {
                    float allWidth = imageSize + ImageTextGap + (int)ts.Width;
                    float x = (Width - allWidth) / 2;
                    pevent.Graphics.DrawImage(img, new PointF(x, ImageHeightGap));
                    DrawText(pevent.Graphics, x + imageSize, y, (int)ts.Width);
                }
                else
                {
                    // Fixed mode: the image sits ImageWidthGap pixels from the left, and the text
                    // is placed from its right edge.
                    pevent.Graphics.DrawImage(img, new Point(ImageWidthGap, ImageHeightGap));
                    int x = ImageWidthGap + imageSize;
                    DrawText(pevent.Graphics, x, y, (int)ts.Width);
                }
            }
            else
                DrawText(pevent.Graphics, 0, y, (int)ts.Width);
        }
    }
}
