// Stand-in for Microsoft.Office.Core.XlChartType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum XlChartType
    {
        xlColumnClustered = 51,
        xlColumnStacked = 52,
        xlColumnStacked100 = 53,
        xlBarClustered = 57,
        xlBarStacked = 58,
        xlBarStacked100 = 59,
        xlLine = 4,
        xlLineMarkers = 65,
        xlPie = 5,
        xlDoughnut = -4120,
        xlXYScatter = -4169,
        xlArea = 1,
        xlAreaStacked = 76,
        xlBubble = 15,
        xlRadar = -4151
    }
}
