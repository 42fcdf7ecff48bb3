/*
 * Modal dialog that lets the user pick one translation language from a list passed into the
 * constructor. The list box is bound to that list, and each selection change stores the chosen
 * item in ResultLanguage and re-enables Select. Select and Cancel close the dialog through their
 * DialogResult settings, OK and Cancel, and ResultLanguage holds the choice after an OK result.
 */
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.AIWizard;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace telteZo.Modules.AIWizard
{
    public class AITranslationLanguageSelectionForm : DevExpress.XtraEditors.XtraForm
    {
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.AIWizard.AITranslationLanguageSelectionForm));

        private IContainer components;
        private DevExpress.XtraEditors.ListBoxControl LanguageSelectionListBox;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        /// <summary>
        /// The `new` field hides Form.AcceptButton, so the form's own accept button stays unset and
        /// Enter is not tied to this button.
        /// </summary>
        private new DevExpress.XtraEditors.SimpleButton AcceptButton;
        private DevExpress.XtraEditors.LabelControl SelectLanguageLabel;

        /// <summary>
        /// Null until the first selection change. Only the list box handler sets it, so the caller
        /// cannot preset a choice.
        /// </summary>
        public TranslationLanguage ResultLanguage { get; private set; }

        /// <summary>
        /// The given languages become the list entries, in the order they are enumerated.
        /// </summary>
        public AITranslationLanguageSelectionForm(IEnumerable<TranslationLanguage> additionalTranslationLanguages)
        {
            InitializeComponent();

            this.Text = resources.GetString("AITranslationLanguageSelectionForm_Text");

            SelectLanguageLabel.Text = resources.GetString("SelectLanguageLabel_Text");

            AcceptButton.Text = resources.GetString("AcceptButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // Both member names must be properties of TranslationLanguage.
            LanguageSelectionListBox.DataSource = additionalTranslationLanguages;
            LanguageSelectionListBox.ValueMember = "Name";
            LanguageSelectionListBox.DisplayMember = "ListBoxEntry";

            // Accept stays disabled until ResultLanguage holds a language, so OK can only close
            // the dialog with a choice.
            AcceptButton.Enabled = this.ResultLanguage != null;
        }

        /// <summary>
        /// Each change replaces ResultLanguage, so the item selected last before closing is the one
        /// the dialog exposes.
        /// </summary>
        private void LanguageSelectionListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The cast requires every item in the data source to be a TranslationLanguage.
            ResultLanguage = (TranslationLanguage)LanguageSelectionListBox.GetItem(LanguageSelectionListBox.SelectedIndex);
            // This is re-evaluated on every change, so a selection that yields null disables
            // Select again.
            AcceptButton.Enabled = this.ResultLanguage != null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The list box is anchored on all four sides and the buttons bottom-right, so resizing
        /// (down to 250×200) grows the list while the buttons stay in the corner. MultiColumn with
        /// a horizontal scrollbar lets long lists flow sideways.
        /// </summary>
        private void InitializeComponent()
        {
            LanguageSelectionListBox = new DevExpress.XtraEditors.ListBoxControl();
            CloseButton = new DevExpress.XtraEditors.SimpleButton();
            AcceptButton = new DevExpress.XtraEditors.SimpleButton();
            SelectLanguageLabel = new DevExpress.XtraEditors.LabelControl();
            ((ISupportInitialize)LanguageSelectionListBox).BeginInit();
            this.SuspendLayout();

            // LanguageSelectionListBox
            LanguageSelectionListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LanguageSelectionListBox.HorizontalScrollbar = true;
            LanguageSelectionListBox.Location = new System.Drawing.Point(12, 35);
            LanguageSelectionListBox.MultiColumn = true;
            LanguageSelectionListBox.Name = "LanguageSelectionListBox";
            LanguageSelectionListBox.Size = new System.Drawing.Size(460, 286);
            LanguageSelectionListBox.TabIndex = 1;
            LanguageSelectionListBox.SelectedIndexChanged += new System.EventHandler(LanguageSelectionListBox_SelectedIndexChanged);

            // CloseButton
            CloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CloseButton.DialogResult = DialogResult.Cancel;
            CloseButton.Location = new System.Drawing.Point(381, 333);
            CloseButton.Name = "CloseButton";
            CloseButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            CloseButton.Size = new System.Drawing.Size(81, 20);
            CloseButton.TabIndex = 3;
            CloseButton.Text = "&Cancel";
            CloseButton.ToolTip = "Return without a choice to the AI Translation dialog .";
            CloseButton.ToolTipTitle = "Close";

            // AcceptButton
            AcceptButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            AcceptButton.DialogResult = DialogResult.OK;
            AcceptButton.Location = new System.Drawing.Point(284, 333);
            AcceptButton.Name = "AcceptButton";
            AcceptButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            AcceptButton.Size = new System.Drawing.Size(81, 20);
            AcceptButton.TabIndex = 2;
            AcceptButton.Text = "&Select";
            AcceptButton.ToolTip = "Return with the choosen language to the AI Translation dialog .";
            AcceptButton.ToolTipTitle = "Accept";

            // SelectLanguageLabel
            SelectLanguageLabel.Location = new System.Drawing.Point(12, 12);
            SelectLanguageLabel.Name = "SelectLanguageLabel";
            SelectLanguageLabel.Size = new System.Drawing.Size(89, 13);
            SelectLanguageLabel.TabIndex = 0;
            SelectLanguageLabel.Text = "Select a &language:";

            // AITranslationLanguageSelectionForm
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseTextOptions = true;
            this.Appearance.TextOptions.HotkeyPrefix = DevExpress.Utils.HKeyPrefix.Show;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(SelectLanguageLabel);
            this.Controls.Add(AcceptButton);
            this.Controls.Add(CloseButton);
            this.Controls.Add(LanguageSelectionListBox);
            this.Icon = Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(250, 200);
            this.Name = "AITranslationLanguageSelectionForm";
            this.Text = "Translation languages";
            ((ISupportInitialize)LanguageSelectionListBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
