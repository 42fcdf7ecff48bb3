// Stands in for the DocumentSaveOptions of DevExpress.XtraRichEdit.RichEditControl (plain state).
namespace DevExpress.XtraRichEdit
{
    public class DocumentSaveOptions
    {
        public DocumentFormat CurrentFormat { get; set; }
    }
}
