// Stands in for DevExpress.XtraEditors.LabelControl, built on a WinForms Label.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowHtmlString { get; set; }
        /// <summary>
        /// Only stored; no line is ever drawn, where DevExpress draws one beside the text.
        /// </summary>
        public bool LineVisible { get; set; }

        public Size CalcBestSize() => GetPreferredSize(Size.Empty);

        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; FitHeight(); }
        }

        private void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            TextAlign = Appearance.TextOptions.ToContentAlignment();
            FitHeight();
        }

        /// <summary>In vertical mode the height follows the wrapped text at the current width.</summary>
        private void FitHeight()
        {
            if (autoSizeMode != LabelAutoSizeMode.Vertical || Width <= 0) return;
            int h = TextRenderer.MeasureText(Text, Font, new Size(Width - Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical;
            // A layout panel that sets the height back is not fought: the same height is asked for once per width.
            if (Height != h && (Width != fittedWidth || h != fittedHeight)) { fittedWidth = Width; fittedHeight = h; Height = h; }
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitHeight(); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!AllowHtmlString || Text.IndexOf('<') < 0) { base.OnPaint(e); return; }
            // Html markup is shown as its plain text.
            var flags = TextFormatFlags.WordBreak;
            var o = Appearance.TextOptions;
            if (o.HAlignment == HorzAlignment.Center) flags |= TextFormatFlags.HorizontalCenter;
            if (o.HAlignment == HorzAlignment.Far) flags |= TextFormatFlags.Right;
            if (o.VAlignment == VertAlignment.Center) flags |= TextFormatFlags.VerticalCenter;
            if (o.VAlignment == VertAlignment.Bottom) flags |= TextFormatFlags.Bottom;
            TextRenderer.DrawText(e.Graphics, Regex.Replace(Text, "<[^>]*>", ""), Font, ClientRectangle, ForeColor, flags);
        }

        private int fittedWidth, fittedHeight;
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Simple; }
            // Any bordered style becomes FixedSingle, and reads back as Simple. DevExpress keeps
            // and draws the style that was set.
            set { base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder || value == DevExpress.XtraEditors.Controls.BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }
}
