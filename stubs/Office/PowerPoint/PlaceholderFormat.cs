// Stand-in for Microsoft.Office.Interop.PowerPoint.PlaceholderFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PlaceholderFormat
    {
        internal PlaceholderFormat(PpPlaceholderType type) { Type = type; }

        public PpPlaceholderType Type { get; internal set; }
        public MsoShapeType ContainedType { get; internal set; } = MsoShapeType.msoShapeTypeMixed;
        public string Name { get; set; } = "";
    }
}
