/*
 * Shows a modal dialog where the user builds an ordered list of sort keys over table columns, sets
 * header and footer row counts, and, when the format check allows, picks a decimal separator. The
 * constructor copies the caller's column lists, sets the row spin limits from rsCount, localizes
 * the captions and fills the column combo box. That fill also binds a one-row sort list. Add,
 * Delete and the radio and spin handlers then edit or rebuild that shared columnItems list. After
 * the dialog closes with OK, the caller reads the public properties, and Layers turns the grid
 * rows into sort keys in grid order.
 */
namespace telteZo.Modules.SmartElements.Forms {
    // MODULE : 15.02. Smart Elements
    // PURPOSE: Sort data

    using System;
    using System.Linq;
    using System.Windows.Forms;
    using telteZo.Helpers;

    /// <summary>
    /// The dialog returns its results only through its properties. OK sets DialogResult to OK, and
    /// Cancel or Escape close it without doing so.
    /// </summary>
    public class TableSmartElementsSort : DevExpress.XtraEditors.XtraForm {
        // ATTRIBUTES
        System.Windows.Forms.SortOrder order;
        /// <summary>
        /// The caption source for the default first row, taken from the first selected column. It
        /// is used even when the all-columns list is active.
        /// </summary>
        string selName;
        int selNumber;
        /// <summary>
        /// The total number of table rows, used as the shared ceiling for header plus footer rows.
        /// </summary>
        int rsCount;

        // CONTROLS
        System.ComponentModel.IContainer components = null;
        DevExpress.XtraEditors.SimpleButton CloseButton;
        System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        DevExpress.XtraEditors.SimpleButton OkButton;
        System.Windows.Forms.PictureBox Logo;
        DevExpress.XtraEditors.SimpleButton AddColumnButton;
        DevExpress.XtraEditors.SimpleButton DeleteColumnButton;
        DevExpress.XtraGrid.GridControl TableSortControl;
        DevExpress.XtraGrid.Views.Grid.GridView TableSortGridView;
        DevExpress.XtraGrid.Columns.GridColumn ColumnColumn;
        DevExpress.XtraGrid.Columns.GridColumn OrderColumn;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox ColumnComboBox;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox OrderComboBox;
        DevExpress.XtraGrid.Columns.GridColumn SortBy;
        System.Windows.Forms.Panel OptionsPanel;
        DevExpress.XtraEditors.LabelControl NumberFormatLabel;
        telteZo.Controls.ComboBoxAutoWidth NumberFormatEdit;
        DevExpress.XtraEditors.CheckEdit RadioSelectedColumns;
        DevExpress.XtraEditors.CheckEdit RadioAllColumns;
        System.Windows.Forms.TableLayoutPanel RowsPanel;
        DevExpress.XtraEditors.SpinEdit TopRowsEdit;
        DevExpress.XtraEditors.LabelControl BottomRowsLabel;
        DevExpress.XtraEditors.LabelControl TopRowsLabel;
        DevExpress.XtraEditors.SpinEdit BottomRowsEdit;
        System.Windows.Forms.FlowLayoutPanel NumberFormatPanel;

        /// <summary>
        /// Static, so the nested ColumnOrder and ColumnName classes can localize their display text
        /// without a form instance.
        /// </summary>
        static System.Resources.ResourceManager resources = telteZo.Resources.Modules.SmartElements.SmartElements.ResourceManager;

        // PROPERTIES
        public System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.SortColumnIdent> Layers {
            // Rows are returned in grid order, so the first entry is the primary sort key and each
            // later one breaks ties.
            get {
                // Built fresh on each read from whatever list is bound at that moment, so a reset
                // by the radios or the header spin is reflected here.
                System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.SortColumnIdent> columns = new System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.SortColumnIdent>();

                foreach (ColumnItem item in columnItems) {
                    // item.Column.Name is the displayed caption, either the header text or the
                    // "Column N" form, and not the raw RowName.
                    columns.Add(new telteZo.Modules.SmartElements.Elements.SortColumnIdent(item.Column.Name, item.Column.Number, item.Order.Order));
                }

                return columns;
            }
        }
        /// <summary>
        /// True while the selected-columns radio is checked, which is also the designer default.
        /// </summary>
        public bool SelectedColumns {
            get => RadioSelectedColumns.Checked; 
        }
        public string DecimalSeparator {
            // Returns an empty string when the format choice is hidden, which happens for an
            // Invalid check result. Otherwise "1.234,56" gives "," and any other item gives ".".
            get => NumberFormatEdit.Visible ? NumberFormatEdit.SelectedItem.ToString() == "1.234,56" ? "," : "." : "";
        }
        public int TopRows {
            // EditValue holds a decimal, and IsFloatValue is false with an "n0" mask, so the
            // conversion yields a whole number.
            get => Convert.ToInt32(TopRowsEdit.EditValue);
        }
        public int BottomRows {
            get => Convert.ToInt32(BottomRowsEdit.EditValue);
        }

        // VARIABLES
        System.ComponentModel.BindingList<ColumnItem> columnItems = new System.ComponentModel.BindingList<ColumnItem>();
        /// <summary>
        /// The dialog keeps its own list instances, so the caller can add to or remove from its
        /// lists without changing the dialog's lists.
        /// </summary>
        System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.ColumnIdent> columnsSelIdent = new System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.ColumnIdent>();
        System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.ColumnIdent> columnsNoEmptyIdent = new System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.ColumnIdent>();

        // CONSTRUCTORS
        public TableSmartElementsSort(System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.ColumnIdent> csSelIdent, System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.ColumnIdent> csNoEmptyIdent, System.Windows.Forms.SortOrder order, telteZo.Helpers.FormatHelpers.CheckNumberFormatResult textInCulture, int topRows, int bottomRows, int rsCount, bool allColumnsSelected) {
            // Every control is created here, so it must run before any of the setup below touches
            // a control.
            InitializeComponent();

            // Reading Handle forces the window handle to be created before the logo is fetched.
            Logo.Image = telteZo.Helpers.UiHelpers.GetLogo(Handle, false);

            this.order = order;
            this.rsCount = rsCount;

            // Negative inputs are clamped to 0. Each clamped value also becomes the spin's
            // minimum, so the user can raise the fixed row counts but never go below the starting
            // ones.
            int tops = topRows > 0 ? topRows : 0;
            int bottoms = bottomRows > 0 ? bottomRows : 0;

            TopRowsEdit.Properties.MinValue = tops;
            // Each spin's maximum is the row count minus the other spin's value, so header plus
            // footer rows never exceed rsCount. With rsCount 10 and 2 footer rows, header rows can
            // go up to 8.
            TopRowsEdit.Properties.MaxValue = rsCount - bottoms;
            // The clamped value is assigned after Min and Max are set, so it falls within the new
            // range.
            TopRowsEdit.EditValue = tops;

            BottomRowsEdit.Properties.MinValue = bottoms;
            BottomRowsEdit.Properties.MaxValue = rsCount - tops;
            BottomRowsEdit.EditValue = bottoms;

            // These localized strings replace the designer's default English captions.
            Text = resources.GetString("TableSort_Text");
            RadioSelectedColumns.Text = resources.GetString("TableSort_RadioSelectedColumns_Text");
            RadioAllColumns.Text  = resources.GetString("TableSort_RadioAllColumns_Text");
            SortBy.Caption = resources.GetString("TableSort_SortByColumn_Caption");
            ColumnColumn.Caption = resources.GetString("TableSort_ColumnColumn_Caption");
            OrderColumn.Caption = resources.GetString("TableSort_OrderColumn_Caption");
            AddColumnButton.Text = resources.GetString("AddButton_Text");
            DeleteColumnButton.Text = resources.GetString("DeleteButton_Text");
            NumberFormatLabel.Text = resources.GetString("NumberFormatLabel_Text");
            TopRowsLabel.Text = resources.GetString("Table_Tops_ToolTip");
            TopRowsEdit.ToolTip = resources.GetString("Table_Tops_ToolTip");
            BottomRowsLabel.Text = resources.GetString("Table_Bottoms_ToolTip");
            BottomRowsEdit.ToolTip = resources.GetString("Table_Bottoms_ToolTip");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // The extra 10 pixels leave padding around the best-fit text width.
            AddColumnButton.Width = AddColumnButton.CalcBestSize().Width + 10;
            DeleteColumnButton.Width = DeleteColumnButton.CalcBestSize().Width + 10;
            // Both side buttons take the wider of their two best-fit widths, so they line up.
            int widthButton = (new int[] { AddColumnButton.Width, DeleteColumnButton.Width }).Max();
            AddColumnButton.Width = widthButton;
            DeleteColumnButton.Width = widthButton;

            // The options panel shares its left edge with the grid, so both sit in one column to
            // the right of the Add and Delete buttons.
            OptionsPanel.Left = AddColumnButton.Right + AddColumnButton.Margin.Right;

            // The grid starts right of the buttons and fills the rest of the client width up to
            // the form padding.
            TableSortControl.Left = AddColumnButton.Right + AddColumnButton.Margin.Right;
            TableSortControl.Width = ClientSize.Width - TableSortControl.Left - Padding.Right;

            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // Fills the format combo box based on the check result. The DecimalSeparator getter
            // later reads the item chosen here.
            FormatHelpers.PopulateNumberFormat(NumberFormatEdit, textInCulture);

            // A format detected as period or comma is shown but locked. Only an ambiguous result
            // lets the user choose.
            bool fixedFormat = (textInCulture == FormatHelpers.CheckNumberFormatResult.DecimalSeparatorPeriod || textInCulture == FormatHelpers.CheckNumberFormatResult.DecimalSeparatorComma);
            NumberFormatLabel.Enabled = !fixedFormat;
            NumberFormatEdit.Enabled = !fixedFormat;
            // An Invalid result hides the label and the editor together, and DecimalSeparator then
            // returns an empty string.
            NumberFormatLabel.Visible = !(textInCulture == FormatHelpers.CheckNumberFormatResult.Invalid);
            NumberFormatEdit.Visible = !(textInCulture == FormatHelpers.CheckNumberFormatResult.Invalid);

            // csSelIdent must contain at least one column; an empty list throws here. Its first
            // entry becomes the default sort column for every reset of the list.
            selName = csSelIdent[0].Name;
            selNumber = csSelIdent[0].Number;

            // Copied item by item into the dialog's own lists, which the radios switch between.
            foreach (telteZo.Modules.SmartElements.Elements.ColumnIdent col in csSelIdent) {
                columnsSelIdent.Add(col);
            }
            foreach (telteZo.Modules.SmartElements.Elements.ColumnIdent col in csNoEmptyIdent) {
                columnsNoEmptyIdent.Add(col);
            }

            // The selected-columns list is loaded first to match the default radio state.
            PopulateColumnComboBox(columnsSelIdent);
            // These are the only two choices offered, and ColumnOrder.ToString supplies their
            // localized text.
            OrderComboBox.Items.AddRange(new object[] { new ColumnOrder(SortOrder.Ascending), new ColumnOrder(SortOrder.Descending) });
            
            RadioSelectedColumns.CheckedChanged += RadioSelectedColumns_CheckedChanged;
            RadioAllColumns.CheckedChanged += RadioAllColumns_CheckedChanged;

            // This runs after the handlers are attached, so checking "all columns" reloads the
            // combo box with the non-empty columns.
            if (allColumnsSelected) {
                RadioAllColumns.Checked = true;
            }
        }

        // EVENTS
        void AddColumnButton_Click(object sender, System.EventArgs e) {
            // Find the column to insert
            telteZo.Modules.SmartElements.Elements.ColumnIdent colSelIdent = columnsSelIdent[0];

            // Picks the first column in the active list that no sort row uses yet. If every column
            // is already used, nothing is added. With no rows at all, the first selected column is
            // used whichever radio is checked.
            if (columnItems.Count > 0) {
                // This starts as true, meaning every candidate is in use, and becomes false once a
                // column with no sort row is found.
                bool found = true;
                // The candidate list follows the radio choice: selected columns, or all non-empty
                // columns.
                System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.ColumnIdent> listIdent = RadioSelectedColumns.Checked ? columnsSelIdent : columnsNoEmptyIdent;
                foreach (telteZo.Modules.SmartElements.Elements.ColumnIdent col in listIdent) {
                    // Columns are matched by Number, not by name, so two columns with the same
                    // header text are still told apart.
                    bool found2Props = columnItems.Any(i => i.Column.Number == col.Number);
                    if (!found2Props) {
                        colSelIdent = col;
                        found = false;
                        break;
                    }
                }
                if (found) {
                    return;
                }
            }

            // The grid gets focus and scrolls to the new-item row before the item is appended, so
            // the new row lands in view.
            TableSortControl.Focus();
            TableSortGridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.NewItemRowHandle;
            TableSortGridView.MakeRowVisible(DevExpress.XtraGrid.GridControl.NewItemRowHandle);

            // Only the first row is labelled "sort by"; later rows are labelled "then by". New
            // rows use the dialog's initial order, and they use header captions when header rows
            // exist.
            ColumnItem newItem = new ColumnItem((columnItems.Count == 0 ? resources.GetString("TableSort_SortBy") : resources.GetString("TableSort_ThenBy")), colSelIdent.Name, colSelIdent.Number, order, TopRows > 0);
            // Adding to the bound BindingList makes the grid show the new row at once.
            columnItems.Add(newItem);

            // Focus moves to the Column cell so the user can change the pick at once.
            TableSortGridView.FocusedColumn = ColumnColumn;
        }
        /// <summary>
        /// Removes the chosen sort rows and relabels the rest. If every row is removed, the list
        /// stays empty until Add inserts a row for the first selected column.
        /// </summary>
        void DeleteColumnButton_Click(object sender, System.EventArgs e) {
            // These are grid row handles: the selected rows, or the focused row when nothing is
            // selected.
            System.Int32[] indices = GetSelectedIndices();
            if (indices.Length == 0) {
                return;
            }
            // Sorted ascending so the backward loop visits the highest handle first, and
            // indices[0] is the topmost deleted row.
            System.Array.Sort(indices);
            // Rows are looked up by handle, so removing from the end backwards keeps the handles
            // of rows not yet processed valid.
            for (int i = indices.Length - 1; i >= 0; i--) {
                // A handle that does not resolve to a ColumnItem is skipped instead of throwing.
                if (TableSortGridView.GetRow(indices[i]) is ColumnItem item) {
                    columnItems.Remove(item);
                }
            }

            // After a deletion, the labels are renumbered so the new first row reads "sort by".
            int position = 0;
            foreach (ColumnItem item in columnItems) {
                item.SortBy = (position == 0 ? resources.GetString("TableSort_SortBy") : resources.GetString("TableSort_ThenBy"));
                position++;
            }

            // Focus moves to the row just above the first deleted one, or to row 0.
            TableSortGridView.FocusedRowHandle = System.Math.Max(indices[0] - 1, 0);
        }
        /// <summary>
        /// Returns an empty array when there is no selection and the focus is on a negative handle,
        /// which DeleteColumnButton_Click treats as nothing to do.
        /// </summary>
        System.Int32[] GetSelectedIndices() {
            // Use the focused row if no row is selected
            System.Int32[] indices = TableSortGridView.GetSelectedRows();
            // A negative focused handle, such as the new-item row, is not treated as a selection.
            if (indices.Length == 0 && TableSortGridView.FocusedRowHandle >= 0) {
                indices = new System.Int32[] { TableSortGridView.FocusedRowHandle };
            }
            return indices;
        }
        /// <summary>
        /// CheckedChanged fires for the radio being unchecked as well as the one being checked. The
        /// Checked guard makes sure only the newly chosen list is loaded.
        /// </summary>
        void RadioSelectedColumns_CheckedChanged(object sender, System.EventArgs e) {
            if (RadioSelectedColumns.Checked) {
                PopulateColumnComboBox(columnsSelIdent);
            }
        }
        /// <summary>
        /// Switching to all columns rebuilds the combo box from the non-empty columns and resets
        /// the sort list to its single default row.
        /// </summary>
        void RadioAllColumns_CheckedChanged(object sender, System.EventArgs e) {
            if (RadioAllColumns.Checked) {
                PopulateColumnComboBox(columnsNoEmptyIdent);
            }
        }
        void TopRowsEdit_EditValueChanged(object sender, System.EventArgs e) {
            // Both maxima are recomputed so that header plus footer rows still fit within rsCount
            // after this change.
            TopRowsEdit.Properties.MaxValue = rsCount - BottomRows;
            BottomRowsEdit.Properties.MaxValue = rsCount - TopRows;
            // Column captions depend on whether TopRows > 0, so the combo box is rebuilt.
            // Rebuilding also resets the sort list to a single row, so any rows the user added are
            // discarded.
            if (RadioSelectedColumns.Checked) {
                PopulateColumnComboBox(columnsSelIdent);
            }
            if (RadioAllColumns.Checked) {
                PopulateColumnComboBox(columnsNoEmptyIdent);
            }
        }
        /// <summary>
        /// With rsCount 10, setting the footer rows to 3 leaves at most 7 header rows, and the
        /// header spin's current value caps the footer spin the same way.
        /// </summary>
        void BottomRowsEdit_EditValueChanged(object sender, System.EventArgs e) {
            // Footer rows do not affect column captions, so only the limits are updated and the
            // sort list is kept.
            TopRowsEdit.Properties.MaxValue = rsCount - BottomRows;
            BottomRowsEdit.Properties.MaxValue = rsCount - TopRows;
        }
        void PopulateColumnComboBox(System.Collections.Generic.List<telteZo.Modules.SmartElements.Elements.ColumnIdent> columnsIdent) {
            // The items are rebuilt on every call because each ColumnName fixes its caption from
            // TopRows when it is constructed.
            ColumnComboBox.Items.Clear();
            foreach (telteZo.Modules.SmartElements.Elements.ColumnIdent col in columnsIdent) {
                ColumnComboBox.Items.Add(new ColumnName(col.Name, col.Number, TopRows > 0));
            }

            // A new list is bound rather than cleared, so the grid shows only the fresh single
            // default row. That row always sorts by the first selected column.
            columnItems = new System.ComponentModel.BindingList<ColumnItem>();
            TableSortControl.DataSource = columnItems;

            // The default row is labelled "sort by" because it is the only row in the new list.
            ColumnItem item = new ColumnItem(resources.GetString("TableSort_SortBy"), selName, selNumber, order, TopRows > 0);
            columnItems.Add(item);
        }
        /// <summary>
        /// Setting DialogResult to OK is how the caller tells Apply apart from Cancel before
        /// reading the properties.
        /// </summary>
        void OkButton_Click(object sender, System.EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// DialogResult stays at the Cancel value given to this button in the designer, and the
        /// form also uses this button as its CancelButton, so Escape takes the same path.
        /// </summary>
        void CloseButton_Click(object sender, System.EventArgs e) {
            Close();
        }
        void TopRowsEdit_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e) {
            // When both the minimum and maximum are 0 there is no room to change the value, so the
            // edit is cancelled. For example, this happens when rsCount is 0.
            if (TopRowsEdit.Properties.MinValue == 0 && TopRowsEdit.Properties.MaxValue == 0) {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// The footer spin is locked the same way as the header spin when its range collapses to
        /// exactly 0.
        /// </summary>
        void BottomRowsEdit_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e) {
            if (BottomRowsEdit.Properties.MinValue == 0 && BottomRowsEdit.Properties.MaxValue == 0) {
                e.Cancel = true;
            }
        }

        // METHODS
        protected override void Dispose(bool disposing) {
            // Only the designer container is disposed here. The controls are released by
            // base.Dispose through the form's Controls collection.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout in designer style. SortBy, Column and Order are grid FieldNames that
        /// bind to the same-named ColumnItem properties.
        /// </summary>
        void InitializeComponent() {
            CloseButton = new DevExpress.XtraEditors.SimpleButton();
            ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            OkButton = new DevExpress.XtraEditors.SimpleButton();
            Logo = new System.Windows.Forms.PictureBox();
            AddColumnButton = new DevExpress.XtraEditors.SimpleButton();
            DeleteColumnButton = new DevExpress.XtraEditors.SimpleButton();
            TableSortControl = new DevExpress.XtraGrid.GridControl();
            TableSortGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            SortBy = new DevExpress.XtraGrid.Columns.GridColumn();
            ColumnColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            ColumnComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            OrderColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            OrderComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            OptionsPanel = new System.Windows.Forms.Panel();
            NumberFormatLabel = new DevExpress.XtraEditors.LabelControl();
            NumberFormatEdit = new telteZo.Controls.ComboBoxAutoWidth();
            RadioSelectedColumns = new DevExpress.XtraEditors.CheckEdit();
            RadioAllColumns = new DevExpress.XtraEditors.CheckEdit();
            RowsPanel = new System.Windows.Forms.TableLayoutPanel();
            TopRowsEdit = new DevExpress.XtraEditors.SpinEdit();
            BottomRowsLabel = new DevExpress.XtraEditors.LabelControl();
            TopRowsLabel = new DevExpress.XtraEditors.LabelControl();
            BottomRowsEdit = new DevExpress.XtraEditors.SpinEdit();
            NumberFormatPanel = new System.Windows.Forms.FlowLayoutPanel();
            ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Logo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TableSortControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TableSortGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ColumnComboBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)OrderComboBox).BeginInit();
            OptionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)NumberFormatEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RadioSelectedColumns.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RadioAllColumns.Properties).BeginInit();
            RowsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)TopRowsEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)BottomRowsEdit.Properties).BeginInit();
            NumberFormatPanel.SuspendLayout();
            SuspendLayout();
            // 
            // CloseButton
            // 
            CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CloseButton.Location = new System.Drawing.Point(539, 0);
            CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new System.Drawing.Size(62, 23);
            CloseButton.TabIndex = 8;
            CloseButton.Text = "&Cancel";
            CloseButton.Click += new System.EventHandler(CloseButton_Click);
            // 
            // ButtonPanel
            // 
            ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            ButtonPanel.Controls.Add(CloseButton);
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            ButtonPanel.Location = new System.Drawing.Point(9, 299);
            ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            ButtonPanel.Name = "ButtonPanel";
            ButtonPanel.Size = new System.Drawing.Size(601, 23);
            ButtonPanel.TabIndex = 14;
            // 
            // OkButton
            // 
            OkButton.Location = new System.Drawing.Point(429, 0);
            OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(100, 23);
            OkButton.TabIndex = 7;
            OkButton.Text = "&Apply";
            OkButton.Click += new System.EventHandler(OkButton_Click);
            // 
            // Logo
            // 
            Logo.Image = telteZo.Properties.Resources.Logo32;
            Logo.Location = new System.Drawing.Point(10, 10);
            Logo.Margin = new System.Windows.Forms.Padding(0);
            Logo.Name = "Logo";
            Logo.Size = new System.Drawing.Size(32, 32);
            Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            Logo.TabIndex = 13;
            Logo.TabStop = false;
            // 
            // AddColumnButton
            // 
            AddColumnButton.Location = new System.Drawing.Point(10, 90);
            AddColumnButton.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            AddColumnButton.Name = "AddColumnButton";
            AddColumnButton.Size = new System.Drawing.Size(80, 21);
            AddColumnButton.TabIndex = 92;
            AddColumnButton.Text = "&Add";
            AddColumnButton.Click += new System.EventHandler(AddColumnButton_Click);
            // 
            // DeleteColumnButton
            // 
            DeleteColumnButton.Location = new System.Drawing.Point(10, 117);
            DeleteColumnButton.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            DeleteColumnButton.Name = "DeleteColumnButton";
            DeleteColumnButton.Size = new System.Drawing.Size(80, 21);
            DeleteColumnButton.TabIndex = 91;
            DeleteColumnButton.Text = "&Delete";
            DeleteColumnButton.Click += new System.EventHandler(DeleteColumnButton_Click);
            // 
            // TableSortControl
            // 
            TableSortControl.AllowDrop = true;
            TableSortControl.Location = new System.Drawing.Point(100, 90);
            TableSortControl.MainView = TableSortGridView;
            TableSortControl.Margin = new System.Windows.Forms.Padding(0);
            TableSortControl.Name = "TableSortControl";
            TableSortControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { ColumnComboBox, OrderComboBox });
            TableSortControl.Size = new System.Drawing.Size(510, 199);
            TableSortControl.TabIndex = 93;
            TableSortControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { TableSortGridView });
            // 
            // TableSortGridView
            // 
            TableSortGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { SortBy, ColumnColumn, OrderColumn });
            TableSortGridView.GridControl = TableSortControl;
            TableSortGridView.Name = "TableSortGridView";
            TableSortGridView.OptionsCustomization.AllowColumnMoving = false;
            TableSortGridView.OptionsCustomization.AllowFilter = false;
            TableSortGridView.OptionsCustomization.AllowGroup = false;
            TableSortGridView.OptionsCustomization.AllowQuickHideColumns = false;
            TableSortGridView.OptionsDetail.EnableMasterViewMode = false;
            TableSortGridView.OptionsMenu.EnableColumnMenu = false;
            TableSortGridView.OptionsMenu.EnableFooterMenu = false;
            TableSortGridView.OptionsMenu.EnableGroupPanelMenu = false;
            TableSortGridView.OptionsNavigation.AutoFocusNewRow = true;
            TableSortGridView.OptionsSelection.MultiSelect = true;
            TableSortGridView.OptionsView.RowAutoHeight = true;
            TableSortGridView.OptionsView.ShowGroupPanel = false;
            TableSortGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            // 
            // SortBy
            // 
            SortBy.FieldName = "SortBy";
            SortBy.Name = "SortBy";
            SortBy.OptionsColumn.AllowEdit = false;
            SortBy.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            SortBy.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;
            SortBy.OptionsFilter.AllowFilter = false;
            SortBy.UnboundType = DevExpress.Data.UnboundColumnType.String;
            SortBy.Visible = true;
            SortBy.VisibleIndex = 0;
            SortBy.Width = 116;
            // 
            // ColumnColumn
            // 
            ColumnColumn.Caption = "Column";
            ColumnColumn.ColumnEdit = ColumnComboBox;
            ColumnColumn.FieldName = "Column";
            ColumnColumn.Name = "ColumnColumn";
            ColumnColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            ColumnColumn.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;
            ColumnColumn.OptionsFilter.AllowFilter = false;
            ColumnColumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
            ColumnColumn.Visible = true;
            ColumnColumn.VisibleIndex = 1;
            ColumnColumn.Width = 230;
            // 
            // ColumnComboBox
            // 
            ColumnComboBox.AutoHeight = false;
            ColumnComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ColumnComboBox.Name = "ColumnComboBox";
            ColumnComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // OrderColumn
            // 
            OrderColumn.Caption = "Order";
            OrderColumn.ColumnEdit = OrderComboBox;
            OrderColumn.FieldName = "Order";
            OrderColumn.Name = "OrderColumn";
            OrderColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            OrderColumn.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;
            OrderColumn.OptionsFilter.AllowFilter = false;
            OrderColumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
            OrderColumn.Visible = true;
            OrderColumn.VisibleIndex = 2;
            OrderColumn.Width = 129;
            // 
            // OrderComboBox
            // 
            OrderComboBox.AutoHeight = false;
            OrderComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            OrderComboBox.Name = "OrderComboBox";
            OrderComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // OptionsPanel
            // 
            OptionsPanel.Controls.Add(NumberFormatPanel);
            OptionsPanel.Controls.Add(RadioSelectedColumns);
            OptionsPanel.Controls.Add(RadioAllColumns);
            OptionsPanel.Controls.Add(RowsPanel);
            OptionsPanel.Location = new System.Drawing.Point(100, 10);
            OptionsPanel.Margin = new System.Windows.Forms.Padding(0);
            OptionsPanel.Name = "OptionsPanel";
            OptionsPanel.Size = new System.Drawing.Size(510, 75);
            OptionsPanel.TabIndex = 109;
            // 
            // NumberFormatLabel
            // 
            NumberFormatLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            NumberFormatLabel.Location = new System.Drawing.Point(0, 3);
            NumberFormatLabel.Margin = new System.Windows.Forms.Padding(0, 3, 10, 0);
            NumberFormatLabel.Name = "NumberFormatLabel";
            NumberFormatLabel.Size = new System.Drawing.Size(76, 13);
            NumberFormatLabel.TabIndex = 112;
            NumberFormatLabel.Text = "Number format:";
            // 
            // NumberFormatEdit
            // 
            NumberFormatEdit.EditValue = "";
            NumberFormatEdit.Location = new System.Drawing.Point(86, 0);
            NumberFormatEdit.Margin = new System.Windows.Forms.Padding(0);
            NumberFormatEdit.Name = "NumberFormatEdit";
            NumberFormatEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            NumberFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            NumberFormatEdit.Properties.DropDownRows = 9;
            NumberFormatEdit.Properties.EditFormat.FormatString = "##0.#";
            NumberFormatEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            NumberFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            NumberFormatEdit.Size = new System.Drawing.Size(132, 20);
            NumberFormatEdit.TabIndex = 111;
            // 
            // RadioSelectedColumns
            // 
            RadioSelectedColumns.EditValue = true;
            RadioSelectedColumns.Location = new System.Drawing.Point(0, 0);
            RadioSelectedColumns.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            RadioSelectedColumns.Name = "RadioSelectedColumns";
            RadioSelectedColumns.Properties.Caption = "Selected columns";
            RadioSelectedColumns.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            RadioSelectedColumns.Properties.RadioGroupIndex = 0;
            RadioSelectedColumns.Size = new System.Drawing.Size(165, 19);
            RadioSelectedColumns.TabIndex = 109;
            RadioSelectedColumns.CheckedChanged += new System.EventHandler(RadioSelectedColumns_CheckedChanged);
            // 
            // RadioAllColumns
            // 
            RadioAllColumns.Location = new System.Drawing.Point(0, 25);
            RadioAllColumns.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            RadioAllColumns.Name = "RadioAllColumns";
            RadioAllColumns.Properties.Caption = "All columns ";
            RadioAllColumns.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            RadioAllColumns.Properties.RadioGroupIndex = 0;
            RadioAllColumns.Size = new System.Drawing.Size(165, 19);
            RadioAllColumns.TabIndex = 110;
            RadioAllColumns.TabStop = false;
            RadioAllColumns.CheckedChanged += new System.EventHandler(RadioAllColumns_CheckedChanged);
            // 
            // RowsPanel
            // 
            RowsPanel.ColumnCount = 2;
            RowsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            RowsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            RowsPanel.Controls.Add(TopRowsEdit, 1, 0);
            RowsPanel.Controls.Add(BottomRowsLabel, 0, 1);
            RowsPanel.Controls.Add(TopRowsLabel, 0, 0);
            RowsPanel.Controls.Add(BottomRowsEdit, 1, 1);
            RowsPanel.Location = new System.Drawing.Point(176, 0);
            RowsPanel.Margin = new System.Windows.Forms.Padding(0);
            RowsPanel.Name = "RowsPanel";
            RowsPanel.RowCount = 2;
            RowsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            RowsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            RowsPanel.Size = new System.Drawing.Size(334, 50);
            RowsPanel.TabIndex = 113;
            // 
            // TopRowsEdit
            // 
            TopRowsEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            TopRowsEdit.Location = new System.Drawing.Point(74, 0);
            TopRowsEdit.Margin = new System.Windows.Forms.Padding(0);
            TopRowsEdit.Name = "TopRowsEdit";
            TopRowsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            TopRowsEdit.Properties.EditValueChangedDelay = 1;
            TopRowsEdit.Properties.IsFloatValue = false;
            TopRowsEdit.Properties.Mask.EditMask = "n0";
            TopRowsEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            TopRowsEdit.Properties.MaxLength = 6;
            TopRowsEdit.Properties.MaxValue = new decimal(new int[] { 3, 0, 0, 0 });
            TopRowsEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            TopRowsEdit.Size = new System.Drawing.Size(51, 20);
            TopRowsEdit.TabIndex = 104;
            TopRowsEdit.EditValueChanged += new System.EventHandler(TopRowsEdit_EditValueChanged);
            TopRowsEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(TopRowsEdit_EditValueChanging);
            // 
            // BottomRowsLabel
            // 
            BottomRowsLabel.Location = new System.Drawing.Point(0, 28);
            BottomRowsLabel.Margin = new System.Windows.Forms.Padding(0, 3, 10, 0);
            BottomRowsLabel.Name = "BottomRowsLabel";
            BottomRowsLabel.Size = new System.Drawing.Size(63, 13);
            BottomRowsLabel.TabIndex = 107;
            BottomRowsLabel.Text = "Bottom Rows";
            BottomRowsLabel.UseMnemonic = false;
            // 
            // TopRowsLabel
            // 
            TopRowsLabel.Location = new System.Drawing.Point(0, 3);
            TopRowsLabel.Margin = new System.Windows.Forms.Padding(0, 3, 10, 0);
            TopRowsLabel.Name = "TopRowsLabel";
            TopRowsLabel.Size = new System.Drawing.Size(64, 13);
            TopRowsLabel.TabIndex = 105;
            TopRowsLabel.Text = "Header Rows";
            TopRowsLabel.UseMnemonic = false;
            // 
            // BottomRowsEdit
            // 
            BottomRowsEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            BottomRowsEdit.Location = new System.Drawing.Point(74, 25);
            BottomRowsEdit.Margin = new System.Windows.Forms.Padding(0);
            BottomRowsEdit.Name = "BottomRowsEdit";
            BottomRowsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            BottomRowsEdit.Properties.EditValueChangedDelay = 1;
            BottomRowsEdit.Properties.IsFloatValue = false;
            BottomRowsEdit.Properties.Mask.EditMask = "n0";
            BottomRowsEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            BottomRowsEdit.Properties.MaxLength = 6;
            BottomRowsEdit.Properties.MaxValue = new decimal(new int[] { 3, 0, 0, 0 });
            BottomRowsEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            BottomRowsEdit.Size = new System.Drawing.Size(51, 20);
            BottomRowsEdit.TabIndex = 106;
            BottomRowsEdit.EditValueChanged += new System.EventHandler(BottomRowsEdit_EditValueChanged);
            BottomRowsEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(BottomRowsEdit_EditValueChanging);
            // 
            // NumberFormatPanel
            // 
            NumberFormatPanel.Controls.Add(NumberFormatLabel);
            NumberFormatPanel.Controls.Add(NumberFormatEdit);
            NumberFormatPanel.Location = new System.Drawing.Point(0, 50);
            NumberFormatPanel.Margin = new System.Windows.Forms.Padding(0);
            NumberFormatPanel.Name = "NumberFormatPanel";
            NumberFormatPanel.Size = new System.Drawing.Size(510, 24);
            NumberFormatPanel.TabIndex = 114;
            // 
            // TableSmartElementsSort
            // 
            Appearance.BackColor = System.Drawing.Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = CloseButton;
            ClientSize = new System.Drawing.Size(620, 331);
            Controls.Add(OptionsPanel);
            Controls.Add(TableSortControl);
            Controls.Add(AddColumnButton);
            Controls.Add(DeleteColumnButton);
            Controls.Add(ButtonPanel);
            Controls.Add(Logo);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TableSmartElementsSort";
            Padding = new System.Windows.Forms.Padding(10);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "TableSmartElementsSort";
            TopMost = true;
            ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Logo).EndInit();
            ((System.ComponentModel.ISupportInitialize)TableSortControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)TableSortGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)ColumnComboBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)OrderComboBox).EndInit();
            OptionsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)NumberFormatEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)RadioSelectedColumns.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)RadioAllColumns.Properties).EndInit();
            RowsPanel.ResumeLayout(false);
            RowsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)TopRowsEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)BottomRowsEdit.Properties).EndInit();
            NumberFormatPanel.ResumeLayout(false);
            NumberFormatPanel.PerformLayout();
            ResumeLayout(false);
        }

        // SUBCLASES
        class ColumnItem {
            /// <summary>
            /// The "sort by" or "then by" label. The grid shows it read-only because its column has
            /// AllowEdit set to false.
            /// </summary>
            public string SortBy { get; set; }
            /// <summary>
            /// Edited through ColumnComboBox, so a pick replaces this with one of the ColumnName
            /// items built in PopulateColumnComboBox.
            /// </summary>
            public ColumnName Column { get; set; }
            /// <summary>
            /// Edited through OrderComboBox, which holds only the Ascending and Descending
            /// ColumnOrder items.
            /// </summary>
            public ColumnOrder Order { get; set; }

            /// <summary>
            /// The heading flag is passed on to ColumnName, where it decides whether the header
            /// text or the numbered caption is shown.
            /// </summary>
            public ColumnItem(string sort, string column, int num, System.Windows.Forms.SortOrder order, bool heading) {
                SortBy = sort;
                Column = new ColumnName(column, num, heading);
                Order = new ColumnOrder(order);
            }
        }
        /// <summary>
        /// Wraps a SortOrder so the combo box and grid can show localized text through ToString.
        /// </summary>
        class ColumnOrder {
            public System.Windows.Forms.SortOrder Order { get; set; }

            public ColumnOrder(System.Windows.Forms.SortOrder value) {
                Order = value;
            }

            /// <summary>
            /// Any value other than Ascending, including SortOrder.None, shows the descending text.
            /// </summary>
            public override string ToString() {
                return Order == SortOrder.Ascending ? resources.GetString("TableSort_Ascending_Text") : resources.GetString("TableSort_Descending_Text");
            }
        }
        /// <summary>
        /// Holds a column's display caption together with its raw header text and number. Number is
        /// the identity used for duplicate checks and in Layers.
        /// </summary>
        class ColumnName {
            public string Name { get; set; }
            /// <summary>
            /// The header text exactly as passed in, kept even when Name shows the numbered form.
            /// </summary>
            public string RowName { get; set; } 
            public int Number { get; set; }

            public ColumnName(string value, int num, bool heading) {
                // The column's header text is shown only when header rows exist and the text is
                // not blank. Otherwise the caption is the localized word for column followed by
                // the number, such as "Column 3".
                Name = heading && !string.IsNullOrWhiteSpace(value) ? value : $"{resources.GetString("TableSort_Column")} {num}";
                RowName = value;
                Number = num;
            }

            /// <summary>
            /// The combo box and grid display this caption, so changing Name changes what the user
            /// sees.
            /// </summary>
            public override string ToString() {
                return Name;
            }
        }
    }
}
