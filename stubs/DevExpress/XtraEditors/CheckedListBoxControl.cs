// Stands in for DevExpress.XtraEditors.CheckedListBoxControl, built on a WinForms CheckedListBox.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public CheckedListBoxControl()
        {
            CheckOnClick = true;
        }

        public int ItemCount => Items.Count;
        public int CheckedItemsCount => CheckedItems.Count;

        /// <summary>
        /// Each read builds a new wrapper, so two reads are not the same object, unlike DevExpress,
        /// which keeps one collection.
        /// </summary>
        public new Controls.CheckedListBoxItemCollection Items => new Controls.CheckedListBoxItemCollection(this);

        public void BeginInit() { }
        public void EndInit() { }
    }
}
