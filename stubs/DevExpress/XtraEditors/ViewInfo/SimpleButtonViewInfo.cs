// Stands in for DevExpress.XtraEditors.ViewInfo.SimpleButtonViewInfo: the view state of a SimpleButton.
namespace DevExpress.XtraEditors.ViewInfo
{
    public class SimpleButtonViewInfo : BaseStyleControlViewInfo
    {
        public SimpleButtonViewInfo(SimpleButton owner) : base(owner) { }
    }
}
