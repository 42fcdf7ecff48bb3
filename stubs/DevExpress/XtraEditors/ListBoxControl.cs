// Stands in for DevExpress.XtraEditors.ListBoxControl, built on a WinForms ListBox.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class ListBoxControl : ListBox
    {
        public int ItemCount => Items.Count;

        public object GetItem(int index) => index >= 0 && index < Items.Count ? Items[index] : null;
    }
}
