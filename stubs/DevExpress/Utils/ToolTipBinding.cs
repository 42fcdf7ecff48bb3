// Part of the DevExpress stand-in: the ToolTip, ToolTipTitle and ToolTipController values a control holds,
// given to the controller so the text shows while the pointer rests on the control.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipBinding
    {
        private readonly Control owner;
        private string text, title;
        private ToolTipController controller;

        public ToolTipBinding(Control owner)
        {
            this.owner = owner;
        }

        public string Text { get { return text; } set { text = value; Apply(); } }
        public string Title { get { return title; } set { title = value; Apply(); } }

        public ToolTipController Controller
        {
            get { return controller; }
            set { (controller ?? ToolTipController.DefaultController).SetToolTip(owner, null); controller = value; Apply(); }
        }

        private void Apply()
        {
            string shown = string.IsNullOrEmpty(title) ? text : string.IsNullOrEmpty(text) ? title : title + "\n" + text;
            (controller ?? ToolTipController.DefaultController).SetToolTip(owner, shown);
        }
    }
}
