// Stands in for DevExpress.XtraLayout.LayoutControlItem: a layout cell around one control.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class LayoutControlItem
    {
        private Utils.Padding padding;

        public Control Control { get; set; }
        public string Text { get; set; } = "";
        public bool TextVisible { get; set; }
        public Utils.Padding Spacing { get; set; }

        /// <summary>
        /// Padding set before Control is never applied to it here, unlike DevExpress.
        /// </summary>
        public Utils.Padding Padding
        {
            get { return padding; }
            set
            {
                padding = value;
                if (Control != null) Control.Margin = new System.Windows.Forms.Padding(value.Left, value.Top, value.Right, value.Bottom);
            }
        }
    }
}
