// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit: the settings of a MemoEdit.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars scrollBars = ScrollBars.Vertical;
        private bool wordWrap = true;

        public ScrollBars ScrollBars
        {
            get { return scrollBars; }
            set { scrollBars = value; OnPropertiesChanged(); }
        }

        public bool WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; OnPropertiesChanged(); }
        }

        /// <summary>
        /// Unlike DevExpress, AcceptsTab and AcceptsReturn apply only at the next change of another
        /// setting.
        /// </summary>
        public bool AcceptsTab { get; set; }
        public bool AcceptsReturn { get; set; } = true;
    }
}
