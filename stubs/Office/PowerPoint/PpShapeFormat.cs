// Stand-in for Microsoft.Office.Interop.PowerPoint.PpShapeFormat (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpShapeFormat
    {
        ppShapeFormatGIF = 0,
        ppShapeFormatJPG = 1,
        ppShapeFormatPNG = 2,
        ppShapeFormatBMP = 3,
        ppShapeFormatWMF = 4,
        ppShapeFormatEMF = 5
    }
}
