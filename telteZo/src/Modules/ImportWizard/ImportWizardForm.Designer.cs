namespace telteZo.Modules.ImportWizard
{
    partial class ImportWizardForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportWizardForm));
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.TemplateImages = new DevExpress.Utils.ImageCollection();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.TemplateLabel = new DevExpress.XtraEditors.LabelControl();
            this.TemplatesTree = new DevExpress.XtraTreeList.TreeList();
            this.TemplateColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.PictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateImages)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TemplatesTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(87, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = "&Import";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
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
            // TemplateImages
            // 
            this.TemplateImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("TemplateImages.ImageStream")));
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Heading.Location = new System.Drawing.Point(51, 9);
            this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(297, 32);
            this.Heading.TabIndex = 13;
            this.Heading.Text = "Please select a template for the import:";
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(51, 131);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(297, 23);
            this.ButtonPanel.TabIndex = 14;
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(197, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(100, 23);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // TemplateLabel
            // 
            this.TemplateLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.TemplateLabel.Location = new System.Drawing.Point(51, 44);
            this.TemplateLabel.Name = "TemplateLabel";
            this.TemplateLabel.Size = new System.Drawing.Size(297, 13);
            this.TemplateLabel.TabIndex = 15;
            this.TemplateLabel.Text = "Template";
            // 
            // TemplatesTree
            // 
            this.TemplatesTree.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightGray;
            this.TemplatesTree.Appearance.FocusedCell.Options.UseBackColor = true;
            this.TemplatesTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.TemplateColumn});
            this.TemplatesTree.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TemplatesTree.Location = new System.Drawing.Point(51, 61);
            this.TemplatesTree.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.TemplatesTree.Name = "TemplatesTree";
            this.TemplatesTree.OptionsView.ShowColumns = false;
            this.TemplatesTree.OptionsView.ShowHorzLines = false;
            this.TemplatesTree.OptionsView.ShowIndicator = false;
            this.TemplatesTree.OptionsView.ShowVertLines = false;
            this.TemplatesTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.PictureEdit});
            this.TemplatesTree.Size = new System.Drawing.Size(297, 57);
            this.TemplatesTree.StateImageList = this.TemplateImages;
            this.TemplatesTree.TabIndex = 16;
            this.TemplatesTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.TemplatesTree_FocusedNodeChanged);
            this.TemplatesTree.DoubleClick += new System.EventHandler(this.TemplatesTree_DoubleClick);
            // 
            // TemplateColumn
            // 
            this.TemplateColumn.Caption = "Template";
            this.TemplateColumn.FieldName = "Template";
            this.TemplateColumn.MinWidth = 52;
            this.TemplateColumn.Name = "TemplateColumn";
            this.TemplateColumn.OptionsColumn.AllowEdit = false;
            this.TemplateColumn.OptionsColumn.AllowMove = false;
            this.TemplateColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.TemplateColumn.OptionsColumn.AllowSort = false;
            this.TemplateColumn.OptionsColumn.ShowInCustomizationForm = false;
            this.TemplateColumn.OptionsFilter.AllowAutoFilter = false;
            this.TemplateColumn.OptionsFilter.AllowFilter = false;
            this.TemplateColumn.Visible = true;
            this.TemplateColumn.VisibleIndex = 0;
            this.TemplateColumn.Width = 228;
            // 
            // PictureEdit
            // 
            this.PictureEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.PictureEdit.Name = "PictureEdit";
            // 
            // ImportWizardForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(360, 163);
            this.Controls.Add(this.TemplatesTree);
            this.Controls.Add(this.TemplateLabel);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Import Wizard";
            this.Shown += new System.EventHandler(this.SelectStyleForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateImages)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TemplatesTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureEdit)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton OkButton;
        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.Utils.ImageCollection TemplateImages;
        private DevExpress.XtraEditors.LabelControl Heading;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.LabelControl TemplateLabel;
        private DevExpress.XtraTreeList.TreeList TemplatesTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn TemplateColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit PictureEdit;
    }
}
