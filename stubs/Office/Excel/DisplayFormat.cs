// Stand-in for Microsoft.Office.Interop.Excel.DisplayFormat.
namespace Microsoft.Office.Interop.Excel
{
    public class DisplayFormat
    {
        internal DisplayFormat(Interior interior) { Interior = interior; }

        public Interior Interior { get; }
    }
}
