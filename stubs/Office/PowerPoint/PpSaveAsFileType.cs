// Stand-in for Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsTemplate = 5,
        ppSaveAsPDF = 32,
        ppSaveAsOpenXMLPresentation = 24,
        ppSaveAsOpenXMLTemplate = 26,
        ppSaveAsDefault = 11,
        ppSaveAsPNG = 18
    }
}
