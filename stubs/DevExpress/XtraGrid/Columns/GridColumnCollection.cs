// Stands in for DevExpress.XtraGrid.Columns.GridColumnCollection: the columns of a view.
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly ColumnView view;

        internal GridColumnCollection(ColumnView view)
        {
            this.view = view;
        }

        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);

        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (var c in this) if (c.FieldName == fieldName) return c;
            return null;
        }

        public GridColumn ColumnByName(string name)
        {
            foreach (var c in this) if (c.Name == name) return c;
            return null;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (var c in columns) { c.View = view; Items.Add(c); }
            view.SyncColumns();
        }

        public GridColumn AddField(string fieldName)
        {
            var c = new GridColumn { FieldName = fieldName, Visible = true };
            Add(c);
            return c;
        }

        protected override void InsertItem(int index, GridColumn item) { item.View = view; base.InsertItem(index, item); view.SyncColumns(); }
        protected override void RemoveItem(int index) { this[index].View = null; base.RemoveItem(index); view.SyncColumns(); }
        protected override void ClearItems() { foreach (var c in this) c.View = null; base.ClearItems(); view.SyncColumns(); }
    }
}
