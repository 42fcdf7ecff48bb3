/*
 * Builds the Protect PDF options dialog. The constructor replaces each designer caption with a
 * string looked up by key and then widens the buttons to fit the new text. Either button hides the
 * form, and the printing radios, permission checks and password boxes are public so the caller can
 * read the choices afterwards. Two click handlers keep the copying and screen-reader checks in
 * step.
 */
using System;
using System.Windows.Forms;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Modules.ExtractSlides
{
	public partial class ProtectPdfForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Static, so every instance of the form shares one resource manager.
		/// </summary>
		private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.ExtractSlides.ProtectPdfForm));

		public ProtectPdfForm()
		{
			InitializeComponent();

			// Reading base.Handle creates the window handle if it does not exist yet.
			this.Logo.Image = UiHelpers.GetLogo(base.Handle, false);

			this.Text = resources.GetString("Form_Text");

			this.Heading.Text = resources.GetString("Heading_Text");

			this.PrintingLabel.Text = resources.GetString("PrintingLabel_Text");
			this.PrintingNoneRadio.Text = resources.GetString("PrintingNoneRadio_Text");
			this.PrintingLowRadio.Text = resources.GetString("PrintingLowRadio_Text");
			this.PrintingHighRadio.Text = resources.GetString("PrintingHighRadio_Text");

			this.AccessLabel.Text = resources.GetString("AccessLabel_Text");
			this.ExtractContentCheck.Text = resources.GetString("ExtractContentCheck_Text");
			this.AccessibilityExtractContentCheck.Text = resources.GetString("AccessibilityExtractContentCheck_Text");

			this.ModificationsLabel.Text = resources.GetString("ModificationsLabel_Text");
			this.ModifyDocumentCheck.Text = resources.GetString("ModifyDocumentCheck_Text");
			this.AssembleDocumentCheck.Text = resources.GetString("AssembleDocumentCheck_Text");
			this.AnnotationsCheck.Text = resources.GetString("AnnotationsCheck_Text");

			this.PasswordsLabel.Text = resources.GetString("PasswordsLabel_Text");
			this.OwnerPasswordLabel.Text = resources.GetString("OwnerPasswordLabel_Text");
			this.UserPasswordLabel.Text = resources.GetString("UserPasswordLabel_Text");

			this.OkButton.Text = resources.GetString("OkButton_Text");
			this.CloseButton.Text = resources.GetString("CloseButton_Text");

			// If published in multiple languages, the button width may be wrong for some of them.
			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			// The panel flows right to left, so resized buttons stay right-aligned; for example, a
			// best width of 80 gives a button 90 wide.
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
		}

		/// <summary>
		/// The designer gives this button DialogResult.OK, so hiding the form ends a modal
		/// ShowDialog with that result while the controls stay readable.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			this.Hide();
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// If both checks are set when this runs, the broader copying permission is cleared.
		/// </summary>
		private void AccessibilityExtractContentCheck_Click(object sender, EventArgs e)
		{
			if (ExtractContentCheck.Checked && AccessibilityExtractContentCheck.Checked)
			{
				ExtractContentCheck.Checked = false;
			}
		}

		/// <summary>
		/// If both checks are clear when this runs, screen-reader access is turned back on.
		/// </summary>
		private void ExtractContentCheck_Click(object sender, EventArgs e)
		{
			if (!ExtractContentCheck.Checked && !AccessibilityExtractContentCheck.Checked)
			{
				AccessibilityExtractContentCheck.Checked = true;
			}
		}
	}
}
