/*
 * Activates the license without a network connection. The constructor builds an encrypted request
 * string from the license user data, and the user can save it as an instructions text file or show
 * it as a QR code, then paste the returned activation key into the edit box. Activate rejects
 * empty input, the license key and the request string itself, decrypts the key, and on a valid
 * three-part key stores expiry and trial state and closes with OK.
 */
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Forms;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace telteZo.Forms
{
  public partial class OfflineActivation : XtraForm
  {
    private string licenseInfo;
    private bool trial;
    private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Forms.OfflineActivation));

    public OfflineActivation(bool trial)
    {
      InitializeComponent();
      string data = LicenseManager.UserData + (trial ? "&trial=1" : ""); // Do not localize
      // The request is stored already passed through SpliceText at width 80; line breaks added
      // there are removed again before it is compared in ActivateButton_Click.
      licenseInfo = FileHelpers.SpliceText(EncryptionHelpers.Encrypt(data + "&bs=128&cid=1", null), 80) + "&bs=128"; // Do not localize
      this.trial = trial;
      Text = resources.GetString("Form_Text");
      Heading.Text = resources.GetString("Heading_Text");
      Info.Text = resources.GetString("Info_Text");
      InstructionsLabel.Text = resources.GetString("InstructionsLabel_Text");
      QRLabel.Text = resources.GetString("QRLabel_Text");
      Step2Edit.Properties.NullValuePrompt = resources.GetString("Step2Edit_NullValuePrompt");
      InstructionsButton.Text = resources.GetString("InstructionsButton_Text");
      QRButton.Text = resources.GetString("QRButton_Text");
      ActivateButton.Text = resources.GetString("ActivateButton_Text");
      CloseButton.Text = resources.GetString("CloseButton_Text");
      // Widths are recalculated after the localized captions are set, with 10 pixels of padding,
      // so translated button text fits.
      InstructionsButton.Width = InstructionsButton.CalcBestSize().Width + 10;
      QRButton.Width = QRButton.CalcBestSize().Width + 10;
      CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
      ActivateButton.Width = ActivateButton.CalcBestSize().Width + 10;
    }

    private void ActivateButton_Click(object sender, EventArgs e)
    {
      // All whitespace is removed so a key pasted with line breaks or spaces still matches and
      // decrypts.
      string activationKey = Regex.Replace(Step2Edit.Text, @"\s", "");
      if (activationKey.Length == 0)
      {
        UiHelpers.ShowInformation(resources.GetString("ActivateButton_ActivationKeyMissing"), FormLocation.NearCursor, false);
        return;
      } else if (activationKey.Equals(LicenseManager.LicenseKey))
      {
        UiHelpers.ShowInformation(resources.GetString("ActivateButton_ActivationKeyIsLicenseKey"), FormLocation.NearCursor, false);
        return;
      } else if (activationKey.Equals(Regex.Replace(licenseInfo, @"\s", "")))
      {
        UiHelpers.ShowInformation(resources.GetString("ActivateButton_ActivationKeyIsLicenseInfo"), FormLocation.NearCursor, false);
        return;
      }
      string data = "";
      try
      {
        data = EncryptionHelpers.Decrypt(activationKey, null);
      } catch {}
      string[] newData = data.Split(';');
      if (newData.Length != 3 || !LicenseManager.CheckComputerDomainUser(newData[0]))
      {
        UiHelpers.ShowInformation(resources.GetString("ActivateButton_ActivationFailed"), FormLocation.NearCursor, false);
        return;
      }
      // Expiry is stored before the trial flag, and DialogResult is set before Close so the caller
      // sees OK.
      LicenseManager.SetExpirationDate(activationKey);
      LicenseManager.SetTrialInstallFlag(trial);
      DialogResult = DialogResult.OK;
      Close();
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void InstructionsButton_Click(object sender, EventArgs e)
    {
      string content = string.Format(resources.GetString("Instructions_Content"), licenseInfo);
      using (SaveFileDialog dlg = new SaveFileDialog())
      {
        dlg.FileName = resources.GetString("Instructions_FileName");
        dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        dlg.Filter = "TellaNix (*.txt)|*.txt"; // Do not localize
        dlg.FilterIndex = 1;
        dlg.RestoreDirectory = true;
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          try
          {
            File.WriteAllText(dlg.FileName, content);
            // Opens the saved file with its associated program; any failure in writing or opening
            // is logged and shown instead.
            Process.Start(dlg.FileName);
            return;
          } catch (Exception ex)
          {
            UiHelpers.LogError(ex);
            UiHelpers.ShowError(resources.GetString("Instructions_SaveError"), FormLocation.NearCursor);
          }
        }
      }
    }

    private void QRButton_Click(object sender, EventArgs e)
    {
      // The request string is URL-encoded into the query, and the QR form is disposed after its
      // modal dialog closes.
      using (QR form = new QR("https://www.tellanix.com/activate/?i=" + WebHelpers.UrlEncode(licenseInfo)))
      {
        form.ShowDialog(this);
      }
    }

    /// <summary>
    /// Only InstructionsRadio raises this handler, but both radios share radio group 0, so checking
    /// QRRadio unchecks it and still runs this.
    /// </summary>
    private void Radio_CheckedChanged(object sender, EventArgs e)
    {
      InstructionsButton.Visible = InstructionsRadio.Checked;
      QRButton.Visible = QRRadio.Checked;
    }
  }
}
