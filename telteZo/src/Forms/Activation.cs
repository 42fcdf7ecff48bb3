/*
 * Collects a license key, name, organization and e-mail, and activates either a full license or a
 * trial through LicenseManager. The constructor loads localized texts, sizes the buttons and edit
 * fields, fills the fields from LicenseManager, locks fields that policy controls, and picks the
 * welcome and info text for the current license status. Both activation buttons lead to Activate.
 * Activate first runs ValidateInputs, which trims the fields, checks them and stores every enabled
 * field. It then calls LicenseManager.Activate and turns the returned status string into a
 * message; on success it may post a newsletter signup and then closes the form.
 */
namespace telteZo.Forms
{
    using System;
    using System.Text;
	using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using telteZo.Controls;
    using telteZo.Core;
    using telteZo.Helpers;
    using telteZo.Resources;

    public partial class Activation : XtraForm
	{
		#region Constants

		/// <summary>
		/// Service name that NewsletterSubscribe passes to WebHelpers.HttpPost.
		/// </summary>
		const string SERVICE_NEWSLETTER = "newsletter";

		/// <summary>
		/// Shared by every instance and looked up by key. Several keys are built at run time by
		/// appending "_Corporate", so each of those base keys needs a corporate variant in the
		/// resources.
		/// </summary>
		static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Forms.Activation));

		#endregion
		#region Constructors

		/// <summary>
		/// InitializeComponent must run first because it creates every control. Localized texts are
		/// set before the buttons are measured, so each button's size fits its translated caption.
		/// </summary>
		public Activation()
		{
			InitializeComponent();
			Text = resources.GetString("Form_Text");
			VersionLabel.Text = String.Concat("v", LicenseManager.ProductVersion);
			LicenseKeyLabel.Text = resources.GetString("LicenseKeyLabel_Text");
			LicenseUserLabel.Text = resources.GetString("LicenseUserLabel_Text");
			LicenseOrgLabel.Text = resources.GetString("LicenseOrgLabel_Text");
			LicenseEmailLabel.Text = resources.GetString("LicenseEmailLabel_Text");
			NewsletterLabel.Text = resources.GetString("NewsletterLabel_Text");
			PrivacyLabel.Text = String.Format(resources.GetString("PrivacyLabel_Text"), "https://www.vendor.example/privacy");
			PrivacyLabel.ToolTip = "https://www.vendor.example/privacy";
			LicenseKeyEdit.Properties.NullValuePrompt = resources.GetString("LicenseKeyEdit_NullValuePrompt");
			LicenseUserEdit.Properties.NullValuePrompt = resources.GetString("LicenseUserEdit_NullValuePrompt");
			LicenseOrgEdit.Properties.NullValuePrompt = resources.GetString("LicenseOrgEdit_NullValuePrompt");
			LicenseEmailEdit.Properties.NullValuePrompt = resources.GetString("LicenseEmailEdit_NullValuePrompt");
			TrialButton.Text = resources.GetString("TrialButton_Text");
			ActivateButton.Text = resources.GetString("ActivateButton_Text");
			CloseButton.Text = resources.GetString("CloseButton_Text");
			// Forcing a layout now makes GetColumnWidths report the label column as sized for the
			// localized labels.
			LicenseInfoTable.PerformLayout();
			// The edit column gets whatever width the labels leave. For example, a table width of
			// 345 minus a label column of 61 gives 284, and subtracting each editor's left margin
			// of 5 makes it 279 wide.
			int fieldWidth = LicenseInfoTable.Width - LicenseInfoTable.GetColumnWidths()[0];
		
			// All controls need to be suspended until buttons have been resized;
			// otherwise, the AutoSize command wouldn't find appropriate field values

			SuspendLayout();
			
		    // CalcBestSize measures each localized caption; the right-to-left flow panel then
		    // reflows the buttons from the right edge.
		    CloseButton.Size = CloseButton.CalcBestSize();
		    ActivateButton.Size = ActivateButton.CalcBestSize();
		    TrialButton.Size = TrialButton.CalcBestSize();

		    LicenseKeyEdit.Width = fieldWidth - LicenseKeyEdit.Margin.Left;
		    LicenseUserEdit.Width = fieldWidth - LicenseUserEdit.Margin.Left;
		    LicenseOrgEdit.Width = fieldWidth - LicenseOrgEdit.Margin.Left;
		    LicenseEmailEdit.Width = fieldWidth - LicenseEmailEdit.Margin.Left;

		    ResumeLayout();
			
            // The trial button is offered only on a new installation with no recorded trial and no
            // corporate license.
            TrialButton.Visible = (LicenseManager.LicenseStatus == LicenseManager.Status.NewInstallation) &&
                                  (!LicenseManager.GetTrialInstallFlag()) &&
                                  (!LicenseManager.CorporateLicense);
            // Any field locked by a policy is disabled. When the key field is disabled, it also
            // shows password characters instead of the key itself.
            LicenseKeyEdit.Enabled = !LicenseManager.CorporateLicense && !LicenseManager.LicenseKeyPolicy;
            LicenseUserEdit.Enabled = !LicenseManager.LicenseUserPolicy;
            LicenseOrgEdit.Enabled = !LicenseManager.LicenseOrgPolicy;
            LicenseEmailEdit.Enabled = !LicenseManager.LicenseEmailPolicy;
			LicenseKeyEdit.Properties.UseSystemPasswordChar = !LicenseKeyEdit.Enabled;
            // Prefilled values go in even when a field is disabled, so the user can see, but not
            // change, values that policy controls.
            LicenseKeyEdit.Text = LicenseManager.LicenseKey;
            LicenseUserEdit.Text = LicenseManager.LicenseUser;
            LicenseOrgEdit.Text = LicenseManager.LicenseOrg;
            LicenseEmailEdit.Text = LicenseManager.LicenseEmail;
            // The suffix picks the corporate text for some statuses; for example, an expired
            // corporate license reads the key "Info_LicenseExpired_Corporate".
            var corporatePostFix = LicenseManager.CorporateLicense ? "_Corporate" : "";
            // A status not listed here leaves the designer's placeholder texts in place. Dates are
            // shown with the short date pattern "d" of the current UI culture.
            switch (LicenseManager.LicenseStatus)
			{
				case LicenseManager.Status.EntryNotValid:
					Welcome.Text = resources.GetString("Welcome_EntryNotValid");
					Info.Text = resources.GetString("Info_EntryNotValid");
					break;
				case LicenseManager.Status.LicenseExpired:
					Welcome.Text = resources.GetString("Welcome_LicenseExpired");
					Info.Text = string.Format(resources.GetString("Info_LicenseExpired" + corporatePostFix), LicenseManager.ExpirationDate.ToString("d", UiHelpers.CurrentCulture));
					break;
				case LicenseManager.Status.LicenseValid:
					Welcome.Text = resources.GetString("Welcome_LicenseValid");
					Info.Text = resources.GetString("Info_LicenseValid" + corporatePostFix);
					break;
				case LicenseManager.Status.NewInstallation:
					Welcome.Text = resources.GetString("Welcome_NewInstallation");
					Info.Text = resources.GetString("Info_NewInstallation");
					break;
				case LicenseManager.Status.IdNotValid:
					Welcome.Text = resources.GetString("Welcome_SIDnotValid");
					Info.Text = resources.GetString("Info_SIDnotValid");
					break;
				case LicenseManager.Status.TrialInstallation:
					Welcome.Text = resources.GetString("Welcome_TrialInstallation");
					Info.Text = string.Format(resources.GetString("Info_TrialInstallation" + corporatePostFix), LicenseManager.ExpirationDate.ToString("d", UiHelpers.CurrentCulture));
					break;
				case LicenseManager.Status.LicenseDisabled:
					Welcome.Text = resources.GetString("Welcome_LicenseDisabled");
					Info.Text = resources.GetString("Info_LicenseDisabled");
					break;
				case LicenseManager.Status.Unauthorized:
					Welcome.Text = resources.GetString("Welcome_Unauthorized");
					Info.Text = resources.GetString("Info_Unauthorized");
					break;
				case LicenseManager.Status.LicensePending:
					Welcome.Text = resources.GetString("Welcome_LicensePending");
					Info.Text = string.Format(resources.GetString("Info_LicensePending"), LicenseManager.StartDate.ToString("d", UiHelpers.CurrentCulture));
					break;
				case LicenseManager.Status.Outdated:
					Welcome.Text = resources.GetString("Welcome_Outdated");
					Info.Text = resources.GetString("Info_Outdated" + corporatePostFix);
					break;
				case LicenseManager.Status.LicenseRestricted:
					Welcome.Text = resources.GetString("Welcome_LicenseRestricted");
					Info.Text = string.Format(resources.GetString("Info_LicenseRestricted"), LicenseManager.RestrictedEdition);
					break;
            }
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Releases the designer's component container, then lets the base form dispose its
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		#endregion
		#region Event Handlers

		/// <summary>
		/// Cancelling keeps focus in the editor until it holds text; the sender must be a TextEdit,
		/// or the cast throws.
		/// </summary>
		void Properties_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// HACK: Since the empty field check doesn't work, let's do it ourselves

			if (((TextEdit)sender).Text.Length == 0) e.Cancel = true;
		}
		/// <summary>
		/// If validation fails, nothing else runs: no activation request and no task pane refresh.
		/// The status is the string returned by LicenseManager.Activate.
		/// </summary>
		void Activate(bool trial)
		{
			if (ValidateInputs(trial))
			{
				var status = LicenseManager.Activate(trial, false);
				var corporatePostFix = LicenseManager.CorporateLicense ? "_Corporate" : "";
				switch (status)
				{
					case "valid":
						// A "valid" reply is accepted only when the resulting LicenseStatus
						// matches the kind of activation requested; otherwise the corrupted
						// message is shown and the form stays open.
						if ((trial) && (LicenseManager.LicenseStatus == LicenseManager.Status.TrialInstallation))
						{
							// The newsletter signup is sent before Close, while the checkbox and
							// e-mail field are still read from the open form.
							NewsletterSubscribe();
							Close();
							UiHelpers.ShowInformation(resources.GetString("Activate_Trial"), FormLocation.NearCursor, false);
						}
						else if ((!trial) && (LicenseManager.LicenseStatus == LicenseManager.Status.LicenseValid))
						{
							NewsletterSubscribe();
							Close();
							UiHelpers.ShowInformation(resources.GetString("Activate_Valid"), FormLocation.NearCursor, false);
						}
						else UiHelpers.ShowInformation(resources.GetString("Activate_Corrupted"), FormLocation.NearCursor, false);
						break;
					// Every failure status shows a message and leaves the form open so the user
					// can correct the input.
					case "invalid":
						UiHelpers.ShowError(resources.GetString("Activate_Invalid" + corporatePostFix), FormLocation.NearCursor);
						break;
					case "expired":
						UiHelpers.ShowInformation(resources.GetString("Activate_Expired" + corporatePostFix), FormLocation.NearCursor, false);
						break;
					case "disabled":
						UiHelpers.ShowInformation(resources.GetString("Activate_Disabled"), FormLocation.NearCursor, false);
						break;
					case "unauthorized":
						UiHelpers.ShowInformation(resources.GetString("Activate_Unauthorized"), FormLocation.NearCursor, false);
						break;
					case "pending":
						UiHelpers.ShowInformation(string.Format(resources.GetString("Activate_Pending"), LicenseManager.StartDate.ToString("d", UiHelpers.CurrentCulture)), FormLocation.NearCursor, false);
						break;
					case "outdated":
						UiHelpers.ShowWarning(string.Format(resources.GetString("Activate_Outdated" + corporatePostFix), LicenseManager.OutdatedLink), FormLocation.NearCursor);
						break;
					case "restricted":
						UiHelpers.ShowWarning(string.Format(resources.GetString("Activate_Restricted"), LicenseManager.RestrictedEdition, LicenseManager.RestrictedLink), FormLocation.NearCursor);
						break;
					case null:	// Interrupted connection (no HTTP response)
						break;
					// An unknown reply is logged raw and shown with its HTML stripped. The form
					// then closes and LicenseManager.ActivateOffline takes over with the same
					// trial flag.
					default:	// Something unexpected
						UiHelpers.LogError("Activation failed:\r\n" + status);
						UiHelpers.ShowError(string.Format(resources.GetString("Activate_Error"), WebHelpers.HtmlToPlainText(status)), FormLocation.NearCursor);
						Close();
						LicenseManager.ActivateOffline(trial);
						break;
				}
				// Runs after every attempt that passed validation, whatever the status, including
				// a null reply.
				TaskPaneManager.Invalidate();
			}
		}

		/// <summary>
		/// Sends a form-encoded body that starts with "&amp;", holding the URL-encoded e-mail and
		/// the current culture name. Nothing is sent when the box is unchecked.
		/// </summary>
		void NewsletterSubscribe()
		{
			// Newsletter signup:

			if (NewsletterCheck.Checked)
			{
				StringBuilder content = new StringBuilder();
				content.Append("&subscribe=");
				content.Append(WebHelpers.UrlEncode(LicenseEmailEdit.Text));
				content.Append("&lang=");
				content.Append(UiHelpers.CurrentCultureName);
				WebHelpers.HttpPost(SERVICE_NEWSLETTER, content.ToString(), true, "application/x-www-form-urlencoded");
			}
		}

		/// <summary>
		/// A trial can start only while the key field is empty, so a prefilled key blocks the
		/// trial.
		/// </summary>
		void TrialButton_Click(object sender, EventArgs e)
        {
            if (LicenseKeyEdit.Text.Length <= 0) Activate(true);
            else UiHelpers.ShowInformation(resources.GetString("TrialButton_LicenseKeyFound"), FormLocation.NearCursor, false);
        }
		void ActivateButton_Click(object sender, EventArgs e)
		{
			Activate(false);
		}
		void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Trimmed values are written back into the editors, so stored values carry no surrounding
		/// spaces. Checks run in order: key (full activation only), name, organization, e-mail,
		/// then privacy consent. The first failure shows one message and returns false before
		/// anything is stored.
		/// </summary>
		bool ValidateInputs(bool trial)
		{
			// Validate:
			
			LicenseUserEdit.Text = LicenseUserEdit.Text.Trim();
			LicenseOrgEdit.Text = LicenseOrgEdit.Text.Trim();
			LicenseEmailEdit.Text = LicenseEmailEdit.Text.Trim();
			if ((!trial) && (!LicenseManager.ValidateLicenseKey(LicenseKeyEdit.Text)))
			{
				UiHelpers.ShowInformation(resources.GetString("ValidateInputs_LicenseKeyInvalid"), FormLocation.NearCursor, false);
				return false;
			}
			if (LicenseUserEdit.Text.Length == 0) // Property Validating Event won't fire unless user changes focus
			{
				UiHelpers.ShowInformation(resources.GetString("ValidateInputs_LicenseUserMissing"), FormLocation.NearCursor, false);
				return false;
			}
			if (LicenseOrgEdit.Text.Length == 0)
			{
				UiHelpers.ShowInformation(resources.GetString("ValidateInputs_LicenseOrgMissing"), FormLocation.NearCursor, false);
				return false;
			}
			if (LicenseEmailEdit.Text.Length == 0)
			{
				UiHelpers.ShowInformation(resources.GetString("ValidateInputs_LicenseEmailMissing"), FormLocation.NearCursor, false);
				return false;
			}
			if (!PrivacyCheck.Checked)
			{
				UiHelpers.ShowInformation(resources.GetString("ValidateInputs_PrivacyPolicyNotAccepted"), FormLocation.NearCursor, false);
				return false;
			}

			// Update settings:

			if (LicenseKeyEdit.Enabled)
			{
				// A trial stores an empty key, which clears any earlier key. Fields disabled by
				// policy are never written, so LicenseManager keeps the values it already holds.
				string licenseKey = (trial) ? "" : LicenseKeyEdit.Text;
				LicenseManager.LicenseKey = licenseKey;
				Settings.Write("licenseKey", licenseKey);
			}
			if (LicenseUserEdit.Enabled)
			{
				string licenseUser = LicenseUserEdit.Text;
				LicenseManager.LicenseUser = licenseUser;
				Settings.Write("licenseUser", licenseUser);
			}
			if (LicenseOrgEdit.Enabled)
			{
				string licenseOrg = LicenseOrgEdit.Text;
				LicenseManager.LicenseOrg = licenseOrg;
				Settings.Write("licenseOrg", licenseOrg);
			}
			if (LicenseEmailEdit.Enabled)
			{
				string licenseEmail = LicenseEmailEdit.Text;
				LicenseManager.LicenseEmail = licenseEmail;
				Settings.Write("licenseEmail", licenseEmail);
			}
			return true;
		}

		/// <summary>
		/// Clears the selection in the key field, so a prefilled key is not shown highlighted when
		/// the form appears.
		/// </summary>
		void Activation_Shown(object sender, EventArgs e)
		{
			LicenseKeyEdit.SelectionLength = 0;
			LicenseKeyEdit.SelectionStart = 0;
		}
		#endregion
	}
}
