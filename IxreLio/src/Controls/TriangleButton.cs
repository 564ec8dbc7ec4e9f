namespace IxreLio.Controls
{
    /// <summary>
    /// A button drawn as a filled triangle pointing left or right, its colour following the mouse.
    /// </summary>
    public class TriangleButton : Button
    {
        public enum _Direction { Left, Right }

        public _Direction Direction { get; set; }
        /// <summary>
        /// With Equilateral the triangle's width follows its height; otherwise it fills the button.
        /// </summary>
        public bool Equilateral { get; set; }
        public int BorderGap { get; set; }
        public Color MainColor { get; set; } = Color.White;
        public Color MouseOverColor { get; set; } = Color.LightGray;
        public Color MouseDownColor { get; set; } = Color.Silver;
        public Color DisabledColor { get; set; } = Color.Gray;
        /// <summary>
        /// The triangle's alpha, 0..255.
        /// </summary>
        public int Transparency { get; set; } = 255;

        private Color m_current;

        public TriangleButton()
        {
            m_current = MainColor;
            MouseEnter += (s, e) => SetColor(MouseOverColor);
            MouseLeave += (s, e) => SetColor(MainColor);
            MouseDown += (s, e) => SetColor(MouseDownColor);
            MouseUp += (s, e) => SetColor(MouseOverColor);
        }

        private void SetColor(Color c)
        {
            m_current = c;
            Invalidate();
        }

        /// <summary>
        /// The width the triangle takes, borders included.
        /// </summary>
        public int GetActualWidth()
        {
            if (!Equilateral)
                return Width;
            return (int)((Height - 2 * BorderGap) * Math.Sqrt(3) / 2) + 2 * BorderGap;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int h = Height - 2 * BorderGap;
            int w = GetActualWidth() - 2 * BorderGap;
            int left = Direction == _Direction.Left ? BorderGap : Width - BorderGap - w;
            Point[] pts = Direction == _Direction.Left
                ? new[] { new Point(left + w, BorderGap), new Point(left, BorderGap + h / 2), new Point(left + w, BorderGap + h) }
                : new[] { new Point(left, BorderGap), new Point(left + w, BorderGap + h / 2), new Point(left, BorderGap + h) };
            using (var b = new SolidBrush(Color.FromArgb(Transparency, Enabled ? (m_current.IsEmpty ? MainColor : m_current) : DisabledColor)))
                pevent.Graphics.FillPolygon(b, pts);
        }
    }
}
