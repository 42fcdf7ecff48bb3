/*
 * Shows a borderless dialog with an error text taken from a message or an exception, and lets the
 * user add a description and, unless a setting turns it off, a name and e-mail address. The
 * constructors store the source, then Initialize fills the localized labels, sizes the controls
 * and either prefills or hides the contact section. Sending builds one URL-encoded form body from
 * license data, the report text, process counters, the current style, a clipboard setting and
 * PowerPoint's active add-ins, posts it, shows a message chosen by the server's reply and closes
 * the form.
 */
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Forms;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace telteZo.Forms
{
    /// <summary>
    /// Dialog for capturing error message/description and transmitting it to the server.
    /// </summary>
    public partial class ErrorReport : XtraForm
    {
        /// <summary>
        /// Each constructor sets only one of exception and message, so at most one is non-null; the
        /// display and the send path both read whichever is set.
        /// </summary>
        private Exception exception;
        private string message;
        /// <summary>
        /// Read once in Initialize and reused by SendButton_Click, so the contact fields are shown
        /// and sent under the same rule.
        /// </summary>
        private bool noContact;

        /// <summary>
        /// Creates a new ErrorReport form to alert user of error message.
        /// </summary>
        public ErrorReport(string message)
        {
            // InitializeComponent must run before the source is stored and Initialize is called,
            // because Initialize writes into the designer-created controls.
            InitializeComponent();

            this.message = message;

            // The message has to be assigned before this call, since Initialize copies it into the
            // ErrorMessage box.
            Initialize();
        }

        /// <summary>
        /// Creates a new ErrorReport form to alert user of exception.
        /// </summary>
        public ErrorReport(Exception exception)
        {
            InitializeComponent();

            this.exception = exception;

            Initialize();
        }

        /// <summary>
        /// Sets display properties and context data.
        /// </summary>
        private void Initialize()
        {
            UiHelpers.SetLookAndFeel();
            noContact = Settings.Read("noErrorReportContact", false);
            // Hooked here rather than in the designer; the handler runs once the window handle
            // exists.
            this.HandleCreated += ErrorReport_HandleCreated;

            /* Text */
            Text = resources.GetString("Form_Text");
            Apologies.Text = resources.GetString("ErrorReport_Apologies");
            ErrorMessageHeading.Text = resources.GetString("ErrorReport_ErrorMessageHeading");
            ErrorDescriptionHeading.Text = resources.GetString("ErrorReport_ErrorDescriptionHeading");
            ErrorDescription.Properties.NullValuePrompt = resources.GetString("ErrorReport_ErrorDescriptionPrompt");
            PrivacyPolicyLink.Text = "<link=https://www.vendor.example/privacy>" + resources.GetString("ErrorReport_PrivacyPolicyLink") + "</link>";
            PrivacyPolicyLink.ToolTip = "https://www.vendor.example/privacy";
            CloseButton.Text = resources.GetString("ErrorReport_CloseButton");
            SendButton.Text = resources.GetString("ErrorReport_SendButton");

            // The texts were just replaced with localized strings, so widths are recomputed from
            // the new text; the buttons get 10 extra pixels so the caption does not touch the
            // edges.
            PrivacyPolicyLink.Width = PrivacyPolicyLink.CalcBestSize().Width;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
            SendButton.Width = SendButton.CalcBestSize().Width + 10;

            if (message != null)
            {
                ErrorMessage.Text = message;
            }
            else if (exception != null)
            {
                ErrorMessage.Text = exception.ToString();
            }

            // The name and e-mail fields are prefilled from the values SendButton_Click saved on
            // an earlier report.
            if (!noContact)
            {
                ContactHeading.Text = resources.GetString("ErrorReport_ContactHeading");
                NameLabel.Text = resources.GetString("ErrorReport_NameLabel");
                ContactLabel.Text = resources.GetString("ErrorReport_ContactLabel");
                ContactEdit.Text = Settings.Read("errorReportContact", "", false);
                NameEdit.Text = Settings.Read("errorReportName", "", false);
                // Forces the table to lay out now so GetColumnWidths reflects the label column
                // sized by the localized label text.
                ContactTable.PerformLayout();
                // The text boxes take what the label column leaves; with the designer's 345-pixel
                // table and a 28-pixel label column this is 317, and subtracting the 5-pixel left
                // margin gives 312, the designer width.
                int textboxWidth = ContactTable.Width - ContactTable.GetColumnWidths()[0];
                SuspendLayout();
                NameEdit.Width = textboxWidth - NameEdit.Margin.Left;
                ContactEdit.Width = textboxWidth - ContactEdit.Margin.Left;
                ResumeLayout();
            }
            else
            {
                ContactHeading.Visible = false;
                ContactTable.Visible = false;
                // Enlarges both memo boxes into the space freed by the hidden contact section;
                // with integer arithmetic a 32-pixel box becomes 32 * 9 / 5 = 57 pixels.
                ErrorMessage.Height = ErrorMessage.Height * 9 / 5;
                ErrorDescription.Height = ErrorDescription.Height * 9 / 5;
            }
        }

        private void ErrorReport_HandleCreated(object sender, EventArgs e)
        {
            // If another window is in the foreground when this form gets its handle, the form is
            // made topmost so the report is not left hidden behind it.
            if (WindowHelpers.GetForegroundWindow() != Handle)
            {
                TopMost = true;
            }
        }

        /// <summary>
        /// Closes the form (without reporting the error).
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Collects data to accompany error report and sends to server.
        /// </summary>
        private void SendButton_Click(object sender, EventArgs e)
        {
            StringBuilder data = new StringBuilder();
            // The body starts with the license user data, and every field after it is appended as
            // an ampersand-prefixed, URL-encoded pair.
            data.Append(LicenseManager.UserData);

            data.Append("&report=");
            data.Append(WebHelpers.UrlEncode(ErrorDescription.Text.Trim()));
            // This key is sent even when neither source is set, in which case its value is empty.
            data.Append("&exception=");

            if (exception != null)
            {
                data.Append(WebHelpers.UrlEncode(exception.ToString()));
            }
            else if (message != null)
            {
                data.Append(WebHelpers.UrlEncode(message));
            }

            // Collect data about memory footprint of PowerPoint
            data.Append("&gdiCount=");
            data.Append(DebugHelpers.GdiCount);
            data.Append("&userCount=");
            data.Append(DebugHelpers.UserCount);
            data.Append("&privateMemorySize=");
            data.Append(DebugHelpers.PrivateMemorySize);

            // Failures reading the style are swallowed so a broken style cannot stop the report
            // from being sent.
            try
            {
                Style style = StyleManager.GetStyle(false);
                if (style != null)
                {
                    data.Append("&styleId=");
                    data.Append(WebHelpers.UrlEncode(style.Id));
                    data.Append("&styleName=");
                    data.Append(WebHelpers.UrlEncode(style.Name));
                }
            }
            catch
            {
                // Style might be invalid - ignore
            }

            try
            {
                data.Append("&restoreClipboard=");
                // "2" is the value sent when the setting has not been stored.
                data.Append(WebHelpers.UrlEncode(Settings.Read("restoreClipboard", "2", false)));
            }
            catch
            {
                // Who knows what's in the registry - ignore
            }

            StringBuilder builder = new StringBuilder();
            COMAddIns comAddins = null;
            AddIns addins = null;
            try
            {
                // Only connected COM add-ins are listed, by ProgId, one per line.
                comAddins = PowerPointHelpers.PptApp.COMAddIns;
                foreach (COMAddIn comAddin in comAddins)
                {
                    try
                    {
                        if (comAddin.Connect)
                        {
                            builder.AppendLine(comAddin.ProgId);
                        }
                    }
                    catch
                    {
                        // Who knows what's wrapped around an COMAddin? Just ignore it.
                    }
                    // Each enumerated COM object is released right after use so the report does
                    // not keep references into PowerPoint alive.
                    Marshal.ReleaseComObject(comAddin);
                }

                addins = PowerPointHelpers.PptApp.AddIns;
                foreach (Microsoft.Office.Interop.PowerPoint.AddIn addin in addins)
                {
                    try
                    {
                        // Regular add-ins count only when Loaded is msoTrue and are listed by name
                        // with a ".ppam" suffix.
                        if (addin.Loaded == MsoTriState.msoTrue)
                        {
                            builder.AppendLine(addin.Name + ".ppam");
                        }
                    }
                    catch
                    {
                        // Who knows what's wrapped around an AddIn? Just ignore it.
                    }
                    Marshal.ReleaseComObject(addin);
                }
            }
            catch
            {
                // I guess we can't get addins. Just ignore, go with what we have.
            }
            finally
            {
                // The collections are released in finally so they are freed even if enumeration
                // fails partway.
                if (comAddins != null)
                {
                    Marshal.ReleaseComObject(comAddins);
                }
                if (addins != null)
                {
                    Marshal.ReleaseComObject(addins);
                }
            }
            data.Append("&addins=");
            // Trim removes the line break left after the last add-in name.
            data.Append(WebHelpers.UrlEncode(builder.ToString().Trim()));

            // Collect contact data (only if contact info is requested)
            if (!noContact)
            {
                string email = ContactEdit.Text.Trim();
                string name = NameEdit.Text.Trim();
                try
                {
                    // Saving the contact details lets the next report prefill them; a failure here
                    // is only logged and the report is still sent.
                    Settings.Write("errorReportContact", email);
                    Settings.Write("errorReportName", name);
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }

                data.Append("&contact=");
                data.Append(WebHelpers.UrlEncode(email));
                data.Append("&name=");
                data.Append(WebHelpers.UrlEncode(name));
            }

            // Send data to web server for insertion into the database
            string response = WebHelpers.HttpPost("reporterror", data.ToString(), false, "application/x-www-form-urlencoded");
            // "0" means the report was stored, "1" and "2" get their own error texts, any other
            // reply gets a generic error, and null shows nothing.
            switch (response)
            {
                case "0":
                    UiHelpers.ShowInformation(resources.GetString("ErrorReport_ThankYou"), FormLocation.NearCursor, false);
                    break;
                case "1":
                    UiHelpers.ShowError(resources.GetString("ErrorReport_DatabaseConnectError"), FormLocation.NearCursor);
                    break;
                case "2":
                    UiHelpers.ShowError(resources.GetString("ErrorReport_DatabaseInsertError"), FormLocation.NearCursor);
                    break;
                case null:
                    break;
                default:
                    UiHelpers.ShowError(resources.GetString("ErrorReport_UnknownError"), FormLocation.NearCursor);
                    break;
            }

            // The form closes whatever the server replied.
            Close();
        }

        /// <summary>
        /// Runs on each activation, so focus always returns to the send button rather than a text
        /// box.
        /// </summary>
        private void ErrorReport_Activated(object sender, EventArgs e)
        {
            // Set focus to a button to prevent text from being accidentally overwritten.
            SendButton.Focus();
        }
    }
}
