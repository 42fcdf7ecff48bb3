// Stands in for DevExpress.XtraEditors.CustomItemDisplayTextEventArgs: lets a handler choose the text shown for an item.
using System;

namespace DevExpress.XtraEditors
{
    public class CustomItemDisplayTextEventArgs : EventArgs
    {
        public CustomItemDisplayTextEventArgs(object item, object value, string displayText)
        {
            Item = item;
            Value = value;
            DisplayText = displayText;
        }

        public object Item { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int Index { get; internal set; } = -1;
    }
}
