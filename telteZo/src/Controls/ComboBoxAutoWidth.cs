using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;

namespace telteZo.Controls
{
    /// <summary>
    /// Combo box whose drop-down list is at least as wide as its widest item, so long entries are
    /// not cut off when the box itself is narrow.
    /// </summary>
    public class ComboBoxAutoWidth : ComboBoxEdit
    {
        public ComboBoxAutoWidth()
        {
            QueryPopUp += ComboBoxAutoWidth_QueryPopUp;
        }

        private void ComboBoxAutoWidth_QueryPopUp(object sender, CancelEventArgs e)
        {
            var width = Width;
            using (var g = CreateGraphics())
            {
                foreach (var item in Properties.Items)
                {
                    var itemWidth = (int)g.MeasureString(item?.ToString() ?? "", Font).Width;
                    if (itemWidth > width) width = itemWidth;
                }

                // Room for the scrollbar when the list has more rows than it shows.
                if (Properties.Items.Count > Properties.DropDownRows)
                    width += (int)(20 * g.DpiX / 96);
            }

            Properties.PopupFormMinSize = new Size(width, Properties.PopupFormMinSize.Height);
        }
    }
}
