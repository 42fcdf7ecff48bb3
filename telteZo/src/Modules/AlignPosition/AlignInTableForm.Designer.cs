using DevExpress.XtraEditors;
using telteZo.Resources;
using System.ComponentModel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AlignPosition
{
    public class AlignInTableForm : XtraForm
	{
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.AlignPosition.AlignInTableForm));

        private IContainer components;

		public AlignInTableForm()
		{
			InitializeComponent();

			Logo.Image = Helpers.UiHelpers.GetLogo(this.Handle, false);
			this.Text = resources.GetString("Form_Text");
			Heading.Text = resources.GetString("Heading_Text");
			HorizontalMarginLabel.Text = resources.GetString("HorizontalMarginLabel_Text");
			VerticalMarginLabel.Text = resources.GetString("VerticalMarginLabel_Text");
			AlignmentLabel.Text = resources.GetString("AlignmentLabel_Text");
			OkButton.Text = resources.GetString("OkButton_Text");
			CloseButton.Text = resources.GetString("CloseButton_Text");

			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
			string unitOfMeasurement = Helpers.UiHelpers.UnitOfMeasurement;
			if (unitOfMeasurement != "cm")
			{
				HorizontalMarginUnit.EditValue = unitOfMeasurement;
				VerticalMarginUnit.EditValue = unitOfMeasurement;
			}
			HorizontalMarginEdit.Properties.MaxValue = Helpers.PowerPointHelpers.ConvertUnit(56, "in", (string)HorizontalMarginUnit.EditValue);
			VerticalMarginEdit.Properties.MaxValue = Helpers.PowerPointHelpers.ConvertUnit(56, "in", (string)VerticalMarginUnit.EditValue);
		}

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			PowerPoint.DocumentWindow docWindow = null;
			PowerPoint.Selection selection = null;
			PowerPoint.ShapeRange selRange = null;
			PowerPoint.Shape tableShape = null;
			try
			{
				docWindow = Helpers.PowerPointHelpers.PptApp.ActiveWindow;
				selection = docWindow.Selection;
				selRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;
				tableShape = selRange[selRange.Count];
				float hMargin = (float)Helpers.PowerPointHelpers.ToPoints(HorizontalMarginEdit.Value, (string)HorizontalMarginUnit.EditValue);
				float vMargin = (float)Helpers.PowerPointHelpers.ToPoints(VerticalMarginEdit.Value, (string)VerticalMarginUnit.EditValue);
				for (int i = 1; i < selRange.Count; i++)
				{
					PowerPoint.Shape shp = selRange[i];
					RotatedShape rShp = new RotatedShape(shp);
					float cX = rShp.Left + rShp.Width / 2.0F;
					float cY = rShp.Top + rShp.Height / 2.0F;
					if (cX >= tableShape.Left && cX <= (tableShape.Left + tableShape.Width) &&
						cY >= tableShape.Top && cY <= (tableShape.Top + tableShape.Height))
					{
						PowerPoint.Table tbl = tableShape.Table;
						PowerPoint.Rows rows = tbl.Rows;
						PowerPoint.Columns columns = tbl.Columns;
						bool found = false;

						for (int rowIndex = 1; rowIndex <= rows.Count; rowIndex++)
						{
							for (int columnIndex = 1; columnIndex <= columns.Count; columnIndex++)
							{
								PowerPoint.Cell cell = tbl.Cell(rowIndex, columnIndex);
								PowerPoint.Shape cellShape = cell.Shape;
								if (cX >= cellShape.Left && cX <= (cellShape.Left + cellShape.Width) &&
									cY >= cellShape.Top && cY <= (cellShape.Top + cellShape.Height))
								{
									if (AlignmentTopLeft.Checked || AlignmentMiddleLeft.Checked || AlignmentBottomLeft.Checked)
									{
										rShp.Left = cellShape.Left + hMargin;
									}
									else if (AlignmentTopCenter.Checked || AlignmentMiddleCenter.Checked || AlignmentBottomCenter.Checked)
									{
										rShp.Left = (cellShape.Left + cellShape.Width / 2.0F) - rShp.Width / 2.0F;
									}
									else if (AlignmentTopRight.Checked || AlignmentMiddleRight.Checked || AlignmentBottomRight.Checked)
									{
										rShp.Left = cellShape.Left + cellShape.Width - hMargin - rShp.Width;
									}

									if (AlignmentTopLeft.Checked || AlignmentTopCenter.Checked || AlignmentTopRight.Checked)
									{
										rShp.Top = cellShape.Top + vMargin;
									}
									else if (AlignmentMiddleLeft.Checked || AlignmentMiddleCenter.Checked || AlignmentMiddleRight.Checked)
									{
										rShp.Top = cellShape.Top + (cellShape.Height / 2.0F) - (rShp.Height / 2.0F);
									}
									else if (AlignmentBottomLeft.Checked || AlignmentBottomCenter.Checked || AlignmentBottomRight.Checked)
									{
										rShp.Top = cellShape.Top + cellShape.Height - vMargin - rShp.Height;
									}

									found = true;
								}
								System.Runtime.InteropServices.Marshal.ReleaseComObject(cellShape);
								System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
								if (found)
								{
									break;
								}
							}
							if (found)
							{
								break;
							}
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(columns);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(rows);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(tbl);
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(shp);
				}
			}
			catch
			{
			}
			finally
			{
				if (tableShape != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(tableShape);
				}
				if (selRange != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(selRange);
				}
				if (selection != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
				}
				if (docWindow != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(docWindow);
				}
			}
			this.Close();
		}

		private void HorizontalMarginUnit_SelectedValueChanged(object sender, System.EventArgs e)
		{
			HorizontalMarginEdit.Value = Helpers.PowerPointHelpers.ConvertUnit(HorizontalMarginEdit.Value, (string)HorizontalMarginUnit.OldEditValue, (string)HorizontalMarginUnit.EditValue);
			HorizontalMarginEdit.Properties.MaxValue = Helpers.PowerPointHelpers.ConvertUnit(56, "in", (string)HorizontalMarginUnit.EditValue);
			HorizontalMarginUnit.DoValidate();
		}

		private void VerticalMarginUnit_SelectedValueChanged(object sender, System.EventArgs e)
		{
			VerticalMarginEdit.Value = Helpers.PowerPointHelpers.ConvertUnit(VerticalMarginEdit.Value, (string)VerticalMarginUnit.OldEditValue, (string)VerticalMarginUnit.EditValue);
			VerticalMarginEdit.Properties.MaxValue = Helpers.PowerPointHelpers.ConvertUnit(56, "in", (string)VerticalMarginUnit.EditValue);
			VerticalMarginUnit.DoValidate();
		}

		private void Alignment_CheckedChanged(object sender, System.EventArgs e)
		{
			HorizontalMarginEdit.Enabled = !AlignmentTopCenter.Checked && !AlignmentMiddleCenter.Checked && !AlignmentBottomCenter.Checked;
			HorizontalMarginUnit.Enabled = HorizontalMarginEdit.Enabled;
			VerticalMarginEdit.Enabled = !AlignmentMiddleLeft.Checked && !AlignmentMiddleCenter.Checked && !AlignmentMiddleRight.Checked;
			VerticalMarginUnit.Enabled = VerticalMarginEdit.Enabled;
		}

		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "Generated Code")]
        private void InitializeComponent()
        {
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new SimpleButton();
			this.OkButton = new SimpleButton();
			this.Logo = new System.Windows.Forms.PictureBox();
			this.VerticalMarginEdit = new SpinEdit();
			this.VerticalMarginUnit = new ComboBoxEdit();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.AlignmentLabel = new LabelControl();
			this.VerticalMarginLabel = new LabelControl();
			this.HorizontalMarginLabel = new LabelControl();
			this.HorizontalMarginEdit = new SpinEdit();
			this.HorizontalMarginUnit = new ComboBoxEdit();
			this.AlignmentPanel = new System.Windows.Forms.Panel();
			this.AlignmentBottomRight = new CheckButton();
			this.AlignmentMiddleCenter = new CheckButton();
			this.AlignmentMiddleRight = new CheckButton();
			this.AlignmentTopLeft = new CheckButton();
			this.AlignmentTopRight = new CheckButton();
			this.AlignmentTopCenter = new CheckButton();
			this.AlignmentBottomCenter = new CheckButton();
			this.AlignmentMiddleLeft = new CheckButton();
			this.AlignmentBottomLeft = new CheckButton();
			this.Heading = new LabelControl();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.VerticalMarginEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.VerticalMarginUnit.Properties)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HorizontalMarginEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HorizontalMarginUnit.Properties)).BeginInit();
			this.AlignmentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(52, 148);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(350, 23);
			this.ButtonPanel.TabIndex = 12;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(288, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 9;
			this.CloseButton.Text = "&Cancel";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(178, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 8;
			this.OkButton.Text = "&Apply";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// Logo
			// 
			this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
			this.Logo.Location = new System.Drawing.Point(10, 10);
			this.Logo.Margin = new System.Windows.Forms.Padding(0);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(32, 32);
			this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Logo.TabIndex = 10;
			this.Logo.TabStop = false;
			// 
			// VerticalMarginEdit
			// 
			this.VerticalMarginEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.VerticalMarginEdit.Enabled = false;
			this.VerticalMarginEdit.Location = new System.Drawing.Point(88, 66);
			this.VerticalMarginEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.VerticalMarginEdit.Name = "VerticalMarginEdit";
			this.VerticalMarginEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.VerticalMarginEdit.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.VerticalMarginEdit.Properties.Mask.EditMask = "###0.00";
			this.VerticalMarginEdit.Properties.Mask.ShowPlaceHolders = false;
			this.VerticalMarginEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.VerticalMarginEdit.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.VerticalMarginEdit.Size = new System.Drawing.Size(70, 20);
			this.VerticalMarginEdit.TabIndex = 6;
			// 
			// VerticalMarginUnit
			// 
			this.VerticalMarginUnit.EditValue = "cm";
			this.VerticalMarginUnit.Enabled = false;
			this.VerticalMarginUnit.Location = new System.Drawing.Point(161, 66);
			this.VerticalMarginUnit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.VerticalMarginUnit.Name = "VerticalMarginUnit";
			this.VerticalMarginUnit.Properties.AllowFocused = false;
			this.VerticalMarginUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.VerticalMarginUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
			this.VerticalMarginUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			this.VerticalMarginUnit.Size = new System.Drawing.Size(40, 20);
			this.VerticalMarginUnit.TabIndex = 7;
			this.VerticalMarginUnit.SelectedValueChanged += new System.EventHandler(this.VerticalMarginUnit_SelectedValueChanged);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.AlignmentLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.VerticalMarginLabel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.HorizontalMarginLabel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.VerticalMarginEdit, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.HorizontalMarginEdit, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.VerticalMarginUnit, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.HorizontalMarginUnit, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.AlignmentPanel, 1, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(52, 45);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(350, 90);
			this.tableLayoutPanel1.TabIndex = 24;
			// 
			// AlignmentLabel
			// 
			this.AlignmentLabel.Appearance.Options.UseTextOptions = true;
			this.AlignmentLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.AlignmentLabel.Location = new System.Drawing.Point(0, 10);
			this.AlignmentLabel.Margin = new System.Windows.Forms.Padding(0, 10, 5, 0);
			this.AlignmentLabel.Name = "AlignmentLabel";
			this.AlignmentLabel.Size = new System.Drawing.Size(47, 13);
			this.AlignmentLabel.TabIndex = 24;
			this.AlignmentLabel.Text = "Alignment";
			// 
			// VerticalMarginLabel
			// 
			this.VerticalMarginLabel.Appearance.Options.UseTextOptions = true;
			this.VerticalMarginLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.VerticalMarginLabel.Location = new System.Drawing.Point(0, 69);
			this.VerticalMarginLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
			this.VerticalMarginLabel.Name = "VerticalMarginLabel";
			this.VerticalMarginLabel.Size = new System.Drawing.Size(70, 13);
			this.VerticalMarginLabel.TabIndex = 24;
			this.VerticalMarginLabel.Text = "Vertical Margin";
			// 
			// HorizontalMarginLabel
			// 
			this.HorizontalMarginLabel.Appearance.Options.UseTextOptions = true;
			this.HorizontalMarginLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.HorizontalMarginLabel.Location = new System.Drawing.Point(0, 43);
			this.HorizontalMarginLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
			this.HorizontalMarginLabel.Name = "HorizontalMarginLabel";
			this.HorizontalMarginLabel.Size = new System.Drawing.Size(83, 13);
			this.HorizontalMarginLabel.TabIndex = 27;
			this.HorizontalMarginLabel.Text = "Horizontal Margin";
			// 
			// HorizontalMarginEdit
			// 
			this.HorizontalMarginEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.HorizontalMarginEdit.Enabled = false;
			this.HorizontalMarginEdit.Location = new System.Drawing.Point(88, 40);
			this.HorizontalMarginEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.HorizontalMarginEdit.Name = "HorizontalMarginEdit";
			this.HorizontalMarginEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.HorizontalMarginEdit.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.HorizontalMarginEdit.Properties.Mask.EditMask = "###0.00";
			this.HorizontalMarginEdit.Properties.Mask.ShowPlaceHolders = false;
			this.HorizontalMarginEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.HorizontalMarginEdit.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.HorizontalMarginEdit.Size = new System.Drawing.Size(70, 20);
			this.HorizontalMarginEdit.TabIndex = 4;
			// 
			// HorizontalMarginUnit
			// 
			this.HorizontalMarginUnit.EditValue = "cm";
			this.HorizontalMarginUnit.Enabled = false;
			this.HorizontalMarginUnit.Location = new System.Drawing.Point(161, 40);
			this.HorizontalMarginUnit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.HorizontalMarginUnit.Name = "HorizontalMarginUnit";
			this.HorizontalMarginUnit.Properties.AllowFocused = false;
			this.HorizontalMarginUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.HorizontalMarginUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
			this.HorizontalMarginUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			this.HorizontalMarginUnit.Size = new System.Drawing.Size(40, 20);
			this.HorizontalMarginUnit.TabIndex = 5;
			this.HorizontalMarginUnit.SelectedValueChanged += new System.EventHandler(this.HorizontalMarginUnit_SelectedValueChanged);
			// 
			// AlignmentPanel
			// 
			this.AlignmentPanel.Controls.Add(this.AlignmentBottomRight);
			this.AlignmentPanel.Controls.Add(this.AlignmentMiddleCenter);
			this.AlignmentPanel.Controls.Add(this.AlignmentMiddleRight);
			this.AlignmentPanel.Controls.Add(this.AlignmentTopLeft);
			this.AlignmentPanel.Controls.Add(this.AlignmentTopRight);
			this.AlignmentPanel.Controls.Add(this.AlignmentTopCenter);
			this.AlignmentPanel.Controls.Add(this.AlignmentBottomCenter);
			this.AlignmentPanel.Controls.Add(this.AlignmentMiddleLeft);
			this.AlignmentPanel.Controls.Add(this.AlignmentBottomLeft);
			this.AlignmentPanel.Location = new System.Drawing.Point(88, 0);
			this.AlignmentPanel.Margin = new System.Windows.Forms.Padding(0);
			this.AlignmentPanel.Name = "AlignmentPanel";
			this.AlignmentPanel.Size = new System.Drawing.Size(34, 34);
			this.AlignmentPanel.TabIndex = 30;
			// 
			// AlignmentBottomRight
			// 
			this.AlignmentBottomRight.AllowFocus = false;
			this.AlignmentBottomRight.GroupIndex = 0;
			this.AlignmentBottomRight.Location = new System.Drawing.Point(24, 24);
			this.AlignmentBottomRight.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentBottomRight.Name = "AlignmentBottomRight";
			this.AlignmentBottomRight.Size = new System.Drawing.Size(10, 10);
			this.AlignmentBottomRight.TabIndex = 32;
			this.AlignmentBottomRight.TabStop = false;
			this.AlignmentBottomRight.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// AlignmentMiddleCenter
			// 
			this.AlignmentMiddleCenter.AllowFocus = false;
			this.AlignmentMiddleCenter.Checked = true;
			this.AlignmentMiddleCenter.GroupIndex = 0;
			this.AlignmentMiddleCenter.Location = new System.Drawing.Point(12, 12);
			this.AlignmentMiddleCenter.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentMiddleCenter.Name = "AlignmentMiddleCenter";
			this.AlignmentMiddleCenter.Size = new System.Drawing.Size(10, 10);
			this.AlignmentMiddleCenter.TabIndex = 30;
			this.AlignmentMiddleCenter.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// AlignmentMiddleRight
			// 
			this.AlignmentMiddleRight.AllowFocus = false;
			this.AlignmentMiddleRight.GroupIndex = 0;
			this.AlignmentMiddleRight.Location = new System.Drawing.Point(24, 12);
			this.AlignmentMiddleRight.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentMiddleRight.Name = "AlignmentMiddleRight";
			this.AlignmentMiddleRight.Size = new System.Drawing.Size(10, 10);
			this.AlignmentMiddleRight.TabIndex = 33;
			this.AlignmentMiddleRight.TabStop = false;
			this.AlignmentMiddleRight.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// AlignmentTopLeft
			// 
			this.AlignmentTopLeft.AllowFocus = false;
			this.AlignmentTopLeft.GroupIndex = 0;
			this.AlignmentTopLeft.Location = new System.Drawing.Point(0, 0);
			this.AlignmentTopLeft.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentTopLeft.Name = "AlignmentTopLeft";
			this.AlignmentTopLeft.Size = new System.Drawing.Size(10, 10);
			this.AlignmentTopLeft.TabIndex = 26;
			this.AlignmentTopLeft.TabStop = false;
			this.AlignmentTopLeft.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// AlignmentTopRight
			// 
			this.AlignmentTopRight.AllowFocus = false;
			this.AlignmentTopRight.GroupIndex = 0;
			this.AlignmentTopRight.Location = new System.Drawing.Point(24, 0);
			this.AlignmentTopRight.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentTopRight.Name = "AlignmentTopRight";
			this.AlignmentTopRight.Size = new System.Drawing.Size(10, 10);
			this.AlignmentTopRight.TabIndex = 34;
			this.AlignmentTopRight.TabStop = false;
			this.AlignmentTopRight.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// AlignmentTopCenter
			// 
			this.AlignmentTopCenter.AllowFocus = false;
			this.AlignmentTopCenter.GroupIndex = 0;
			this.AlignmentTopCenter.Location = new System.Drawing.Point(12, 0);
			this.AlignmentTopCenter.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentTopCenter.Name = "AlignmentTopCenter";
			this.AlignmentTopCenter.Size = new System.Drawing.Size(10, 10);
			this.AlignmentTopCenter.TabIndex = 29;
			this.AlignmentTopCenter.TabStop = false;
			this.AlignmentTopCenter.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// AlignmentBottomCenter
			// 
			this.AlignmentBottomCenter.AllowFocus = false;
			this.AlignmentBottomCenter.GroupIndex = 0;
			this.AlignmentBottomCenter.Location = new System.Drawing.Point(12, 24);
			this.AlignmentBottomCenter.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentBottomCenter.Name = "AlignmentBottomCenter";
			this.AlignmentBottomCenter.Size = new System.Drawing.Size(10, 10);
			this.AlignmentBottomCenter.TabIndex = 31;
			this.AlignmentBottomCenter.TabStop = false;
			this.AlignmentBottomCenter.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// AlignmentMiddleLeft
			// 
			this.AlignmentMiddleLeft.AllowFocus = false;
			this.AlignmentMiddleLeft.GroupIndex = 0;
			this.AlignmentMiddleLeft.Location = new System.Drawing.Point(0, 12);
			this.AlignmentMiddleLeft.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentMiddleLeft.Name = "AlignmentMiddleLeft";
			this.AlignmentMiddleLeft.Size = new System.Drawing.Size(10, 10);
			this.AlignmentMiddleLeft.TabIndex = 27;
			this.AlignmentMiddleLeft.TabStop = false;
			this.AlignmentMiddleLeft.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// AlignmentBottomLeft
			// 
			this.AlignmentBottomLeft.AllowFocus = false;
			this.AlignmentBottomLeft.GroupIndex = 0;
			this.AlignmentBottomLeft.Location = new System.Drawing.Point(0, 24);
			this.AlignmentBottomLeft.Margin = new System.Windows.Forms.Padding(1);
			this.AlignmentBottomLeft.Name = "AlignmentBottomLeft";
			this.AlignmentBottomLeft.Size = new System.Drawing.Size(10, 10);
			this.AlignmentBottomLeft.TabIndex = 28;
			this.AlignmentBottomLeft.TabStop = false;
			this.AlignmentBottomLeft.CheckedChanged += new System.EventHandler(this.Alignment_CheckedChanged);
			// 
			// Heading
			// 
			this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Heading.Appearance.Options.UseFont = true;
			this.Heading.Appearance.Options.UseTextOptions = true;
			this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.Heading.Location = new System.Drawing.Point(52, 10);
			this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(350, 32);
			this.Heading.TabIndex = 25;
			this.Heading.Text = "Please specify how the selected objects should be aligned within the table cells." +
    "";
			// 
			// AlignInTableForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(412, 183);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.ButtonPanel);
			this.Controls.Add(this.Logo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AlignInTableForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Align in Table";
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.VerticalMarginEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.VerticalMarginUnit.Properties)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.HorizontalMarginEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HorizontalMarginUnit.Properties)).EndInit();
			this.AlignmentPanel.ResumeLayout(false);
			this.ResumeLayout(false);

        }

		private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
		private SimpleButton CloseButton;
		private SimpleButton OkButton;
		private System.Windows.Forms.PictureBox Logo;
		public SpinEdit VerticalMarginEdit;
		private ComboBoxEdit VerticalMarginUnit;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private LabelControl VerticalMarginLabel;
		public SpinEdit HorizontalMarginEdit;
		private ComboBoxEdit HorizontalMarginUnit;
		private LabelControl HorizontalMarginLabel;
		private LabelControl Heading;
		private CheckButton AlignmentBottomRight;
		private CheckButton AlignmentMiddleRight;
		private CheckButton AlignmentTopRight;
		private CheckButton AlignmentBottomCenter;
		private CheckButton AlignmentBottomLeft;
		private CheckButton AlignmentMiddleCenter;
		private CheckButton AlignmentMiddleLeft;
		private CheckButton AlignmentTopCenter;
		private CheckButton AlignmentTopLeft;
		private LabelControl AlignmentLabel;
		private System.Windows.Forms.Panel AlignmentPanel;
	}
}
