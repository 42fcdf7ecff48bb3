// Stands in for the Appearance of DevExpress.XtraRichEdit.RichEditControl.
namespace DevExpress.XtraRichEdit
{
    public class RichEditAppearance
    {
        public DevExpress.Utils.AppearanceObject Text { get; } = new DevExpress.Utils.AppearanceObject();
    }
}
