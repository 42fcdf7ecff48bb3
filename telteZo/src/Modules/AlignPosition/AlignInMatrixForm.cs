/*
 * Arranges the shapes selected in the active PowerPoint window into a grid of rows and columns. On
 * load it counts the selection and asks a helper for an auto-detected shape matrix, which it keeps
 * in a field. UpdateDimensions keeps the rows and columns edits consistent with the shape count.
 * Apply either reuses that matrix or fills a new one from the selection, measures the widest shape
 * in each column and the tallest in each row, and then moves every shape into its cell. The shapes
 * kept in the field are released with ReleaseComObject when the form closes.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.AlignPosition;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AlignPosition
{
	public partial class AlignInMatrixForm : XtraForm
	{
		private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.AlignPosition.AlignInMatrixForm));

		/// <summary>
		/// Number of shapes selected at load time. UpdateDimensions uses it to work out the
		/// dimension the user is not editing.
		/// </summary>
		private int shpCount;
		/// <summary>
		/// Auto-detected grid, or null when none was found. The form owns its shapes until
		/// AlignInMatrixForm_FormClosed releases them, and Apply reads it only when Auto is
		/// checked.
		/// </summary>
		private PowerPoint.Shape[,] matrix;

		public AlignInMatrixForm()
		{
			InitializeComponent();
			Logo.Image = UiHelpers.GetLogo(Handle, false);

			// Localization
			Text = resources.GetString("Form_Text");
			Heading.Text = resources.GetString("Heading_Text");
			AutoRadio.Text = resources.GetString("AutoRadio_Text");
			RowsRadio.Text = resources.GetString("RowsRadio_Text");
			ColumnsRadio.Text = resources.GetString("ColumnsRadio_Text");
			RowSpacingLabel.Text = resources.GetString("RowSpacingLabel_Text");
			ColumnSpacingLabel.Text = resources.GetString("ColumnSpacingLabel_Text");
			SizingModeLabel.Text = resources.GetString("SizingModeLabel_Text");
			AutoFitRadio.Text = resources.GetString("AutoFitRadio_Text");
			AllEqualRadio.Text = resources.GetString("AllEqualRadio_Text");
			AlignmentLabel.Text = resources.GetString("AlignmentLabel_Text");
			OkButton.Text = resources.GetString("OkButton_Text");
			CloseButton.Text = resources.GetString("CloseButton_Text");

			// Resize exactly to fit the longest caption
			RowsRadio.Width = RowsRadio.CalcBestSize().Width;
			ColumnsRadio.Width = ColumnsRadio.CalcBestSize().Width;
			AutoFitRadio.Width = AutoFitRadio.CalcBestSize().Width;
			AllEqualRadio.Width = AllEqualRadio.CalcBestSize().Width;
			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

			// Set the unit of measurement in the form
			string unitOfMeasurement = UiHelpers.UnitOfMeasurement;
			// The designer already sets both unit combos to "cm", so only other units need to be
			// written.
			if (unitOfMeasurement != "cm")
			{
				RowSpacingUnit.EditValue = unitOfMeasurement;
				ColumnSpacingUnit.EditValue = unitOfMeasurement;
			}

			// Set the max value for vertical and horizontal spacing
			RowSpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)RowSpacingUnit.EditValue);
			// As for rows, the column spacing limit is 56 inches expressed in the current unit,
			// replacing the designer's fixed 9999.
			ColumnSpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)ColumnSpacingUnit.EditValue);
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Positions the shapes, then closes the form. Any exception is swallowed by the catch, and
		/// the finally block still releases the COM objects taken here.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			PowerPoint.DocumentWindow window = null;
			PowerPoint.Selection selection = null;
			PowerPoint.ShapeRange shapeRange = null;
			try
			{
				// Get selection
				window = PowerPointHelpers.PptApp.ActiveWindow;
				selection = window.Selection;

				// Set up the matrix
				int rows;
				int cols;
				PowerPoint.Shape[,] matrix;
				if (AutoRadio.Checked)
				{
					// Use the auto-detected matrix
					rows = this.matrix.GetLength(0);
					cols = this.matrix.GetLength(1);
					matrix = this.matrix;
				}
				else
				{
					// Set up the new matrix
					rows = Convert.ToInt32(RowsEdit.EditValue);
					cols = Convert.ToInt32(ColumnsEdit.EditValue);
					matrix = new PowerPoint.Shape[rows, cols];
					// When shapes inside a group are selected, ChildShapeRange holds them.
					// UpdateDimensions keeps rows × cols at least the shape count, so every index
					// below fits in the array.
					shapeRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;
					for (int i = 1; i <= shapeRange.Count; i++)
					{
						PowerPoint.Shape shp = shapeRange[i];
						int row;
						int col;
						if (RowsRadio.Checked)
						{
							// Fills row by row. In a 3×3 grid, shape 4 goes to row 1, column 0.
							row = (i - 1) / cols;
							col = (i - 1) % cols;
						}
						else
						{
							// Fills column by column. In a 3×3 grid, shape 4 goes to row 0, column
							// 1.
							row = (i - 1) % rows;
							col = (i - 1) / rows;
						}
						matrix[row, col] = shp;
					}
				}

				// Set up row heights and col widths and get global top and left
				float[] colWidths = new float[cols];
				float[] rowHeights = new float[rows];
				// MinValue marks the value as not set yet. Left and top come from the first
				// non-null cell in row-major order, not from the smallest values in the grid.
				float top = float.MinValue;
				float left = float.MinValue;
				for (int row = 0; row < rows; row++)
				{
					for (int col = 0; col < cols; col++)
					{
						PowerPoint.Shape shp = matrix[row, col];
						if (shp == null)
						{
							continue;
						}
						RotatedShape rotatedShp = new RotatedShape(shp);
						float width = rotatedShp.Width;
						float height = rotatedShp.Height;
						// Set the row height and col width
						if (width > colWidths[col])
						{
							colWidths[col] = width;
						}
						if (height > rowHeights[row])
						{
							rowHeights[row] = height;
						}
						// Set the left-most and top-most shape positions
						if (left == float.MinValue)
						{
							left = rotatedShp.Left;
						}
						if (top == float.MinValue)
						{
							top = rotatedShp.Top;
						}
					}
				}

				// Get the horizontal and vertical spacing
				float verticalSpacing = (float)PowerPointHelpers.ToPoints(RowSpacingEdit.Value, (string)RowSpacingUnit.EditValue);
				float horizontalSpacing = (float)PowerPointHelpers.ToPoints(ColumnSpacingEdit.Value, (string)ColumnSpacingUnit.EditValue);

				// Loop through the matrix
				for (int row = 0; row < rows; row++)
				{
					for (int col = 0; col < cols; col++)
					{
						PowerPoint.Shape shp = matrix[row, col];
						if (shp == null)
						{
							continue;
						}
						RotatedShape rotatedShp = new RotatedShape(shp);

						// Get the origin offset and adjust left and top for autofit/all equal
						float cellWidth;
						float origLeft;
						float cellHeight;
						float origTop;
						// Auto Fit sizes each column to its own width, e.g. widths [40,60,50] give
						// column 2 cellWidth 50 and origLeft 100. All Equal uses the largest size
						// for every cell, so the same column gets cellWidth 60 and origLeft 120.
						if (AutoFitRadio.Checked)
						{
							cellWidth = colWidths[col];
							origLeft = col > 0 ? colWidths.Take(col).Sum() : 0f;
							cellHeight = rowHeights[row];
							origTop = row > 0 ? rowHeights.Take(row).Sum() : 0f;
						}
						else
						{
							cellWidth = colWidths.Max();
							origLeft = col * cellWidth;
							cellHeight = rowHeights.Max();
							origTop = row * cellHeight;
						}

						// Alignment on x-axis
						if (OriginTopLeft.Checked || OriginMiddleLeft.Checked || OriginBottomLeft.Checked)
						{
							// For example, with left 100, spacing 10, column 2 and origLeft 100, a
							// left-anchored shape lands at 320. Centered in a 50-wide cell, a
							// 30-wide shape gets another +10. If no anchor button is checked, the
							// shape keeps its position on that axis.
							rotatedShp.Left = left + (col * horizontalSpacing) + origLeft;
						}
						else if (OriginTopCenter.Checked || OriginMiddleCenter.Checked || OriginBottomCenter.Checked)
						{
							rotatedShp.Left = left + (col * horizontalSpacing) + origLeft + (cellWidth - rotatedShp.Width) / 2f;
						}
						else if (OriginTopRight.Checked || OriginMiddleRight.Checked || OriginBottomRight.Checked)
						{
							rotatedShp.Left = left + (col * horizontalSpacing) + origLeft + (cellWidth - rotatedShp.Width);
						}

						// Alignment on y-axis
						if (OriginTopLeft.Checked || OriginTopCenter.Checked || OriginTopRight.Checked)
						{
							rotatedShp.Top = top + (row * verticalSpacing) + origTop;
						}
						else if (OriginMiddleLeft.Checked || OriginMiddleCenter.Checked || OriginMiddleRight.Checked)
						{
							rotatedShp.Top = top + (row * verticalSpacing) + origTop + (cellHeight - rotatedShp.Height) / 2f;
						}
						else if (OriginBottomLeft.Checked || OriginBottomCenter.Checked || OriginBottomRight.Checked)
						{
							rotatedShp.Top = top + (row * verticalSpacing) + origTop + (cellHeight - rotatedShp.Height);
						}

						// Shapes in a matrix built here were fetched from shapeRange only for this
						// pass, so each is released once placed. Shapes in the detected matrix are
						// released in AlignInMatrixForm_FormClosed instead.
						if (matrix != this.matrix)
						{
							Marshal.ReleaseComObject(shp);
						}
					}
				}
			}
			catch
			{
				// Generic catch
			}
			finally
			{
				// shapeRange stays null on the Auto path, which never indexes the selection.
				if (shapeRange != null)
				{
					Marshal.ReleaseComObject(shapeRange);
				}
				if (selection != null)
				{
					Marshal.ReleaseComObject(selection);
				}
				if (window != null)
				{
					Marshal.ReleaseComObject(window);
				}
			}

			// The form closes whether or not positioning succeeded.
			Close();
		}

		/// <summary>
		/// The value is converted from the old unit to the new one so the distance stays the same.
		/// The limit is raised before the value is assigned so that the old unit's limit cannot
		/// clamp the converted value.
		/// </summary>
		private void RowSpacingUnit_SelectedValueChanged(object sender, EventArgs e)
		{
			var rowSpacing = PowerPointHelpers.ConvertUnit(RowSpacingEdit.Value,
				(string)RowSpacingUnit.OldEditValue, (string)RowSpacingUnit.EditValue);
			RowSpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)RowSpacingUnit.EditValue);
			RowSpacingEdit.Value = rowSpacing;
			RowSpacingUnit.DoValidate();
		}

		/// <summary>
		/// Same conversion as for row spacing, applied to the column edit.
		/// </summary>
		private void ColumnSpacingUnit_SelectedValueChanged(object sender, EventArgs e)
		{
			var columnSpacing = PowerPointHelpers.ConvertUnit(ColumnSpacingEdit.Value,
				(string)ColumnSpacingUnit.OldEditValue, (string)ColumnSpacingUnit.EditValue);
			ColumnSpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)ColumnSpacingUnit.EditValue);
			ColumnSpacingEdit.Value = columnSpacing;
			ColumnSpacingUnit.DoValidate();
		}

		/// <summary>
		/// Reads the selection once to count it and compares that count with the detected matrix to
		/// set the Auto caption and state.
		/// </summary>
		private void AlignInMatrixForm_Load(object sender, EventArgs e)
		{
			// Get selected shapes
			PowerPoint.DocumentWindow window = PowerPointHelpers.PptApp.ActiveWindow;
			PowerPoint.Selection selection = window.Selection;
			PowerPoint.ShapeRange shapeRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;
			shpCount = shapeRange.Count;
			matrix = PowerPointHelpers.GetSelectedShapeMatrix(false);
			if (matrix == null)
			{
				// Disable Auto radio and set text
				RowsRadio.Checked = true;
				AutoRadio.Enabled = false;
				AutoRadio.Text = resources.GetString("AutoRadio_NoMatrixDetected");
			}
			else
			{
				// Print number of shapes not in matrix
				int matrixShapeCount = matrix.OfType<PowerPoint.Shape>().Count();
				if (matrixShapeCount < shpCount)
				{
					AutoRadio.Text = string.Format(resources.GetString("AutoRadio_NotAllShapesInMatrix"), shpCount - matrixShapeCount);
				}
			}
			// Fills the rows and columns edits for the starting mode.
			UpdateDimensions();

			// Clean up
			Marshal.ReleaseComObject(shapeRange);
			Marshal.ReleaseComObject(selection);
			Marshal.ReleaseComObject(window);
		}

		private void RowsEdit_EditValueChanged(object sender, EventArgs e)
		{
			UpdateDimensions();
		}

		private void ColumnsEdit_EditValueChanged(object sender, EventArgs e)
		{
			UpdateDimensions();
		}

		/// <summary>
		/// Works out the dimension that is not being edited with ceiling division. For example, 7
		/// shapes and 3 rows give (6/3)+1 = 3 columns. The designer's MinValue of 1 prevents
		/// division by zero, and 0 shapes yield 1.
		/// </summary>
		private void UpdateDimensions()
		{
			if (AutoRadio.Checked)
			{
				RowsEdit.Value = matrix.GetLength(0);
				ColumnsEdit.Value = matrix.GetLength(1);
			}
			else
			{
				// Make sure the other matches them rows x cols = shpCount
				if (RowsEdit.Enabled)
				{
					ColumnsEdit.Value = (shpCount - 1) / (int)RowsEdit.Value + 1;
				}
				if (ColumnsEdit.Enabled)
				{
					RowsEdit.Value = (shpCount - 1) / (int)ColumnsEdit.Value + 1;
				}
			}
		}

		/// <summary>
		/// Only the edit that belongs to the checked radio is enabled, and UpdateDimensions uses
		/// that enabled state to decide which value drives the other.
		/// </summary>
		private void Radio_CheckedChanged(object sender, EventArgs e)
		{
			if (RowsRadio.Checked && !RowsEdit.Enabled)
			{
				RowsEdit.Enabled = true;
			}
			if (!RowsRadio.Checked && RowsEdit.Enabled)
			{
				RowsEdit.Enabled = false;
			}
			if (ColumnsRadio.Checked && !ColumnsEdit.Enabled)
			{
				ColumnsEdit.Enabled = true;
			}
			if (!ColumnsRadio.Checked && ColumnsEdit.Enabled)
			{
				ColumnsEdit.Enabled = false;
			}
			UpdateDimensions();
		}

		// Marshal.ReleaseComObject() on each shape in the matrix
		private void AlignInMatrixForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// There is no detected matrix, so no shapes are held.
			if (matrix == null)
			{
				return;
			}
			for (int row = 0; row < matrix.GetLength(0); row++)
			{
				for (int col = 0; col < matrix.GetLength(1); col++)
				{
					PowerPoint.Shape shp = matrix[row, col];
					if (shp != null)
					{
						Marshal.ReleaseComObject(shp);
					}
				}
			}
		}
	}
}
