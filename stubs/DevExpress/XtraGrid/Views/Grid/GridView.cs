// Stands in for DevExpress.XtraGrid.Views.Grid.GridView: the rows-and-columns view of a GridControl, with its
// options applied to the DataGridView and its row, selection and editing calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : ColumnView
    {
        public GridView() { }

        public GridView(GridControl grid)
        {
            GridControl = grid;
        }

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsEditForm OptionsEditForm { get; } = new GridOptionsEditForm();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public BorderStyles BorderStyle { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public string GroupFormat { get; set; } = "";
        public int GroupCount => 0;
        public int RowHeight { get; set; } = -1;

        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event RowCellClickEventHandler RowCellClick;
        public event InitNewRowEventHandler InitNewRow;
        public event RowCellStyleEventHandler RowCellStyle;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event SelectionChangedEventHandler SelectionChanged;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;

        public int SelectedRowsCount => GetSelectedRows().Length;

        public void SelectRow(int rowHandle)
        {
            if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count) GridControl.Rows[rowHandle].Selected = true;
        }

        public void UnselectRow(int rowHandle)
        {
            if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count) GridControl.Rows[rowHandle].Selected = false;
        }

        public void ClearSelection() { GridControl?.ClearSelection(); }

        public void SelectAll() { GridControl?.SelectAll(); }

        public void DeleteRow(int rowHandle)
        {
            var g = GridControl;
            if (g == null || rowHandle < 0 || rowHandle >= g.Rows.Count || g.Rows[rowHandle].IsNewRow) return;
            if (g.BaseBindingSource() is System.Collections.IList rows) rows.RemoveAt(rowHandle);
            else g.Rows.RemoveAt(rowHandle);
        }

        public void DeleteSelectedRows()
        {
            foreach (var h in GetSelectedRows().OrderByDescending(i => i)) DeleteRow(h);
        }

        public void AddNewRow()
        {
            if (GridControl?.DataSource is System.Collections.IList && GridControl.BaseBindingSource() is BindingSource b)
            {
                b.AddNew();
                int h = GridControl.Rows.Count - 1;
                FocusedRowHandle = h;
                InitNewRow?.Invoke(this, new InitNewRowEventArgs(h));
            }
        }

        public void ShowEditor() { GridControl?.BeginEdit(true); }

        public void MakeRowVisible(int rowHandle)
        {
            var g = GridControl;
            if (g == null || rowHandle < 0 || rowHandle >= g.Rows.Count) return;
            if (!g.Rows[rowHandle].Displayed) g.FirstDisplayedScrollingRowIndex = rowHandle;
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var g = GridControl;
            if (g == null) return new GridHitInfo(pt, -1, null, false);
            var h = g.HitTest(pt.X, pt.Y);
            var column = h.ColumnIndex >= 0 ? g.Columns[h.ColumnIndex].Tag as GridColumn : null;
            return new GridHitInfo(pt, h.RowIndex, column, h.Type == DataGridViewHitTestType.ColumnHeader);
        }

        protected override void Apply(GridControl g)
        {
            base.Apply(g);
            g.RowHeadersVisible = OptionsView.ShowIndicator;
            g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
            g.AllowUserToDeleteRows = OptionsBehavior.AllowDeleteRows != DevExpress.Utils.DefaultBoolean.False && !g.ReadOnly;
            g.AllowUserToAddRows = OptionsView.NewItemRowPosition != NewItemRowPosition.None && !g.ReadOnly;
            g.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            g.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.CellBorderStyle = OptionsView.ShowHorizontalLines == DefaultBoolean.False
                ? (OptionsView.ShowVerticalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.None : DataGridViewCellBorderStyle.SingleVertical)
                : (OptionsView.ShowVerticalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.SingleHorizontal : DataGridViewCellBorderStyle.Single);
            g.BorderStyle = BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            if (RowHeight > 0) g.RowTemplate.Height = RowHeight;
        }

        protected override void Hook(GridControl g)
        {
            base.Hook(g);
            g.CellMouseClick += (s, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
                RowCellClick?.Invoke(this, new RowCellClickEventArgs(e.RowIndex, g.Columns[e.ColumnIndex].Tag as GridColumn, e.Button, e.Clicks, e.Location, g.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            };
            g.MouseUp += (s, e) =>
            {
                if (e.Button != MouseButtons.Right || PopupMenuShowing == null) return;
                var hit = CalcHitInfo(e.Location);
                var menu = new GridViewMenu(this) { MenuType = hit.InColumn ? GridMenuType.Column : hit.InRow ? GridMenuType.Row : GridMenuType.User };
                var a = new PopupMenuShowingEventArgs(menu, hit);
                PopupMenuShowing(this, a);
                if (a.Allow && menu.Items.Count > 0) menu.ShowPopup(g, e.Location);
            };
            g.CellPainting += (s, e) =>
            {
                if (CustomDrawColumnHeader == null || e.RowIndex != -1 || e.ColumnIndex < 0) return;
                var info = new HeaderObjectInfoArgs { Cache = new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics), Bounds = e.CellBounds, Caption = Convert.ToString(e.Value), CaptionRect = Rectangle.Inflate(e.CellBounds, -3, 0) };
                var a = new ColumnHeaderCustomDrawEventArgs(info.Cache, g.Columns[e.ColumnIndex].Tag as GridColumn, info);
                CustomDrawColumnHeader(this, a);
                e.Handled = a.Handled;
            };
            g.UserAddedRow += (s, e) => InitNewRow?.Invoke(this, new InitNewRowEventArgs(e.Row.Index - 1));
            g.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, FocusedRowHandle));
            g.CellBeginEdit += (s, e) =>
            {
                if (CustomRowCellEdit == null || e.ColumnIndex < 0) return;
                var c = g.Columns[e.ColumnIndex].Tag as GridColumn;
                var a = new CustomRowCellEditEventArgs(e.RowIndex, c, c?.ColumnEdit);
                CustomRowCellEdit(this, a);
                if (a.RepositoryItem != null && a.RepositoryItem.ReadOnly) e.Cancel = true;
            };
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e, GridColumn column)
        {
            if (RowCellStyle == null || e.RowIndex < 0) return;
            var a = new RowCellStyleEventArgs(e.RowIndex, column, e.Value);
            RowCellStyle(this, a);
            if (!a.Appearance.BackColor.IsEmpty) e.CellStyle.BackColor = a.Appearance.BackColor;
            if (!a.Appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = a.Appearance.ForeColor;
            if (a.Appearance.Options.UseFont) e.CellStyle.Font = a.Appearance.Font;
        }
    }
}
