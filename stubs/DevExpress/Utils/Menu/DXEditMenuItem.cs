// Stands in for DevExpress.Utils.Menu.DXEditMenuItem: a menu item that holds an editor's value.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils.Menu
{
    public class DXEditMenuItem : DXMenuItem
    {
        public DXEditMenuItem(string caption, RepositoryItem edit) : base(caption)
        {
            Edit = edit;
        }

        public RepositoryItem Edit { get; }
        public object EditValue { get; set; }
        public int Width { get; set; } = 100;
    }
}
