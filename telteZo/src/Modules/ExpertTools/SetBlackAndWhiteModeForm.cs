/*
 * Lets the user choose a black-and-white display mode for slide backgrounds and one for shapes,
 * then applies them to whatever is selected in PowerPoint's active window. The constructor reads
 * the selection type once, only to pick the heading text and to decide whether the background
 * combo is enabled. It then fills both combos with the same ten localized mode names. When OK is
 * clicked, SetBlackAndWhiteMode reads the window, selection and presentation again. Depending on
 * the selection, it sets the modes on every slide, on the selected slides or on the selected
 * shapes, and reports the result in a message before the dialog closes. Every interop object that
 * either method fetches is released explicitly with Marshal.ReleaseComObject.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Modules.ExpertTools
{
	public class SetBlackAndWhiteModeForm : XtraForm
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
		private DevExpress.XtraEditors.SimpleButton CloseButton;
		private DevExpress.XtraEditors.SimpleButton OkButton;
		private System.Windows.Forms.PictureBox Logo;
		private DevExpress.XtraEditors.LabelControl Heading;
		private System.Windows.Forms.TableLayoutPanel OptionsPanel;
		private DevExpress.XtraEditors.LabelControl SlideBackgroundLabel;
		private telteZo.Controls.ComboBoxAutoWidth ShapesEdit;
		private DevExpress.XtraEditors.LabelControl ShapesLabel;
		private telteZo.Controls.ComboBoxAutoWidth SlideBackgroundEdit;

		/// <summary>
		/// Shared by all instances; its keys supply the window title, labels, button captions, the
		/// combo item names and the confirmation message templates.
		/// </summary>
		private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.ExpertTools.SetBlackAndWhiteModeForm));

		public SetBlackAndWhiteModeForm()
		{
			InitializeComponent();
			// Reading Handle here makes sure the window handle exists; the returned image replaces
			// the one set in the designer.
			Logo.Image = UiHelpers.GetLogo(this.Handle, false);

			// This read of the selection only shapes the dialog's appearance; the modes are
			// applied from a second read made when OK is clicked.
			var Window = PowerPointHelpers.PptApp.ActiveWindow;
			var Selection = Window.Selection;
			// No selection or a text cursor counts as the whole presentation, matching the
			// branches in SetBlackAndWhiteMode that treat these two types alike.
			var PresentationSelected = Selection.Type == PpSelectionType.ppSelectionNone || Selection.Type == PpSelectionType.ppSelectionText;
			// With shapes selected only the shape mode is applied, so the background combo is
			// disabled to show it has no effect.
			SlideBackgroundEdit.Enabled = Selection.Type != PpSelectionType.ppSelectionShapes;

			// Each interop object taken here is released at once so PowerPoint holds no extra
			// references while the dialog stays open.
			System.Runtime.InteropServices.Marshal.ReleaseComObject(Selection);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(Window);

			// These localized captions overwrite the designer's Text values, so the designer
			// strings are never shown at run time.
			Text = resources.GetString("Form_Text");
			Heading.Text = PresentationSelected ? resources.GetString("Heading_Text_Presentation") : resources.GetString("Heading_Text_Selection");
			SlideBackgroundLabel.Text = resources.GetString("SlideBackgroundLabel_Text");
			ShapesLabel.Text = resources.GetString("ShapesLabel_Text");
			OkButton.Text = resources.GetString("OkButton_Text");
			CloseButton.Text = resources.GetString("CloseButton_Text");

			// Items must stay in MsoBlackWhiteMode order starting at the enum's value 1, because
			// the selected index plus one is cast straight to that enum when applying.
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteAutomatic"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteGrayScale"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteLightGrayScale"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteInverseGrayScale"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteGrayOutline"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteBlackTextAndLine"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteHighContrast"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteBlack"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteWhite"));
			SlideBackgroundEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteDontShow"));
			// Preselects the item from the msoBlackWhiteGrayScale key as the starting choice for
			// backgrounds.
			SlideBackgroundEdit.SelectedIndex = 1;

			// The shapes combo gets the identical list in the identical order, so both combos
			// share one index-to-enum mapping.
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteAutomatic"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteGrayScale"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteLightGrayScale"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteInverseGrayScale"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteGrayOutline"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteBlackTextAndLine"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteHighContrast"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteBlack"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteWhite"));
			ShapesEdit.Properties.Items.Add(resources.GetString("msoBlackWhiteDontShow"));
			// Same starting choice as the background combo, so an untouched dialog applies one
			// mode to both backgrounds and shapes.
			ShapesEdit.SelectedIndex = 1;

			// Widths are recalculated after the localized captions are set so longer translations
			// are not clipped; 10 adds padding.
			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
		}

		/// <summary>
		/// The modes are applied before Close, so the confirmation message is shown while the
		/// dialog is still open.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			SetBlackAndWhiteMode();
			this.Close();
		}

		/// <summary>
		/// Leaves the presentation untouched; Escape reaches the same button through CancelButton.
		/// </summary>
		private void CloseButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Fetches the window, its selection and its presentation, then switches on the selection
		/// type. For every object it touches, the mode is the combo index plus one. For example,
		/// picking the msoBlackWhiteGrayOutline item (index 4) in the background combo writes value
		/// 5 to each affected background. Each branch ends by showing a localized message built
		/// from the chosen item captions.
		/// </summary>
		private void SetBlackAndWhiteMode()
		{
			var Window = PowerPointHelpers.PptApp.ActiveWindow;
			var Selection = Window.Selection;
			var Presentation = Window.Presentation;

			// Selection types other than none, text, shapes and slides fall through with no change
			// and no message.
			switch (Selection.Type)
			{
				case PpSelectionType.ppSelectionNone:
				case PpSelectionType.ppSelectionText:
					// In the whole-presentation case every slide is visited. For example, three
					// slides holding four shapes each give three background assignments and twelve
					// shape assignments.
					var Slides = Presentation.Slides;
					foreach (Slide Slide in Slides)
					{
						var Background = Slide.Background;
						// Combo index plus one gives the MsoBlackWhiteMode value, so the item
						// order added in the constructor must match the enum order. Index 1 maps
						// to value 2, the default.
						Background.BlackWhiteMode = (Microsoft.Office.Core.MsoBlackWhiteMode)(SlideBackgroundEdit.SelectedIndex + 1);

						var Shapes = Slide.Shapes;
						// Shapes are set one at a time because this path walks the slide's full
						// Shapes collection rather than a shape range.
						foreach (Shape Shape in Shapes)
						{
							Shape.BlackWhiteMode = (Microsoft.Office.Core.MsoBlackWhiteMode)(ShapesEdit.SelectedIndex + 1);
							// Every slide, background, shape and collection fetched in the loop is
							// released in turn, inner objects before the ones they came from.
							System.Runtime.InteropServices.Marshal.ReleaseComObject(Shape);
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(Shapes);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(Background);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(Slide);
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(Slides);

					// The background caption is passed first and the shapes caption second as
					// format arguments, so the resource template must expect them in that order.
					UiHelpers.ShowInformation(string.Format(resources.GetString("SetBlackAndWhiteMode_Presentation"), ((string)SlideBackgroundEdit.SelectedItem), ((string)ShapesEdit.SelectedItem)), FormLocation.NearCursor, false);
					break;

				case PpSelectionType.ppSelectionShapes:
					// A text cursor inside a shape does not reach this branch; it counts as
					// ppSelectionText and changes the whole presentation.
					var ShapeRange = Selection.ShapeRange;
					// Setting the mode on the range applies it to all selected shapes in one call;
					// the slide background is not touched here.
					ShapeRange.BlackWhiteMode = (Microsoft.Office.Core.MsoBlackWhiteMode)(ShapesEdit.SelectedIndex + 1);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(ShapeRange);

					// Only the shapes caption is passed, because this branch leaves backgrounds
					// unchanged.
					UiHelpers.ShowInformation(string.Format(resources.GetString("SetBlackAndWhiteMode_Shapes"), ((string)ShapesEdit.SelectedItem)), FormLocation.NearCursor, false);
					break;

				case PpSelectionType.ppSelectionSlides:
					// Runs the same per-slide steps as the presentation branch, limited to the
					// slides in the selected range.
					var SlideRange = Selection.SlideRange;
					foreach (Slide Slide in SlideRange)
					{
						var Background = Slide.Background;
						Background.BlackWhiteMode = (Microsoft.Office.Core.MsoBlackWhiteMode)(SlideBackgroundEdit.SelectedIndex + 1);

						var Shapes = Slide.Shapes;
						foreach (Shape Shape in Shapes)
						{
							Shape.BlackWhiteMode = (Microsoft.Office.Core.MsoBlackWhiteMode)(ShapesEdit.SelectedIndex + 1);
							System.Runtime.InteropServices.Marshal.ReleaseComObject(Shape);
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(Shapes);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(Background);
						System.Runtime.InteropServices.Marshal.ReleaseComObject(Slide);
					}
					// The range is released after every slide taken from it has been released.
					System.Runtime.InteropServices.Marshal.ReleaseComObject(SlideRange);

					// Uses the same caption order as the presentation message but a separate
					// resource key, so the wording can mention slides.
					UiHelpers.ShowInformation(string.Format(resources.GetString("SetBlackAndWhiteMode_Slides"), ((string)SlideBackgroundEdit.SelectedItem), ((string)ShapesEdit.SelectedItem)), FormLocation.NearCursor, false);
					break;
			}

			// Released last, after the branch has finished using the selection and presentation.
			System.Runtime.InteropServices.Marshal.ReleaseComObject(Presentation);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(Selection);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(Window);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only designer-owned components are disposed here; the interop objects were already
			// released where they were used.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
			this.OkButton = new DevExpress.XtraEditors.SimpleButton();
			this.Logo = new System.Windows.Forms.PictureBox();
			this.Heading = new DevExpress.XtraEditors.LabelControl();
			this.OptionsPanel = new System.Windows.Forms.TableLayoutPanel();
			this.ShapesEdit = new telteZo.Controls.ComboBoxAutoWidth();
			this.ShapesLabel = new DevExpress.XtraEditors.LabelControl();
			this.SlideBackgroundLabel = new DevExpress.XtraEditors.LabelControl();
			this.SlideBackgroundEdit = new telteZo.Controls.ComboBoxAutoWidth();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			this.OptionsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ShapesEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SlideBackgroundEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Controls.Add(this.OkButton);
			this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.ButtonPanel.Location = new System.Drawing.Point(10, 122);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(352, 23);
			this.ButtonPanel.TabIndex = 10;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(290, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 8;
			this.CloseButton.Text = "&Cancel";
			this.CloseButton.Click += new EventHandler(CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(180, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 7;
			this.OkButton.Text = "&OK";
			this.OkButton.Click += new EventHandler(OkButton_Click);
			// 
			// Logo
			// 
			this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
			this.Logo.Location = new System.Drawing.Point(10, 10);
			this.Logo.Margin = new System.Windows.Forms.Padding(0);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(32, 32);
			this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Logo.TabIndex = 11;
			this.Logo.TabStop = false;
			// 
			// Heading
			// 
			this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
			this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.Heading.Location = new System.Drawing.Point(52, 10);
			this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(310, 32);
			this.Heading.TabIndex = 12;
			this.Heading.Text = "Please select the black and white mode for the current selection:";
			// 
			// OptionsPanel
			// 
			this.OptionsPanel.BackColor = System.Drawing.Color.Transparent;
			this.OptionsPanel.ColumnCount = 2;
			this.OptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.OptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.OptionsPanel.Controls.Add(this.ShapesEdit, 1, 0);
			this.OptionsPanel.Controls.Add(this.ShapesLabel, 0, 0);
			this.OptionsPanel.Controls.Add(this.SlideBackgroundLabel, 0, 1);
			this.OptionsPanel.Controls.Add(this.SlideBackgroundEdit, 1, 1);
			this.OptionsPanel.Location = new System.Drawing.Point(52, 52);
			this.OptionsPanel.Margin = new System.Windows.Forms.Padding(10);
			this.OptionsPanel.Name = "OptionsPanel";
			this.OptionsPanel.RowCount = 2;
			this.OptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.OptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.OptionsPanel.Size = new System.Drawing.Size(310, 60);
			this.OptionsPanel.TabIndex = 15;
			// 
			// ShapesEdit
			// 
			this.ShapesEdit.Location = new System.Drawing.Point(91, 0);
			this.ShapesEdit.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
			this.ShapesEdit.Name = "ShapesEdit";
			this.ShapesEdit.Properties.AllowFocused = false;
			this.ShapesEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ShapesEdit.Properties.DropDownRows = 10;
			this.ShapesEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ShapesEdit.Size = new System.Drawing.Size(118, 20);
			this.ShapesEdit.TabIndex = 76;
			// 
			// ShapesLabel
			// 
			this.ShapesLabel.Appearance.BackColor = System.Drawing.Color.White;
			this.ShapesLabel.Location = new System.Drawing.Point(0, 3);
			this.ShapesLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.ShapesLabel.Name = "ShapesLabel";
			this.ShapesLabel.Size = new System.Drawing.Size(35, 13);
			this.ShapesLabel.TabIndex = 75;
			this.ShapesLabel.Text = "Shapes";
			// 
			// SlideBackgroundLabel
			// 
			this.SlideBackgroundLabel.Appearance.BackColor = System.Drawing.Color.White;
			this.SlideBackgroundLabel.Location = new System.Drawing.Point(0, 33);
			this.SlideBackgroundLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.SlideBackgroundLabel.Name = "SlideBackgroundLabel";
			this.SlideBackgroundLabel.Size = new System.Drawing.Size(81, 13);
			this.SlideBackgroundLabel.TabIndex = 71;
			this.SlideBackgroundLabel.Text = "Slide Background";
			// 
			// SlideBackgroundEdit
			// 
			this.SlideBackgroundEdit.Location = new System.Drawing.Point(91, 30);
			this.SlideBackgroundEdit.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
			this.SlideBackgroundEdit.Name = "SlideBackgroundEdit";
			this.SlideBackgroundEdit.Properties.AllowFocused = false;
			this.SlideBackgroundEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.SlideBackgroundEdit.Properties.DropDownRows = 10;
			this.SlideBackgroundEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.SlideBackgroundEdit.Size = new System.Drawing.Size(118, 20);
			this.SlideBackgroundEdit.TabIndex = 74;
			// 
			// SetBlackAndWhiteModeForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(374, 157);
			this.Controls.Add(this.OptionsPanel);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.Logo);
			this.Controls.Add(this.ButtonPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::telteZo.Properties.Resources.Logo;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetBlackAndWhiteModeForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowIcon = true;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Set Black and White Mode";
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			this.OptionsPanel.ResumeLayout(false);
			this.OptionsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ShapesEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SlideBackgroundEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
