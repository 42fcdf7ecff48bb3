// Stands in for DevExpress.XtraRichEdit.RichEditDocumentServer, which the code names in an import only.
namespace DevExpress.XtraRichEdit
{
    public class RichEditDocumentServer { }
}
