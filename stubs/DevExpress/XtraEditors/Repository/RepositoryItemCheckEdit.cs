// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit: the settings of a CheckEdit.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = "";
        private CheckStyles checkStyle;

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; OnPropertiesChanged(); }
        }

        public CheckStyles CheckStyle
        {
            get { return checkStyle; }
            set { checkStyle = value; OnPropertiesChanged(); }
        }

        /// <summary>Check edits of one parent with the same index (not -1) act as one radio group.</summary>
        public int RadioGroupIndex { get; set; } = -1;

        public bool AllowGrayed { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public bool AutoWidth { get; set; }
        public CheckBoxOptions CheckBoxOptions { get; } = new CheckBoxOptions();
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
    }
}
