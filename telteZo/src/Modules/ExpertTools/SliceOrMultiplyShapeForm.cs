/*
 * Turns the first selected PowerPoint shape into a grid: slicing shrinks it into equal cells that
 * fill its original area, and multiplying places full-size copies beside it. The constructor first
 * fills in localized texts and widths. It then shows both spacing boxes in the user's unit and
 * restores the last mode, counts and spacings from one semicolon-separated setting. OkButton_Click
 * reads the controls, saves that setting in the same field order, and builds the grid from the
 * original shape. The two unit handlers keep each spacing the same physical distance when its unit
 * changes.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Microsoft.Office.Interop.PowerPoint;

using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Modules.ExpertTools {
    public class SliceOrMultiplyShapeForm : XtraForm {
        /// <summary>
        /// InitializeComponent must run first because every later step reads or overwrites the
        /// controls it creates.
        /// </summary>
        public SliceOrMultiplyShapeForm() {
            InitializeComponent();

            Logo.Image = UiHelpers.GetLogo(Handle, false);

            Text = resources.GetString("Form_Text");

            ModeLabel.Text = resources.GetString("ModeLabel_Text");
            SliceRadio.Text = resources.GetString("SliceRadio_Text");
            MultiplyRadio.Text = resources.GetString("MultiplyRadio_Text");
            RowsLabel.Text = resources.GetString("RowsLabel_Text");
            ColumnsLabel.Text = resources.GetString("ColumnsLabel_Text");
            RowSpacingLabel.Text = resources.GetString("RowSpacingLabel_Text");
            ColumnSpacingLabel.Text = resources.GetString("ColumnSpacingLabel_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // Widths are measured only after the localized texts are assigned, so each control
            // fits its translated text.
            ModeLabel.Width = ModeLabel.CalcBestSize().Width;
            SliceRadio.Width = SliceRadio.CalcBestSize().Width;
            MultiplyRadio.Width = MultiplyRadio.CalcBestSize().Width;
            RowsLabel.Width = RowsLabel.CalcBestSize().Width;
            ColumnsLabel.Width = ColumnsLabel.CalcBestSize().Width;
            RowSpacingLabel.Width = RowSpacingLabel.CalcBestSize().Width;
            ColumnSpacingLabel.Width = ColumnSpacingLabel.CalcBestSize().Width;
            // The extra 10 pixels give the button text some padding beyond its measured size.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // This one unit string feeds both spacing boxes and the conversion of the saved point
            // values below.
            var unit = UiHelpers.UnitOfMeasurement;

            // The designer starts both unit boxes on "cm", so they only need changing when the
            // user's unit is something else.
            if (unit != "cm") {
                RowSpacingUnit.EditValue = unit;
                ColumnSpacingUnit.EditValue = unit;
            }

            // The spacing limit is 56 inches, expressed in whichever unit the box shows, so the
            // upper bound is the same physical distance in every unit.
            RowSpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)RowSpacingUnit.EditValue);
            ColumnSpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)ColumnSpacingUnit.EditValue);

            // A missing or short preference string simply leaves the designer defaults; each field
            // is applied only when present and valid, so rows and columns must be positive and
            // spacing must not be negative.
            var prefs = Settings.Read("sliceOrMultiply", "", false).Split(';');

            // Any first field other than "M" or "S" leaves the designer's default, Slice, checked.
            if (prefs.Length > 0) {
                if (prefs[0] == "M") {
                    MultiplyRadio.Checked = true;
                }
                else if (prefs[0] == "S") {
                    SliceRadio.Checked = true;
                }
            }

            if (prefs.Length > 1) {
                var rows = FileHelpers.ParseInt(prefs[1], 0);

                // Zero or a negative count leaves the designer's value of 2.
                if (rows > 0) {
                    RowsEdit.EditValue = rows;
                }
            }

            if (prefs.Length > 2) {
                var columns = FileHelpers.ParseInt(prefs[2], 0);

                if (columns > 0) {
                    ColumnsEdit.EditValue = columns;
                }
            }

            if (prefs.Length > 3) {
                var rowSpacing = FileHelpers.ParseFloat(prefs[3], -1);

                // A parsed value of -1 or less is rejected, but a saved spacing of exactly 0 is
                // kept.
                if (rowSpacing >= 0) {
                    // Saved spacing is in points and is shown in the user's unit.
                    RowSpacingEdit.Value = PowerPointHelpers.ConvertUnit((decimal)rowSpacing, "pt", unit);
                }
            }

            if (prefs.Length > 4) {
                var columnSpacing = FileHelpers.ParseFloat(prefs[4], -1);

                if (columnSpacing >= 0) {
                    ColumnSpacingEdit.Value = PowerPointHelpers.ConvertUnit((decimal)columnSpacing, "pt", unit);
                }
            }
        }

        private void CloseButton_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// PowerPoint collections are 1-based, so the callback's shapes[1] is the first selected
        /// shape. The window, selection and range are released only after Unlock returns, because
        /// the callback still uses the range.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e) {
            var window = PowerPointHelpers.PptApp.ActiveWindow;
            var selection = window.Selection;
            var shapes = selection.ShapeRange;

            UnlockShapeHelpers.Unlock(shapes, () => {
                // Only the first shape of the selection is sliced or multiplied; the rest are
                // ignored.
                var shape = shapes[1];
                var refShape = new RotatedShape(shape);
                // The editors and the constructor's positive checks keep rows and columns at 1 or
                // more, which the slice divisions below rely on.
                var rows = Convert.ToInt32(RowsEdit.EditValue);
                var columns = Convert.ToInt32(ColumnsEdit.EditValue);
                // Each spacing is converted from its own box's unit, so the row and column boxes
                // may use different units.
                var rowSpacing = (float)PowerPointHelpers.ToPoints(RowSpacingEdit.Value, (string)RowSpacingUnit.EditValue);
                var columnSpacing = (float)PowerPointHelpers.ToPoints(ColumnSpacingEdit.Value, (string)ColumnSpacingUnit.EditValue);
                // Both radios share RadioGroupIndex 0, so Multiply is in effect exactly when Slice
                // is unchecked.
                var isSliceMode = SliceRadio.Checked;

                // Spacing is stored in points with the invariant culture so the saved string reads
                // back the same whatever unit or locale is active later; the order
                // mode;rows;columns;rowSpacing;columnSpacing must match the parsing in the
                // constructor.
                Settings.Write("sliceOrMultiply", (isSliceMode ? "S" : "M") + ";" +
                    rows + ";" +
                    columns + ";" +
                    rowSpacing.ToString(CultureInfo.InvariantCulture) + ";" +
                    columnSpacing.ToString(CultureInfo.InvariantCulture));

                // Slice mode splits the original width into equal cells with the spacing between
                // them, e.g. 300 pt wide, 3 columns, 15 pt spacing gives (300 - 2*15)/3 = 90 pt
                // per piece. Multiply mode keeps the full size, so copies sit beside the original
                // at the chosen spacing. Spacing larger than the shape can make the width zero or
                // negative.
                var width = isSliceMode ? (refShape.Width - (columns - 1) * columnSpacing) / columns : refShape.Width;
                // For example, 200 pt tall with 2 rows and 10 pt spacing gives (200 - 10)/2 = 95
                // pt per piece.
                var height = isSliceMode ? (refShape.Height - (rows - 1) * rowSpacing) / rows : refShape.Height;

                // Cells are visited row by row, so rows*columns cells yield rows*columns - 1
                // duplicates; a 2 x 2 grid makes 3 copies.
                for (var row = 0; row < rows; row++) {
                    for (var column = 0; column < columns; column++) {
                        // The cell at row 0, column 0 is the original shape itself; in slice mode
                        // it is only resized, and it also anchors every other cell's position, so
                        // it must be handled before any duplicate is placed.
                        if (row + column == 0) {
                            if (isSliceMode) {
                                refShape.Width = width;
                                refShape.Height = height;
                            }

                            continue;
                        }

                        // Each copy is made from the original shape, not from the previous copy,
                        // so it takes the original's formatting and rotation; RotatedShape then
                        // sets its size and position.
                        var duplicatedShapes = shape.Duplicate();
                        // Duplicate returns a range, and the single new shape is its first item.
                        var duplicatedShape = duplicatedShapes[1];
                        var newShape = new RotatedShape(duplicatedShape);

                        newShape.Width = width;
                        newShape.Height = height;
                        // Positions step by cell size plus spacing from the original's corner,
                        // e.g. column 2 with 90 pt width and 15 pt spacing sits 2*(90+15) = 210 pt
                        // to the right.
                        newShape.Left = refShape.Left + column * (width + columnSpacing);
                        // For example, row 1 with 95 pt height and 10 pt spacing sits 1*(95+10) =
                        // 105 pt below the original's top.
                        newShape.Top = refShape.Top + row * (height + rowSpacing);

                        // Each duplicate's COM wrappers are released inside the loop, because up
                        // to 99 x 99 copies can be made.
                        Marshal.ReleaseComObject(duplicatedShape);
                        Marshal.ReleaseComObject(duplicatedShapes);
                    }
                }

                // The original shape is released only after the loop, because every duplicate is
                // copied from it.
                Marshal.ReleaseComObject(shape);
            });

            Marshal.ReleaseComObject(shapes);
            Marshal.ReleaseComObject(selection);
            Marshal.ReleaseComObject(window);

            Close();
        }

        private void RowSpacingUnit_SelectedValueChanged(object sender, EventArgs e) {
            // OldEditValue holds the unit before the change, so the number keeps the same physical
            // distance, e.g. 1 in becomes 72 pt. The limit is recalculated for the new unit
            // before the converted number is applied.
            var rowSpacing = PowerPointHelpers.ConvertUnit(RowSpacingEdit.Value, (string)RowSpacingUnit.OldEditValue, (string)RowSpacingUnit.EditValue);
            RowSpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)RowSpacingUnit.EditValue);
            // The limit is raised before the new number is set so that a large converted value is
            // not checked against the old unit's smaller limit; 50 in becomes 3600 pt, which is
            // above 56 but within the new 4032 pt limit.
            RowSpacingEdit.Value = rowSpacing;
            RowSpacingUnit.DoValidate();
        }

        /// <summary>
        /// This handler works like the row handler above, but for column spacing.
        /// </summary>
        private void ColumnSpacingUnit_SelectedValueChanged(object sender, EventArgs e) {
            var columnSpacing = PowerPointHelpers.ConvertUnit(ColumnSpacingEdit.Value, (string)ColumnSpacingUnit.OldEditValue, (string)ColumnSpacingUnit.EditValue);
            ColumnSpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)ColumnSpacingUnit.EditValue);
            ColumnSpacingEdit.Value = columnSpacing;
            ColumnSpacingUnit.DoValidate();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout with English texts and a 9999 spacing limit, which the constructor
        /// then replaces. It makes Apply the Enter-key button and Cancel the Escape-key button. The
        /// two radios are placed in one group so that checking one unchecks the other.
        /// </summary>
        private void InitializeComponent() {
            ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            CloseButton = new SimpleButton();
            OkButton = new SimpleButton();
            Logo = new System.Windows.Forms.PictureBox();
            RowsEdit = new SpinEdit();
            RowsLabel = new LabelControl();
            ColumnsLabel = new LabelControl();
            ColumnSpacingEdit = new SpinEdit();
            ColumnSpacingUnit = new ComboBoxEdit();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            MultiplyRadio = new CheckEdit();
            ModeLabel = new LabelControl();
            ColumnsEdit = new SpinEdit();
            SliceRadio = new CheckEdit();
            ColumnSpacingLabel = new LabelControl();
            RowSpacingLabel = new LabelControl();
            RowSpacingEdit = new SpinEdit();
            RowSpacingUnit = new ComboBoxEdit();
            ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Logo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RowsEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ColumnSpacingEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ColumnSpacingUnit.Properties).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MultiplyRadio.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ColumnsEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SliceRadio.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RowSpacingEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RowSpacingUnit.Properties).BeginInit();
            SuspendLayout();
            // 
            // ButtonPanel
            // 
            ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            ButtonPanel.Controls.Add(CloseButton);
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            ButtonPanel.Location = new System.Drawing.Point(10, 178);
            ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            ButtonPanel.Name = "ButtonPanel";
            ButtonPanel.Size = new System.Drawing.Size(392, 23);
            ButtonPanel.TabIndex = 12;
            // 
            // CloseButton
            // 
            CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CloseButton.Location = new System.Drawing.Point(330, 0);
            CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new System.Drawing.Size(62, 23);
            CloseButton.TabIndex = 9;
            CloseButton.Text = "&Cancel";
            CloseButton.Click += CloseButton_Click;
            // 
            // OkButton
            // 
            OkButton.Location = new System.Drawing.Point(220, 0);
            OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(100, 23);
            OkButton.TabIndex = 8;
            OkButton.Text = "&Apply";
            OkButton.Click += OkButton_Click;
            // 
            // Logo
            // 
            Logo.Image = global::telteZo.Properties.Resources.Logo32;
            Logo.Location = new System.Drawing.Point(10, 10);
            Logo.Margin = new System.Windows.Forms.Padding(0);
            Logo.Name = "Logo";
            Logo.Size = new System.Drawing.Size(32, 32);
            Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            Logo.TabIndex = 10;
            Logo.TabStop = false;
            // 
            // RowsEdit
            // 
            RowsEdit.EditValue = 2M;
            RowsEdit.Location = new System.Drawing.Point(127, 53);
            RowsEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            RowsEdit.Name = "RowsEdit";
            RowsEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            RowsEdit.Properties.IsFloatValue = false;
            RowsEdit.Properties.Mask.EditMask = "N0";
            RowsEdit.Properties.MaxValue = 99M;
            RowsEdit.Properties.MinValue = 1M;
            RowsEdit.Size = new System.Drawing.Size(51, 20);
            RowsEdit.TabIndex = 2;
            // 
            // RowsLabel
            // 
            RowsLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            RowsLabel.Location = new System.Drawing.Point(0, 56);
            RowsLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            RowsLabel.Name = "RowsLabel";
            RowsLabel.Size = new System.Drawing.Size(65, 13);
            RowsLabel.TabIndex = 19;
            RowsLabel.Text = "Rows";
            // 
            // ColumnsLabel
            // 
            ColumnsLabel.Appearance.Options.UseTextOptions = true;
            ColumnsLabel.Appearance.TextOptions.VAlignment = VertAlignment.Top;
            ColumnsLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            ColumnsLabel.Location = new System.Drawing.Point(0, 82);
            ColumnsLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            ColumnsLabel.Name = "ColumnsLabel";
            ColumnsLabel.Size = new System.Drawing.Size(122, 13);
            ColumnsLabel.TabIndex = 20;
            ColumnsLabel.Text = "Columns";
            // 
            // ColumnSpacingEdit
            // 
            ColumnSpacingEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            ColumnSpacingEdit.Location = new System.Drawing.Point(127, 131);
            ColumnSpacingEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            ColumnSpacingEdit.Name = "ColumnSpacingEdit";
            ColumnSpacingEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            ColumnSpacingEdit.Properties.Increment = new decimal(new int[] {
                5,
                0,
                0,
            131072});
            ColumnSpacingEdit.Properties.Mask.EditMask = "###0.00";
            ColumnSpacingEdit.Properties.Mask.ShowPlaceHolders = false;
            ColumnSpacingEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            ColumnSpacingEdit.Properties.MaxValue = 9999M;
            ColumnSpacingEdit.Size = new System.Drawing.Size(70, 20);
            ColumnSpacingEdit.TabIndex = 6;
            // 
            // ColumnSpacingUnit
            // 
            ColumnSpacingUnit.EditValue = "cm";
            ColumnSpacingUnit.Location = new System.Drawing.Point(200, 131);
            ColumnSpacingUnit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            ColumnSpacingUnit.Name = "ColumnSpacingUnit";
            ColumnSpacingUnit.Properties.AllowFocused = false;
            ColumnSpacingUnit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown) });
            ColumnSpacingUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
            ColumnSpacingUnit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            ColumnSpacingUnit.Size = new System.Drawing.Size(40, 20);
            ColumnSpacingUnit.TabIndex = 7;
            ColumnSpacingUnit.SelectedValueChanged += ColumnSpacingUnit_SelectedValueChanged;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(MultiplyRadio, 1, 1);
            tableLayoutPanel1.Controls.Add(ModeLabel, 0, 0);
            tableLayoutPanel1.Controls.Add(ColumnsLabel, 0, 3);
            tableLayoutPanel1.Controls.Add(ColumnsEdit, 1, 3);
            tableLayoutPanel1.Controls.Add(RowsEdit, 1, 2);
            tableLayoutPanel1.Controls.Add(RowsLabel, 0, 2);
            tableLayoutPanel1.Controls.Add(SliceRadio, 1, 0);
            tableLayoutPanel1.Controls.Add(ColumnSpacingLabel, 0, 5);
            tableLayoutPanel1.Controls.Add(RowSpacingLabel, 0, 4);
            tableLayoutPanel1.Controls.Add(ColumnSpacingEdit, 1, 5);
            tableLayoutPanel1.Controls.Add(RowSpacingEdit, 1, 4);
            tableLayoutPanel1.Controls.Add(ColumnSpacingUnit, 2, 5);
            tableLayoutPanel1.Controls.Add(RowSpacingUnit, 2, 4);
            tableLayoutPanel1.Location = new System.Drawing.Point(52, 10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 6;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(350, 155);
            tableLayoutPanel1.TabIndex = 24;
            // 
            // MultiplyRadio
            // 
            tableLayoutPanel1.SetColumnSpan(MultiplyRadio, 2);
            MultiplyRadio.Location = new System.Drawing.Point(127, 28);
            MultiplyRadio.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            MultiplyRadio.Name = "MultiplyRadio";
            MultiplyRadio.Properties.Caption = "Multiply";
            MultiplyRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            MultiplyRadio.Properties.RadioGroupIndex = 0;
            MultiplyRadio.Size = new System.Drawing.Size(151, 19);
            MultiplyRadio.TabIndex = 1;
            MultiplyRadio.TabStop = false;
            // 
            // ModeLabel
            // 
            ModeLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            ModeLabel.Location = new System.Drawing.Point(0, 6);
            ModeLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            ModeLabel.Name = "ModeLabel";
            ModeLabel.Size = new System.Drawing.Size(65, 13);
            ModeLabel.TabIndex = 19;
            ModeLabel.Text = "Mode";
            // 
            // ColumnsEdit
            // 
            ColumnsEdit.EditValue = 2M;
            ColumnsEdit.Location = new System.Drawing.Point(127, 79);
            ColumnsEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            ColumnsEdit.Name = "ColumnsEdit";
            ColumnsEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            ColumnsEdit.Properties.IsFloatValue = false;
            ColumnsEdit.Properties.Mask.EditMask = "N0";
            ColumnsEdit.Properties.MaxValue = 99M;
            ColumnsEdit.Properties.MinValue = 1M;
            ColumnsEdit.Size = new System.Drawing.Size(51, 20);
            ColumnsEdit.TabIndex = 3;
            // 
            // SliceRadio
            // 
            tableLayoutPanel1.SetColumnSpan(SliceRadio, 2);
            SliceRadio.EditValue = true;
            SliceRadio.Location = new System.Drawing.Point(127, 3);
            SliceRadio.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            SliceRadio.Name = "SliceRadio";
            SliceRadio.Properties.Caption = "Slice";
            SliceRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            SliceRadio.Properties.RadioGroupIndex = 0;
            SliceRadio.Size = new System.Drawing.Size(165, 19);
            SliceRadio.TabIndex = 0;
            // 
            // ColumnSpacingLabel
            // 
            ColumnSpacingLabel.Appearance.Options.UseTextOptions = true;
            ColumnSpacingLabel.Appearance.TextOptions.VAlignment = VertAlignment.Top;
            ColumnSpacingLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            ColumnSpacingLabel.Location = new System.Drawing.Point(0, 134);
            ColumnSpacingLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            ColumnSpacingLabel.Name = "ColumnSpacingLabel";
            ColumnSpacingLabel.Size = new System.Drawing.Size(122, 13);
            ColumnSpacingLabel.TabIndex = 24;
            ColumnSpacingLabel.Text = "Column Spacing";
            // 
            // RowSpacingLabel
            // 
            RowSpacingLabel.Appearance.Options.UseTextOptions = true;
            RowSpacingLabel.Appearance.TextOptions.VAlignment = VertAlignment.Top;
            RowSpacingLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            RowSpacingLabel.Location = new System.Drawing.Point(0, 108);
            RowSpacingLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            RowSpacingLabel.Name = "RowSpacingLabel";
            RowSpacingLabel.Size = new System.Drawing.Size(122, 13);
            RowSpacingLabel.TabIndex = 27;
            RowSpacingLabel.Text = "Row Spacing";
            // 
            // RowSpacingEdit
            // 
            RowSpacingEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            RowSpacingEdit.Location = new System.Drawing.Point(127, 105);
            RowSpacingEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            RowSpacingEdit.Name = "RowSpacingEdit";
            RowSpacingEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            RowSpacingEdit.Properties.Increment = new decimal(new int[] {
                5,
                0,
                0,
            131072});
            RowSpacingEdit.Properties.Mask.EditMask = "###0.00";
            RowSpacingEdit.Properties.Mask.ShowPlaceHolders = false;
            RowSpacingEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            RowSpacingEdit.Properties.MaxValue = 9999M;
            RowSpacingEdit.Size = new System.Drawing.Size(70, 20);
            RowSpacingEdit.TabIndex = 4;
            // 
            // RowSpacingUnit
            // 
            RowSpacingUnit.EditValue = "cm";
            RowSpacingUnit.Location = new System.Drawing.Point(200, 105);
            RowSpacingUnit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            RowSpacingUnit.Name = "RowSpacingUnit";
            RowSpacingUnit.Properties.AllowFocused = false;
            RowSpacingUnit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown) });
            RowSpacingUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
            RowSpacingUnit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            RowSpacingUnit.Size = new System.Drawing.Size(40, 20);
            RowSpacingUnit.TabIndex = 5;
            RowSpacingUnit.SelectedValueChanged += RowSpacingUnit_SelectedValueChanged;
            // 
            // SliceOrMultiplyShapeForm
            // 
            AcceptButton = OkButton;
            Appearance.BackColor = System.Drawing.Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = CloseButton;
            ClientSize = new System.Drawing.Size(412, 212);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(ButtonPanel);
            Controls.Add(Logo);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = global::telteZo.Properties.Resources.Logo;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SliceOrMultiplyShapeForm";
            Padding = new System.Windows.Forms.Padding(10);
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "Slice or Multiply Shape";
            ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Logo).EndInit();
            ((System.ComponentModel.ISupportInitialize)RowsEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ColumnSpacingEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ColumnSpacingUnit.Properties).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)MultiplyRadio.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ColumnsEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)SliceRadio.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)RowSpacingEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)RowSpacingUnit.Properties).EndInit();
            ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private System.Windows.Forms.PictureBox Logo;
        /// <summary>
        /// This editor accepts whole numbers from 1 to 99 and starts at 2.
        /// </summary>
        private SpinEdit RowsEdit;
        private LabelControl RowsLabel;
        private LabelControl ColumnsLabel;
        /// <summary>
        /// The value is in the unit shown by ColumnSpacingUnit, not in points; OkButton_Click
        /// converts it to points.
        /// </summary>
        public SpinEdit ColumnSpacingEdit;
        /// <summary>
        /// Its OldEditValue supplies the source unit when the change handler converts the spacing.
        /// </summary>
        private ComboBoxEdit ColumnSpacingUnit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private LabelControl ColumnSpacingLabel;
        /// <summary>
        /// The value is in the unit shown by RowSpacingUnit; it is stored as points only in the
        /// saved setting.
        /// </summary>
        public SpinEdit RowSpacingEdit;
        private ComboBoxEdit RowSpacingUnit;
        private LabelControl RowSpacingLabel;
        private SpinEdit ColumnsEdit;
        private LabelControl ModeLabel;
        private CheckEdit SliceRadio;
        private CheckEdit MultiplyRadio;
        /// <summary>
        /// This manager is static and shared by every instance, and it supplies all the localized
        /// texts the constructor assigns by key.
        /// </summary>
        private static Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Modules.ExpertTools.SliceOrMultiplyShapeForm));
    }
}
