// Stands in for the ColorDialogOptions object of DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit (plain state).
namespace DevExpress.XtraEditors.Repository
{
    public class ColorDialogOptions
    {
        public bool AllowTransparency { get; set; } = true;
        public bool ShowMakeWebSafeButton { get; set; } = true;
    }
}
