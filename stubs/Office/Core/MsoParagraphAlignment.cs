// Stand-in for Microsoft.Office.Core.MsoParagraphAlignment (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoParagraphAlignment
    {
        msoAlignMixed = -2,
        msoAlignLeft = 1,
        msoAlignCenter = 2,
        msoAlignRight = 3,
        msoAlignJustify = 4,
        msoAlignDistribute = 5
    }
}
