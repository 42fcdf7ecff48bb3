// Stand-in for Microsoft.Office.Core.Crop: a picture's crop as the shape's frame and the picture's place inside it.
namespace Microsoft.Office.Core
{
    public class Crop
    {
        private readonly System.Func<float[]> frame;
        private readonly System.Action<int, float> setFrame;
        private float? offsetX, offsetY, width, height;

        /// <param name="frame">Left, top, width and height of the shape.</param>
        /// <param name="setFrame">Sets one of them by its index.</param>
        public Crop(System.Func<float[]> frame, System.Action<int, float> setFrame) { this.frame = frame; this.setFrame = setFrame; }

        public float ShapeLeft { get => frame()[0]; set => setFrame(0, value); }
        public float ShapeTop { get => frame()[1]; set => setFrame(1, value); }
        public float ShapeWidth { get => frame()[2]; set => setFrame(2, value); }
        public float ShapeHeight { get => frame()[3]; set => setFrame(3, value); }
        public float PictureOffsetX { get => offsetX ?? 0; set => offsetX = value; }
        public float PictureOffsetY { get => offsetY ?? 0; set => offsetY = value; }
        public float PictureWidth { get => width ?? ShapeWidth; set => width = value; }
        public float PictureHeight { get => height ?? ShapeHeight; set => height = value; }
    }
}
