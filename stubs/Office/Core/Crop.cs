// Stand-in for Microsoft.Office.Core.Crop: a picture's crop as the shape's frame and the picture's place inside it.
namespace Microsoft.Office.Core
{
    public class Crop
    {
        private readonly System.Func<float[]> frame;
        private float? offsetX, offsetY, width, height;

        /// <param name="frame">Left, top, width and height of the shape.</param>
        public Crop(System.Func<float[]> frame) { this.frame = frame; }

        public float ShapeLeft => frame()[0];
        public float ShapeTop => frame()[1];
        public float ShapeWidth => frame()[2];
        public float ShapeHeight => frame()[3];
        public float PictureOffsetX { get => offsetX ?? 0; set => offsetX = value; }
        public float PictureOffsetY { get => offsetY ?? 0; set => offsetY = value; }
        public float PictureWidth { get => width ?? ShapeWidth; set => width = value; }
        public float PictureHeight { get => height ?? ShapeHeight; set => height = value; }
    }
}
