using System.Windows.Forms;

namespace IxreLio;

/// <summary>
/// Separate type from GraphicsForControls.ICSSListViewItem; implementing one does not satisfy the
/// other.
/// </summary>
public interface ICSSListViewItem
{
    int Height();
    Control Control();
    /// <summary>
    /// Narrows the item to the given width when the list shows its scroll bar.
    /// </summary>
    void ShiftForSlider(int width);
}
