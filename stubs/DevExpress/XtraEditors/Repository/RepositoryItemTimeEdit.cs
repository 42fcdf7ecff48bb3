// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit: the settings of a TimeEdit.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTimeEdit : RepositoryItemDateEdit { }
}
