// Stands in for DevExpress.Utils.AppearanceObject: the look values an owner control applies to itself.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public static Font DefaultFont { get; set; } = System.Windows.Forms.Control.DefaultFont;

        private Font font;
        private Color backColor = Color.Empty, foreColor = Color.Empty;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public AppearanceObject()
        {
            TextOptions.Changed += (s, e) => OnChanged();
        }

        /// <summary>Raised when a value that the owner shows changes.</summary>
        public event EventHandler Changed;

        public Font Font
        {
            get { return font ?? DefaultFont; }
            set { font = value; Options.UseFont = value != null; OnChanged(); }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; OnChanged(); }
        }

        /// <summary>Puts the values set here on the control.</summary>
        public void ApplyTo(System.Windows.Forms.Control control)
        {
            if (font != null) control.Font = font;
            if (!backColor.IsEmpty) control.BackColor = backColor;
            if (!foreColor.IsEmpty) control.ForeColor = foreColor;
        }

        public void DrawBackground(DevExpress.Utils.Drawing.GraphicsCache cache, Rectangle bounds)
        {
            using (var b = new SolidBrush(backColor.IsEmpty ? SystemColors.Window : backColor)) cache.Graphics.FillRectangle(b, bounds);
        }

        /// <summary>A brush of the fore color (the cache's graphics own no brushes here, so the caller's brush lives until collected).</summary>
        public Brush GetForeBrush(DevExpress.Utils.Drawing.GraphicsCache cache)
        {
            return new SolidBrush(foreColor.IsEmpty ? SystemColors.WindowText : foreColor);
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void FillRectangle(DevExpress.Utils.Drawing.GraphicsCache cache, Rectangle bounds) => DrawBackground(cache, bounds);

        public void DrawString(DevExpress.Utils.Drawing.GraphicsCache cache, string text, Rectangle bounds)
        {
            System.Windows.Forms.TextRenderer.DrawText(cache.Graphics, text, Font, bounds, foreColor.IsEmpty ? SystemColors.WindowText : foreColor, System.Windows.Forms.TextFormatFlags.VerticalCenter | System.Windows.Forms.TextFormatFlags.Left);
        }
    }
}
