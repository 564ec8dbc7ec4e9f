using System.Windows.Forms;

namespace GraphicsForControls
{
    /// <summary>
    /// Separate type from IxreLio.ICSSListViewItem despite identical members; the two are not
    /// interchangeable.
    /// </summary>
    public interface ICSSListViewItem
    {
        int Height();
        Control Control();
    }
}
