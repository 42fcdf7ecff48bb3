// Stands in for DevExpress.XtraBars.BarAndDockingController: the paint style shared by bar and gallery controls.
using DevExpress.XtraBars.Styles;

namespace DevExpress.XtraBars
{
    public class BarAndDockingController
    {
        public static BarAndDockingController Default { get; } = new BarAndDockingController();

        public BarManagerPaintStyle PaintStyle { get; } = new BarManagerPaintStyle();
    }
}
