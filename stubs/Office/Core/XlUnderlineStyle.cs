// Stand-in for Microsoft.Office.Core.XlUnderlineStyle (values the code uses).
namespace Microsoft.Office.Core
{
    public enum XlUnderlineStyle
    {
        xlUnderlineStyleNone = -4142,
        xlUnderlineStyleSingle = 2
    }
}
