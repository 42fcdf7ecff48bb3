// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup: the settings of a RadioGroup.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private int columns;

        public RepositoryItemRadioGroup()
        {
            Items.Changed += (s, e) => OnPropertiesChanged();
        }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public BorderStyles BorderStyle { get; set; }
        public RadioGroupItemsLayout ItemsLayout { get; set; }

        /// <summary>Items per row; 0 puts all items in one row.</summary>
        public int Columns
        {
            get { return columns; }
            set { columns = value; OnPropertiesChanged(); }
        }
    }
}
