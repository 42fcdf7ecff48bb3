// Stands in for DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection: the items of a CheckedListBoxControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItemCollection
    {
        private readonly CheckedListBox owner;

        internal CheckedListBoxItemCollection(CheckedListBox owner)
        {
            this.owner = owner;
        }

        public int Count => owner.Items.Count;

        public CheckedListBoxItem this[int index] => new CheckedListBoxItem(owner, index);

        public int Add(object value) => owner.Items.Add(value);
    }
}
