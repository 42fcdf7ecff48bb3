// Stands in for DevExpress.XtraEditors.SplitGroupPanel: one side of a SplitContainerControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SplitGroupPanel : Panel
    {
        public int MinSize { get; set; }
        public bool ShowCaption { get; set; }
    }
}
