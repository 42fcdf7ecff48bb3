// Stands in for DevExpress.XtraEditors.Drawing.ButtonEditPainter.
namespace DevExpress.XtraEditors.Drawing
{
    public class ButtonEditPainter : BaseEditPainter
    {
        public ButtonEditPainter() { }
    }
}
