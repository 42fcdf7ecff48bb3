// Stands in for DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.
namespace DevExpress.XtraEditors.Controls
{
    public enum EditValueChangedFiringMode { Default, Buffered }
}
