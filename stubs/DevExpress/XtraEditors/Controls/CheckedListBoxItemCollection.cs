// Stands in for DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection: the items of a CheckedListBoxControl.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItemCollection : IEnumerable
    {
        private readonly CheckedListBox owner;

        internal CheckedListBoxItemCollection(CheckedListBox owner)
        {
            this.owner = owner;
        }

        public int Count => owner.Items.Count;

        /// <summary>
        /// Each read builds a new item, where DevExpress keeps item objects.
        /// </summary>
        public CheckedListBoxItem this[int index] => new CheckedListBoxItem(owner, index);

        public int Add(object value) => owner.Items.Add(value);

        public int Add(object value, bool isChecked) => owner.Items.Add(value, isChecked);

        public void Clear() { owner.Items.Clear(); }

        public List<object> GetCheckedValues() => owner.CheckedItems.Cast<object>().ToList();

        public IEnumerator GetEnumerator() => Enumerable.Range(0, Count).Select(i => this[i]).GetEnumerator();
    }
}
