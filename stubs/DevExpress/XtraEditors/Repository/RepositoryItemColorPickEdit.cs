// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit: the settings of a color picker.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemColorPickEdit : RepositoryItemButtonEdit
    {
        public ColorDialogOptions ColorDialogOptions { get; } = new ColorDialogOptions();
    }
}
