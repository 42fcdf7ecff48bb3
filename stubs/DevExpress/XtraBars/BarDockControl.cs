// Stands in for DevExpress.XtraBars.BarDockControl: an edge of a form where bars dock (empty here: menus only pop up).
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }
}
