// Stands in for DevExpress.Utils.ImageCollection, built on a WinForms ImageList.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }

        public ImageCollection(IContainer container) { container?.Add(this); }

        /// <summary>The WinForms image list holding the images (what controls are given to show them).</summary>
        public ImageList ImageList { get; } = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        public Images Images => new Images(ImageList.Images);

        public Size ImageSize
        {
            get { return ImageList.ImageSize; }
            set { ImageList.ImageSize = value; }
        }

        public ImageCollectionStreamer ImageStream
        {
            get
            {
                var s = new ImageCollectionStreamer();
                foreach (Image i in ImageList.Images) s.Images.Add(i);
                return s;
            }
            set
            {
                ImageList.Images.Clear();
                if (value != null) foreach (var i in value.Images) ImageList.Images.Add(i);
            }
        }

        public void AddImage(Image image)
        {
            ImageList.Images.Add(image);
        }

        public void AddImage(Image image, string key)
        {
            ImageList.Images.Add(key, image);
        }

        public void Clear() { ImageList.Images.Clear(); }

        public void BeginInit() { }
        public void EndInit() { }
        public DefaultBoolean IsDpiAware { get; set; }
    }
}
