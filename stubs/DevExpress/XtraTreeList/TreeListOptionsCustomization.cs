// Stands in for the OptionsCustomization object of DevExpress.XtraTreeList.TreeList (plain state).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
    }
}
