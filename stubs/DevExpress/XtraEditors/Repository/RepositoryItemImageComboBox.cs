// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox: the settings of an ImageComboBoxEdit.
using System.Linq;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public RepositoryItemImageComboBox()
        {
            Items.Changed += (s, e) =>
            {
                base.Items.BeginUpdate();
                base.Items.Clear();
                base.Items.AddRange(Items.Cast<object>().ToArray());
                base.Items.EndUpdate();
            };
        }

        public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        /// <summary>
        /// The images are stored only, while DevExpress draws them beside the item text.
        /// </summary>
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public bool AutoComplete { get; set; } = true;
        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;

        public event CustomItemDisplayTextEventHandler CustomItemDisplayText;

        internal string DisplayTextOf(ImageComboBoxItem item)
        {
            var e = new CustomItemDisplayTextEventArgs(item, item.Value, item.Description) { Index = Items.IndexOf(item) };
            CustomItemDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }
    }
}
