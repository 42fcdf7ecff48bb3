// Stands in for DevExpress.XtraRichEdit.RichEditViewType.
namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { Simple, Draft, PrintLayout }
}
