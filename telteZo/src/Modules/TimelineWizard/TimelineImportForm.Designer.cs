namespace telteZo.Modules.TimelineWizard
{
    partial class TimelineImportForm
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
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.MainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.AllCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.LayoutCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.RowsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.RowsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.AddRowsRadio = new DevExpress.XtraEditors.CheckEdit();
            this.ReplaceRowsRadio = new DevExpress.XtraEditors.CheckEdit();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.BasicsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.CalendarCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.HolidaysPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.HolidaysCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.AddHolidaysRadio = new DevExpress.XtraEditors.CheckEdit();
            this.ReplaceHolidaysRadio = new DevExpress.XtraEditors.CheckEdit();
            this.ColumnsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ObjectsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.MainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AllCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutCheckEdit.Properties)).BeginInit();
            this.RowsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RowsCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddRowsRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReplaceRowsRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BasicsCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CalendarCheckEdit.Properties)).BeginInit();
            this.HolidaysPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HolidaysCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddHolidaysRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReplaceHolidaysRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnsCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectsCheckEdit.Properties)).BeginInit();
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
            this.ButtonPanel.Location = new System.Drawing.Point(10, 248);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(415, 23);
            this.ButtonPanel.TabIndex = 32;
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(353, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 29;
            this.CloseButton.Text = "&Cancel";
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.OkButton.Location = new System.Drawing.Point(298, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(45, 23);
            this.OkButton.TabIndex = 28;
            this.OkButton.Text = "&OK";
            // 
            // Logo
            // 
            this.Logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(393, 10);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Logo.TabIndex = 41;
            this.Logo.TabStop = false;
            // 
            // MainPanel
            // 
            this.MainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainPanel.BackColor = System.Drawing.Color.Transparent;
            this.MainPanel.Controls.Add(this.AllCheckEdit);
            this.MainPanel.Controls.Add(this.LayoutCheckEdit);
            this.MainPanel.Controls.Add(this.RowsPanel);
            this.MainPanel.Controls.Add(this.Heading);
            this.MainPanel.Controls.Add(this.BasicsCheckEdit);
            this.MainPanel.Controls.Add(this.CalendarCheckEdit);
            this.MainPanel.Controls.Add(this.HolidaysPanel);
            this.MainPanel.Controls.Add(this.ColumnsCheckEdit);
            this.MainPanel.Controls.Add(this.ObjectsCheckEdit);
            this.MainPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.MainPanel.Location = new System.Drawing.Point(10, 10);
            this.MainPanel.Margin = new System.Windows.Forms.Padding(0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(378, 238);
            this.MainPanel.TabIndex = 48;
            this.MainPanel.WrapContents = false;
            // 
            // AllCheckEdit
            // 
            this.AllCheckEdit.Location = new System.Drawing.Point(3, 3);
            this.AllCheckEdit.Name = "AllCheckEdit";
            this.AllCheckEdit.Properties.AllowGrayed = true;
            this.AllCheckEdit.Properties.Caption = "All";
            this.AllCheckEdit.Size = new System.Drawing.Size(314, 19);
            this.AllCheckEdit.TabIndex = 51;
            this.AllCheckEdit.CheckStateChanged += new System.EventHandler(this.AllCheckEdit_CheckStateChanged);
            this.AllCheckEdit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllCheckEdit_MouseDown);
            // 
            // LayoutCheckEdit
            // 
            this.LayoutCheckEdit.Location = new System.Drawing.Point(20, 31);
            this.LayoutCheckEdit.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.LayoutCheckEdit.Name = "LayoutCheckEdit";
            this.LayoutCheckEdit.Properties.Caption = "Layout";
            this.LayoutCheckEdit.Size = new System.Drawing.Size(297, 19);
            this.LayoutCheckEdit.TabIndex = 60;
            this.LayoutCheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // RowsPanel
            // 
            this.RowsPanel.BackColor = System.Drawing.Color.Transparent;
            this.RowsPanel.Controls.Add(this.RowsCheckEdit);
            this.RowsPanel.Controls.Add(this.AddRowsRadio);
            this.RowsPanel.Controls.Add(this.ReplaceRowsRadio);
            this.RowsPanel.Location = new System.Drawing.Point(20, 56);
            this.RowsPanel.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.RowsPanel.Name = "RowsPanel";
            this.RowsPanel.Size = new System.Drawing.Size(358, 19);
            this.RowsPanel.TabIndex = 62;
            // 
            // RowsCheckEdit
            // 
            this.RowsCheckEdit.EditValue = true;
            this.RowsCheckEdit.Location = new System.Drawing.Point(0, 0);
            this.RowsCheckEdit.Margin = new System.Windows.Forms.Padding(0);
            this.RowsCheckEdit.Name = "RowsCheckEdit";
            this.RowsCheckEdit.Properties.Caption = "Rows";
            this.RowsCheckEdit.Size = new System.Drawing.Size(64, 19);
            this.RowsCheckEdit.TabIndex = 56;
            this.RowsCheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // AddRowsRadio
            // 
            this.AddRowsRadio.EditValue = true;
            this.AddRowsRadio.Location = new System.Drawing.Point(84, 0);
            this.AddRowsRadio.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.AddRowsRadio.Name = "AddRowsRadio";
            this.AddRowsRadio.Properties.Caption = "Add / Update";
            this.AddRowsRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.AddRowsRadio.Properties.RadioGroupIndex = 0;
            this.AddRowsRadio.Size = new System.Drawing.Size(94, 19);
            this.AddRowsRadio.TabIndex = 42;
            // 
            // ReplaceRowsRadio
            // 
            this.ReplaceRowsRadio.Location = new System.Drawing.Point(188, 0);
            this.ReplaceRowsRadio.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ReplaceRowsRadio.Name = "ReplaceRowsRadio";
            this.ReplaceRowsRadio.Properties.Caption = "Replace All";
            this.ReplaceRowsRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ReplaceRowsRadio.Properties.RadioGroupIndex = 0;
            this.ReplaceRowsRadio.Size = new System.Drawing.Size(76, 19);
            this.ReplaceRowsRadio.TabIndex = 43;
            this.ReplaceRowsRadio.TabStop = false;
            // 
            // Heading
            // 
            this.Heading.AllowDrop = true;
            this.Heading.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.Location = new System.Drawing.Point(20, 84);
            this.Heading.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(43, 13);
            this.Heading.TabIndex = 49;
            this.Heading.Text = "Settings:";
            // 
            // BasicsCheckEdit
            // 
            this.BasicsCheckEdit.Location = new System.Drawing.Point(20, 103);
            this.BasicsCheckEdit.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.BasicsCheckEdit.Name = "BasicsCheckEdit";
            this.BasicsCheckEdit.Properties.Caption = "Basics";
            this.BasicsCheckEdit.Size = new System.Drawing.Size(297, 19);
            this.BasicsCheckEdit.TabIndex = 55;
            this.BasicsCheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // CalendarCheckEdit
            // 
            this.CalendarCheckEdit.Location = new System.Drawing.Point(20, 128);
            this.CalendarCheckEdit.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.CalendarCheckEdit.Name = "CalendarCheckEdit";
            this.CalendarCheckEdit.Properties.Caption = "Calendar";
            this.CalendarCheckEdit.Size = new System.Drawing.Size(297, 19);
            this.CalendarCheckEdit.TabIndex = 53;
            this.CalendarCheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // HolidaysPanel
            // 
            this.HolidaysPanel.BackColor = System.Drawing.Color.Transparent;
            this.HolidaysPanel.Controls.Add(this.HolidaysCheckEdit);
            this.HolidaysPanel.Controls.Add(this.AddHolidaysRadio);
            this.HolidaysPanel.Controls.Add(this.ReplaceHolidaysRadio);
            this.HolidaysPanel.Location = new System.Drawing.Point(20, 153);
            this.HolidaysPanel.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.HolidaysPanel.Name = "HolidaysPanel";
            this.HolidaysPanel.Size = new System.Drawing.Size(358, 19);
            this.HolidaysPanel.TabIndex = 61;
            // 
            // HolidaysCheckEdit
            // 
            this.HolidaysCheckEdit.EditValue = true;
            this.HolidaysCheckEdit.Location = new System.Drawing.Point(0, 0);
            this.HolidaysCheckEdit.Margin = new System.Windows.Forms.Padding(0);
            this.HolidaysCheckEdit.Name = "HolidaysCheckEdit";
            this.HolidaysCheckEdit.Properties.Caption = "Holidays";
            this.HolidaysCheckEdit.Size = new System.Drawing.Size(75, 19);
            this.HolidaysCheckEdit.TabIndex = 51;
            this.HolidaysCheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // AddHolidaysRadio
            // 
            this.AddHolidaysRadio.EditValue = true;
            this.AddHolidaysRadio.Location = new System.Drawing.Point(95, 0);
            this.AddHolidaysRadio.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.AddHolidaysRadio.Name = "AddHolidaysRadio";
            this.AddHolidaysRadio.Properties.Caption = "Add / Update";
            this.AddHolidaysRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.AddHolidaysRadio.Properties.RadioGroupIndex = 0;
            this.AddHolidaysRadio.Size = new System.Drawing.Size(94, 19);
            this.AddHolidaysRadio.TabIndex = 61;
            // 
            // ReplaceHolidaysRadio
            // 
            this.ReplaceHolidaysRadio.Location = new System.Drawing.Point(199, 0);
            this.ReplaceHolidaysRadio.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ReplaceHolidaysRadio.Name = "ReplaceHolidaysRadio";
            this.ReplaceHolidaysRadio.Properties.Caption = "Replace All";
            this.ReplaceHolidaysRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ReplaceHolidaysRadio.Properties.RadioGroupIndex = 0;
            this.ReplaceHolidaysRadio.Size = new System.Drawing.Size(76, 19);
            this.ReplaceHolidaysRadio.TabIndex = 62;
            this.ReplaceHolidaysRadio.TabStop = false;
            // 
            // ColumnsCheckEdit
            // 
            this.ColumnsCheckEdit.Location = new System.Drawing.Point(20, 178);
            this.ColumnsCheckEdit.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.ColumnsCheckEdit.Name = "ColumnsCheckEdit";
            this.ColumnsCheckEdit.Properties.Caption = "Columns";
            this.ColumnsCheckEdit.Size = new System.Drawing.Size(297, 19);
            this.ColumnsCheckEdit.TabIndex = 54;
            this.ColumnsCheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // ObjectsCheckEdit
            // 
            this.ObjectsCheckEdit.Location = new System.Drawing.Point(20, 203);
            this.ObjectsCheckEdit.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.ObjectsCheckEdit.Name = "ObjectsCheckEdit";
            this.ObjectsCheckEdit.Properties.Caption = "Objects";
            this.ObjectsCheckEdit.Size = new System.Drawing.Size(297, 19);
            this.ObjectsCheckEdit.TabIndex = 64;
            this.ObjectsCheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // TimelineImportForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(437, 280);
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.ButtonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimelineImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Project Plan";
            this.Shown += new System.EventHandler(this.TimelineImportForm_Shown);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AllCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutCheckEdit.Properties)).EndInit();
            this.RowsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RowsCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddRowsRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReplaceRowsRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BasicsCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CalendarCheckEdit.Properties)).EndInit();
            this.HolidaysPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HolidaysCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddHolidaysRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReplaceHolidaysRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnsCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectsCheckEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private System.Windows.Forms.PictureBox Logo;
        private System.Windows.Forms.FlowLayoutPanel MainPanel;
        private DevExpress.XtraEditors.CheckEdit HolidaysCheckEdit;
        private DevExpress.XtraEditors.CheckEdit RowsCheckEdit;
        private DevExpress.XtraEditors.CheckEdit BasicsCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ColumnsCheckEdit;
        private DevExpress.XtraEditors.CheckEdit CalendarCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ObjectsCheckEdit;
        private DevExpress.XtraEditors.CheckEdit AllCheckEdit;
        private DevExpress.XtraEditors.LabelControl Heading;
        private DevExpress.XtraEditors.CheckEdit ReplaceRowsRadio;
        private DevExpress.XtraEditors.CheckEdit AddRowsRadio;
        private DevExpress.XtraEditors.CheckEdit AddHolidaysRadio;
        private DevExpress.XtraEditors.CheckEdit ReplaceHolidaysRadio;
        private System.Windows.Forms.FlowLayoutPanel RowsPanel;
        private System.Windows.Forms.FlowLayoutPanel HolidaysPanel;
        private DevExpress.XtraEditors.CheckEdit LayoutCheckEdit;
    }
}
