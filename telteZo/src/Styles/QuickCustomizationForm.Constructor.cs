using System;
using System.ComponentModel;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using telteZo.Helpers;

namespace telteZo.Styles
{
    public partial class QuickCustomizationForm : XtraForm
    {
        /// <summary>
        /// Offers only the layouts of the template's first master in the layout galleries.
        /// </summary>
        private bool restrictLayouts;

        /// <summary>
        /// With xStyle the wizard edits that user style; without it, it creates a new one. With
        /// forceCurrent the active presentation is the template and no new presentation is opened
        /// when the style is created.
        /// </summary>
        public QuickCustomizationForm(bool forceCurrent = false, bool restrictLayouts = false, XmlElement xStyle = null)
        {
            InitializeComponent();
            Logo.Image = UiHelpers.GetLogo(Handle, false);

            this.forceCurrent = forceCurrent;
            this.restrictLayouts = restrictLayouts;
            this.xStyle = xStyle;
            // The same file that MakeDefault writes.
            this.defaultTemplatePath = System.IO.Path.Combine(PowerPointHelpers.GetTemplatesPath(), "Document Themes", "Default Theme.potx");

            Text = resources.GetString("Form_Text");
            QuickCustomizationWizard.Text = resources.GetString("QuickCustomizationWizard_Text");
            QuickCustomizationWizard.CancelText = resources.GetString("QuickCustomizationWizard_CancelText");
            QuickCustomizationWizard.FinishText = resources.GetString("QuickCustomizationWizard_FinishText");
            QuickCustomizationWizard.NextText = resources.GetString("QuickCustomizationWizard_NextText");
            QuickCustomizationWizard.PreviousText = resources.GetString("QuickCustomizationWizard_PreviousText");
            WelcomePage.Text = resources.GetString("WelcomePage_Text");
            SelectTemplatePage.Text = resources.GetString("SelectTemplatePage_Text");
            CustomizeStylePage.Text = resources.GetString("CustomizeStylePage_Text");
            CustomizeAgendaPage.Text = resources.GetString("CustomizeAgendaPage_Text");
            ThankYouPage.Text = resources.GetString("ThankYouPage_Text");

            // Every other caption is the entry named after its control.
            foreach (Control control in new Control[] {
                IntroLabel, ModeLabel, CustomizeNowRadio, AskLaterRadio, DoNotAskAgainRadio, WelcomeCorporateDesignLabel, WelcomeCorporateDesignHintLabel,
                SelectTemplateLabel, UseDefaultRadio, UseDefaultRadioHint, UseCurrentRadio, SelectTemplateRadio, TemplatePathLabel, SelectTemplateButton, MakeDefaultCheck,
                NameLabel, BaseStyleLabel, BaseStyleHintLabel, StyleLabel, LayoutLabel, FontLabel, FontFarEastLabel, FontComplexScriptLabel,
                ContentAreaLabel, ContentAreaHintLabel, LeftLabel, TopLabel, WidthLabel, HeightLabel, ToggleGuidesButton,
                MainColorsLabel, MainColorsHintLabel, FillColorLabel, FontColorLabel, TextColorLabel,
                AgendaLayoutLabel, AgendaAreaLabel, AgendaAreaHintLabel,
                CreateNewLabel, ComeBackLabel, ThankYouCorporateDesignLabel, ThankYouCorporateDesignHintLabel })
            {
                control.Text = resources.GetString(control.Name + "_Text");
            }

            // The agenda page repeats the content page's captions.
            AgendaLeftLabel.Text = LeftLabel.Text;
            AgendaTopLabel.Text = TopLabel.Text;
            AgendaWidthLabel.Text = WidthLabel.Text;
            AgendaHeightLabel.Text = HeightLabel.Text;
            ToggleAgendaGuidesButton.Text = ToggleGuidesButton.Text;
            TemplatePath.Text = "";
            labelControl5.Text = "";
            ThankYouScreenshot.Image = Resources.Styles.QuickCustomizationForm.QuickCustomizationWizard;

            using (var fonts = new InstalledFontCollection())
            {
                foreach (var family in fonts.Families)
                {
                    FontEdit.Properties.Items.Add(family.Name);
                    FontFarEastEdit.Properties.Items.Add(family.Name);
                    FontComplexScriptEdit.Properties.Items.Add(family.Name);
                }
            }

            CustomizeNowRadio.Checked = true;
            NameEdit.Text = xStyle != null ? xStyle.GetAttribute("name") : resources.GetString("NameEdit_Text");

            PopulateMode();
            PopulateStyles();
        }

        /// <summary>
        /// Runs before the finish handler closes the form, so a modal caller sees OK.
        /// </summary>
        private void QuickCustomizationWizard_FinishResult(object sender, CancelEventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Removes the sample slides (or closes the opened template) and gives the PowerPoint
        /// windows back, however the wizard ended.
        /// </summary>
        private void QuickCustomizationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                CloseTemplate();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            PowerPointHelpers.EnableAllWindows();
        }
    }
}
