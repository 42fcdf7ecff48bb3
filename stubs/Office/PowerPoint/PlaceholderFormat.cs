// Stand-in for Microsoft.Office.Interop.PowerPoint.PlaceholderFormat.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class PlaceholderFormat
    {
        internal PlaceholderFormat(PpPlaceholderType type) { Type = type; }

        public PpPlaceholderType Type { get; internal set; }
        public string Name { get; set; } = "";
    }
}
