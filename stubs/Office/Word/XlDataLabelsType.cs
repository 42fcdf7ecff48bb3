// Stand-in for Microsoft.Office.Interop.Word.XlDataLabelsType (values the code uses).
namespace Microsoft.Office.Interop.Word
{
    public enum XlDataLabelsType
    {
        xlDataLabelsShowNone = -4142,
        xlDataLabelsShowValue = 2
    }
}
