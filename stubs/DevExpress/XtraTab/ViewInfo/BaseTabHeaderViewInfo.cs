// Stands in for DevExpress.XtraTab.ViewInfo.BaseTabHeaderViewInfo: the rows of page headers.
using System.Collections.Generic;

namespace DevExpress.XtraTab.ViewInfo
{
    public class BaseTabHeaderViewInfo
    {
        public List<BaseTabRowViewInfo> Rows { get; } = new List<BaseTabRowViewInfo>();
    }
}
