// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit: a memo edited in a drop-down (settings).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMemoExEdit : RepositoryItemMemoEdit
    {
        public bool ShowIcon { get; set; } = true;
    }
}
