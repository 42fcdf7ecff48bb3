// Stands in for DevExpress.XtraRichEdit.API.Native.ParagraphLineSpacing.
namespace DevExpress.XtraRichEdit.API.Native
{
    public enum ParagraphLineSpacing { Single, Sesquialteral, Double, Multiple, Exactly, AtLeast }
}
