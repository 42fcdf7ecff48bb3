// Stands in for DevExpress.Utils.TextOptions: alignment and wrapping of an appearance's text.
using System;

namespace DevExpress.Utils
{
    public class TextOptions
    {
        private HorzAlignment hAlignment;
        private VertAlignment vAlignment;
        private WordWrap wordWrap;

        public event EventHandler Changed;

        public HorzAlignment HAlignment { get { return hAlignment; } set { hAlignment = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public VertAlignment VAlignment { get { return vAlignment; } set { vAlignment = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public WordWrap WordWrap { get { return wordWrap; } set { wordWrap = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Trimming Trimming { get; set; }
        public HKeyPrefix HotkeyPrefix { get; set; }

        /// <summary>The alignment as a WinForms content alignment (Default counts as Near/Top).</summary>
        public System.Drawing.ContentAlignment ToContentAlignment()
        {
            int col = hAlignment == HorzAlignment.Center ? 1 : hAlignment == HorzAlignment.Far ? 2 : 0;
            int row = vAlignment == VertAlignment.Center ? 1 : vAlignment == VertAlignment.Bottom ? 2 : 0;
            return (System.Drawing.ContentAlignment)(1 << (row * 4 + col));
        }
    }
}
