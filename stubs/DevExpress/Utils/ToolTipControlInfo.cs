// Stands in for DevExpress.Utils.ToolTipControlInfo: the tooltip of one object under the pointer.
using System.Drawing;

namespace DevExpress.Utils
{
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }

        public ToolTipControlInfo(object obj, string text) : this(obj, text, null) { }

        public ToolTipControlInfo(object obj, string text, string title)
        {
            Object = obj;
            Text = text;
            Title = title;
        }

        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public Image ToolTipImage { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public bool HideHintOnMouseMove { get; set; } = true;
    }
}
