// Stands in for the scrollbar options of DevExpress.XtraRichEdit.RichEditControl: they set the text box's scroll bars.
using System;

namespace DevExpress.XtraRichEdit
{
    public class ScrollbarOptions
    {
        private RichEditScrollbarVisibility visibility;

        public event EventHandler Changed;

        public RichEditScrollbarVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
    }
}
