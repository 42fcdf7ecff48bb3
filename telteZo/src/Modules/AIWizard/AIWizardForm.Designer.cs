namespace telteZo.Modules.AIWizard {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraRichEdit;
    using DevExpress.XtraSplashScreen;
    using DevExpress.XtraTab;
    using DevExpress.XtraTab.Buttons;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraEditors.Repository;

    partial class AIWizardForm {
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resourceManager = new ComponentResourceManager(typeof(AIWizardForm));

            EditorButtonImageOptions historyImageOptions = new EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject apperance = new DevExpress.Utils.SerializableAppearanceObject();

            TrackBarLabel nullTrackBarLabel = new TrackBarLabel();
            TrackBarLabel trackBarLabel01 = new TrackBarLabel();
            TrackBarLabel trackBarLabel02 = new TrackBarLabel();
            TrackBarLabel trackBarLabel03 = new TrackBarLabel();
            TrackBarLabel trackBarLabel04 = new TrackBarLabel();
            TrackBarLabel trackBarLabel05 = new TrackBarLabel();
            TrackBarLabel trackBarLabel06 = new TrackBarLabel();
            TrackBarLabel trackBarLabel07 = new TrackBarLabel();
            TrackBarLabel trackBarLabel08 = new TrackBarLabel();
            TrackBarLabel trackBarLabel09 = new TrackBarLabel();
            TrackBarLabel trackBarLabel10 = new TrackBarLabel();

            WaitSplashScreenManager = new SplashScreenManager(this, typeof(AIChatProgressForm), true, true);
            HorizontalSplit = new SplitContainerControl();
            ActionsPanel = new FlowLayoutPanel();
            PromptsAddFolderButton = new SimpleButton();
            PromptsAddPromptButton = new SimpleButton();
            PromptsRenameFolderButton = new SimpleButton();
            PromptsEditPromptButton = new SimpleButton();
            PromptsRemoveButton = new SimpleButton();
            PromptsTree = new TreeList();
            PromptItemColumn = new TreeListColumn();
            PromptsTreeImages = new DevExpress.Utils.ImageCollection(components);
            AIWizardToolTipController = new DevExpress.Utils.ToolTipController(components);
            PromptsActivatePromptButton = new SimpleButton();
            VerticalUpperSplitControl = new SplitContainerControl();
            Logo = new PictureBox();
            ScopeTablePanel = new TableLayoutPanel();
            ScopeOptions = new RadioGroup();
            InclosuresFlowPanel = new FlowLayoutPanel();
            IncludeTitlesCheckbox = new CheckEdit();
            IncludeSlideContentCheckBox = new CheckEdit();
            IncludeNotesPagesCheckBox = new CheckEdit();
            InclosuresLabel = new LabelControl();
            ScopeLabel = new LabelControl();
            VerticalLowerSplitControl = new SplitContainerControl();
            BackButton = new SimpleButton();
            SourceTextPanel = new PanelControl();
            SourceText = new RichEditControl();
            PromptsPopupBarManager = new DevExpress.XtraBars.BarManager(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            PromptsRemovePopupButton = new DevExpress.XtraBars.BarButtonItem();
            PromptsAddFolderPopupButton = new DevExpress.XtraBars.BarButtonItem();
            PromptsRenameFolderPopupButton = new DevExpress.XtraBars.BarButtonItem();
            PromptsAddPromptPopupButton = new DevExpress.XtraBars.BarButtonItem();
            PromptsEditPromptPopupButton = new DevExpress.XtraBars.BarButtonItem();
            PromptsActivatePromptPopupButton = new DevExpress.XtraBars.BarButtonItem();
            PositionLabel = new LabelControl();
            CurrentTextLabel = new LabelControl();
            SkipButton = new SimpleButton();
            LowerHalfTabPanel = new TableLayoutPanel();
            ResultPanel = new FlowLayoutPanel();
            ResultTextLabel = new LabelControl();
            RequestParameterLabel = new LabelControl();
            AcceptButton = new SimpleButton();
            ResultTextPanel = new PanelControl();
            ResultText = new RichEditControl();
            AddPromptPanel = new TableLayoutPanel();
            PromptLabel = new LabelControl();
            AddToPromptsButton = new SimpleButton();
            ModelDeploymentsSwitchPanel = new FlowLayoutPanel();
            ModelDeploymentsSwitchSettingsLabel = new LabelControl();
            ModelDeploymentsSwitchIcon = new PictureBox();
            ModelDeploymentsSwitchDetailsLabel = new LabelControl();
            ResultTabs = new XtraTabControl();
            PromptMemo = new MemoEdit();
            ProcessPromptButton = new SimpleButton();
            ModelDeploymentsSettingsPanel = new FlowLayoutPanel();
            ModelDeploymentsPanel = new FlowLayoutPanel();
            ModelDeploymentsLabel = new LabelControl();
            ModelDeploymentsLookUp = new LookUpEdit();
            ReasoningEffortPanel = new FlowLayoutPanel();
            ReasoningEffortLabel = new LabelControl();
            ReasoningEffortLookUp = new LookUpEdit();
            VerbosityPanel = new FlowLayoutPanel();
            VerbosityLabel = new LabelControl();
            VerbosityLookUp = new LookUpEdit();
            TemperaturePanel = new FlowLayoutPanel();
            TemperatureTablePanel = new TableLayoutPanel();
            TemperatureMoreCreativeLabel = new LabelControl();
            TemperatureMoreDeterministicLabel = new LabelControl();
            TemperatureEdit = new TrackBarControl();
            CloseButton = new SimpleButton();
            DisclaimerLabel = new LabelControl();
            PromptsPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
            OverlayPanel = new Panel();

            ((ISupportInitialize)HorizontalSplit).BeginInit();
            HorizontalSplit.SuspendLayout();
            ActionsPanel.SuspendLayout();
            ((ISupportInitialize)PromptsTree).BeginInit();
            ((ISupportInitialize)PromptsTreeImages).BeginInit();
            ((ISupportInitialize)VerticalUpperSplitControl).BeginInit();
            VerticalUpperSplitControl.SuspendLayout();
            ((ISupportInitialize)Logo).BeginInit();
            ScopeTablePanel.SuspendLayout();
            ((ISupportInitialize)ScopeOptions.Properties).BeginInit();
            InclosuresFlowPanel.SuspendLayout();
            ((ISupportInitialize)IncludeTitlesCheckbox.Properties).BeginInit();
            ((ISupportInitialize)IncludeSlideContentCheckBox.Properties).BeginInit();
            ((ISupportInitialize)IncludeNotesPagesCheckBox.Properties).BeginInit();
            ((ISupportInitialize)VerticalLowerSplitControl).BeginInit();
            VerticalLowerSplitControl.SuspendLayout();
            ((ISupportInitialize)SourceTextPanel).BeginInit();
            SourceTextPanel.SuspendLayout();
            ((ISupportInitialize)PromptsPopupBarManager).BeginInit();
            LowerHalfTabPanel.SuspendLayout();
            ResultPanel.SuspendLayout();
            ((ISupportInitialize)ResultTextPanel).BeginInit();
            ResultTextPanel.SuspendLayout();
            AddPromptPanel.SuspendLayout();
            ModelDeploymentsSwitchPanel.SuspendLayout();
            ((ISupportInitialize)ModelDeploymentsSwitchIcon).BeginInit();
            ((ISupportInitialize)ResultTabs).BeginInit();
            ((ISupportInitialize)PromptMemo.Properties).BeginInit();
            ModelDeploymentsSettingsPanel.SuspendLayout();
            ModelDeploymentsPanel.SuspendLayout();
            ((ISupportInitialize)ModelDeploymentsLookUp.Properties).BeginInit();
            ReasoningEffortPanel.SuspendLayout();
            ((ISupportInitialize)ReasoningEffortLookUp.Properties).BeginInit();
            VerbosityPanel.SuspendLayout();
            ((ISupportInitialize)VerbosityLookUp.Properties).BeginInit();
            TemperaturePanel.SuspendLayout();
            TemperatureTablePanel.SuspendLayout();
            ((ISupportInitialize)TemperatureEdit).BeginInit();
            ((ISupportInitialize)TemperatureEdit.Properties).BeginInit();
            ((ISupportInitialize)PromptsPopupMenu).BeginInit();
            this.SuspendLayout();

            // WaitSplashScreenManager
            this.WaitSplashScreenManager.ClosingDelay = 500;

            // HorizontalSplit
            this.HorizontalSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HorizontalSplit.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.HorizontalSplit.IsSplitterFixed = true;
            this.HorizontalSplit.Location = new System.Drawing.Point(10, 10);
            this.HorizontalSplit.Name = "HorizontalSplit";
            this.HorizontalSplit.Panel1.Controls.Add(this.ActionsPanel);
            this.HorizontalSplit.Panel1.Controls.Add(this.PromptsTree);
            this.HorizontalSplit.Panel1.Controls.Add(this.PromptsActivatePromptButton);
            this.HorizontalSplit.Panel1.Text = "Panel1";
            this.HorizontalSplit.Panel2.Controls.Add(this.VerticalUpperSplitControl);
            this.HorizontalSplit.Panel2.Text = "Panel2";
            this.HorizontalSplit.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.False;
            this.HorizontalSplit.Size = new System.Drawing.Size(770, 548);
            this.HorizontalSplit.SplitterPosition = 224;
            this.HorizontalSplit.TabIndex = 71;

            // ActionsPanel
            this.ActionsPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ActionsPanel.Controls.Add(this.PromptsAddFolderButton);
            this.ActionsPanel.Controls.Add(this.PromptsAddPromptButton);
            this.ActionsPanel.Controls.Add(this.PromptsRenameFolderButton);
            this.ActionsPanel.Controls.Add(this.PromptsEditPromptButton);
            this.ActionsPanel.Controls.Add(this.PromptsRemoveButton);
            this.ActionsPanel.Location = new System.Drawing.Point(0, 522);
            this.ActionsPanel.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.ActionsPanel.Name = "ActionsPanel";
            this.ActionsPanel.Size = new System.Drawing.Size(169, 23);
            this.ActionsPanel.TabIndex = 69;

            // PromptsAddFolderButton
            this.PromptsAddFolderButton.AllowFocus = false;
            this.PromptsAddFolderButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsAddFolderButton;
            this.PromptsAddFolderButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.PromptsAddFolderButton.Location = new System.Drawing.Point(0, 0);
            this.PromptsAddFolderButton.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.PromptsAddFolderButton.Name = "PromptsAddFolderButton";
            this.PromptsAddFolderButton.Size = new System.Drawing.Size(22, 22);
            this.PromptsAddFolderButton.TabIndex = 7;
            this.PromptsAddFolderButton.Click += new System.EventHandler(this.PromptsAddFolderButton_Click);

            // PromptsAddPromptButton
            this.PromptsAddPromptButton.AllowFocus = false;
            this.PromptsAddPromptButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsAddPromptButton;
            this.PromptsAddPromptButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.PromptsAddPromptButton.Location = new System.Drawing.Point(24, 0);
            this.PromptsAddPromptButton.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.PromptsAddPromptButton.Name = "PromptsAddPromptButton";
            this.PromptsAddPromptButton.Size = new System.Drawing.Size(22, 22);
            this.PromptsAddPromptButton.TabIndex = 7;
            this.PromptsAddPromptButton.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
            this.PromptsAddPromptButton.Click += new System.EventHandler(this.PromptsAddPromptButton_Click);

            // PromptsRenameFolderButton
            this.PromptsRenameFolderButton.AllowFocus = false;
            this.PromptsRenameFolderButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsRenameFolderButton;
            this.PromptsRenameFolderButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.PromptsRenameFolderButton.Location = new System.Drawing.Point(54, 0);
            this.PromptsRenameFolderButton.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.PromptsRenameFolderButton.Name = "PromptsRenameFolderButton";
            this.PromptsRenameFolderButton.Size = new System.Drawing.Size(22, 22);
            this.PromptsRenameFolderButton.TabIndex = 7;
            this.PromptsRenameFolderButton.Click += new System.EventHandler(this.PromptsRenameFolderButton_Click);

            // PromptsEditPromptButton
            this.PromptsEditPromptButton.AllowFocus = false;
            this.PromptsEditPromptButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsEditPromptButton;
            this.PromptsEditPromptButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.PromptsEditPromptButton.Location = new System.Drawing.Point(78, 0);
            this.PromptsEditPromptButton.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.PromptsEditPromptButton.Name = "PromptsEditPromptButton";
            this.PromptsEditPromptButton.Size = new System.Drawing.Size(22, 22);
            this.PromptsEditPromptButton.TabIndex = 7;
            this.PromptsEditPromptButton.Click += new System.EventHandler(this.PromptsEditPromptButton_Click);

            // PromptsRemoveButton
            this.PromptsRemoveButton.AllowFocus = false;
            this.PromptsRemoveButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsRemoveButton;
            this.PromptsRemoveButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.PromptsRemoveButton.Location = new System.Drawing.Point(102, 0);
            this.PromptsRemoveButton.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.PromptsRemoveButton.Name = "PromptsRemoveButton";
            this.PromptsRemoveButton.Size = new System.Drawing.Size(22, 22);
            this.PromptsRemoveButton.TabIndex = 7;
            this.PromptsRemoveButton.Click += new System.EventHandler(this.PromptsRemoveButton_Click);

            // PromptsTree
            this.PromptsTree.AllowDrop = true;
            this.PromptsTree.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PromptsTree.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightGray;
            this.PromptsTree.Appearance.FocusedCell.Options.UseBackColor = true;
            this.PromptsTree.Appearance.FocusedRow.BackColor = System.Drawing.Color.LightGray;
            this.PromptsTree.Appearance.FocusedRow.Options.UseBackColor = true;
            this.PromptsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.PromptItemColumn });
            this.PromptsTree.Location = new System.Drawing.Point(0, 0);
            this.PromptsTree.Margin = new System.Windows.Forms.Padding(0);
            this.PromptsTree.Name = "PromptsTree";
            this.PromptsTree.OptionsBehavior.Editable = false;
            this.PromptsTree.OptionsSelection.MultiSelect = true;
            this.PromptsTree.SelectImageList = this.PromptsTreeImages;
            this.PromptsTree.Size = new System.Drawing.Size(220, 516);
            this.PromptsTree.TabIndex = 0;
            this.PromptsTree.ToolTipController = this.AIWizardToolTipController;
            this.PromptsTree.TreeViewColumn = this.PromptItemColumn;
            this.PromptsTree.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(this.PromptsTree_GetSelectImage);
            this.PromptsTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.PromptsTree_FocusedNodeChanged);
            this.PromptsTree.CalcNodeDragImageIndex += new DevExpress.XtraTreeList.CalcNodeDragImageIndexEventHandler(this.PromptsTree_CalcNodeDragImageIndex);
            this.PromptsTree.HiddenEditor += new System.EventHandler(this.PromptsTree_HiddenEditor);
            this.PromptsTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.PromptsTree_ShowingEditor);
            this.PromptsTree.Click += new System.EventHandler(this.PromptsTree_Click);
            this.PromptsTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.PromptsTree_DragDrop);
            this.PromptsTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.PromptsTree_DragEnter);
            this.PromptsTree.DragOver += new System.Windows.Forms.DragEventHandler(this.PromptsTree_DragOver);
            this.PromptsTree.DoubleClick += new System.EventHandler(this.PromptsTree_DoubleClick);
            this.PromptsTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PromptsTree_MouseDown);
            this.PromptsTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PromptsTree_MouseMove);
            this.PromptsTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PromptsTree_MouseUp);

            // PromptItemColumn
            this.PromptItemColumn.Caption = "Prompt";
            this.PromptItemColumn.FieldName = "ItemName";
            this.PromptItemColumn.MinWidth = 50;
            this.PromptItemColumn.Name = "PromptItemColumn";
            this.PromptItemColumn.OptionsColumn.AllowMove = false;
            this.PromptItemColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.PromptItemColumn.OptionsColumn.AllowSort = false;
            this.PromptItemColumn.OptionsColumn.ShowInCustomizationForm = false;
            this.PromptItemColumn.OptionsFilter.AllowAutoFilter = false;
            this.PromptItemColumn.OptionsFilter.AllowFilter = false;
            this.PromptItemColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.PromptItemColumn.Visible = true;
            this.PromptItemColumn.VisibleIndex = 0;
            this.PromptItemColumn.Width = 100;

            // PromptsTreeImages
            this.PromptsTreeImages.ImageSize = new System.Drawing.Size(16, 16);
            this.PromptsTreeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resourceManager.GetObject("PromptsTreeImages.ImageStream")));
            this.PromptsTreeImages.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;

            // AIWizardToolTipController
            this.AIWizardToolTipController.AllowHtmlText = true;
            this.AIWizardToolTipController.AutoPopDelay = 6000;
            this.AIWizardToolTipController.InitialDelay = 250;
            this.AIWizardToolTipController.KeepWhileHovered = true;
            this.AIWizardToolTipController.Rounded = true;
            this.AIWizardToolTipController.ShowBeak = true;
            this.AIWizardToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            this.AIWizardToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.AIWizardToolTipController_GetActiveObjectInfo);

            // PromptsActivatePromptButton
            this.PromptsActivatePromptButton.AllowFocus = false;
            this.PromptsActivatePromptButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.PromptsActivatePromptButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsActivatePromptButton;
            this.PromptsActivatePromptButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.PromptsActivatePromptButton.Location = new System.Drawing.Point(198, 522);
            this.PromptsActivatePromptButton.Margin = new System.Windows.Forms.Padding(0);
            this.PromptsActivatePromptButton.Name = "PromptsActivatePromptButton";
            this.PromptsActivatePromptButton.Size = new System.Drawing.Size(22, 22);
            this.PromptsActivatePromptButton.TabIndex = 8;
            this.PromptsActivatePromptButton.Click += new System.EventHandler(this.PromptsActivateButton_Click);

            // VerticalUpperSplitControl
            this.VerticalUpperSplitControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VerticalUpperSplitControl.Horizontal = false;
            this.VerticalUpperSplitControl.IsSplitterFixed = true;
            this.VerticalUpperSplitControl.Location = new System.Drawing.Point(0, 0);
            this.VerticalUpperSplitControl.Margin = new System.Windows.Forms.Padding(0);
            this.VerticalUpperSplitControl.Name = "VerticalUpperSplitControl";
            this.VerticalUpperSplitControl.Panel1.Controls.Add(this.Logo);
            this.VerticalUpperSplitControl.Panel1.Controls.Add(this.ScopeTablePanel);
            this.VerticalUpperSplitControl.Panel1.Text = "Panel1";
            this.VerticalUpperSplitControl.Panel2.Controls.Add(this.VerticalLowerSplitControl);
            this.VerticalUpperSplitControl.Panel2.Text = "Panel2";
            this.VerticalUpperSplitControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.False;
            this.VerticalUpperSplitControl.Size = new System.Drawing.Size(541, 548);
            this.VerticalUpperSplitControl.SplitterPosition = 58;
            this.VerticalUpperSplitControl.TabIndex = 1;

            // Logo
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(501, 0);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 110;
            this.Logo.TabStop = false;

            // ScopeTablePanel
            this.ScopeTablePanel.ColumnCount = 2;
            this.ScopeTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ScopeTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ScopeTablePanel.Controls.Add(this.ScopeOptions, 1, 0);
            this.ScopeTablePanel.Controls.Add(this.InclosuresFlowPanel, 1, 1);
            this.ScopeTablePanel.Controls.Add(this.InclosuresLabel, 0, 1);
            this.ScopeTablePanel.Controls.Add(this.ScopeLabel, 0, 0);
            this.ScopeTablePanel.Location = new System.Drawing.Point(0, 0);
            this.ScopeTablePanel.Name = "ScopeTablePanel";
            this.ScopeTablePanel.RowCount = 2;
            this.ScopeTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ScopeTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ScopeTablePanel.Size = new System.Drawing.Size(446, 55);
            this.ScopeTablePanel.TabIndex = 124;

            // ScopeOptions
            this.ScopeOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.ScopeOptions.AutoSizeInLayoutControl = true;
            this.ScopeOptions.Location = new System.Drawing.Point(54, 1);
            this.ScopeOptions.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
            this.ScopeOptions.Name = "ScopeOptions";
            this.ScopeOptions.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ScopeOptions.Properties.Appearance.Options.UseBackColor = true;
            this.ScopeOptions.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ScopeOptions.Properties.Columns = 2;
            this.ScopeOptions.Properties.Items.AddRange(new RadioGroupItem[] {
            new RadioGroupItem("CurrentSelection", "Current Selection"),
            new RadioGroupItem("EntirePresentation", "Entire Presentation")
        });
            this.ScopeOptions.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
            this.ScopeOptions.Size = new System.Drawing.Size(389, 19);
            this.ScopeOptions.TabIndex = 1;
            this.ScopeOptions.SelectedIndexChanged += new System.EventHandler(this.ScopeOptions_SelectedIndexChanged);

            // InclosuresFlowPanel
            this.InclosuresFlowPanel.AutoSize = true;
            this.InclosuresFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.InclosuresFlowPanel.Controls.Add(this.IncludeTitlesCheckbox);
            this.InclosuresFlowPanel.Controls.Add(this.IncludeSlideContentCheckBox);
            this.InclosuresFlowPanel.Controls.Add(this.IncludeNotesPagesCheckBox);
            this.InclosuresFlowPanel.Location = new System.Drawing.Point(54, 27);
            this.InclosuresFlowPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.InclosuresFlowPanel.Name = "InclosuresFlowPanel";
            this.InclosuresFlowPanel.Size = new System.Drawing.Size(245, 23);
            this.InclosuresFlowPanel.TabIndex = 222;

            // IncludeTitlesCheckbox
            this.IncludeTitlesCheckbox.AutoSizeInLayoutControl = true;
            this.IncludeTitlesCheckbox.EditValue = true;
            this.IncludeTitlesCheckbox.Location = new System.Drawing.Point(3, 2);
            this.IncludeTitlesCheckbox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 1);
            this.IncludeTitlesCheckbox.Name = "IncludeTitlesCheckbox";
            this.IncludeTitlesCheckbox.Properties.AutoHeight = false;
            this.IncludeTitlesCheckbox.Properties.AutoWidth = true;
            this.IncludeTitlesCheckbox.Properties.Caption = "Titles";
            this.IncludeTitlesCheckbox.Size = new System.Drawing.Size(47, 20);
            this.IncludeTitlesCheckbox.TabIndex = 2;
            this.IncludeTitlesCheckbox.CheckedChanged += new System.EventHandler(this.IncludeTitlesCheckbox_CheckedChanged);

            // IncludeSlideContentCheckBox
            this.IncludeSlideContentCheckBox.AutoSizeInLayoutControl = true;
            this.IncludeSlideContentCheckBox.EditValue = true;
            this.IncludeSlideContentCheckBox.Location = new System.Drawing.Point(63, 2);
            this.IncludeSlideContentCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 3, 1);
            this.IncludeSlideContentCheckBox.Name = "IncludeSlideContentCheckBox";
            this.IncludeSlideContentCheckBox.Properties.AutoHeight = false;
            this.IncludeSlideContentCheckBox.Properties.AutoWidth = true;
            this.IncludeSlideContentCheckBox.Properties.Caption = "Slide content";
            this.IncludeSlideContentCheckBox.Size = new System.Drawing.Size(84, 20);
            this.IncludeSlideContentCheckBox.TabIndex = 3;
            this.IncludeSlideContentCheckBox.CheckedChanged += new System.EventHandler(this.IncludeSlideContentCheckBox_CheckedChanged);

            // IncludeNotesPagesCheckBox
            this.IncludeNotesPagesCheckBox.AutoSizeInLayoutControl = true;
            this.IncludeNotesPagesCheckBox.Location = new System.Drawing.Point(160, 2);
            this.IncludeNotesPagesCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 3, 1);
            this.IncludeNotesPagesCheckBox.Name = "IncludeNotesPagesCheckBox";
            this.IncludeNotesPagesCheckBox.Properties.AutoHeight = false;
            this.IncludeNotesPagesCheckBox.Properties.AutoWidth = true;
            this.IncludeNotesPagesCheckBox.Properties.Caption = "Notes pages";
            this.IncludeNotesPagesCheckBox.Size = new System.Drawing.Size(82, 20);
            this.IncludeNotesPagesCheckBox.TabIndex = 4;
            this.IncludeNotesPagesCheckBox.CheckedChanged += new System.EventHandler(this.IncludeNotesPagesCheckBox_CheckedChanged);

            // InclosuresLabel
            this.InclosuresLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.InclosuresLabel.Appearance.Options.UseFont = true;
            this.InclosuresLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.InclosuresLabel.Location = new System.Drawing.Point(0, 32);
            this.InclosuresLabel.Margin = new System.Windows.Forms.Padding(0, 5, 12, 5);
            this.InclosuresLabel.Name = "InclosuresLabel";
            this.InclosuresLabel.Size = new System.Drawing.Size(42, 13);
            this.InclosuresLabel.TabIndex = 124;
            this.InclosuresLabel.Text = "Include";

            // ScopeLabel
            this.ScopeLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ScopeLabel.Appearance.Options.UseFont = true;
            this.ScopeLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ScopeLabel.Location = new System.Drawing.Point(0, 6);
            this.ScopeLabel.Margin = new System.Windows.Forms.Padding(0, 6, 12, 3);
            this.ScopeLabel.Name = "ScopeLabel";
            this.ScopeLabel.Size = new System.Drawing.Size(34, 13);
            this.ScopeLabel.TabIndex = 123;
            this.ScopeLabel.Text = "Scope";

            // VerticalLowerSplitControl
            this.VerticalLowerSplitControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VerticalLowerSplitControl.Horizontal = false;
            this.VerticalLowerSplitControl.IsSplitterFixed = true;
            this.VerticalLowerSplitControl.Location = new System.Drawing.Point(0, 0);
            this.VerticalLowerSplitControl.Margin = new System.Windows.Forms.Padding(0);
            this.VerticalLowerSplitControl.Name = "VerticalLowerSplitControl";
            this.VerticalLowerSplitControl.Panel1.Controls.Add(this.BackButton);
            this.VerticalLowerSplitControl.Panel1.Controls.Add(this.SourceTextPanel);
            this.VerticalLowerSplitControl.Panel1.Controls.Add(this.PositionLabel);
            this.VerticalLowerSplitControl.Panel1.Controls.Add(this.CurrentTextLabel);
            this.VerticalLowerSplitControl.Panel1.Controls.Add(this.SkipButton);
            this.VerticalLowerSplitControl.Panel1.Text = "Panel1";
            this.VerticalLowerSplitControl.Panel2.Controls.Add(this.LowerHalfTabPanel);
            this.VerticalLowerSplitControl.Panel2.Text = "Panel2";
            this.VerticalLowerSplitControl.Size = new System.Drawing.Size(541, 485);
            this.VerticalLowerSplitControl.SplitterPosition = 143;
            this.VerticalLowerSplitControl.TabIndex = 0;

            // BackButton
            this.BackButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.BackButton;
            this.BackButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.BackButton.Location = new System.Drawing.Point(454, 89);
            this.BackButton.Name = "BackButton";
            this.BackButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.BackButton.Size = new System.Drawing.Size(79, 20);
            this.BackButton.TabIndex = 6;
            this.BackButton.ToolTip = "Step back one element in selected PowerPoint objects";
            this.BackButton.ToolTipTitle = "Back";
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);

            // SourceTextPanel
            this.SourceTextPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.SourceTextPanel.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.SourceTextPanel.Appearance.Options.UseBackColor = true;
            this.SourceTextPanel.Controls.Add(this.SourceText);
            this.SourceTextPanel.Location = new System.Drawing.Point(0, 21);
            this.SourceTextPanel.Margin = new System.Windows.Forms.Padding(0);
            this.SourceTextPanel.Name = "SourceTextPanel";
            this.SourceTextPanel.Size = new System.Drawing.Size(446, 114);
            this.SourceTextPanel.TabIndex = 106;

            // SourceText
            RichEditControl sourceText = SourceText;
            sourceText.ActiveViewType = RichEditViewType.Simple;
            sourceText.Appearance.Text.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            sourceText.Appearance.Text.Options.UseFont = true;
            sourceText.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            sourceText.Dock = System.Windows.Forms.DockStyle.Fill;
            sourceText.LayoutUnit = DocumentLayoutUnit.Pixel;
            sourceText.Location = new System.Drawing.Point(2, 2);
            sourceText.Margin = new System.Windows.Forms.Padding(0);
            sourceText.MenuManager = PromptsPopupBarManager;
            sourceText.Name = "SourceText";
            sourceText.Options.AutoCorrect.DetectUrls = false;
            sourceText.Options.AutoCorrect.ReplaceTextAsYouType = false;
            sourceText.Options.DocumentSaveOptions.CurrentFormat = DocumentFormat.Html;
            sourceText.Options.Export.Html.ExportListItemStyle = false;
            sourceText.Options.Export.Html.ExportRootTag = DevExpress.XtraRichEdit.Export.Html.ExportRootTag.Body;
            sourceText.Options.Export.Html.KeepLineSpacing = false;
            sourceText.Options.HorizontalRuler.Visibility = RichEditRulerVisibility.Hidden;
            sourceText.Options.HorizontalScrollbar.Visibility = RichEditScrollbarVisibility.Hidden;
            sourceText.Options.VerticalRuler.Visibility = RichEditRulerVisibility.Hidden;
            sourceText.ReadOnly = true;
            sourceText.Size = new System.Drawing.Size(442, 110);
            sourceText.TabIndex = 5;
            sourceText.Views.SimpleView.Padding = new System.Windows.Forms.Padding(2);
            sourceText.DocumentLoaded += new System.EventHandler(RichTextEdit_DocumentLoaded);

            // PromptsPopupBarManager
            this.PromptsPopupBarManager.DockControls.Add(this.barDockControlTop);
            this.PromptsPopupBarManager.DockControls.Add(this.barDockControlBottom);
            this.PromptsPopupBarManager.DockControls.Add(this.barDockControlLeft);
            this.PromptsPopupBarManager.DockControls.Add(this.barDockControlRight);
            this.PromptsPopupBarManager.Form = this;
            this.PromptsPopupBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.PromptsRemovePopupButton,
            this.PromptsAddFolderPopupButton,
            this.PromptsRenameFolderPopupButton,
            this.PromptsAddPromptPopupButton,
            this.PromptsEditPromptPopupButton,
            this.PromptsActivatePromptPopupButton});
            this.PromptsPopupBarManager.MaxItemId = 6;
            this.PromptsPopupBarManager.ShowScreenTipsInMenus = true;
            this.PromptsPopupBarManager.ToolTipAnchor = DevExpress.XtraBars.ToolTipAnchor.Cursor;

            // barDockControlTop
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(10, 10);
            this.barDockControlTop.Manager = this.PromptsPopupBarManager;
            this.barDockControlTop.Size = new System.Drawing.Size(770, 0);

            // barDockControlBottom
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(10, 558);
            this.barDockControlBottom.Manager = this.PromptsPopupBarManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(770, 0);

            // barDockControlLeft
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(10, 10);
            this.barDockControlLeft.Manager = this.PromptsPopupBarManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 548);

            // barDockControlRight
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(780, 10);
            this.barDockControlRight.Manager = this.PromptsPopupBarManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 548);

            // PromptsRemovePopupButton
            this.PromptsRemovePopupButton.Caption = "Remove Prompt";
            this.PromptsRemovePopupButton.Id = 0;
            this.PromptsRemovePopupButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsRemoveButton;
            this.PromptsRemovePopupButton.Name = "PromptsRemovePopupButton";
            this.PromptsRemovePopupButton.Size = new System.Drawing.Size(100, 100);
            this.PromptsRemovePopupButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PromptsRemovePopoupButton_ItemClick);

            // PromptsAddFolderPopupButton
            this.PromptsAddFolderPopupButton.Caption = "Add Folder";
            this.PromptsAddFolderPopupButton.Id = 1;
            this.PromptsAddFolderPopupButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsAddFolderButton;
            this.PromptsAddFolderPopupButton.Name = "PromptsAddFolderPopupButton";
            this.PromptsAddFolderPopupButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PromptsAddFolderPopupButton_ItemClick);

            // PromptsRenameFolderPopupButton
            this.PromptsRenameFolderPopupButton.Caption = "Rename Folder";
            this.PromptsRenameFolderPopupButton.Id = 2;
            this.PromptsRenameFolderPopupButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsRenameFolderButton;
            this.PromptsRenameFolderPopupButton.Name = "PromptsRenameFolderPopupButton";
            this.PromptsRenameFolderPopupButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PromptsRenameFolderPopupButton_ItemClick);

            // PromptsAddPromptPopupButton
            this.PromptsAddPromptPopupButton.Caption = "Add Prompt";
            this.PromptsAddPromptPopupButton.Id = 3;
            this.PromptsAddPromptPopupButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsAddPromptButton;
            this.PromptsAddPromptPopupButton.Name = "PromptsAddPromptPopupButton";
            this.PromptsAddPromptPopupButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PromptsAddPromptPopupButton_ItemClick);

            // PromptsEditPromptPopupButton
            this.PromptsEditPromptPopupButton.Caption = "Edit Prompt";
            this.PromptsEditPromptPopupButton.Id = 4;
            this.PromptsEditPromptPopupButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsEditPromptButton;
            this.PromptsEditPromptPopupButton.Name = "PromptsEditPromptPopupButton";
            this.PromptsEditPromptPopupButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PromptsEditPromptPopupButton_ItemClick);

            // PromptsActivatePromptPopupButton
            this.PromptsActivatePromptPopupButton.Caption = "Activate Prompt";
            this.PromptsActivatePromptPopupButton.Id = 5;
            this.PromptsActivatePromptPopupButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.PromptsActivatePromptButton;
            this.PromptsActivatePromptPopupButton.Name = "PromptsActivatePromptPopupButton";
            this.PromptsActivatePromptPopupButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PromptsActivatePromptPopupButton_ItemClick);

            // PositionLabel
            this.PositionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PositionLabel.Location = new System.Drawing.Point(459, 70);
            this.PositionLabel.Name = "PositionLabel";
            this.PositionLabel.Size = new System.Drawing.Size(0, 13);
            this.PositionLabel.TabIndex = 88;

            // CurrentTextLabel
            this.CurrentTextLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))));
            this.CurrentTextLabel.Appearance.Options.UseFont = true;
            this.CurrentTextLabel.Location = new System.Drawing.Point(0, 3);
            this.CurrentTextLabel.Name = "CurrentTextLabel";
            this.CurrentTextLabel.Size = new System.Drawing.Size(72, 13);
            this.CurrentTextLabel.TabIndex = 87;
            this.CurrentTextLabel.Text = "Current Text";

            // SkipButton
            this.SkipButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.SkipButton;
            this.SkipButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.SkipButton.Location = new System.Drawing.Point(454, 113);
            this.SkipButton.Name = "SkipButton";
            this.SkipButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.SkipButton.Size = new System.Drawing.Size(79, 20);
            this.SkipButton.TabIndex = 7;
            this.SkipButton.Click += new System.EventHandler(this.SkipButton_Click);

            // LowerHalfTabPanel
            this.LowerHalfTabPanel.AutoSize = true;
            this.LowerHalfTabPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.LowerHalfTabPanel.ColumnCount = 3;
            this.LowerHalfTabPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.LowerHalfTabPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.LowerHalfTabPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 95F));
            this.LowerHalfTabPanel.Controls.Add(this.ResultPanel, 1, 4);
            this.LowerHalfTabPanel.Controls.Add(this.AcceptButton, 2, 5);
            this.LowerHalfTabPanel.Controls.Add(this.ResultTextPanel, 1, 5);
            this.LowerHalfTabPanel.Controls.Add(this.AddPromptPanel, 1, 0);
            this.LowerHalfTabPanel.Controls.Add(this.ModelDeploymentsSwitchPanel, 1, 2);
            this.LowerHalfTabPanel.Controls.Add(this.ResultTabs, 1, 6);
            this.LowerHalfTabPanel.Controls.Add(this.PromptMemo, 1, 1);
            this.LowerHalfTabPanel.Controls.Add(this.ProcessPromptButton, 2, 1);
            this.LowerHalfTabPanel.Controls.Add(this.ModelDeploymentsSettingsPanel, 1, 3);
            this.LowerHalfTabPanel.Controls.Add(this.CloseButton, 2, 7);
            this.LowerHalfTabPanel.Controls.Add(this.DisclaimerLabel, 1, 7);
            this.LowerHalfTabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LowerHalfTabPanel.Location = new System.Drawing.Point(0, 0);
            this.LowerHalfTabPanel.Name = "LowerHalfTabPanel";
            this.LowerHalfTabPanel.RowCount = 8;
            this.LowerHalfTabPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LowerHalfTabPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LowerHalfTabPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LowerHalfTabPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LowerHalfTabPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LowerHalfTabPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LowerHalfTabPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LowerHalfTabPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LowerHalfTabPanel.Size = new System.Drawing.Size(541, 337);
            this.LowerHalfTabPanel.TabIndex = 129;

            // ResultPanel
            this.ResultPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.ResultPanel.BackColor = System.Drawing.Color.Transparent;
            this.ResultPanel.Controls.Add(this.ResultTextLabel);
            this.ResultPanel.Controls.Add(this.RequestParameterLabel);
            this.ResultPanel.Location = new System.Drawing.Point(0, 124);
            this.ResultPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ResultPanel.Name = "ResultPanel";
            this.ResultPanel.Size = new System.Drawing.Size(446, 22);
            this.ResultPanel.TabIndex = 130;

            // ResultTextLabel
            this.ResultTextLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ResultTextLabel.Appearance.Options.UseFont = true;
            this.ResultTextLabel.Location = new System.Drawing.Point(0, 6);
            this.ResultTextLabel.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
            this.ResultTextLabel.Name = "ResultTextLabel";
            this.ResultTextLabel.Size = new System.Drawing.Size(36, 13);
            this.ResultTextLabel.TabIndex = 103;
            this.ResultTextLabel.Text = "Result";

            // RequestParameterLabel
            this.RequestParameterLabel.Location = new System.Drawing.Point(42, 6);
            this.RequestParameterLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.RequestParameterLabel.Name = "RequestParameterLabel";
            this.RequestParameterLabel.Size = new System.Drawing.Size(95, 13);
            this.RequestParameterLabel.TabIndex = 104;
            this.RequestParameterLabel.Text = "RequestParameters";

            // Accept
            this.AcceptButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.AcceptButton.Location = new System.Drawing.Point(454, 241);
            this.AcceptButton.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.AcceptButton.Name = "AcceptButton";
            this.AcceptButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.AcceptButton.Size = new System.Drawing.Size(79, 20);
            this.AcceptButton.TabIndex = 14;
            this.AcceptButton.Text = "&Accept";
            this.AcceptButton.ToolTip = "Replace the original text in the PowerPoint slide with the result text or insert it at the cursor position if no text was selected.";
            this.AcceptButton.ToolTipTitle = "Accept";
            this.AcceptButton.Click += new System.EventHandler(this.AcceptButton_Click);

            // ResultTextPanel
            this.ResultTextPanel.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.ResultTextPanel.Appearance.Options.UseBackColor = true;
            this.ResultTextPanel.Controls.Add(this.ResultText);
            this.ResultTextPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResultTextPanel.Location = new System.Drawing.Point(0, 146);
            this.ResultTextPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ResultTextPanel.Name = "ResultTextPanel";
            this.ResultTextPanel.Size = new System.Drawing.Size(446, 115);
            this.ResultTextPanel.TabIndex = 125;

            // ResultText
            RichEditControl resultText = ResultText;
            resultText.ActiveViewType = RichEditViewType.Simple;
            resultText.Appearance.Text.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            resultText.Appearance.Text.Options.UseFont = true;
            resultText.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resultText.Dock = System.Windows.Forms.DockStyle.Fill;
            resultText.LayoutUnit = DocumentLayoutUnit.Pixel;
            resultText.Location = new System.Drawing.Point(2, 2);
            resultText.Margin = new System.Windows.Forms.Padding(0);
            resultText.MenuManager = PromptsPopupBarManager;
            resultText.Name = "ResultText";
            resultText.Options.AutoCorrect.DetectUrls = false;
            resultText.Options.AutoCorrect.ReplaceTextAsYouType = false;
            resultText.Options.DocumentSaveOptions.CurrentFormat = DocumentFormat.Html;
            resultText.Options.HorizontalRuler.Visibility = RichEditRulerVisibility.Hidden;
            resultText.Options.HorizontalScrollbar.Visibility = RichEditScrollbarVisibility.Hidden;
            resultText.Options.VerticalRuler.Visibility = RichEditRulerVisibility.Hidden;
            resultText.ReadOnly = true;
            resultText.Size = new System.Drawing.Size(442, 111);
            resultText.TabIndex = 12;
            resultText.ToolTipController = this.AIWizardToolTipController;
            resultText.Views.SimpleView.Padding = new System.Windows.Forms.Padding(2);
            resultText.DocumentLoaded += new System.EventHandler(RichTextEdit_DocumentLoaded);

            // AddPromptPanel
            this.AddPromptPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.AddPromptPanel.ColumnCount = 2;
            this.AddPromptPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.AddPromptPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.AddPromptPanel.Controls.Add(this.PromptLabel, 0, 0);
            this.AddPromptPanel.Controls.Add(this.AddToPromptsButton, 1, 0);
            this.AddPromptPanel.Location = new System.Drawing.Point(0, 0);
            this.AddPromptPanel.Margin = new System.Windows.Forms.Padding(0);
            this.AddPromptPanel.Name = "AddPromptPanel";
            this.AddPromptPanel.RowCount = 1;
            this.AddPromptPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.AddPromptPanel.Size = new System.Drawing.Size(446, 25);
            this.AddPromptPanel.TabIndex = 128;

            // PromptLabel
            this.PromptLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PromptLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.PromptLabel.Appearance.Options.UseFont = true;
            this.PromptLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.PromptLabel.Location = new System.Drawing.Point(0, 9);
            this.PromptLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.PromptLabel.Name = "PromptLabel";
            this.PromptLabel.Size = new System.Drawing.Size(42, 13);
            this.PromptLabel.TabIndex = 97;
            this.PromptLabel.Text = "Prompt";

            // AddToPromptsButton
            this.AddToPromptsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AddToPromptsButton.AutoSize = true;
            this.AddToPromptsButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.AddToCustomPromptsButton;
            this.AddToPromptsButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.AddToPromptsButton.Location = new System.Drawing.Point(327, 0);
            this.AddToPromptsButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.AddToPromptsButton.Name = "AddToPromptsButton";
            this.AddToPromptsButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.AddToPromptsButton.Size = new System.Drawing.Size(119, 22);
            this.AddToPromptsButton.TabIndex = 10;
            this.AddToPromptsButton.Text = "Add to My Prompts";
            this.AddToPromptsButton.ToolTipTitle = "Back";
            this.AddToPromptsButton.Click += new System.EventHandler(this.AddToPromptsButton_Click);

            // ModelDeploymentsSwitchPanel
            this.ModelDeploymentsSwitchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.ModelDeploymentsSwitchPanel.Controls.Add(this.ModelDeploymentsSwitchSettingsLabel);
            this.ModelDeploymentsSwitchPanel.Controls.Add(this.ModelDeploymentsSwitchIcon);
            this.ModelDeploymentsSwitchPanel.Controls.Add(this.ModelDeploymentsSwitchDetailsLabel);
            this.ModelDeploymentsSwitchPanel.Location = new System.Drawing.Point(0, 57);
            this.ModelDeploymentsSwitchPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ModelDeploymentsSwitchPanel.Name = "ModelDeploymentsSwitchPanel";
            this.ModelDeploymentsSwitchPanel.Size = new System.Drawing.Size(446, 25);
            this.ModelDeploymentsSwitchPanel.TabIndex = 130;

            // ModelDeploymentsSwitchSettingsLabel
            this.ModelDeploymentsSwitchSettingsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ModelDeploymentsSwitchSettingsLabel.Appearance.Options.UseFont = true;
            this.ModelDeploymentsSwitchSettingsLabel.Location = new System.Drawing.Point(0, 9);
            this.ModelDeploymentsSwitchSettingsLabel.Margin = new System.Windows.Forms.Padding(0, 9, 3, 3);
            this.ModelDeploymentsSwitchSettingsLabel.Name = "ModelDeploymentsSwitchSettingsLabel";
            this.ModelDeploymentsSwitchSettingsLabel.Size = new System.Drawing.Size(79, 13);
            this.ModelDeploymentsSwitchSettingsLabel.TabIndex = 131;
            this.ModelDeploymentsSwitchSettingsLabel.Text = "Model Settings";

            // ModelDeploymentsSwitchIcon
            this.ModelDeploymentsSwitchIcon.Location = new System.Drawing.Point(85, 9);
            this.ModelDeploymentsSwitchIcon.Margin = new System.Windows.Forms.Padding(3, 9, 0, 3);
            this.ModelDeploymentsSwitchIcon.Name = "ModelDeploymentsSwitchIcon";
            this.ModelDeploymentsSwitchIcon.Size = new System.Drawing.Size(16, 16);
            this.ModelDeploymentsSwitchIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ModelDeploymentsSwitchIcon.TabIndex = 133;
            this.ModelDeploymentsSwitchIcon.TabStop = false;
            this.ModelDeploymentsSwitchIcon.Click += new System.EventHandler(this.ModelDeploymentsSwitch_Click);
            this.ModelDeploymentsSwitchIcon.MouseEnter += new System.EventHandler(this.ModelDeploymentsSwitch_MouseEnter);
            this.ModelDeploymentsSwitchIcon.MouseLeave += new System.EventHandler(this.ModelDeploymentsSwitch_MouseLeave);

            // ModelDeploymentsSwitchDetailsLabel
            this.ModelDeploymentsSwitchDetailsLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(185)))), ((int)(((byte)(185)))));
            this.ModelDeploymentsSwitchDetailsLabel.Appearance.Options.UseForeColor = true;
            this.ModelDeploymentsSwitchPanel.SetFlowBreak(this.ModelDeploymentsSwitchDetailsLabel, true);
            this.ModelDeploymentsSwitchDetailsLabel.Location = new System.Drawing.Point(101, 9);
            this.ModelDeploymentsSwitchDetailsLabel.Margin = new System.Windows.Forms.Padding(0, 9, 3, 3);
            this.ModelDeploymentsSwitchDetailsLabel.Name = "ModelDeploymentsSwitchDetailsLabel";
            this.ModelDeploymentsSwitchDetailsLabel.Size = new System.Drawing.Size(61, 13);
            this.ModelDeploymentsSwitchDetailsLabel.TabIndex = 132;
            this.ModelDeploymentsSwitchDetailsLabel.Text = "Show Details";
            this.ModelDeploymentsSwitchDetailsLabel.Click += new System.EventHandler(this.ModelDeploymentsSwitch_Click);
            this.ModelDeploymentsSwitchDetailsLabel.MouseEnter += new System.EventHandler(this.ModelDeploymentsSwitch_MouseEnter);
            this.ModelDeploymentsSwitchDetailsLabel.MouseLeave += new System.EventHandler(this.ModelDeploymentsSwitch_MouseLeave);

            // ResultTabs
            this.ResultTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.ResultTabs.ClosePageButtonShowMode = ClosePageButtonShowMode.InActiveTabPageHeader;
            historyImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.ClearResultsButton;
            this.ResultTabs.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
                new CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Clear results", 10, true, true, historyImageOptions, apperance, "Clear results", "ClearResults", null),
            });
            this.ResultTabs.HeaderButtons = ((DevExpress.XtraTab.TabButtons)((DevExpress.XtraTab.TabButtons.Next | DevExpress.XtraTab.TabButtons.Prev)));
            this.ResultTabs.HeaderButtonsShowMode = DevExpress.XtraTab.TabButtonShowMode.Always;
            this.ResultTabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this.ResultTabs.Location = new System.Drawing.Point(0, 261);
            this.ResultTabs.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.ResultTabs.Name = "ResultTabs";
            this.ResultTabs.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
            this.ResultTabs.Size = new System.Drawing.Size(446, 22);
            this.ResultTabs.TabIndex = 13;
            this.ResultTabs.Visible = false;
            this.ResultTabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.ResultTabs_SelectedPageChanged);
            this.ResultTabs.CloseButtonClick += new System.EventHandler(this.ResultTabs_CloseButton_Click);
            this.ResultTabs.CustomHeaderButtonClick += new DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventHandler(this.ResultTabs_CustomHeaderButton_Click);

            // PromptMemo
            this.PromptMemo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.PromptMemo.Location = new System.Drawing.Point(0, 25);
            this.PromptMemo.Margin = new System.Windows.Forms.Padding(0);
            this.PromptMemo.Name = "PromptMemo";
            this.PromptMemo.Properties.NullValuePromptShowForEmptyValue = true;
            this.PromptMemo.Size = new System.Drawing.Size(446, 32);
            this.PromptMemo.TabIndex = 8;
            this.PromptMemo.EditValueChanged += new System.EventHandler(this.PromptMemo_EditValueChanged);

            // ProcessPromptButton
            this.ProcessPromptButton.Enabled = false;
            this.ProcessPromptButton.ImageOptions.Image = global::telteZo.Resources.Modules.AIWizard.AIWizardForm.ProcessPromptButton;
            this.ProcessPromptButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.ProcessPromptButton.Location = new System.Drawing.Point(454, 25);
            this.ProcessPromptButton.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.ProcessPromptButton.Name = "ProcessPromptButton";
            this.ProcessPromptButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.ProcessPromptButton.Size = new System.Drawing.Size(79, 32);
            this.ProcessPromptButton.TabIndex = 9;
            this.ProcessPromptButton.Text = "Send";
            this.ProcessPromptButton.Click += new System.EventHandler(this.ProcessPromptButton_Click);

            // ModelDeploymentsSettingsPanel
            this.ModelDeploymentsSettingsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.ModelDeploymentsSettingsPanel.Controls.Add(this.ModelDeploymentsPanel);
            this.ModelDeploymentsSettingsPanel.Controls.Add(this.ReasoningEffortPanel);
            this.ModelDeploymentsSettingsPanel.Controls.Add(this.VerbosityPanel);
            this.ModelDeploymentsSettingsPanel.Controls.Add(this.TemperaturePanel);
            this.ModelDeploymentsSettingsPanel.Location = new System.Drawing.Point(0, 82);
            this.ModelDeploymentsSettingsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ModelDeploymentsSettingsPanel.Name = "ModelDeploymentsSettingsPanel";
            this.ModelDeploymentsSettingsPanel.Size = new System.Drawing.Size(446, 42);
            this.ModelDeploymentsSettingsPanel.TabIndex = 127;
            this.ModelDeploymentsSettingsPanel.WrapContents = false;

            // ModelDeploymentsPanel
            this.ModelDeploymentsPanel.Controls.Add(this.ModelDeploymentsLabel);
            this.ModelDeploymentsPanel.Controls.Add(this.ModelDeploymentsLookUp);
            this.ModelDeploymentsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.ModelDeploymentsPanel.Location = new System.Drawing.Point(0, 0);
            this.ModelDeploymentsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ModelDeploymentsPanel.Name = "ModelDeploymentsPanel";
            this.ModelDeploymentsPanel.Size = new System.Drawing.Size(170, 42);
            this.ModelDeploymentsPanel.TabIndex = 0;
            this.ModelDeploymentsPanel.WrapContents = false;

            // ModelDeploymentsLabel
            this.ModelDeploymentsLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ModelDeploymentsLabel.Location = new System.Drawing.Point(0, 2);
            this.ModelDeploymentsLabel.Margin = new System.Windows.Forms.Padding(0, 2, 3, 3);
            this.ModelDeploymentsLabel.Name = "ModelDeploymentsLabel";
            this.ModelDeploymentsLabel.Size = new System.Drawing.Size(28, 13);
            this.ModelDeploymentsLabel.TabIndex = 128;
            this.ModelDeploymentsLabel.Text = "Model";

            // ModelDeploymentsLookUp
            this.ModelDeploymentsLookUp.Location = new System.Drawing.Point(0, 19);
            this.ModelDeploymentsLookUp.Margin = new System.Windows.Forms.Padding(0, 1, 3, 3);
            this.ModelDeploymentsLookUp.MenuManager = PromptsPopupBarManager;
            this.ModelDeploymentsLookUp.Name = "ModelDeploymentsLookUp";
            this.ModelDeploymentsLookUp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ModelDeploymentsLookUp.Properties.DropDownRows = 5;
            this.ModelDeploymentsLookUp.Properties.ShowFooter = false;
            this.ModelDeploymentsLookUp.Size = new System.Drawing.Size(167, 20);
            this.ModelDeploymentsLookUp.TabIndex = 127;
            this.ModelDeploymentsLookUp.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.ModelDeploymentLookUp_Closed);

            // ReasoningEffortPanel
            this.ReasoningEffortPanel.Controls.Add(this.ReasoningEffortLabel);
            this.ReasoningEffortPanel.Controls.Add(this.ReasoningEffortLookUp);
            this.ReasoningEffortPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.ReasoningEffortPanel.Location = new System.Drawing.Point(170, 0);
            this.ReasoningEffortPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ReasoningEffortPanel.Name = "ReasoningEffortPanel";
            this.ReasoningEffortPanel.Size = new System.Drawing.Size(138, 42);
            this.ReasoningEffortPanel.TabIndex = 1;
            this.ReasoningEffortPanel.WrapContents = false;

            // ReasoningEffortLabel
            this.ReasoningEffortLabel.Location = new System.Drawing.Point(0, 2);
            this.ReasoningEffortLabel.Margin = new System.Windows.Forms.Padding(0, 2, 3, 3);
            this.ReasoningEffortLabel.Name = "ReasoningEffortLabel";
            this.ReasoningEffortLabel.Size = new System.Drawing.Size(81, 13);
            this.ReasoningEffortLabel.TabIndex = 129;
            this.ReasoningEffortLabel.Text = "Reasoning Effort";

            // ReasoningEffortLookUp
            this.ReasoningEffortLookUp.Location = new System.Drawing.Point(0, 19);
            this.ReasoningEffortLookUp.Margin = new System.Windows.Forms.Padding(0, 1, 3, 3);
            this.ReasoningEffortLookUp.MenuManager = PromptsPopupBarManager;
            this.ReasoningEffortLookUp.Name = "ReasoningEffortLookUp";
            this.ReasoningEffortLookUp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ReasoningEffortLookUp.Properties.DropDownRows = 5;
            this.ReasoningEffortLookUp.Properties.ShowFooter = false;
            this.ReasoningEffortLookUp.Size = new System.Drawing.Size(135, 20);
            this.ReasoningEffortLookUp.TabIndex = 128;

            // VerbosityPanel
            this.VerbosityPanel.Controls.Add(this.VerbosityLabel);
            this.VerbosityPanel.Controls.Add(this.VerbosityLookUp);
            this.VerbosityPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.VerbosityPanel.Location = new System.Drawing.Point(308, 0);
            this.VerbosityPanel.Margin = new System.Windows.Forms.Padding(0);
            this.VerbosityPanel.Name = "VerbosityPanel";
            this.VerbosityPanel.Size = new System.Drawing.Size(138, 42);
            this.VerbosityPanel.TabIndex = 2;
            this.VerbosityPanel.WrapContents = false;

            // VerbosityLabel
            this.VerbosityLabel.Location = new System.Drawing.Point(0, 2);
            this.VerbosityLabel.Margin = new System.Windows.Forms.Padding(0, 2, 3, 3);
            this.VerbosityLabel.Name = "VerbosityLabel";
            this.VerbosityLabel.Size = new System.Drawing.Size(45, 13);
            this.VerbosityLabel.TabIndex = 130;
            this.VerbosityLabel.Text = "Verbosity";

            // VerbosityLookUp
            this.VerbosityLookUp.Location = new System.Drawing.Point(0, 19);
            this.VerbosityLookUp.Margin = new System.Windows.Forms.Padding(0, 1, 3, 3);
            this.VerbosityLookUp.MenuManager = PromptsPopupBarManager;
            this.VerbosityLookUp.Name = "VerbosityLookUp";
            this.VerbosityLookUp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.VerbosityLookUp.Properties.DropDownRows = 5;
            this.VerbosityLookUp.Properties.ShowFooter = false;
            this.VerbosityLookUp.Size = new System.Drawing.Size(135, 20);
            this.VerbosityLookUp.TabIndex = 129;

            // TemperaturePanel
            this.TemperaturePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.TemperaturePanel.Controls.Add(this.TemperatureTablePanel);
            this.TemperaturePanel.Controls.Add(this.TemperatureEdit);
            this.TemperaturePanel.Location = new System.Drawing.Point(446, 0);
            this.TemperaturePanel.Margin = new System.Windows.Forms.Padding(0);
            this.TemperaturePanel.Name = "TemperaturePanel";
            this.TemperaturePanel.Size = new System.Drawing.Size(276, 42);
            this.TemperaturePanel.TabIndex = 120;
            this.TemperaturePanel.TabStop = true;

            // TemperatureTablePanel
            this.TemperatureTablePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.TemperatureTablePanel.ColumnCount = 2;
            this.TemperatureTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TemperatureTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TemperatureTablePanel.Controls.Add(this.TemperatureMoreCreativeLabel, 1, 0);
            this.TemperatureTablePanel.Controls.Add(this.TemperatureMoreDeterministicLabel, 0, 0);
            this.TemperatureTablePanel.Location = new System.Drawing.Point(0, 0);
            this.TemperatureTablePanel.Margin = new System.Windows.Forms.Padding(0);
            this.TemperatureTablePanel.Name = "TemperatureTablePanel";
            this.TemperatureTablePanel.RowCount = 1;
            this.TemperatureTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.TemperatureTablePanel.Size = new System.Drawing.Size(276, 20);
            this.TemperatureTablePanel.TabIndex = 12;

            // TemperatureMoreCreativeLabel
            this.TemperatureMoreCreativeLabel.Appearance.Options.UseTextOptions = true;
            this.TemperatureMoreCreativeLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.TemperatureMoreCreativeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TemperatureMoreCreativeLabel.Location = new System.Drawing.Point(138, 2);
            this.TemperatureMoreCreativeLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.TemperatureMoreCreativeLabel.Name = "TemperatureMoreCreativeLabel";
            this.TemperatureMoreCreativeLabel.Size = new System.Drawing.Size(138, 18);
            this.TemperatureMoreCreativeLabel.TabIndex = 1;
            this.TemperatureMoreCreativeLabel.Text = "More creative";

            // TemperatureMoreDeterministicLabel
            this.TemperatureMoreDeterministicLabel.Appearance.Options.UseTextOptions = true;
            this.TemperatureMoreDeterministicLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.TemperatureMoreDeterministicLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TemperatureMoreDeterministicLabel.Location = new System.Drawing.Point(0, 2);
            this.TemperatureMoreDeterministicLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.TemperatureMoreDeterministicLabel.Name = "TemperatureMoreDeterministicLabel";
            this.TemperatureMoreDeterministicLabel.Size = new System.Drawing.Size(138, 18);
            this.TemperatureMoreDeterministicLabel.TabIndex = 2;
            this.TemperatureMoreDeterministicLabel.Text = "More deterministic";

            // TemperatureEdit
            this.TemperatureEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.TemperatureEdit.EditValue = 7;
            this.TemperatureEdit.Location = new System.Drawing.Point(0, 20);
            this.TemperatureEdit.Margin = new System.Windows.Forms.Padding(0);
            this.TemperatureEdit.Name = "TemperatureEdit";
            this.TemperatureEdit.Properties.AutoSize = false;
            this.TemperatureEdit.Properties.EditValueChangedDelay = 1;
            this.TemperatureEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.TemperatureEdit.Properties.LabelAppearance.Options.UseTextOptions = true;
            this.TemperatureEdit.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            nullTrackBarLabel.Label = "0,0";
            trackBarLabel01.Label = "0,1";
            trackBarLabel01.Value = 1;
            trackBarLabel02.Label = "0,2";
            trackBarLabel02.Value = 2;
            trackBarLabel03.Label = "0,3";
            trackBarLabel03.Value = 3;
            trackBarLabel04.Label = "0,4";
            trackBarLabel04.Value = 4;
            trackBarLabel05.Label = "0,5";
            trackBarLabel05.Value = 5;
            trackBarLabel06.Label = "0,6";
            trackBarLabel06.Value = 6;
            trackBarLabel07.Label = "0,7";
            trackBarLabel07.Value = 7;
            trackBarLabel08.Label = "0,8";
            trackBarLabel08.Value = 8;
            trackBarLabel09.Label = "0,9";
            trackBarLabel09.Value = 9;
            trackBarLabel10.Label = "1,0";
            trackBarLabel10.Value = 10;
            this.TemperatureEdit.Properties.Labels.AddRange(new DevExpress.XtraEditors.Repository.TrackBarLabel[] {
                nullTrackBarLabel,
                trackBarLabel01,
                trackBarLabel02,
                trackBarLabel03,
                trackBarLabel04,
                trackBarLabel05,
                trackBarLabel06,
                trackBarLabel07,
                trackBarLabel08,
                trackBarLabel09,
                trackBarLabel10
            });
            this.TemperatureEdit.Properties.LargeChange = 2;
            this.TemperatureEdit.Properties.ShowLabels = true;
            this.TemperatureEdit.Size = new System.Drawing.Size(276, 20);
            this.TemperatureEdit.TabIndex = 11;
            this.TemperatureEdit.ToolTip = "Adjust temperature value between 0.0 and 1.0 to choose either more deterministic or random results.";
            this.TemperatureEdit.ToolTipTitle = "Temperature";
            this.TemperatureEdit.Value = 7;

            // CloseButton
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(454, 313);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(8, 0, 0, 4);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.CloseButton.Size = new System.Drawing.Size(79, 20);
            this.CloseButton.TabIndex = 15;
            this.CloseButton.Text = "&Close";
            this.CloseButton.ToolTip = "Close dialog and return to PowerPoint. Not yet accepted processings will be lost!";
            this.CloseButton.ToolTipTitle = "Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);

            // DisclaimerLabel
            this.DisclaimerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DisclaimerLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(42)))), ((int)(((byte)(38)))));
            this.DisclaimerLabel.Appearance.Options.UseForeColor = true;
            this.DisclaimerLabel.Appearance.Options.UseTextOptions = true;
            this.DisclaimerLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.DisclaimerLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.DisclaimerLabel.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            this.DisclaimerLabel.Location = new System.Drawing.Point(0, 315);
            this.DisclaimerLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.DisclaimerLabel.Name = "DisclaimerLabel";
            this.DisclaimerLabel.Size = new System.Drawing.Size(426, 14);
            this.DisclaimerLabel.TabIndex = 0;
            this.DisclaimerLabel.Text = "Contents generated or edited by AI may be incorrect. Please check the results car" +
    "efully.";

            // PromptsPopupMenu
            this.PromptsPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.PromptsAddFolderPopupButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.PromptsRenameFolderPopupButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.PromptsAddPromptPopupButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.PromptsEditPromptPopupButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.PromptsActivatePromptPopupButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.PromptsRemovePopupButton)});
            this.PromptsPopupMenu.Manager = this.PromptsPopupBarManager;
            this.PromptsPopupMenu.Name = "PromptsPopupMenu";

            // OverlayPanel
            this.OverlayPanel.BackColor = System.Drawing.Color.Transparent;
            this.OverlayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OverlayPanel.Location = new System.Drawing.Point(10, 10);
            this.OverlayPanel.Name = "OverlayPanel";
            this.OverlayPanel.Size = new System.Drawing.Size(770, 548);
            this.OverlayPanel.TabIndex = 115;
            this.OverlayPanel.Visible = false;

            // AIWizardForm
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(790, 568);
            this.Controls.Add(this.HorizontalSplit);
            this.Controls.Add(this.OverlayPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AIWizardForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "AI Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AIWizardForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AIWizardForm_Closed);
            this.Load += new System.EventHandler(this.AIWizardForm_Load);
            this.Shown += new System.EventHandler(this.AIWizardForm_Shown);
            this.Resize += new System.EventHandler(this.AIWizardForm_Resize);

            ((ISupportInitialize)HorizontalSplit).EndInit();
            HorizontalSplit.ResumeLayout(false);
            ActionsPanel.ResumeLayout(false);
            ((ISupportInitialize)PromptsTree).EndInit();
            ((ISupportInitialize)PromptsTreeImages).EndInit();
            ((ISupportInitialize)VerticalUpperSplitControl).EndInit();
            VerticalUpperSplitControl.ResumeLayout(false);
            ((ISupportInitialize)Logo).EndInit();
            ScopeTablePanel.ResumeLayout(false);
            ScopeTablePanel.PerformLayout();
            ((ISupportInitialize)ScopeOptions.Properties).EndInit();
            InclosuresFlowPanel.ResumeLayout(false);
            InclosuresFlowPanel.PerformLayout();
            ((ISupportInitialize)IncludeTitlesCheckbox.Properties).EndInit();
            ((ISupportInitialize)IncludeSlideContentCheckBox.Properties).EndInit();
            ((ISupportInitialize)IncludeNotesPagesCheckBox.Properties).EndInit();
            ((ISupportInitialize)VerticalLowerSplitControl).EndInit();
            VerticalLowerSplitControl.ResumeLayout(false);
            ((ISupportInitialize)SourceTextPanel).EndInit();
            SourceTextPanel.ResumeLayout(false);
            ((ISupportInitialize)PromptsPopupBarManager).EndInit();
            LowerHalfTabPanel.ResumeLayout(false);
            LowerHalfTabPanel.PerformLayout();
            ResultPanel.ResumeLayout(false);
            ResultPanel.PerformLayout();
            ((ISupportInitialize)ResultTextPanel).EndInit();
            ResultTextPanel.ResumeLayout(false);
            AddPromptPanel.ResumeLayout(false);
            AddPromptPanel.PerformLayout();
            ModelDeploymentsSwitchPanel.ResumeLayout(false);
            ModelDeploymentsSwitchPanel.PerformLayout();
            ((ISupportInitialize)ModelDeploymentsSwitchIcon).EndInit();
            ((ISupportInitialize)ResultTabs).EndInit();
            ((ISupportInitialize)PromptMemo.Properties).EndInit();
            ModelDeploymentsSettingsPanel.ResumeLayout(false);
            ModelDeploymentsPanel.ResumeLayout(false);
            ModelDeploymentsPanel.PerformLayout();
            ((ISupportInitialize)ModelDeploymentsLookUp.Properties).EndInit();
            ReasoningEffortPanel.ResumeLayout(false);
            ReasoningEffortPanel.PerformLayout();
            ((ISupportInitialize)ReasoningEffortLookUp.Properties).EndInit();
            VerbosityPanel.ResumeLayout(false);
            VerbosityPanel.PerformLayout();
            ((ISupportInitialize)VerbosityLookUp.Properties).EndInit();
            TemperaturePanel.ResumeLayout(false);
            TemperaturePanel.PerformLayout();
            TemperatureTablePanel.ResumeLayout(false);
            TemperatureTablePanel.PerformLayout();
            ((ISupportInitialize)TemperatureEdit.Properties).EndInit();
            ((ISupportInitialize)TemperatureEdit).EndInit();
            ((ISupportInitialize)PromptsPopupMenu).EndInit();

            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
