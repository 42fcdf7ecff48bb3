using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace telteZo.Modules.DesignChecker.Settings
{
    partial class LineSpacingSettingsForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.ValuesGrid = new DevExpress.XtraGrid.GridControl();
            this.ValuesView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.IndentLevelColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.IndentLevelEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.SpaceBeforeColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SpaceEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.LineRuleBeforeColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RuleEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.SpaceAfterColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LineRuleAfterColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SpaceWithinColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LineEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.LineRuleWithinColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TitleLabel = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IndentLevelEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RuleEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LineEdit)).BeginInit();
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
            this.ButtonPanel.Location = new System.Drawing.Point(11, 198);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(504, 23);
            this.ButtonPanel.TabIndex = 13;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(442, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(332, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&Apply";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Logo
            // 
            this.Logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(482, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 45;
            this.Logo.TabStop = false;
            // 
            // ValuesGrid
            // 
            this.ValuesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ValuesGrid.Location = new System.Drawing.Point(10, 54);
            this.ValuesGrid.MainView = this.ValuesView;
            this.ValuesGrid.Margin = new System.Windows.Forms.Padding(0);
            this.ValuesGrid.Name = "ValuesGrid";
            this.ValuesGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.SpaceEdit,
            this.LineEdit,
            this.RuleEdit,
            this.IndentLevelEdit});
            this.ValuesGrid.Size = new System.Drawing.Size(505, 134);
            this.ValuesGrid.TabIndex = 46;
            this.ValuesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ValuesView});
            this.ValuesGrid.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.ValuesGrid_ProcessGridKey);
            // 
            // ValuesView
            // 
            this.ValuesView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.IndentLevelColumn,
            this.SpaceBeforeColumn,
            this.LineRuleBeforeColumn,
            this.SpaceAfterColumn,
            this.LineRuleAfterColumn,
            this.SpaceWithinColumn,
            this.LineRuleWithinColumn});
            this.ValuesView.GridControl = this.ValuesGrid;
            this.ValuesView.Name = "ValuesView";
            this.ValuesView.OptionsSelection.MultiSelect = true;
            this.ValuesView.OptionsView.ColumnAutoWidth = false;
            this.ValuesView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.ValuesView.OptionsView.ShowGroupPanel = false;
            this.ValuesView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.ValuesView_CustomRowCellEdit);
            // 
            // IndentLevelColumn
            // 
            this.IndentLevelColumn.Caption = "Level";
            this.IndentLevelColumn.ColumnEdit = this.IndentLevelEdit;
            this.IndentLevelColumn.FieldName = "IndentLevel";
            this.IndentLevelColumn.Name = "IndentLevelColumn";
            this.IndentLevelColumn.OptionsColumn.AllowSize = false;
            this.IndentLevelColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.IndentLevelColumn.OptionsFilter.AllowFilter = false;
            this.IndentLevelColumn.Visible = true;
            this.IndentLevelColumn.VisibleIndex = 0;
            // 
            // IndentLevelEdit
            // 
            this.IndentLevelEdit.AutoHeight = false;
            this.IndentLevelEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.IndentLevelEdit.DropDownRows = 9;
            this.IndentLevelEdit.Name = "IndentLevelEdit";
            this.IndentLevelEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // SpaceBeforeColumn
            // 
            this.SpaceBeforeColumn.Caption = "Space Before";
            this.SpaceBeforeColumn.ColumnEdit = this.SpaceEdit;
            this.SpaceBeforeColumn.FieldName = "SpaceBefore";
            this.SpaceBeforeColumn.Name = "SpaceBeforeColumn";
            this.SpaceBeforeColumn.OptionsColumn.AllowSize = false;
            this.SpaceBeforeColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.SpaceBeforeColumn.OptionsFilter.AllowFilter = false;
            this.SpaceBeforeColumn.Visible = true;
            this.SpaceBeforeColumn.VisibleIndex = 1;
            // 
            // SpaceEdit
            // 
            this.SpaceEdit.AutoHeight = false;
            this.SpaceEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SpaceEdit.Increment = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.SpaceEdit.Mask.EditMask = "###0.0";
            this.SpaceEdit.Name = "SpaceEdit";
            // 
            // LineRuleBeforeColumn
            // 
            this.LineRuleBeforeColumn.ColumnEdit = this.RuleEdit;
            this.LineRuleBeforeColumn.FieldName = "LineRuleBefore";
            this.LineRuleBeforeColumn.Name = "LineRuleBeforeColumn";
            this.LineRuleBeforeColumn.OptionsColumn.AllowSize = false;
            this.LineRuleBeforeColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.LineRuleBeforeColumn.OptionsColumn.ShowCaption = false;
            this.LineRuleBeforeColumn.OptionsFilter.AllowFilter = false;
            this.LineRuleBeforeColumn.Visible = true;
            this.LineRuleBeforeColumn.VisibleIndex = 2;
            // 
            // RuleEdit
            // 
            this.RuleEdit.AutoHeight = false;
            this.RuleEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.RuleEdit.Name = "RuleEdit";
            this.RuleEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // SpaceAfterColumn
            // 
            this.SpaceAfterColumn.Caption = "Space After";
            this.SpaceAfterColumn.ColumnEdit = this.SpaceEdit;
            this.SpaceAfterColumn.FieldName = "SpaceAfter";
            this.SpaceAfterColumn.Name = "SpaceAfterColumn";
            this.SpaceAfterColumn.OptionsColumn.AllowSize = false;
            this.SpaceAfterColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.SpaceAfterColumn.OptionsFilter.AllowFilter = false;
            this.SpaceAfterColumn.Visible = true;
            this.SpaceAfterColumn.VisibleIndex = 3;
            // 
            // LineRuleAfterColumn
            // 
            this.LineRuleAfterColumn.ColumnEdit = this.RuleEdit;
            this.LineRuleAfterColumn.FieldName = "LineRuleAfter";
            this.LineRuleAfterColumn.Name = "LineRuleAfterColumn";
            this.LineRuleAfterColumn.OptionsColumn.AllowSize = false;
            this.LineRuleAfterColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.LineRuleAfterColumn.OptionsColumn.ShowCaption = false;
            this.LineRuleAfterColumn.OptionsFilter.AllowFilter = false;
            this.LineRuleAfterColumn.Visible = true;
            this.LineRuleAfterColumn.VisibleIndex = 4;
            // 
            // SpaceWithinColumn
            // 
            this.SpaceWithinColumn.Caption = "Line Spacing";
            this.SpaceWithinColumn.ColumnEdit = this.LineEdit;
            this.SpaceWithinColumn.FieldName = "SpaceWithin";
            this.SpaceWithinColumn.Name = "SpaceWithinColumn";
            this.SpaceWithinColumn.OptionsColumn.AllowSize = false;
            this.SpaceWithinColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.SpaceWithinColumn.OptionsFilter.AllowFilter = false;
            this.SpaceWithinColumn.Visible = true;
            this.SpaceWithinColumn.VisibleIndex = 5;
            // 
            // LineEdit
            // 
            this.LineEdit.AutoHeight = false;
            this.LineEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.LineEdit.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.LineEdit.Mask.EditMask = "###0.00";
            this.LineEdit.Name = "LineEdit";
            // 
            // LineRuleWithinColumn
            // 
            this.LineRuleWithinColumn.ColumnEdit = this.RuleEdit;
            this.LineRuleWithinColumn.FieldName = "LineRuleWithin";
            this.LineRuleWithinColumn.Name = "LineRuleWithinColumn";
            this.LineRuleWithinColumn.OptionsColumn.AllowSize = false;
            this.LineRuleWithinColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.LineRuleWithinColumn.OptionsColumn.ShowCaption = false;
            this.LineRuleWithinColumn.OptionsFilter.AllowFilter = false;
            this.LineRuleWithinColumn.Visible = true;
            this.LineRuleWithinColumn.VisibleIndex = 6;
            // 
            // TitleLabel
            // 
            this.TitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TitleLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(42)))), ((int)(((byte)(38)))));
            this.TitleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.TitleLabel.Location = new System.Drawing.Point(10, 10);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(469, 32);
            this.TitleLabel.TabIndex = 47;
            this.TitleLabel.Text = "Allowed Line Spacings";
            // 
            // LineSpacingSettingsForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(525, 231);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.ValuesGrid);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.ButtonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "LineSpacingSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rule Settings";
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IndentLevelEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RuleEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LineEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private System.Windows.Forms.PictureBox Logo;
        private LabelControl TitleLabel;
        private DevExpress.XtraGrid.Views.Grid.GridView ValuesView;
        private DevExpress.XtraGrid.GridControl ValuesGrid;
        private DevExpress.XtraGrid.Columns.GridColumn SpaceBeforeColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit SpaceEdit;
        private DevExpress.XtraGrid.Columns.GridColumn LineRuleBeforeColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox RuleEdit;
        private DevExpress.XtraGrid.Columns.GridColumn SpaceAfterColumn;
        private DevExpress.XtraGrid.Columns.GridColumn LineRuleAfterColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SpaceWithinColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit LineEdit;
        private DevExpress.XtraGrid.Columns.GridColumn LineRuleWithinColumn;
        private DevExpress.XtraGrid.Columns.GridColumn IndentLevelColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox IndentLevelEdit;

    }
}
