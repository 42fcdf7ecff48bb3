// Stands in for DevExpress.Utils.SuperToolTip: a tooltip made of several text items.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Utils
{
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        public override string ToString() => string.Join("\n", Items.Select(i => i.Text).Where(t => !string.IsNullOrEmpty(t)));
    }
}
