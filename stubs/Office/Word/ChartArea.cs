// Stand-in for Microsoft.Office.Interop.Word.ChartArea.
namespace Microsoft.Office.Interop.Word
{
    public class ChartArea
    {
        public ChartFormat Format { get; } = new ChartFormat();
        public ChartFont Font { get; } = new ChartFont();
        public double Left { get; set; }
        public double Top { get; set; }
        public double Width { get; set; } = 480;
        public double Height { get; set; } = 300;

        public void ClearFormats()
        {
            Format.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            Format.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
        }
    }
}
