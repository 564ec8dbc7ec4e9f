namespace IxreLio.Controls
{
    /// <summary>
    /// The aircraft tree: top rows stacked with ItemsGap between them, a selected family's
    /// aircraft below it.
    /// </summary>
    public class DORMELIATreeControl : Panel
    {
        private readonly List<DORMELIATreeItem> m_items = new List<DORMELIATreeItem>();

        public int ItemsGap { get; set; }

        public void Clear()
        {
            m_items.Clear();
            while (Controls.Count > 0)
                Controls[0].Dispose();
            Height = 0;
        }

        public void Add(DORMELIATreeItem item)
        {
            m_items.Add(item);
            Controls.Add(item);
            Arrange();
        }

        public bool HasItems()
        {
            return m_items.Count > 0;
        }

        /// <summary>
        /// Only one top row is selected at a time.
        /// </summary>
        internal void Unselect(DORMELIATreeItem except)
        {
            if (!m_items.Contains(except))
                return;
            foreach (DORMELIATreeItem item in m_items)
                if (item != except)
                    item.SetSelect(false, false);
        }

        public void SelectFirstItem(bool notify)
        {
            if (m_items.Count > 0)
                Select(m_items[0], notify);
        }

        /// <summary>
        /// Selects the row that follows the one with the given ID; nothing when it is the last.
        /// </summary>
        public void SelectNextItem(int id, bool notify)
        {
            int i = m_items.FindIndex(item => item.ID() == id);
            if (i >= 0 && i + 1 < m_items.Count)
                Select(m_items[i + 1], notify);
        }

        private void Select(DORMELIATreeItem item, bool notify)
        {
            Unselect(item);
            item.SetSelect(true, notify);
            Arrange();
        }

        internal void Arrange()
        {
            int y = 0;
            foreach (DORMELIATreeItem item in m_items)
                item.RemoveFromVisibleArea();
            foreach (DORMELIATreeItem item in m_items)
            {
                item.Draw(0, y, ItemsGap);
                y += item.TotalHeight(ItemsGap);
            }
            Height = y;
        }
    }
}
