namespace telteZo.Modules.FormatWizard
{
    partial class ManageMyFormatsForm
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
        private DevExpress.XtraEditors.SimpleButton AddGroupButton;
        private DevExpress.XtraEditors.SimpleButton ImportButton;
        private DevExpress.XtraEditors.SimpleButton ExportButton;
        private DevExpress.XtraEditors.SimpleButton MoveDownButton;
        private DevExpress.XtraEditors.SimpleButton MoveUpButton;
        private DevExpress.XtraEditors.CheckButton SortButton;
        private DevExpress.XtraEditors.SimpleButton DeleteButton;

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
            this.AddGroupButton = new DevExpress.XtraEditors.SimpleButton();
            this.ImportButton = new DevExpress.XtraEditors.SimpleButton();
            this.ExportButton = new DevExpress.XtraEditors.SimpleButton();
            this.MoveDownButton = new DevExpress.XtraEditors.SimpleButton();
            this.MoveUpButton = new DevExpress.XtraEditors.SimpleButton();
            this.SortButton = new DevExpress.XtraEditors.CheckButton();
            this.DeleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ElementList)).BeginInit();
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
            this.ButtonPanel.TabIndex = 7;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 9;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 8;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Heading.Location = new System.Drawing.Point(51, 9);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(572, 32);
            this.Heading.TabIndex = 0;
            // 
            // Logo
            // 
            this.Logo.Location = new System.Drawing.Point(9, 9);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabStop = false;
            // 
            // ElementList
            // 
            this.ElementList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.element});
            this.ElementList.Location = new System.Drawing.Point(51, 51);
            this.ElementList.Name = "ElementList";
            this.ElementList.OptionsView.ShowCheckBoxes = true;
            this.ElementList.Size = new System.Drawing.Size(311, 291);
            this.ElementList.TabIndex = 1;
            this.ElementList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.ElementList_ValidatingEditor);
            this.ElementList.HiddenEditor += new System.EventHandler(this.ElementList_HiddenEditor);
            this.ElementList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.ElementList_AfterCheckNode);
            // 
            // element
            // 
            this.element.FieldName = "element";
            this.element.Name = "element";
            this.element.Visible = true;
            this.element.VisibleIndex = 0;
            // 
            // AddGroupButton
            // 
            this.AddGroupButton.Location = new System.Drawing.Point(51, 345);
            this.AddGroupButton.Name = "AddGroupButton";
            this.AddGroupButton.Size = new System.Drawing.Size(84, 20);
            this.AddGroupButton.TabIndex = 2;
            this.AddGroupButton.Click += new System.EventHandler(this.AddGroupButton_Click);
            // 
            // ExportButton
            // 
            this.ExportButton.Location = new System.Drawing.Point(369, 51);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(84, 20);
            this.ExportButton.TabIndex = 3;
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // ImportButton
            // 
            this.ImportButton.Location = new System.Drawing.Point(369, 77);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new System.Drawing.Size(84, 20);
            this.ImportButton.TabIndex = 4;
            this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
            // 
            // SortButton
            // 
            this.SortButton.AllowFocus = false;
            this.SortButton.Image = global::telteZo.Resources.Modules.FormatWizard.ManageMyFormatsForm.SortButton;
            this.SortButton.Location = new System.Drawing.Point(21, 51);
            this.SortButton.Name = "SortButton";
            this.SortButton.Size = new System.Drawing.Size(20, 20);
            this.SortButton.CheckedChanged += new System.EventHandler(this.SortButton_CheckedChanged);
            // 
            // MoveUpButton
            // 
            this.MoveUpButton.AllowFocus = false;
            this.MoveUpButton.Image = global::telteZo.Resources.Modules.FormatWizard.ManageMyFormatsForm.MoveUpButton;
            this.MoveUpButton.Location = new System.Drawing.Point(21, 77);
            this.MoveUpButton.Name = "MoveUpButton";
            this.MoveUpButton.Size = new System.Drawing.Size(20, 20);
            this.MoveUpButton.Click += new System.EventHandler(this.MoveUpButton_Click);
            // 
            // MoveDownButton
            // 
            this.MoveDownButton.AllowFocus = false;
            this.MoveDownButton.Image = global::telteZo.Resources.Modules.FormatWizard.ManageMyFormatsForm.MoveDownButton;
            this.MoveDownButton.Location = new System.Drawing.Point(21, 103);
            this.MoveDownButton.Name = "MoveDownButton";
            this.MoveDownButton.Size = new System.Drawing.Size(20, 20);
            this.MoveDownButton.Click += new System.EventHandler(this.MoveDownButton_Click);
            // 
            // DeleteButton
            // 
            this.DeleteButton.AllowFocus = false;
            this.DeleteButton.Image = global::telteZo.Resources.Modules.FormatWizard.ManageMyFormatsForm.DeleteButton;
            this.DeleteButton.Location = new System.Drawing.Point(21, 322);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(20, 20);
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // ManageMyFormatsForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(633, 406);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.ImportButton);
            this.Controls.Add(this.ExportButton);
            this.Controls.Add(this.SortButton);
            this.Controls.Add(this.MoveDownButton);
            this.Controls.Add(this.MoveUpButton);
            this.Controls.Add(this.AddGroupButton);
            this.Controls.Add(this.ElementList);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageMyFormatsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ElementList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
