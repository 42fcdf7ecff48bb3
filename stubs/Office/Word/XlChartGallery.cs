// Stand-in for Microsoft.Office.Interop.Word.XlChartGallery (the chart gallery types, numbered as the chart types).
namespace Microsoft.Office.Interop.Word
{
    public enum XlChartGallery
    {
        xlArea = 1,
        xlBar = 2,
        xlColumn = 3,
        xlLine = 4,
        xlPie = 5
    }
}
