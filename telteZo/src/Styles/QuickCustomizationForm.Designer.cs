using System.Windows.Forms;

namespace telteZo.Styles
{
    partial class QuickCustomizationForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.QuickCustomizationWizard = new DevExpress.XtraWizard.WizardControl();
            this.WelcomePage = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.SelectTemplatePage = new DevExpress.XtraWizard.WizardPage();
            this.CustomizeStylePage = new DevExpress.XtraWizard.WizardPage();
            this.CustomizeAgendaPage = new DevExpress.XtraWizard.WizardPage();
            this.ThankYouPage = new DevExpress.XtraWizard.CompletionWizardPage();
            this.WelcomePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.IntroLabel = new DevExpress.XtraEditors.LabelControl();
            this.ModeLabel = new DevExpress.XtraEditors.LabelControl();
            this.CustomizeNowRadio = new DevExpress.XtraEditors.CheckEdit();
            this.AskLaterRadio = new DevExpress.XtraEditors.CheckEdit();
            this.DoNotAskAgainRadio = new DevExpress.XtraEditors.CheckEdit();
            this.WelcomeCorporateDesignLabel = new DevExpress.XtraEditors.LabelControl();
            this.WelcomeCorporateDesignHintLabel = new telteZo.Controls.LinkLabel();
            this.SelectTemplatePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SelectTemplateLabel = new DevExpress.XtraEditors.LabelControl();
            this.UseDefaultRadio = new DevExpress.XtraEditors.CheckEdit();
            this.UseDefaultRadioHint = new DevExpress.XtraEditors.LabelControl();
            this.UseCurrentRadio = new DevExpress.XtraEditors.CheckEdit();
            this.SelectTemplateRadio = new DevExpress.XtraEditors.CheckEdit();
            this.TemplatePathLabel = new DevExpress.XtraEditors.LabelControl();
            this.TemplatePath = new DevExpress.XtraEditors.LabelControl();
            this.SelectTemplateButton = new DevExpress.XtraEditors.SimpleButton();
            this.MakeDefaultCheck = new DevExpress.XtraEditors.CheckEdit();
            this.NewPresentationImage = new System.Windows.Forms.PictureBox();
            this.CustomizeStylePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.NamePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.BaseStyleLabel = new DevExpress.XtraEditors.LabelControl();
            this.BaseStyleHintLabel = new DevExpress.XtraEditors.LabelControl();
            this.BaseStylePanel = new System.Windows.Forms.TableLayoutPanel();
            this.ContentAreaLabel = new DevExpress.XtraEditors.LabelControl();
            this.ContentAreaHintLabel = new DevExpress.XtraEditors.LabelControl();
            this.ContentAreaTable = new System.Windows.Forms.TableLayoutPanel();
            this.MainColorsLabel = new DevExpress.XtraEditors.LabelControl();
            this.MainColorsHintLabel = new DevExpress.XtraEditors.LabelControl();
            this.MainColorsTable = new System.Windows.Forms.TableLayoutPanel();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.NameEdit = new DevExpress.XtraEditors.TextEdit();
            this.StyleLabel = new DevExpress.XtraEditors.LabelControl();
            this.StyleEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.LayoutLabel = new DevExpress.XtraEditors.LabelControl();
            this.LayoutEdit = new DevExpress.XtraEditors.PopupGalleryEdit();
            this.FontLabel = new DevExpress.XtraEditors.LabelControl();
            this.FontEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.FontFarEastLabel = new DevExpress.XtraEditors.LabelControl();
            this.FontFarEastEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.FontComplexScriptLabel = new DevExpress.XtraEditors.LabelControl();
            this.FontComplexScriptEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.LeftLabel = new DevExpress.XtraEditors.LabelControl();
            this.LeftEdit = new DevExpress.XtraEditors.SpinEdit();
            this.TopLabel = new DevExpress.XtraEditors.LabelControl();
            this.TopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.WidthLabel = new DevExpress.XtraEditors.LabelControl();
            this.WidthEdit = new DevExpress.XtraEditors.SpinEdit();
            this.HeightLabel = new DevExpress.XtraEditors.LabelControl();
            this.HeightEdit = new DevExpress.XtraEditors.SpinEdit();
            this.IndividualUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ToggleGuidesButton = new DevExpress.XtraEditors.SimpleButton();
            this.FillColorLabel = new DevExpress.XtraEditors.LabelControl();
            this.FillColorPalette = new System.Windows.Forms.FlowLayoutPanel();
            this.FontColorLabel = new DevExpress.XtraEditors.LabelControl();
            this.FontColorPalette = new System.Windows.Forms.FlowLayoutPanel();
            this.TextColorLabel = new DevExpress.XtraEditors.LabelControl();
            this.TextColorPalette = new System.Windows.Forms.FlowLayoutPanel();
            this.CustomizeAgendaPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.AgendaLayoutLabel = new DevExpress.XtraEditors.LabelControl();
            this.AgendaLayoutEdit = new DevExpress.XtraEditors.PopupGalleryEdit();
            this.AgendaAreaLabel = new DevExpress.XtraEditors.LabelControl();
            this.AgendaAreaHintLabel = new DevExpress.XtraEditors.LabelControl();
            this.AgendaAreaTable = new System.Windows.Forms.TableLayoutPanel();
            this.AgendaLeftLabel = new DevExpress.XtraEditors.LabelControl();
            this.AgendaLeftEdit = new DevExpress.XtraEditors.SpinEdit();
            this.AgendaTopLabel = new DevExpress.XtraEditors.LabelControl();
            this.AgendaTopEdit = new DevExpress.XtraEditors.SpinEdit();
            this.AgendaWidthLabel = new DevExpress.XtraEditors.LabelControl();
            this.AgendaWidthEdit = new DevExpress.XtraEditors.SpinEdit();
            this.AgendaHeightLabel = new DevExpress.XtraEditors.LabelControl();
            this.AgendaHeightEdit = new DevExpress.XtraEditors.SpinEdit();
            this.IndividualAgendaUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ToggleAgendaGuidesButton = new DevExpress.XtraEditors.SimpleButton();
            this.ThankYouPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ThankYouLabel = new DevExpress.XtraEditors.LabelControl();
            this.CreateNewLabel = new DevExpress.XtraEditors.LabelControl();
            this.ComeBackLabel = new DevExpress.XtraEditors.LabelControl();
            this.ThankYouScreenshot = new System.Windows.Forms.PictureBox();
            this.ThankYouCorporateDesignLabel = new DevExpress.XtraEditors.LabelControl();
            this.ThankYouCorporateDesignHintLabel = new telteZo.Controls.LinkLabel();
            this.Delay = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.QuickCustomizationWizard)).BeginInit();
            this.QuickCustomizationWizard.SuspendLayout();
            this.WelcomePage.SuspendLayout();
            this.SelectTemplatePage.SuspendLayout();
            this.CustomizeStylePage.SuspendLayout();
            this.CustomizeAgendaPage.SuspendLayout();
            this.ThankYouPage.SuspendLayout();
            this.WelcomePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CustomizeNowRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AskLaterRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DoNotAskAgainRadio.Properties)).BeginInit();
            this.SelectTemplatePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UseDefaultRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseCurrentRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SelectTemplateRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MakeDefaultCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewPresentationImage)).BeginInit();
            this.CustomizeStylePanel.SuspendLayout();
            this.NamePanel.SuspendLayout();
            this.BaseStylePanel.SuspendLayout();
            this.ContentAreaTable.SuspendLayout();
            this.MainColorsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StyleEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontFarEastEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontComplexScriptEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IndividualUnit.Properties)).BeginInit();
            this.FillColorPalette.SuspendLayout();
            this.FontColorPalette.SuspendLayout();
            this.TextColorPalette.SuspendLayout();
            this.CustomizeAgendaPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaLayoutEdit.Properties)).BeginInit();
            this.AgendaAreaTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaLeftEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaTopEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaWidthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaHeightEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IndividualAgendaUnit.Properties)).BeginInit();
            this.ThankYouPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ThankYouScreenshot)).BeginInit();
            this.SuspendLayout();
            // 
            // QuickCustomizationWizard
            // 
            this.QuickCustomizationWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QuickCustomizationWizard.Name = "QuickCustomizationWizard";
            this.QuickCustomizationWizard.Pages.Add(this.WelcomePage);
            this.QuickCustomizationWizard.Pages.Add(this.SelectTemplatePage);
            this.QuickCustomizationWizard.Pages.Add(this.CustomizeStylePage);
            this.QuickCustomizationWizard.Pages.Add(this.CustomizeAgendaPage);
            this.QuickCustomizationWizard.Pages.Add(this.ThankYouPage);
            this.QuickCustomizationWizard.Size = new System.Drawing.Size(500, 640);
            this.QuickCustomizationWizard.TabIndex = 0;
            this.QuickCustomizationWizard.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.QuickCustomizationWizard_SelectedPageChanging);
            this.QuickCustomizationWizard.CancelClick += new System.ComponentModel.CancelEventHandler(this.QuickCustomizationWizard_CancelClick);
            this.QuickCustomizationWizard.FinishClick += new System.ComponentModel.CancelEventHandler(this.QuickCustomizationWizard_FinishResult);
            this.QuickCustomizationWizard.FinishClick += new System.ComponentModel.CancelEventHandler(this.QuickCustomizationWizard_FinishClick);
            // 
            // WelcomePage
            // 
            this.WelcomePage.Controls.Add(this.WelcomePanel);
            this.WelcomePage.Name = "WelcomePage";
            this.WelcomePage.Size = new System.Drawing.Size(460, 500);
            this.WelcomePage.Text = "WelcomePage";
            // 
            // SelectTemplatePage
            // 
            this.SelectTemplatePage.Controls.Add(this.SelectTemplatePanel);
            this.SelectTemplatePage.Name = "SelectTemplatePage";
            this.SelectTemplatePage.Size = new System.Drawing.Size(460, 500);
            this.SelectTemplatePage.Text = "SelectTemplatePage";
            this.SelectTemplatePage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.SelectTemplatePage_PageValidating);
            // 
            // CustomizeStylePage
            // 
            this.CustomizeStylePage.Controls.Add(this.CustomizeStylePanel);
            this.CustomizeStylePage.Name = "CustomizeStylePage";
            this.CustomizeStylePage.Size = new System.Drawing.Size(460, 500);
            this.CustomizeStylePage.Text = "CustomizeStylePage";
            this.CustomizeStylePage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.CustomizeStylePage_PageValidating);
            // 
            // CustomizeAgendaPage
            // 
            this.CustomizeAgendaPage.Controls.Add(this.CustomizeAgendaPanel);
            this.CustomizeAgendaPage.Name = "CustomizeAgendaPage";
            this.CustomizeAgendaPage.Size = new System.Drawing.Size(460, 500);
            this.CustomizeAgendaPage.Text = "CustomizeAgendaPage";
            // 
            // ThankYouPage
            // 
            this.ThankYouPage.Controls.Add(this.ThankYouPanel);
            this.ThankYouPage.Name = "ThankYouPage";
            this.ThankYouPage.Size = new System.Drawing.Size(460, 500);
            this.ThankYouPage.Text = "ThankYouPage";
            // 
            // WelcomePanel
            // 
            this.WelcomePanel.Controls.Add(this.Logo);
            this.WelcomePanel.Controls.Add(this.IntroLabel);
            this.WelcomePanel.Controls.Add(this.ModeLabel);
            this.WelcomePanel.Controls.Add(this.CustomizeNowRadio);
            this.WelcomePanel.Controls.Add(this.AskLaterRadio);
            this.WelcomePanel.Controls.Add(this.DoNotAskAgainRadio);
            this.WelcomePanel.Controls.Add(this.WelcomeCorporateDesignLabel);
            this.WelcomePanel.Controls.Add(this.WelcomeCorporateDesignHintLabel);
            this.WelcomePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WelcomePanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.WelcomePanel.WrapContents = false;
            this.WelcomePanel.Name = "WelcomePanel";
            // 
            // Logo
            // 
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Logo.TabStop = false;
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.TabIndex = 1;
            // 
            // IntroLabel
            // 
            this.IntroLabel.Appearance.Options.UseTextOptions = true;
            this.IntroLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.IntroLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.IntroLabel.Name = "IntroLabel";
            this.IntroLabel.Size = new System.Drawing.Size(440, 13);
            this.IntroLabel.TabIndex = 2;
            this.IntroLabel.Text = "IntroLabel";
            // 
            // ModeLabel
            // 
            this.ModeLabel.Name = "ModeLabel";
            this.ModeLabel.Size = new System.Drawing.Size(200, 13);
            this.ModeLabel.TabIndex = 3;
            this.ModeLabel.Text = "ModeLabel";
            // 
            // CustomizeNowRadio
            // 
            this.CustomizeNowRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.CustomizeNowRadio.Properties.RadioGroupIndex = 1;
            this.CustomizeNowRadio.Name = "CustomizeNowRadio";
            this.CustomizeNowRadio.Size = new System.Drawing.Size(440, 19);
            this.CustomizeNowRadio.TabIndex = 4;
            this.CustomizeNowRadio.Text = "CustomizeNowRadio";
            // 
            // AskLaterRadio
            // 
            this.AskLaterRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.AskLaterRadio.Properties.RadioGroupIndex = 1;
            this.AskLaterRadio.Name = "AskLaterRadio";
            this.AskLaterRadio.Size = new System.Drawing.Size(440, 19);
            this.AskLaterRadio.TabIndex = 5;
            this.AskLaterRadio.Text = "AskLaterRadio";
            // 
            // DoNotAskAgainRadio
            // 
            this.DoNotAskAgainRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.DoNotAskAgainRadio.Properties.RadioGroupIndex = 1;
            this.DoNotAskAgainRadio.Name = "DoNotAskAgainRadio";
            this.DoNotAskAgainRadio.Size = new System.Drawing.Size(440, 19);
            this.DoNotAskAgainRadio.TabIndex = 6;
            this.DoNotAskAgainRadio.Text = "DoNotAskAgainRadio";
            // 
            // WelcomeCorporateDesignLabel
            // 
            this.WelcomeCorporateDesignLabel.Name = "WelcomeCorporateDesignLabel";
            this.WelcomeCorporateDesignLabel.Size = new System.Drawing.Size(200, 13);
            this.WelcomeCorporateDesignLabel.TabIndex = 7;
            this.WelcomeCorporateDesignLabel.Text = "WelcomeCorporateDesignLabel";
            // 
            // WelcomeCorporateDesignHintLabel
            // 
            this.WelcomeCorporateDesignHintLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.WelcomeCorporateDesignHintLabel.Name = "WelcomeCorporateDesignHintLabel";
            this.WelcomeCorporateDesignHintLabel.Size = new System.Drawing.Size(440, 13);
            this.WelcomeCorporateDesignHintLabel.TabIndex = 8;
            this.WelcomeCorporateDesignHintLabel.Text = "WelcomeCorporateDesignHintLabel";
            // 
            // SelectTemplatePanel
            // 
            this.SelectTemplatePanel.Controls.Add(this.SelectTemplateLabel);
            this.SelectTemplatePanel.Controls.Add(this.UseDefaultRadio);
            this.SelectTemplatePanel.Controls.Add(this.UseDefaultRadioHint);
            this.SelectTemplatePanel.Controls.Add(this.UseCurrentRadio);
            this.SelectTemplatePanel.Controls.Add(this.SelectTemplateRadio);
            this.SelectTemplatePanel.Controls.Add(this.TemplatePathLabel);
            this.SelectTemplatePanel.Controls.Add(this.TemplatePath);
            this.SelectTemplatePanel.Controls.Add(this.SelectTemplateButton);
            this.SelectTemplatePanel.Controls.Add(this.MakeDefaultCheck);
            this.SelectTemplatePanel.Controls.Add(this.NewPresentationImage);
            this.SelectTemplatePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SelectTemplatePanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.SelectTemplatePanel.WrapContents = false;
            this.SelectTemplatePanel.Name = "SelectTemplatePanel";
            // 
            // SelectTemplateLabel
            // 
            this.SelectTemplateLabel.Appearance.Options.UseTextOptions = true;
            this.SelectTemplateLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.SelectTemplateLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.SelectTemplateLabel.Name = "SelectTemplateLabel";
            this.SelectTemplateLabel.Size = new System.Drawing.Size(440, 13);
            this.SelectTemplateLabel.TabIndex = 9;
            this.SelectTemplateLabel.Text = "SelectTemplateLabel";
            // 
            // UseDefaultRadio
            // 
            this.UseDefaultRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.UseDefaultRadio.Properties.RadioGroupIndex = 2;
            this.UseDefaultRadio.Name = "UseDefaultRadio";
            this.UseDefaultRadio.Size = new System.Drawing.Size(440, 19);
            this.UseDefaultRadio.TabIndex = 10;
            this.UseDefaultRadio.Text = "UseDefaultRadio";
            this.UseDefaultRadio.CheckedChanged += new System.EventHandler(this.TemplateRadio_CheckedChanged);
            // 
            // UseDefaultRadioHint
            // 
            this.UseDefaultRadioHint.Appearance.Options.UseTextOptions = true;
            this.UseDefaultRadioHint.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.UseDefaultRadioHint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.UseDefaultRadioHint.Name = "UseDefaultRadioHint";
            this.UseDefaultRadioHint.Size = new System.Drawing.Size(440, 13);
            this.UseDefaultRadioHint.TabIndex = 11;
            this.UseDefaultRadioHint.Text = "UseDefaultRadioHint";
            // 
            // UseCurrentRadio
            // 
            this.UseCurrentRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.UseCurrentRadio.Properties.RadioGroupIndex = 2;
            this.UseCurrentRadio.Name = "UseCurrentRadio";
            this.UseCurrentRadio.Size = new System.Drawing.Size(440, 19);
            this.UseCurrentRadio.TabIndex = 12;
            this.UseCurrentRadio.Text = "UseCurrentRadio";
            this.UseCurrentRadio.CheckedChanged += new System.EventHandler(this.TemplateRadio_CheckedChanged);
            // 
            // SelectTemplateRadio
            // 
            this.SelectTemplateRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.SelectTemplateRadio.Properties.RadioGroupIndex = 2;
            this.SelectTemplateRadio.Name = "SelectTemplateRadio";
            this.SelectTemplateRadio.Size = new System.Drawing.Size(440, 19);
            this.SelectTemplateRadio.TabIndex = 13;
            this.SelectTemplateRadio.Text = "SelectTemplateRadio";
            this.SelectTemplateRadio.CheckedChanged += new System.EventHandler(this.TemplateRadio_CheckedChanged);
            // 
            // TemplatePathLabel
            // 
            this.TemplatePathLabel.Name = "TemplatePathLabel";
            this.TemplatePathLabel.Size = new System.Drawing.Size(200, 13);
            this.TemplatePathLabel.TabIndex = 14;
            this.TemplatePathLabel.Text = "TemplatePathLabel";
            // 
            // TemplatePath
            // 
            this.TemplatePath.Appearance.Options.UseTextOptions = true;
            this.TemplatePath.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.TemplatePath.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.TemplatePath.Name = "TemplatePath";
            this.TemplatePath.Size = new System.Drawing.Size(440, 13);
            this.TemplatePath.TabIndex = 15;
            this.TemplatePath.Text = "TemplatePath";
            // 
            // SelectTemplateButton
            // 
            this.SelectTemplateButton.Name = "SelectTemplateButton";
            this.SelectTemplateButton.Size = new System.Drawing.Size(120, 23);
            this.SelectTemplateButton.TabIndex = 16;
            this.SelectTemplateButton.Text = "SelectTemplateButton";
            this.SelectTemplateButton.Click += new System.EventHandler(this.SelectTemplateButton_Click);
            // 
            // MakeDefaultCheck
            // 
            this.MakeDefaultCheck.Name = "MakeDefaultCheck";
            this.MakeDefaultCheck.Size = new System.Drawing.Size(440, 19);
            this.MakeDefaultCheck.TabIndex = 17;
            this.MakeDefaultCheck.Text = "MakeDefaultCheck";
            // 
            // NewPresentationImage
            // 
            this.NewPresentationImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.NewPresentationImage.TabStop = false;
            this.NewPresentationImage.Name = "NewPresentationImage";
            this.NewPresentationImage.Size = new System.Drawing.Size(320, 180);
            this.NewPresentationImage.TabIndex = 18;
            // 
            // CustomizeStylePanel
            // 
            this.CustomizeStylePanel.Controls.Add(this.NamePanel);
            this.CustomizeStylePanel.Controls.Add(this.BaseStyleLabel);
            this.CustomizeStylePanel.Controls.Add(this.BaseStyleHintLabel);
            this.CustomizeStylePanel.Controls.Add(this.BaseStylePanel);
            this.CustomizeStylePanel.Controls.Add(this.ContentAreaLabel);
            this.CustomizeStylePanel.Controls.Add(this.ContentAreaHintLabel);
            this.CustomizeStylePanel.Controls.Add(this.ContentAreaTable);
            this.CustomizeStylePanel.Controls.Add(this.MainColorsLabel);
            this.CustomizeStylePanel.Controls.Add(this.MainColorsHintLabel);
            this.CustomizeStylePanel.Controls.Add(this.MainColorsTable);
            this.CustomizeStylePanel.Controls.Add(this.labelControl5);
            this.CustomizeStylePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CustomizeStylePanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.CustomizeStylePanel.WrapContents = false;
            this.CustomizeStylePanel.Name = "CustomizeStylePanel";
            // 
            // NamePanel
            // 
            this.NamePanel.Controls.Add(this.NameLabel);
            this.NamePanel.Controls.Add(this.NameEdit);
            this.NamePanel.AutoSize = true;
            this.NamePanel.Name = "NamePanel";
            this.NamePanel.Size = new System.Drawing.Size(300, 24);
            // 
            // BaseStyleLabel
            // 
            this.BaseStyleLabel.Name = "BaseStyleLabel";
            this.BaseStyleLabel.Size = new System.Drawing.Size(200, 13);
            this.BaseStyleLabel.TabIndex = 19;
            this.BaseStyleLabel.Text = "BaseStyleLabel";
            // 
            // BaseStyleHintLabel
            // 
            this.BaseStyleHintLabel.Appearance.Options.UseTextOptions = true;
            this.BaseStyleHintLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.BaseStyleHintLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.BaseStyleHintLabel.Name = "BaseStyleHintLabel";
            this.BaseStyleHintLabel.Size = new System.Drawing.Size(440, 13);
            this.BaseStyleHintLabel.TabIndex = 20;
            this.BaseStyleHintLabel.Text = "BaseStyleHintLabel";
            // 
            // BaseStylePanel
            // 
            this.BaseStylePanel.AutoSize = true;
            this.BaseStylePanel.ColumnCount = 2;
            this.BaseStylePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.BaseStylePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.BaseStylePanel.Controls.Add(this.StyleLabel, 0, 0);
            this.BaseStylePanel.Controls.Add(this.StyleEdit, 1, 0);
            this.BaseStylePanel.Controls.Add(this.LayoutLabel, 0, 1);
            this.BaseStylePanel.Controls.Add(this.LayoutEdit, 1, 1);
            this.BaseStylePanel.Controls.Add(this.FontLabel, 0, 2);
            this.BaseStylePanel.Controls.Add(this.FontEdit, 1, 2);
            this.BaseStylePanel.Controls.Add(this.FontFarEastLabel, 0, 3);
            this.BaseStylePanel.Controls.Add(this.FontFarEastEdit, 1, 3);
            this.BaseStylePanel.Controls.Add(this.FontComplexScriptLabel, 0, 4);
            this.BaseStylePanel.Controls.Add(this.FontComplexScriptEdit, 1, 4);
            this.BaseStylePanel.Name = "BaseStylePanel";
            this.BaseStylePanel.RowCount = 5;
            this.BaseStylePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.BaseStylePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.BaseStylePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.BaseStylePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.BaseStylePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.BaseStylePanel.Size = new System.Drawing.Size(440, 130);
            // 
            // ContentAreaLabel
            // 
            this.ContentAreaLabel.Name = "ContentAreaLabel";
            this.ContentAreaLabel.Size = new System.Drawing.Size(200, 13);
            this.ContentAreaLabel.TabIndex = 21;
            this.ContentAreaLabel.Text = "ContentAreaLabel";
            // 
            // ContentAreaHintLabel
            // 
            this.ContentAreaHintLabel.Appearance.Options.UseTextOptions = true;
            this.ContentAreaHintLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.ContentAreaHintLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ContentAreaHintLabel.Name = "ContentAreaHintLabel";
            this.ContentAreaHintLabel.Size = new System.Drawing.Size(440, 13);
            this.ContentAreaHintLabel.TabIndex = 22;
            this.ContentAreaHintLabel.Text = "ContentAreaHintLabel";
            // 
            // ContentAreaTable
            // 
            this.ContentAreaTable.AutoSize = true;
            this.ContentAreaTable.ColumnCount = 4;
            this.ContentAreaTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ContentAreaTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ContentAreaTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ContentAreaTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ContentAreaTable.Controls.Add(this.LeftLabel, 0, 0);
            this.ContentAreaTable.Controls.Add(this.LeftEdit, 1, 0);
            this.ContentAreaTable.Controls.Add(this.TopLabel, 2, 0);
            this.ContentAreaTable.Controls.Add(this.TopEdit, 3, 0);
            this.ContentAreaTable.Controls.Add(this.WidthLabel, 0, 1);
            this.ContentAreaTable.Controls.Add(this.WidthEdit, 1, 1);
            this.ContentAreaTable.Controls.Add(this.HeightLabel, 2, 1);
            this.ContentAreaTable.Controls.Add(this.HeightEdit, 3, 1);
            this.ContentAreaTable.Controls.Add(this.IndividualUnit, 0, 2);
            this.ContentAreaTable.Controls.Add(this.ToggleGuidesButton, 1, 2);
            this.ContentAreaTable.Name = "ContentAreaTable";
            this.ContentAreaTable.RowCount = 3;
            this.ContentAreaTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ContentAreaTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ContentAreaTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ContentAreaTable.Size = new System.Drawing.Size(440, 78);
            // 
            // MainColorsLabel
            // 
            this.MainColorsLabel.Name = "MainColorsLabel";
            this.MainColorsLabel.Size = new System.Drawing.Size(200, 13);
            this.MainColorsLabel.TabIndex = 23;
            this.MainColorsLabel.Text = "MainColorsLabel";
            // 
            // MainColorsHintLabel
            // 
            this.MainColorsHintLabel.Appearance.Options.UseTextOptions = true;
            this.MainColorsHintLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.MainColorsHintLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.MainColorsHintLabel.Name = "MainColorsHintLabel";
            this.MainColorsHintLabel.Size = new System.Drawing.Size(440, 13);
            this.MainColorsHintLabel.TabIndex = 24;
            this.MainColorsHintLabel.Text = "MainColorsHintLabel";
            // 
            // MainColorsTable
            // 
            this.MainColorsTable.AutoSize = true;
            this.MainColorsTable.ColumnCount = 2;
            this.MainColorsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.MainColorsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.MainColorsTable.Controls.Add(this.FillColorLabel, 0, 0);
            this.MainColorsTable.Controls.Add(this.FillColorPalette, 1, 0);
            this.MainColorsTable.Controls.Add(this.FontColorLabel, 0, 1);
            this.MainColorsTable.Controls.Add(this.FontColorPalette, 1, 1);
            this.MainColorsTable.Controls.Add(this.TextColorLabel, 0, 2);
            this.MainColorsTable.Controls.Add(this.TextColorPalette, 1, 2);
            this.MainColorsTable.Name = "MainColorsTable";
            this.MainColorsTable.RowCount = 3;
            this.MainColorsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MainColorsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MainColorsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MainColorsTable.Size = new System.Drawing.Size(440, 78);
            // 
            // labelControl5
            // 
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(200, 13);
            this.labelControl5.TabIndex = 25;
            this.labelControl5.Text = "labelControl5";
            // 
            // NameLabel
            // 
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(200, 13);
            this.NameLabel.TabIndex = 26;
            this.NameLabel.Text = "NameLabel";
            // 
            // NameEdit
            // 
            this.NameEdit.Name = "NameEdit";
            this.NameEdit.Size = new System.Drawing.Size(240, 20);
            this.NameEdit.TabIndex = 27;
            this.NameEdit.Validating += new System.ComponentModel.CancelEventHandler(this.NameEdit_Validating);
            // 
            // StyleLabel
            // 
            this.StyleLabel.Name = "StyleLabel";
            this.StyleLabel.Size = new System.Drawing.Size(200, 13);
            this.StyleLabel.TabIndex = 28;
            this.StyleLabel.Text = "StyleLabel";
            // 
            // StyleEdit
            // 
            this.StyleEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.StyleEdit.Name = "StyleEdit";
            this.StyleEdit.Size = new System.Drawing.Size(240, 20);
            this.StyleEdit.TabIndex = 29;
            this.StyleEdit.SelectedIndexChanged += new System.EventHandler(this.StyleEdit_SelectedIndexChanged);
            // 
            // LayoutLabel
            // 
            this.LayoutLabel.Name = "LayoutLabel";
            this.LayoutLabel.Size = new System.Drawing.Size(200, 13);
            this.LayoutLabel.TabIndex = 30;
            this.LayoutLabel.Text = "LayoutLabel";
            // 
            // LayoutEdit
            // 
            this.LayoutEdit.Name = "LayoutEdit";
            this.LayoutEdit.Size = new System.Drawing.Size(240, 20);
            this.LayoutEdit.TabIndex = 31;
            this.LayoutEdit.EditValueChanged += new System.EventHandler(this.LayoutEdit_EditValueChanged);
            this.LayoutEdit.Properties.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.LayoutEdit_Properties_QueryDisplayText);
            // 
            // FontLabel
            // 
            this.FontLabel.Name = "FontLabel";
            this.FontLabel.Size = new System.Drawing.Size(200, 13);
            this.FontLabel.TabIndex = 32;
            this.FontLabel.Text = "FontLabel";
            // 
            // FontEdit
            // 
            this.FontEdit.Name = "FontEdit";
            this.FontEdit.Size = new System.Drawing.Size(240, 20);
            this.FontEdit.TabIndex = 33;
            this.FontEdit.SelectedIndexChanged += new System.EventHandler(this.FontEdit_SelectedIndexChanged);
            // 
            // FontFarEastLabel
            // 
            this.FontFarEastLabel.Name = "FontFarEastLabel";
            this.FontFarEastLabel.Size = new System.Drawing.Size(200, 13);
            this.FontFarEastLabel.TabIndex = 34;
            this.FontFarEastLabel.Text = "FontFarEastLabel";
            // 
            // FontFarEastEdit
            // 
            this.FontFarEastEdit.Name = "FontFarEastEdit";
            this.FontFarEastEdit.Size = new System.Drawing.Size(240, 20);
            this.FontFarEastEdit.TabIndex = 35;
            this.FontFarEastEdit.SelectedIndexChanged += new System.EventHandler(this.FontEdit_SelectedIndexChanged);
            // 
            // FontComplexScriptLabel
            // 
            this.FontComplexScriptLabel.Name = "FontComplexScriptLabel";
            this.FontComplexScriptLabel.Size = new System.Drawing.Size(200, 13);
            this.FontComplexScriptLabel.TabIndex = 36;
            this.FontComplexScriptLabel.Text = "FontComplexScriptLabel";
            // 
            // FontComplexScriptEdit
            // 
            this.FontComplexScriptEdit.Name = "FontComplexScriptEdit";
            this.FontComplexScriptEdit.Size = new System.Drawing.Size(240, 20);
            this.FontComplexScriptEdit.TabIndex = 37;
            this.FontComplexScriptEdit.SelectedIndexChanged += new System.EventHandler(this.FontEdit_SelectedIndexChanged);
            // 
            // LeftLabel
            // 
            this.LeftLabel.Name = "LeftLabel";
            this.LeftLabel.Size = new System.Drawing.Size(200, 13);
            this.LeftLabel.TabIndex = 38;
            this.LeftLabel.Text = "LeftLabel";
            // 
            // LeftEdit
            // 
            this.LeftEdit.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.LeftEdit.Name = "LeftEdit";
            this.LeftEdit.Size = new System.Drawing.Size(70, 20);
            this.LeftEdit.TabIndex = 39;
            this.LeftEdit.EditValueChanged += new System.EventHandler(this.DimensionEdit_EditValueChanged);
            // 
            // TopLabel
            // 
            this.TopLabel.Name = "TopLabel";
            this.TopLabel.Size = new System.Drawing.Size(200, 13);
            this.TopLabel.TabIndex = 40;
            this.TopLabel.Text = "TopLabel";
            // 
            // TopEdit
            // 
            this.TopEdit.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.TopEdit.Name = "TopEdit";
            this.TopEdit.Size = new System.Drawing.Size(70, 20);
            this.TopEdit.TabIndex = 41;
            this.TopEdit.EditValueChanged += new System.EventHandler(this.DimensionEdit_EditValueChanged);
            // 
            // WidthLabel
            // 
            this.WidthLabel.Name = "WidthLabel";
            this.WidthLabel.Size = new System.Drawing.Size(200, 13);
            this.WidthLabel.TabIndex = 42;
            this.WidthLabel.Text = "WidthLabel";
            // 
            // WidthEdit
            // 
            this.WidthEdit.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.WidthEdit.Name = "WidthEdit";
            this.WidthEdit.Size = new System.Drawing.Size(70, 20);
            this.WidthEdit.TabIndex = 43;
            this.WidthEdit.EditValueChanged += new System.EventHandler(this.DimensionEdit_EditValueChanged);
            // 
            // HeightLabel
            // 
            this.HeightLabel.Name = "HeightLabel";
            this.HeightLabel.Size = new System.Drawing.Size(200, 13);
            this.HeightLabel.TabIndex = 44;
            this.HeightLabel.Text = "HeightLabel";
            // 
            // HeightEdit
            // 
            this.HeightEdit.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.HeightEdit.Name = "HeightEdit";
            this.HeightEdit.Size = new System.Drawing.Size(70, 20);
            this.HeightEdit.TabIndex = 45;
            this.HeightEdit.EditValueChanged += new System.EventHandler(this.DimensionEdit_EditValueChanged);
            // 
            // IndividualUnit
            // 
            this.IndividualUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.IndividualUnit.EditValue = "cm";
            this.IndividualUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
            this.IndividualUnit.Name = "IndividualUnit";
            this.IndividualUnit.Size = new System.Drawing.Size(50, 20);
            this.IndividualUnit.TabIndex = 46;
            this.IndividualUnit.SelectedValueChanged += new System.EventHandler(this.IndividualUnit_SelectedValueChanged);
            // 
            // ToggleGuidesButton
            // 
            this.ToggleGuidesButton.Name = "ToggleGuidesButton";
            this.ToggleGuidesButton.Size = new System.Drawing.Size(120, 23);
            this.ToggleGuidesButton.TabIndex = 47;
            this.ToggleGuidesButton.Text = "ToggleGuidesButton";
            this.ToggleGuidesButton.Click += new System.EventHandler(this.ToggleGuidesButton_Click);
            // 
            // FillColorLabel
            // 
            this.FillColorLabel.Name = "FillColorLabel";
            this.FillColorLabel.Size = new System.Drawing.Size(200, 13);
            this.FillColorLabel.TabIndex = 48;
            this.FillColorLabel.Text = "FillColorLabel";
            // 
            // FillColorPalette
            // 
            this.FillColorPalette.AutoSize = true;
            this.FillColorPalette.Name = "FillColorPalette";
            this.FillColorPalette.Size = new System.Drawing.Size(300, 24);
            // 
            // FontColorLabel
            // 
            this.FontColorLabel.Name = "FontColorLabel";
            this.FontColorLabel.Size = new System.Drawing.Size(200, 13);
            this.FontColorLabel.TabIndex = 49;
            this.FontColorLabel.Text = "FontColorLabel";
            // 
            // FontColorPalette
            // 
            this.FontColorPalette.AutoSize = true;
            this.FontColorPalette.Name = "FontColorPalette";
            this.FontColorPalette.Size = new System.Drawing.Size(300, 24);
            // 
            // TextColorLabel
            // 
            this.TextColorLabel.Name = "TextColorLabel";
            this.TextColorLabel.Size = new System.Drawing.Size(200, 13);
            this.TextColorLabel.TabIndex = 50;
            this.TextColorLabel.Text = "TextColorLabel";
            // 
            // TextColorPalette
            // 
            this.TextColorPalette.AutoSize = true;
            this.TextColorPalette.Name = "TextColorPalette";
            this.TextColorPalette.Size = new System.Drawing.Size(300, 24);
            // 
            // CustomizeAgendaPanel
            // 
            this.CustomizeAgendaPanel.Controls.Add(this.AgendaLayoutLabel);
            this.CustomizeAgendaPanel.Controls.Add(this.AgendaLayoutEdit);
            this.CustomizeAgendaPanel.Controls.Add(this.AgendaAreaLabel);
            this.CustomizeAgendaPanel.Controls.Add(this.AgendaAreaHintLabel);
            this.CustomizeAgendaPanel.Controls.Add(this.AgendaAreaTable);
            this.CustomizeAgendaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CustomizeAgendaPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.CustomizeAgendaPanel.WrapContents = false;
            this.CustomizeAgendaPanel.Name = "CustomizeAgendaPanel";
            // 
            // AgendaLayoutLabel
            // 
            this.AgendaLayoutLabel.Name = "AgendaLayoutLabel";
            this.AgendaLayoutLabel.Size = new System.Drawing.Size(200, 13);
            this.AgendaLayoutLabel.TabIndex = 51;
            this.AgendaLayoutLabel.Text = "AgendaLayoutLabel";
            // 
            // AgendaLayoutEdit
            // 
            this.AgendaLayoutEdit.Name = "AgendaLayoutEdit";
            this.AgendaLayoutEdit.Size = new System.Drawing.Size(240, 20);
            this.AgendaLayoutEdit.TabIndex = 52;
            this.AgendaLayoutEdit.EditValueChanged += new System.EventHandler(this.LayoutEdit_EditValueChanged);
            this.AgendaLayoutEdit.Properties.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.LayoutEdit_Properties_QueryDisplayText);
            // 
            // AgendaAreaLabel
            // 
            this.AgendaAreaLabel.Name = "AgendaAreaLabel";
            this.AgendaAreaLabel.Size = new System.Drawing.Size(200, 13);
            this.AgendaAreaLabel.TabIndex = 53;
            this.AgendaAreaLabel.Text = "AgendaAreaLabel";
            // 
            // AgendaAreaHintLabel
            // 
            this.AgendaAreaHintLabel.Appearance.Options.UseTextOptions = true;
            this.AgendaAreaHintLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.AgendaAreaHintLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.AgendaAreaHintLabel.Name = "AgendaAreaHintLabel";
            this.AgendaAreaHintLabel.Size = new System.Drawing.Size(440, 13);
            this.AgendaAreaHintLabel.TabIndex = 54;
            this.AgendaAreaHintLabel.Text = "AgendaAreaHintLabel";
            // 
            // AgendaAreaTable
            // 
            this.AgendaAreaTable.AutoSize = true;
            this.AgendaAreaTable.ColumnCount = 4;
            this.AgendaAreaTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AgendaAreaTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AgendaAreaTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AgendaAreaTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AgendaAreaTable.Controls.Add(this.AgendaLeftLabel, 0, 0);
            this.AgendaAreaTable.Controls.Add(this.AgendaLeftEdit, 1, 0);
            this.AgendaAreaTable.Controls.Add(this.AgendaTopLabel, 2, 0);
            this.AgendaAreaTable.Controls.Add(this.AgendaTopEdit, 3, 0);
            this.AgendaAreaTable.Controls.Add(this.AgendaWidthLabel, 0, 1);
            this.AgendaAreaTable.Controls.Add(this.AgendaWidthEdit, 1, 1);
            this.AgendaAreaTable.Controls.Add(this.AgendaHeightLabel, 2, 1);
            this.AgendaAreaTable.Controls.Add(this.AgendaHeightEdit, 3, 1);
            this.AgendaAreaTable.Controls.Add(this.IndividualAgendaUnit, 0, 2);
            this.AgendaAreaTable.Controls.Add(this.ToggleAgendaGuidesButton, 1, 2);
            this.AgendaAreaTable.Name = "AgendaAreaTable";
            this.AgendaAreaTable.RowCount = 3;
            this.AgendaAreaTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.AgendaAreaTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.AgendaAreaTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.AgendaAreaTable.Size = new System.Drawing.Size(440, 78);
            // 
            // AgendaLeftLabel
            // 
            this.AgendaLeftLabel.Name = "AgendaLeftLabel";
            this.AgendaLeftLabel.Size = new System.Drawing.Size(200, 13);
            this.AgendaLeftLabel.TabIndex = 55;
            this.AgendaLeftLabel.Text = "AgendaLeftLabel";
            // 
            // AgendaLeftEdit
            // 
            this.AgendaLeftEdit.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.AgendaLeftEdit.Name = "AgendaLeftEdit";
            this.AgendaLeftEdit.Size = new System.Drawing.Size(70, 20);
            this.AgendaLeftEdit.TabIndex = 56;
            this.AgendaLeftEdit.EditValueChanged += new System.EventHandler(this.AgendaDimensionEdit_EditValueChanged);
            // 
            // AgendaTopLabel
            // 
            this.AgendaTopLabel.Name = "AgendaTopLabel";
            this.AgendaTopLabel.Size = new System.Drawing.Size(200, 13);
            this.AgendaTopLabel.TabIndex = 57;
            this.AgendaTopLabel.Text = "AgendaTopLabel";
            // 
            // AgendaTopEdit
            // 
            this.AgendaTopEdit.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.AgendaTopEdit.Name = "AgendaTopEdit";
            this.AgendaTopEdit.Size = new System.Drawing.Size(70, 20);
            this.AgendaTopEdit.TabIndex = 58;
            this.AgendaTopEdit.EditValueChanged += new System.EventHandler(this.AgendaDimensionEdit_EditValueChanged);
            // 
            // AgendaWidthLabel
            // 
            this.AgendaWidthLabel.Name = "AgendaWidthLabel";
            this.AgendaWidthLabel.Size = new System.Drawing.Size(200, 13);
            this.AgendaWidthLabel.TabIndex = 59;
            this.AgendaWidthLabel.Text = "AgendaWidthLabel";
            // 
            // AgendaWidthEdit
            // 
            this.AgendaWidthEdit.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.AgendaWidthEdit.Name = "AgendaWidthEdit";
            this.AgendaWidthEdit.Size = new System.Drawing.Size(70, 20);
            this.AgendaWidthEdit.TabIndex = 60;
            this.AgendaWidthEdit.EditValueChanged += new System.EventHandler(this.AgendaDimensionEdit_EditValueChanged);
            // 
            // AgendaHeightLabel
            // 
            this.AgendaHeightLabel.Name = "AgendaHeightLabel";
            this.AgendaHeightLabel.Size = new System.Drawing.Size(200, 13);
            this.AgendaHeightLabel.TabIndex = 61;
            this.AgendaHeightLabel.Text = "AgendaHeightLabel";
            // 
            // AgendaHeightEdit
            // 
            this.AgendaHeightEdit.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.AgendaHeightEdit.Name = "AgendaHeightEdit";
            this.AgendaHeightEdit.Size = new System.Drawing.Size(70, 20);
            this.AgendaHeightEdit.TabIndex = 62;
            this.AgendaHeightEdit.EditValueChanged += new System.EventHandler(this.AgendaDimensionEdit_EditValueChanged);
            // 
            // IndividualAgendaUnit
            // 
            this.IndividualAgendaUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.IndividualAgendaUnit.EditValue = "cm";
            this.IndividualAgendaUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
            this.IndividualAgendaUnit.Name = "IndividualAgendaUnit";
            this.IndividualAgendaUnit.Size = new System.Drawing.Size(50, 20);
            this.IndividualAgendaUnit.TabIndex = 63;
            this.IndividualAgendaUnit.SelectedValueChanged += new System.EventHandler(this.IndividualAgendaUnit_SelectedValueChanged);
            // 
            // ToggleAgendaGuidesButton
            // 
            this.ToggleAgendaGuidesButton.Name = "ToggleAgendaGuidesButton";
            this.ToggleAgendaGuidesButton.Size = new System.Drawing.Size(120, 23);
            this.ToggleAgendaGuidesButton.TabIndex = 64;
            this.ToggleAgendaGuidesButton.Text = "ToggleAgendaGuidesButton";
            this.ToggleAgendaGuidesButton.Click += new System.EventHandler(this.ToggleGuidesButton_Click);
            // 
            // ThankYouPanel
            // 
            this.ThankYouPanel.Controls.Add(this.ThankYouLabel);
            this.ThankYouPanel.Controls.Add(this.CreateNewLabel);
            this.ThankYouPanel.Controls.Add(this.ComeBackLabel);
            this.ThankYouPanel.Controls.Add(this.ThankYouScreenshot);
            this.ThankYouPanel.Controls.Add(this.ThankYouCorporateDesignLabel);
            this.ThankYouPanel.Controls.Add(this.ThankYouCorporateDesignHintLabel);
            this.ThankYouPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ThankYouPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.ThankYouPanel.WrapContents = false;
            this.ThankYouPanel.Name = "ThankYouPanel";
            // 
            // ThankYouLabel
            // 
            this.ThankYouLabel.Appearance.Options.UseTextOptions = true;
            this.ThankYouLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.ThankYouLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ThankYouLabel.Name = "ThankYouLabel";
            this.ThankYouLabel.Size = new System.Drawing.Size(440, 13);
            this.ThankYouLabel.TabIndex = 65;
            this.ThankYouLabel.Text = "ThankYouLabel";
            // 
            // CreateNewLabel
            // 
            this.CreateNewLabel.Appearance.Options.UseTextOptions = true;
            this.CreateNewLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.CreateNewLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.CreateNewLabel.Name = "CreateNewLabel";
            this.CreateNewLabel.Size = new System.Drawing.Size(440, 13);
            this.CreateNewLabel.TabIndex = 66;
            this.CreateNewLabel.Text = "CreateNewLabel";
            // 
            // ComeBackLabel
            // 
            this.ComeBackLabel.Appearance.Options.UseTextOptions = true;
            this.ComeBackLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.ComeBackLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ComeBackLabel.Name = "ComeBackLabel";
            this.ComeBackLabel.Size = new System.Drawing.Size(440, 13);
            this.ComeBackLabel.TabIndex = 67;
            this.ComeBackLabel.Text = "ComeBackLabel";
            // 
            // ThankYouScreenshot
            // 
            this.ThankYouScreenshot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ThankYouScreenshot.TabStop = false;
            this.ThankYouScreenshot.Name = "ThankYouScreenshot";
            this.ThankYouScreenshot.Size = new System.Drawing.Size(320, 180);
            this.ThankYouScreenshot.TabIndex = 68;
            // 
            // ThankYouCorporateDesignLabel
            // 
            this.ThankYouCorporateDesignLabel.Name = "ThankYouCorporateDesignLabel";
            this.ThankYouCorporateDesignLabel.Size = new System.Drawing.Size(200, 13);
            this.ThankYouCorporateDesignLabel.TabIndex = 69;
            this.ThankYouCorporateDesignLabel.Text = "ThankYouCorporateDesignLabel";
            // 
            // ThankYouCorporateDesignHintLabel
            // 
            this.ThankYouCorporateDesignHintLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ThankYouCorporateDesignHintLabel.Name = "ThankYouCorporateDesignHintLabel";
            this.ThankYouCorporateDesignHintLabel.Size = new System.Drawing.Size(440, 13);
            this.ThankYouCorporateDesignHintLabel.TabIndex = 70;
            this.ThankYouCorporateDesignHintLabel.Text = "ThankYouCorporateDesignHintLabel";
            // 
            // Delay
            // 
            this.Delay.Tick += new System.EventHandler(this.Delay_Tick);
            // 
            // QuickCustomizationForm
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(500, 640);
            this.Controls.Add(this.QuickCustomizationWizard);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuickCustomizationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuickCustomizationForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.QuickCustomizationForm_FormClosed);
            this.Shown += new System.EventHandler(this.QuickCustomizationForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.QuickCustomizationWizard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CustomizeNowRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AskLaterRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DoNotAskAgainRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseDefaultRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseCurrentRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SelectTemplateRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MakeDefaultCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewPresentationImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StyleEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontFarEastEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontComplexScriptEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IndividualUnit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaLayoutEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaLeftEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaTopEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaWidthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaHeightEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IndividualAgendaUnit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ThankYouScreenshot)).EndInit();
            this.ThankYouPanel.ResumeLayout(false);
            this.ThankYouPanel.PerformLayout();
            this.AgendaAreaTable.ResumeLayout(false);
            this.AgendaAreaTable.PerformLayout();
            this.CustomizeAgendaPanel.ResumeLayout(false);
            this.CustomizeAgendaPanel.PerformLayout();
            this.TextColorPalette.ResumeLayout(false);
            this.TextColorPalette.PerformLayout();
            this.FontColorPalette.ResumeLayout(false);
            this.FontColorPalette.PerformLayout();
            this.FillColorPalette.ResumeLayout(false);
            this.FillColorPalette.PerformLayout();
            this.MainColorsTable.ResumeLayout(false);
            this.MainColorsTable.PerformLayout();
            this.ContentAreaTable.ResumeLayout(false);
            this.ContentAreaTable.PerformLayout();
            this.BaseStylePanel.ResumeLayout(false);
            this.BaseStylePanel.PerformLayout();
            this.NamePanel.ResumeLayout(false);
            this.NamePanel.PerformLayout();
            this.CustomizeStylePanel.ResumeLayout(false);
            this.CustomizeStylePanel.PerformLayout();
            this.SelectTemplatePanel.ResumeLayout(false);
            this.SelectTemplatePanel.PerformLayout();
            this.WelcomePanel.ResumeLayout(false);
            this.WelcomePanel.PerformLayout();
            this.WelcomePage.ResumeLayout(false);
            this.SelectTemplatePage.ResumeLayout(false);
            this.CustomizeStylePage.ResumeLayout(false);
            this.CustomizeAgendaPage.ResumeLayout(false);
            this.ThankYouPage.ResumeLayout(false);
            this.QuickCustomizationWizard.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
