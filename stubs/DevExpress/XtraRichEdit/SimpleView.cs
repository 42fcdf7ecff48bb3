// Stands in for the simple view of DevExpress.XtraRichEdit.RichEditControl.
namespace DevExpress.XtraRichEdit
{
    public class SimpleView
    {
        public System.Windows.Forms.Padding Padding { get; set; }
    }
}
