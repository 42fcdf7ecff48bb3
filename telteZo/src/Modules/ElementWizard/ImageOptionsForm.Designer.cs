using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using telteZo.Helpers;
using dx = telteZo.Resources.Modules.ElementWizard.ImageOptionsForm;
using telteZo.Resources;

namespace telteZo.Modules.ElementWizard
{
  public partial class ImageOptionsForm : XtraForm
  {
    private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(dx));

    public ImageMode ImageMode { get; private set; }
    public ImageOptionsForm(ImageMode mode)
    {
      InitializeComponent();

      Logo.Image = UiHelpers.GetLogo(Handle, false);

      Text = resources.GetString("Form_Text");
      Heading.Text = resources.GetString("Heading_Text");
      SelectedImageRadio.Text = resources.GetString("SelectedImageRadio_Text");
      SelectedPlaceholderRadio.Text = resources.GetString("SelectedPlaceholderRadio_Text");
      EmptyPlaceholderRadio.Text = resources.GetString("EmptyPlaceholderRadio_Text");
      NewObjectRadio.Text = resources.GetString("NewObjectRadio_Text");
      OkButton.Text = resources.GetString("OkButton_Text");
      CloseButton.Text = resources.GetString("CloseButton_Text");

      SelectedImageRadio.Visible = mode.HasFlag(ImageMode.SelectedImage);
      SelectedPlaceholderRadio.Visible = mode.HasFlag(ImageMode.SelectedPlaceholder);
      EmptyPlaceholderRadio.Visible = mode.HasFlag(ImageMode.EmptyPlaceholder);
      NewObjectRadio.Visible = mode.HasFlag(ImageMode.NewObject);

      // resize buttons
      // https://docs.devexpress.com/WindowsForms/14109/common-features/resizing-and-anchoring
      OkButton.Width = OkButton.CalcBestSize().Width + 10;
      CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
    }
    private void ImageOptionsForm_Shown(object sender, EventArgs e)
    {
      // checking the first available option is not possible while InitializeComponent()
      var firstOption = OptionsPanel.Controls.OfType<CheckEdit>().Where(c => c.Visible).FirstOrDefault();
      if (firstOption != null)
      {
        firstOption.Checked = true;
      }
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
      ImageMode = ImageMode.Cancel;
      Close();
    }
    private void OkButton_Click(object sender, EventArgs e)
    {
      if (SelectedImageRadio.Checked)
      {
        ImageMode = ImageMode.SelectedImage;
      }
      else if (SelectedPlaceholderRadio.Checked)
      {
        ImageMode = ImageMode.SelectedPlaceholder;
      }
      else if (EmptyPlaceholderRadio.Checked)
      {
        ImageMode = ImageMode.EmptyPlaceholder;
      }
      else if (NewObjectRadio.Checked)
      {
        ImageMode = ImageMode.NewObject;
      }
      else
      {
        ImageMode = ImageMode.Cancel;
      }

      Close();
    }
  }
}
