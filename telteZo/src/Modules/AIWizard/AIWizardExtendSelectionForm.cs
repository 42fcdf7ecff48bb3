using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using telteZo.Resources;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Asked when the caret stands in a text without a selection: keep it as it is, or extend it to
    /// the word, paragraph, shape or slide around the caret.
    /// </summary>
    public class AIWizardExtendSelectionForm : XtraForm
    {
        public enum EExtendSelectionMode
        {
            Chat,
            Translation,
            PresentationLanguage
        }

        public enum EExtendSelectionResult
        {
            StayAsIs,
            SelectWord,
            SelectParagraph,
            SelectShape,
            SelectSlide
        }

        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AIWizard.AIWizardExtendSelectionForm));

        private LabelControl ExtendedSelectionLabel;
        private RadioGroup OptionsGroup;
        private CheckEdit DoNotAskAgainCheckBox;
        private SimpleButton OKButton;

        public EExtendSelectionResult ExtendSelectionResult => (EExtendSelectionResult)OptionsGroup.EditValue;

        public bool DoNotAskAgain => DoNotAskAgainCheckBox.Checked;

        public AIWizardExtendSelectionForm(EExtendSelectionMode mode)
        {
            ExtendedSelectionLabel = new LabelControl { Name = "ExtendedSelectionLabel", Text = resources.GetString(mode == EExtendSelectionMode.Chat ? "ExtendedSelectionLabelChat_Text" : "ExtendedSelectionLabelTrans_Text") };
            OptionsGroup = new RadioGroup { Name = "OptionsGroup", Width = 300, Height = 120 };
            OptionsGroup.Properties.Columns = 1;
            OptionsGroup.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(EExtendSelectionResult.StayAsIs, resources.GetString("OptionUnchanged_Text")),
                new RadioGroupItem(EExtendSelectionResult.SelectWord, resources.GetString("OptionSelectWord_Text")),
                new RadioGroupItem(EExtendSelectionResult.SelectParagraph, resources.GetString("OptionSelectParagraph_Text")),
                new RadioGroupItem(EExtendSelectionResult.SelectShape, resources.GetString("OptionSelectShape_Text")),
                new RadioGroupItem(EExtendSelectionResult.SelectSlide, resources.GetString("OptionSelectSlide_Text"))
            });
            OptionsGroup.SelectedIndex = 0;
            // Only the presentation language check remembers the answer.
            DoNotAskAgainCheckBox = new CheckEdit { Name = "DoNotAskAgainCheckBox", Visible = mode == EExtendSelectionMode.PresentationLanguage };
            DoNotAskAgainCheckBox.Properties.Caption = resources.GetString("CheckBoxDoNotAskAgain_Text");
            OKButton = new SimpleButton { Name = "OKButton", Text = resources.GetString("OKButton_Text"), DialogResult = DialogResult.OK };

            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };
            panel.Controls.AddRange(new Control[] { ExtendedSelectionLabel, OptionsGroup, DoNotAskAgainCheckBox, OKButton });
            Controls.Add(panel);
            AcceptButton = OKButton;
            ClientSize = new System.Drawing.Size(320, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = resources.GetString("ExtendedSelectionForm_Text");
        }
    }
}
