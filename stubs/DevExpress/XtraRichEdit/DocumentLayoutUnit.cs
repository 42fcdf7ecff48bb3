// Stands in for DevExpress.XtraRichEdit.DocumentLayoutUnit.
namespace DevExpress.XtraRichEdit
{
    public enum DocumentLayoutUnit { Document, Twip, Pixel }
}
