/*
 * Shows one line of text as an ICSSListViewItem by wrapping a single label. Text reads and writes
 * that label. The constructor moves the label in by _shift pixels and sizes the control to fit it.
 * ShiftForSlider changes only the width.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxreLio.Controls
{
    public partial class CLV_StringItem : UserControl, ICSSListViewItem
    {
        private const int _shift = 2;

        public override string Text
        {
            get => lText.Text;
            set => lText.Text = value;
        }

        public CLV_StringItem(string text = "")
        {
            InitializeComponent();
            Text = text;
            lText.Font = DORMELIAFonts.Reg12;
            Rectangle rect = lText.Bounds;
            rect.X = _shift;
            rect.Y = _shift;
            lText.Bounds = rect;
            // Leaves a _shift margin above and below the label, so a label 21 pixels high gives a
            // Height of 2*2+21 = 25.
            Height = _shift * 2 + rect.Height;          
        }

        public Control Control() => this;

        int ICSSListViewItem.Height()
        {
            return Height;
        }

        public void ShiftForSlider(int width)
        {
            if (Width == width)
                return;

            Width = width;
            Invalidate();
        }
    }
}
