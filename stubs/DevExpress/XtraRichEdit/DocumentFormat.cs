// Stands in for DevExpress.XtraRichEdit.DocumentFormat.
namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Mht, WordML, OpenDocument, Doc }
}
