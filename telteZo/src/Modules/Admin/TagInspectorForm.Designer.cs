namespace telteZo.Modules.Admin
{
    partial class TagInspectorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.ElementList = new DevExpress.XtraTreeList.TreeList();
            this.TagName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.ObjectType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.TagValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.memoExEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.RadioPresentation = new DevExpress.XtraEditors.CheckEdit();
            this.RadioSelection = new DevExpress.XtraEditors.CheckEdit();
            this.ActionsButton = new DevExpress.XtraEditors.DropDownButton();
            this.ScopePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.CollapseAllButton = new DevExpress.XtraEditors.SimpleButton();
            this.ExpandAllButton = new DevExpress.XtraEditors.SimpleButton();
            this.NameEdit = new DevExpress.XtraEditors.TextEdit();
            this.NameLabel = new DevExpress.XtraEditors.LabelControl();
            this.AddPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.ValueEdit = new DevExpress.XtraEditors.TextEdit();
            this.AddButton = new DevExpress.XtraEditors.SimpleButton();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ElementList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoExEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RadioPresentation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RadioSelection.Properties)).BeginInit();
            this.ScopePanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).BeginInit();
            this.AddPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValueEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(412, 385);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(220, 23);
            this.ButtonPanel.TabIndex = 12;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(120, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(100, 23);
            this.CloseButton.TabIndex = 7;
            this.CloseButton.Text = "&Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Heading.Location = new System.Drawing.Point(52, 10);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(580, 32);
            this.Heading.TabIndex = 11;
            this.Heading.Text = "Please choose wheter you would like to see all tags in the current presentation or the tags in the current selection only:";
            // 
            // Logo
            // 
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(10, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 10;
            this.Logo.TabStop = false;
            // 
            // ElementList
            // 
            this.ElementList.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightGray;
            this.ElementList.Appearance.FocusedCell.Options.UseBackColor = true;
            this.ElementList.Appearance.FocusedRow.BackColor = System.Drawing.Color.LightGray;
            this.ElementList.Appearance.FocusedRow.Options.UseBackColor = true;
            this.ElementList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.TagName,
            this.ObjectType,
            this.TagValue});
            this.ElementList.Cursor = System.Windows.Forms.Cursors.Default;
            this.ElementList.Location = new System.Drawing.Point(52, 75);
            this.ElementList.Margin = new System.Windows.Forms.Padding(3, 10, 10, 3);
            this.ElementList.Name = "ElementList";
            this.ElementList.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.False;
            this.ElementList.OptionsFilter.AllowFilterEditor = false;
            this.ElementList.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.Visual;
            this.ElementList.OptionsFilter.ShowAllValuesInFilterPopup = true;
            this.ElementList.OptionsSelection.MultiSelect = true;
            this.ElementList.OptionsView.ShowAutoFilterRow = true;
            this.ElementList.OptionsView.ShowHorzLines = false;
            this.ElementList.OptionsView.ShowIndicator = false;
            this.ElementList.OptionsView.ShowPreview = true;
            this.ElementList.OptionsView.ShowVertLines = false;
            this.ElementList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.textEdit,
            this.memoExEdit});
            this.ElementList.Size = new System.Drawing.Size(580, 273);
            this.ElementList.TabIndex = 16;
            this.ElementList.FilterNode += new DevExpress.XtraTreeList.FilterNodeEventHandler(this.ElementList_FilterNode);
            this.ElementList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.ElementList_ValidatingEditor);
            this.ElementList.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.ElementList_ShowingEditor);
            // 
            // TagName
            // 
            this.TagName.Caption = "Tag Name";
            this.TagName.ColumnEdit = this.textEdit;
            this.TagName.FieldName = "TagName";
            this.TagName.MinWidth = 52;
            this.TagName.Name = "TagName";
            this.TagName.OptionsColumn.AllowSort = false;
            this.TagName.OptionsFilter.AutoFilterCondition = DevExpress.XtraTreeList.Columns.AutoFilterCondition.Contains;
            this.TagName.Visible = true;
            this.TagName.VisibleIndex = 0;
            this.TagName.Width = 300;
            // 
            // textEdit
            // 
            this.textEdit.AutoHeight = false;
            this.textEdit.Name = "textEdit";
            // 
            // ObjectType
            // 
            this.ObjectType.Caption = "Object Type";
            this.ObjectType.FieldName = "ObjectType";
            this.ObjectType.Name = "ObjectType";
            this.ObjectType.OptionsColumn.AllowEdit = false;
            this.ObjectType.Visible = true;
            this.ObjectType.VisibleIndex = 1;
            this.ObjectType.Width = 100;
            // 
            // TagValue
            // 
            this.TagValue.Caption = "Tag Value";
            this.TagValue.ColumnEdit = this.memoExEdit;
            this.TagValue.FieldName = "TagValue";
            this.TagValue.Name = "TagValue";
            this.TagValue.OptionsColumn.AllowSort = false;
            this.TagValue.Visible = true;
            this.TagValue.VisibleIndex = 2;
            this.TagValue.Width = 180;
            // 
            // memoExEdit
            // 
            this.memoExEdit.AutoHeight = false;
            this.memoExEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.memoExEdit.Name = "memoExEdit";
            this.memoExEdit.ShowIcon = false;
            // 
            // RadioPresentation
            // 
            this.RadioPresentation.Location = new System.Drawing.Point(0, 19);
            this.RadioPresentation.Margin = new System.Windows.Forms.Padding(0, 0, 20, 0);
            this.RadioPresentation.Name = "RadioPresentation";
            this.RadioPresentation.Properties.Caption = "Presentation";
            this.RadioPresentation.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.RadioPresentation.Properties.RadioGroupIndex = 0;
            this.RadioPresentation.Size = new System.Drawing.Size(164, 19);
            this.RadioPresentation.TabIndex = 71;
            this.RadioPresentation.TabStop = false;
            this.RadioPresentation.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // RadioSelection
            // 
            this.RadioSelection.EditValue = true;
            this.RadioSelection.Location = new System.Drawing.Point(0, 0);
            this.RadioSelection.Margin = new System.Windows.Forms.Padding(0);
            this.RadioSelection.Name = "RadioSelection";
            this.RadioSelection.Properties.Caption = "Selection";
            this.RadioSelection.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.RadioSelection.Properties.RadioGroupIndex = 0;
            this.RadioSelection.Size = new System.Drawing.Size(155, 19);
            this.RadioSelection.TabIndex = 72;
            this.RadioSelection.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // ActionsButton
            // 
            this.ActionsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ActionsButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.ActionsButton.Location = new System.Drawing.Point(52, 385);
            this.ActionsButton.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.ActionsButton.Name = "ActionsButton";
            this.ActionsButton.Size = new System.Drawing.Size(80, 23);
            this.ActionsButton.TabIndex = 77;
            this.ActionsButton.Text = "Actions";
            this.ActionsButton.Visible = false;
            // 
            // ScopePanel
            // 
            this.ScopePanel.BackColor = System.Drawing.Color.Transparent;
            this.ScopePanel.Controls.Add(this.RadioSelection);
            this.ScopePanel.Controls.Add(this.RadioPresentation);
            this.ScopePanel.Location = new System.Drawing.Point(52, 46);
            this.ScopePanel.Name = "ScopePanel";
            this.ScopePanel.Size = new System.Drawing.Size(275, 19);
            this.ScopePanel.TabIndex = 75;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.CollapseAllButton);
            this.flowLayoutPanel1.Controls.Add(this.ExpandAllButton);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(333, 46);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(299, 20);
            this.flowLayoutPanel1.TabIndex = 76;
            // 
            // CollapseAllButton
            // 
            this.CollapseAllButton.Location = new System.Drawing.Point(199, 0);
            this.CollapseAllButton.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.CollapseAllButton.Name = "CollapseAllButton";
            this.CollapseAllButton.Size = new System.Drawing.Size(100, 20);
            this.CollapseAllButton.TabIndex = 74;
            this.CollapseAllButton.Text = "&Collapse All";
            this.CollapseAllButton.Click += new System.EventHandler(this.CollapseAllButton_Click);
            // 
            // ExpandAllButton
            // 
            this.ExpandAllButton.Location = new System.Drawing.Point(79, 0);
            this.ExpandAllButton.Margin = new System.Windows.Forms.Padding(0);
            this.ExpandAllButton.Name = "ExpandAllButton";
            this.ExpandAllButton.Size = new System.Drawing.Size(100, 20);
            this.ExpandAllButton.TabIndex = 73;
            this.ExpandAllButton.Text = "&Expand All";
            this.ExpandAllButton.Click += new System.EventHandler(this.ExpandAllButton_Click);
            // 
            // NameEdit
            // 
            this.NameEdit.Location = new System.Drawing.Point(33, 0);
            this.NameEdit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.NameEdit.Name = "NameEdit";
            this.NameEdit.Size = new System.Drawing.Size(100, 20);
            this.NameEdit.TabIndex = 77;
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(0, 3);
            this.NameLabel.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(27, 13);
            this.NameLabel.TabIndex = 78;
            this.NameLabel.Text = "Name";
            // 
            // AddPanel
            // 
            this.AddPanel.Controls.Add(this.NameLabel);
            this.AddPanel.Controls.Add(this.NameEdit);
            this.AddPanel.Controls.Add(this.ValueLabel);
            this.AddPanel.Controls.Add(this.ValueEdit);
            this.AddPanel.Controls.Add(this.AddButton);
            this.AddPanel.Location = new System.Drawing.Point(52, 354);
            this.AddPanel.Name = "AddPanel";
            this.AddPanel.Size = new System.Drawing.Size(580, 21);
            this.AddPanel.TabIndex = 79;
            // 
            // ValueLabel
            // 
            this.ValueLabel.Location = new System.Drawing.Point(139, 3);
            this.ValueLabel.Name = "ValueLabel";
            this.ValueLabel.Size = new System.Drawing.Size(26, 13);
            this.ValueLabel.TabIndex = 78;
            this.ValueLabel.Text = "Value";
            // 
            // ValueEdit
            // 
            this.ValueEdit.Location = new System.Drawing.Point(171, 0);
            this.ValueEdit.Margin = new System.Windows.Forms.Padding(3, 0, 6, 0);
            this.ValueEdit.Name = "ValueEdit";
            this.ValueEdit.Size = new System.Drawing.Size(210, 20);
            this.ValueEdit.TabIndex = 77;
            // 
            // AddButton
            // 
            this.AddButton.Location = new System.Drawing.Point(387, 0);
            this.AddButton.Margin = new System.Windows.Forms.Padding(0);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(52, 20);
            this.AddButton.TabIndex = 73;
            this.AddButton.Text = "&Add Tag";
            this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // TagInspectorForm
            // 
            this.AcceptButton = this.CloseButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(644, 418);
            this.Controls.Add(this.AddPanel);
            this.Controls.Add(this.ActionsButton);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.ScopePanel);
            this.Controls.Add(this.ElementList);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TagInspectorForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Tag Inspector";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TagInspectorForm_FormClosing);
            this.Shown += new System.EventHandler(this.TagInspectorForm_Shown);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ElementList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoExEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RadioPresentation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RadioSelection.Properties)).EndInit();
            this.ScopePanel.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NameEdit.Properties)).EndInit();
            this.AddPanel.ResumeLayout(false);
            this.AddPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValueEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.LabelControl Heading;
        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraTreeList.TreeList ElementList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn TagName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit;
        private DevExpress.XtraEditors.CheckEdit RadioPresentation;
        private DevExpress.XtraEditors.CheckEdit RadioSelection;
        private System.Windows.Forms.FlowLayoutPanel ScopePanel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn TagValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit memoExEdit;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton ExpandAllButton;
        private DevExpress.XtraEditors.SimpleButton CollapseAllButton;
        private DevExpress.XtraEditors.DropDownButton ActionsButton;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ObjectType;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private System.Windows.Forms.FlowLayoutPanel AddPanel;
        private DevExpress.XtraEditors.LabelControl ValueLabel;
        private DevExpress.XtraEditors.TextEdit ValueEdit;
        private DevExpress.XtraEditors.SimpleButton AddButton;
    }
}
