// Stands in for the ImageOptions object of DevExpress.XtraEditors.SimpleButton: the button's image and where it sits.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButtonImageOptions
    {
        private readonly ButtonBase owner;
        private ImageLocation location;

        public SimpleButtonImageOptions(ButtonBase owner)
        {
            this.owner = owner;
        }

        public Image Image
        {
            get { return owner.Image; }
            set { owner.Image = value; }
        }

        public ImageLocation Location
        {
            get { return location; }
            set
            {
                location = value;
                var a = value.ToString();
                owner.ImageAlign = value == ImageLocation.Default ? ContentAlignment.MiddleLeft : (ContentAlignment)System.Enum.Parse(typeof(ContentAlignment), a);
                owner.TextImageRelation = value == ImageLocation.MiddleCenter ? TextImageRelation.Overlay : value.ToString().StartsWith("Top") ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            }
        }

        /// <summary>
        /// Only stored here; DevExpress uses it as the gap between image and text.
        /// </summary>
        public int ImageToTextIndent { get; set; }
    }
}
