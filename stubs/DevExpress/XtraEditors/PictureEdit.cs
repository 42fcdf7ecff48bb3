// Stands in for DevExpress.XtraEditors.PictureEdit, built on a WinForms PictureBox.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();

        /// <summary>The picture, set as an Image or as image bytes.</summary>
        public object EditValue
        {
            get { return Image; }
            set
            {
                Image = value is byte[] bytes ? Image.FromStream(new MemoryStream(bytes)) : value as Image;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        private void ApplyProperties()
        {
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Clip: SizeMode = PictureBoxSizeMode.Normal; break;
                // Squeeze also enlarges small pictures here, while DevExpress shrinks only
                // pictures larger than the editor.
                case PictureSizeMode.Zoom: case PictureSizeMode.Squeeze: SizeMode = PictureBoxSizeMode.Zoom; break;
                default: SizeMode = PictureBoxSizeMode.StretchImage; break;
            }
        }
    }
}
