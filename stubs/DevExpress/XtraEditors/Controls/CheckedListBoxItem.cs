// Stands in for DevExpress.XtraEditors.Controls.CheckedListBoxItem: one item of a CheckedListBoxControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItem
    {
        private readonly CheckedListBox owner;
        private readonly int index;

        /// <summary>
        /// Tied to its owner's row.
        /// </summary>
        internal CheckedListBoxItem(CheckedListBox owner, int index)
        {
            this.owner = owner;
            this.index = index;
        }

        public object Value => owner.Items[index];

        public CheckState CheckState
        {
            get { return owner.GetItemCheckState(index); }
            set { owner.SetItemCheckState(index, value); }
        }
    }
}
