// Stand-in for Microsoft.Office.Interop.PowerPoint.PictureFormat: crop of a picture (the Crop view and the four crop sides).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PictureFormat
    {
        internal PictureFormat(Shape shape) { Crop = new Crop(() => new[] { shape.Left, shape.Top, shape.Width, shape.Height }, (i, v) =>
            {
                if (i == 0) shape.Left = v; else if (i == 1) shape.Top = v; else if (i == 2) shape.Width = v; else shape.Height = v;
            });
        }

        public Crop Crop { get; }
        public float CropLeft { get; set; }
        public float CropTop { get; set; }
        public float CropRight { get; set; }
        public float CropBottom { get; set; }
        public float Brightness { get; set; } = 0.5f;
        public float Contrast { get; set; } = 0.5f;
    }
}
