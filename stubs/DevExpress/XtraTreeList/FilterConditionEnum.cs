// Stands in for DevExpress.XtraTreeList.FilterConditionEnum: how a filter condition compares a node's value.
namespace DevExpress.XtraTreeList
{
    public enum FilterConditionEnum { Equal, NotEqual, Greater, GreaterOrEqual, Less, LessOrEqual }
}
