namespace IxreLio
{
    /// <summary>
    /// Panel that drags MainWindow while the left button is held. MainWindow must be set before the
    /// first drag.
    /// </summary>
    public class TitleBar : Panel
    {
        public Form MainWindow { get; set; }
        int m_X;
        int m_Y;
        bool m_move;

        public TitleBar()
        {
            m_move = false;
            MouseDown += TitleBar_MouseDown;
            MouseMove += TitleBar_MouseMove;
            MouseUp += TitleBar_MouseUp;
        }

        private void TitleBar_MouseUp(object? sender, MouseEventArgs e)
        {
            m_move = false;
        }

        private void TitleBar_MouseMove(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && m_move)
            {
                Point Loc = MainWindow.Location;
                // The press point is kept in bar coordinates. The bar moves with the form, so the
                // cursor's offset from that point equals how far to move the form.
                Loc.Offset(e.X - m_X, e.Y - m_Y);
                MainWindow.Location = Loc;
            }
        }

        private void TitleBar_MouseDown(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_move = true;
                m_X = e.X;
                m_Y = e.Y;
            }
        }
    }
}
