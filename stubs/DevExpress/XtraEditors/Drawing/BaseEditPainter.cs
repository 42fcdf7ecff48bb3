// Stands in for DevExpress.XtraEditors.Drawing.BaseEditPainter: draws an editor from its view info.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing
{
    public class BaseEditPainter
    {
        public virtual void Draw(ControlGraphicsInfoArgs info) { }
    }
}
