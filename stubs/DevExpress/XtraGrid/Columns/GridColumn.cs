// Stands in for DevExpress.XtraGrid.Columns.GridColumn: a column of a GridView, shown as a DataGridView column.
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component
    {
        private string caption = "", fieldName = "";
        private int visibleIndex = -1, width = 75;
        private bool visible;

        public ColumnView View { get; internal set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public DevExpress.Data.UnboundColumnType UnboundType { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public OptionsColumnEditForm OptionsEditForm { get; } = new OptionsColumnEditForm();
        public int AbsoluteIndex => View == null ? -1 : View.Columns.IndexOf(this);

        public string Caption { get { return caption; } set { caption = value ?? ""; View?.SyncColumns(); } }
        public string FieldName { get { return fieldName; } set { fieldName = value ?? ""; View?.SyncColumns(); } }
        public int Width { get { return width; } set { width = value; View?.SyncColumns(); } }

        public int VisibleIndex
        {
            get { return visible ? visibleIndex : -1; }
            set { visibleIndex = value; visible = value >= 0; View?.SyncColumns(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (value && visibleIndex < 0) visibleIndex = int.MaxValue; View?.SyncColumns(); }
        }

        /// <summary>The text shown in the header (the caption, else the field name).</summary>
        public string GetCaption() => caption.Length > 0 ? caption : fieldName;

        public void BestFit()
        {
            View?.BestFit(this);
        }

        public override string ToString() => GetCaption();
    }
}
