using DevExpress.Utils;
using telteZo.Modules.AgendaWizard.Controls;
using telteZo.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace telteZo.Modules.AgendaWizard
{
    public partial class AgendaWizardForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Initializes the components of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.ButtonPanel = new FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.CreateLabel = new DevExpress.XtraEditors.LabelControl();
            this.TabAdd = new DevExpress.XtraTab.XtraTabPage();
            this.SlidesLabel = new DevExpress.XtraEditors.LabelControl();
            this.CreatePanel = new FlowLayoutPanel();
            this.CreateSections = new DevExpress.XtraEditors.CheckEdit();
            this.CreateIndicators = new DevExpress.XtraEditors.CheckEdit();
            this.IncreaseLevelButton = new DevExpress.XtraEditors.SimpleButton();
            this.DecreaseLevelButton = new DevExpress.XtraEditors.SimpleButton();
            this.DeleteItemButton = new DevExpress.XtraEditors.SimpleButton();
            this.ActionsButton = new DevExpress.XtraEditors.DropDownButton();
            this.Title = new DevExpress.XtraEditors.MemoEdit();
            this.NameText = new DevExpress.XtraEditors.TextEdit();
            this.TitleLabel = new DevExpress.XtraEditors.LabelControl();
            this.Subtitle = new DevExpress.XtraEditors.TextEdit();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.SubtitleLabel = new DevExpress.XtraEditors.LabelControl();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.Tabs = new DevExpress.XtraTab.XtraTabControl();
            this.OptionsLabel = new DevExpress.XtraEditors.LabelControl();
            this.LayoutLabel = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.spinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.ContentsView = new AgendaWizardGridView();
            this.itemNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.topic = new DevExpress.XtraGrid.Columns.GridColumn();
            this.agendaWizardMemoEdit = new RepositoryItemAgendaWizardMemoEdit();
            this.responsible = new DevExpress.XtraGrid.Columns.GridColumn();
            this.memoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.freeColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.duration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.timeSlot = new DevExpress.XtraGrid.Columns.GridColumn();
            this.isBreak = new DevExpress.XtraGrid.Columns.GridColumn();
            this.showAgendaItem = new DevExpress.XtraGrid.Columns.GridColumn();
            this.generateAgendaSlide = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Contents = new AgendaWizardGridControl();
            this.ContextManager = new DevExpress.XtraBars.BarManager();
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.StartItemNoSpinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.ContentsLabel = new DevExpress.XtraEditors.LabelControl();
            this.AddItemButton = new DevExpress.XtraEditors.SimpleButton();
            this.SlidesPanel = new FlowLayoutPanel();
            this.CreateSingleAgendaSlide = new DevExpress.XtraEditors.CheckEdit();
            this.CreateSeparatingSlides = new DevExpress.XtraEditors.CheckEdit();
            this.HideSeparatingSlidesLeftBracket = new DevExpress.XtraEditors.LabelControl();
            this.HideSeparatingSlides = new DevExpress.XtraEditors.CheckEdit();
            this.HideSeparatingSlidesRightBracket = new DevExpress.XtraEditors.LabelControl();
            this.CreateBackupSlide = new DevExpress.XtraEditors.CheckEdit();
            this.OptionsPanel = new FlowLayoutPanel();
            this.TimeFormatLabel = new DevExpress.XtraEditors.LabelControl();
            this.TimeFormatEdit = new telteZo.Controls.ComboBoxAutoWidth();
            this.StartTimeLabel = new DevExpress.XtraEditors.LabelControl();
            this.StartTime = new DevExpress.XtraEditors.TimeEdit();
            this.EndTimeLabel = new DevExpress.XtraEditors.LabelControl();
            this.EndTime = new DevExpress.XtraEditors.TextEdit();
            this.StartItemNoLabel = new DevExpress.XtraEditors.LabelControl();
            this.StartItemNo = new DevExpress.XtraEditors.SpinEdit();
            this.ColumnsLabel = new DevExpress.XtraEditors.LabelControl();
            this.ColumnsPanel = new FlowLayoutPanel();
            this.ShowResponsible = new DevExpress.XtraEditors.CheckEdit();
            this.ShowTimeSlot = new DevExpress.XtraEditors.CheckEdit();
            this.ShowPageNumber = new DevExpress.XtraEditors.CheckEdit();
            this.ShowFreeColumn = new DevExpress.XtraEditors.CheckEdit();
            this.FreeColumnName = new DevExpress.XtraEditors.TextEdit();
            this.HeadingsLabel = new DevExpress.XtraEditors.LabelControl();
            this.HeadingsEdit = new telteZo.Controls.ComboBoxAutoWidth();
            this.LayoutPanel = new FlowLayoutPanel();
            this.LayoutEdit = new telteZo.Controls.ComboBoxAutoWidth();
            this.SizingModeLabel = new DevExpress.XtraEditors.LabelControl();
            this.SizingModeEdit = new telteZo.Controls.ComboBoxAutoWidth();
            this.FontSizeLabel = new DevExpress.XtraEditors.LabelControl();
            this.FontSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ActionsManager = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.ActionsMenu = new DevExpress.XtraBars.PopupMenu();
            this.CustomizationHintLabel = new telteZo.Controls.LinkLabel();
            this.CustomizationHintImage = new PictureBox();
            this.ButtonPanel.SuspendLayout();
            this.CreatePanel.SuspendLayout();
            ((ISupportInitialize)(this.CreateSections.Properties)).BeginInit();
            ((ISupportInitialize)(this.CreateIndicators.Properties)).BeginInit();
            ((ISupportInitialize)(this.Title.Properties)).BeginInit();
            ((ISupportInitialize)(this.NameText.Properties)).BeginInit();
            ((ISupportInitialize)(this.Subtitle.Properties)).BeginInit();
            ((ISupportInitialize)(this.Logo)).BeginInit();
            ((ISupportInitialize)(this.Tabs)).BeginInit();
            this.Tabs.SuspendLayout();
            ((ISupportInitialize)(this.checkEdit)).BeginInit();
            ((ISupportInitialize)(this.spinEdit)).BeginInit();
            ((ISupportInitialize)(this.ContentsView)).BeginInit();
            ((ISupportInitialize)(this.agendaWizardMemoEdit)).BeginInit();
            ((ISupportInitialize)(this.memoEdit)).BeginInit();
            ((ISupportInitialize)(this.Contents)).BeginInit();
            ((ISupportInitialize)(this.ContextManager)).BeginInit();
            ((ISupportInitialize)(this.StartItemNoSpinEdit)).BeginInit();
            this.SlidesPanel.SuspendLayout();
            ((ISupportInitialize)(this.CreateSingleAgendaSlide.Properties)).BeginInit();
            ((ISupportInitialize)(this.CreateSeparatingSlides.Properties)).BeginInit();
            ((ISupportInitialize)(this.HideSeparatingSlides.Properties)).BeginInit();
            ((ISupportInitialize)(this.CreateBackupSlide.Properties)).BeginInit();
            this.OptionsPanel.SuspendLayout();
            ((ISupportInitialize)(this.TimeFormatEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.StartTime.Properties)).BeginInit();
            ((ISupportInitialize)(this.EndTime.Properties)).BeginInit();
            ((ISupportInitialize)(this.StartItemNo.Properties)).BeginInit();
            this.ColumnsPanel.SuspendLayout();
            ((ISupportInitialize)(this.ShowResponsible.Properties)).BeginInit();
            ((ISupportInitialize)(this.ShowTimeSlot.Properties)).BeginInit();
            ((ISupportInitialize)(this.ShowPageNumber.Properties)).BeginInit();
            ((ISupportInitialize)(this.ShowFreeColumn.Properties)).BeginInit();
            ((ISupportInitialize)(this.FreeColumnName.Properties)).BeginInit();
            ((ISupportInitialize)(this.HeadingsEdit.Properties)).BeginInit();
            this.LayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.LayoutEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.SizingModeEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.FontSize.Properties)).BeginInit();
            ((ISupportInitialize)(this.ActionsManager)).BeginInit();
            ((ISupportInitialize)(this.ActionsMenu)).BeginInit();
            ((ISupportInitialize)(this.CustomizationHintImage)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(391, 529);
            this.ButtonPanel.Margin = new Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(470, 23);
            this.ButtonPanel.TabIndex = 13;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(408, 0);
            this.CloseButton.Margin = new Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "&Cancel";
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(298, 0);
            this.OkButton.Margin = new Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&OK";
            this.OkButton.Click += this.OkButton_Click;
            // 
            // CreateLabel
            // 
            this.CreateLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.CreateLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.CreateLabel.Appearance.Options.UseBackColor = true;
            this.CreateLabel.Location = new System.Drawing.Point(26, 490);
            this.CreateLabel.Name = "CreateLabel";
            this.CreateLabel.Size = new System.Drawing.Size(33, 13);
            this.CreateLabel.TabIndex = 24;
            this.CreateLabel.Text = "Create";
            // 
            // TabAdd
            // 
            this.TabAdd.Name = "TabAdd";
            this.TabAdd.Size = new System.Drawing.Size(842, 485);
            this.TabAdd.Text = "+";
            // 
            // SlidesLabel
            // 
            this.SlidesLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.SlidesLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.SlidesLabel.Appearance.Options.UseBackColor = true;
            this.SlidesLabel.Location = new System.Drawing.Point(26, 465);
            this.SlidesLabel.Name = "SlidesLabel";
            this.SlidesLabel.Size = new System.Drawing.Size(27, 13);
            this.SlidesLabel.TabIndex = 24;
            this.SlidesLabel.Text = "Slides";
            // 
            // CreatePanel
            // 
            this.CreatePanel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.CreatePanel.BackColor = System.Drawing.Color.Transparent;
            this.CreatePanel.Controls.Add(this.CreateSections);
            this.CreatePanel.Controls.Add(this.CreateIndicators);
            this.CreatePanel.Location = new System.Drawing.Point(105, 488);
            this.CreatePanel.Name = "CreatePanel";
            this.CreatePanel.Size = new System.Drawing.Size(745, 22);
            this.CreatePanel.TabIndex = 71;
            // 
            // CreateSections
            // 
            this.CreateSections.Location = new System.Drawing.Point(0, 0);
            this.CreateSections.Margin = new Padding(0, 0, 20, 0);
            this.CreateSections.Name = "CreateSections";
            this.CreateSections.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.CreateSections.Properties.Appearance.Options.UseBackColor = true;
            this.CreateSections.Properties.Caption = "PowerPoint Sections";
            this.CreateSections.Size = new System.Drawing.Size(124, 19);
            this.CreateSections.TabIndex = 40;
            // 
            // CreateIndicators
            // 
            this.CreateIndicators.Location = new System.Drawing.Point(144, 0);
            this.CreateIndicators.Margin = new Padding(0, 0, 20, 0);
            this.CreateIndicators.Name = "CreateIndicators";
            this.CreateIndicators.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.CreateIndicators.Properties.Appearance.Options.UseBackColor = true;
            this.CreateIndicators.Properties.Caption = "Indicators on Content Slides";
            this.CreateIndicators.Size = new System.Drawing.Size(166, 19);
            this.CreateIndicators.TabIndex = 40;
            // 
            // IncreaseLevelButton
            // 
            this.IncreaseLevelButton.ImageOptions.Image = Resources.Modules.AgendaWizard.AgendaWizardForm.IncreaseIndentButton;
            this.IncreaseLevelButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.IncreaseLevelButton.Location = new System.Drawing.Point(52, 286);
            this.IncreaseLevelButton.Name = "IncreaseLevelButton";
            this.IncreaseLevelButton.Size = new System.Drawing.Size(20, 20);
            this.IncreaseLevelButton.TabIndex = 57;
            this.IncreaseLevelButton.Click += this.IncreaseLevelButton_Click;
            // 
            // DecreaseLevelButton
            // 
            this.DecreaseLevelButton.ImageOptions.Image = Resources.Modules.AgendaWizard.AgendaWizardForm.DecreaseIndentButton;
            this.DecreaseLevelButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.DecreaseLevelButton.Location = new System.Drawing.Point(26, 286);
            this.DecreaseLevelButton.Name = "DecreaseLevelButton";
            this.DecreaseLevelButton.Size = new System.Drawing.Size(20, 20);
            this.DecreaseLevelButton.TabIndex = 56;
            this.DecreaseLevelButton.Click += this.DecreaseLevelButton_Click;
            // 
            // DeleteItemButton
            // 
            this.DeleteItemButton.Location = new System.Drawing.Point(26, 312);
            this.DeleteItemButton.Name = "DeleteItemButton";
            this.DeleteItemButton.Size = new System.Drawing.Size(65, 20);
            this.DeleteItemButton.TabIndex = 55;
            this.DeleteItemButton.Text = "Delete";
            this.DeleteItemButton.Click += this.DeleteItemButton_Click;
            // 
            // ActionsButton
            // 
            this.ActionsButton.AllowFocus = false;
            this.ActionsButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.ActionsButton.Location = new System.Drawing.Point(298, 47);
            this.ActionsButton.Name = "ActionsButton";
            this.ActionsButton.Size = new System.Drawing.Size(66, 20);
            this.ActionsButton.TabIndex = 32;
            this.ActionsButton.Text = "Actions";
            // 
            // Title
            // 
            this.Title.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.Title.Location = new System.Drawing.Point(105, 85);
            this.Title.Name = "Title";
            this.Title.Properties.NullValuePromptShowForEmptyValue = true;
            this.Title.Size = new System.Drawing.Size(745, 35);
            this.Title.TabIndex = 28;
            // 
            // NameText
            // 
            this.NameText.EditValue = "Main Agenda";
            this.NameText.Location = new System.Drawing.Point(105, 47);
            this.NameText.Name = "NameText";
            this.NameText.Properties.NullValuePromptShowForEmptyValue = true;
            this.NameText.Size = new System.Drawing.Size(187, 20);
            this.NameText.TabIndex = 26;
            this.NameText.EditValueChanging += this.NameText_EditValueChanging;
            // 
            // TitleLabel
            // 
            this.TitleLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.TitleLabel.Appearance.Options.UseBackColor = true;
            this.TitleLabel.Location = new System.Drawing.Point(26, 87);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(20, 13);
            this.TitleLabel.TabIndex = 22;
            this.TitleLabel.Text = "Title";
            // 
            // Subtitle
            // 
            this.Subtitle.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.Subtitle.Location = new System.Drawing.Point(105, 126);
            this.Subtitle.Name = "Subtitle";
            this.Subtitle.Properties.NullValuePromptShowForEmptyValue = true;
            this.Subtitle.Size = new System.Drawing.Size(745, 20);
            this.Subtitle.TabIndex = 27;
            // 
            // Logo
            // 
            this.Logo.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.Logo.Image = Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(818, 47);
            this.Logo.Margin = new Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 44;
            this.Logo.TabStop = false;
            // 
            // SubtitleLabel
            // 
            this.SubtitleLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.SubtitleLabel.Appearance.Options.UseBackColor = true;
            this.SubtitleLabel.Location = new System.Drawing.Point(26, 129);
            this.SubtitleLabel.Name = "SubtitleLabel";
            this.SubtitleLabel.Size = new System.Drawing.Size(36, 13);
            this.SubtitleLabel.TabIndex = 23;
            this.SubtitleLabel.Text = "Subtitle";
            // 
            // NameLabel
            // 
            this.NameLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.NameLabel.Appearance.Options.UseBackColor = true;
            this.NameLabel.Location = new System.Drawing.Point(26, 50);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(67, 13);
            this.NameLabel.TabIndex = 21;
            this.NameLabel.Text = "Agenda Name";
            // 
            // Tabs
            // 
            this.Tabs.AllowDrop = true;
            this.Tabs.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.Tabs.Location = new System.Drawing.Point(13, 13);
            this.Tabs.Name = "Tabs";
            this.Tabs.SelectedTabPage = this.TabAdd;
            this.Tabs.Size = new System.Drawing.Size(848, 513);
            this.Tabs.TabIndex = 0;
            this.Tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.TabAdd});
            this.Tabs.SelectedPageChanged += this.Tabs_SelectedPageChanged;
            this.Tabs.DragOver += this.Tabs_DragOver;
            this.Tabs.MouseDown += this.Tabs_MouseDown;
            this.Tabs.MouseMove += this.Tabs_MouseMove;
            this.Tabs.MouseUp += this.Tabs_MouseUp;
            // 
            // OptionsLabel
            // 
            this.OptionsLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.OptionsLabel.Appearance.Options.UseBackColor = true;
            this.OptionsLabel.Location = new System.Drawing.Point(26, 207);
            this.OptionsLabel.Name = "OptionsLabel";
            this.OptionsLabel.Size = new System.Drawing.Size(37, 13);
            this.OptionsLabel.TabIndex = 20;
            this.OptionsLabel.Text = "Options";
            // 
            // LayoutLabel
            // 
            this.LayoutLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.LayoutLabel.Appearance.Options.UseBackColor = true;
            this.LayoutLabel.Location = new System.Drawing.Point(26, 155);
            this.LayoutLabel.Name = "LayoutLabel";
            this.LayoutLabel.Size = new System.Drawing.Size(33, 13);
            this.LayoutLabel.TabIndex = 25;
            this.LayoutLabel.Text = "Layout";
            // 
            // checkEdit
            // 
            this.checkEdit.AutoHeight = false;
            this.checkEdit.Name = "checkEdit";
            this.checkEdit.CheckedChanged += this.checkEdit_CheckedChanged;
            // 
            // spinEdit
            // 
            this.spinEdit.AutoHeight = false;
            this.spinEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEdit.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.spinEdit.IsFloatValue = false;
            this.spinEdit.Mask.EditMask = "N00";
            this.spinEdit.MaxValue = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.spinEdit.Name = "spinEdit";
            this.spinEdit.Leave += this.spinEdit_Leave;
            // 
            // ContentsView
            // 
            this.ContentsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.itemNo,
            this.topic,
            this.responsible,
            this.freeColumn,
            this.duration,
            this.timeSlot,
            this.isBreak,
            this.showAgendaItem,
            this.generateAgendaSlide});
            this.ContentsView.GridControl = this.Contents;
            this.ContentsView.Name = "ContentsView";
            this.ContentsView.OptionsBehavior.AutoPopulateColumns = false;
            this.ContentsView.OptionsCustomization.AllowColumnMoving = false;
            this.ContentsView.OptionsCustomization.AllowFilter = false;
            this.ContentsView.OptionsCustomization.AllowGroup = false;
            this.ContentsView.OptionsCustomization.AllowQuickHideColumns = false;
            this.ContentsView.OptionsCustomization.AllowSort = false;
            this.ContentsView.OptionsDetail.EnableMasterViewMode = false;
            this.ContentsView.OptionsMenu.EnableColumnMenu = false;
            this.ContentsView.OptionsMenu.EnableFooterMenu = false;
            this.ContentsView.OptionsMenu.EnableGroupPanelMenu = false;
            this.ContentsView.OptionsNavigation.AutoFocusNewRow = true;
            this.ContentsView.OptionsSelection.MultiSelect = true;
            this.ContentsView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.ContentsView.OptionsView.RowAutoHeight = true;
            this.ContentsView.OptionsView.ShowGroupPanel = false;
            this.ContentsView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.ContentsView.CustomDrawColumnHeader += this.ContentsView_CustomDrawColumnHeader;
            this.ContentsView.CustomDrawCell += this.ContentsView_CustomDrawCell;
            this.ContentsView.RowCellStyle += this.ContentsView_RowCellStyle;
            this.ContentsView.PopupMenuShowing += this.ContentsView_PopupMenuShowing;
            this.ContentsView.InitNewRow += this.ContentsView_InitNewRow;
            this.ContentsView.ShownEditor += this.ContentsView_ShownEditor;
            this.ContentsView.MouseDown += this.ContentsView_MouseDown;
            // 
            // itemNo
            // 
            this.itemNo.Caption = "#";
            this.itemNo.FieldName = "ItemNoString";
            this.itemNo.Name = "itemNo";
            this.itemNo.OptionsColumn.AllowEdit = false;
            this.itemNo.OptionsColumn.AllowFocus = false;
            this.itemNo.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.itemNo.OptionsColumn.AllowIncrementalSearch = false;
            this.itemNo.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.itemNo.OptionsColumn.AllowMove = false;
            this.itemNo.OptionsColumn.AllowShowHide = false;
            this.itemNo.OptionsColumn.AllowSize = false;
            this.itemNo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.itemNo.OptionsColumn.ReadOnly = true;
            this.itemNo.OptionsColumn.TabStop = false;
            this.itemNo.OptionsFilter.AllowFilter = false;
            this.itemNo.OptionsFilter.AllowFilterModeChanging = DevExpress.Utils.DefaultBoolean.False;
            this.itemNo.OptionsFilter.FilterBySortField = DevExpress.Utils.DefaultBoolean.False;
            this.itemNo.Width = 20;
            // 
            // topic
            // 
            this.topic.Caption = "Topic";
            this.topic.ColumnEdit = this.agendaWizardMemoEdit;
            this.topic.FieldName = "Topic";
            this.topic.Name = "topic";
            this.topic.Visible = true;
            this.topic.VisibleIndex = 0;
            this.topic.Width = 350;
            // 
            // agendaWizardMemoEdit
            // 
            this.agendaWizardMemoEdit.AgendaItem = null;
            this.agendaWizardMemoEdit.Level = 0;
            this.agendaWizardMemoEdit.Name = "agendaWizardMemoEdit";
            this.agendaWizardMemoEdit.ScrollBars = ScrollBars.None;
            this.agendaWizardMemoEdit.ShowItemNo = false;
            this.agendaWizardMemoEdit.KeyDown += this.agendaWizardMemoEdit_KeyDown;
            this.agendaWizardMemoEdit.KeyUp += this.agendaWizardMemoEdit_KeyUp;
            // 
            // responsible
            // 
            this.responsible.Caption = "Responsible";
            this.responsible.ColumnEdit = this.memoEdit;
            this.responsible.FieldName = "Responsible";
            this.responsible.Name = "responsible";
            this.responsible.Visible = true;
            this.responsible.VisibleIndex = 1;
            this.responsible.Width = 64;
            // 
            // memoEdit
            // 
            this.memoEdit.Name = "memoEdit";
            this.memoEdit.ScrollBars = ScrollBars.None;
            this.memoEdit.KeyUp += this.memoEdit_KeyUp;
            // 
            // freeColumn
            // 
            this.freeColumn.ColumnEdit = this.memoEdit;
            this.freeColumn.FieldName = "FreeColumn";
            this.freeColumn.Name = "freeColumn";
            this.freeColumn.Visible = true;
            this.freeColumn.VisibleIndex = 2;
            this.freeColumn.Width = 81;
            // 
            // duration
            // 
            this.duration.Caption = "Min.";
            this.duration.ColumnEdit = this.spinEdit;
            this.duration.FieldName = "Duration";
            this.duration.Name = "duration";
            this.duration.OptionsColumn.AllowSize = false;
            this.duration.ToolTip = "Duration in Minutes";
            this.duration.Visible = true;
            this.duration.VisibleIndex = 3;
            this.duration.Width = 26;
            // 
            // timeSlot
            // 
            this.timeSlot.Caption = "Time Slot";
            this.timeSlot.FieldName = "TimeSlot";
            this.timeSlot.Name = "timeSlot";
            this.timeSlot.OptionsColumn.AllowEdit = false;
            this.timeSlot.OptionsColumn.AllowFocus = false;
            this.timeSlot.OptionsColumn.AllowSize = false;
            this.timeSlot.OptionsColumn.ReadOnly = true;
            this.timeSlot.OptionsColumn.TabStop = false;
            this.timeSlot.Visible = true;
            this.timeSlot.VisibleIndex = 4;
            this.timeSlot.Width = 81;
            // 
            // isBreak
            // 
            this.isBreak.ColumnEdit = this.checkEdit;
            this.isBreak.FieldName = "IsBreak";
            this.isBreak.MaxWidth = 20;
            this.isBreak.Name = "isBreak";
            this.isBreak.OptionsColumn.AllowSize = false;
            this.isBreak.ToolTip = "Break";
            this.isBreak.Visible = true;
            this.isBreak.VisibleIndex = 7;
            this.isBreak.Width = 20;
            // 
            // showAgendaItem
            // 
            this.showAgendaItem.ColumnEdit = this.checkEdit;
            this.showAgendaItem.FieldName = "ShowAgendaItem";
            this.showAgendaItem.MaxWidth = 20;
            this.showAgendaItem.Name = "showAgendaItem";
            this.showAgendaItem.OptionsColumn.AllowSize = false;
            this.showAgendaItem.ToolTip = "Show Agenda Item";
            this.showAgendaItem.Visible = true;
            this.showAgendaItem.VisibleIndex = 6;
            this.showAgendaItem.Width = 20;
            // 
            // generateAgendaSlide
            // 
            this.generateAgendaSlide.ColumnEdit = this.checkEdit;
            this.generateAgendaSlide.FieldName = "GenerateAgendaSlide";
            this.generateAgendaSlide.MaxWidth = 20;
            this.generateAgendaSlide.Name = "generateAgendaSlide";
            this.generateAgendaSlide.OptionsColumn.AllowSize = false;
            this.generateAgendaSlide.ToolTip = "Generate Agenda Slide";
            this.generateAgendaSlide.Visible = true;
            this.generateAgendaSlide.VisibleIndex = 5;
            this.generateAgendaSlide.Width = 20;
            // 
            // Contents
            // 
            this.Contents.AllowDrop = true;
            this.Contents.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.Contents.Location = new System.Drawing.Point(105, 230);
            this.Contents.MainView = this.ContentsView;
            this.Contents.MenuManager = this.ContextManager;
            this.Contents.Name = "Contents";
            this.Contents.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.checkEdit,
            this.spinEdit,
            this.agendaWizardMemoEdit,
            this.memoEdit});
            this.Contents.ShowDropTargetArrow = false;
            this.Contents.Size = new System.Drawing.Size(745, 227);
            this.Contents.TabIndex = 39;
            this.Contents.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ContentsView});
            this.Contents.RowsMoved += this.Contents_RowsMoved;
            // 
            // ContextManager
            // 
            this.ContextManager.DockControls.Add(this.barDockControl1);
            this.ContextManager.DockControls.Add(this.barDockControl2);
            this.ContextManager.DockControls.Add(this.barDockControl3);
            this.ContextManager.DockControls.Add(this.barDockControl4);
            this.ContextManager.Form = this;
            this.ContextManager.MaxItemId = 0;
            this.ContextManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.StartItemNoSpinEdit});
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(10, 10);
            this.barDockControl1.Manager = this.ContextManager;
            this.barDockControl1.Size = new System.Drawing.Size(854, 0);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(10, 552);
            this.barDockControl2.Manager = this.ContextManager;
            this.barDockControl2.Size = new System.Drawing.Size(854, 0);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(10, 10);
            this.barDockControl3.Manager = this.ContextManager;
            this.barDockControl3.Size = new System.Drawing.Size(0, 542);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(864, 10);
            this.barDockControl4.Manager = this.ContextManager;
            this.barDockControl4.Size = new System.Drawing.Size(0, 542);
            // 
            // StartItemNoSpinEdit
            // 
            this.StartItemNoSpinEdit.AutoHeight = false;
            this.StartItemNoSpinEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.StartItemNoSpinEdit.IsFloatValue = false;
            this.StartItemNoSpinEdit.Mask.EditMask = "N00";
            this.StartItemNoSpinEdit.MaxValue = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.StartItemNoSpinEdit.Name = "StartItemNoSpinEdit";
            this.StartItemNoSpinEdit.EditValueChanging += this.StartItemNoSpinEdit_EditValueChanging;
            // 
            // ContentsLabel
            // 
            this.ContentsLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.ContentsLabel.Appearance.Options.UseBackColor = true;
            this.ContentsLabel.Location = new System.Drawing.Point(26, 230);
            this.ContentsLabel.Name = "ContentsLabel";
            this.ContentsLabel.Size = new System.Drawing.Size(44, 13);
            this.ContentsLabel.TabIndex = 17;
            this.ContentsLabel.Text = "Contents";
            // 
            // AddItemButton
            // 
            this.AddItemButton.Location = new System.Drawing.Point(26, 260);
            this.AddItemButton.Name = "AddItemButton";
            this.AddItemButton.Size = new System.Drawing.Size(66, 20);
            this.AddItemButton.TabIndex = 53;
            this.AddItemButton.Text = "Add";
            this.AddItemButton.Click += this.AddItemButton_Click;
            // 
            // SlidesPanel
            // 
            this.SlidesPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.SlidesPanel.BackColor = System.Drawing.Color.Transparent;
            this.SlidesPanel.Controls.Add(this.CreateSingleAgendaSlide);
            this.SlidesPanel.Controls.Add(this.CreateSeparatingSlides);
            this.SlidesPanel.Controls.Add(this.HideSeparatingSlidesLeftBracket);
            this.SlidesPanel.Controls.Add(this.HideSeparatingSlides);
            this.SlidesPanel.Controls.Add(this.HideSeparatingSlidesRightBracket);
            this.SlidesPanel.Controls.Add(this.CreateBackupSlide);
            this.SlidesPanel.Location = new System.Drawing.Point(105, 463);
            this.SlidesPanel.Name = "SlidesPanel";
            this.SlidesPanel.Size = new System.Drawing.Size(745, 22);
            this.SlidesPanel.TabIndex = 71;
            // 
            // CreateSingleAgendaSlide
            // 
            this.CreateSingleAgendaSlide.Location = new System.Drawing.Point(0, 0);
            this.CreateSingleAgendaSlide.Margin = new Padding(0, 0, 40, 0);
            this.CreateSingleAgendaSlide.Name = "CreateSingleAgendaSlide";
            this.CreateSingleAgendaSlide.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.CreateSingleAgendaSlide.Properties.Appearance.Options.UseBackColor = true;
            this.CreateSingleAgendaSlide.Properties.Caption = "Overview";
            this.CreateSingleAgendaSlide.Size = new System.Drawing.Size(76, 19);
            this.CreateSingleAgendaSlide.TabIndex = 37;
            // 
            // CreateSeparatingSlides
            // 
            this.CreateSeparatingSlides.Location = new System.Drawing.Point(116, 0);
            this.CreateSeparatingSlides.Margin = new Padding(0);
            this.CreateSeparatingSlides.Name = "CreateSeparatingSlides";
            this.CreateSeparatingSlides.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.CreateSeparatingSlides.Properties.Appearance.Options.UseBackColor = true;
            this.CreateSeparatingSlides.Properties.Caption = "Divider";
            this.CreateSeparatingSlides.Size = new System.Drawing.Size(68, 19);
            this.CreateSeparatingSlides.TabIndex = 38;
            this.CreateSeparatingSlides.CheckedChanged += this.CreateSeparatingSlides_CheckedChanged;
            this.CreateSeparatingSlides.Click += this.CreateSeparatingSlides_Click;
            // 
            // HideSeparatingSlidesLeftBracket
            // 
            this.HideSeparatingSlidesLeftBracket.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.HideSeparatingSlidesLeftBracket.Appearance.BackColor = System.Drawing.Color.White;
            this.HideSeparatingSlidesLeftBracket.Appearance.Options.UseBackColor = true;
            this.HideSeparatingSlidesLeftBracket.Location = new System.Drawing.Point(187, 3);
            this.HideSeparatingSlidesLeftBracket.Name = "HideSeparatingSlidesLeftBracket";
            this.HideSeparatingSlidesLeftBracket.Size = new System.Drawing.Size(4, 13);
            this.HideSeparatingSlidesLeftBracket.TabIndex = 24;
            this.HideSeparatingSlidesLeftBracket.Text = "[";
            this.HideSeparatingSlidesLeftBracket.Visible = false;
            // 
            // HideSeparatingSlides
            // 
            this.HideSeparatingSlides.Location = new System.Drawing.Point(194, 0);
            this.HideSeparatingSlides.Margin = new Padding(0);
            this.HideSeparatingSlides.Name = "HideSeparatingSlides";
            this.HideSeparatingSlides.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.HideSeparatingSlides.Properties.Appearance.Options.UseBackColor = true;
            this.HideSeparatingSlides.Properties.Caption = "Hidden";
            this.HideSeparatingSlides.Size = new System.Drawing.Size(68, 19);
            this.HideSeparatingSlides.TabIndex = 38;
            this.HideSeparatingSlides.Visible = false;
            // 
            // HideSeparatingSlidesRightBracket
            // 
            this.HideSeparatingSlidesRightBracket.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.HideSeparatingSlidesRightBracket.Appearance.BackColor = System.Drawing.Color.White;
            this.HideSeparatingSlidesRightBracket.Appearance.Options.UseBackColor = true;
            this.HideSeparatingSlidesRightBracket.Location = new System.Drawing.Point(265, 3);
            this.HideSeparatingSlidesRightBracket.Margin = new Padding(3, 3, 43, 3);
            this.HideSeparatingSlidesRightBracket.Name = "HideSeparatingSlidesRightBracket";
            this.HideSeparatingSlidesRightBracket.Size = new System.Drawing.Size(4, 13);
            this.HideSeparatingSlidesRightBracket.TabIndex = 24;
            this.HideSeparatingSlidesRightBracket.Text = "]";
            this.HideSeparatingSlidesRightBracket.Visible = false;
            // 
            // CreateBackupSlide
            // 
            this.CreateBackupSlide.Location = new System.Drawing.Point(312, 0);
            this.CreateBackupSlide.Margin = new Padding(0, 0, 20, 0);
            this.CreateBackupSlide.Name = "CreateBackupSlide";
            this.CreateBackupSlide.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.CreateBackupSlide.Properties.Appearance.Options.UseBackColor = true;
            this.CreateBackupSlide.Properties.Caption = "Backup";
            this.CreateBackupSlide.Size = new System.Drawing.Size(66, 19);
            this.CreateBackupSlide.TabIndex = 39;
            // 
            // OptionsPanel
            // 
            this.OptionsPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.OptionsPanel.BackColor = System.Drawing.Color.Transparent;
            this.OptionsPanel.Controls.Add(this.TimeFormatLabel);
            this.OptionsPanel.Controls.Add(this.TimeFormatEdit);
            this.OptionsPanel.Controls.Add(this.StartTimeLabel);
            this.OptionsPanel.Controls.Add(this.StartTime);
            this.OptionsPanel.Controls.Add(this.EndTimeLabel);
            this.OptionsPanel.Controls.Add(this.EndTime);
            this.OptionsPanel.Controls.Add(this.StartItemNoLabel);
            this.OptionsPanel.Controls.Add(this.StartItemNo);
            this.OptionsPanel.Location = new System.Drawing.Point(105, 204);
            this.OptionsPanel.Name = "OptionsPanel";
            this.OptionsPanel.Size = new System.Drawing.Size(745, 22);
            this.OptionsPanel.TabIndex = 72;
            // 
            // TimeFormatLabel
            // 
            this.TimeFormatLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.TimeFormatLabel.Appearance.Options.UseBackColor = true;
            this.TimeFormatLabel.Location = new System.Drawing.Point(0, 3);
            this.TimeFormatLabel.Margin = new Padding(0, 3, 10, 0);
            this.TimeFormatLabel.Name = "TimeFormatLabel";
            this.TimeFormatLabel.Size = new System.Drawing.Size(59, 13);
            this.TimeFormatLabel.TabIndex = 53;
            this.TimeFormatLabel.Text = "Time Format";
            // 
            // TimeFormatEdit
            // 
            this.TimeFormatEdit.Location = new System.Drawing.Point(69, 0);
            this.TimeFormatEdit.Margin = new Padding(0, 0, 20, 0);
            this.TimeFormatEdit.Name = "TimeFormatEdit";
            this.TimeFormatEdit.Properties.AllowFocused = false;
            this.TimeFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.TimeFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.TimeFormatEdit.Size = new System.Drawing.Size(86, 20);
            this.TimeFormatEdit.TabIndex = 54;
            this.TimeFormatEdit.SelectedIndexChanged += this.TimeFormatEdit_SelectedIndexChanged;
            // 
            // StartTimeLabel
            // 
            this.StartTimeLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.StartTimeLabel.Appearance.Options.UseBackColor = true;
            this.StartTimeLabel.Location = new System.Drawing.Point(175, 3);
            this.StartTimeLabel.Margin = new Padding(0, 3, 10, 0);
            this.StartTimeLabel.Name = "StartTimeLabel";
            this.StartTimeLabel.Size = new System.Drawing.Size(49, 13);
            this.StartTimeLabel.TabIndex = 52;
            this.StartTimeLabel.Text = "Start Time";
            // 
            // StartTime
            // 
            this.StartTime.EditValue = new System.DateTime(2013, 5, 2, 0, 0, 0, 0);
            this.StartTime.Location = new System.Drawing.Point(234, 0);
            this.StartTime.Margin = new Padding(0, 0, 20, 0);
            this.StartTime.Name = "StartTime";
            this.StartTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.StartTime.Properties.DisplayFormat.FormatString = "t";
            this.StartTime.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartTime.Properties.EditFormat.FormatString = "t";
            this.StartTime.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartTime.Properties.Mask.EditMask = "t";
            this.StartTime.Size = new System.Drawing.Size(50, 20);
            this.StartTime.TabIndex = 55;
            this.StartTime.Spin += this.StartTime_Spin;
            this.StartTime.Leave += this.StartTime_Leave;
            // 
            // EndTimeLabel
            // 
            this.EndTimeLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.EndTimeLabel.Appearance.Options.UseBackColor = true;
            this.EndTimeLabel.Location = new System.Drawing.Point(304, 3);
            this.EndTimeLabel.Margin = new Padding(0, 3, 10, 0);
            this.EndTimeLabel.Name = "EndTimeLabel";
            this.EndTimeLabel.Size = new System.Drawing.Size(43, 13);
            this.EndTimeLabel.TabIndex = 56;
            this.EndTimeLabel.Text = "End Time";
            // 
            // EndTime
            // 
            this.EndTime.EditValue = "13:20";
            this.EndTime.Location = new System.Drawing.Point(357, 0);
            this.EndTime.Margin = new Padding(0, 0, 20, 0);
            this.EndTime.Name = "EndTime";
            this.EndTime.Properties.ReadOnly = true;
            this.EndTime.Size = new System.Drawing.Size(34, 20);
            this.EndTime.TabIndex = 57;
            // 
            // StartItemNoLabel
            // 
            this.StartItemNoLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.StartItemNoLabel.Appearance.Options.UseBackColor = true;
            this.StartItemNoLabel.Location = new System.Drawing.Point(411, 3);
            this.StartItemNoLabel.Margin = new Padding(0, 3, 10, 0);
            this.StartItemNoLabel.Name = "StartItemNoLabel";
            this.StartItemNoLabel.Size = new System.Drawing.Size(69, 13);
            this.StartItemNoLabel.TabIndex = 50;
            this.StartItemNoLabel.Text = "Start Item No.";
            // 
            // StartItemNo
            // 
            this.StartItemNo.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.StartItemNo.Location = new System.Drawing.Point(490, 0);
            this.StartItemNo.Margin = new Padding(0, 0, 20, 0);
            this.StartItemNo.Name = "StartItemNo";
            this.StartItemNo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.StartItemNo.Properties.IsFloatValue = false;
            this.StartItemNo.Properties.Mask.EditMask = "N00";
            this.StartItemNo.Properties.MaxValue = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.StartItemNo.Size = new System.Drawing.Size(41, 20);
            this.StartItemNo.TabIndex = 51;
            this.StartItemNo.EditValueChanging += this.StartItemNo_EditValueChanging;
            // 
            // ColumnsLabel
            // 
            this.ColumnsLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.ColumnsLabel.Appearance.Options.UseBackColor = true;
            this.ColumnsLabel.Location = new System.Drawing.Point(26, 180);
            this.ColumnsLabel.Name = "ColumnsLabel";
            this.ColumnsLabel.Size = new System.Drawing.Size(40, 13);
            this.ColumnsLabel.TabIndex = 73;
            this.ColumnsLabel.Text = "Columns";
            // 
            // ColumnsPanel
            // 
            this.ColumnsPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ColumnsPanel.BackColor = System.Drawing.Color.Transparent;
            this.ColumnsPanel.Controls.Add(this.ShowResponsible);
            this.ColumnsPanel.Controls.Add(this.ShowTimeSlot);
            this.ColumnsPanel.Controls.Add(this.ShowPageNumber);
            this.ColumnsPanel.Controls.Add(this.ShowFreeColumn);
            this.ColumnsPanel.Controls.Add(this.FreeColumnName);
            this.ColumnsPanel.Controls.Add(this.HeadingsLabel);
            this.ColumnsPanel.Controls.Add(this.HeadingsEdit);
            this.ColumnsPanel.Location = new System.Drawing.Point(105, 178);
            this.ColumnsPanel.Name = "ColumnsPanel";
            this.ColumnsPanel.Size = new System.Drawing.Size(745, 22);
            this.ColumnsPanel.TabIndex = 74;
            // 
            // ShowResponsible
            // 
            this.ShowResponsible.Location = new System.Drawing.Point(0, 0);
            this.ShowResponsible.Margin = new Padding(0, 0, 20, 0);
            this.ShowResponsible.Name = "ShowResponsible";
            this.ShowResponsible.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.ShowResponsible.Properties.Appearance.Options.UseBackColor = true;
            this.ShowResponsible.Properties.Caption = "Responsible";
            this.ShowResponsible.Size = new System.Drawing.Size(89, 19);
            this.ShowResponsible.TabIndex = 38;
            this.ShowResponsible.CheckedChanged += this.ShowResponsible_CheckedChanged;
            // 
            // ShowTimeSlot
            // 
            this.ShowTimeSlot.Location = new System.Drawing.Point(109, 0);
            this.ShowTimeSlot.Margin = new Padding(0, 0, 20, 0);
            this.ShowTimeSlot.Name = "ShowTimeSlot";
            this.ShowTimeSlot.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.ShowTimeSlot.Properties.Appearance.Options.UseBackColor = true;
            this.ShowTimeSlot.Properties.Caption = "Time Slot";
            this.ShowTimeSlot.Size = new System.Drawing.Size(88, 19);
            this.ShowTimeSlot.TabIndex = 39;
            this.ShowTimeSlot.CheckedChanged += this.ShowTimeSlot_CheckedChanged;
            // 
            // ShowPageNumber
            // 
            this.ShowPageNumber.Location = new System.Drawing.Point(217, 0);
            this.ShowPageNumber.Margin = new Padding(0, 0, 20, 0);
            this.ShowPageNumber.Name = "ShowPageNumber";
            this.ShowPageNumber.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.ShowPageNumber.Properties.Appearance.Options.UseBackColor = true;
            this.ShowPageNumber.Properties.Caption = "Page Number";
            this.ShowPageNumber.Size = new System.Drawing.Size(88, 19);
            this.ShowPageNumber.TabIndex = 40;
            this.ShowPageNumber.CheckedChanged += this.ShowPageNumber_CheckedChanged;
            // 
            // ShowFreeColumn
            // 
            this.ShowFreeColumn.Location = new System.Drawing.Point(325, 0);
            this.ShowFreeColumn.Margin = new Padding(0, 0, 10, 0);
            this.ShowFreeColumn.Name = "ShowFreeColumn";
            this.ShowFreeColumn.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.ShowFreeColumn.Properties.Appearance.Options.UseBackColor = true;
            this.ShowFreeColumn.Properties.Caption = "Free Column";
            this.ShowFreeColumn.Size = new System.Drawing.Size(88, 19);
            this.ShowFreeColumn.TabIndex = 41;
            this.ShowFreeColumn.CheckedChanged += this.ShowFreeColumn_CheckedChanged;
            // 
            // FreeColumnName
            // 
            this.FreeColumnName.Location = new System.Drawing.Point(423, 0);
            this.FreeColumnName.Margin = new Padding(0, 0, 20, 0);
            this.FreeColumnName.Name = "FreeColumnName";
            this.FreeColumnName.Size = new System.Drawing.Size(149, 20);
            this.FreeColumnName.TabIndex = 42;
            this.FreeColumnName.EditValueChanging += this.FreeColumn_EditValueChanging;
            // 
            // HeadingsLabel
            // 
            this.HeadingsLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.HeadingsLabel.Appearance.Options.UseBackColor = true;
            this.HeadingsLabel.Location = new System.Drawing.Point(592, 3);
            this.HeadingsLabel.Margin = new Padding(0, 3, 10, 0);
            this.HeadingsLabel.Name = "HeadingsLabel";
            this.HeadingsLabel.Size = new System.Drawing.Size(44, 13);
            this.HeadingsLabel.TabIndex = 72;
            this.HeadingsLabel.Text = "Headings";
            this.HeadingsLabel.Visible = false;
            // 
            // HeadingsEdit
            // 
            this.HeadingsEdit.Location = new System.Drawing.Point(646, 0);
            this.HeadingsEdit.Margin = new Padding(0, 0, 20, 0);
            this.HeadingsEdit.Name = "HeadingsEdit";
            this.HeadingsEdit.Properties.AllowFocused = false;
            this.HeadingsEdit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeadingsEdit.Properties.Appearance.Options.UseFont = true;
            this.HeadingsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.HeadingsEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.HeadingsEdit.Size = new System.Drawing.Size(49, 20);
            this.HeadingsEdit.TabIndex = 73;
            this.HeadingsEdit.Visible = false;
            this.HeadingsEdit.SelectedIndexChanged += this.HeadingsEdit_SelectedIndexChanged;
            // 
            // LayoutPanel
            // 
            this.LayoutPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.LayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.LayoutPanel.Controls.Add(this.LayoutEdit);
            this.LayoutPanel.Controls.Add(this.SizingModeLabel);
            this.LayoutPanel.Controls.Add(this.SizingModeEdit);
            this.LayoutPanel.Controls.Add(this.FontSizeLabel);
            this.LayoutPanel.Controls.Add(this.FontSize);
            this.LayoutPanel.Location = new System.Drawing.Point(105, 152);
            this.LayoutPanel.Name = "LayoutPanel";
            this.LayoutPanel.Size = new System.Drawing.Size(745, 22);
            this.LayoutPanel.TabIndex = 75;
            // 
            // LayoutEdit
            // 
            this.LayoutEdit.Location = new System.Drawing.Point(0, 0);
            this.LayoutEdit.Margin = new Padding(0, 0, 20, 0);
            this.LayoutEdit.Name = "LayoutEdit";
            this.LayoutEdit.Properties.AllowFocused = false;
            this.LayoutEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.LayoutEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.LayoutEdit.Size = new System.Drawing.Size(187, 20);
            this.LayoutEdit.TabIndex = 71;
            this.LayoutEdit.SelectedIndexChanged += this.Layout_SelectedIndexChanged;
            // 
            // SizingModeLabel
            // 
            this.SizingModeLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.SizingModeLabel.Appearance.Options.UseBackColor = true;
            this.SizingModeLabel.Location = new System.Drawing.Point(207, 3);
            this.SizingModeLabel.Margin = new Padding(0, 3, 10, 0);
            this.SizingModeLabel.Name = "SizingModeLabel";
            this.SizingModeLabel.Size = new System.Drawing.Size(56, 13);
            this.SizingModeLabel.TabIndex = 70;
            this.SizingModeLabel.Text = "Sizing Mode";
            // 
            // SizingModeEdit
            // 
            this.SizingModeEdit.Location = new System.Drawing.Point(273, 0);
            this.SizingModeEdit.Margin = new Padding(0, 0, 20, 0);
            this.SizingModeEdit.Name = "SizingModeEdit";
            this.SizingModeEdit.Properties.AllowFocused = false;
            this.SizingModeEdit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SizingModeEdit.Properties.Appearance.Options.UseFont = true;
            this.SizingModeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.SizingModeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.SizingModeEdit.Size = new System.Drawing.Size(118, 20);
            this.SizingModeEdit.TabIndex = 73;
            // 
            // FontSizeLabel
            // 
            this.FontSizeLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.FontSizeLabel.Appearance.Options.UseBackColor = true;
            this.FontSizeLabel.Location = new System.Drawing.Point(411, 3);
            this.FontSizeLabel.Margin = new Padding(0, 3, 10, 0);
            this.FontSizeLabel.Name = "FontSizeLabel";
            this.FontSizeLabel.Size = new System.Drawing.Size(44, 13);
            this.FontSizeLabel.TabIndex = 72;
            this.FontSizeLabel.Text = "Font Size";
            // 
            // FontSize
            // 
            this.FontSize.Location = new System.Drawing.Point(465, 0);
            this.FontSize.Margin = new Padding(0, 0, 20, 0);
            this.FontSize.Name = "FontSize";
            this.FontSize.Properties.AllowFocused = false;
            this.FontSize.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.FontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FontSize.Size = new System.Drawing.Size(48, 20);
            this.FontSize.TabIndex = 74;
            // 
            // ActionsManager
            // 
            this.ActionsManager.DockControls.Add(this.barDockControlTop);
            this.ActionsManager.DockControls.Add(this.barDockControlBottom);
            this.ActionsManager.DockControls.Add(this.barDockControlLeft);
            this.ActionsManager.DockControls.Add(this.barDockControlRight);
            this.ActionsManager.Form = this;
            this.ActionsManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1});
            this.ActionsManager.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(10, 10);
            this.barDockControlTop.Manager = this.ActionsManager;
            this.barDockControlTop.Size = new System.Drawing.Size(854, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(10, 552);
            this.barDockControlBottom.Manager = this.ActionsManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(854, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(10, 10);
            this.barDockControlLeft.Manager = this.ActionsManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 542);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(864, 10);
            this.barDockControlRight.Manager = this.ActionsManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 542);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Delete Agenda";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // ActionsMenu
            // 
            this.ActionsMenu.Manager = this.ActionsManager;
            this.ActionsMenu.MenuAppearance.AppearanceMenu.Hovered.ForeColor = System.Drawing.Color.Black;
            this.ActionsMenu.MenuAppearance.AppearanceMenu.Hovered.Options.UseForeColor = true;
            this.ActionsMenu.Name = "ActionsMenu";
            // 
            // CustomizationHintLabel
            // 
            this.CustomizationHintLabel.AllowHtmlString = true;
            this.CustomizationHintLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.CustomizationHintLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.CustomizationHintLabel.Appearance.Options.UseBackColor = true;
            this.CustomizationHintLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.CustomizationHintLabel.Location = new System.Drawing.Point(35, 534);
            this.CustomizationHintLabel.Margin = new Padding(0);
            this.CustomizationHintLabel.Name = "CustomizationHintLabel";
            this.CustomizationHintLabel.Size = new System.Drawing.Size(291, 13);
            this.CustomizationHintLabel.TabIndex = 80;
            this.CustomizationHintLabel.Text = "Get Orbitline Slideware customized...";
            // 
            // CustomizationHintImage
            // 
            this.CustomizationHintImage.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.CustomizationHintImage.BackColor = System.Drawing.Color.Transparent;
            this.CustomizationHintImage.Image = Resources.Modules.AgendaWizard.AgendaWizardForm.CustomizationHint_Image;
            this.CustomizationHintImage.Location = new System.Drawing.Point(14, 533);
            this.CustomizationHintImage.Name = "CustomizationHintImage";
            this.CustomizationHintImage.Size = new System.Drawing.Size(16, 16);
            this.CustomizationHintImage.SizeMode = PictureBoxSizeMode.AutoSize;
            this.CustomizationHintImage.TabIndex = 85;
            this.CustomizationHintImage.TabStop = false;
            // 
            // AgendaWizardForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(874, 562);
            this.Controls.Add(this.CreatePanel);
            this.Controls.Add(this.CreateLabel);
            this.Controls.Add(this.IncreaseLevelButton);
            this.Controls.Add(this.SlidesLabel);
            this.Controls.Add(this.CustomizationHintImage);
            this.Controls.Add(this.DecreaseLevelButton);
            this.Controls.Add(this.CustomizationHintLabel);
            this.Controls.Add(this.DeleteItemButton);
            this.Controls.Add(this.LayoutPanel);
            this.Controls.Add(this.ColumnsPanel);
            this.Controls.Add(this.ColumnsLabel);
            this.Controls.Add(this.OptionsPanel);
            this.Controls.Add(this.SlidesPanel);
            this.Controls.Add(this.AddItemButton);
            this.Controls.Add(this.ContentsLabel);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.OptionsLabel);
            this.Controls.Add(this.LayoutLabel);
            this.Controls.Add(this.Contents);
            this.Controls.Add(this.SubtitleLabel);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.Subtitle);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.NameText);
            this.Controls.Add(this.Title);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.ActionsButton);
            this.Controls.Add(this.Tabs);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = Properties.Resources.Logo;
            this.MinimumSize = new System.Drawing.Size(874 + 16, 562 + 39);
            this.Name = "AgendaWizardForm";
            this.Padding = new Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Agenda Wizard";
            this.FormClosed += this.AgendaWizardForm_FormClosed;
            this.ButtonPanel.ResumeLayout(false);
            this.CreatePanel.ResumeLayout(false);
            ((ISupportInitialize)(this.CreateSections.Properties)).EndInit();
            ((ISupportInitialize)(this.CreateIndicators.Properties)).EndInit();
            ((ISupportInitialize)(this.Title.Properties)).EndInit();
            ((ISupportInitialize)(this.NameText.Properties)).EndInit();
            ((ISupportInitialize)(this.Subtitle.Properties)).EndInit();
            ((ISupportInitialize)(this.Logo)).EndInit();
            ((ISupportInitialize)(this.Tabs)).EndInit();
            this.Tabs.ResumeLayout(false);
            ((ISupportInitialize)(this.checkEdit)).EndInit();
            ((ISupportInitialize)(this.spinEdit)).EndInit();
            ((ISupportInitialize)(this.ContentsView)).EndInit();
            ((ISupportInitialize)(this.agendaWizardMemoEdit)).EndInit();
            ((ISupportInitialize)(this.memoEdit)).EndInit();
            ((ISupportInitialize)(this.Contents)).EndInit();
            ((ISupportInitialize)(this.ContextManager)).EndInit();
            ((ISupportInitialize)(this.StartItemNoSpinEdit)).EndInit();
            this.SlidesPanel.ResumeLayout(false);
            this.SlidesPanel.PerformLayout();
            ((ISupportInitialize)(this.CreateSingleAgendaSlide.Properties)).EndInit();
            ((ISupportInitialize)(this.CreateSeparatingSlides.Properties)).EndInit();
            ((ISupportInitialize)(this.HideSeparatingSlides.Properties)).EndInit();
            ((ISupportInitialize)(this.CreateBackupSlide.Properties)).EndInit();
            this.OptionsPanel.ResumeLayout(false);
            this.OptionsPanel.PerformLayout();
            ((ISupportInitialize)(this.TimeFormatEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.StartTime.Properties)).EndInit();
            ((ISupportInitialize)(this.EndTime.Properties)).EndInit();
            ((ISupportInitialize)(this.StartItemNo.Properties)).EndInit();
            this.ColumnsPanel.ResumeLayout(false);
            this.ColumnsPanel.PerformLayout();
            ((ISupportInitialize)(this.ShowResponsible.Properties)).EndInit();
            ((ISupportInitialize)(this.ShowTimeSlot.Properties)).EndInit();
            ((ISupportInitialize)(this.ShowPageNumber.Properties)).EndInit();
            ((ISupportInitialize)(this.ShowFreeColumn.Properties)).EndInit();
            ((ISupportInitialize)(this.FreeColumnName.Properties)).EndInit();
            ((ISupportInitialize)(this.HeadingsEdit.Properties)).EndInit();
            this.LayoutPanel.ResumeLayout(false);
            this.LayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.LayoutEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.SizingModeEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.FontSize.Properties)).EndInit();
            ((ISupportInitialize)(this.ActionsManager)).EndInit();
            ((ISupportInitialize)(this.ActionsMenu)).EndInit();
            ((ISupportInitialize)(this.CustomizationHintImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
