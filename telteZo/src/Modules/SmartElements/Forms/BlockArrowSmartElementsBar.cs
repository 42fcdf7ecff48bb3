/*
 * Builds a toolbar for block-arrow smart elements: a preset combo filled from XML, and angle and
 * shaft spin editors. Populate reads presets from Xml and draws a 16x16 icon for each one.
 * UpdateValues copies the last element's angle and shaft into the editors and selects the matching
 * preset. Choosing a preset writes its values into the spin editors, whose change handlers then
 * apply them to every element in SmartElements. The Updating flag stops those handlers from
 * writing back while UpdateValues fills the editors.
 */
using DevExpress.XtraEditors.Controls;
using System;
using System.Linq;
using telteZo.Modules.SmartElements.Elements;
using System.Windows.Forms;
using System.Drawing;
using telteZo.Helpers;

namespace telteZo.Modules.SmartElements.Forms
{
	public class BlockArrowSmartElementsBar : SmartElementsBar
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FlowLayoutPanel Flow;
		private DevExpress.XtraEditors.ImageComboBoxEdit PresetEdit;
		private DevExpress.Utils.ImageCollection PresetImages;
		private DevExpress.XtraEditors.SpinEdit AngleEdit;
		private DevExpress.XtraEditors.SpinEdit ShaftEdit;

		/// <summary>
		/// When true, a "..." item is appended that shows the spin editors for free entry; a
		/// missing attribute counts as true.
		/// </summary>
		bool custom = true;
		public BlockArrowSmartElementsBar()
		{
			InitializeComponent();
		}

		public override void Populate()
		{				
			custom = FileHelpers.ParseBool(Xml.GetAttribute("custom"), true);

			int index = 0;
			foreach (System.Xml.XmlElement node in Xml.SelectNodes("presets/value"))
			{
				int angle = FileHelpers.ParseInt(node.GetAttribute("angle"), -1);
				int shaft = FileHelpers.ParseInt(node.GetAttribute("shaft"), -1);

				// Presets whose angle or shaft is missing or not positive are skipped, and index
				// only advances for kept presets, so ImageIndex stays aligned with PresetImages.
				if (angle > 0 && shaft > 0)
				{
					PresetImages.AddImage(GetBlockArrowImage(angle, shaft));
					var preset = new ImageComboBoxItem(node.GetAttribute("name"));
					preset.Value = new int[]{ angle, shaft };
					preset.ImageIndex = index;
					PresetEdit.Properties.Items.Add(preset);
					index++;
				}

			}

			if (custom)
			{
				var preset = new ImageComboBoxItem("...");
				PresetEdit.Properties.Items.Add(preset);

			}

		}

		public override void UpdateValues()
		{
			Updating = true;
			//prevent update loop in case of changes
			BlockArrowSmartElement element = SmartElements.LastOrDefault() as BlockArrowSmartElement;
			if (element != null && element.Shape != null)
			{
				//if shape was deleted

				try
				{
					AngleEdit.Value = element.Angle;
					ShaftEdit.Value = element.Shaft;

					// Defaults to the last item, which is "..." when custom is on, or else the
					// last preset.
					int index = PresetEdit.Properties.Items.Count - 1;

					for (int i = 0; i < PresetEdit.Properties.Items.Count; i++)
					{
						ImageComboBoxItem preset = PresetEdit.Properties.Items[i];
						if (preset.Value is int[])
						{
							int[] values = (int[])preset.Value;
							if (values[0] != element.Angle || values[1] != element.Shaft)
							{
								continue;
							}
							index = i;
							break;
						}
						else if (PresetEdit.SelectedIndex == -1)
						{
							index = i;
							break;
						}

					}
					if (PresetEdit.SelectedIndex != index)
					{
						PresetEdit.SelectedIndex = index;
					}
				}
				catch
				{
					// Any exception while filling the editors closes the bar.
					Close();
				}
			}
			Updating = false;
		}

		private void PresetEdit_EditValueChanged(object sender, EventArgs e)
		{
			// A preset hides the spin editors; the "..." item shows them.
			if (PresetEdit.EditValue is int[])
			{
				AngleEdit.Visible= false;
				ShaftEdit.Visible = false;
			}
			else
			{
				AngleEdit.Visible = true;
				ShaftEdit.Visible = true;
			}

			UpdateSize();
			UpdatePosition();

			// Visibility and size still follow the selection during UpdateValues, but preset
			// values are not copied then.
			if(Updating)
			{
				return;
			}

			if (PresetEdit.EditValue is int[])
			{
				int[] values = (int[])PresetEdit.EditValue;
				// Setting these raises the angle and shaft handlers, which push the values to all
				// elements.
				AngleEdit.EditValue = (decimal)values[0];
				ShaftEdit.EditValue = (decimal)values[1];
			}
		}

		private void ShaftEdit_EditValueChanged(object sender, EventArgs e)
		{
			if (Updating)
			{
				return;
			}

			int shaft = (int) ShaftEdit.Value;

			// The foreach casts every item to BlockArrowSmartElement.
			foreach (BlockArrowSmartElement element in SmartElements)
			{
				element.Shaft = shaft;
			}
		}

		private void AngleEdit_EditValueChanged(object sender, EventArgs e)
		{
			if (Updating)
			{
				return;
			}

			int angle = (int)AngleEdit.Value;
			foreach (BlockArrowSmartElement element in SmartElements)
			{
				element.Angle = angle;
			}
		}

		/// <summary>
		/// Example: angle 90 gives tan(45°)=1, so headLength=8 and shaftLength=8, and shaft 50
		/// gives shaftWidth 8. Angle 30 gives headLength≈29.9, which is clamped to 13, shrinking
		/// maxHeadWidth to about 3.5.
		/// </summary>
		private Image GetBlockArrowImage(float angle, float shaft)
		{
			double radians = Math.PI / 180 * angle;

			Bitmap image = new Bitmap(16, 16);
			using (Graphics graphics = Graphics.FromImage(image))
			{
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

				float maxHeadWidth = 16;
				float headLength = (maxHeadWidth/2) / (float) Math.Tan(radians/2);

				if (headLength > 13)
				{
					headLength = 13;
					maxHeadWidth = ((float)Math.Tan(radians / 2)) * headLength;
				}

				float shaftLength = 16 - headLength;

				float shaftWidth = maxHeadWidth * shaft / 100;

				using (Brush brush = new SolidBrush(Core.Constants.CORPORATE_RED))
				{
					// The shaft extends one pixel into the head base.
					graphics.FillRectangle(brush, 0, 8 - shaftWidth/2, shaftLength+1, shaftWidth);

					// The tip sits at (15,7), and the repeated first point closes the triangle.
					PointF[] points = new PointF[]
					{
						new PointF(15, 7),
						new PointF(shaftLength, (16-maxHeadWidth)/2),
						new PointF(shaftLength, 16-(16-maxHeadWidth)/2),
						new PointF(15, 7),
					};
					graphics.FillPolygon(brush, points);
				}
			}

			return image;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// components owns PresetImages, so disposing it frees the preset icons.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockArrowSmartElementsBar));
			this.PresetImages = new DevExpress.Utils.ImageCollection(this.components);
			this.Flow = new System.Windows.Forms.FlowLayoutPanel();
			this.PresetEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.AngleEdit = new DevExpress.XtraEditors.SpinEdit();
			this.ShaftEdit = new DevExpress.XtraEditors.SpinEdit();
			((System.ComponentModel.ISupportInitialize)(this.PresetImages)).BeginInit();
			this.Flow.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PresetEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AngleEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ShaftEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// PresetImages
			// 
			this.PresetImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("PresetImages.ImageStream")));
			// 
			// Flow
			// 
			this.Flow.BackColor = System.Drawing.Color.Transparent;
			this.Flow.Controls.Add(this.PresetEdit);
			this.Flow.Controls.Add(this.AngleEdit);
			this.Flow.Controls.Add(this.ShaftEdit);
			this.Flow.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Flow.Location = new System.Drawing.Point(0, 0);
			this.Flow.Name = "Flow";
			this.Flow.Padding = new System.Windows.Forms.Padding(4);
			this.Flow.Size = new System.Drawing.Size(459, 30);
			this.Flow.TabIndex = 1;
			this.Flow.WrapContents = false;
			// 
			// PresetEdit
			// 
			this.PresetEdit.Location = new System.Drawing.Point(5, 5);
			this.PresetEdit.Margin = new System.Windows.Forms.Padding(1);
			this.PresetEdit.Name = "PresetEdit";
			this.PresetEdit.Properties.AllowFocused = false;
			this.PresetEdit.Properties.AutoComplete = false;
			this.PresetEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.PresetEdit.Properties.SmallImages = this.PresetImages;
			this.PresetEdit.Size = new System.Drawing.Size(123, 20);
			this.PresetEdit.TabIndex = 1;
			this.PresetEdit.EditValueChanged += new System.EventHandler(this.PresetEdit_EditValueChanged);
			// 
			// AngleEdit
			// 
			this.AngleEdit.EditValue = new decimal(new int[] {
            90,
            0,
            0,
            0});
			this.AngleEdit.Location = new System.Drawing.Point(130, 5);
			this.AngleEdit.Margin = new System.Windows.Forms.Padding(1);
			this.AngleEdit.Name = "AngleEdit";
			this.AngleEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.AngleEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.AngleEdit.Properties.EditValueChangedDelay = 1;
			this.AngleEdit.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.AngleEdit.Properties.IsFloatValue = false;
			this.AngleEdit.Properties.Mask.EditMask = "n0";
			this.AngleEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.AngleEdit.Properties.MaxValue = new decimal(new int[] {
            165,
            0,
            0,
            0});
			this.AngleEdit.Properties.MinValue = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.AngleEdit.Size = new System.Drawing.Size(60, 20);
			this.AngleEdit.TabIndex = 7;
			this.AngleEdit.Visible = false;
			this.AngleEdit.EditValueChanged += new System.EventHandler(this.AngleEdit_EditValueChanged);
			// 
			// ShaftEdit
			// 
			this.ShaftEdit.EditValue = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.ShaftEdit.Location = new System.Drawing.Point(192, 5);
			this.ShaftEdit.Margin = new System.Windows.Forms.Padding(1);
			this.ShaftEdit.Name = "ShaftEdit";
			this.ShaftEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.ShaftEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.ShaftEdit.Properties.EditValueChangedDelay = 1;
			this.ShaftEdit.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.ShaftEdit.Properties.IsFloatValue = false;
			this.ShaftEdit.Properties.Mask.EditMask = "P0";
			this.ShaftEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.ShaftEdit.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.ShaftEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.ShaftEdit.Size = new System.Drawing.Size(60, 20);
			this.ShaftEdit.TabIndex = 7;
			this.ShaftEdit.Visible = false;
			this.ShaftEdit.EditValueChanged += new System.EventHandler(this.ShaftEdit_EditValueChanged);
			// 
			// BlockArrowSmartElementsBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(459, 30);
			this.Controls.Add(this.Flow);
			this.Name = "BlockArrowSmartElementsBar";
			this.Controls.SetChildIndex(this.Flow, 0);
			((System.ComponentModel.ISupportInitialize)(this.PresetImages)).EndInit();
			this.Flow.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PresetEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AngleEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ShaftEdit.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
