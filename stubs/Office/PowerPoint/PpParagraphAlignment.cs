// Stand-in for Microsoft.Office.Interop.PowerPoint.PpParagraphAlignment (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpParagraphAlignment
    {
        ppAlignmentMixed = -2,
        ppAlignLeft = 1,
        ppAlignCenter = 2,
        ppAlignRight = 3,
        ppAlignJustify = 4,
        ppAlignDistribute = 5
    }
}
