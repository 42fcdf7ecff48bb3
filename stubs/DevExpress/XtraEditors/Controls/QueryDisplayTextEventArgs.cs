// Stands in for DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs: lets a handler choose the text shown for a value.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object editValue, string displayText)
        {
            EditValue = editValue;
            DisplayText = displayText;
        }

        public object EditValue { get; }
        public string DisplayText { get; set; }
    }
}
