namespace telteZo.Modules.DesignChecker
{
	public partial class CheckTaskPane : System.Windows.Forms.UserControl
	{
		private void InitializeComponent()
		{
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions ebSettings = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions ebAutoFixChecked = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions ebAutoFixUnchecked = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions ebHide = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject13 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject14 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject15 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject16 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions ebFixOrSelectOption = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject17 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject18 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject19 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject20 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions ebSelectOption = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject21 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject22 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject23 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject24 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions ebSelectOptionAll = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject25 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject26 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject27 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject28 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions ebFixOrSelectOptionAll = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject29 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject30 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject31 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject appearanceObject32 = new DevExpress.Utils.SerializableAppearanceObject();

			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.SortBySlideButton = new DevExpress.XtraEditors.CheckButton();
			this.ToolTipController = new DevExpress.Utils.ToolTipController();
			this.SortByRuleButton = new DevExpress.XtraEditors.CheckButton();
			this.ProfileCombo = new DevExpress.XtraEditors.ComboBoxEdit();
			this.SettingsGrid = new DevExpress.XtraGrid.GridControl();
			this.SettingsView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.SettingsCategoryColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.SettingsActiveColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.ActiveEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.SettingsNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.SettingsSettingsColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.SettingsEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.SettingsAutoFixColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.SettingsLevelColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.LevelEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
			this.EmptyEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.AutoFixCheckedEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.AutoFixUncheckedEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.Tabs = new DevExpress.XtraTab.XtraTabControl();
			this.RulesPage = new DevExpress.XtraTab.XtraTabPage();
			this.AllCheck = new DevExpress.XtraEditors.CheckEdit();
			this.ProfilePanel = new System.Windows.Forms.FlowLayoutPanel();
			this.ProfileLabel = new DevExpress.XtraEditors.LabelControl();
			this.ProfileSettingsButton = new DevExpress.XtraEditors.DropDownButton();
			this.CheckButton = new DevExpress.XtraEditors.DropDownButton();
			this.FindingsPage = new DevExpress.XtraTab.XtraTabPage();
			this.MoreFindingsLabel = new DevExpress.XtraEditors.LabelControl();
			this.NoFindingsLabel = new DevExpress.XtraEditors.LabelControl();
			this.ProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
			this.FixOptionsContainer = new DevExpress.XtraEditors.PopupContainerControl();
			this.FixOptionsTree = new DevExpress.XtraTreeList.TreeList();
			this.FixOptionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FindingsTree = new DevExpress.XtraTreeList.TreeList();
			this.FindingsLabelColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FindingsActionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FixEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.FindingsHideColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.HideEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.FindingsNodeTypeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FindingsCategoryColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FindingsRuleColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FindingsSlideColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FindingsFindingColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FindingsFindingLevelColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FixAllEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.FixOrSelectOptionEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.SelectOptionEdit = new telteZo.Controls.RepositoryItemDropButtonEdit();
			this.UndoAllEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.UndoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.DeleteEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.DeleteAllEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.SelectOptionAllEdit = new telteZo.Controls.RepositoryItemDropButtonEdit();
			this.FixOrSelectOptionAllEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.SortByPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.SortByLabel = new DevExpress.XtraEditors.LabelControl();
			this.FindingLevelTrackBar = new DevExpress.XtraEditors.TrackBarControl();
			this.CheckCurrentSlideButton = new DevExpress.XtraEditors.SimpleButton();
			this.CheckSelectedSlidesButton = new DevExpress.XtraEditors.SimpleButton();
			this.CheckCompletePresentationButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ProfileCombo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SettingsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SettingsView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ActiveEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SettingsEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LevelEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.EmptyEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AutoFixCheckedEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AutoFixUncheckedEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Tabs)).BeginInit();
			this.Tabs.SuspendLayout();
			this.RulesPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.AllCheck.Properties)).BeginInit();
			this.ProfilePanel.SuspendLayout();
			this.FindingsPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ProgressBar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FixOptionsContainer)).BeginInit();
			this.FixOptionsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FixOptionsTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FindingsTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FixEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HideEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FixAllEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FixOrSelectOptionEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SelectOptionEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UndoAllEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UndoEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DeleteEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DeleteAllEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SelectOptionAllEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FixOrSelectOptionAllEdit)).BeginInit();
			this.SortByPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FindingLevelTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FindingLevelTrackBar.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			//
			// SortBySlideButton
			// 
			this.SortBySlideButton.AllowFocus = false;
			this.SortBySlideButton.GroupIndex = 0;
			this.SortBySlideButton.Location = new System.Drawing.Point(112, 5);
			this.SortBySlideButton.Margin = new System.Windows.Forms.Padding(3, 3, 6, 0);
			this.SortBySlideButton.Name = "SortBySlideButton";
			this.SortBySlideButton.Size = new System.Drawing.Size(57, 20);
			this.SortBySlideButton.TabIndex = 2;
			this.SortBySlideButton.TabStop = false;
			this.SortBySlideButton.Text = "Slide";
			this.SortBySlideButton.ToolTipController = this.ToolTipController;
			this.SortBySlideButton.CheckedChanged += new System.EventHandler(this.SortButton_CheckedChanged);
			// 
			// ToolTipController
			// 
			this.ToolTipController.ToolTipStyle = DevExpress.Utils.ToolTipStyle.Windows7;
			this.ToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.ToolTipController_GetActiveObjectInfo);
			// 
			// SortByRuleButton
			// 
			this.SortByRuleButton.AllowFocus = false;
			this.SortByRuleButton.Checked = true;
			this.SortByRuleButton.GroupIndex = 0;
			this.SortByRuleButton.Location = new System.Drawing.Point(52, 5);
			this.SortByRuleButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
			this.SortByRuleButton.Name = "SortByRuleButton";
			this.SortByRuleButton.Size = new System.Drawing.Size(57, 20);
			this.SortByRuleButton.TabIndex = 2;
			this.SortByRuleButton.Text = "Rule";
			this.SortByRuleButton.ToolTipController = this.ToolTipController;
			this.SortByRuleButton.CheckedChanged += new System.EventHandler(this.SortButton_CheckedChanged);
			// 
			// ProfileCombo
			// 
			this.ProfileCombo.Location = new System.Drawing.Point(44, 5);
			this.ProfileCombo.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
			this.ProfileCombo.Name = "ProfileCombo";
			this.ProfileCombo.Properties.AllowFocused = false;
			this.ProfileCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			this.ProfileCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ProfileCombo.Size = new System.Drawing.Size(100, 20);
			this.ProfileCombo.TabIndex = 4;
			this.ProfileCombo.SelectedIndexChanged += new System.EventHandler(this.ProfileCombo_SelectedIndexChanged);
			// 
			// SettingsGrid
			// 
			this.SettingsGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.SettingsGrid.Location = new System.Drawing.Point(0, 53);
			this.SettingsGrid.MainView = this.SettingsView;
			this.SettingsGrid.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.SettingsGrid.Name = "SettingsGrid";
			this.SettingsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.ActiveEdit, this.LevelEdit, this.EmptyEdit, this.SettingsEdit, this.AutoFixCheckedEdit, this.AutoFixUncheckedEdit});
			this.SettingsGrid.Size = new System.Drawing.Size(464, 477);
			this.SettingsGrid.TabIndex = 10;
			this.SettingsGrid.ToolTipController = this.ToolTipController;
			this.SettingsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.SettingsView});
			// 
			// SettingsView
			// 
			this.SettingsView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.SettingsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.SettingsCategoryColumn, this.SettingsActiveColumn, this.SettingsNameColumn, this.SettingsSettingsColumn, this.SettingsAutoFixColumn, this.SettingsLevelColumn});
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
			this.SettingsView.OptionsView.ShowDetailButtons = false;
			this.SettingsView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.SettingsView.OptionsView.ShowGroupedColumns = true;
			this.SettingsView.OptionsView.ShowGroupPanel = false;
			this.SettingsView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			this.SettingsView.OptionsView.ShowIndicator = false;
			this.SettingsView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			this.SettingsView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.SettingsCategoryColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.SettingsView.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.SettingsView_RowCellClick);
			this.SettingsView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.SettingsView_CustomDrawCell);
			this.SettingsView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.SettingsView_CustomRowCellEdit);
			this.SettingsView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.SettingsView_CellValueChanged);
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
			this.ActiveEdit.EditValueChanged += new System.EventHandler(this.ActiveEdit_EditValueChanged);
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
			// SettingsSettingsColumn
			// 
			this.SettingsSettingsColumn.ColumnEdit = this.SettingsEdit;
			this.SettingsSettingsColumn.MinWidth = 16;
			this.SettingsSettingsColumn.Name = "SettingsSettingsColumn";
			this.SettingsSettingsColumn.OptionsColumn.FixedWidth = true;
			this.SettingsSettingsColumn.Visible = true;
			this.SettingsSettingsColumn.VisibleIndex = 2;
			this.SettingsSettingsColumn.Width = 16;
			// 
			// SettingsEdit
			// 
			this.SettingsEdit.AutoHeight = false;
			ebSettings.Image = telteZo.Resources.Modules.DesignChecker.CheckTaskPane.Settings_Image;
			this.SettingsEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, null, -1, true, true, false, ebSettings, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), appearanceObject1, appearanceObject2, appearanceObject3, appearanceObject4, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.SettingsEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.SettingsEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.SettingsEdit.Name = "SettingsEdit";
			this.SettingsEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.SettingsEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.SettingsEdit_ButtonClick);
			// 
			// SettingsAutoFixColumn
			// 
			this.SettingsAutoFixColumn.FieldName = "AutoFix";
			this.SettingsAutoFixColumn.Name = "SettingsAutoFixColumn";
			this.SettingsAutoFixColumn.OptionsColumn.FixedWidth = true;
			this.SettingsAutoFixColumn.Visible = true;
			this.SettingsAutoFixColumn.VisibleIndex = 3;
			this.SettingsAutoFixColumn.Width = 23;
			// 
			// SettingsLevelColumn
			// 
			this.SettingsLevelColumn.ColumnEdit = this.LevelEdit;
			this.SettingsLevelColumn.FieldName = "Level";
			this.SettingsLevelColumn.Name = "SettingsLevelColumn";
			this.SettingsLevelColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.SettingsLevelColumn.OptionsColumn.AllowSize = false;
			this.SettingsLevelColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.SettingsLevelColumn.OptionsColumn.FixedWidth = true;
			this.SettingsLevelColumn.Visible = true;
			this.SettingsLevelColumn.VisibleIndex = 4;
			this.SettingsLevelColumn.Width = 50;
			// 
			// LevelEdit
			// 
			this.LevelEdit.LabelAppearance.Options.UseTextOptions = true;
			this.LevelEdit.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.LevelEdit.LargeChange = 1;
			this.LevelEdit.Maximum = 3;
			this.LevelEdit.Minimum = 1;
			this.LevelEdit.Name = "LevelEdit";
			this.LevelEdit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LevelEdit_MouseUp);
			// 
			// EmptyEdit
			// 
			this.EmptyEdit.AutoHeight = false;
			this.EmptyEdit.Name = "EmptyEdit";
			this.EmptyEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// AutoFixCheckedEdit
			// 
			this.AutoFixCheckedEdit.AutoHeight = false;
			ebAutoFixChecked.Image = telteZo.Resources.Modules.DesignChecker.CheckTaskPane.AutoFix_Checked_Image;
			this.AutoFixCheckedEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, null, -1, true, true, false, ebAutoFixChecked, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), appearanceObject5, appearanceObject6, appearanceObject7, appearanceObject8, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.AutoFixCheckedEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.AutoFixCheckedEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.AutoFixCheckedEdit.Name = "AutoFixCheckedEdit";
			this.AutoFixCheckedEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.AutoFixCheckedEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.AutoFixEdit_ButtonClick);
			// 
			// AutoFixUncheckedEdit
			// 
			this.AutoFixUncheckedEdit.AutoHeight = false;
			ebAutoFixUnchecked.Image = telteZo.Resources.Modules.DesignChecker.CheckTaskPane.AutoFix_Unchecked_Image;
			this.AutoFixUncheckedEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, null, -1, true, true, false, ebAutoFixUnchecked, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), appearanceObject9, appearanceObject10, appearanceObject11, appearanceObject12, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.AutoFixUncheckedEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.AutoFixUncheckedEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.AutoFixUncheckedEdit.Name = "AutoFixUncheckedEdit";
			this.AutoFixUncheckedEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.AutoFixUncheckedEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.AutoFixEdit_ButtonClick);
			// 
			// Tabs
			// 
			this.Tabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Tabs.Location = new System.Drawing.Point(0, 0);
			this.Tabs.Name = "Tabs";
			this.Tabs.SelectedTabPage = this.RulesPage;
			this.Tabs.Size = new System.Drawing.Size(470, 558);
			this.Tabs.TabIndex = 5;
			this.Tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.RulesPage, this.FindingsPage});
			// 
			// RulesPage
			// 
			this.RulesPage.Controls.Add(this.AllCheck);
			this.RulesPage.Controls.Add(this.ProfilePanel);
			this.RulesPage.Controls.Add(this.SettingsGrid);
			this.RulesPage.Name = "RulesPage";
			this.RulesPage.Size = new System.Drawing.Size(464, 530);
			this.RulesPage.Text = "Rules";
			this.RulesPage.Layout += new System.Windows.Forms.LayoutEventHandler(this.RulesPage_Layout);
			// 
			// AllCheck
			// 
			this.AllCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.AllCheck.Location = new System.Drawing.Point(6, 32);
			this.AllCheck.Name = "AllCheck";
			this.AllCheck.Properties.AllowFocused = false;
			this.AllCheck.Properties.Caption = "All Rules";
			this.AllCheck.Properties.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
			this.AllCheck.Size = new System.Drawing.Size(458, 19);
			this.AllCheck.TabIndex = 12;
			this.AllCheck.CheckStateChanged += new System.EventHandler(this.AllCheck_CheckStateChanged);
			// 
			// ProfilePanel
			// 
			this.ProfilePanel.Controls.Add(this.ProfileLabel);
			this.ProfilePanel.Controls.Add(this.ProfileCombo);
			this.ProfilePanel.Controls.Add(this.ProfileSettingsButton);
			this.ProfilePanel.Controls.Add(this.CheckButton);
			this.ProfilePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ProfilePanel.Location = new System.Drawing.Point(0, 0);
			this.ProfilePanel.Margin = new System.Windows.Forms.Padding(0);
			this.ProfilePanel.Name = "ProfilePanel";
			this.ProfilePanel.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
			this.ProfilePanel.Size = new System.Drawing.Size(464, 30);
			this.ProfilePanel.TabIndex = 11;
			this.ProfilePanel.WrapContents = false;
			// 
			// ProfileLabel
			// 
			this.ProfileLabel.Location = new System.Drawing.Point(8, 8);
			this.ProfileLabel.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
			this.ProfileLabel.Name = "ProfileLabel";
			this.ProfileLabel.Size = new System.Drawing.Size(30, 13);
			this.ProfileLabel.TabIndex = 5;
			this.ProfileLabel.Text = "Profile";
			// 
			// ProfileSettingsButton
			// 
			this.ProfileSettingsButton.AllowFocus = false;
			this.ProfileSettingsButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
			this.ProfileSettingsButton.ImageOptions.Image = telteZo.Resources.Modules.DesignChecker.CheckTaskPane.ProfileSettings_Image;
			this.ProfileSettingsButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
			this.ProfileSettingsButton.Location = new System.Drawing.Point(147, 5);
			this.ProfileSettingsButton.Margin = new System.Windows.Forms.Padding(0, 0, 9, 3);
			this.ProfileSettingsButton.Name = "ProfileSettingsButton";
			this.ProfileSettingsButton.Size = new System.Drawing.Size(20, 20);
			this.ProfileSettingsButton.TabIndex = 8;
			this.ProfileSettingsButton.ToolTipController = this.ToolTipController;
			// 
			// CheckButton
			// 
			this.CheckButton.AllowFocus = false;
			this.CheckButton.ImageOptions.Image = telteZo.Resources.Modules.DesignChecker.DesignChecker.CheckCompletePresentation_Image;
			this.CheckButton.Location = new System.Drawing.Point(176, 5);
			this.CheckButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.CheckButton.Name = "CheckButton";
			this.CheckButton.Size = new System.Drawing.Size(93, 20);
			this.CheckButton.TabIndex = 8;
			this.CheckButton.Text = "Check";
			this.CheckButton.ToolTipController = this.ToolTipController;
			this.CheckButton.Click += new System.EventHandler(this.CheckButton_Click);
			// 
			// FindingsPage
			// 
			this.FindingsPage.Controls.Add(this.MoreFindingsLabel);
			this.FindingsPage.Controls.Add(this.NoFindingsLabel);
			this.FindingsPage.Controls.Add(this.ProgressBar);
			this.FindingsPage.Controls.Add(this.FixOptionsContainer);
			this.FindingsPage.Controls.Add(this.FindingsTree);
			this.FindingsPage.Controls.Add(this.SortByPanel);
			this.FindingsPage.Name = "FindingsPage";
			this.FindingsPage.PageVisible = false;
			this.FindingsPage.Size = new System.Drawing.Size(464, 530);
			this.FindingsPage.Text = "Findings";
			this.FindingsPage.Layout += new System.Windows.Forms.LayoutEventHandler(this.FindingsPage_Layout);
			// 
			// MoreFindingsLabel
			// 
			this.MoreFindingsLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.MoreFindingsLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
			this.MoreFindingsLabel.Appearance.Options.UseForeColor = true;
			this.MoreFindingsLabel.Appearance.Options.UseTextOptions = true;
			this.MoreFindingsLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.MoreFindingsLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.MoreFindingsLabel.Cursor = System.Windows.Forms.Cursors.Default;
			this.MoreFindingsLabel.Location = new System.Drawing.Point(7, 75);
			this.MoreFindingsLabel.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
			this.MoreFindingsLabel.Name = "MoreFindingsLabel";
			this.MoreFindingsLabel.Size = new System.Drawing.Size(450, 13);
			this.MoreFindingsLabel.TabIndex = 18;
			this.MoreFindingsLabel.Text = "More findings...";
			this.MoreFindingsLabel.Visible = false;
			this.MoreFindingsLabel.Click += new System.EventHandler(this.MoreFindingsLabel_Click);
			this.MoreFindingsLabel.MouseEnter += new System.EventHandler(this.MoreFindingsLabel_MouseEnter);
			this.MoreFindingsLabel.MouseLeave += new System.EventHandler(this.MoreFindingsLabel_MouseLeave);
			// 
			// NoFindingsLabel
			// 
			this.NoFindingsLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.NoFindingsLabel.Appearance.Options.UseTextOptions = true;
			this.NoFindingsLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.NoFindingsLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.NoFindingsLabel.Location = new System.Drawing.Point(8, 59);
			this.NoFindingsLabel.Name = "NoFindingsLabel";
			this.NoFindingsLabel.Size = new System.Drawing.Size(449, 13);
			this.NoFindingsLabel.TabIndex = 16;
			this.NoFindingsLabel.Text = "The check has not identified any deviations from the selected rules.";
			this.NoFindingsLabel.Visible = false;
			// 
			// ProgressBar
			// 
			this.ProgressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ProgressBar.Location = new System.Drawing.Point(7, 35);
			this.ProgressBar.Name = "ProgressBar";
			this.ProgressBar.Properties.PercentView = false;
			this.ProgressBar.Properties.ShowTitle = true;
			this.ProgressBar.Size = new System.Drawing.Size(450, 18);
			this.ProgressBar.TabIndex = 15;
			this.ProgressBar.Visible = false;
			this.ProgressBar.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.ProgressBar_CustomDisplayText);
			// 
			// FixOptionsContainer
			// 
			this.FixOptionsContainer.Controls.Add(this.FixOptionsTree);
			this.FixOptionsContainer.Location = new System.Drawing.Point(52, 181);
			this.FixOptionsContainer.Name = "FixOptionsContainer";
			this.FixOptionsContainer.Size = new System.Drawing.Size(117, 69);
			this.FixOptionsContainer.TabIndex = 14;
			// 
			// FixOptionsTree
			// 
			this.FixOptionsTree.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.FixOptionsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.FixOptionColumn});
			this.FixOptionsTree.HorzScrollVisibility = DevExpress.XtraTreeList.ScrollVisibility.Never;
			this.FixOptionsTree.Location = new System.Drawing.Point(0, 0);
			this.FixOptionsTree.Name = "FixOptionsTree";
			this.FixOptionsTree.OptionsView.AutoWidth = false;
			this.FixOptionsTree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
			this.FixOptionsTree.OptionsView.ShowColumns = false;
			this.FixOptionsTree.OptionsView.ShowIndicator = false;
			this.FixOptionsTree.OptionsView.ShowRoot = false;
			this.FixOptionsTree.OptionsView.ShowVertLines = false;
			this.FixOptionsTree.RowHeight = 21;
			this.FixOptionsTree.Size = new System.Drawing.Size(99, 59);
			this.FixOptionsTree.TabIndex = 0;
			this.FixOptionsTree.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.FixOptionsTree_NodeCellStyle);
			this.FixOptionsTree.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.FixOptionsTree_CustomDrawNodeCell);
			this.FixOptionsTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FixOptionsTree_MouseDown);
			this.FixOptionsTree.MouseLeave += new System.EventHandler(this.FixOptionsTree_MouseLeave);
			this.FixOptionsTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FixOptionsTree_MouseMove);
			this.FixOptionsTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FixOptionsTree_MouseUp);
			// 
			// FixOptionColumn
			// 
			this.FixOptionColumn.ColumnEdit = this.repositoryItemTextEdit1;
			this.FixOptionColumn.Name = "FixOptionColumn";
			this.FixOptionColumn.OptionsColumn.AllowEdit = false;
			this.FixOptionColumn.Visible = true;
			this.FixOptionColumn.VisibleIndex = 0;
			// 
			// FindingsTree
			// 
			this.FindingsTree.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.FindingsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.FindingsLabelColumn, this.FindingsActionColumn, this.FindingsHideColumn, this.FindingsNodeTypeColumn, this.FindingsCategoryColumn, this.FindingsRuleColumn, this.FindingsSlideColumn, this.FindingsFindingColumn, this.FindingsFindingLevelColumn});
			this.FindingsTree.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.FindingsTree.Location = new System.Drawing.Point(0, 33);
			this.FindingsTree.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.FindingsTree.Name = "FindingsTree";
			this.FindingsTree.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.FindingsTree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
			this.FindingsTree.OptionsView.ShowColumns = false;
			this.FindingsTree.OptionsView.ShowHorzLines = false;
			this.FindingsTree.OptionsView.ShowIndicator = false;
			this.FindingsTree.OptionsView.ShowVertLines = false;
			this.FindingsTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.FixAllEdit, this.FixEdit, this.FixOrSelectOptionEdit, this.SelectOptionEdit, this.UndoAllEdit, this.UndoEdit, this.HideEdit, this.DeleteEdit, this.DeleteAllEdit, this.SelectOptionAllEdit, this.FixOrSelectOptionAllEdit});
			this.FindingsTree.Size = new System.Drawing.Size(464, 497);
			this.FindingsTree.TabIndex = 13;
			this.FindingsTree.ToolTipController = this.ToolTipController;
			this.FindingsTree.TreeLevelWidth = 12;
			this.FindingsTree.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.FindingsTree_CustomNodeCellEdit);
			this.FindingsTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.FindingsTree_FocusedNodeChanged);
			this.FindingsTree.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.FindingsTree_CustomDrawNodeCell);
			this.FindingsTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.FindingsTree_ShowingEditor);
			// 
			// FindingsLabelColumn
			// 
			this.FindingsLabelColumn.AppearanceCell.Options.UseTextOptions = true;
			this.FindingsLabelColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.FindingsLabelColumn.MinWidth = 52;
			this.FindingsLabelColumn.Name = "FindingsLabelColumn";
			this.FindingsLabelColumn.OptionsColumn.AllowFocus = false;
			this.FindingsLabelColumn.Visible = true;
			this.FindingsLabelColumn.VisibleIndex = 0;
			// 
			// FindingsActionColumn
			// 
			this.FindingsActionColumn.ColumnEdit = this.FixEdit;
			this.FindingsActionColumn.Name = "FindingsActionColumn";
			this.FindingsActionColumn.OptionsColumn.FixedWidth = true;
			this.FindingsActionColumn.Visible = true;
			this.FindingsActionColumn.VisibleIndex = 1;
			// 
			// FixEdit
			// 
			this.FixEdit.AutoHeight = false;
			this.FixEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
			this.FixEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.FixEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.FixEdit.Name = "FixEdit";
			this.FixEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.FixEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.FixEdit_ButtonClick);
			// 
			// FindingsHideColumn
			// 
			this.FindingsHideColumn.ColumnEdit = this.HideEdit;
			this.FindingsHideColumn.Name = "FindingsHideColumn";
			this.FindingsHideColumn.OptionsColumn.FixedWidth = true;
			this.FindingsHideColumn.Visible = true;
			this.FindingsHideColumn.VisibleIndex = 2;
			this.FindingsHideColumn.Width = 25;
			// 
			// HideEdit
			// 
			this.HideEdit.AllowFocused = false;
			this.HideEdit.AutoHeight = false;
			ebHide.Image = telteZo.Resources.Modules.DesignChecker.CheckTaskPane.DeleteProfile_Image;
			this.HideEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, null, -1, true, true, false, ebHide, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), appearanceObject13, appearanceObject14, appearanceObject15, appearanceObject16, telteZo.Resources.Modules.DesignChecker.CheckTaskPane.HideEdit_ToolTip, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.HideEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.HideEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.HideEdit.Name = "HideEdit";
			this.HideEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.HideEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.HideEdit_ButtonClick);
			// 
			// FindingsNodeTypeColumn
			// 
			this.FindingsNodeTypeColumn.Name = "FindingsNodeTypeColumn";
			// 
			// FindingsCategoryColumn
			// 
			this.FindingsCategoryColumn.Name = "FindingsCategoryColumn";
			// 
			// FindingsRuleColumn
			// 
			this.FindingsRuleColumn.Name = "FindingsRuleColumn";
			// 
			// FindingsSlideColumn
			// 
			this.FindingsSlideColumn.Name = "FindingsSlideColumn";
			// 
			// FindingsFindingColumn
			// 
			this.FindingsFindingColumn.Name = "FindingsFindingColumn";
			// 
			// FindingsFindingLevelColumn
			// 
			this.FindingsFindingLevelColumn.Name = "FindingsFindingLevelColumn";
			this.FindingsFindingLevelColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
			// 
			// FixAllEdit
			// 
			this.FixAllEdit.AutoHeight = false;
			this.FixAllEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
			this.FixAllEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.FixAllEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.FixAllEdit.Name = "FixAllEdit";
			this.FixAllEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.FixAllEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.FixAllEdit_ButtonClick);
			// 
			// FixOrSelectOptionEdit
			// 
			this.FixOrSelectOptionEdit.ActionButtonIndex = 1;
			this.FixOrSelectOptionEdit.AutoHeight = false;
			this.FixOrSelectOptionEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph),
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Minus, null, 1, true, true, false, ebFixOrSelectOption, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), appearanceObject17, appearanceObject18, appearanceObject19, appearanceObject20, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.FixOrSelectOptionEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.FixOrSelectOptionEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.FixOrSelectOptionEdit.Name = "FixOrSelectOptionEdit";
			this.FixOrSelectOptionEdit.PopupSizeable = false;
			this.FixOrSelectOptionEdit.ShowPopupCloseButton = false;
			this.FixOrSelectOptionEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.FixOrSelectOptionEdit.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.SelectOptionEdit_QueryPopUp);
			this.FixOrSelectOptionEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.FixEdit_ButtonClick);
			// 
			// SelectOptionEdit
			// 
			this.SelectOptionEdit.AutoHeight = false;
			ebSelectOption.Location = DevExpress.XtraEditors.ImageLocation.MiddleRight;
			this.SelectOptionEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Minus, null, -1, true, true, false, ebSelectOption, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), appearanceObject21, appearanceObject22, appearanceObject23, appearanceObject24, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.SelectOptionEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.SelectOptionEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.SelectOptionEdit.Name = "SelectOptionEdit";
			this.SelectOptionEdit.PopupSizeable = false;
			this.SelectOptionEdit.ShowPopupCloseButton = false;
			this.SelectOptionEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.SelectOptionEdit.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.SelectOptionEdit_QueryPopUp);
			// 
			// UndoAllEdit
			// 
			this.UndoAllEdit.AutoHeight = false;
			this.UndoAllEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
			this.UndoAllEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.UndoAllEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.UndoAllEdit.Name = "UndoAllEdit";
			this.UndoAllEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.UndoAllEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.UndoAllEdit_ButtonClick);
			// 
			// UndoEdit
			// 
			this.UndoEdit.AutoHeight = false;
			this.UndoEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
			this.UndoEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.UndoEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.UndoEdit.Name = "UndoEdit";
			this.UndoEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.UndoEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.UndoEdit_ButtonClick);
			// 
			// DeleteEdit
			// 
			this.DeleteEdit.AutoHeight = false;
			this.DeleteEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
			this.DeleteEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.DeleteEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.DeleteEdit.Name = "DeleteEdit";
			this.DeleteEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.DeleteEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.FixEdit_ButtonClick);
			// 
			// DeleteAllEdit
			// 
			this.DeleteAllEdit.AutoHeight = false;
			this.DeleteAllEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
			this.DeleteAllEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.DeleteAllEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.DeleteAllEdit.Name = "DeleteAllEdit";
			this.DeleteAllEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.DeleteAllEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.FixAllEdit_ButtonClick);
			// 
			// SelectOptionAllEdit
			// 
			this.SelectOptionAllEdit.AutoHeight = false;
			ebSelectOptionAll.Location = DevExpress.XtraEditors.ImageLocation.MiddleRight;
			this.SelectOptionAllEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Minus, null, -1, true, true, false, ebSelectOptionAll, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), appearanceObject25, appearanceObject26, appearanceObject27, appearanceObject28, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.SelectOptionAllEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.SelectOptionAllEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.SelectOptionAllEdit.Name = "SelectOptionAllEdit";
			this.SelectOptionAllEdit.PopupSizeable = false;
			this.SelectOptionAllEdit.ShowPopupCloseButton = false;
			this.SelectOptionAllEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.SelectOptionAllEdit.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.SelectOptionEdit_QueryPopUp);
			// 
			// FixOrSelectOptionAllEdit
			// 
			this.FixOrSelectOptionAllEdit.ActionButtonIndex = 1;
			this.FixOrSelectOptionAllEdit.AutoHeight = false;
			this.FixOrSelectOptionAllEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph),
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Minus, null, 1, true, true, false, ebFixOrSelectOptionAll, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), appearanceObject29, appearanceObject30, appearanceObject31, appearanceObject32, null, null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.FixOrSelectOptionAllEdit.LookAndFeel.SkinName = "TellaNix Borderless";
			this.FixOrSelectOptionAllEdit.LookAndFeel.UseDefaultLookAndFeel = false;
			this.FixOrSelectOptionAllEdit.Name = "FixOrSelectOptionAllEdit";
			this.FixOrSelectOptionAllEdit.PopupSizeable = false;
			this.FixOrSelectOptionAllEdit.ShowPopupCloseButton = false;
			this.FixOrSelectOptionAllEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.FixOrSelectOptionAllEdit.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.SelectOptionEdit_QueryPopUp);
			this.FixOrSelectOptionAllEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.FixEdit_ButtonClick);
			// 
			// SortByPanel
			// 
			this.SortByPanel.Controls.Add(this.SortByLabel);
			this.SortByPanel.Controls.Add(this.SortByRuleButton);
			this.SortByPanel.Controls.Add(this.SortBySlideButton);
			this.SortByPanel.Controls.Add(this.FindingLevelTrackBar);
			this.SortByPanel.Controls.Add(this.CheckCurrentSlideButton);
			this.SortByPanel.Controls.Add(this.CheckSelectedSlidesButton);
			this.SortByPanel.Controls.Add(this.CheckCompletePresentationButton);
			this.SortByPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SortByPanel.Location = new System.Drawing.Point(0, 0);
			this.SortByPanel.Margin = new System.Windows.Forms.Padding(0);
			this.SortByPanel.Name = "SortByPanel";
			this.SortByPanel.Padding = new System.Windows.Forms.Padding(5, 2, 5, 5);
			this.SortByPanel.Size = new System.Drawing.Size(464, 30);
			this.SortByPanel.TabIndex = 12;
			this.SortByPanel.WrapContents = false;
			// 
			// SortByLabel
			// 
			this.SortByLabel.Location = new System.Drawing.Point(8, 8);
			this.SortByLabel.Margin = new System.Windows.Forms.Padding(3, 6, 6, 3);
			this.SortByLabel.Name = "SortByLabel";
			this.SortByLabel.Size = new System.Drawing.Size(35, 13);
			this.SortByLabel.TabIndex = 5;
			this.SortByLabel.Text = "Sort By";
			// 
			// FindingLevelTrackBar
			// 
			this.FindingLevelTrackBar.EditValue = 1;
			this.FindingLevelTrackBar.Location = new System.Drawing.Point(175, 2);
			this.FindingLevelTrackBar.Margin = new System.Windows.Forms.Padding(0);
			this.FindingLevelTrackBar.Name = "FindingLevelTrackBar";
			this.FindingLevelTrackBar.Properties.AutoSize = false;
			this.FindingLevelTrackBar.Properties.LabelAppearance.Options.UseTextOptions = true;
			this.FindingLevelTrackBar.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.FindingLevelTrackBar.Properties.LargeChange = 1;
			this.FindingLevelTrackBar.Properties.Maximum = 3;
			this.FindingLevelTrackBar.Properties.Minimum = 1;
			this.FindingLevelTrackBar.Size = new System.Drawing.Size(50, 24);
			this.FindingLevelTrackBar.TabIndex = 4;
			this.FindingLevelTrackBar.ToolTip = "Level";
			this.FindingLevelTrackBar.ToolTipController = this.ToolTipController;
			this.FindingLevelTrackBar.Value = 1;
			this.FindingLevelTrackBar.EditValueChanged += new System.EventHandler(this.FindingLevelTrackBar_EditValueChanged);
			// 
			// CheckCurrentSlideButton
			// 
			this.CheckCurrentSlideButton.AllowFocus = false;
			this.CheckCurrentSlideButton.ImageOptions.Image = telteZo.Resources.Modules.DesignChecker.DesignChecker.CheckCurrentSlide_Image;
			this.CheckCurrentSlideButton.Location = new System.Drawing.Point(231, 5);
			this.CheckCurrentSlideButton.Margin = new System.Windows.Forms.Padding(6, 3, 3, 0);
			this.CheckCurrentSlideButton.Name = "CheckCurrentSlideButton";
			this.CheckCurrentSlideButton.Size = new System.Drawing.Size(20, 20);
			this.CheckCurrentSlideButton.TabIndex = 6;
			this.CheckCurrentSlideButton.Visible = false;
			this.CheckCurrentSlideButton.Click += new System.EventHandler(this.CurrentSlideButton_Click);
			// 
			// CheckSelectedSlidesButton
			// 
			this.CheckSelectedSlidesButton.AllowFocus = false;
			this.CheckSelectedSlidesButton.ImageOptions.Image = telteZo.Resources.Modules.DesignChecker.DesignChecker.CheckSelectedSlides_Image;
			this.CheckSelectedSlidesButton.Location = new System.Drawing.Point(254, 5);
			this.CheckSelectedSlidesButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.CheckSelectedSlidesButton.Name = "CheckSelectedSlidesButton";
			this.CheckSelectedSlidesButton.Size = new System.Drawing.Size(20, 20);
			this.CheckSelectedSlidesButton.TabIndex = 7;
			this.CheckSelectedSlidesButton.Click += new System.EventHandler(this.SelectedSlidesButton_Click);
			// 
			// CheckCompletePresentationButton
			// 
			this.CheckCompletePresentationButton.AllowFocus = false;
			this.CheckCompletePresentationButton.ImageOptions.Image = telteZo.Resources.Modules.DesignChecker.DesignChecker.CheckCompletePresentation_Image;
			this.CheckCompletePresentationButton.Location = new System.Drawing.Point(277, 5);
			this.CheckCompletePresentationButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.CheckCompletePresentationButton.Name = "CheckCompletePresentationButton";
			this.CheckCompletePresentationButton.Size = new System.Drawing.Size(20, 20);
			this.CheckCompletePresentationButton.TabIndex = 8;
			this.CheckCompletePresentationButton.Click += new System.EventHandler(this.CompletePresentationButton_Click);
			// 
			// CheckTaskPane
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.Tabs);
			this.Name = "CheckTaskPane";
			this.Size = new System.Drawing.Size(470, 558);
			this.Load += new System.EventHandler(this.CheckTaskPane_Load);
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ProfileCombo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SettingsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SettingsView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ActiveEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SettingsEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LevelEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.EmptyEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AutoFixCheckedEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AutoFixUncheckedEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Tabs)).EndInit();
			this.Tabs.ResumeLayout(false);
			this.RulesPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.AllCheck.Properties)).EndInit();
			this.ProfilePanel.ResumeLayout(false);
			this.ProfilePanel.PerformLayout();
			this.FindingsPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ProgressBar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FixOptionsContainer)).EndInit();
			this.FixOptionsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.FixOptionsTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FindingsTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FixEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HideEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FixAllEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FixOrSelectOptionEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SelectOptionEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UndoAllEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UndoEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DeleteEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DeleteAllEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SelectOptionAllEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FixOrSelectOptionAllEdit)).EndInit();
			this.SortByPanel.ResumeLayout(false);
			this.SortByPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.FindingLevelTrackBar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FindingLevelTrackBar)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
