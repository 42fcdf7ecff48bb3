namespace telteZo.Modules.TextWizard
{
    partial class ManageMyTextsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraEditors.LabelControl Heading;
        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraTreeList.TreeList ElementList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn element;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit;
        private DevExpress.XtraEditors.SimpleButton AddGroupButton;
        private DevExpress.XtraEditors.SimpleButton ImportButton;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ExportCheck;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEdit;
        private DevExpress.XtraEditors.SimpleButton ExportButton;
        private DevExpress.XtraEditors.SimpleButton MoveDownButton;
        private DevExpress.XtraEditors.SimpleButton MoveUpButton;
        private DevExpress.XtraEditors.CheckButton SortButton;
        private DevExpress.XtraEditors.CheckEdit SaveFontDecoration;
        private DevExpress.XtraEditors.CheckEdit SaveFontSize;
        private DevExpress.XtraEditors.CheckEdit SaveFontName;
        private DevExpress.XtraEditors.ComboBoxEdit FontSize;
        private DevExpress.XtraEditors.CheckButton Underline;
        private DevExpress.XtraEditors.CheckButton Italic;
        private DevExpress.XtraEditors.CheckButton Bold;
        private DevExpress.XtraEditors.FontEdit FontName;
        private DevExpress.XtraEditors.MemoEdit TextMemo;
        private DevExpress.XtraEditors.LabelControl TextLabel;
        private System.Windows.Forms.FlowLayoutPanel ExportPanel;
        private System.Windows.Forms.FlowLayoutPanel ImportPanel;
        private DevExpress.XtraEditors.SimpleButton DeleteButton;
        private System.Drawing.Bitmap deleteImage = Resources.Modules.TextWizard.ManageMyTextsForm.DeleteButton;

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
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.ElementList = new DevExpress.XtraTreeList.TreeList();
            this.element = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ExportCheck = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.AddGroupButton = new DevExpress.XtraEditors.SimpleButton();
            this.ImportButton = new DevExpress.XtraEditors.SimpleButton();
            this.ExportButton = new DevExpress.XtraEditors.SimpleButton();
            this.MoveDownButton = new DevExpress.XtraEditors.SimpleButton();
            this.MoveUpButton = new DevExpress.XtraEditors.SimpleButton();
            this.SortButton = new DevExpress.XtraEditors.CheckButton();
            this.SaveFontDecoration = new DevExpress.XtraEditors.CheckEdit();
            this.SaveFontSize = new DevExpress.XtraEditors.CheckEdit();
            this.SaveFontName = new DevExpress.XtraEditors.CheckEdit();
            this.FontSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.Underline = new DevExpress.XtraEditors.CheckButton();
            this.Italic = new DevExpress.XtraEditors.CheckButton();
            this.Bold = new DevExpress.XtraEditors.CheckButton();
            this.FontName = new DevExpress.XtraEditors.FontEdit();
            this.TextMemo = new DevExpress.XtraEditors.MemoEdit();
            this.TextLabel = new DevExpress.XtraEditors.LabelControl();
            this.ExportPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ImportPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.DeleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ElementList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveFontDecoration.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveFontSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveFontName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextMemo.Properties)).BeginInit();
            this.ExportPanel.SuspendLayout();
            this.ImportPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(51, 374);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(572, 23);
            this.ButtonPanel.TabIndex = 14;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(510, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "&Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(400, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Heading.Location = new System.Drawing.Point(51, 9);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(572, 32);
            this.Heading.TabIndex = 13;
            this.Heading.Text = "Manage your \"My Texts\"";
            // 
            // Logo
            // 
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(9, 9);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 12;
            this.Logo.TabStop = false;
            // 
            // ElementList
            // 
            this.ElementList.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightGray;
            this.ElementList.Appearance.FocusedCell.Options.UseBackColor = true;
            this.ElementList.Appearance.FocusedRow.BackColor = System.Drawing.Color.LightGray;
            this.ElementList.Appearance.FocusedRow.Options.UseBackColor = true;
            this.ElementList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.element,
            this.ExportCheck});
            this.ElementList.Location = new System.Drawing.Point(51, 51);
            this.ElementList.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.ElementList.Name = "ElementList";
            this.ElementList.OptionsBehavior.DragNodes = true;
            this.ElementList.OptionsView.ShowHorzLines = false;
            this.ElementList.OptionsView.ShowIndicator = false;
            this.ElementList.OptionsView.ShowPreview = true;
            this.ElementList.OptionsView.ShowVertLines = false;
            this.ElementList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.textEdit,
            this.checkEdit});
            this.ElementList.Size = new System.Drawing.Size(311, 291);
            this.ElementList.TabIndex = 15;
            this.ElementList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ElementList_FocusedNodeChanged);
            this.ElementList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.ElementList_ValidatingEditor);
            this.ElementList.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.ElementList_InvalidValueException);
            this.ElementList.CalcNodeDragImageIndex += new DevExpress.XtraTreeList.CalcNodeDragImageIndexEventHandler(this.ElementList_CalcNodeDragImageIndex);
            this.ElementList.HiddenEditor += new System.EventHandler(this.ElementList_HiddenEditor);
            this.ElementList.CellValueChanging += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.ElementList_CellValueChanging);
            this.ElementList.DragDrop += new System.Windows.Forms.DragEventHandler(this.ElementList_DragDrop);
            this.ElementList.DragOver += new System.Windows.Forms.DragEventHandler(this.ElementList_DragOver);
            this.ElementList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ElementList_MouseUp);
            // 
            // element
            // 
            this.element.Caption = "My Texts";
            this.element.FieldName = "element";
            this.element.MinWidth = 52;
            this.element.Name = "element";
            this.element.OptionsColumn.AllowMove = false;
            this.element.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.element.OptionsColumn.AllowSort = false;
            this.element.OptionsColumn.ShowInCustomizationForm = false;
            this.element.OptionsFilter.AllowAutoFilter = false;
            this.element.OptionsFilter.AllowFilter = false;
            this.element.Visible = true;
            this.element.VisibleIndex = 0;
            this.element.Width = 217;
            // 
            // ExportCheck
            // 
            this.ExportCheck.Caption = "Export";
            this.ExportCheck.ColumnEdit = this.checkEdit;
            this.ExportCheck.FieldName = "exportCheck";
            this.ExportCheck.MinWidth = 52;
            this.ExportCheck.Name = "ExportCheck";
            this.ExportCheck.OptionsColumn.AllowMove = false;
            this.ExportCheck.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ExportCheck.OptionsColumn.AllowSort = false;
            this.ExportCheck.OptionsColumn.FixedWidth = true;
            this.ExportCheck.OptionsColumn.ShowInCustomizationForm = false;
            this.ExportCheck.OptionsFilter.AllowAutoFilter = false;
            this.ExportCheck.OptionsFilter.AllowFilter = false;
            this.ExportCheck.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.ExportCheck.Visible = true;
            this.ExportCheck.VisibleIndex = 1;
            this.ExportCheck.Width = 52;
            // 
            // checkEdit
            // 
            this.checkEdit.AutoHeight = false;
            this.checkEdit.Name = "checkEdit";
            // 
            // textEdit
            // 
            this.textEdit.AutoHeight = false;
            this.textEdit.Name = "textEdit";
            // 
            // AddGroupButton
            // 
            this.AddGroupButton.Location = new System.Drawing.Point(51, 345);
            this.AddGroupButton.Margin = new System.Windows.Forms.Padding(10, 0, 10, 3);
            this.AddGroupButton.Name = "AddGroupButton";
            this.AddGroupButton.Size = new System.Drawing.Size(84, 20);
            this.AddGroupButton.TabIndex = 16;
            this.AddGroupButton.Text = "Add &Group";
            this.AddGroupButton.Click += new System.EventHandler(this.AddGroupButton_Click);
            // 
            // ImportButton
            // 
            this.ImportButton.Location = new System.Drawing.Point(170, 0);
            this.ImportButton.Margin = new System.Windows.Forms.Padding(0);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new System.Drawing.Size(84, 20);
            this.ImportButton.TabIndex = 18;
            this.ImportButton.Text = "&Import";
            this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
            // 
            // ExportButton
            // 
            this.ExportButton.Location = new System.Drawing.Point(170, 0);
            this.ExportButton.Margin = new System.Windows.Forms.Padding(0);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(84, 20);
            this.ExportButton.TabIndex = 19;
            this.ExportButton.Text = "&Export";
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // MoveDownButton
            // 
            this.MoveDownButton.AllowFocus = false;
            this.MoveDownButton.Image = global::telteZo.Resources.Modules.TextWizard.ManageMyTextsForm.MoveDownButton;
            this.MoveDownButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.MoveDownButton.Location = new System.Drawing.Point(21, 103);
            this.MoveDownButton.Name = "MoveDownButton";
            this.MoveDownButton.Size = new System.Drawing.Size(20, 20);
            this.MoveDownButton.TabIndex = 59;
            this.MoveDownButton.Click += new System.EventHandler(this.MoveDownButton_Click);
            // 
            // MoveUpButton
            // 
            this.MoveUpButton.AllowFocus = false;
            this.MoveUpButton.Image = global::telteZo.Resources.Modules.TextWizard.ManageMyTextsForm.MoveUpButton;
            this.MoveUpButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.MoveUpButton.Location = new System.Drawing.Point(21, 77);
            this.MoveUpButton.Name = "MoveUpButton";
            this.MoveUpButton.Size = new System.Drawing.Size(20, 20);
            this.MoveUpButton.TabIndex = 58;
            this.MoveUpButton.Click += new System.EventHandler(this.MoveUpButton_Click);
            // 
            // SortButton
            // 
            this.SortButton.AllowFocus = false;
            this.SortButton.Image = global::telteZo.Resources.Modules.TextWizard.ManageMyTextsForm.SortButton;
            this.SortButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.SortButton.Location = new System.Drawing.Point(21, 51);
            this.SortButton.Name = "SortButton";
            this.SortButton.Size = new System.Drawing.Size(20, 20);
            this.SortButton.TabIndex = 61;
            this.SortButton.CheckedChanged += new System.EventHandler(this.SortButton_CheckedChanged);
            // 
            // SaveFontDecoration
            // 
            this.SaveFontDecoration.Location = new System.Drawing.Point(367, 323);
            this.SaveFontDecoration.Name = "SaveFontDecoration";
            this.SaveFontDecoration.Properties.Caption = "";
            this.SaveFontDecoration.Size = new System.Drawing.Size(20, 19);
            this.SaveFontDecoration.TabIndex = 71;
            this.SaveFontDecoration.CheckedChanged += new System.EventHandler(this.SaveFontDecoration_CheckedChanged);
            // 
            // SaveFontSize
            // 
            this.SaveFontSize.Location = new System.Drawing.Point(549, 297);
            this.SaveFontSize.Name = "SaveFontSize";
            this.SaveFontSize.Properties.Caption = "";
            this.SaveFontSize.Size = new System.Drawing.Size(20, 19);
            this.SaveFontSize.TabIndex = 70;
            this.SaveFontSize.CheckedChanged += new System.EventHandler(this.SaveFontSize_CheckedChanged);
            // 
            // SaveFontName
            // 
            this.SaveFontName.Location = new System.Drawing.Point(367, 297);
            this.SaveFontName.Name = "SaveFontName";
            this.SaveFontName.Properties.Caption = "";
            this.SaveFontName.Size = new System.Drawing.Size(20, 19);
            this.SaveFontName.TabIndex = 69;
            this.SaveFontName.CheckedChanged += new System.EventHandler(this.SaveFontName_CheckedChanged);
            // 
            // FontSize
            // 
            this.FontSize.Enabled = false;
            this.FontSize.Location = new System.Drawing.Point(575, 296);
            this.FontSize.Name = "FontSize";
            this.FontSize.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.FontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FontSize.Size = new System.Drawing.Size(48, 20);
            this.FontSize.TabIndex = 68;
            // 
            // Underline
            // 
            this.Underline.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Underline.Appearance.Options.UseFont = true;
            this.Underline.Enabled = false;
            this.Underline.Location = new System.Drawing.Point(445, 322);
            this.Underline.Name = "Underline";
            this.Underline.Size = new System.Drawing.Size(20, 20);
            this.Underline.TabIndex = 67;
            this.Underline.Text = "U";
            // 
            // Italic
            // 
            this.Italic.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Italic.Appearance.Options.UseFont = true;
            this.Italic.Enabled = false;
            this.Italic.Location = new System.Drawing.Point(419, 322);
            this.Italic.Name = "Italic";
            this.Italic.Size = new System.Drawing.Size(20, 20);
            this.Italic.TabIndex = 66;
            this.Italic.Text = "I";
            // 
            // Bold
            // 
            this.Bold.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Bold.Appearance.Options.UseFont = true;
            this.Bold.Enabled = false;
            this.Bold.Location = new System.Drawing.Point(393, 322);
            this.Bold.Name = "Bold";
            this.Bold.Size = new System.Drawing.Size(20, 20);
            this.Bold.TabIndex = 65;
            this.Bold.Text = "B";
            // 
            // FontName
            // 
            this.FontName.Enabled = false;
            this.FontName.Location = new System.Drawing.Point(393, 296);
            this.FontName.Name = "FontName";
            this.FontName.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.FontName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FontName.Size = new System.Drawing.Size(150, 20);
            this.FontName.TabIndex = 64;
            // 
            // TextMemo
            // 
            this.TextMemo.Location = new System.Drawing.Point(369, 242);
            this.TextMemo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.TextMemo.Name = "TextMemo";
            this.TextMemo.Size = new System.Drawing.Size(254, 48);
            this.TextMemo.TabIndex = 63;
            // 
            // TextLabel
            // 
            this.TextLabel.Location = new System.Drawing.Point(369, 226);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(22, 13);
            this.TextLabel.TabIndex = 62;
            this.TextLabel.Text = "Text";
            // 
            // ExportPanel
            // 
            this.ExportPanel.Controls.Add(this.ExportButton);
            this.ExportPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ExportPanel.Location = new System.Drawing.Point(369, 51);
            this.ExportPanel.Name = "ExportPanel";
            this.ExportPanel.Size = new System.Drawing.Size(254, 20);
            this.ExportPanel.TabIndex = 72;
            // 
            // ImportPanel
            // 
            this.ImportPanel.Controls.Add(this.ImportButton);
            this.ImportPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ImportPanel.Location = new System.Drawing.Point(369, 77);
            this.ImportPanel.Name = "ImportPanel";
            this.ImportPanel.Size = new System.Drawing.Size(254, 20);
            this.ImportPanel.TabIndex = 73;
            // 
            // DeleteButton
            // 
            this.DeleteButton.AllowFocus = false;
            this.DeleteButton.Image = global::telteZo.Resources.Modules.TextWizard.ManageMyTextsForm.DeleteButton;
            this.DeleteButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.DeleteButton.Location = new System.Drawing.Point(21, 322);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(20, 20);
            this.DeleteButton.TabIndex = 74;
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // ManageMyTextsForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(633, 406);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.ImportPanel);
            this.Controls.Add(this.ExportPanel);
            this.Controls.Add(this.SaveFontDecoration);
            this.Controls.Add(this.SaveFontSize);
            this.Controls.Add(this.SaveFontName);
            this.Controls.Add(this.FontSize);
            this.Controls.Add(this.Underline);
            this.Controls.Add(this.Italic);
            this.Controls.Add(this.Bold);
            this.Controls.Add(this.FontName);
            this.Controls.Add(this.TextMemo);
            this.Controls.Add(this.TextLabel);
            this.Controls.Add(this.SortButton);
            this.Controls.Add(this.MoveDownButton);
            this.Controls.Add(this.MoveUpButton);
            this.Controls.Add(this.AddGroupButton);
            this.Controls.Add(this.ElementList);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageMyTextsForm";
            this.ShowIcon = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Manage My Texts";
            this.Shown += new System.EventHandler(this.ManageMyTextsForm_Shown);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ElementList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveFontDecoration.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveFontSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveFontName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextMemo.Properties)).EndInit();
            this.ExportPanel.ResumeLayout(false);
            this.ImportPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
