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
        xlRadar = -4151,
        xl3DArea = -4098,
        xl3DColumn = -4100,
        xl3DLine = -4101,
        xl3DPie = -4102,
        xl3DPieExploded = 70,
        xlAreaStacked100 = 77,
        xlBarOfPie = 71,
        xlBubble3DEffect = 87,
        xlDoughnutExploded = 80,
        xlPieExploded = 69,
        xlPieOfPie = 68
    }
}
