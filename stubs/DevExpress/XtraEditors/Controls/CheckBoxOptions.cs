// Stands in for the CheckBoxOptions object of DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit (plain state).
namespace DevExpress.XtraEditors.Controls
{
    public class CheckBoxOptions
    {
        public CheckBoxStyle Style { get; set; }
    }
}
