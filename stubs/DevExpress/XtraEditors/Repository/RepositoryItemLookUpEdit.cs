// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit: the data a LookUpEdit lists and how.
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object dataSource;
        private string displayMember = "", valueMember = "";
        private int dropDownRows = 7;

        public object DataSource { get { return dataSource; } set { dataSource = value; OnPropertiesChanged(); } }
        public string DisplayMember { get { return displayMember; } set { displayMember = value ?? ""; OnPropertiesChanged(); } }
        public string ValueMember { get { return valueMember; } set { valueMember = value ?? ""; OnPropertiesChanged(); } }
        public int DropDownRows { get { return dropDownRows; } set { dropDownRows = value; OnPropertiesChanged(); } }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public string NullText { get; set; } = "";

        /// <summary>Adds a column for each public property of the listed items.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            var list = dataSource as IList;
            if (list == null || list.Count == 0) return;
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(list[0])) Columns.Add(new LookUpColumnInfo(p.Name));
        }

        public void ForceInitialize() { OnPropertiesChanged(); }
    }
}
