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

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public Image Image { get; set; }
        public int Width { get; set; } = -1;
        public string ToolTip { get; set; }
    }
}
