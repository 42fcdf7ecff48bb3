// Stands in for DevExpress.XtraTreeList.Data.UnboundColumnType.
namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}
