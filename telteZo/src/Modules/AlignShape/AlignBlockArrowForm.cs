using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Modules.AlignShape
{
	/// <summary>
	/// Represents a Form that defines the 'Align Block Arrow' dialog: the angle at the arrow's
	/// tip and the shaft width (in percent of the height) for the selected block arrows.
	/// </summary>
	public class AlignBlockArrowForm : XtraForm
	{
		private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AlignShape.AlignBlockArrowForm));

		private LabelControl Heading;
		private RadioGroup AngleGroup;
		private LabelControl AngleLabel;
		private SpinEdit AngleEdit;
		private LabelControl ShaftWidthLabel;
		private SpinEdit ShaftEdit;
		private SimpleButton OkButton;
		private SimpleButton CloseButton;

		public AlignBlockArrowForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent because it writes into the spin edits and the radio
			// group created there.
			GetDefault();
		}

		private void InitializeComponent()
		{
			Heading = new LabelControl { Name = "Heading", Text = resources.GetString("AlignBlockArrowForm_Heading") };
			// Acute, right and wide angles at the tip; 0 lets the user type the angle.
			AngleGroup = new RadioGroup { Name = "AngleGroup", Width = 300, Height = 100 };
			AngleGroup.Properties.Columns = 1;
			AngleGroup.Properties.Items.AddRange(new[]
			{
				new RadioGroupItem(60, resources.GetString("AlignBlockArrowForm_RadioAcuteAngle")),
				new RadioGroupItem(90, resources.GetString("AlignBlockArrowForm_RadioRightAngle")),
				new RadioGroupItem(120, resources.GetString("AlignBlockArrowForm_RadioWideAngle")),
				new RadioGroupItem(0, resources.GetString("AlignBlockArrowForm_RadioUserDefined"))
			});
			AngleGroup.SelectedIndexChanged += AngleGroup_SelectedIndexChanged;
			AngleLabel = new LabelControl { Name = "AngleLabel", Text = resources.GetString("AlignBlockArrowForm_AngleLabel") };
			AngleEdit = new SpinEdit { Name = "AngleEdit", Enabled = false };
			AngleEdit.Properties.MinValue = 1;
			AngleEdit.Properties.MaxValue = 179;
			ShaftWidthLabel = new LabelControl { Name = "ShaftWidthLabel", Text = resources.GetString("AlignBlockArrowForm_ShaftWidthLabel") };
			ShaftEdit = new SpinEdit { Name = "ShaftEdit" };
			ShaftEdit.Properties.MaxValue = 100;
			OkButton = new SimpleButton { Name = "OkButton", Text = resources.GetString("AlignBlockArrowForm_OkButton") };
			OkButton.Click += OkButton_Click;
			CloseButton = new SimpleButton { Name = "CloseButton", Text = resources.GetString("AlignBlockArrowForm_CloseButton"), DialogResult = DialogResult.Cancel };

			var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };
			panel.Controls.AddRange(new Control[] { Heading, AngleGroup, AngleLabel, AngleEdit, ShaftWidthLabel, ShaftEdit, OkButton, CloseButton });
			Controls.Add(panel);
			AcceptButton = OkButton;
			CancelButton = CloseButton;
			ClientSize = new System.Drawing.Size(320, 380);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = resources.GetString("AlignBlockArrowForm_FormTitle");
		}

		// Reads the values of the last selected ("master") block arrow, as its smart element does.
		private void GetDefault()
		{
			DocumentWindow docwin = PowerPointHelpers.PptApp.ActiveWindow;
			Selection sel = docwin.Selection;
			ShapeRange oRange = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
			Shape oShape = oRange[oRange.Count];
			Adjustments adjs = oShape.Adjustments;

			// This reverses the formula in SetAdjustments: twice the arctangent of 0.5 divided by
			// adjustment 2, in degrees. For example, 0.866 gives 2 × 30 = 60. An arrow with fewer
			// than two adjustments is read as 90.
			int angle = adjs.Count > 1 ? (int)Math.Round(Math.Atan(0.5 / adjs[2]) * 360 / Math.PI) : 90;
			AngleEdit.Value = angle;
			ShaftEdit.Value = adjs.Count > 0 ? (int)Math.Round(adjs[1] * 100) : 50;
			// Set after AngleEdit, so an angle that matches no preset selects the user-defined
			// entry and keeps the value read above. For example, 75 selects index 3.
			AngleGroup.SelectedIndex = angle == 60 ? 0 : angle == 90 ? 1 : angle == 120 ? 2 : 3;

			System.Runtime.InteropServices.Marshal.ReleaseComObject(adjs);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(oShape);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(oRange);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(sel);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(docwin);
		}

		private void AngleGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			int angle = (int)AngleGroup.EditValue;
			// Item value 0 marks the user-defined entry. Only that entry makes the spin edit
			// editable. A preset entry copies its own angle into it.
			AngleEdit.Enabled = angle == 0;
			if (angle != 0)
				AngleEdit.Value = angle;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			DocumentWindow docwin = PowerPointHelpers.PptApp.ActiveWindow;
			Selection sel = docwin.Selection;
			ShapeRange oRange = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

			foreach (Shape oShape in oRange)
			{
				if (oShape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
					foreach (Shape item in PowerPointHelpers.GetGroupItems(oShape))
					{
						if (PowerPointHelpers.IsBlockArrow(item))
							SetAdjustments(item);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
					}
				else if (PowerPointHelpers.IsBlockArrow(oShape))
					SetAdjustments(oShape);
				System.Runtime.InteropServices.Marshal.ReleaseComObject(oShape);
			}
			System.Runtime.InteropServices.Marshal.ReleaseComObject(oRange);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(sel);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(docwin);

			Close();
		}

		/// <summary>
		/// Adjustment 1 is the shaft width as a fraction of the height, adjustment 2 the head
		/// length as 0.5/tan(angle/2). For example, 90° stores 0.5.
		/// </summary>
		private void SetAdjustments(Shape shp)
		{
			Adjustments adjs = shp.Adjustments;
			adjs[1] = (float)ShaftEdit.Value / 100f;
			// AngleEdit is limited to 1 to 179, so half the angle lies strictly between 0 and 90
			// degrees and the tangent is finite and positive. For example, 60 stores 0.5 / tan 30°
			// ≈ 0.866.
			adjs[2] = (float)(0.5 / Math.Tan((double)AngleEdit.Value / 2d * Math.PI / 180d));
			System.Runtime.InteropServices.Marshal.ReleaseComObject(adjs);
		}
	}
}
