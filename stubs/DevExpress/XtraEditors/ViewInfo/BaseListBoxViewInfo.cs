// Stands in for DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo: where the items of a list box are drawn.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseListBoxViewInfo
    {
        private readonly ListBox listBox;

        public BaseListBoxViewInfo(ListBox listBox)
        {
            this.listBox = listBox;
        }

        /// <summary>The item under a point of the list, or null.</summary>
        public ItemInfo GetItemInfoByPoint(Point point)
        {
            int index = listBox.IndexFromPoint(point);
            if (index < 0) return null;
            return new ItemInfo { Index = index, State = index == listBox.SelectedIndex ? DevExpress.XtraEditors.DrawItemState.Selected : DevExpress.XtraEditors.DrawItemState.None };
        }

        public class ItemInfo
        {
            public int Index { get; internal set; }
            public DevExpress.XtraEditors.DrawItemState State { get; internal set; }
        }
    }
}
