// Stands in for DevExpress.XtraTab.Registrator.BaseViewInfoRegistrator: a named paint style and the painter it makes.
using DevExpress.XtraTab.Drawing;

namespace DevExpress.XtraTab.Registrator
{
    public class BaseViewInfoRegistrator
    {
        public virtual string ViewName => "Standard";

        public virtual BaseTabPainter CreatePainter(IXtraTab tabControl) => new BaseTabPainter(tabControl);
    }
}
