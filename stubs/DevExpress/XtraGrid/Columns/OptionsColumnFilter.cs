// Stands in for DevExpress.XtraGrid.Columns.OptionsColumnFilter (plain state).
namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean AllowFilterModeChanging { get; set; }
        public DevExpress.Utils.DefaultBoolean FilterBySortField { get; set; }
    }
}
