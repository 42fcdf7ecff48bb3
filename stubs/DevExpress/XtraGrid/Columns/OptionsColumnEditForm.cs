// Stands in for the OptionsEditForm object of DevExpress.XtraGrid.Columns.GridColumn (plain state).
namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumnEditForm
    {
        public DevExpress.Utils.DefaultBoolean Visible { get; set; }
    }
}
