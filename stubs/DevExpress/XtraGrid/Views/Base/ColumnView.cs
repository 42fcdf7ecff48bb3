// Stands in for DevExpress.XtraGrid.Views.Base.ColumnView: a view of rows and columns; row handles are DataGridView row indexes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ColumnView : BaseView
    {
        private int focused = -1;
        private bool syncing;

        public ColumnView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public Control ActiveEditor => GridControl?.EditingControl;
        public GridColumn FocusedColumn
        {
            get { return GridControl?.CurrentCell == null ? null : GridControl.Columns[GridControl.CurrentCell.ColumnIndex].Tag as GridColumn; }
            set
            {
                var g = GridControl;
                var col = g?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == value);
                if (col != null && g.CurrentRow != null) g.CurrentCell = g.CurrentRow.Cells[col.Index];
            }
        }

        public int RowCount => GridControl == null ? 0 : GridControl.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow);

        public int FocusedRowHandle
        {
            get { return GridControl?.CurrentRow?.Index ?? -1; }
            set
            {
                var g = GridControl;
                if (g == null || value < 0 || value >= g.Rows.Count) return;
                var col = g.CurrentCell?.ColumnIndex ?? g.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible)?.Index ?? -1;
                if (col >= 0) g.CurrentCell = g.Rows[value].Cells[col];
                RaiseFocusedRowChanged();
            }
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;

        public object GetRow(int rowHandle)
        {
            var g = GridControl;
            return g == null || rowHandle < 0 || rowHandle >= g.Rows.Count ? null : g.Rows[rowHandle].DataBoundItem;
        }

        public object GetFocusedRow() => GetRow(FocusedRowHandle);

        public int GetRowHandle(int dataSourceIndex) => dataSourceIndex;

        public int GetDataSourceRowIndex(int rowHandle) => rowHandle;

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            var g = GridControl;
            if (g == null || column == null || rowHandle < 0 || rowHandle >= g.Rows.Count) return null;
            var shown = ColumnOf(column);
            if (shown != null) return g.Rows[rowHandle].Cells[shown.Index].Value;
            var row = GetRow(rowHandle);
            return row == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName]?.GetValue(row);
        }

        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });

        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => Convert.ToString(GetRowCellValue(rowHandle, column));

        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            var g = GridControl;
            if (g == null || column == null || rowHandle < 0 || rowHandle >= g.Rows.Count) return;
            var shown = ColumnOf(column);
            if (shown != null) { g.Rows[rowHandle].Cells[shown.Index].Value = value; return; }
            var row = GetRow(rowHandle);
            var p = row == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName];
            if (p == null || p.IsReadOnly) return;
            p.SetValue(row, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName), value);

        public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(FocusedRowHandle, column, value);

        public int[] GetSelectedRows()
        {
            var g = GridControl;
            if (g == null) return new int[0];
            var rows = g.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Index).OrderBy(i => i).ToArray();
            return rows.Length > 0 || g.CurrentRow == null ? rows : new[] { g.CurrentRow.Index };
        }

        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);

        public void CloseEditor() { GridControl?.EndEdit(); }

        public bool PostEditor() { return GridControl == null || GridControl.CommitEdit(DataGridViewDataErrorContexts.Commit); }

        public bool UpdateCurrentRow()
        {
            CloseEditor();
            (GridControl?.BaseBindingSource() as BindingSource)?.EndEdit();
            return true;
        }

        public void BeginUpdate() { GridControl?.SuspendLayout(); }
        public void EndUpdate() { GridControl?.ResumeLayout(); GridControl?.Invalidate(); }

        public void RefreshData() { GridControl?.RefreshDataSource(); }

        public void BestFitColumns() { foreach (var c in Columns) BestFit(c); }

        internal void BestFit(GridColumn column)
        {
            var shown = ColumnOf(column);
            if (shown != null) GridControl.AutoResizeColumn(shown.Index);
        }

        protected DataGridViewColumn ColumnOf(GridColumn column) => GridControl?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);

        /// <summary>Puts the visible columns, in order, into the DataGridView.</summary>
        internal void SyncColumns()
        {
            var g = GridControl;
            if (g == null || syncing) return;
            syncing = true;
            g.Columns.Clear();
            foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                DataGridViewColumn dc = c.ColumnEdit is RepositoryItemCheckEdit ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                dc.DataPropertyName = c.FieldName;
                dc.HeaderText = c.OptionsColumn.ShowCaption ? c.GetCaption() : "";
                dc.Width = Math.Max(c.MinWidth, c.Width);
                dc.ReadOnly = !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly;
                dc.SortMode = c.OptionsColumn.AllowSort != DevExpress.Utils.DefaultBoolean.False ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                dc.Resizable = c.OptionsColumn.AllowSize && !c.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
                dc.ToolTipText = c.ToolTip;
                dc.Tag = c;
                g.Columns.Add(dc);
            }
            syncing = false;
        }

        protected override void Apply(GridControl grid)
        {
            SyncColumns();
        }

        protected override void Hook(GridControl g)
        {
            g.CurrentCellChanged += (s, e) => RaiseFocusedRowChanged();
            g.CellValueChanged += (s, e) =>
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, g.Columns[e.ColumnIndex].Tag as GridColumn, g.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            };
            g.CellFormatting += (s, e) =>
            {
                if (e.ColumnIndex < 0 || !(g.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
                OnCellFormatting(e, c);
                if (CustomColumnDisplayText == null || e.RowIndex < 0) return;
                var a = new CustomColumnDisplayTextEventArgs(c, e.Value, Convert.ToString(e.Value), e.RowIndex);
                CustomColumnDisplayText(this, a);
                if (a.DisplayText != Convert.ToString(e.Value)) { e.Value = a.DisplayText; e.FormattingApplied = true; }
            };
            g.CellPainting += (s, e) =>
            {
                if (CustomDrawCell == null || e.RowIndex < 0 || e.ColumnIndex < 0 || !(g.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
                var a = new RowCellCustomDrawEventArgs(new GraphicsCache(e.Graphics), e.CellBounds, e.RowIndex, c, e.Value, Convert.ToString(e.FormattedValue));
                CustomDrawCell(this, a);
                e.Handled = a.Handled;
            };
            g.CellValidating += (s, e) =>
            {
                if (ValidatingEditor == null || !g.IsCurrentCellInEditMode) return;
                var a = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
                ValidatingEditor(this, a);
                if (!a.Valid) { e.Cancel = true; g.Rows[e.RowIndex].ErrorText = a.ErrorText; }
                else g.Rows[e.RowIndex].ErrorText = "";
            };
            g.EditingControlShowing += (s, e) => ShownEditor?.Invoke(this, EventArgs.Empty);
            g.CellEndEdit += (s, e) => HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnCellFormatting(DataGridViewCellFormattingEventArgs e, GridColumn column) { }

        private void RaiseFocusedRowChanged()
        {
            int now = FocusedRowHandle;
            if (now == focused) return;
            int prev = focused;
            focused = now;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, now));
        }
    }
}
