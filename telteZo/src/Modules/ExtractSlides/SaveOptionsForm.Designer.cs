using DevExpress.LookAndFeel;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;
using Microsoft.Web.WebView2.WinForms;

namespace telteZo.Modules.ExtractSlides
{
    public partial class SaveOptionsForm : XtraForm
    {
        private void InitializeComponent()
        {
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.PptxRadio = new DevExpress.XtraEditors.CheckEdit();
            this.PdfRadio = new DevExpress.XtraEditors.CheckEdit();
            this.ProtectedPdfRadio = new DevExpress.XtraEditors.CheckEdit();
            this.FileRadio = new DevExpress.XtraEditors.CheckEdit();
            this.DateLabel = new DevExpress.XtraEditors.LabelControl();
            this.TimeLabel = new DevExpress.XtraEditors.LabelControl();
            this.VersionLabel = new DevExpress.XtraEditors.LabelControl();
            this.TopicLabel = new DevExpress.XtraEditors.LabelControl();
            this.DescriptionLabel = new DevExpress.XtraEditors.LabelControl();
            this.InitialsLabel = new DevExpress.XtraEditors.LabelControl();
            this.FileNamePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.FileNameLabel = new DevExpress.XtraEditors.LabelControl();
            this.ExpandCollapseIcon = new System.Windows.Forms.PictureBox();
            this.DetailsLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProjectLabel = new DevExpress.XtraEditors.LabelControl();
            this.ProjectEdit = new DevExpress.XtraEditors.TextEdit();
            this.DateEdit = new DevExpress.XtraEditors.DateEdit();
            this.AutoDateCheck = new DevExpress.XtraEditors.CheckEdit();
            this.TimeEdit = new DevExpress.XtraEditors.TimeEdit();
            this.AutoTimeCheck = new DevExpress.XtraEditors.CheckEdit();
            this.TopicEdit = new DevExpress.XtraEditors.TextEdit();
            this.DescriptionEdit = new DevExpress.XtraEditors.TextEdit();
            this.VersionEdit = new DevExpress.XtraEditors.SpinEdit();
            this.AutoVersionCheck = new DevExpress.XtraEditors.CheckEdit();
            this.OfficeLabel = new DevExpress.XtraEditors.LabelControl();
            this.OfficeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.InitialsEdit = new DevExpress.XtraEditors.TextEdit();
            this.FileNameEdit = new DevExpress.XtraEditors.TextEdit();
            this.LocationLabel = new DevExpress.XtraEditors.LabelControl();
            this.FileIcon = new System.Windows.Forms.PictureBox();
            this.ClipboardIcon = new System.Windows.Forms.PictureBox();
            this.ClipboardRadio = new DevExpress.XtraEditors.CheckEdit();
            this.EmailIcon = new System.Windows.Forms.PictureBox();
            this.EmailRadio = new DevExpress.XtraEditors.CheckEdit();
            this.LocationEdit = new DevExpress.XtraEditors.LabelControl();
            this.BrowseButton = new DevExpress.XtraEditors.SimpleButton();
            this.Tabs = new DevExpress.XtraTab.XtraTabControl();
            this.OptionsPage = new DevExpress.XtraTab.XtraTabPage();
            this.PdfIcon2 = new System.Windows.Forms.PictureBox();
            this.PptxIcon2 = new System.Windows.Forms.PictureBox();
            this.PptxAndPdfRadio = new DevExpress.XtraEditors.CheckEdit();
            this.ProtectedPdfIcon = new System.Windows.Forms.PictureBox();
            this.PdfIcon = new System.Windows.Forms.PictureBox();
            this.PptxIcon = new System.Windows.Forms.PictureBox();
            this.FileFormatLabel = new DevExpress.XtraEditors.LabelControl();
            this.RangeLabel = new DevExpress.XtraEditors.LabelControl();
            this.CompletePresentationRadio = new DevExpress.XtraEditors.CheckEdit();
            this.SelectedSlidesRadio = new DevExpress.XtraEditors.CheckEdit();
            this.VisibleSlidesCheck = new DevExpress.XtraEditors.CheckEdit();
            this.FilterByLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.FilterByLayoutCheck = new DevExpress.XtraEditors.CheckEdit();
            this.LayoutEdit = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.CheckPage = new DevExpress.XtraTab.XtraTabPage();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.CheckButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SelectAllButton = new DevExpress.XtraEditors.SimpleButton();
            this.ClearButton = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.SettingsGrid = new DevExpress.XtraGrid.GridControl();
            this.SettingsView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.SettingsCategoryColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SettingsActiveColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ActiveEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.SettingsNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LevelEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
            this.EmptyEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.SettingsEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.AutoFixCheckedEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.AutoFixUncheckedEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.PropertiesPage = new DevExpress.XtraTab.XtraTabPage();
            this.ClearPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ClearAllButton = new DevExpress.XtraEditors.SimpleButton();
            this.PropertiesTable = new System.Windows.Forms.TableLayoutPanel();
            this.KeywordsLabel = new DevExpress.XtraEditors.LabelControl();
            this.CommentsLabel = new DevExpress.XtraEditors.LabelControl();
            this.CategoryLabel = new DevExpress.XtraEditors.LabelControl();
            this.KeywordsEdit = new DevExpress.XtraEditors.TextEdit();
            this.CommentsEdit = new DevExpress.XtraEditors.TextEdit();
            this.ContentStatusEdit = new DevExpress.XtraEditors.TextEdit();
            this.ContentStatusLabel = new DevExpress.XtraEditors.LabelControl();
            this.SubjectLabel = new DevExpress.XtraEditors.LabelControl();
            this.SubjectEdit = new DevExpress.XtraEditors.TextEdit();
            this.TitleLabel = new DevExpress.XtraEditors.LabelControl();
            this.TitleEdit = new DevExpress.XtraEditors.TextEdit();
            this.ContentsLabel = new DevExpress.XtraEditors.LabelControl();
            this.CategoryEdit = new DevExpress.XtraEditors.TextEdit();
            this.DocumentLabel = new DevExpress.XtraEditors.LabelControl();
            this.CreationDateLabel = new DevExpress.XtraEditors.LabelControl();
            this.RevisionNumberLabel = new DevExpress.XtraEditors.LabelControl();
            this.CreationDatePropertyPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CreationDatePropertyDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.CreationDatePropertyTimeEdit = new DevExpress.XtraEditors.TimeEdit();
            this.RevisionNumberEdit = new DevExpress.XtraEditors.SpinEdit();
            this.OrganizationLabel = new DevExpress.XtraEditors.LabelControl();
            this.CompanyLabel = new DevExpress.XtraEditors.LabelControl();
            this.ManagerLabel = new DevExpress.XtraEditors.LabelControl();
            this.AuthorLabel = new DevExpress.XtraEditors.LabelControl();
            this.LastAuthorLabel = new DevExpress.XtraEditors.LabelControl();
            this.HyperlinkBaseLabel = new DevExpress.XtraEditors.LabelControl();
            this.CompanyEdit = new DevExpress.XtraEditors.TextEdit();
            this.ManagerEdit = new DevExpress.XtraEditors.TextEdit();
            this.AuthorEdit = new DevExpress.XtraEditors.TextEdit();
            this.LastAuthorEdit = new DevExpress.XtraEditors.TextEdit();
            this.HyperlinkBaseEdit = new DevExpress.XtraEditors.TextEdit();
            this.DefaultsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.LoadDefaultsButton = new DevExpress.XtraEditors.SimpleButton();
            this.SaveDefaultsButton = new DevExpress.XtraEditors.SimpleButton();
            this.AdvancedPage = new DevExpress.XtraTab.XtraTabPage();
            this.AdvancedTable = new System.Windows.Forms.TableLayoutPanel();
            this.SectionsEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.SpeakerNotesCheck = new DevExpress.XtraEditors.CheckEdit();
            this.ExtractLabel = new DevExpress.XtraEditors.LabelControl();
            this.SpeakerNotesLabel = new DevExpress.XtraEditors.LabelControl();
            this.AgendaCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AgendaLabel = new DevExpress.XtraEditors.LabelControl();
            this.SectionsLabel = new DevExpress.XtraEditors.LabelControl();
            this.HiddenObjectsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.HiddenObjectsLabel = new DevExpress.XtraEditors.LabelControl();
            this.AlternativeTextsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AlternativeTextsLabel = new DevExpress.XtraEditors.LabelControl();
            this.DefaultCompleteSpeakerNotesCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DefaultSpeakerNotesCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DefaultCompleteAgendaCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DefaultAgendaCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DefaultCompleteHiddenObjectsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DefaultHiddenObjectsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DefaultCompleteAlternativeTextsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DefaultAlternativeTextsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DeleteLabel = new DevExpress.XtraEditors.LabelControl();
            this.CompleteLabel = new DevExpress.XtraEditors.LabelControl();
            this.DefaultCompleteSectionsEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.DefaultSectionsEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.DefaultSettingsLabel = new DevExpress.XtraEditors.LabelControl();
            this.CurrentLabel = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PptxRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PdfRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProtectedPdfRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileRadio.Properties)).BeginInit();
            this.FileNamePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExpandCollapseIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProjectEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoDateCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoTimeCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopicEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VersionEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoVersionCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialsEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileNameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Tabs)).BeginInit();
            this.Tabs.SuspendLayout();
            this.OptionsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PdfIcon2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PptxIcon2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PptxAndPdfRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProtectedPdfIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PdfIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PptxIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompletePresentationRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SelectedSlidesRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VisibleSlidesCheck.Properties)).BeginInit();
            this.FilterByLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilterByLayoutCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutEdit.Properties)).BeginInit();
            this.CheckPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
            this.CheckButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ActiveEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LevelEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmptyEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoFixCheckedEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoFixUncheckedEdit)).BeginInit();
            this.PropertiesPage.SuspendLayout();
            this.ClearPanel.SuspendLayout();
            this.PropertiesTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.KeywordsEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommentsEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContentStatusEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SubjectEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TitleEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CategoryEdit.Properties)).BeginInit();
            this.CreationDatePropertyPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CreationDatePropertyDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CreationDatePropertyDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CreationDatePropertyTimeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RevisionNumberEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ManagerEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AuthorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastAuthorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HyperlinkBaseEdit.Properties)).BeginInit();
            this.DefaultsPanel.SuspendLayout();
            this.AdvancedPage.SuspendLayout();
            this.AdvancedTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SectionsEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeakerNotesCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HiddenObjectsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AlternativeTextsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteSpeakerNotesCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultSpeakerNotesCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteAgendaCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultAgendaCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteHiddenObjectsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultHiddenObjectsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteAlternativeTextsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultAlternativeTextsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteSectionsEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultSectionsEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(13, 374);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(668, 23);
            this.ButtonPanel.TabIndex = 10;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(606, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 19;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(496, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 18;
            this.OkButton.Text = "&OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Logo
            // 
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(620, 11);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 11;
            this.Logo.TabStop = false;
            // 
            // PptxRadio
            // 
            this.PptxRadio.EditValue = true;
            this.PptxRadio.Location = new System.Drawing.Point(48, 27);
            this.PptxRadio.Margin = new System.Windows.Forms.Padding(0);
            this.PptxRadio.Name = "PptxRadio";
            this.PptxRadio.Properties.Caption = "PowerPoint Presentation (*.pptx)";
            this.PptxRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.PptxRadio.Properties.RadioGroupIndex = 0;
            this.PptxRadio.Size = new System.Drawing.Size(275, 19);
            this.PptxRadio.TabIndex = 1;
            this.PptxRadio.CheckedChanged += new System.EventHandler(this.FileFormat_CheckedChanged);
            // 
            // PdfRadio
            // 
            this.PdfRadio.Location = new System.Drawing.Point(48, 46);
            this.PdfRadio.Margin = new System.Windows.Forms.Padding(0);
            this.PdfRadio.Name = "PdfRadio";
            this.PdfRadio.Properties.Caption = "PDF (*.pdf)";
            this.PdfRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.PdfRadio.Properties.RadioGroupIndex = 0;
            this.PdfRadio.Size = new System.Drawing.Size(275, 19);
            this.PdfRadio.TabIndex = 2;
            this.PdfRadio.TabStop = false;
            this.PdfRadio.CheckedChanged += new System.EventHandler(this.FileFormat_CheckedChanged);
            // 
            // ProtectedPdfRadio
            // 
            this.ProtectedPdfRadio.Location = new System.Drawing.Point(48, 84);
            this.ProtectedPdfRadio.Margin = new System.Windows.Forms.Padding(0);
            this.ProtectedPdfRadio.Name = "ProtectedPdfRadio";
            this.ProtectedPdfRadio.Properties.Caption = "Protected PDF (*.pdf)";
            this.ProtectedPdfRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ProtectedPdfRadio.Properties.RadioGroupIndex = 0;
            this.ProtectedPdfRadio.Size = new System.Drawing.Size(275, 19);
            this.ProtectedPdfRadio.TabIndex = 3;
            this.ProtectedPdfRadio.TabStop = false;
            this.ProtectedPdfRadio.CheckedChanged += new System.EventHandler(this.FileFormat_CheckedChanged);
            // 
            // FileRadio
            // 
            this.FileRadio.EditValue = true;
            this.FileRadio.Location = new System.Drawing.Point(84, 159);
            this.FileRadio.Margin = new System.Windows.Forms.Padding(3, 9, 0, 0);
            this.FileRadio.Name = "FileRadio";
            this.FileRadio.Properties.Caption = "File";
            this.FileRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.FileRadio.Properties.RadioGroupIndex = 2;
            this.FileRadio.Size = new System.Drawing.Size(111, 19);
            this.FileRadio.TabIndex = 14;
            this.FileRadio.CheckedChanged += new System.EventHandler(this.Location_CheckedChanged);
            // 
            // DateLabel
            // 
            this.DateLabel.Location = new System.Drawing.Point(167, 26);
            this.DateLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.DateLabel.Name = "DateLabel";
            this.DateLabel.Size = new System.Drawing.Size(23, 13);
            this.DateLabel.TabIndex = 19;
            this.DateLabel.Text = "Date";
            this.DateLabel.Visible = false;
            // 
            // TimeLabel
            // 
            this.TimeLabel.Location = new System.Drawing.Point(378, 26);
            this.TimeLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.TimeLabel.Name = "TimeLabel";
            this.TimeLabel.Size = new System.Drawing.Size(22, 13);
            this.TimeLabel.TabIndex = 19;
            this.TimeLabel.Text = "Time";
            this.TimeLabel.Visible = false;
            // 
            // VersionLabel
            // 
            this.VersionLabel.Location = new System.Drawing.Point(0, 104);
            this.VersionLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(35, 13);
            this.VersionLabel.TabIndex = 19;
            this.VersionLabel.Text = "Version";
            this.VersionLabel.Visible = false;
            // 
            // TopicLabel
            // 
            this.TopicLabel.Location = new System.Drawing.Point(0, 52);
            this.TopicLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.TopicLabel.Name = "TopicLabel";
            this.TopicLabel.Size = new System.Drawing.Size(25, 13);
            this.TopicLabel.TabIndex = 19;
            this.TopicLabel.Text = "Topic";
            this.TopicLabel.Visible = false;
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Location = new System.Drawing.Point(0, 78);
            this.DescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(53, 13);
            this.DescriptionLabel.TabIndex = 19;
            this.DescriptionLabel.Text = "Description";
            this.DescriptionLabel.Visible = false;
            // 
            // InitialsLabel
            // 
            this.InitialsLabel.Location = new System.Drawing.Point(322, 104);
            this.InitialsLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.InitialsLabel.Name = "InitialsLabel";
            this.InitialsLabel.Size = new System.Drawing.Size(31, 13);
            this.InitialsLabel.TabIndex = 19;
            this.InitialsLabel.Text = "Initials";
            this.InitialsLabel.Visible = false;
            // 
            // FileNamePanel
            // 
            this.FileNamePanel.Controls.Add(this.FileNameLabel);
            this.FileNamePanel.Controls.Add(this.ExpandCollapseIcon);
            this.FileNamePanel.Controls.Add(this.DetailsLabel);
            this.FileNamePanel.Controls.Add(this.ProjectLabel);
            this.FileNamePanel.Controls.Add(this.ProjectEdit);
            this.FileNamePanel.Controls.Add(this.DateLabel);
            this.FileNamePanel.Controls.Add(this.DateEdit);
            this.FileNamePanel.Controls.Add(this.AutoDateCheck);
            this.FileNamePanel.Controls.Add(this.TimeLabel);
            this.FileNamePanel.Controls.Add(this.TimeEdit);
            this.FileNamePanel.Controls.Add(this.AutoTimeCheck);
            this.FileNamePanel.Controls.Add(this.TopicLabel);
            this.FileNamePanel.Controls.Add(this.TopicEdit);
            this.FileNamePanel.Controls.Add(this.DescriptionLabel);
            this.FileNamePanel.Controls.Add(this.DescriptionEdit);
            this.FileNamePanel.Controls.Add(this.VersionLabel);
            this.FileNamePanel.Controls.Add(this.VersionEdit);
            this.FileNamePanel.Controls.Add(this.AutoVersionCheck);
            this.FileNamePanel.Controls.Add(this.OfficeLabel);
            this.FileNamePanel.Controls.Add(this.OfficeEdit);
            this.FileNamePanel.Controls.Add(this.InitialsLabel);
            this.FileNamePanel.Controls.Add(this.InitialsEdit);
            this.FileNamePanel.Controls.Add(this.FileNameEdit);
            this.FileNamePanel.Controls.Add(this.LocationLabel);
            this.FileNamePanel.Controls.Add(this.FileIcon);
            this.FileNamePanel.Controls.Add(this.FileRadio);
            this.FileNamePanel.Controls.Add(this.ClipboardIcon);
            this.FileNamePanel.Controls.Add(this.ClipboardRadio);
            this.FileNamePanel.Controls.Add(this.EmailIcon);
            this.FileNamePanel.Controls.Add(this.EmailRadio);
            this.FileNamePanel.Controls.Add(this.LocationEdit);
            this.FileNamePanel.Controls.Add(this.BrowseButton);
            this.FileNamePanel.Location = new System.Drawing.Point(12, 104);
            this.FileNamePanel.Margin = new System.Windows.Forms.Padding(0);
            this.FileNamePanel.Name = "FileNamePanel";
            this.FileNamePanel.Size = new System.Drawing.Size(640, 208);
            this.FileNamePanel.TabIndex = 20;
            // 
            // FileNameLabel
            // 
            this.FileNameLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FileNameLabel.Appearance.Options.UseFont = true;
            this.FileNameLabel.Location = new System.Drawing.Point(0, 6);
            this.FileNameLabel.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.FileNameLabel.Name = "FileNameLabel";
            this.FileNameLabel.Size = new System.Drawing.Size(52, 13);
            this.FileNameLabel.TabIndex = 19;
            this.FileNameLabel.Text = "File Name";
            // 
            // ExpandCollapseIcon
            // 
            this.ExpandCollapseIcon.Location = new System.Drawing.Point(55, 4);
            this.ExpandCollapseIcon.Margin = new System.Windows.Forms.Padding(3, 4, 0, 0);
            this.ExpandCollapseIcon.Name = "ExpandCollapseIcon";
            this.ExpandCollapseIcon.Size = new System.Drawing.Size(16, 16);
            this.ExpandCollapseIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ExpandCollapseIcon.TabIndex = 21;
            this.ExpandCollapseIcon.TabStop = false;
            this.ExpandCollapseIcon.Click += new System.EventHandler(this.ExpandCollapseIcon_Click);
            this.ExpandCollapseIcon.MouseEnter += new System.EventHandler(this.ExpandCollapseIcon_MouseEnter);
            this.ExpandCollapseIcon.MouseLeave += new System.EventHandler(this.ExpandCollapseIcon_MouseLeave);
            // 
            // DetailsLabel
            // 
            this.DetailsLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(185)))), ((int)(((byte)(185)))));
            this.DetailsLabel.Appearance.Options.UseForeColor = true;
            this.FileNamePanel.SetFlowBreak(this.DetailsLabel, true);
            this.DetailsLabel.Location = new System.Drawing.Point(71, 6);
            this.DetailsLabel.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.DetailsLabel.Name = "DetailsLabel";
            this.DetailsLabel.Size = new System.Drawing.Size(61, 13);
            this.DetailsLabel.TabIndex = 19;
            this.DetailsLabel.Text = "Show Details";
            this.DetailsLabel.Click += new System.EventHandler(this.ExpandCollapseIcon_Click);
            this.DetailsLabel.MouseEnter += new System.EventHandler(this.ExpandCollapseIcon_MouseEnter);
            this.DetailsLabel.MouseLeave += new System.EventHandler(this.ExpandCollapseIcon_MouseLeave);
            // 
            // ProjectLabel
            // 
            this.ProjectLabel.Location = new System.Drawing.Point(0, 26);
            this.ProjectLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.ProjectLabel.Name = "ProjectLabel";
            this.ProjectLabel.Size = new System.Drawing.Size(34, 13);
            this.ProjectLabel.TabIndex = 19;
            this.ProjectLabel.Text = "Project";
            this.ProjectLabel.Visible = false;
            // 
            // ProjectEdit
            // 
            this.ProjectEdit.EditValue = "";
            this.ProjectEdit.Location = new System.Drawing.Point(40, 23);
            this.ProjectEdit.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.ProjectEdit.Name = "ProjectEdit";
            this.ProjectEdit.Properties.EditValueChangedDelay = 1;
            this.ProjectEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.ProjectEdit.Properties.Mask.EditMask = "[^_<>:\"/\\\\|\\?\\*]*";
            this.ProjectEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.ProjectEdit.Properties.Mask.ShowPlaceHolders = false;
            this.ProjectEdit.Properties.EditValueChanged += new System.EventHandler(this.FileName_EditValueChanged);
            this.ProjectEdit.Properties.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            this.ProjectEdit.Size = new System.Drawing.Size(107, 20);
            this.ProjectEdit.TabIndex = 9;
            this.ProjectEdit.Visible = false;
            this.ProjectEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            // 
            // DateEdit
            // 
            this.DateEdit.EditValue = null;
            this.DateEdit.Enabled = false;
            this.DateEdit.Location = new System.Drawing.Point(196, 23);
            this.DateEdit.Name = "DateEdit";
            this.DateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DateEdit.Properties.EditValueChangedDelay = 1;
            this.DateEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.DateEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.DateEdit.Size = new System.Drawing.Size(100, 20);
            this.DateEdit.TabIndex = 7;
            this.DateEdit.Visible = false;
            this.DateEdit.EditValueChanged += new System.EventHandler(this.FileName_EditValueChanged);
            this.DateEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            // 
            // AutoDateCheck
            // 
            this.AutoDateCheck.EditValue = true;
            this.AutoDateCheck.Location = new System.Drawing.Point(302, 23);
            this.AutoDateCheck.Margin = new System.Windows.Forms.Padding(3, 3, 20, 0);
            this.AutoDateCheck.Name = "AutoDateCheck";
            this.AutoDateCheck.Properties.Caption = "Auto";
            this.AutoDateCheck.Size = new System.Drawing.Size(56, 19);
            this.AutoDateCheck.TabIndex = 12;
            this.AutoDateCheck.TabStop = false;
            this.AutoDateCheck.Visible = false;
            this.AutoDateCheck.CheckedChanged += new System.EventHandler(this.AutoDateCheck_CheckedChanged);
            // 
            // TimeEdit
            // 
            this.TimeEdit.EditValue = new System.DateTime(2015, 4, 8, 0, 0, 0, 0);
            this.TimeEdit.Enabled = false;
            this.TimeEdit.Location = new System.Drawing.Point(406, 23);
            this.TimeEdit.Name = "TimeEdit";
            this.TimeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.TimeEdit.Properties.EditValueChangedDelay = 1;
            this.TimeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.TimeEdit.Size = new System.Drawing.Size(65, 20);
            this.TimeEdit.TabIndex = 8;
            this.TimeEdit.Visible = false;
            this.TimeEdit.EditValueChanged += new System.EventHandler(this.FileName_EditValueChanged);
            this.TimeEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            // 
            // AutoTimeCheck
            // 
            this.AutoTimeCheck.EditValue = true;
            this.FileNamePanel.SetFlowBreak(this.AutoTimeCheck, true);
            this.AutoTimeCheck.Location = new System.Drawing.Point(477, 23);
            this.AutoTimeCheck.Margin = new System.Windows.Forms.Padding(3, 3, 20, 0);
            this.AutoTimeCheck.Name = "AutoTimeCheck";
            this.AutoTimeCheck.Properties.Caption = "Auto";
            this.AutoTimeCheck.Size = new System.Drawing.Size(56, 19);
            this.AutoTimeCheck.TabIndex = 12;
            this.AutoTimeCheck.TabStop = false;
            this.AutoTimeCheck.Visible = false;
            this.AutoTimeCheck.CheckedChanged += new System.EventHandler(this.AutoTimeCheck_CheckedChanged);
            // 
            // TopicEdit
            // 
            this.FileNamePanel.SetFlowBreak(this.TopicEdit, true);
            this.TopicEdit.Location = new System.Drawing.Point(31, 49);
            this.TopicEdit.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.TopicEdit.Name = "TopicEdit";
            this.TopicEdit.Properties.EditValueChangedDelay = 1;
            this.TopicEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.TopicEdit.Properties.Mask.EditMask = "[^_<>:\"/\\\\|\\?\\*]*";
            this.TopicEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.TopicEdit.Properties.Mask.ShowPlaceHolders = false;
            this.TopicEdit.Properties.EditValueChanged += new System.EventHandler(this.FileName_EditValueChanged);
            this.TopicEdit.Properties.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            this.TopicEdit.Size = new System.Drawing.Size(116, 20);
            this.TopicEdit.TabIndex = 9;
            this.TopicEdit.Visible = false;
            this.TopicEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            // 
            // DescriptionEdit
            // 
            this.FileNamePanel.SetFlowBreak(this.DescriptionEdit, true);
            this.DescriptionEdit.Location = new System.Drawing.Point(59, 75);
            this.DescriptionEdit.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.DescriptionEdit.Name = "DescriptionEdit";
            this.DescriptionEdit.Properties.EditValueChangedDelay = 1;
            this.DescriptionEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.DescriptionEdit.Properties.Mask.EditMask = "[^_<>:\"/\\\\|\\?\\*]*";
            this.DescriptionEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.DescriptionEdit.Properties.Mask.ShowPlaceHolders = false;
            this.DescriptionEdit.Properties.EditValueChanged += new System.EventHandler(this.FileName_EditValueChanged);
            this.DescriptionEdit.Properties.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            this.DescriptionEdit.Size = new System.Drawing.Size(115, 20);
            this.DescriptionEdit.TabIndex = 10;
            this.DescriptionEdit.Visible = false;
            this.DescriptionEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            // 
            // VersionEdit
            // 
            this.VersionEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.VersionEdit.Enabled = false;
            this.VersionEdit.Location = new System.Drawing.Point(41, 101);
            this.VersionEdit.Name = "VersionEdit";
            this.VersionEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.VersionEdit.Properties.EditValueChangedDelay = 1;
            this.VersionEdit.Properties.IsFloatValue = false;
            this.VersionEdit.Properties.Mask.EditMask = "f0";
            this.VersionEdit.Properties.MaxLength = 4;
            this.VersionEdit.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.VersionEdit.Size = new System.Drawing.Size(47, 20);
            this.VersionEdit.TabIndex = 11;
            this.VersionEdit.Visible = false;
            this.VersionEdit.EditValueChanged += new System.EventHandler(this.FileName_EditValueChanged);
            this.VersionEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            // 
            // AutoVersionCheck
            // 
            this.AutoVersionCheck.EditValue = true;
            this.AutoVersionCheck.Location = new System.Drawing.Point(94, 101);
            this.AutoVersionCheck.Margin = new System.Windows.Forms.Padding(3, 3, 20, 0);
            this.AutoVersionCheck.Name = "AutoVersionCheck";
            this.AutoVersionCheck.Properties.Caption = "Auto";
            this.AutoVersionCheck.Size = new System.Drawing.Size(53, 19);
            this.AutoVersionCheck.TabIndex = 12;
            this.AutoVersionCheck.TabStop = false;
            this.AutoVersionCheck.Visible = false;
            this.AutoVersionCheck.CheckedChanged += new System.EventHandler(this.AutoVersionCheck_CheckedChanged);
            // 
            // OfficeLabel
            // 
            this.OfficeLabel.Location = new System.Drawing.Point(167, 104);
            this.OfficeLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.OfficeLabel.Name = "OfficeLabel";
            this.OfficeLabel.Size = new System.Drawing.Size(29, 13);
            this.OfficeLabel.TabIndex = 19;
            this.OfficeLabel.Text = "Office";
            this.OfficeLabel.Visible = false;
            // 
            // OfficeEdit
            // 
            this.OfficeEdit.Location = new System.Drawing.Point(202, 101);
            this.OfficeEdit.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.OfficeEdit.Name = "OfficeEdit";
            this.OfficeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.OfficeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.OfficeEdit.Size = new System.Drawing.Size(100, 20);
            this.OfficeEdit.TabIndex = 6;
            this.OfficeEdit.Visible = false;
            this.OfficeEdit.EditValueChanged += new System.EventHandler(this.FileName_EditValueChanged);
            // 
            // InitialsEdit
            // 
            this.FileNamePanel.SetFlowBreak(this.InitialsEdit, true);
            this.InitialsEdit.Location = new System.Drawing.Point(359, 101);
            this.InitialsEdit.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.InitialsEdit.Name = "InitialsEdit";
            this.InitialsEdit.Properties.EditValueChangedDelay = 1;
            this.InitialsEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.InitialsEdit.Properties.Mask.EditMask = "[A-Z]{2,4}";
            this.InitialsEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.InitialsEdit.Properties.Mask.ShowPlaceHolders = false;
            this.InitialsEdit.Size = new System.Drawing.Size(56, 20);
            this.InitialsEdit.TabIndex = 13;
            this.InitialsEdit.Visible = false;
            this.InitialsEdit.EditValueChanged += new System.EventHandler(this.FileName_EditValueChanged);
            this.InitialsEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.FileName_EditValueChanging);
            // 
            // FileNameEdit
            // 
            this.FileNamePanel.SetFlowBreak(this.FileNameEdit, true);
            this.FileNameEdit.Location = new System.Drawing.Point(0, 127);
            this.FileNameEdit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.FileNameEdit.Name = "FileNameEdit";
            this.FileNameEdit.Size = new System.Drawing.Size(640, 20);
            this.FileNameEdit.TabIndex = 0;
            this.FileNameEdit.Validating += new System.ComponentModel.CancelEventHandler(this.FileNameEdit_Validating);
            // 
            // LocationLabel
            // 
            this.LocationLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LocationLabel.Appearance.Options.UseFont = true;
            this.LocationLabel.Location = new System.Drawing.Point(0, 162);
            this.LocationLabel.Margin = new System.Windows.Forms.Padding(0, 12, 0, 3);
            this.LocationLabel.Name = "LocationLabel";
            this.LocationLabel.Size = new System.Drawing.Size(45, 13);
            this.LocationLabel.TabIndex = 19;
            this.LocationLabel.Text = "Location";
            // 
            // FileIcon
            // 
            this.FileIcon.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.SavePresentation_Image;
            this.FileIcon.Location = new System.Drawing.Point(65, 160);
            this.FileIcon.Margin = new System.Windows.Forms.Padding(20, 10, 0, 0);
            this.FileIcon.Name = "FileIcon";
            this.FileIcon.Size = new System.Drawing.Size(16, 16);
            this.FileIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.FileIcon.TabIndex = 21;
            this.FileIcon.TabStop = false;
            this.FileIcon.Click += new System.EventHandler(this.FileIcon_Click);
            // 
            // ClipboardIcon
            // 
            this.ClipboardIcon.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Clipboard_Image;
            this.ClipboardIcon.Location = new System.Drawing.Point(215, 160);
            this.ClipboardIcon.Margin = new System.Windows.Forms.Padding(20, 10, 0, 0);
            this.ClipboardIcon.Name = "ClipboardIcon";
            this.ClipboardIcon.Size = new System.Drawing.Size(16, 16);
            this.ClipboardIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ClipboardIcon.TabIndex = 21;
            this.ClipboardIcon.TabStop = false;
            this.ClipboardIcon.Click += new System.EventHandler(this.ClipboardIcon_Click);
            // 
            // ClipboardRadio
            // 
            this.ClipboardRadio.Location = new System.Drawing.Point(234, 159);
            this.ClipboardRadio.Margin = new System.Windows.Forms.Padding(3, 9, 0, 0);
            this.ClipboardRadio.Name = "ClipboardRadio";
            this.ClipboardRadio.Properties.Caption = "Clipboard";
            this.ClipboardRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ClipboardRadio.Properties.RadioGroupIndex = 2;
            this.ClipboardRadio.Size = new System.Drawing.Size(111, 19);
            this.ClipboardRadio.TabIndex = 15;
            this.ClipboardRadio.TabStop = false;
            this.ClipboardRadio.CheckedChanged += new System.EventHandler(this.Location_CheckedChanged);
            // 
            // EmailIcon
            // 
            this.EmailIcon.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.EmailPresentation_Image;
            this.EmailIcon.Location = new System.Drawing.Point(365, 160);
            this.EmailIcon.Margin = new System.Windows.Forms.Padding(20, 10, 0, 0);
            this.EmailIcon.Name = "EmailIcon";
            this.EmailIcon.Size = new System.Drawing.Size(16, 16);
            this.EmailIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.EmailIcon.TabIndex = 21;
            this.EmailIcon.TabStop = false;
            this.EmailIcon.Click += new System.EventHandler(this.EmailIcon_Click);
            // 
            // EmailRadio
            // 
            this.EmailRadio.Location = new System.Drawing.Point(384, 159);
            this.EmailRadio.Margin = new System.Windows.Forms.Padding(3, 9, 0, 0);
            this.EmailRadio.Name = "EmailRadio";
            this.EmailRadio.Properties.Caption = "E-mail";
            this.EmailRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.EmailRadio.Properties.RadioGroupIndex = 2;
            this.EmailRadio.Size = new System.Drawing.Size(111, 19);
            this.EmailRadio.TabIndex = 16;
            this.EmailRadio.TabStop = false;
            this.EmailRadio.CheckedChanged += new System.EventHandler(this.Location_CheckedChanged);
            // 
            // LocationEdit
            // 
            this.LocationEdit.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.LocationEdit.Appearance.Options.UseTextOptions = true;
            this.LocationEdit.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this.LocationEdit.Location = new System.Drawing.Point(0, 181);
            this.LocationEdit.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LocationEdit.Name = "LocationEdit";
            this.LocationEdit.Size = new System.Drawing.Size(550, 13);
            this.LocationEdit.TabIndex = 19;
            // 
            // BrowseButton
            // 
            this.BrowseButton.Location = new System.Drawing.Point(556, 178);
            this.BrowseButton.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.Size = new System.Drawing.Size(75, 20);
            this.BrowseButton.TabIndex = 17;
            this.BrowseButton.Text = "Browse";
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // Tabs
            // 
            this.Tabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Tabs.Location = new System.Drawing.Point(13, 13);
            this.Tabs.Name = "Tabs";
            this.Tabs.SelectedTabPage = this.OptionsPage;
            this.Tabs.Size = new System.Drawing.Size(668, 353);
            this.Tabs.TabIndex = 19;
            this.Tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.OptionsPage,
            this.CheckPage,
            this.PropertiesPage,
            this.AdvancedPage});
            this.Tabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.Tabs_SelectedPageChanged);
            // 
            // OptionsPage
            // 
            this.OptionsPage.Controls.Add(this.SelectedSlidesRadio);
            this.OptionsPage.Controls.Add(this.CompletePresentationRadio);
            this.OptionsPage.Controls.Add(this.VisibleSlidesCheck);
            this.OptionsPage.Controls.Add(this.RangeLabel);
            this.OptionsPage.Controls.Add(this.FilterByLayoutPanel);
            this.OptionsPage.Controls.Add(this.PdfIcon2);
            this.OptionsPage.Controls.Add(this.PptxIcon2);
            this.OptionsPage.Controls.Add(this.PptxAndPdfRadio);
            this.OptionsPage.Controls.Add(this.ProtectedPdfIcon);
            this.OptionsPage.Controls.Add(this.PdfIcon);
            this.OptionsPage.Controls.Add(this.PptxIcon);
            this.OptionsPage.Controls.Add(this.FileNamePanel);
            this.OptionsPage.Controls.Add(this.FileFormatLabel);
            this.OptionsPage.Controls.Add(this.Logo);
            this.OptionsPage.Controls.Add(this.PdfRadio);
            this.OptionsPage.Controls.Add(this.PptxRadio);
            this.OptionsPage.Controls.Add(this.ProtectedPdfRadio);
            this.OptionsPage.Name = "OptionsPage";
            this.OptionsPage.Size = new System.Drawing.Size(662, 322);
            this.OptionsPage.Text = "Options";
            // 
            // PdfIcon2
            // 
            this.PdfIcon2.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Pdf_Image;
            this.PdfIcon2.Location = new System.Drawing.Point(30, 66);
            this.PdfIcon2.Name = "PdfIcon2";
            this.PdfIcon2.Size = new System.Drawing.Size(16, 16);
            this.PdfIcon2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PdfIcon2.TabIndex = 25;
            this.PdfIcon2.TabStop = false;
            // 
            // PptxIcon2
            // 
            this.PptxIcon2.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Pptx_Image;
            this.PptxIcon2.Location = new System.Drawing.Point(12, 66);
            this.PptxIcon2.Name = "PptxIcon2";
            this.PptxIcon2.Size = new System.Drawing.Size(16, 16);
            this.PptxIcon2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PptxIcon2.TabIndex = 24;
            this.PptxIcon2.TabStop = false;
            // 
            // PptxAndPdfRadio
            // 
            this.PptxAndPdfRadio.Location = new System.Drawing.Point(48, 65);
            this.PptxAndPdfRadio.Margin = new System.Windows.Forms.Padding(0);
            this.PptxAndPdfRadio.Name = "PptxAndPdfRadio";
            this.PptxAndPdfRadio.Properties.Caption = "PowerPoint Presentation + PDF";
            this.PptxAndPdfRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.PptxAndPdfRadio.Properties.RadioGroupIndex = 0;
            this.PptxAndPdfRadio.Size = new System.Drawing.Size(275, 19);
            this.PptxAndPdfRadio.TabIndex = 23;
            this.PptxAndPdfRadio.TabStop = false;
            this.PptxAndPdfRadio.CheckedChanged += new System.EventHandler(this.FileFormat_CheckedChanged);
            // 
            // ProtectedPdfIcon
            // 
            this.ProtectedPdfIcon.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.ProtectedPdf_Image;
            this.ProtectedPdfIcon.Location = new System.Drawing.Point(30, 85);
            this.ProtectedPdfIcon.Name = "ProtectedPdfIcon";
            this.ProtectedPdfIcon.Size = new System.Drawing.Size(16, 16);
            this.ProtectedPdfIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ProtectedPdfIcon.TabIndex = 21;
            this.ProtectedPdfIcon.TabStop = false;
            this.ProtectedPdfIcon.Click += new System.EventHandler(this.ProtectedPdfIcon_Click);
            // 
            // PdfIcon
            // 
            this.PdfIcon.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Pdf_Image;
            this.PdfIcon.Location = new System.Drawing.Point(30, 47);
            this.PdfIcon.Name = "PdfIcon";
            this.PdfIcon.Size = new System.Drawing.Size(16, 16);
            this.PdfIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PdfIcon.TabIndex = 21;
            this.PdfIcon.TabStop = false;
            this.PdfIcon.Click += new System.EventHandler(this.PdfIcon_Click);
            // 
            // PptxIcon
            // 
            this.PptxIcon.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Pptx_Image;
            this.PptxIcon.Location = new System.Drawing.Point(12, 28);
            this.PptxIcon.Name = "PptxIcon";
            this.PptxIcon.Size = new System.Drawing.Size(16, 16);
            this.PptxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PptxIcon.TabIndex = 21;
            this.PptxIcon.TabStop = false;
            this.PptxIcon.Click += new System.EventHandler(this.PptxIcon_Click);
            // 
            // FileFormatLabel
            // 
            this.FileFormatLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FileFormatLabel.Appearance.Options.UseFont = true;
            this.FileFormatLabel.Location = new System.Drawing.Point(12, 11);
            this.FileFormatLabel.Name = "FileFormatLabel";
            this.FileFormatLabel.Size = new System.Drawing.Size(58, 13);
            this.FileFormatLabel.TabIndex = 19;
            this.FileFormatLabel.Text = "File Format";
            // 
            // RangeLabel
            // 
            this.RangeLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RangeLabel.Appearance.Options.UseFont = true;
            this.RangeLabel.Location = new System.Drawing.Point(334, 11);
            this.RangeLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.RangeLabel.Name = "RangeLabel";
            this.RangeLabel.Size = new System.Drawing.Size(33, 13);
            this.RangeLabel.TabIndex = 19;
            this.RangeLabel.Text = "Range";
            // 
            // CompletePresentationRadio
            // 
            this.CompletePresentationRadio.EditValue = true;
            this.CompletePresentationRadio.Location = new System.Drawing.Point(334, 27);
            this.CompletePresentationRadio.Margin = new System.Windows.Forms.Padding(0);
            this.CompletePresentationRadio.Name = "CompletePresentationRadio";
            this.CompletePresentationRadio.Properties.Caption = "Complete Presentation";
            this.CompletePresentationRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.CompletePresentationRadio.Properties.RadioGroupIndex = 1;
            this.CompletePresentationRadio.Size = new System.Drawing.Size(282, 19);
            this.CompletePresentationRadio.TabIndex = 4;
            this.CompletePresentationRadio.CheckedChanged += new System.EventHandler(this.Range_CheckedChanged);
            // 
            // SelectedSlidesRadio
            // 
            this.SelectedSlidesRadio.Location = new System.Drawing.Point(334, 46);
            this.SelectedSlidesRadio.Margin = new System.Windows.Forms.Padding(0);
            this.SelectedSlidesRadio.Name = "SelectedSlidesRadio";
            this.SelectedSlidesRadio.Properties.Caption = "Selected Slides";
            this.SelectedSlidesRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.SelectedSlidesRadio.Properties.RadioGroupIndex = 1;
            this.SelectedSlidesRadio.Size = new System.Drawing.Size(282, 19);
            this.SelectedSlidesRadio.TabIndex = 5;
            this.SelectedSlidesRadio.TabStop = false;
            this.SelectedSlidesRadio.CheckedChanged += new System.EventHandler(this.Range_CheckedChanged);
            // 
            // VisibleSlidesCheck
            // 
            this.VisibleSlidesCheck.Location = new System.Drawing.Point(334, 65);
            this.VisibleSlidesCheck.Margin = new System.Windows.Forms.Padding(0);
            this.VisibleSlidesCheck.Name = "VisibleSlidesCheck";
            this.VisibleSlidesCheck.Properties.Caption = "Visible Slides Only";
            this.VisibleSlidesCheck.Size = new System.Drawing.Size(282, 19);
            this.VisibleSlidesCheck.TabIndex = 6;
            this.VisibleSlidesCheck.TabStop = false;
            this.VisibleSlidesCheck.CheckStateChanged += new System.EventHandler(this.VisibleSlidesCheck_CheckedChanged);
            // 
            // FilterByLayoutPanel
            // 
            this.FilterByLayoutPanel.Controls.Add(this.FilterByLayoutCheck);
            this.FilterByLayoutPanel.Controls.Add(this.LayoutEdit);
            this.FilterByLayoutPanel.Location = new System.Drawing.Point(334, 84);
            this.FilterByLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.FilterByLayoutPanel.Name = "FilterByLayoutPanel";
            this.FilterByLayoutPanel.Size = new System.Drawing.Size(318, 21);
            this.FilterByLayoutPanel.TabIndex = 20;
            // 
            // FilterByLayoutCheck
            // 
            this.FilterByLayoutCheck.Location = new System.Drawing.Point(0, 0);
            this.FilterByLayoutCheck.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.FilterByLayoutCheck.Name = "FilterByLayoutCheck";
            this.FilterByLayoutCheck.Properties.Caption = "Filter by Layout:";
            this.FilterByLayoutCheck.Size = new System.Drawing.Size(108, 19);
            this.FilterByLayoutCheck.TabIndex = 5;
            this.FilterByLayoutCheck.TabStop = false;
            this.FilterByLayoutCheck.CheckedChanged += new System.EventHandler(this.FilterByLayoutCheck_CheckedChanged);
            // 
            // LayoutEdit
            // 
            this.LayoutEdit.Enabled = false;
            this.LayoutEdit.Location = new System.Drawing.Point(118, 0);
            this.LayoutEdit.Margin = new System.Windows.Forms.Padding(0);
            this.LayoutEdit.Name = "LayoutEdit";
            this.LayoutEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.LayoutEdit.Size = new System.Drawing.Size(100, 20);
            this.LayoutEdit.TabIndex = 6;
            this.LayoutEdit.EditValueChanged += new System.EventHandler(this.LayoutEdit_EditValueChanged);
            // 
            // CheckPage
            // 
            this.CheckPage.Controls.Add(this.checkEdit1);
            this.CheckPage.Controls.Add(this.CheckButtonPanel);
            this.CheckPage.Controls.Add(this.simpleButton1);
            this.CheckPage.Controls.Add(this.SettingsGrid);
            this.CheckPage.ImageOptions.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Check_Image;
            this.CheckPage.Name = "CheckPage";
            this.CheckPage.PageVisible = false;
            this.CheckPage.Size = new System.Drawing.Size(662, 309);
            this.CheckPage.Text = "Check";
            // 
            // checkEdit1
            // 
            this.checkEdit1.Location = new System.Drawing.Point(573, 282);
            this.checkEdit1.Name = "checkEdit1";
            this.checkEdit1.Properties.Caption = "Auto";
            this.checkEdit1.Size = new System.Drawing.Size(75, 19);
            this.checkEdit1.TabIndex = 20;
            // 
            // CheckButtonPanel
            // 
            this.CheckButtonPanel.Controls.Add(this.SelectAllButton);
            this.CheckButtonPanel.Controls.Add(this.ClearButton);
            this.CheckButtonPanel.Location = new System.Drawing.Point(8, 281);
            this.CheckButtonPanel.Margin = new System.Windows.Forms.Padding(8);
            this.CheckButtonPanel.Name = "CheckButtonPanel";
            this.CheckButtonPanel.Size = new System.Drawing.Size(327, 20);
            this.CheckButtonPanel.TabIndex = 19;
            // 
            // SelectAllButton
            // 
            this.SelectAllButton.Location = new System.Drawing.Point(0, 0);
            this.SelectAllButton.Margin = new System.Windows.Forms.Padding(0);
            this.SelectAllButton.Name = "SelectAllButton";
            this.SelectAllButton.Size = new System.Drawing.Size(75, 20);
            this.SelectAllButton.TabIndex = 18;
            this.SelectAllButton.Text = "Select All";
            // 
            // ClearButton
            // 
            this.ClearButton.Location = new System.Drawing.Point(81, 0);
            this.ClearButton.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(75, 20);
            this.ClearButton.TabIndex = 18;
            this.ClearButton.Text = "Clear";
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(495, 281);
            this.simpleButton1.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(75, 20);
            this.simpleButton1.TabIndex = 18;
            this.simpleButton1.Text = "Fix Now";
            // 
            // SettingsGrid
            // 
            this.SettingsGrid.Location = new System.Drawing.Point(8, 8);
            this.SettingsGrid.MainView = this.SettingsView;
            this.SettingsGrid.Margin = new System.Windows.Forms.Padding(8);
            this.SettingsGrid.Name = "SettingsGrid";
            this.SettingsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ActiveEdit,
            this.LevelEdit,
            this.EmptyEdit,
            this.SettingsEdit,
            this.AutoFixCheckedEdit,
            this.AutoFixUncheckedEdit});
            this.SettingsGrid.Size = new System.Drawing.Size(646, 265);
            this.SettingsGrid.TabIndex = 11;
            this.SettingsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.SettingsView});
            // 
            // SettingsView
            // 
            this.SettingsView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.SettingsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.SettingsCategoryColumn,
            this.SettingsActiveColumn,
            this.SettingsNameColumn});
            this.SettingsView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.SettingsView.GridControl = this.SettingsGrid;
            this.SettingsView.GroupCount = 1;
            this.SettingsView.GroupFormat = "{1}";
            this.SettingsView.Name = "SettingsView";
            this.SettingsView.OptionsBehavior.AutoExpandAllGroups = true;
            this.SettingsView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.SettingsView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.SettingsView.OptionsSelection.UseIndicatorForSelection = false;
            this.SettingsView.OptionsView.ShowColumnHeaders = false;
            this.SettingsView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.SettingsView.OptionsView.ShowGroupedColumns = true;
            this.SettingsView.OptionsView.ShowGroupPanel = false;
            this.SettingsView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.SettingsView.OptionsView.ShowIndicator = false;
            this.SettingsView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.SettingsView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.SettingsCategoryColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // SettingsCategoryColumn
            // 
            this.SettingsCategoryColumn.FieldName = "Category";
            this.SettingsCategoryColumn.Name = "SettingsCategoryColumn";
            this.SettingsCategoryColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.SettingsCategoryColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // SettingsActiveColumn
            // 
            this.SettingsActiveColumn.ColumnEdit = this.ActiveEdit;
            this.SettingsActiveColumn.FieldName = "Active";
            this.SettingsActiveColumn.Name = "SettingsActiveColumn";
            this.SettingsActiveColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.SettingsActiveColumn.OptionsColumn.AllowSize = false;
            this.SettingsActiveColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.SettingsActiveColumn.OptionsColumn.FixedWidth = true;
            this.SettingsActiveColumn.Visible = true;
            this.SettingsActiveColumn.VisibleIndex = 0;
            this.SettingsActiveColumn.Width = 25;
            // 
            // ActiveEdit
            // 
            this.ActiveEdit.AutoHeight = false;
            this.ActiveEdit.Name = "ActiveEdit";
            // 
            // SettingsNameColumn
            // 
            this.SettingsNameColumn.FieldName = "Name";
            this.SettingsNameColumn.Name = "SettingsNameColumn";
            this.SettingsNameColumn.OptionsColumn.AllowEdit = false;
            this.SettingsNameColumn.OptionsColumn.AllowFocus = false;
            this.SettingsNameColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.SettingsNameColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.SettingsNameColumn.Visible = true;
            this.SettingsNameColumn.VisibleIndex = 1;
            this.SettingsNameColumn.Width = 351;
            // 
            // LevelEdit
            // 
            this.LevelEdit.LabelAppearance.Options.UseTextOptions = true;
            this.LevelEdit.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.LevelEdit.LargeChange = 1;
            this.LevelEdit.Maximum = 3;
            this.LevelEdit.Minimum = 1;
            this.LevelEdit.Name = "LevelEdit";
            // 
            // EmptyEdit
            // 
            this.EmptyEdit.AutoHeight = false;
            this.EmptyEdit.Name = "EmptyEdit";
            this.EmptyEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // SettingsEdit
            // 
            this.SettingsEdit.AutoHeight = false;
            editorButtonImageOptions1.Image = global::telteZo.Resources.Modules.DesignChecker.CheckTaskPane.Settings_Image;
            this.SettingsEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, null, -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.SettingsEdit.LookAndFeel.SkinName = "Efficient Elements Borderless";
            this.SettingsEdit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.SettingsEdit.Name = "SettingsEdit";
            this.SettingsEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // AutoFixCheckedEdit
            // 
            this.AutoFixCheckedEdit.AutoHeight = false;
            editorButtonImageOptions2.Image = global::telteZo.Resources.Modules.DesignChecker.CheckTaskPane.AutoFix_Checked_Image;
            this.AutoFixCheckedEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, null, -1, true, true, false, editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.AutoFixCheckedEdit.LookAndFeel.SkinName = "Efficient Elements Borderless";
            this.AutoFixCheckedEdit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.AutoFixCheckedEdit.Name = "AutoFixCheckedEdit";
            this.AutoFixCheckedEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // AutoFixUncheckedEdit
            // 
            this.AutoFixUncheckedEdit.AutoHeight = false;
            editorButtonImageOptions3.Image = global::telteZo.Resources.Modules.DesignChecker.CheckTaskPane.AutoFix_Unchecked_Image;
            this.AutoFixUncheckedEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, null, -1, true, true, false, editorButtonImageOptions3, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.AutoFixUncheckedEdit.LookAndFeel.SkinName = "Efficient Elements Borderless";
            this.AutoFixUncheckedEdit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.AutoFixUncheckedEdit.Name = "AutoFixUncheckedEdit";
            this.AutoFixUncheckedEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // PropertiesPage
            // 
            this.PropertiesPage.Controls.Add(this.ClearPanel);
            this.PropertiesPage.Controls.Add(this.PropertiesTable);
            this.PropertiesPage.ImageOptions.Image = global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Properties_Image;
            this.PropertiesPage.Name = "PropertiesPage";
            this.PropertiesPage.Size = new System.Drawing.Size(662, 309);
            this.PropertiesPage.Text = "Properties";
            // 
            // ClearPanel
            // 
            this.ClearPanel.Controls.Add(this.ClearAllButton);
            this.ClearPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ClearPanel.Location = new System.Drawing.Point(310, 266);
            this.ClearPanel.Name = "ClearPanel";
            this.ClearPanel.Size = new System.Drawing.Size(347, 20);
            this.ClearPanel.TabIndex = 37;
            // 
            // ClearAllButton
            // 
            this.ClearAllButton.Location = new System.Drawing.Point(247, 0);
            this.ClearAllButton.Margin = new System.Windows.Forms.Padding(0);
            this.ClearAllButton.Name = "ClearAllButton";
            this.ClearAllButton.Size = new System.Drawing.Size(100, 20);
            this.ClearAllButton.TabIndex = 31;
            this.ClearAllButton.Text = "Clear &All";
            this.ClearAllButton.Click += new System.EventHandler(this.ClearAllButton_Click);
            // 
            // PropertiesTable
            // 
            this.PropertiesTable.ColumnCount = 4;
            this.PropertiesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PropertiesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PropertiesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PropertiesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.PropertiesTable.Controls.Add(this.KeywordsLabel, 0, 3);
            this.PropertiesTable.Controls.Add(this.CommentsLabel, 0, 4);
            this.PropertiesTable.Controls.Add(this.CategoryLabel, 0, 6);
            this.PropertiesTable.Controls.Add(this.KeywordsEdit, 1, 3);
            this.PropertiesTable.Controls.Add(this.CommentsEdit, 1, 4);
            this.PropertiesTable.Controls.Add(this.ContentStatusEdit, 1, 5);
            this.PropertiesTable.Controls.Add(this.ContentStatusLabel, 0, 5);
            this.PropertiesTable.Controls.Add(this.SubjectLabel, 0, 2);
            this.PropertiesTable.Controls.Add(this.SubjectEdit, 1, 2);
            this.PropertiesTable.Controls.Add(this.TitleLabel, 0, 1);
            this.PropertiesTable.Controls.Add(this.TitleEdit, 1, 1);
            this.PropertiesTable.Controls.Add(this.ContentsLabel, 0, 0);
            this.PropertiesTable.Controls.Add(this.CategoryEdit, 1, 6);
            this.PropertiesTable.Controls.Add(this.DocumentLabel, 0, 7);
            this.PropertiesTable.Controls.Add(this.CreationDateLabel, 0, 8);
            this.PropertiesTable.Controls.Add(this.RevisionNumberLabel, 0, 9);
            this.PropertiesTable.Controls.Add(this.CreationDatePropertyPanel, 1, 8);
            this.PropertiesTable.Controls.Add(this.RevisionNumberEdit, 1, 9);
            this.PropertiesTable.Controls.Add(this.OrganizationLabel, 2, 0);
            this.PropertiesTable.Controls.Add(this.CompanyLabel, 2, 1);
            this.PropertiesTable.Controls.Add(this.ManagerLabel, 2, 2);
            this.PropertiesTable.Controls.Add(this.AuthorLabel, 2, 3);
            this.PropertiesTable.Controls.Add(this.LastAuthorLabel, 2, 4);
            this.PropertiesTable.Controls.Add(this.HyperlinkBaseLabel, 2, 5);
            this.PropertiesTable.Controls.Add(this.CompanyEdit, 3, 1);
            this.PropertiesTable.Controls.Add(this.ManagerEdit, 3, 2);
            this.PropertiesTable.Controls.Add(this.AuthorEdit, 3, 3);
            this.PropertiesTable.Controls.Add(this.LastAuthorEdit, 3, 4);
            this.PropertiesTable.Controls.Add(this.HyperlinkBaseEdit, 3, 5);
            this.PropertiesTable.Controls.Add(this.DefaultsPanel, 2, 6);
            this.PropertiesTable.Location = new System.Drawing.Point(8, 8);
            this.PropertiesTable.Name = "PropertiesTable";
            this.PropertiesTable.RowCount = 11;
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PropertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.PropertiesTable.Size = new System.Drawing.Size(649, 280);
            this.PropertiesTable.TabIndex = 0;
            // 
            // KeywordsLabel
            // 
            this.KeywordsLabel.Location = new System.Drawing.Point(3, 80);
            this.KeywordsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.KeywordsLabel.Name = "KeywordsLabel";
            this.KeywordsLabel.Size = new System.Drawing.Size(23, 13);
            this.KeywordsLabel.TabIndex = 0;
            this.KeywordsLabel.Text = "Tags";
            // 
            // CommentsLabel
            // 
            this.CommentsLabel.Location = new System.Drawing.Point(3, 106);
            this.CommentsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.CommentsLabel.Name = "CommentsLabel";
            this.CommentsLabel.Size = new System.Drawing.Size(50, 13);
            this.CommentsLabel.TabIndex = 0;
            this.CommentsLabel.Text = "Comments";
            // 
            // CategoryLabel
            // 
            this.CategoryLabel.Location = new System.Drawing.Point(3, 158);
            this.CategoryLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.CategoryLabel.Name = "CategoryLabel";
            this.CategoryLabel.Size = new System.Drawing.Size(52, 13);
            this.CategoryLabel.TabIndex = 0;
            this.CategoryLabel.Text = "Categories";
            // 
            // KeywordsEdit
            // 
            this.KeywordsEdit.Location = new System.Drawing.Point(89, 77);
            this.KeywordsEdit.Name = "KeywordsEdit";
            this.KeywordsEdit.Size = new System.Drawing.Size(200, 20);
            this.KeywordsEdit.TabIndex = 22;
            // 
            // CommentsEdit
            // 
            this.CommentsEdit.Location = new System.Drawing.Point(89, 103);
            this.CommentsEdit.Name = "CommentsEdit";
            this.CommentsEdit.Size = new System.Drawing.Size(200, 20);
            this.CommentsEdit.TabIndex = 23;
            // 
            // ContentStatusEdit
            // 
            this.ContentStatusEdit.Location = new System.Drawing.Point(89, 129);
            this.ContentStatusEdit.Name = "ContentStatusEdit";
            this.ContentStatusEdit.Size = new System.Drawing.Size(200, 20);
            this.ContentStatusEdit.TabIndex = 24;
            // 
            // ContentStatusLabel
            // 
            this.ContentStatusLabel.Location = new System.Drawing.Point(3, 132);
            this.ContentStatusLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.ContentStatusLabel.Name = "ContentStatusLabel";
            this.ContentStatusLabel.Size = new System.Drawing.Size(31, 13);
            this.ContentStatusLabel.TabIndex = 0;
            this.ContentStatusLabel.Text = "Status";
            // 
            // SubjectLabel
            // 
            this.SubjectLabel.Location = new System.Drawing.Point(3, 54);
            this.SubjectLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.SubjectLabel.Name = "SubjectLabel";
            this.SubjectLabel.Size = new System.Drawing.Size(36, 13);
            this.SubjectLabel.TabIndex = 0;
            this.SubjectLabel.Text = "Subject";
            // 
            // SubjectEdit
            // 
            this.SubjectEdit.Location = new System.Drawing.Point(89, 51);
            this.SubjectEdit.Name = "SubjectEdit";
            this.SubjectEdit.Size = new System.Drawing.Size(200, 20);
            this.SubjectEdit.TabIndex = 21;
            // 
            // TitleLabel
            // 
            this.TitleLabel.Location = new System.Drawing.Point(3, 28);
            this.TitleLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(20, 13);
            this.TitleLabel.TabIndex = 0;
            this.TitleLabel.Text = "Title";
            // 
            // TitleEdit
            // 
            this.TitleEdit.Location = new System.Drawing.Point(89, 25);
            this.TitleEdit.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.TitleEdit.Name = "TitleEdit";
            this.TitleEdit.Size = new System.Drawing.Size(200, 20);
            this.TitleEdit.TabIndex = 20;
            // 
            // ContentsLabel
            // 
            this.ContentsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ContentsLabel.Appearance.Options.UseFont = true;
            this.PropertiesTable.SetColumnSpan(this.ContentsLabel, 2);
            this.ContentsLabel.Location = new System.Drawing.Point(3, 3);
            this.ContentsLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.ContentsLabel.Name = "ContentsLabel";
            this.ContentsLabel.Size = new System.Drawing.Size(47, 13);
            this.ContentsLabel.TabIndex = 0;
            this.ContentsLabel.Text = "Contents";
            // 
            // CategoryEdit
            // 
            this.CategoryEdit.Location = new System.Drawing.Point(89, 155);
            this.CategoryEdit.Name = "CategoryEdit";
            this.CategoryEdit.Size = new System.Drawing.Size(200, 20);
            this.CategoryEdit.TabIndex = 25;
            // 
            // DocumentLabel
            // 
            this.DocumentLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DocumentLabel.Appearance.Options.UseFont = true;
            this.PropertiesTable.SetColumnSpan(this.DocumentLabel, 2);
            this.DocumentLabel.Location = new System.Drawing.Point(3, 188);
            this.DocumentLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 6);
            this.DocumentLabel.Name = "DocumentLabel";
            this.DocumentLabel.Size = new System.Drawing.Size(54, 13);
            this.DocumentLabel.TabIndex = 0;
            this.DocumentLabel.Text = "Document";
            // 
            // CreationDateLabel
            // 
            this.CreationDateLabel.Location = new System.Drawing.Point(3, 213);
            this.CreationDateLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.CreationDateLabel.Name = "CreationDateLabel";
            this.CreationDateLabel.Size = new System.Drawing.Size(67, 13);
            this.CreationDateLabel.TabIndex = 0;
            this.CreationDateLabel.Text = "Creation Date";
            // 
            // RevisionNumberLabel
            // 
            this.RevisionNumberLabel.Location = new System.Drawing.Point(3, 240);
            this.RevisionNumberLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.RevisionNumberLabel.Name = "RevisionNumberLabel";
            this.RevisionNumberLabel.Size = new System.Drawing.Size(80, 13);
            this.RevisionNumberLabel.TabIndex = 0;
            this.RevisionNumberLabel.Text = "Revision Number";
            // 
            // CreationDatePropertyPanel
            // 
            this.CreationDatePropertyPanel.Controls.Add(this.CreationDatePropertyDateEdit);
            this.CreationDatePropertyPanel.Controls.Add(this.CreationDatePropertyTimeEdit);
            this.CreationDatePropertyPanel.Location = new System.Drawing.Point(86, 207);
            this.CreationDatePropertyPanel.Margin = new System.Windows.Forms.Padding(0);
            this.CreationDatePropertyPanel.Name = "CreationDatePropertyPanel";
            this.CreationDatePropertyPanel.Size = new System.Drawing.Size(200, 27);
            this.CreationDatePropertyPanel.TabIndex = 3;
            // 
            // CreationDatePropertyDateEdit
            // 
            this.CreationDatePropertyDateEdit.EditValue = null;
            this.CreationDatePropertyDateEdit.Location = new System.Drawing.Point(3, 3);
            this.CreationDatePropertyDateEdit.Name = "CreationDatePropertyDateEdit";
            this.CreationDatePropertyDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CreationDatePropertyDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.CreationDatePropertyDateEdit.Size = new System.Drawing.Size(80, 20);
            this.CreationDatePropertyDateEdit.TabIndex = 26;
            // 
            // CreationDatePropertyTimeEdit
            // 
            this.CreationDatePropertyTimeEdit.EditValue = new System.DateTime(2015, 4, 8, 0, 0, 0, 0);
            this.CreationDatePropertyTimeEdit.Location = new System.Drawing.Point(89, 3);
            this.CreationDatePropertyTimeEdit.Name = "CreationDatePropertyTimeEdit";
            this.CreationDatePropertyTimeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.CreationDatePropertyTimeEdit.Size = new System.Drawing.Size(65, 20);
            this.CreationDatePropertyTimeEdit.TabIndex = 27;
            // 
            // RevisionNumberEdit
            // 
            this.RevisionNumberEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.RevisionNumberEdit.Location = new System.Drawing.Point(89, 237);
            this.RevisionNumberEdit.Name = "RevisionNumberEdit";
            this.RevisionNumberEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.RevisionNumberEdit.Properties.IsFloatValue = false;
            this.RevisionNumberEdit.Properties.Mask.EditMask = "N00";
            this.RevisionNumberEdit.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.RevisionNumberEdit.Size = new System.Drawing.Size(60, 20);
            this.RevisionNumberEdit.TabIndex = 28;
            // 
            // OrganizationLabel
            // 
            this.OrganizationLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OrganizationLabel.Appearance.Options.UseFont = true;
            this.OrganizationLabel.Location = new System.Drawing.Point(302, 3);
            this.OrganizationLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.OrganizationLabel.Name = "OrganizationLabel";
            this.OrganizationLabel.Size = new System.Drawing.Size(67, 13);
            this.OrganizationLabel.TabIndex = 0;
            this.OrganizationLabel.Text = "Organization";
            // 
            // CompanyLabel
            // 
            this.CompanyLabel.Location = new System.Drawing.Point(302, 28);
            this.CompanyLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.CompanyLabel.Name = "CompanyLabel";
            this.CompanyLabel.Size = new System.Drawing.Size(45, 13);
            this.CompanyLabel.TabIndex = 0;
            this.CompanyLabel.Text = "Company";
            // 
            // ManagerLabel
            // 
            this.ManagerLabel.Location = new System.Drawing.Point(302, 54);
            this.ManagerLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.ManagerLabel.Name = "ManagerLabel";
            this.ManagerLabel.Size = new System.Drawing.Size(42, 13);
            this.ManagerLabel.TabIndex = 0;
            this.ManagerLabel.Text = "Manager";
            // 
            // AuthorLabel
            // 
            this.AuthorLabel.Location = new System.Drawing.Point(302, 80);
            this.AuthorLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.AuthorLabel.Name = "AuthorLabel";
            this.AuthorLabel.Size = new System.Drawing.Size(33, 13);
            this.AuthorLabel.TabIndex = 0;
            this.AuthorLabel.Text = "Author";
            // 
            // LastAuthorLabel
            // 
            this.LastAuthorLabel.Location = new System.Drawing.Point(302, 106);
            this.LastAuthorLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.LastAuthorLabel.Name = "LastAuthorLabel";
            this.LastAuthorLabel.Size = new System.Drawing.Size(78, 13);
            this.LastAuthorLabel.TabIndex = 0;
            this.LastAuthorLabel.Text = "Last Modified By";
            // 
            // HyperlinkBaseLabel
            // 
            this.HyperlinkBaseLabel.Location = new System.Drawing.Point(302, 132);
            this.HyperlinkBaseLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.HyperlinkBaseLabel.Name = "HyperlinkBaseLabel";
            this.HyperlinkBaseLabel.Size = new System.Drawing.Size(70, 13);
            this.HyperlinkBaseLabel.TabIndex = 0;
            this.HyperlinkBaseLabel.Text = "Hyperlink Base";
            // 
            // CompanyEdit
            // 
            this.CompanyEdit.Location = new System.Drawing.Point(386, 25);
            this.CompanyEdit.Name = "CompanyEdit";
            this.CompanyEdit.Size = new System.Drawing.Size(200, 20);
            this.CompanyEdit.TabIndex = 31;
            // 
            // ManagerEdit
            // 
            this.ManagerEdit.Location = new System.Drawing.Point(386, 51);
            this.ManagerEdit.Name = "ManagerEdit";
            this.ManagerEdit.Size = new System.Drawing.Size(200, 20);
            this.ManagerEdit.TabIndex = 32;
            // 
            // AuthorEdit
            // 
            this.AuthorEdit.Location = new System.Drawing.Point(386, 77);
            this.AuthorEdit.Name = "AuthorEdit";
            this.AuthorEdit.Size = new System.Drawing.Size(200, 20);
            this.AuthorEdit.TabIndex = 33;
            // 
            // LastAuthorEdit
            // 
            this.LastAuthorEdit.Location = new System.Drawing.Point(386, 103);
            this.LastAuthorEdit.Name = "LastAuthorEdit";
            this.LastAuthorEdit.Size = new System.Drawing.Size(200, 20);
            this.LastAuthorEdit.TabIndex = 34;
            // 
            // HyperlinkBaseEdit
            // 
            this.HyperlinkBaseEdit.Location = new System.Drawing.Point(386, 129);
            this.HyperlinkBaseEdit.Name = "HyperlinkBaseEdit";
            this.HyperlinkBaseEdit.Size = new System.Drawing.Size(200, 20);
            this.HyperlinkBaseEdit.TabIndex = 35;
            // 
            // DefaultsPanel
            // 
            this.PropertiesTable.SetColumnSpan(this.DefaultsPanel, 2);
            this.DefaultsPanel.Controls.Add(this.LoadDefaultsButton);
            this.DefaultsPanel.Controls.Add(this.SaveDefaultsButton);
            this.DefaultsPanel.Location = new System.Drawing.Point(302, 155);
            this.DefaultsPanel.Name = "DefaultsPanel";
            this.DefaultsPanel.Size = new System.Drawing.Size(271, 20);
            this.DefaultsPanel.TabIndex = 6;
            // 
            // LoadDefaultsButton
            // 
            this.LoadDefaultsButton.Location = new System.Drawing.Point(0, 0);
            this.LoadDefaultsButton.Margin = new System.Windows.Forms.Padding(0);
            this.LoadDefaultsButton.Name = "LoadDefaultsButton";
            this.LoadDefaultsButton.Size = new System.Drawing.Size(100, 20);
            this.LoadDefaultsButton.TabIndex = 29;
            this.LoadDefaultsButton.Text = "&Load Defaults";
            this.LoadDefaultsButton.Click += new System.EventHandler(this.LoadDefaultsButton_Click);
            // 
            // SaveDefaultsButton
            // 
            this.SaveDefaultsButton.Location = new System.Drawing.Point(110, 0);
            this.SaveDefaultsButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.SaveDefaultsButton.Name = "SaveDefaultsButton";
            this.SaveDefaultsButton.Size = new System.Drawing.Size(108, 20);
            this.SaveDefaultsButton.TabIndex = 30;
            this.SaveDefaultsButton.Text = "&Save Defaults";
            this.SaveDefaultsButton.Click += new System.EventHandler(this.SaveDefaultsButton_Click);
            // 
            // AdvancedPage
            // 
            this.AdvancedPage.Controls.Add(this.AdvancedTable);
            this.AdvancedPage.Name = "AdvancedPage";
            this.AdvancedPage.Size = new System.Drawing.Size(662, 309);
            this.AdvancedPage.Text = "Clean-up";
            // 
            // AdvancedTable
            // 
            this.AdvancedTable.ColumnCount = 4;
            this.AdvancedTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AdvancedTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AdvancedTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AdvancedTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AdvancedTable.Controls.Add(this.SectionsEdit, 1, 4);
            this.AdvancedTable.Controls.Add(this.SpeakerNotesCheck, 1, 2);
            this.AdvancedTable.Controls.Add(this.ExtractLabel, 3, 1);
            this.AdvancedTable.Controls.Add(this.SpeakerNotesLabel, 0, 2);
            this.AdvancedTable.Controls.Add(this.AgendaCheck, 1, 3);
            this.AdvancedTable.Controls.Add(this.AgendaLabel, 0, 3);
            this.AdvancedTable.Controls.Add(this.SectionsLabel, 0, 4);
            this.AdvancedTable.Controls.Add(this.HiddenObjectsCheck, 1, 5);
            this.AdvancedTable.Controls.Add(this.HiddenObjectsLabel, 0, 5);
            this.AdvancedTable.Controls.Add(this.AlternativeTextsCheck, 1, 6);
            this.AdvancedTable.Controls.Add(this.AlternativeTextsLabel, 0, 6);
            this.AdvancedTable.Controls.Add(this.DefaultCompleteSpeakerNotesCheck, 2, 2);
            this.AdvancedTable.Controls.Add(this.DefaultSpeakerNotesCheck, 3, 2);
            this.AdvancedTable.Controls.Add(this.DefaultCompleteAgendaCheck, 2, 3);
            this.AdvancedTable.Controls.Add(this.DefaultAgendaCheck, 3, 3);
            this.AdvancedTable.Controls.Add(this.DefaultCompleteHiddenObjectsCheck, 2, 5);
            this.AdvancedTable.Controls.Add(this.DefaultHiddenObjectsCheck, 3, 5);
            this.AdvancedTable.Controls.Add(this.DefaultCompleteAlternativeTextsCheck, 2, 6);
            this.AdvancedTable.Controls.Add(this.DefaultAlternativeTextsCheck, 3, 6);
            this.AdvancedTable.Controls.Add(this.DeleteLabel, 0, 1);
            this.AdvancedTable.Controls.Add(this.CompleteLabel, 2, 1);
            this.AdvancedTable.Controls.Add(this.DefaultCompleteSectionsEdit, 2, 4);
            this.AdvancedTable.Controls.Add(this.DefaultSectionsEdit, 3, 4);
            this.AdvancedTable.Controls.Add(this.DefaultSettingsLabel, 2, 0);
            this.AdvancedTable.Controls.Add(this.CurrentLabel, 1, 1);
            this.AdvancedTable.Location = new System.Drawing.Point(8, 8);
            this.AdvancedTable.Name = "AdvancedTable";
            this.AdvancedTable.RowCount = 7;
            this.AdvancedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.AdvancedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.AdvancedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.AdvancedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.AdvancedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.AdvancedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.AdvancedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.AdvancedTable.Size = new System.Drawing.Size(649, 210);
            this.AdvancedTable.TabIndex = 39;
            this.AdvancedTable.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.AdvancedTable_CellPaint);
            // 
            // SectionsEdit
            // 
            this.SectionsEdit.Enabled = false;
            this.SectionsEdit.Location = new System.Drawing.Point(130, 125);
            this.SectionsEdit.Margin = new System.Windows.Forms.Padding(10, 5, 10, 0);
            this.SectionsEdit.Name = "SectionsEdit";
            this.SectionsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SectionsEdit.Size = new System.Drawing.Size(120, 20);
            this.SectionsEdit.TabIndex = 40;
            // 
            // SpeakerNotesCheck
            // 
            this.SpeakerNotesCheck.Location = new System.Drawing.Point(127, 65);
            this.SpeakerNotesCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.SpeakerNotesCheck.Name = "SpeakerNotesCheck";
            this.SpeakerNotesCheck.Properties.Caption = "";
            this.SpeakerNotesCheck.Size = new System.Drawing.Size(19, 19);
            this.SpeakerNotesCheck.TabIndex = 32;
            this.SpeakerNotesCheck.TabStop = false;
            // 
            // ExtractLabel
            // 
            this.ExtractLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ExtractLabel.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.ExtractLabel.Appearance.Options.UseFont = true;
            this.ExtractLabel.Appearance.Options.UseForeColor = true;
            this.ExtractLabel.Location = new System.Drawing.Point(456, 38);
            this.ExtractLabel.Margin = new System.Windows.Forms.Padding(10, 8, 10, 0);
            this.ExtractLabel.Name = "ExtractLabel";
            this.ExtractLabel.Size = new System.Drawing.Size(35, 13);
            this.ExtractLabel.TabIndex = 19;
            this.ExtractLabel.Text = "Extract";
            // 
            // SpeakerNotesLabel
            // 
            this.SpeakerNotesLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SpeakerNotesLabel.Appearance.Options.UseFont = true;
            this.SpeakerNotesLabel.Location = new System.Drawing.Point(3, 68);
            this.SpeakerNotesLabel.Margin = new System.Windows.Forms.Padding(3, 8, 12, 0);
            this.SpeakerNotesLabel.Name = "SpeakerNotesLabel";
            this.SpeakerNotesLabel.Size = new System.Drawing.Size(74, 13);
            this.SpeakerNotesLabel.TabIndex = 19;
            this.SpeakerNotesLabel.Text = "Speaker Notes";
            // 
            // AgendaCheck
            // 
            this.AgendaCheck.Location = new System.Drawing.Point(127, 95);
            this.AgendaCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.AgendaCheck.Name = "AgendaCheck";
            this.AgendaCheck.Properties.Caption = "";
            this.AgendaCheck.Size = new System.Drawing.Size(19, 19);
            this.AgendaCheck.TabIndex = 32;
            this.AgendaCheck.TabStop = false;
            // 
            // AgendaLabel
            // 
            this.AgendaLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AgendaLabel.Appearance.Options.UseFont = true;
            this.AgendaLabel.Location = new System.Drawing.Point(3, 98);
            this.AgendaLabel.Margin = new System.Windows.Forms.Padding(3, 8, 12, 0);
            this.AgendaLabel.Name = "AgendaLabel";
            this.AgendaLabel.Size = new System.Drawing.Size(40, 13);
            this.AgendaLabel.TabIndex = 19;
            this.AgendaLabel.Text = "Agenda";
            // 
            // SectionsLabel
            // 
            this.SectionsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SectionsLabel.Appearance.Options.UseFont = true;
            this.SectionsLabel.Location = new System.Drawing.Point(3, 128);
            this.SectionsLabel.Margin = new System.Windows.Forms.Padding(3, 8, 12, 0);
            this.SectionsLabel.Name = "SectionsLabel";
            this.SectionsLabel.Size = new System.Drawing.Size(105, 13);
            this.SectionsLabel.TabIndex = 19;
            this.SectionsLabel.Text = "PowerPoint Sections";
            // 
            // HiddenObjectsCheck
            // 
            this.HiddenObjectsCheck.Location = new System.Drawing.Point(127, 155);
            this.HiddenObjectsCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.HiddenObjectsCheck.Name = "HiddenObjectsCheck";
            this.HiddenObjectsCheck.Properties.Caption = "";
            this.HiddenObjectsCheck.Size = new System.Drawing.Size(19, 19);
            this.HiddenObjectsCheck.TabIndex = 36;
            this.HiddenObjectsCheck.TabStop = false;
            // 
            // HiddenObjectsLabel
            // 
            this.HiddenObjectsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HiddenObjectsLabel.Appearance.Options.UseFont = true;
            this.HiddenObjectsLabel.Location = new System.Drawing.Point(3, 158);
            this.HiddenObjectsLabel.Margin = new System.Windows.Forms.Padding(3, 8, 12, 0);
            this.HiddenObjectsLabel.Name = "HiddenObjectsLabel";
            this.HiddenObjectsLabel.Size = new System.Drawing.Size(80, 13);
            this.HiddenObjectsLabel.TabIndex = 19;
            this.HiddenObjectsLabel.Text = "Hidden Objects";
            // 
            // AlternativeTextsCheck
            // 
            this.AlternativeTextsCheck.EditValue = true;
            this.AlternativeTextsCheck.Location = new System.Drawing.Point(127, 185);
            this.AlternativeTextsCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.AlternativeTextsCheck.Name = "AlternativeTextsCheck";
            this.AlternativeTextsCheck.Properties.Caption = "";
            this.AlternativeTextsCheck.Size = new System.Drawing.Size(19, 19);
            this.AlternativeTextsCheck.TabIndex = 36;
            this.AlternativeTextsCheck.TabStop = false;
            // 
            // AlternativeTextsLabel
            // 
            this.AlternativeTextsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AlternativeTextsLabel.Appearance.Options.UseFont = true;
            this.AlternativeTextsLabel.Location = new System.Drawing.Point(3, 188);
            this.AlternativeTextsLabel.Margin = new System.Windows.Forms.Padding(3, 8, 12, 0);
            this.AlternativeTextsLabel.Name = "AlternativeTextsLabel";
            this.AlternativeTextsLabel.Size = new System.Drawing.Size(84, 13);
            this.AlternativeTextsLabel.TabIndex = 19;
            this.AlternativeTextsLabel.Text = "Alternative Texts";
            // 
            // DefaultCompleteSpeakerNotesCheck
            // 
            this.DefaultCompleteSpeakerNotesCheck.Location = new System.Drawing.Point(313, 65);
            this.DefaultCompleteSpeakerNotesCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.DefaultCompleteSpeakerNotesCheck.Name = "DefaultCompleteSpeakerNotesCheck";
            this.DefaultCompleteSpeakerNotesCheck.Properties.Caption = "";
            this.DefaultCompleteSpeakerNotesCheck.Size = new System.Drawing.Size(19, 19);
            this.DefaultCompleteSpeakerNotesCheck.TabIndex = 32;
            this.DefaultCompleteSpeakerNotesCheck.TabStop = false;
            this.DefaultCompleteSpeakerNotesCheck.CheckedChanged += new System.EventHandler(this.DefaultCompleteSpeakerNotesCheck_CheckedChanged);
            // 
            // DefaultSpeakerNotesCheck
            // 
            this.DefaultSpeakerNotesCheck.Location = new System.Drawing.Point(453, 65);
            this.DefaultSpeakerNotesCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.DefaultSpeakerNotesCheck.Name = "DefaultSpeakerNotesCheck";
            this.DefaultSpeakerNotesCheck.Properties.Caption = "";
            this.DefaultSpeakerNotesCheck.Size = new System.Drawing.Size(19, 19);
            this.DefaultSpeakerNotesCheck.TabIndex = 32;
            this.DefaultSpeakerNotesCheck.TabStop = false;
            this.DefaultSpeakerNotesCheck.CheckedChanged += new System.EventHandler(this.DefaultSpeakerNotesCheck_CheckedChanged);
            // 
            // DefaultCompleteAgendaCheck
            // 
            this.DefaultCompleteAgendaCheck.Location = new System.Drawing.Point(313, 95);
            this.DefaultCompleteAgendaCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.DefaultCompleteAgendaCheck.Name = "DefaultCompleteAgendaCheck";
            this.DefaultCompleteAgendaCheck.Properties.Caption = "";
            this.DefaultCompleteAgendaCheck.Size = new System.Drawing.Size(19, 19);
            this.DefaultCompleteAgendaCheck.TabIndex = 32;
            this.DefaultCompleteAgendaCheck.TabStop = false;
            this.DefaultCompleteAgendaCheck.CheckedChanged += new System.EventHandler(this.DefaultCompleteAgendaCheck_CheckedChanged);
            // 
            // DefaultAgendaCheck
            // 
            this.DefaultAgendaCheck.EditValue = true;
            this.DefaultAgendaCheck.Location = new System.Drawing.Point(453, 95);
            this.DefaultAgendaCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.DefaultAgendaCheck.Name = "DefaultAgendaCheck";
            this.DefaultAgendaCheck.Properties.Caption = "";
            this.DefaultAgendaCheck.Size = new System.Drawing.Size(19, 19);
            this.DefaultAgendaCheck.TabIndex = 32;
            this.DefaultAgendaCheck.TabStop = false;
            this.DefaultAgendaCheck.CheckedChanged += new System.EventHandler(this.DefaultAgendaCheck_CheckedChanged);
            // 
            // DefaultCompleteHiddenObjectsCheck
            // 
            this.DefaultCompleteHiddenObjectsCheck.Location = new System.Drawing.Point(313, 155);
            this.DefaultCompleteHiddenObjectsCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.DefaultCompleteHiddenObjectsCheck.Name = "DefaultCompleteHiddenObjectsCheck";
            this.DefaultCompleteHiddenObjectsCheck.Properties.Caption = "";
            this.DefaultCompleteHiddenObjectsCheck.Size = new System.Drawing.Size(19, 19);
            this.DefaultCompleteHiddenObjectsCheck.TabIndex = 36;
            this.DefaultCompleteHiddenObjectsCheck.TabStop = false;
            this.DefaultCompleteHiddenObjectsCheck.CheckedChanged += new System.EventHandler(this.DefaultCompleteHiddenObjectsCheck_CheckedChanged);
            // 
            // DefaultHiddenObjectsCheck
            // 
            this.DefaultHiddenObjectsCheck.EditValue = true;
            this.DefaultHiddenObjectsCheck.Location = new System.Drawing.Point(453, 155);
            this.DefaultHiddenObjectsCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.DefaultHiddenObjectsCheck.Name = "DefaultHiddenObjectsCheck";
            this.DefaultHiddenObjectsCheck.Properties.Caption = "";
            this.DefaultHiddenObjectsCheck.Size = new System.Drawing.Size(19, 19);
            this.DefaultHiddenObjectsCheck.TabIndex = 36;
            this.DefaultHiddenObjectsCheck.TabStop = false;
            this.DefaultHiddenObjectsCheck.CheckedChanged += new System.EventHandler(this.DefaultHiddenObjectsCheck_CheckedChanged);
            // 
            // DefaultCompleteAlternativeTextsCheck
            // 
            this.DefaultCompleteAlternativeTextsCheck.EditValue = true;
            this.DefaultCompleteAlternativeTextsCheck.Location = new System.Drawing.Point(313, 185);
            this.DefaultCompleteAlternativeTextsCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.DefaultCompleteAlternativeTextsCheck.Name = "DefaultCompleteAlternativeTextsCheck";
            this.DefaultCompleteAlternativeTextsCheck.Properties.Caption = "";
            this.DefaultCompleteAlternativeTextsCheck.Size = new System.Drawing.Size(19, 19);
            this.DefaultCompleteAlternativeTextsCheck.TabIndex = 36;
            this.DefaultCompleteAlternativeTextsCheck.TabStop = false;
            this.DefaultCompleteAlternativeTextsCheck.CheckedChanged += new System.EventHandler(this.DefaultCompleteAlternativeTextsCheck_CheckedChanged);
            // 
            // DefaultAlternativeTextsCheck
            // 
            this.DefaultAlternativeTextsCheck.EditValue = true;
            this.DefaultAlternativeTextsCheck.Location = new System.Drawing.Point(453, 185);
            this.DefaultAlternativeTextsCheck.Margin = new System.Windows.Forms.Padding(7, 5, 0, 0);
            this.DefaultAlternativeTextsCheck.Name = "DefaultAlternativeTextsCheck";
            this.DefaultAlternativeTextsCheck.Properties.Caption = "";
            this.DefaultAlternativeTextsCheck.Size = new System.Drawing.Size(19, 19);
            this.DefaultAlternativeTextsCheck.TabIndex = 36;
            this.DefaultAlternativeTextsCheck.TabStop = false;
            this.DefaultAlternativeTextsCheck.CheckedChanged += new System.EventHandler(this.DefaultAlternativeTextsCheck_CheckedChanged);
            // 
            // DeleteLabel
            // 
            this.DeleteLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeleteLabel.Appearance.Options.UseFont = true;
            this.DeleteLabel.Location = new System.Drawing.Point(3, 38);
            this.DeleteLabel.Margin = new System.Windows.Forms.Padding(3, 8, 12, 0);
            this.DeleteLabel.Name = "DeleteLabel";
            this.DeleteLabel.Size = new System.Drawing.Size(42, 13);
            this.DeleteLabel.TabIndex = 19;
            this.DeleteLabel.Text = "Delete...";
            // 
            // CompleteLabel
            // 
            this.CompleteLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CompleteLabel.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.CompleteLabel.Appearance.Options.UseFont = true;
            this.CompleteLabel.Appearance.Options.UseForeColor = true;
            this.CompleteLabel.Location = new System.Drawing.Point(316, 38);
            this.CompleteLabel.Margin = new System.Windows.Forms.Padding(10, 8, 10, 0);
            this.CompleteLabel.Name = "CompleteLabel";
            this.CompleteLabel.Size = new System.Drawing.Size(119, 13);
            this.CompleteLabel.TabIndex = 19;
            this.CompleteLabel.Text = "Complete Presentation";
            // 
            // DefaultCompleteSectionsEdit
            // 
            this.DefaultCompleteSectionsEdit.Enabled = false;
            this.DefaultCompleteSectionsEdit.Location = new System.Drawing.Point(316, 125);
            this.DefaultCompleteSectionsEdit.Margin = new System.Windows.Forms.Padding(10, 5, 10, 0);
            this.DefaultCompleteSectionsEdit.Name = "DefaultCompleteSectionsEdit";
            this.DefaultCompleteSectionsEdit.Properties.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.DefaultCompleteSectionsEdit.Properties.Appearance.Options.UseForeColor = true;
            this.DefaultCompleteSectionsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DefaultCompleteSectionsEdit.Size = new System.Drawing.Size(120, 20);
            this.DefaultCompleteSectionsEdit.TabIndex = 40;
            this.DefaultCompleteSectionsEdit.SelectedIndexChanged += new System.EventHandler(this.DefaultCompleteSectionsEdit_SelectedIndexChanged);
            // 
            // DefaultSectionsEdit
            // 
            this.DefaultSectionsEdit.Enabled = false;
            this.DefaultSectionsEdit.Location = new System.Drawing.Point(456, 125);
            this.DefaultSectionsEdit.Margin = new System.Windows.Forms.Padding(10, 5, 10, 0);
            this.DefaultSectionsEdit.Name = "DefaultSectionsEdit";
            this.DefaultSectionsEdit.Properties.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.DefaultSectionsEdit.Properties.Appearance.Options.UseForeColor = true;
            this.DefaultSectionsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DefaultSectionsEdit.Size = new System.Drawing.Size(120, 20);
            this.DefaultSectionsEdit.TabIndex = 40;
            this.DefaultSectionsEdit.SelectedIndexChanged += new System.EventHandler(this.DefaultSectionsEdit_SelectedIndexChanged);
            // 
            // DefaultSettingsLabel
            // 
            this.DefaultSettingsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DefaultSettingsLabel.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.DefaultSettingsLabel.Appearance.Options.UseFont = true;
            this.DefaultSettingsLabel.Appearance.Options.UseForeColor = true;
            this.DefaultSettingsLabel.Location = new System.Drawing.Point(316, 8);
            this.DefaultSettingsLabel.Margin = new System.Windows.Forms.Padding(10, 8, 10, 0);
            this.DefaultSettingsLabel.Name = "DefaultSettingsLabel";
            this.DefaultSettingsLabel.Size = new System.Drawing.Size(83, 13);
            this.DefaultSettingsLabel.TabIndex = 19;
            this.DefaultSettingsLabel.Text = "Default Settings";
            // 
            // CurrentLabel
            // 
            this.CurrentLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CurrentLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(42)))), ((int)(((byte)(38)))));
            this.CurrentLabel.Appearance.Options.UseFont = true;
            this.CurrentLabel.Appearance.Options.UseForeColor = true;
            this.CurrentLabel.Location = new System.Drawing.Point(130, 38);
            this.CurrentLabel.Margin = new System.Windows.Forms.Padding(10, 8, 12, 0);
            this.CurrentLabel.Name = "CurrentLabel";
            this.CurrentLabel.Size = new System.Drawing.Size(164, 13);
            this.CurrentLabel.TabIndex = 19;
            this.CurrentLabel.Text = "Current Save or Send Operation";
            // 
            // SaveOptionsForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(694, 411);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Tabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveOptionsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Save or Send...";
            this.Activated += new System.EventHandler(this.SaveOptionsForm_Activated);
            this.Load += new System.EventHandler(this.SaveOptionsForm_Load);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PptxRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PdfRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProtectedPdfRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileRadio.Properties)).EndInit();
            this.FileNamePanel.ResumeLayout(false);
            this.FileNamePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExpandCollapseIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProjectEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoDateCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoTimeCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopicEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VersionEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoVersionCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialsEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileNameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Tabs)).EndInit();
            this.Tabs.ResumeLayout(false);
            this.OptionsPage.ResumeLayout(false);
            this.OptionsPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PdfIcon2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PptxIcon2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PptxAndPdfRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProtectedPdfIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PdfIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PptxIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompletePresentationRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SelectedSlidesRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VisibleSlidesCheck.Properties)).EndInit();
            this.FilterByLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FilterByLayoutCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutEdit.Properties)).EndInit();
            this.CheckPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
            this.CheckButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SettingsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ActiveEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LevelEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmptyEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoFixCheckedEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AutoFixUncheckedEdit)).EndInit();
            this.PropertiesPage.ResumeLayout(false);
            this.ClearPanel.ResumeLayout(false);
            this.PropertiesTable.ResumeLayout(false);
            this.PropertiesTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.KeywordsEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommentsEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContentStatusEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SubjectEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TitleEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CategoryEdit.Properties)).EndInit();
            this.CreationDatePropertyPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CreationDatePropertyDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CreationDatePropertyDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CreationDatePropertyTimeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RevisionNumberEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ManagerEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AuthorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastAuthorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HyperlinkBaseEdit.Properties)).EndInit();
            this.DefaultsPanel.ResumeLayout(false);
            this.AdvancedPage.ResumeLayout(false);
            this.AdvancedTable.ResumeLayout(false);
            this.AdvancedTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SectionsEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpeakerNotesCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgendaCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HiddenObjectsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AlternativeTextsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteSpeakerNotesCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultSpeakerNotesCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteAgendaCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultAgendaCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteHiddenObjectsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultHiddenObjectsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteAlternativeTextsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultAlternativeTextsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultCompleteSectionsEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultSectionsEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
