using System;
using System.Linq;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Styles
{
    /// <summary>
    /// Tells the user that the presentation's masters do not match its style and asks whether to
    /// rebuild it on one of the style's templates, to save it as it is, or not to save. Closing the
    /// form counts as not saving.
    /// </summary>
    public partial class InvalidMasterForm : XtraForm
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Styles.InvalidMasterForm));

        public InvalidMasterResult Result { get; private set; } = InvalidMasterResult.NoSave;

        /// <summary>
        /// The template chosen for the rebuild.
        /// </summary>
        public Template Template => TemplateEdit.SelectedItem as Template;

        public InvalidMasterForm(Style style)
        {
            InitializeComponent();
            Logo.Image = UiHelpers.GetLogo(Handle, false);

            Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            InfoLabel.Text = string.Format(resources.GetString("InfoLabel_Text"), style.Name);
            TemplateLabel.Text = resources.GetString("TemplateLabel_Text");
            FixNowButton.Text = resources.GetString("FixNowButton_Text");
            KeepSavingButton.Text = resources.GetString("KeepSavingButton_Text");
            NoSaveButton.Text = resources.GetString("NoSaveButton_Text");

            FixNowButton.Width = FixNowButton.CalcBestSize().Width + 10;
            KeepSavingButton.Width = KeepSavingButton.CalcBestSize().Width + 10;
            NoSaveButton.Width = NoSaveButton.CalcBestSize().Width + 10;

            // The style's default template is preselected, else its first one.
            foreach (Template template in style.Templates)
                TemplateEdit.Properties.Items.Add(template);
            Template preselected = style.Templates.FirstOrDefault(t => t.Default) ?? style.Templates.FirstOrDefault();
            if (preselected != null)
                TemplateEdit.SelectedItem = preselected;

            // Without a template there is nothing to rebuild on.
            FixNowButton.Enabled = preselected != null;
        }

        private void FixNowButton_Click(object sender, EventArgs e)
        {
            if (Template == null)
                return;

            Result = InvalidMasterResult.FixNow;
            Close();
        }

        private void KeepSavingButton_Click(object sender, EventArgs e)
        {
            Result = InvalidMasterResult.KeepSaving;
            Close();
        }

        private void NoSaveButton_Click(object sender, EventArgs e)
        {
            Result = InvalidMasterResult.NoSave;
            Close();
        }
    }
}
