// Stands in for DevExpress.XtraTab.ViewInfo.BaseTabControlViewInfo: where a tab control's headers are, read from the control.
namespace DevExpress.XtraTab.ViewInfo
{
    public class BaseTabControlViewInfo
    {
        public BaseTabControlViewInfo(XtraTabControl tabControl)
        {
            var row = new BaseTabRowViewInfo();
            for (int i = 0; i < tabControl.TabCount; i++)
                if (tabControl.TabPages.Count > 0 && ((System.Windows.Forms.TabControl)tabControl).TabPages[i] is XtraTabPage page)
                    row.Pages.Add(new BaseTabPageViewInfo(page, tabControl.GetTabRect(i)));
            HeaderInfo.Rows.Add(row);
        }

        public BaseTabHeaderViewInfo HeaderInfo { get; } = new BaseTabHeaderViewInfo();
    }
}
