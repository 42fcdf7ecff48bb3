// Stand-in for Microsoft.Office.Core.GlowFormat.
namespace Microsoft.Office.Core
{
    public class GlowFormat
    {
        public float Radius { get; set; }
        public float Transparency { get; set; }
        public ColorFormat Color { get; } = new ColorFormat(new[] { new ColorState(0) });
    }
}
