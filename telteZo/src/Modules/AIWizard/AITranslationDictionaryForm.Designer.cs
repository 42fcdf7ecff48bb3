namespace telteZo.Modules.AIWizard
{
    partial class AITranslationDictionaryForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TranslationDictionaryGrid = new DevExpress.XtraGrid.GridControl();
            this.TranslationDictionaryGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.SourceText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.SourceLanguage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SelectLanguageCombo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.IsWholeWord = new DevExpress.XtraGrid.Columns.GridColumn();
            this.WholeWordCheckbox = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.TargetText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TargetLanguage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.StateTrafficLight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TrafficLightComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.PredefinedTranslationsTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.predefinedTranslationsUserTab = new DevExpress.XtraTab.XtraTabPage();
            this.predefinedTranslationsCustTab = new DevExpress.XtraTab.XtraTabPage();
            this.MoveDownButton = new DevExpress.XtraEditors.SimpleButton();
            this.MoveUpButton = new DevExpress.XtraEditors.SimpleButton();
            this.LegendHeadLineLabel = new DevExpress.XtraEditors.LabelControl();
            this.LegendPanel = new DevExpress.XtraEditors.PanelControl();
            this.LegendTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.LegendRedLabel = new DevExpress.XtraEditors.LabelControl();
            this.LegendRedPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.LegendAmberLabel = new DevExpress.XtraEditors.LabelControl();
            this.LegendAmberPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.LegendGreenPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.LegendGreenLabel = new DevExpress.XtraEditors.LabelControl();
            this.ExportButton = new DevExpress.XtraEditors.SimpleButton();
            this.ImportButton = new DevExpress.XtraEditors.SimpleButton();
            this.ActionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.AddButton = new DevExpress.XtraEditors.SimpleButton();
            this.RemoveButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.TranslationDictionaryGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TranslationDictionaryGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SelectLanguageCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WholeWordCheckbox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrafficLightComboBox)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PredefinedTranslationsTabControl)).BeginInit();
            this.PredefinedTranslationsTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LegendPanel)).BeginInit();
            this.LegendPanel.SuspendLayout();
            this.LegendTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LegendRedPictureEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LegendAmberPictureEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LegendGreenPictureEdit.Properties)).BeginInit();
            this.ActionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TranslationDictionaryGrid
            // 
            this.TranslationDictionaryGrid.AllowDrop = true;
            this.TranslationDictionaryGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TranslationDictionaryGrid.Location = new System.Drawing.Point(15, 35);
            this.TranslationDictionaryGrid.MainView = this.TranslationDictionaryGridView;
            this.TranslationDictionaryGrid.Name = "TranslationDictionaryGrid";
            this.TranslationDictionaryGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.TextEdit,
            this.SelectLanguageCombo,
            this.WholeWordCheckbox,
            this.TrafficLightComboBox});
            this.TranslationDictionaryGrid.Size = new System.Drawing.Size(711, 328);
            this.TranslationDictionaryGrid.TabIndex = 86;
            this.TranslationDictionaryGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.TranslationDictionaryGridView});
            this.TranslationDictionaryGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.TranslationDictionaryGrid_DragDrop);
            this.TranslationDictionaryGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.TranslationDictionaryGrid_DragEnter);
            this.TranslationDictionaryGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.TranslationDictionaryGrid_DragOver);
            this.TranslationDictionaryGrid.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.TranslationDictionaryGrid_PreviewKeyDown);
            // 
            // TranslationDictionaryGridView
            // 
            this.TranslationDictionaryGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.SourceText,
            this.SourceLanguage,
            this.IsWholeWord,
            this.TargetText,
            this.TargetLanguage,
            this.StateTrafficLight});
            this.TranslationDictionaryGridView.GridControl = this.TranslationDictionaryGrid;
            this.TranslationDictionaryGridView.Name = "TranslationDictionaryGridView";
            this.TranslationDictionaryGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.TranslationDictionaryGridView.OptionsCustomization.AllowColumnMoving = false;
            this.TranslationDictionaryGridView.OptionsCustomization.AllowFilter = false;
            this.TranslationDictionaryGridView.OptionsCustomization.AllowGroup = false;
            this.TranslationDictionaryGridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.TranslationDictionaryGridView.OptionsCustomization.AllowSort = false;
            this.TranslationDictionaryGridView.OptionsDetail.EnableMasterViewMode = false;
            this.TranslationDictionaryGridView.OptionsEditForm.EditFormColumnCount = 5;
            this.TranslationDictionaryGridView.OptionsMenu.EnableColumnMenu = false;
            this.TranslationDictionaryGridView.OptionsMenu.EnableFooterMenu = false;
            this.TranslationDictionaryGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.TranslationDictionaryGridView.OptionsNavigation.AutoFocusNewRow = true;
            this.TranslationDictionaryGridView.OptionsSelection.MultiSelect = true;
            this.TranslationDictionaryGridView.OptionsView.BestFitMaxRowCount = 0;
            this.TranslationDictionaryGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.TranslationDictionaryGridView.OptionsView.RowAutoHeight = true;
            this.TranslationDictionaryGridView.OptionsView.ShowGroupPanel = false;
            this.TranslationDictionaryGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.TranslationDictionaryGridView.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.TranslationDictionaryGridView_InitNewRow);
            this.TranslationDictionaryGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TranslationDictionaryGridView_MouseDown);
            this.TranslationDictionaryGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TranslationDictionaryGridView_MouseMove);
            // 
            // SourceText
            // 
            this.SourceText.Caption = "Source text";
            this.SourceText.ColumnEdit = this.TextEdit;
            this.SourceText.FieldName = "SourceText";
            this.SourceText.MaxWidth = 200;
            this.SourceText.MinWidth = 100;
            this.SourceText.Name = "SourceText";
            this.SourceText.ToolTip = "Source text";
            this.SourceText.Visible = true;
            this.SourceText.VisibleIndex = 0;
            this.SourceText.Width = 200;
            // 
            // TextEdit
            // 
            this.TextEdit.AutoHeight = false;
            this.TextEdit.Name = "TextEdit";
            // 
            // SourceLanguage
            // 
            this.SourceLanguage.Caption = "Source language";
            this.SourceLanguage.ColumnEdit = this.SelectLanguageCombo;
            this.SourceLanguage.FieldName = "SourceLanguageCode";
            this.SourceLanguage.MaxWidth = 100;
            this.SourceLanguage.MinWidth = 25;
            this.SourceLanguage.Name = "SourceLanguage";
            this.SourceLanguage.ToolTip = "Source language";
            this.SourceLanguage.Visible = true;
            this.SourceLanguage.VisibleIndex = 1;
            this.SourceLanguage.Width = 100;
            // 
            // SelectLanguageCombo
            // 
            this.SelectLanguageCombo.AutoHeight = false;
            this.SelectLanguageCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SelectLanguageCombo.Name = "SelectLanguageCombo";
            this.SelectLanguageCombo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // IsWholeWord
            // 
            this.IsWholeWord.Caption = "Whole word";
            this.IsWholeWord.ColumnEdit = this.WholeWordCheckbox;
            this.IsWholeWord.FieldName = "IsWholeWord";
             this.IsWholeWord.MaxWidth = 50;
            this.IsWholeWord.Name = "IsWholeWord";
            this.IsWholeWord.ToolTip = "Whole word";
            this.IsWholeWord.Visible = true;
            this.IsWholeWord.VisibleIndex = 2;
            this.IsWholeWord.Width = 50;
            // 
            // WholeWordCheckbox
            // 
            this.WholeWordCheckbox.AutoHeight = false;
            this.WholeWordCheckbox.Name = "WholeWordCheckbox";
            // 
            // TargetText
            // 
            this.TargetText.Caption = "Translation text";
            this.TargetText.ColumnEdit = this.TextEdit;
            this.TargetText.FieldName = "TargetText";
            this.TargetText.MaxWidth = 200;
            this.TargetText.MinWidth = 100;
            this.TargetText.Name = "TargetText";
            this.TargetText.ToolTip = "Target text";
            this.TargetText.Visible = true;
            this.TargetText.VisibleIndex = 3;
            this.TargetText.Width = 200;
            // 
            // TargetLanguage
            // 
            this.TargetLanguage.Caption = "Translation language";
            this.TargetLanguage.ColumnEdit = this.SelectLanguageCombo;
            this.TargetLanguage.FieldName = "TargetLanguageCode";
            this.TargetLanguage.MaxWidth = 100;
            this.TargetLanguage.MinWidth = 25;
            this.TargetLanguage.Name = "TargetLanguage";
            this.TargetLanguage.ToolTip = "Target language";
            this.TargetLanguage.Visible = true;
            this.TargetLanguage.VisibleIndex = 4;
            this.TargetLanguage.Width = 100;
            // 
            // StateTrafficLight
            // 
            this.StateTrafficLight.Caption = "State";
            this.StateTrafficLight.ColumnEdit = this.TrafficLightComboBox;
            this.StateTrafficLight.FieldName = "State";
            this.StateTrafficLight.MaxWidth = 25;
            this.StateTrafficLight.MinWidth = 25;
            this.StateTrafficLight.Name = "StateTrafficLight";
            this.StateTrafficLight.ToolTip = "State";
            this.StateTrafficLight.Visible = true;
            this.StateTrafficLight.VisibleIndex = 5;
            this.StateTrafficLight.Width = 25;
            // 
            // TrafficLightComboBox
            // 
            this.TrafficLightComboBox.AutoHeight = false;
            this.TrafficLightComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.TrafficLightComboBox.Name = "TrafficLightComboBox";
            this.TrafficLightComboBox.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            // 
            // CloseButton
            // 
            this.CloseButton.AllowFocus = false;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(137, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 91;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(532, 380);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(199, 23);
            this.ButtonPanel.TabIndex = 92;
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(27, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // PredefinedTranslationsTabControl
            // 
            this.PredefinedTranslationsTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PredefinedTranslationsTabControl.Location = new System.Drawing.Point(10, 4);
            this.PredefinedTranslationsTabControl.Name = "PredefinedTranslationsTabControl";
            this.PredefinedTranslationsTabControl.SelectedTabPage = this.predefinedTranslationsUserTab;
            this.PredefinedTranslationsTabControl.Size = new System.Drawing.Size(721, 364);
            this.PredefinedTranslationsTabControl.TabIndex = 93;
            this.PredefinedTranslationsTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.predefinedTranslationsUserTab,
            this.predefinedTranslationsCustTab});
            this.PredefinedTranslationsTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.PredefinedTranslationsTabControl_SelectedPageChanged);
            // 
            // predefinedTranslationsUserTab
            // 
            this.predefinedTranslationsUserTab.Name = "predefinedTranslationsUserTab";
            this.predefinedTranslationsUserTab.Size = new System.Drawing.Size(715, 336);
            this.predefinedTranslationsUserTab.Text = "User defined";
            // 
            // predefinedTranslationsCustTab
            // 
            this.predefinedTranslationsCustTab.Name = "predefinedTranslationsCustTab";
            this.predefinedTranslationsCustTab.Size = new System.Drawing.Size(715, 336);
            this.predefinedTranslationsCustTab.Text = "Customization";
            // 
            // MoveDownButton
            // 
            this.MoveDownButton.ImageOptions.Image = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TranslationsMoveDownButton;
            this.MoveDownButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.MoveDownButton.Location = new System.Drawing.Point(54, 0);
            this.MoveDownButton.Margin = new System.Windows.Forms.Padding(6, 0, 2, 0);
            this.MoveDownButton.Name = "MoveDownButton";
            this.MoveDownButton.Size = new System.Drawing.Size(22, 22);
            this.MoveDownButton.TabIndex = 97;
            this.MoveDownButton.Click += new System.EventHandler(this.MoveDownButton_Click);
            // 
            // MoveUpButton
            // 
            this.MoveUpButton.ImageOptions.Image = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TranslationsMoveUpButton;
            this.MoveUpButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.MoveUpButton.Location = new System.Drawing.Point(78, 0);
            this.MoveUpButton.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.MoveUpButton.Name = "MoveUpButton";
            this.MoveUpButton.Size = new System.Drawing.Size(22, 22);
            this.MoveUpButton.TabIndex = 96;
            this.MoveUpButton.Click += new System.EventHandler(this.MoveUpButton_Click);
            // 
            // LegendHeadLineLabel
            // 
            this.LegendHeadLineLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LegendHeadLineLabel.Appearance.Options.UseFont = true;
            this.LegendHeadLineLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.LegendHeadLineLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LegendHeadLineLabel.Location = new System.Drawing.Point(0, 0);
            this.LegendHeadLineLabel.Margin = new System.Windows.Forms.Padding(5, 5, 3, 3);
            this.LegendHeadLineLabel.Name = "LegendHeadLineLabel";
            this.LegendHeadLineLabel.Size = new System.Drawing.Size(721, 13);
            this.LegendHeadLineLabel.TabIndex = 0;
            this.LegendHeadLineLabel.Text = "Applied:";
            // 
            // LegendPanel
            // 
            this.LegendPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LegendPanel.Appearance.BackColor = System.Drawing.Color.White;
            this.LegendPanel.Appearance.Options.UseBackColor = true;
            this.LegendPanel.AutoSize = true;
            this.LegendPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.LegendPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.LegendPanel.Controls.Add(this.LegendTableLayoutPanel);
            this.LegendPanel.Controls.Add(this.LegendHeadLineLabel);
            this.LegendPanel.Location = new System.Drawing.Point(10, 415);
            this.LegendPanel.MinimumSize = new System.Drawing.Size(721, 20);
            this.LegendPanel.Name = "LegendPanel";
            this.LegendPanel.Size = new System.Drawing.Size(721, 91);
            this.LegendPanel.TabIndex = 100;
            // 
            // LegendTableLayoutPanel
            // 
            this.LegendTableLayoutPanel.AutoSize = true;
            this.LegendTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.LegendTableLayoutPanel.ColumnCount = 2;
            this.LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LegendTableLayoutPanel.Controls.Add(this.LegendRedLabel, 1, 2);
            this.LegendTableLayoutPanel.Controls.Add(this.LegendRedPictureEdit, 0, 2);
            this.LegendTableLayoutPanel.Controls.Add(this.LegendAmberLabel, 1, 1);
            this.LegendTableLayoutPanel.Controls.Add(this.LegendAmberPictureEdit, 0, 1);
            this.LegendTableLayoutPanel.Controls.Add(this.LegendGreenPictureEdit, 0, 0);
            this.LegendTableLayoutPanel.Controls.Add(this.LegendGreenLabel, 1, 0);
            this.LegendTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LegendTableLayoutPanel.Location = new System.Drawing.Point(0, 13);
            this.LegendTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.LegendTableLayoutPanel.Name = "LegendTableLayoutPanel";
            this.LegendTableLayoutPanel.RowCount = 3;
            this.LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LegendTableLayoutPanel.Size = new System.Drawing.Size(721, 78);
            this.LegendTableLayoutPanel.TabIndex = 1;
            // 
            // LegendRedLabel
            // 
            this.LegendRedLabel.Appearance.Options.UseTextOptions = true;
            this.LegendRedLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.LegendRedLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.LegendRedLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LegendRedLabel.Location = new System.Drawing.Point(28, 55);
            this.LegendRedLabel.MaximumSize = new System.Drawing.Size(670, 0);
            this.LegendRedLabel.Name = "LegendRedLabel";
            this.LegendRedLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.LegendRedLabel.Size = new System.Drawing.Size(670, 15);
            this.LegendRedLabel.TabIndex = 5;
            this.LegendRedLabel.Text = "LegendRedLabel ";
            // 
            // LegendRedPictureEdit
            // 
            this.LegendRedPictureEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LegendRedPictureEdit.EditValue = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TrafficLightRed_Image;
            this.LegendRedPictureEdit.Location = new System.Drawing.Point(3, 55);
            this.LegendRedPictureEdit.MinimumSize = new System.Drawing.Size(20, 20);
            this.LegendRedPictureEdit.Name = "LegendRedPictureEdit";
            this.LegendRedPictureEdit.Properties.AllowFocused = false;
            this.LegendRedPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.LegendRedPictureEdit.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.LegendRedPictureEdit.Properties.ShowMenu = false;
            this.LegendRedPictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            this.LegendRedPictureEdit.Size = new System.Drawing.Size(20, 20);
            this.LegendRedPictureEdit.TabIndex = 4;
            // 
            // LegendAmberLabel
            // 
            this.LegendAmberLabel.Appearance.Options.UseTextOptions = true;
            this.LegendAmberLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.LegendAmberLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.LegendAmberLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LegendAmberLabel.Location = new System.Drawing.Point(28, 29);
            this.LegendAmberLabel.MaximumSize = new System.Drawing.Size(670, 0);
            this.LegendAmberLabel.Name = "LegendAmberLabel";
            this.LegendAmberLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.LegendAmberLabel.Size = new System.Drawing.Size(670, 15);
            this.LegendAmberLabel.TabIndex = 3;
            this.LegendAmberLabel.Text = "LegendAmberLabel";
            // 
            // LegendAmberPictureEdit
            // 
            this.LegendAmberPictureEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LegendAmberPictureEdit.EditValue = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TrafficLightAmber_Image;
            this.LegendAmberPictureEdit.Location = new System.Drawing.Point(3, 29);
            this.LegendAmberPictureEdit.MinimumSize = new System.Drawing.Size(20, 20);
            this.LegendAmberPictureEdit.Name = "LegendAmberPictureEdit";
            this.LegendAmberPictureEdit.Properties.AllowFocused = false;
            this.LegendAmberPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.LegendAmberPictureEdit.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.LegendAmberPictureEdit.Properties.ShowMenu = false;
            this.LegendAmberPictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            this.LegendAmberPictureEdit.Size = new System.Drawing.Size(20, 20);
            this.LegendAmberPictureEdit.TabIndex = 2;
            // 
            // LegendGreenPictureEdit
            // 
            this.LegendGreenPictureEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LegendGreenPictureEdit.EditValue = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TrafficLightGreen_Image;
            this.LegendGreenPictureEdit.Location = new System.Drawing.Point(3, 3);
            this.LegendGreenPictureEdit.MinimumSize = new System.Drawing.Size(20, 20);
            this.LegendGreenPictureEdit.Name = "LegendGreenPictureEdit";
            this.LegendGreenPictureEdit.Properties.AllowFocused = false;
            this.LegendGreenPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.LegendGreenPictureEdit.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.LegendGreenPictureEdit.Properties.ShowMenu = false;
            this.LegendGreenPictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            this.LegendGreenPictureEdit.Size = new System.Drawing.Size(20, 20);
            this.LegendGreenPictureEdit.TabIndex = 0;
            // 
            // LegendGreenLabel
            // 
            this.LegendGreenLabel.Appearance.Options.UseTextOptions = true;
            this.LegendGreenLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.LegendGreenLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.LegendGreenLabel.Location = new System.Drawing.Point(28, 3);
            this.LegendGreenLabel.MaximumSize = new System.Drawing.Size(670, 0);
            this.LegendGreenLabel.Name = "LegendGreenLabel";
            this.LegendGreenLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.LegendGreenLabel.Size = new System.Drawing.Size(670, 15);
            this.LegendGreenLabel.TabIndex = 1;
            this.LegendGreenLabel.Text = "LegendGreenLabel";
            // 
            // ExportButton
            // 
            this.ExportButton.AllowFocus = false;
            this.ExportButton.ImageOptions.Image = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TranslationsExportButton;
            this.ExportButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.ExportButton.Location = new System.Drawing.Point(132, 0);
            this.ExportButton.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(22, 22);
            this.ExportButton.TabIndex = 102;
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // ImportButton
            // 
            this.ImportButton.AllowFocus = false;
            this.ImportButton.ImageOptions.Image = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TranslationsImportButton;
            this.ImportButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.ImportButton.Location = new System.Drawing.Point(108, 0);
            this.ImportButton.Margin = new System.Windows.Forms.Padding(6, 0, 2, 0);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new System.Drawing.Size(22, 22);
            this.ImportButton.TabIndex = 103;
            this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
            // 
            // ActionsPanel
            // 
            this.ActionsPanel.Controls.Add(this.AddButton);
            this.ActionsPanel.Controls.Add(this.RemoveButton);
            this.ActionsPanel.Controls.Add(this.MoveDownButton);
            this.ActionsPanel.Controls.Add(this.MoveUpButton);
            this.ActionsPanel.Controls.Add(this.ImportButton);
            this.ActionsPanel.Controls.Add(this.ExportButton);
            this.ActionsPanel.Location = new System.Drawing.Point(10, 380);
            this.ActionsPanel.Name = "ActionsPanel";
            this.ActionsPanel.Size = new System.Drawing.Size(264, 23);
            this.ActionsPanel.TabIndex = 105;
            // 
            // AddButton
            // 
            this.AddButton.ImageOptions.Image = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TranslationsAddButton;
            this.AddButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.AddButton.Location = new System.Drawing.Point(0, 0);
            this.AddButton.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(22, 22);
            this.AddButton.TabIndex = 94;
            this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // RemoveButton
            // 
            this.RemoveButton.ImageOptions.Image = telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm.TranslationsRemoveButton;
            this.RemoveButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.RemoveButton.Location = new System.Drawing.Point(24, 0);
            this.RemoveButton.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Size = new System.Drawing.Size(22, 22);
            this.RemoveButton.TabIndex = 95;
            this.RemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // AITranslationDictionaryForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(740, 525);
            this.Controls.Add(this.ActionsPanel);
            this.Controls.Add(this.LegendPanel);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.TranslationDictionaryGrid);
            this.Controls.Add(this.PredefinedTranslationsTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1000, 5000);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(750, 555);
            this.Name = "AITranslationDictionaryForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AI Translation Dictionary";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AITranslationDictionaryForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.TranslationDictionaryGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TranslationDictionaryGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SelectLanguageCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WholeWordCheckbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrafficLightComboBox)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PredefinedTranslationsTabControl)).EndInit();
            this.PredefinedTranslationsTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LegendPanel)).EndInit();
            this.LegendPanel.ResumeLayout(false);
            this.LegendPanel.PerformLayout();
            this.LegendTableLayoutPanel.ResumeLayout(false);
            this.LegendTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LegendRedPictureEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LegendAmberPictureEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LegendGreenPictureEdit.Properties)).EndInit();
            this.ActionsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraGrid.GridControl TranslationDictionaryGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView TranslationDictionaryGridView;
        private DevExpress.XtraGrid.Columns.GridColumn TargetText;
        private DevExpress.XtraGrid.Columns.GridColumn SourceText;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraGrid.Columns.GridColumn SourceLanguage;
        private DevExpress.XtraGrid.Columns.GridColumn IsWholeWord;
        private DevExpress.XtraGrid.Columns.GridColumn TargetLanguage;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox SelectLanguageCombo;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit TextEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit WholeWordCheckbox;
        private DevExpress.XtraTab.XtraTabControl PredefinedTranslationsTabControl;
        private DevExpress.XtraTab.XtraTabPage predefinedTranslationsUserTab;
        private DevExpress.XtraTab.XtraTabPage predefinedTranslationsCustTab;
        private DevExpress.XtraGrid.Columns.GridColumn StateTrafficLight;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox TrafficLightComboBox;
        private DevExpress.XtraEditors.SimpleButton MoveDownButton;
        private DevExpress.XtraEditors.SimpleButton MoveUpButton;
        private DevExpress.XtraEditors.LabelControl LegendHeadLineLabel;
        private DevExpress.XtraEditors.PanelControl LegendPanel;
        private System.Windows.Forms.TableLayoutPanel LegendTableLayoutPanel;
        private DevExpress.XtraEditors.PictureEdit LegendGreenPictureEdit;
        private DevExpress.XtraEditors.LabelControl LegendGreenLabel;
        private DevExpress.XtraEditors.LabelControl LegendRedLabel;
        private DevExpress.XtraEditors.PictureEdit LegendRedPictureEdit;
        private DevExpress.XtraEditors.LabelControl LegendAmberLabel;
        private DevExpress.XtraEditors.PictureEdit LegendAmberPictureEdit;
        private DevExpress.XtraEditors.SimpleButton ExportButton;
        private DevExpress.XtraEditors.SimpleButton ImportButton;
        private System.Windows.Forms.FlowLayoutPanel ActionsPanel;
        private DevExpress.XtraEditors.SimpleButton AddButton;
        private DevExpress.XtraEditors.SimpleButton RemoveButton;
    }
}
