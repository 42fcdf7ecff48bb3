/*
 * Resizes the shapes selected in the active PowerPoint window and, depending on the check boxes,
 * scales their line weights, arrowheads, font sizes, indents and text margins by the same ratio.
 * The constructor localizes the captions, fits the controls to them, and seeds the width and
 * height boxes from the last selected shape in centimeters. On Resize, Validate checks each
 * selected shape against a size ceiling before MagicResize touches anything. MagicResize then
 * derives one ratio per shape and calls ScaleShape and Reformat, keeping the point chosen under
 * Relative To in place. COM objects fetched from PowerPoint are released explicitly with
 * Marshal.ReleaseComObject.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;

using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.MagicResizer;

namespace telteZo.Modules.MagicResizer
{
	public partial class MagicResizerForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Localized strings for captions, the title and the error message are looked up by key
		/// here.
		/// </summary>
		static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.MagicResizer.MagicResizerForm));

		/// <summary>
		/// These six properties read the nine origin buttons as a 3×3 grid, giving the anchor's
		/// column and row. For left or top anchors ScaleShape leaves Left or Top untouched.
		/// </summary>
		bool IsLeft => (OriginTopLeft.Checked || OriginMiddleLeft.Checked || OriginBottomLeft.Checked);
		bool IsCenter => (OriginTopCenter.Checked || OriginMiddleCenter.Checked || OriginBottomCenter.Checked);
		bool IsRight => (OriginTopRight.Checked || OriginMiddleRight.Checked || OriginBottomRight.Checked);
		bool IsTop => (OriginTopLeft.Checked || OriginTopCenter.Checked || OriginTopRight.Checked);
		bool IsMiddle => (OriginMiddleLeft.Checked || OriginMiddleCenter.Checked || OriginMiddleRight.Checked);
		bool IsBottom => (OriginBottomLeft.Checked || OriginBottomCenter.Checked || OriginBottomRight.Checked);

		public MagicResizerForm()
		{
			InitializeComponent();

			// Reading Handle forces the window handle to exist, so this must run after
			// InitializeComponent.
			Logo.Image = UiHelpers.GetLogo(Handle, false);

			// One shared handler serves all three mode radios, which share RadioGroupIndex 0.
			RadioPercent.CheckedChanged += Radio_CheckedChanged;
			RadioWidth.CheckedChanged += Radio_CheckedChanged;
			RadioHeight.CheckedChanged += Radio_CheckedChanged;

			Text = resources.GetString("MagicResizerForm_FormTitle");
			
			Heading.Text = resources.GetString("MagicResizerForm_Heading");
			Hint.Text = resources.GetString("MagicResizerForm_Hint");
			RadioPercent.Text = resources.GetString("MagicResizerForm_RadioPercent");
			RadioWidth.Text = resources.GetString("MagicResizerForm_RadioWidth");
			RadioHeight.Text = resources.GetString("MagicResizerForm_RadioHeight");
			AutomaticScaling.Text = resources.GetString("MagicResizerForm_AutomaticScaling");
			TargetSize.Text = resources.GetString("MagicResizerForm_TargetSize");
			CheckFontSize.Text = resources.GetString("MagicResizerForm_CheckFontSize");
			CheckLineWeight.Text = resources.GetString("MagicResizerForm_CheckLineWeight");
			CheckTextMargin.Text = resources.GetString("MagicResizerForm_CheckTextMargin");
			CheckTextIndent.Text = resources.GetString("MagicResizerForm_CheckTextIndent");
			OkButton.Text = resources.GetString("MagicResizerForm_OkButton");
			CloseButton.Text = resources.GetString("MagicResizerForm_CloseButton");
			Origin.Text = resources.GetString("Origin_Text");

			// The designer sizes fit the English captions, so widths are recomputed after the
			// localized text is set; the two buttons get 10 extra pixels.
			RadioPercent.Width = RadioPercent.CalcBestSize().Width;
			RadioWidth.Width = RadioWidth.CalcBestSize().Width;
			RadioHeight.Width = RadioHeight.CalcBestSize().Width;
			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
			CheckFontSize.Width = CheckFontSize.CalcBestSize().Width;
			CheckLineWeight.Width = CheckLineWeight.CalcBestSize().Width;
			CheckTextMargin.Width = CheckTextMargin.CalcBestSize().Width;
			CheckTextIndent.Width = CheckTextIndent.CalcBestSize().Width;

			// The constructor expects at least one selected shape. Inside a group the child range
			// is used, and the last shape (index Count, 1-based) supplies the starting width and
			// height.
			DocumentWindow documentWindow = PowerPointHelpers.PptApp.ActiveWindow;
			Selection selection = documentWindow.Selection;
			ShapeRange selectionShapeRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;
			Shape shape = selectionShapeRange[selectionShapeRange.Count];
			// Both unit combos start at "cm", so the starting values are given in centimeters.
			EditWidth.Value = (decimal)PowerPointHelpers.PointsToCentimeters(shape.Width);
			EditHeight.Value = (decimal)PowerPointHelpers.PointsToCentimeters(shape.Height);

			// The maximum is 56 inches expressed in the combo's current unit; with "cm" that is
			// 142.24.
			EditWidth.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)WidthUnit.EditValue);
			EditHeight.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)HeightUnit.EditValue);

			System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(selectionShapeRange);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(documentWindow);

			// Only a unit other than "cm" is applied, because "cm" is already what the boxes hold.
			string unit = (string)UiHelpers.UnitOfMeasurement;
			if (unit != "cm")
			{
				WidthUnit.EditValue = unit;
				HeightUnit.EditValue = unit;
			}
		}

		/// <summary>
		/// Enables only the editor, and for width or height the unit combo, that belongs to the
		/// checked mode.
		/// </summary>
		void Radio_CheckedChanged(object sender, EventArgs e)
		{
			EditPercent.Enabled = RadioPercent.Checked;
			EditWidth.Enabled = RadioWidth.Checked;
			EditHeight.Enabled = RadioHeight.Checked;
			WidthUnit.Enabled = RadioWidth.Checked;
			HeightUnit.Enabled = RadioHeight.Checked;
		}

		/// <summary>
		/// Validation covers the whole selection before any shape changes, so one oversized shape
		/// blocks the entire resize. On failure the dialog stays open and an error appears near the
		/// cursor.
		/// </summary>
		void OkButton_Click(object sender, EventArgs e)
		{
			if (Validate())
			{
				MagicResize();
				Close();
			}
			else
			{
				UiHelpers.ShowError(resources.GetString("MagicResizerForm_Error"), FormLocation.NearCursor);
			}
		}

		void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Repeats MagicResize's ratio calculation for each shape and returns false if enlarging
		/// would push width or height past 169056 points. Example: EditPercent 2 (shown as 200%) on
		/// a shape 100000 pt wide gives 200000, so it fails. A ratio of 1 or less never fails.
		/// </summary>
		bool Validate()
		{
			DocumentWindow documentWindow = null;
			Selection selection = null;
			ShapeRange selectionShapeRange = null;
			try
			{
				documentWindow = PowerPointHelpers.PptApp.ActiveWindow;
				selection = documentWindow.Selection;
				selectionShapeRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;

				foreach (Shape shape in selectionShapeRange)
				{
					try
					{
						// The ratio stays 1 when the chosen dimension is zero, which avoids
						// dividing by zero.
						decimal ratio = 1;
						if (RadioPercent.Checked)
						{
							ratio = EditPercent.Value;
						}
						else if (RadioWidth.Checked && shape.Width > 0)
						{
							ratio = PowerPointHelpers.ToPoints(EditWidth.Value, (string)WidthUnit.EditValue) / (decimal)shape.Width;
						}
						else if (RadioHeight.Checked && shape.Height > 0)
						{
							ratio = PowerPointHelpers.ToPoints(EditHeight.Value, (string)HeightUnit.EditValue) / (decimal)shape.Height;
						}
						if (ratio > 1 && (shape.Width * (float)ratio > 169056 || shape.Height * (float)ratio > 169056))
						{
							return false;
						}
					}
					finally
					{
						// Releasing here runs even when the loop exits through return false.
						System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
					}
				}
				return true;
			}
			finally
			{
				// The null checks cover an exception thrown before these variables were assigned.
				if (selectionShapeRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(selectionShapeRange);
				if (selection != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
				if (documentWindow != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(documentWindow);
			}
		}

		/// <summary>
		/// Computes each shape's ratio the same way as Validate. When enlarging it scales the shape
		/// before reformatting; when shrinking it reformats first and scales afterwards.
		/// </summary>
		void MagicResize()
		{
			DocumentWindow documentWindow = PowerPointHelpers.PptApp.ActiveWindow;
			Selection selection = documentWindow.Selection;
			ShapeRange selectionShapeRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;

			for (int shapeIndex = 1; shapeIndex <= selectionShapeRange.Count; shapeIndex++)
			{
				Shape shape = selectionShapeRange[shapeIndex];

				decimal ratio = 1;
				if (RadioPercent.Checked)
				{
					ratio = EditPercent.Value;
				}
				else if (RadioWidth.Checked && shape.Width > 0)
				{
					ratio = PowerPointHelpers.ToPoints(EditWidth.Value, (string)WidthUnit.EditValue) / (decimal)shape.Width;
				}
				else if (RadioHeight.Checked && shape.Height > 0)
				{
					ratio = PowerPointHelpers.ToPoints(EditHeight.Value, (string)HeightUnit.EditValue) / (decimal)shape.Height;
				}

				// A ratio of exactly 1 needs no work. A zero target width or height gives ratio 0,
				// which this check skips.
				if (ratio != 1 && (float)ratio > 0)
				{
					if (ratio >= 1)
					{
						ScaleShape(shape, (float)ratio);
					}

					// A group is scaled as one shape, but its line and text formatting is applied
					// to each child, because the group itself is not reformatted.
					if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
					{
						foreach (Shape childShape in PowerPointHelpers.GetGroupItems(shape))
						{
							Reformat(childShape, ratio);
							System.Runtime.InteropServices.Marshal.ReleaseComObject(childShape);
						}
					}
					else
					{
						Reformat(shape, ratio);
					}

					if (ratio < 1)
					{
						ScaleShape(shape, (float)ratio);
					}
				}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(selectionShapeRange);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(documentWindow);
		}

		/// <summary>
		/// Aspect lock is turned off while both sides are set, so that setting Width does not also
		/// change Height before Height is multiplied again. The original lock state is restored at
		/// the end.
		/// </summary>
		void ScaleShape(Shape shp, float ratio)
		{
			Microsoft.Office.Core.MsoTriState lockAspectRatio = shp.LockAspectRatio;
			shp.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
			float oldWidth = shp.Width;
			float oldHeight = shp.Height;
			shp.Width *= ratio;
			shp.Height *= ratio;
			// Left:
			if (IsCenter)
			{
				// Example: old width 100 and ratio 0.5 give width 50. A center anchor adds 25 to
				// Left; a right anchor adds 50.
				shp.Left += (oldWidth - shp.Width) / 2;
			}
			else if (IsRight)
			{
				shp.Left += oldWidth - shp.Width;
			}
			// Top:
			if (IsMiddle)
			{
				shp.Top += (oldHeight - shp.Height) / 2;
			}
			else if (IsBottom)
			{
				shp.Top += oldHeight - shp.Height;
			}
			shp.LockAspectRatio = lockAspectRatio;
		}

		/// <summary>
		/// Maps an arrowhead length or width value (1 to 3) to a smaller size. It returns -1 to
		/// remove the arrowhead and 0 to leave it as is. Example: size 3 becomes 2 at ratio 0.8, 1
		/// at 0.6, and is removed at 0.5. Size 1 is always removed, and values outside 1 to 3 are
		/// kept.
		/// </summary>
		int ScaleLineEnd(int size, decimal ratio)
		{
			switch (size)
			{
				case 1:
					return -1;
				case 2:
					if (ratio >= 0.77m) return 1;
					else return -1;
				case 3:
					if (ratio >= 0.74m) return 2;
					else if (ratio >= 0.57m) return 1;
					else return -1;
				default:
					return 0;
			}
		}

		void Reformat(Shape shp, decimal ratio)
		{
			Microsoft.Office.Interop.PowerPoint.LineFormat line = shp.Line;
			bool hasLine = false;
			try
			{
				// Reading Visible can throw for some shapes; such shapes are treated as having no
				// line.
				hasLine = (line.Visible == Microsoft.Office.Core.MsoTriState.msoTrue);
			}
			catch { }

			if (CheckLineWeight.Checked && hasLine && line.Weight > 0)
			{
				line.Weight *= (float)ratio;
				// Arrowheads are reduced only when shrinking leaves a line thinner than 1.5 pt,
				// and only on arcs, freeforms, callouts, lines and connectors.
				if (ratio < 1 && line.Weight < 1.5)
				{
					if ((shp.Type == Microsoft.Office.Core.MsoShapeType.msoAutoShape && shp.AutoShapeType == Microsoft.Office.Core.MsoAutoShapeType.msoShapeArc) ||
						shp.Type == Microsoft.Office.Core.MsoShapeType.msoFreeform ||
						shp.Type == Microsoft.Office.Core.MsoShapeType.msoCallout ||
						shp.Type == Microsoft.Office.Core.MsoShapeType.msoLine ||
						shp.Connector == Microsoft.Office.Core.MsoTriState.msoTrue)
					{
						if (line.BeginArrowheadStyle != Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadNone)
						{
							int length = ScaleLineEnd((int)line.BeginArrowheadLength, ratio);
							// When length gives -1 the arrowhead style is cleared, but the width
							// is still checked afterwards.
							if (length == -1) line.BeginArrowheadStyle = Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadNone;
							else if (length > 0) line.BeginArrowheadLength = (Microsoft.Office.Core.MsoArrowheadLength)length;

							int width = ScaleLineEnd((int)line.BeginArrowheadWidth, ratio);
							if (width == -1) line.BeginArrowheadStyle = Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadNone;
							else if (width > 0) line.BeginArrowheadWidth = (Microsoft.Office.Core.MsoArrowheadWidth)width;
						}
						if (line.EndArrowheadStyle != Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadNone)
						{
							int length = ScaleLineEnd((int)line.EndArrowheadLength, ratio);
							if (length == -1) line.EndArrowheadStyle = Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadNone;
							else if (length > 0) line.EndArrowheadLength = (Microsoft.Office.Core.MsoArrowheadLength)length;

							int width = ScaleLineEnd((int)line.EndArrowheadWidth, ratio);
							if (width == -1) line.EndArrowheadStyle = Microsoft.Office.Core.MsoArrowheadStyle.msoArrowheadNone;
							else if (width > 0) line.EndArrowheadWidth = (Microsoft.Office.Core.MsoArrowheadWidth)width;
						}
					}
				}
			}

			bool hasText = false;
			try
			{
				// A throwing HasTextFrame is treated as no text.
				hasText = (shp.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue);
			}
			catch { }

			if (hasText)
			{
				TextFrame2 text = shp.TextFrame2;
				if (text.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
				{
					Microsoft.Office.Core.TextRange2 textRange = text.TextRange;

					if (CheckFontSize.Checked)
					{
						bool requiresDelete = false;
						// get_Runs(-1, -1) returns every run. Letter spacing is scaled only when
						// it is nonzero.
						foreach (Microsoft.Office.Core.TextRange2 run in textRange.get_Runs(-1, -1))
						{
							Microsoft.Office.Core.Font2 font = run.Font;
							if (font.Spacing != 0) font.Spacing *= (float)ratio;
							float size = font.Size * (float)ratio;
							// If any run would drop below 1 pt, the loop stops and the whole text
							// range is deleted. Runs before it have already been resized. Example:
							// 12 pt at ratio 0.05 gives 0.6, so the text is deleted.
							if (size < 1)
							{
								requiresDelete = true;
								break;
							}
							else if (size > 4000)
							{
								// Sizes above 4000 pt are capped at 4000.
								font.Size = 4000;
							}
							else
							{
								font.Size = size;
							}
							System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
							System.Runtime.InteropServices.Marshal.ReleaseComObject(run);
						}
						if (requiresDelete)
						{
							textRange.Delete();
						}
					}

					if (CheckTextIndent.Checked)
					{
						foreach (Microsoft.Office.Core.TextRange2 textLine in textRange.get_Paragraphs(-1, -1))
						{
							// Indents are scaled paragraph by paragraph, so a paragraph spanning
							// several lines is multiplied only once.
							textLine.ParagraphFormat.FirstLineIndent *= (float)ratio;
							textLine.ParagraphFormat.LeftIndent *= (float)ratio;
						}
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
				}

				// If one margin setter throws ArgumentException, the margins after it keep their
				// old values.
				if (CheckTextMargin.Checked)
				{
					try
					{
						text.MarginLeft *= (float)ratio;
						text.MarginTop *= (float)ratio;
						text.MarginBottom *= (float)ratio;
						text.MarginRight *= (float)ratio;
					}
					catch (ArgumentException) { }
				}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(text);
			}

			System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
		}

		void WidthUnit_SelectedValueChanged(object sender, EventArgs e)
		{
			// Converts the current value from the previous unit to the newly selected one.
			var width = PowerPointHelpers.ConvertUnit(EditWidth.Value, (string)WidthUnit.OldEditValue, (string)WidthUnit.EditValue);
			// The new maximum is set before the value, so the converted value is not clamped by
			// the old limit. Example: 50 in becomes 127 cm, which is above the old 56-inch limit.
			EditWidth.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)WidthUnit.EditValue);
			EditWidth.Value = width;
			WidthUnit.DoValidate();
		}

		void HeightUnit_SelectedValueChanged(object sender, EventArgs e)
		{
			// Mirrors the width handler: convert the value first, raise the maximum, then assign
			// the value.
			var height = PowerPointHelpers.ConvertUnit(EditHeight.Value, (string)HeightUnit.OldEditValue, (string)HeightUnit.EditValue);
			EditHeight.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)HeightUnit.EditValue);
			EditHeight.Value = height;
			HeightUnit.DoValidate();
		}

		void MagicResizerForm_Activated(object sender, EventArgs e)
		{
			// Puts the caret in the percent editor each time the dialog is activated.
			EditPercent.Focus();
		}
	}
}
