// Stand-in for Microsoft.Office.Interop.PowerPoint.TextStyle.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextStyle
    {
        public TextStyleLevels Levels { get; } = new TextStyleLevels();
    }
}
