using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Forms
{
    /// <summary>
    /// Message box in the add-in's look: a text, an optional icon, the buttons of a
    /// MessageBoxButtons value, an optional check box and an optional button that copies the text.
    /// </summary>
    public partial class Message : XtraForm
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Forms.Message));

        /// <summary>
        /// The state of the check box when the form closed.
        /// </summary>
        public bool Checked => CheckEdit.Checked;

        public Message(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
                       string checkLabel = null, bool checkState = false, bool copyButton = false)
        {
            InitializeComponent();

            Text = caption;
            TextLabel.Text = text;

            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");
            YesButton.Text = resources.GetString("YesButton_Text");
            NoButton.Text = resources.GetString("NoButton_Text");
            AbortButton.Text = resources.GetString("AbortButton_Text");
            RetryButton.Text = resources.GetString("RetryButton_Text");
            IgnoreButton.Text = resources.GetString("IgnoreButton_Text");
            CopyButton.Text = resources.GetString("CopyButton_Text");

            // The buttons of the set, in the order they read from left to right.
            SimpleButton[] shown;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: shown = new[] { OkButton, CloseButton }; break;
                case MessageBoxButtons.YesNo: shown = new[] { YesButton, NoButton }; break;
                case MessageBoxButtons.YesNoCancel: shown = new[] { YesButton, NoButton, CloseButton }; break;
                case MessageBoxButtons.RetryCancel: shown = new[] { RetryButton, CloseButton }; break;
                case MessageBoxButtons.AbortRetryIgnore: shown = new[] { AbortButton, RetryButton, IgnoreButton }; break;
                default: shown = new[] { OkButton }; break;
            }

            // The panel flows right to left, so the last button is added first.
            for (int i = shown.Length - 1; i >= 0; i--)
            {
                shown[i].Width = shown[i].CalcBestSize().Width + 10;
                ButtonPanel.Controls.Add(shown[i]);
            }

            if (copyButton)
            {
                CopyButton.Width = CopyButton.CalcBestSize().Width + 10;
                ButtonPanel.Controls.Add(CopyButton);
            }

            // A single button, or a set with Cancel, can be left with Escape.
            if (shown.Length == 1)
                CancelButton = shown[0];
            else if (System.Array.IndexOf(shown, CloseButton) >= 0)
                CancelButton = CloseButton;

            int defaultIndex = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
            AcceptButton = shown[System.Math.Min(defaultIndex, shown.Length - 1)];
            ActiveControl = (Control)AcceptButton;

            Image image = GetIcon(icon);
            IconBox.Image = image;
            IconBox.Visible = image != null;

            CheckEdit.Visible = checkLabel != null;
            CheckEdit.Text = checkLabel ?? "";
            CheckEdit.Checked = checkState;

            // The form grows with the text; the label sizes itself vertically.
            int contentBottom = System.Math.Max(TextLabel.Bottom, IconBox.Visible ? IconBox.Bottom : 0);
            ClientSize = new Size(ClientSize.Width, contentBottom + 10 + (CheckEdit.Visible ? CheckEdit.Height : 0) + ButtonPanel.Height + Padding.Bottom);
        }

        private static Image GetIcon(MessageBoxIcon icon)
        {
            // Hand, Stop and Error share one value, as do Exclamation and Warning, and Asterisk and
            // Information.
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error.ToBitmap();
                case MessageBoxIcon.Warning: return SystemIcons.Warning.ToBitmap();
                case MessageBoxIcon.Information: return SystemIcons.Information.ToBitmap();
                case MessageBoxIcon.Question: return SystemIcons.Question.ToBitmap();
                default: return null;
            }
        }

        private void CopyButton_Click(object sender, System.EventArgs e)
        {
            Clipboard.SetText(TextLabel.Text);
        }
    }
}
