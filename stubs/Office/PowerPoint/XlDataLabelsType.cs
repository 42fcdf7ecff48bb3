// Stand-in for Microsoft.Office.Interop.PowerPoint.XlDataLabelsType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum XlDataLabelsType
    {
        xlDataLabelsShowNone = -4142,
        xlDataLabelsShowValue = 2
    }
}
