// Stands in for DevExpress.XtraTreeList.ShowButtonModeEnum.
namespace DevExpress.XtraTreeList
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
}
