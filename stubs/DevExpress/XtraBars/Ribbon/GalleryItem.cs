// Stands in for DevExpress.XtraBars.Ribbon.GalleryItem: one item of a gallery (image, caption, value, check state).
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon
{
    public class GalleryItem
    {
        private bool isChecked;

        public GalleryItem() { }

        public GalleryItem(Image image, string caption, string description)
        {
            Image = image;
            Caption = caption;
            Description = description;
        }

        public Image Image { get; set; }
        public string Caption { get; set; } = "";
        public string Description { get; set; } = "";
        public string Hint { get; set; }
        public DevExpress.Utils.SuperToolTip SuperTip { get; set; }

        /// <summary>Scrolls the gallery control so the item shows.</summary>
        public void MakeVisible()
        {
            Gallery?.GalleryControl?.ScrollTo(this);
        }
        public object Value { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public GalleryItemGroup GalleryGroup { get; internal set; }
        public BaseGallery Gallery => GalleryGroup?.Gallery;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Gallery?.OnItemCheckedChanged(this);
            }
        }
    }
}
