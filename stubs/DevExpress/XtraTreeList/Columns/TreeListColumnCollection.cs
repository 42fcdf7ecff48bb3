// Stands in for the Columns collection of DevExpress.XtraTreeList.TreeList.
using System.Collections.ObjectModel;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList treeList;

        internal TreeListColumnCollection(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public TreeListColumn this[string fieldName]
        {
            get
            {
                foreach (var c in this) if (c.FieldName == fieldName || c.Name == fieldName) return c;
                return null;
            }
        }

        public TreeListColumn ColumnByFieldName(string fieldName) => this[fieldName];

        public TreeListColumn ColumnByName(string name)
        {
            foreach (var c in this) if (c.Name == name) return c;
            return null;
        }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (var c in columns) Add(c);
        }

        public TreeListColumn AddField(string fieldName)
        {
            var c = new TreeListColumn { FieldName = fieldName, Caption = fieldName };
            Add(c);
            return c;
        }

        protected override void InsertItem(int index, TreeListColumn item)
        {
            item.TreeList = treeList;
            base.InsertItem(index, item);
            treeList.RefreshTexts();
        }
    }
}
