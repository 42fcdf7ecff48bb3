using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Forms
{
    partial class Credentials
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Forms.Credentials));

        public string User => UserEdit.Text.Trim();
        public string Password => PasswordEdit.Text.Trim();

        public Credentials(string caption = "", string user = "")
        {
            InitializeComponent();
            Logo.Image = UiHelpers.GetLogo(Handle, false);
            UserEdit.Text = user;

            Text = caption == "" ? resources.GetString("Form_Text") : caption;
            UserLabel.Text = resources.GetString("UserLabel_Text");
            PasswordLabel.Text = resources.GetString("PasswordLabel_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            UserEdit.Width = CredentialsPanel.GetColumnWidths()[1];
            PasswordEdit.Width = UserEdit.Width;

            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
        }

        private void Credentials_Shown(object sender, System.EventArgs e)
        {
            UserEdit.Focus();
        }
    }
}
