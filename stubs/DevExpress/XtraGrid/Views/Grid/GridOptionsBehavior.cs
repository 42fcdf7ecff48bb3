// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsBehavior: what a user may change in a GridView.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowDeleteRows { get; set; } = true;
        public bool AllowAddRows { get; set; } = true;
        public bool AutoExpandAllGroups { get; set; }
        public DevExpress.Utils.EditorShowMode EditorShowMode { get; set; }
    }
}
