using telteZo.Resources;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace telteZo.Modules.DesignChecker.Settings
{
    partial class LineDashStyleSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.ValuesGrid = new DevExpress.XtraGrid.GridControl();
            this.ValuesView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.LineDashStyleColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LineDashStyleEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.TitleLabel = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LineDashStyleEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)); 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(11, 232);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(324, 23);
            this.ButtonPanel.TabIndex = 13;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(262, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(152, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&Apply";
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            // 
            // Logo
            // 
            this.Logo.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(302, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 45;
            this.Logo.TabStop = false;
            // 
            // ValuesGrid
            // 
            this.ValuesGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) | AnchorStyles.Right))); 
            this.ValuesGrid.Location = new System.Drawing.Point(10, 54);
            this.ValuesGrid.MainView = this.ValuesView;
            this.ValuesGrid.Margin = new System.Windows.Forms.Padding(0);
            this.ValuesGrid.Name = "ValuesGrid";
            this.ValuesGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.LineDashStyleEdit});
            this.ValuesGrid.Size = new System.Drawing.Size(325, 168);
            this.ValuesGrid.TabIndex = 46;
            this.ValuesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ValuesView});
            this.ValuesGrid.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.ValuesGrid_ProcessGridKey);
            // 
            // ValuesView
            // 
            this.ValuesView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.LineDashStyleColumn});
            this.ValuesView.GridControl = this.ValuesGrid;
            this.ValuesView.Name = "ValuesView";
            this.ValuesView.OptionsSelection.MultiSelect = true;
            this.ValuesView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.ValuesView.OptionsView.ShowGroupPanel = false;
            // 
            // LineDashStyleColumn
            // 
            this.LineDashStyleColumn.AppearanceCell.Options.UseTextOptions = true;
            this.LineDashStyleColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.LineDashStyleColumn.Caption = "Dash Style";
            this.LineDashStyleColumn.ColumnEdit = this.LineDashStyleEdit;
            this.LineDashStyleColumn.FieldName = "Style";
            this.LineDashStyleColumn.Name = "LineDashStyleColumn";
            this.LineDashStyleColumn.OptionsFilter.AllowFilter = false;
            this.LineDashStyleColumn.Visible = true;
            this.LineDashStyleColumn.VisibleIndex = 0;
            // 
            // LineDashStyleEdit
            // 
            this.LineDashStyleEdit.Appearance.Options.UseTextOptions = true;
            this.LineDashStyleEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.LineDashStyleEdit.AutoHeight = false;
            this.LineDashStyleEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.LineDashStyleEdit.DropDownRows = 8;
            this.LineDashStyleEdit.Name = "LineDashStyleEdit";
            // 
            // TitleLabel
            // 
            this.TitleLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right))); 
            this.TitleLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(42)))), ((int)(((byte)(38)))));
            this.TitleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.TitleLabel.Location = new System.Drawing.Point(10, 10);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(289, 32);
            this.TitleLabel.TabIndex = 47;
            this.TitleLabel.Text = "Allowed Dash Styles";
            // 
            // LineDashStyleSettingsForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(345, 265);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.ValuesGrid);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.ButtonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "LineDashStyleSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rule Settings";
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LineDashStyleEdit)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private PictureBox Logo;
        private DevExpress.XtraEditors.LabelControl TitleLabel;
        private DevExpress.XtraGrid.Columns.GridColumn LineDashStyleColumn;
        private DevExpress.XtraGrid.Views.Grid.GridView ValuesView;
        private DevExpress.XtraGrid.GridControl ValuesGrid;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox LineDashStyleEdit;
    }
}
