using System;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Forms
{
    /// <summary>
    /// Asks for one line of text. OK stays disabled while the text is blank and blank is not
    /// allowed, or while the validation rejects it.
    /// </summary>
    public partial class TextInput : XtraForm
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Forms.TextInput));

        private readonly bool allowEmpty;
        private readonly Func<string, bool> validate;

        public string Input => InputEdit.Text;

        public TextInput(string prompt, string caption, string input = "", bool allowEmpty = true, Func<string, bool> validate = null)
        {
            InitializeComponent();
            this.allowEmpty = allowEmpty;
            this.validate = validate;

            Text = caption;
            PromptLabel.Text = prompt;
            InputEdit.Text = input ?? "";
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // A prompt of several lines pushes the edit and the buttons down.
            InputEdit.Top = PromptLabel.Bottom + 10;
            ButtonPanel.Top = InputEdit.Bottom + 10;
            ClientSize = new System.Drawing.Size(ClientSize.Width, ButtonPanel.Bottom + Padding.Bottom);

            UpdateEnabledState();
        }

        public void CenterForm()
        {
            PowerPointHelpers.CenterForm(this);
        }

        private void UpdateEnabledState()
        {
            string text = InputEdit.Text;
            OkButton.Enabled = (allowEmpty || !string.IsNullOrWhiteSpace(text)) && (validate == null || validate(text));
        }

        private void InputEdit_EditValueChanged(object sender, EventArgs e)
        {
            UpdateEnabledState();
        }

        private void TextInput_Shown(object sender, EventArgs e)
        {
            InputEdit.Focus();
            InputEdit.SelectAll();
        }
    }
}
