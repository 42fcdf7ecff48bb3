// Stand-in for Microsoft.Office.Interop.Excel.XlChartType (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlChartType
    {
        xlArea = 1,
        xlLine = 4,
        xlPie = 5,
        xlBubble = 15,
        xlColumnClustered = 51,
        xlColumnStacked = 52,
        xlColumnStacked100 = 53,
        xlBarClustered = 57,
        xlBarStacked = 58,
        xlBarStacked100 = 59,
        xlAreaStacked = 76,
        xlAreaStacked100 = 77,
        xlPieOfPie = 68,
        xlPieExploded = 69,
        xl3DPieExploded = 70,
        xlBarOfPie = 71,
        xlDoughnutExploded = 80,
        xlBubble3DEffect = 87,
        xl3DArea = -4098,
        xl3DBar = -4099,
        xl3DColumn = -4100,
        xl3DLine = -4101,
        xl3DPie = -4102,
        xlDoughnut = -4120,
        xlRadar = -4151,
        xlXYScatter = -4169
    }
}
