using IxreLio.DORMELIASettings;

namespace IxreLio.Controls
{
    /// <summary>
    /// One row of the aircraft tree. A click selects the row and runs the subclass's Clicked; the
    /// tree that holds the row lays it out through Draw.
    /// </summary>
    public abstract class DORMELIATreeItem : Control
    {
        private const int _text_gap = 4;
        private bool m_selected;
        private bool m_mouseOver;

        public string ItemText { get; private set; }

        public Font TextFont { get; set; } = DORMELIAFonts.Reg12;

        protected DORMELIATreeItem(string text)
        {
            ItemText = text;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            MouseEnter += (s, e) => { m_mouseOver = true; Invalidate(); };
            MouseLeave += (s, e) => { m_mouseOver = false; Invalidate(); };
            MouseClick += DORMELIATreeItem_MouseClick;
        }

        public abstract int ID();

        protected abstract void Clicked();

        public bool Selected()
        {
            return m_selected;
        }

        /// <summary>
        /// Selecting with notify runs Clicked, as a click does.
        /// </summary>
        public void SetSelect(bool selected, bool notify)
        {
            m_selected = selected;
            Invalidate();
            if (selected && notify)
                Clicked();
        }

        /// <summary>
        /// Applies the text font to the row's height.
        /// </summary>
        public void UpdateState()
        {
            Height = TextFont.Height + 2 * _text_gap;
            Invalidate();
        }

        public virtual int TotalHeight(int itemsGap)
        {
            return Height + itemsGap;
        }

        public virtual void Draw(int X, int Y, int itemsGap)
        {
            Location = new Point(X, Y);
            if (Parent != null)
                Width = Parent.Width - X;
            Visible = true;
        }

        public virtual void RemoveFromVisibleArea()
        {
            Visible = false;
        }

        private void DORMELIATreeItem_MouseClick(object? sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            DORMELIATreeControl? tree = Parent as DORMELIATreeControl;
            tree?.Unselect(this);
            SetSelect(true, true);
            tree?.Arrange();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color back = m_selected ? AppearanceSettings.ButtonMain : AppearanceSettings.MainColor;
            if (m_mouseOver && Enabled)
                back = AppearanceSettings.Build(back, 20);
            using (var b = new SolidBrush(back))
                e.Graphics.FillRectangle(b, ClientRectangle);
            using (var t = new SolidBrush(Enabled ? Color.White : AppearanceSettings.DisabledTextColor))
                e.Graphics.DrawString(ItemText, TextFont, t, _text_gap, (Height - TextFont.Height) / 2);
        }
    }
}
