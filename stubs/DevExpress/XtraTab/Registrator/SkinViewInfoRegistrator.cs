// Stands in for DevExpress.XtraTab.Registrator.SkinViewInfoRegistrator.
using DevExpress.XtraTab.Drawing;

namespace DevExpress.XtraTab.Registrator
{
    public class SkinViewInfoRegistrator : BaseViewInfoRegistrator
    {
        public override string ViewName => "Skin";

        public override BaseTabPainter CreatePainter(IXtraTab tabControl) => new SkinTabPainter(tabControl);
    }
}
