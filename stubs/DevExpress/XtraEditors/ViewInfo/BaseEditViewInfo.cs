// Stands in for DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo: the drawing state of an editor and its value.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseEditViewInfo : BaseStyleControlViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item) : base(null)
        {
            Item = item;
        }

        public RepositoryItem Item { get; }
        public object EditValue { get; set; }
    }
}
