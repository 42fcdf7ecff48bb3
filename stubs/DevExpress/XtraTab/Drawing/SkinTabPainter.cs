// Stands in for DevExpress.XtraTab.Drawing.SkinTabPainter.
namespace DevExpress.XtraTab.Drawing
{
    public class SkinTabPainter : BaseTabPainter
    {
        public SkinTabPainter(IXtraTab tabControl) : base(tabControl) { }
    }
}
