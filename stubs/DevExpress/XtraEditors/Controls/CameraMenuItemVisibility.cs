// Stands in for DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.
namespace DevExpress.XtraEditors.Controls
{
    public enum CameraMenuItemVisibility { Auto, Always, Never }
}
