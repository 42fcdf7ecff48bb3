// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemDateEdit: the settings of a DateEdit.
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemButtonEdit CalendarTimeProperties { get; } = new RepositoryItemButtonEdit();
        /// <summary>The date shown as empty.</summary>
        public System.DateTime NullDate { get; set; }
    }
}
