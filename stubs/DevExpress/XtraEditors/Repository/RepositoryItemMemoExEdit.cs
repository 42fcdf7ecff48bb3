// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit: the settings of a memo edited in a drop-down.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMemoExEdit : RepositoryItemButtonEdit
    {
        public bool ShowIcon { get; set; } = true;
    }
}
