// Stands in for DevExpress.XtraEditors.Controls.EditorButton: one button of a ButtonEdit.
using System.Drawing;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        /// <summary>The designer's full form: kind, caption, width, enabled, visible, on the left, image, shortcut, the four state appearances, tooltip, tag, super tip, tooltip anchor.</summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions,
            DevExpress.Utils.KeyShortcut shortcut, DevExpress.Utils.AppearanceObject appearance, DevExpress.Utils.AppearanceObject appearanceHovered,
            DevExpress.Utils.AppearanceObject appearancePressed, DevExpress.Utils.AppearanceObject appearanceDisabled, string toolTip, object tag,
            DevExpress.Utils.SuperToolTip superTip, DevExpress.Utils.ToolTipAnchor toolTipAnchor)
        {
            // The four appearances, super tip and tooltip anchor are dropped; DevExpress keeps
            // them on the button.
            Kind = kind;
            Caption = caption ?? "";
            Width = width;
            Enabled = enabled;
            Visible = visible;
            IsLeft = isLeft;
            if (imageOptions != null) ImageOptions = imageOptions;
            Shortcut = shortcut;
            ToolTip = toolTip;
            Tag = tag;
        }

        public ButtonPredefines Kind { get; set; }
        public bool IsLeft { get; set; }
        public EditorButtonImageOptions ImageOptions { get; private set; } = new EditorButtonImageOptions();
        public DevExpress.Utils.KeyShortcut Shortcut { get; set; }
        public string Caption { get; set; } = "";
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public Image Image
        {
            get { return ImageOptions.Image; }
            set { ImageOptions.Image = value; }
        }
        public int Width { get; set; } = -1;
        public string ToolTip { get; set; }
    }
}
