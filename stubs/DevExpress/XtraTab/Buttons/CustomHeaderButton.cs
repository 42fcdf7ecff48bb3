// Stands in for DevExpress.XtraTab.Buttons.CustomHeaderButton: a button in a tab control's header area.
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab.Buttons
{
    public class CustomHeaderButton
    {
        public CustomHeaderButton() { }

        public CustomHeaderButton(ButtonPredefines kind) { Kind = kind; }

        /// <summary>
        /// imageOptions, appearance and superTip are dropped here; DevExpress applies them to the
        /// button.
        /// </summary>
        public CustomHeaderButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, object imageOptions, object appearance, string toolTip, object tag, object superTip)
        {
            Kind = kind;
            Caption = caption;
            Width = width;
            Enabled = enabled;
            Visible = visible;
            ToolTip = toolTip;
            Tag = tag;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string ToolTip { get; set; }
        public object Tag { get; set; }
    }
}
