// Stands in for DevExpress.Utils.Win.IPopupControl: an editor that opens a dropdown window.
namespace DevExpress.Utils.Win
{
    public interface IPopupControl
    {
        System.Windows.Forms.Control PopupWindow { get; }
    }
}
