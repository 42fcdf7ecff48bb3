// Stand-in for Microsoft.Office.Interop.Excel.XlCalculation (values the code uses).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlCalculation
    {
        xlCalculationAutomatic = -4105,
        xlCalculationManual = -4135
    }
}
