using DevExpress.XtraEditors;
using telteZo.Modules.SmartElements.Elements;
using System;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a table: edge rows and columns, banding, and the table commands (transpose,
    /// reverse, move, sort, sum, fit, standard).
    /// </summary>
    public class TableSmartElementsBar : SmartElementsBar
    {
        private FlowLayoutPanel Flow;
        private SpinEdit TopsEdit;
        private SpinEdit BottomsEdit;
        private SpinEdit LeftsEdit;
        private SpinEdit RightsEdit;
        private CheckEdit BandedRowsEdit;
        private CheckEdit BandedColumnsEdit;

        public TableSmartElementsBar()
        {
            InitializeComponent();

            IsTable = true;
        }

        /// <summary>
        /// This is the last selected element, or null when there is none or it is not a table. It
        /// is re-read on each access.
        /// </summary>
        private TableSmartElement Element => SmartElements.LastOrDefault() as TableSmartElement;

        /// <summary>
        /// A table counts as styled when it has an XmlElement. Only styled tables take counts above
        /// 1 and redraw on banding changes.
        /// </summary>
        private static bool HasStyle(TableSmartElement element) => element.Table.XmlElement != null;

        public override void UpdateValues()
        {
            Updating = true;
            var element = Element;
            if (element?.Shape != null && element.Table != null)
            {
                TopsEdit.Value = element.Table.TopRows;
                BottomsEdit.Value = element.Table.BottomRows;
                LeftsEdit.Value = element.Table.LeftColumns;
                RightsEdit.Value = element.Table.RightColumns;
                BandedRowsEdit.Checked = element.Table.BandedRows;
                BandedColumnsEdit.Checked = element.Table.BandedColumns;
                LockControls(element.Shape, Flow.Controls);
            }
            Updating = false;
        }

        #region Table options

        /// <summary>
        /// Updating is raised around the edit write so OptionEdit_EditValueChanged does not
        /// re-enter. The edit shows the value even when no element is selected.
        /// </summary>
        private void SetOption(SpinEdit edit, int value, Action<TableSmartElementTable> set, bool redraw)
        {
            Updating = true;
            edit.Value = value;
            Updating = false;
            var element = Element;
            if (element == null) return;
            set(element.Table);
            if (redraw) element.UpdateTableOptions();
        }

        /// <summary>
        /// Styled tables take any count up to the spin limit of 9 and are redrawn.
        /// </summary>
        public void SetTopRows(int rows) => SetOption(TopsEdit, rows, t => t.TopRows = rows, true);
        public void SetBottomRows(int rows) => SetOption(BottomsEdit, rows, t => t.BottomRows = rows, true);
        public void SetLeftColumns(int columns) => SetOption(LeftsEdit, columns, t => t.LeftColumns = columns, true);
        public void SetRightColumns(int columns) => SetOption(RightsEdit, columns, t => t.RightColumns = columns, true);

        /// <summary>
        /// Without a style, counts collapse to 0 or 1, and nothing is redrawn. For example, typing
        /// 3 stores 1 and the edit shows 1.
        /// </summary>
        public void SetTopRowsNoStyle(bool on) => SetOption(TopsEdit, on ? 1 : 0, t => t.TopRows = on ? 1 : 0, false);
        public void SetBottomRowsNoStyle(bool on) => SetOption(BottomsEdit, on ? 1 : 0, t => t.BottomRows = on ? 1 : 0, false);
        public void SetLeftColumnsNoStyle(bool on) => SetOption(LeftsEdit, on ? 1 : 0, t => t.LeftColumns = on ? 1 : 0, false);
        public void SetRightColumnsNoStyle(bool on) => SetOption(RightsEdit, on ? 1 : 0, t => t.RightColumns = on ? 1 : 0, false);

        private void SetBanded(CheckEdit edit, bool on, Action<TableSmartElementTable> set)
        {
            Updating = true;
            edit.Checked = on;
            Updating = false;
            var element = Element;
            if (element == null) return;
            set(element.Table);
            // Unstyled tables only store the flag.
            if (HasStyle(element)) element.UpdateTableOptions();
        }

        public void SetBandedRows(bool on) => SetBanded(BandedRowsEdit, on, t => t.BandedRows = on);
        public void SetBandedColumns(bool on) => SetBanded(BandedColumnsEdit, on, t => t.BandedColumns = on);

        private void OptionEdit_EditValueChanged(object sender, EventArgs e)
        {
            var element = Element;
            if (Updating || element == null) return;
            // The spins hold whole numbers only (IsFloatValue is false), so the cast loses
            // nothing.
            int value = (int)((SpinEdit)sender).Value;
            bool style = HasStyle(element);
            if (sender == TopsEdit) { if (style) SetTopRows(value); else SetTopRowsNoStyle(value > 0); }
            else if (sender == BottomsEdit) { if (style) SetBottomRows(value); else SetBottomRowsNoStyle(value > 0); }
            else if (sender == LeftsEdit) { if (style) SetLeftColumns(value); else SetLeftColumnsNoStyle(value > 0); }
            else if (sender == RightsEdit) { if (style) SetRightColumns(value); else SetRightColumnsNoStyle(value > 0); }
        }

        private void BandedEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (Updating) return;
            // Any sender other than BandedRowsEdit is taken as the columns edit. Only these two
            // check edits are wired here.
            if (sender == BandedRowsEdit) SetBandedRows(BandedRowsEdit.Checked);
            else SetBandedColumns(BandedColumnsEdit.Checked);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Element is not null-checked here. This is reached only through AddButton, whose click
        /// handler returns first when Element is null.
        /// </summary>
        private void Sort(SortOrder order)
        {
            var element = Element;
            var rows = element.GetAllRows();
            var selectedColumns = element.GetSelectedColumns();
            // The last argument is true only when every column is selected.
            using (var form = new TableSmartElementsSort(element.GetColumnsIdent(rows, true), element.GetColumnsIdent(rows), order,
                element.CheckValidNumbers(SelectOption.All), element.Table.TopRows, element.Table.BottomRows, rows.Count,
                selectedColumns.Count == element.GetAllColumns().Count))
            {
                // Cancelling leaves the table untouched. The same applies in Sum.
                if (form.ShowDialog() != DialogResult.OK) return;
                element.Sort(form.Layers, selectedColumns, form.SelectedColumns ? SortOption.Selected : SortOption.All,
                    form.DecimalSeparator, form.TopRows, form.BottomRows);
            }
        }

        private void Sum()
        {
            var element = Element;
            using (var form = new TableSmartElementsSum(element.CheckValidNumbers(SelectOption.All), element.CheckSumAreas()))
            {
                if (form.ShowDialog() != DialogResult.OK) return;
                element.Sum(form.Horizontal, form.Vertical, form.IsRtl, form.GrandTotal, form.DecimalSeparator);
            }
        }

        /// <summary>
        /// The resource key serves as the button's Name, text and tooltip.
        /// </summary>
        private void AddButton(string resource, Action<TableSmartElement> command)
        {
            var button = new SimpleButton
            {
                Name = resource,
                Text = resources.GetString(resource),
                ToolTip = resources.GetString(resource),
                Margin = new Padding(1),
                AutoSize = true,
            };
            button.Click += (s, e) =>
            {
                if (Element == null) return;
                command(Element);
                // Refreshes the edits after any command, since a command can change the table the
                // edits show.
                UpdateValues();
            };
            Flow.Controls.Add(button);
        }

        #endregion

        private SpinEdit AddSpin(string name, string tooltip)
        {
            var edit = new SpinEdit { Name = name, Margin = new Padding(1), Size = new System.Drawing.Size(40, 20), ToolTip = resources.GetString(tooltip) };
            edit.Properties.IsFloatValue = false;
            // Edge row and column counts can be set up to 9.
            edit.Properties.MaxValue = 9;
            edit.EditValueChanged += OptionEdit_EditValueChanged;
            Flow.Controls.Add(edit);
            return edit;
        }

        private CheckEdit AddCheck(string name, string tooltip)
        {
            var edit = new CheckEdit { Name = name, Margin = new Padding(1), AutoSize = true, ToolTip = resources.GetString(tooltip) };
            edit.CheckedChanged += BandedEdit_CheckedChanged;
            Flow.Controls.Add(edit);
            return edit;
        }

        /// <summary>
        /// Controls appear in the order added: four spins, two checks, then the command buttons.
        /// </summary>
        private void InitializeComponent()
        {
            Flow = new FlowLayoutPanel();
            Flow.SuspendLayout();
            SuspendLayout();
            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Dock = DockStyle.Fill;
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.WrapContents = false;
            TopsEdit = AddSpin(nameof(TopsEdit), "Table_Tops_ToolTip");
            BottomsEdit = AddSpin(nameof(BottomsEdit), "Table_Bottoms_ToolTip");
            LeftsEdit = AddSpin(nameof(LeftsEdit), "Table_Lefts_ToolTip");
            RightsEdit = AddSpin(nameof(RightsEdit), "Table_Rights_ToolTip");
            BandedRowsEdit = AddCheck(nameof(BandedRowsEdit), "Table_BandedRows_ToolTip");
            BandedColumnsEdit = AddCheck(nameof(BandedColumnsEdit), "Table_BandedColumns_ToolTip");
            AddButton("Table_Transpose_ToolTip", e => e.Transpose());
            AddButton("Table_Reverse_ToolTip", e => e.Reverse());
            AddButton("Table_MoveRowsUp_ToolTip", e => e.MoveRows(DragType.Up));
            AddButton("Table_MoveRowsDown_ToolTip", e => e.MoveRows(DragType.Down));
            AddButton("Table_MoveColumnsLeft_ToolTip", e => e.MoveColumns(DragType.Left));
            AddButton("Table_MoveColumnsRight_ToolTip", e => e.MoveColumns(DragType.Right));
            AddButton("Table_SortAscending_ToolTip", e => Sort(SortOrder.Ascending));
            AddButton("Table_SortDescending_ToolTip", e => Sort(SortOrder.Descending));
            AddButton("Table_Sum_ToolTip", e => Sum());
            AddButton("Table_AutoFitColumns_ToolTip", e => e.AutoFitColumns());
            AddButton("Table_DistributeColumns_ToolTip", e => e.DistributeColumns());
            AddButton("Table_StandardButton_Text", e => e.SetStandard());
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(600, 30);
            Controls.Add(Flow);
            Name = "TableSmartElementsBar";
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
