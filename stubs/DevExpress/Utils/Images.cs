// Stands in for DevExpress.Utils.Images: the images of an ImageCollection (here those of its WinForms image list).
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class Images : IEnumerable
    {
        private readonly ImageList.ImageCollection images;

        public Images(ImageList.ImageCollection images) { this.images = images; }

        public int Count => images.Count;

        public Image this[int index] { get { return images[index]; } set { images[index] = value; } }

        /// <summary>Adds the image and returns its index.</summary>
        public int Add(Image image)
        {
            images.Add(image);
            return images.Count - 1;
        }

        public IEnumerator GetEnumerator() => images.GetEnumerator();
    }
}
