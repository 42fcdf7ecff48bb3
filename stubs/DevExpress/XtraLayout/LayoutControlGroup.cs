// Stands in for DevExpress.XtraLayout.LayoutControlGroup: a group of layout items.
using System.Collections.Generic;

namespace DevExpress.XtraLayout
{
    public class LayoutControlGroup
    {
        public List<LayoutControlItem> Items { get; } = new List<LayoutControlItem>();
        public Utils.Padding Padding { get; set; }
        public Utils.Padding Spacing { get; set; }
        public string Text { get; set; } = "";
    }
}
