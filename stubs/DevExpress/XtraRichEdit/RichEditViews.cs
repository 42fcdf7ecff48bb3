// Stands in for the Views of DevExpress.XtraRichEdit.RichEditControl.
namespace DevExpress.XtraRichEdit
{
    public class RichEditViews
    {
        public SimpleView SimpleView { get; } = new SimpleView();
    }
}
