// Stands in for DevExpress.XtraTab.IXtraTab: a tab control as its painters see it.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public interface IXtraTab
    {
        Control OwnerControl { get; }
    }
}
