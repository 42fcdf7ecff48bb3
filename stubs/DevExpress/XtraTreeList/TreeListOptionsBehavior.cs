// Stands in for the OptionsBehavior object of DevExpress.XtraTreeList.TreeList (plain state).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool DragNodes { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
    }
}
