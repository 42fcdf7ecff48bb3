// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit: the settings of a colour picker.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemColorPickEdit : RepositoryItem
    {
        public ColorDialogOptions ColorDialogOptions { get; } = new ColorDialogOptions();
    }
}
