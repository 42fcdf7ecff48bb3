// Stands in for DevExpress.Utils.ToolTipItem: one text (with an image) of a SuperToolTip.
namespace DevExpress.Utils
{
    public class ToolTipItem
    {
        public string Text { get; set; } = "";
        public ToolTipItemImageOptions ImageOptions { get; } = new ToolTipItemImageOptions();
        public bool AllowHtmlText { get; set; }
        public System.Drawing.Font Font { get; set; }
    }
}
