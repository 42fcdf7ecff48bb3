// Stands in for DevExpress.Utils.ToolTipItemCollection: the items of a SuperToolTip.
using System.Collections.Generic;

namespace DevExpress.Utils
{
    public class ToolTipItemCollection : List<ToolTipItem>
    {
        public ToolTipItem Add(string text)
        {
            var item = new ToolTipItem { Text = text };
            Add(item);
            return item;
        }

        public ToolTipTitleItem AddTitle(string text)
        {
            var item = new ToolTipTitleItem { Text = text };
            Add(item);
            return item;
        }
        public ToolTipSeparatorItem AddSeparator()
        {
            var item = new ToolTipSeparatorItem();
            Add(item);
            return item;
        }
    }
}
