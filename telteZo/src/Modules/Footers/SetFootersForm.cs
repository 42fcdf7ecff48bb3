using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Modules.Footers
{
	/// <summary>
	/// The 'Set footers' dialog: footer text, date and slide number, shown on every slide of the
	/// active presentation. It starts from the first slide's settings.
	/// </summary>
	public class SetFootersForm : XtraForm
	{
		private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.Footers.SetFootersForm));

		private CheckEdit FooterCheck;
		private TextEdit FooterEdit;
		private CheckEdit DateCheck;
		private CheckEdit SlideNumberCheck;
		private SimpleButton OkButton;
		private SimpleButton CloseButton;

		public SetFootersForm()
		{
			InitializeComponent();
			GetDefault();
		}

		private void InitializeComponent()
		{
			FooterCheck = new CheckEdit { Name = "FooterCheck", Text = resources.GetString("FooterCheck_Text"), AutoSize = true };
			FooterEdit = new TextEdit { Name = "FooterEdit", Width = 280 };
			DateCheck = new CheckEdit { Name = "DateCheck", Text = resources.GetString("DateCheck_Text"), AutoSize = true };
			SlideNumberCheck = new CheckEdit { Name = "SlideNumberCheck", Text = resources.GetString("SlideNumberCheck_Text"), AutoSize = true };
			OkButton = new SimpleButton { Name = "OkButton", Text = resources.GetString("OkButton_Text") };
			OkButton.Click += OkButton_Click;
			CloseButton = new SimpleButton { Name = "CloseButton", Text = resources.GetString("CloseButton_Text"), DialogResult = DialogResult.Cancel };

			var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };
			panel.Controls.AddRange(new Control[] { FooterCheck, FooterEdit, DateCheck, SlideNumberCheck, OkButton, CloseButton });
			Controls.Add(panel);
			AcceptButton = OkButton;
			CancelButton = CloseButton;
			ClientSize = new System.Drawing.Size(310, 230);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = resources.GetString("Form_Text");
		}

		private void GetDefault()
		{
			Slides slides = PowerPointHelpers.PptApp.ActivePresentation.Slides;
			// With no slides, the controls keep their initial state.
			if (slides.Count == 0) return;
			// Slides are 1-based, and only the first slide's settings are read.
			HeadersFooters hf = slides[1].HeadersFooters;
			FooterCheck.Checked = hf.Footer.Visible == MsoTriState.msoTrue;
			FooterEdit.Text = hf.Footer.Text;
			DateCheck.Checked = hf.DateAndTime.Visible == MsoTriState.msoTrue;
			SlideNumberCheck.Checked = hf.SlideNumber.Visible == MsoTriState.msoTrue;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// Every slide gets the same settings, which overwrites any per-slide differences.
			foreach (Slide slide in PowerPointHelpers.PptApp.ActivePresentation.Slides)
			{
				HeadersFooters hf = slide.HeadersFooters;
				hf.Footer.Visible = FooterCheck.Checked ? MsoTriState.msoTrue : MsoTriState.msoFalse;
				// Text is written only when the footer is on, so turning it off keeps each slide's
				// old text.
				if (FooterCheck.Checked)
					hf.Footer.Text = FooterEdit.Text;
				hf.DateAndTime.Visible = DateCheck.Checked ? MsoTriState.msoTrue : MsoTriState.msoFalse;
				hf.SlideNumber.Visible = SlideNumberCheck.Checked ? MsoTriState.msoTrue : MsoTriState.msoFalse;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
