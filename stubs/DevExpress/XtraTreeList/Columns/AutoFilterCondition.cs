// Stands in for DevExpress.XtraTreeList.Columns.AutoFilterCondition.
namespace DevExpress.XtraTreeList.Columns
{
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith, EndsWith }
}
