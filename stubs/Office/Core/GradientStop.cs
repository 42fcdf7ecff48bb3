// Stand-in for Microsoft.Office.Core.GradientStop.
namespace Microsoft.Office.Core
{
    public class GradientStop
    {
        internal GradientStop(int rgb, float position, float transparency)
        {
            Color = new ColorFormat(new[] { new ColorState(rgb) });
            Position = position;
            Transparency = transparency;
        }

        public ColorFormat Color { get; }
        public float Position { get; set; }
        public float Transparency { get; set; }
    }
}
