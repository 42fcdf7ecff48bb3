// Stands in for DevExpress.Utils.Drawing.ObjectPainter: draws an element from its info.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    public class ObjectPainter
    {
        /// <summary>Draws a header as a raised box with its caption.</summary>
        public virtual void DrawObject(ObjectInfoArgs e)
        {
            if (e.Graphics == null) return;
            ControlPaint.DrawBorder3D(e.Graphics, e.Bounds, Border3DStyle.RaisedInner);
            if (e is HeaderObjectInfoArgs h)
                TextRenderer.DrawText(e.Graphics, h.Caption, SystemFonts.DefaultFont, h.CaptionRect.IsEmpty ? h.Bounds : h.CaptionRect, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
