// Stands in for DevExpress.XtraTreeList.ScrollVisibility.
namespace DevExpress.XtraTreeList
{
    public enum ScrollVisibility { Auto, Always, Never }
}
