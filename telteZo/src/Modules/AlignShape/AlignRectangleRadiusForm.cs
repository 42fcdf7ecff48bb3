using System;
using System.Windows.Forms;
using DevExpress.Utils.Svg;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Properties;
using telteZo.Resources;
using telteZo.Resources.Modules.AlignShape;

namespace telteZo.Modules.AlignShape
{
	/// <summary>
	/// Represents a Form that defines the 'Align Rectangle Radius' dialog.
	/// </summary>
	public partial class AlignRectangleRadiusForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Responsible for automatically providing amended localized resources.
		/// As long as this field is static, all <see cref="CustomizableResourceManager"/> fields are shared and the amendment will only happen once.
		/// </summary>
		private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AlignShape.AlignRectangleRadiusForm));

		#region Initialization

		public AlignRectangleRadiusForm()
		{
			InitializeComponent();

			Logo.Image = UiHelpers.GetLogo(Handle, false); // Do not dispose!

			Text = resources.GetString("Form_Text");
			Heading.Text = resources.GetString("Heading_Text");
			RadiusLabel1.Text = resources.GetString("RadiusLabel1_Text");
			RadiusLabel2.Text = resources.GetString("RadiusLabel2_Text");
			OkButton.Text = resources.GetString("OkButton_Text");
			CloseButton.Text = resources.GetString("CloseButton_Text");

			// Runs while both unit boxes still hold "cm", because the defaults are read in
			// centimetres. Switching the unit afterwards lets the change handlers convert them
			// into the user unit.
			GetDefault();

			// Adjust button size to fit text
			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			// The extra 10 px keeps localized captions from touching the button edges.
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

			// Sets default user unit (if not defined in resources) in options menu
			string measureofunit = UiHelpers.UnitOfMeasurement; // global
			// Assigning a unit fires SelectedValueChanged, which converts the centimetre defaults
			// and resets the maximum for that row.
			if (measureofunit != "cm")
			{
				Unit1.EditValue = measureofunit;
				Unit2.EditValue = measureofunit;
			};

			// Radius [max width / height check] - 56in = 1422.4mm - user unit
			RadiusEdit1.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)Unit1.EditValue);
			// 56 in is 142.24 cm or 4032 pt, so the limit stays the same length in every unit.
			RadiusEdit2.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)Unit2.EditValue);
		}

		#endregion Initialization

		#region Events

		// Sets dialog values from current selected "Master" object to adhere ms ui standard
		private void GetDefault()
		{
			DocumentWindow docwin = PowerPointHelpers.PptApp.ActiveWindow;
			Selection sel = docwin.Selection;
			ShapeRange oRange = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
			// Shape ranges are 1-based, so Count picks the last selected shape, which serves as
			// the master.
			Shape oShape = oRange[oRange.Count];

			// A.Radius is given as a percentage of the shape's smaller dimension by multiplying it with 'radius factor' : (0.0 <= f <= 0.5)
			if (oShape.Height < oShape.Width)
				RadiusEdit1.Value = ((decimal)oShape.Adjustments[1]) * (decimal)PowerPointHelpers.PointsToCentimeters(oShape.Height);
			else
				RadiusEdit1.Value = ((decimal)oShape.Adjustments[1]) * (decimal)PowerPointHelpers.PointsToCentimeters(oShape.Width);

			// A, C SHAPES (2 RADII)
			if (oShape.Adjustments.Count > 1)
			{
				// The radius is the adjustment factor times the smaller side. For example, a
				// factor of 0.25 on a 2 cm by 4 cm shape gives 0.5 cm.
				if (oShape.Height < oShape.Width)
					RadiusEdit2.Value = ((decimal)oShape.Adjustments[2]) * (decimal)PowerPointHelpers.PointsToCentimeters(oShape.Height);
				else
					RadiusEdit2.Value = ((decimal)oShape.Adjustments[2]) * (decimal)PowerPointHelpers.PointsToCentimeters(oShape.Width);

				// The second row stays disabled unless the master shape has a second adjustment.
				RadiusLabel2.Enabled = true;
				RadiusEdit2.Enabled = true;
				Unit2.Enabled = true;
			}

			// Every COM wrapper taken here is released so the dialog holds no references to the
			// presentation.
			System.Runtime.InteropServices.Marshal.ReleaseComObject(oShape);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(oRange);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(sel);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(docwin);
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			ApplyRadius();

			// Close form
			Close();
		}

		// Applies radius to rectangles
		private void ApplyRadius()
		{
			// Not rounded twice. Problems with a slider reaching upper max. value (e.g. 0.501724137931034 != 0.5)
			float value1 = (float)PowerPointHelpers.ToPoints(RadiusEdit1.Value, (string)Unit1.EditValue);
			// This is read even when the second row is disabled. SetAdjustments ignores it for
			// shapes with a single adjustment.
			float value2 = (float)PowerPointHelpers.ToPoints(RadiusEdit2.Value, (string)Unit2.EditValue);

			DocumentWindow docwin = PowerPointHelpers.PptApp.ActiveWindow;
			Selection sel = docwin.Selection;
			ShapeRange oRange = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

			foreach (Shape oShape in oRange)
			{
				// Group Object and single shapes
				if (oShape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
					// Align shapes
					foreach (Shape item in PowerPointHelpers.GetGroupItems(oShape))
					{
						if (PowerPointHelpers.IsRoundedRectangle(item))
							SetAdjustments(item, value1, value2);
						// Each group item is released on every pass, whether or not it was
						// changed.
						System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
					}
				else
					if (PowerPointHelpers.IsRoundedRectangle(oShape))
					SetAdjustments(oShape, value1, value2);
				System.Runtime.InteropServices.Marshal.ReleaseComObject(oShape);
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(oRange);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(sel);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(docwin);
		}

		#endregion Events

		#region Methods

		/// <summary>
		/// Converts point radii back into factors of the smaller side. For example, 18 pt on a 72
		/// by 144 pt shape gives 0.25.
		/// </summary>
		private void SetAdjustments(Shape shp, float radius1, float radius2)
		{
			// Determine radius between [0.0] & [0-0.5] because we can have 2 radii for a rectangle
			// (Adjustment[1] = radius; Adjustment[2] = radius)
			// A.Radius is given as a percentage of the shape's smaller dimension by multiplying it with 'radius factor' : (0.0 <= f <= 0.5)
			shp.Adjustments[1] = shp.Height < shp.Width ? radius1 / shp.Height : radius1 / shp.Width;

			// Shapes with one adjustment keep only the first radius.
			if (shp.Adjustments.Count > 1)
				shp.Adjustments[2] = shp.Height < shp.Width ? radius2 / shp.Height : radius2 / shp.Width;
		}
		#endregion Methods

		#region Conversion

		// Radius
		private void Unit1_SelectedValueChanged(object sender, EventArgs e)
		{
			// OldEditValue is the unit the value was typed in, so the number is rescaled rather
			// than reinterpreted. For example, 1 cm becomes about 28.35 pt.
			RadiusEdit1.Value = PowerPointHelpers.ConvertUnit(RadiusEdit1.Value, (string)Unit1.OldEditValue, (string)Unit1.EditValue);

			// 56in = 1422.4mm - user unit
			RadiusEdit1.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)Unit1.EditValue);

			// Validating reapplies the new value and maximum to the editor so the spin value does
			// not revert.
			Unit1.DoValidate(); // triggers the validation to avoid a possible incorrect value (if exists) and reflect to underlying range control's value (= no snapping back)
		}

		// Radius 2
		private void Unit2_SelectedValueChanged(object sender, EventArgs e)
		{
			// This mirrors the radius 1 conversion for the second row.
			RadiusEdit2.Value = PowerPointHelpers.ConvertUnit(RadiusEdit2.Value, (string)Unit2.OldEditValue, (string)Unit2.EditValue);

			// 56in = 1422.4mm - user unit
			RadiusEdit2.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)Unit2.EditValue);

			Unit2.DoValidate(); // triggers the validation to avoid a possible incorrect value (if exists) and reflect to underlying range control's value (= no snapping back)
		}

		#endregion Conversion
	}
}
