// Stand-in for Microsoft.Office.Interop.PowerPoint.PpFixedFormatIntent (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpFixedFormatIntent
    {
        ppFixedFormatIntentScreen = 1,
        ppFixedFormatIntentPrint = 2
    }
}
