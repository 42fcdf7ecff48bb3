// Stands in for DevExpress.Utils.FormatInfo: how an editor formats its value as text.
using System;

namespace DevExpress.Utils
{
    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
        public bool ShowFarEast { get; set; }
        public bool ShowComplexScript { get; set; }

        public string GetDisplayText(object value)
        {
            if (value is IFormattable f && FormatString.Length > 0) return f.ToString(FormatString, null);
            return Convert.ToString(value);
        }
    }
}
