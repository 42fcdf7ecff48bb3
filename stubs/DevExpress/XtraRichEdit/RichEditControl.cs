// Stands in for DevExpress.XtraRichEdit.RichEditControl, built on a WinForms RichTextBox; HTML is shown as its text.
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public class RichEditControl : RichTextBox
    {
        private BorderStyles borderStyle;

        public RichEditControl()
        {
            Document = new Document(this);
            Appearance.Text.Changed += (s, e) => Appearance.Text.ApplyTo(this);
            Options.HorizontalScrollbar.Changed += (s, e) => ApplyScrollBars();
            Options.VerticalScrollbar.Changed += (s, e) => ApplyScrollBars();
        }

        public Document Document { get; }
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public RichEditViews Views { get; } = new RichEditViews();
        public RichEditAppearance Appearance { get; } = new RichEditAppearance();
        public RichEditViewType ActiveViewType { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }
        public object MenuManager { get; set; }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public event EventHandler DocumentLoaded;

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        /// <summary>The text as HTML paragraphs; set, the markup is dropped and line breaks kept.</summary>
        public string HtmlText
        {
            // Fonts and colors are lost here; DevExpress writes the formatting into the HTML.
            get
            {
                var sb = new StringBuilder("<html><body>");
                foreach (var line in Text.Split('\n')) sb.Append("<p>").Append(WebUtility.HtmlEncode(line)).Append("</p>");
                return sb.Append("</body></html>").ToString();
            }
            set
            {
                string s = value ?? "";
                s = Regex.Replace(s, @"<\s*(br|/p|/div|/li|/h\d)\s*/?>", "\n", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"<head.*?</head>|<style.*?</style>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                s = WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", ""));
                Text = s.Trim('\n', '\r');
                DocumentLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ApplyScrollBars()
        {
            bool h = Options.HorizontalScrollbar.Visibility != RichEditScrollbarVisibility.Hidden;
            bool v = Options.VerticalScrollbar.Visibility != RichEditScrollbarVisibility.Hidden;
            ScrollBars = h && v ? RichTextBoxScrollBars.Both : h ? RichTextBoxScrollBars.Horizontal : v ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.None;
        }
        /// <summary>Scrolls the caret into view (where in the view it comes to stand is left to the text box).</summary>
        public void ScrollToCaret(float relativeVerticalPosition) { ScrollToCaret(); }
    }
}
