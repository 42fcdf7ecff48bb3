using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using telteZo.Properties;
using telteZo.Resources;
using telteZo.Resources.Modules.ExpertTools;
using telteZo.Styles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Modules.ExpertTools
{
  partial class FixInvalidMasterForm : XtraForm
  {
		#region Private Fields

		private System.ComponentModel.IContainer components;
		private FlowLayoutPanel ButtonPanel;
		private SimpleButton OkButton;
		private TreeList TemplatesTree;
		private TreeListColumn TemplateColumn;
		private RepositoryItemPictureEdit PictureEdit;
		private DevExpress.Utils.ImageCollection TemplateImages;
    private SimpleButton CloseButton;
    private PictureBox Logo;
    private LabelControl Heading;
    private SimpleButton ImportButton;
    private CheckEdit CopySlidesRadio;
    private CheckEdit KeepSelectedMastersRadio;
    private CheckedListBoxControl MastersList;
    private LabelControl CopySlidesInfo;
    private LabelControl KeepSelectedMastersInfo;
    private LabelControl ApproachLabel;
    private LabelControl NoTemplatesFoundLabel;
    private LabelControl HintsLabel;

    #endregion Private Fields

    #region Private Methods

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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixInvalidMasterForm));
			this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
			this.OkButton = new DevExpress.XtraEditors.SimpleButton();
			this.TemplatesTree = new DevExpress.XtraTreeList.TreeList();
			this.TemplateColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.PictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
			this.TemplateImages = new DevExpress.Utils.ImageCollection();
			this.Logo = new System.Windows.Forms.PictureBox();
			this.Heading = new DevExpress.XtraEditors.LabelControl();
			this.ImportButton = new DevExpress.XtraEditors.SimpleButton();
			this.CopySlidesRadio = new DevExpress.XtraEditors.CheckEdit();
			this.KeepSelectedMastersRadio = new DevExpress.XtraEditors.CheckEdit();
			this.MastersList = new DevExpress.XtraEditors.CheckedListBoxControl();
			this.CopySlidesInfo = new DevExpress.XtraEditors.LabelControl();
			this.KeepSelectedMastersInfo = new DevExpress.XtraEditors.LabelControl();
			this.ApproachLabel = new DevExpress.XtraEditors.LabelControl();
			this.NoTemplatesFoundLabel = new DevExpress.XtraEditors.LabelControl();
			this.HintsLabel = new DevExpress.XtraEditors.LabelControl();
			this.ButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TemplatesTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PictureEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TemplateImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CopySlidesRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.KeepSelectedMastersRadio.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MastersList)).BeginInit();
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
			this.ButtonPanel.Location = new System.Drawing.Point(10, 420);
			this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(560, 23);
			this.ButtonPanel.TabIndex = 15;
			// 
			// CloseButton
			// 
			this.CloseButton.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.CloseButton.Appearance.Options.UseFont = true;
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(498, 0);
			this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(62, 23);
			this.CloseButton.TabIndex = 8;
			this.CloseButton.Text = "&Cancel";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(388, 0);
			this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(100, 23);
			this.OkButton.TabIndex = 7;
			this.OkButton.Text = "&OK";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// TemplatesTree
			// 
			this.TemplatesTree.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightGray;
			this.TemplatesTree.Appearance.FocusedCell.Options.UseBackColor = true;
			this.TemplatesTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.TemplateColumn});
			this.TemplatesTree.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TemplatesTree.Location = new System.Drawing.Point(69, 98);
			this.TemplatesTree.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.TemplatesTree.Name = "TemplatesTree";
			this.TemplatesTree.OptionsView.ShowColumns = false;
			this.TemplatesTree.OptionsView.ShowHorzLines = false;
			this.TemplatesTree.OptionsView.ShowIndicator = false;
			this.TemplatesTree.OptionsView.ShowVertLines = false;
			this.TemplatesTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.PictureEdit});
			this.TemplatesTree.Size = new System.Drawing.Size(230, 114);
			this.TemplatesTree.StateImageList = this.TemplateImages;
			this.TemplatesTree.TabIndex = 16;
			this.TemplatesTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.TemplatesTree_FocusedNodeChanged);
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
			// TemplateImages
			// 
			this.TemplateImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("TemplateImages.ImageStream")));
			// 
			// Logo
			// 
			this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
			this.Logo.Location = new System.Drawing.Point(10, 10);
			this.Logo.Margin = new System.Windows.Forms.Padding(0);
			this.Logo.Name = "Logo";
			this.Logo.Size = new System.Drawing.Size(32, 32);
			this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Logo.TabIndex = 17;
			this.Logo.TabStop = false;
			// 
			// Heading
			// 
			this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Heading.Appearance.Options.UseFont = true;
			this.Heading.Appearance.Options.UseTextOptions = true;
			this.Heading.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.Heading.Location = new System.Drawing.Point(52, 7);
			this.Heading.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.Heading.Name = "Heading";
			this.Heading.Size = new System.Drawing.Size(518, 40);
			this.Heading.TabIndex = 18;
			this.Heading.Text = "Additional masters are typically inserted if slides are pasted with \"Keep Source F" +
    "ormatting\".\r\nUse this feature to optimize performance and to help reduce file si" +
    "ze.";
			this.Heading.UseMnemonic = false;
			// 
			// ImportButton
			// 
			this.ImportButton.Location = new System.Drawing.Point(305, 192);
			this.ImportButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.ImportButton.Name = "ImportButton";
			this.ImportButton.Size = new System.Drawing.Size(127, 20);
			this.ImportButton.TabIndex = 70;
			this.ImportButton.Text = "&Install Style Package";
			this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
			// 
			// CopySlidesRadio
			// 
			this.CopySlidesRadio.EditValue = true;
			this.CopySlidesRadio.Location = new System.Drawing.Point(50, 75);
			this.CopySlidesRadio.Name = "CopySlidesRadio";
			this.CopySlidesRadio.Properties.Caption = "Yes, copy all slides to the selected clean template";
			this.CopySlidesRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UltraFlat;
			this.CopySlidesRadio.Properties.RadioGroupIndex = 0;
			this.CopySlidesRadio.Size = new System.Drawing.Size(517, 19);
			this.CopySlidesRadio.TabIndex = 71;
			// 
			// KeepSelectedMastersRadio
			// 
			this.KeepSelectedMastersRadio.Location = new System.Drawing.Point(50, 221);
			this.KeepSelectedMastersRadio.Name = "KeepSelectedMastersRadio";
			this.KeepSelectedMastersRadio.Properties.Caption = "No, keep only the selected masters";
			this.KeepSelectedMastersRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UltraFlat;
			this.KeepSelectedMastersRadio.Properties.RadioGroupIndex = 0;
			this.KeepSelectedMastersRadio.Size = new System.Drawing.Size(517, 19);
			this.KeepSelectedMastersRadio.TabIndex = 71;
			this.KeepSelectedMastersRadio.TabStop = false;
			this.KeepSelectedMastersRadio.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
			// 
			// MastersList
			// 
			this.MastersList.HorizontalScrollbar = true;
			this.MastersList.Location = new System.Drawing.Point(69, 243);
			this.MastersList.Name = "MastersList";
			this.MastersList.Size = new System.Drawing.Size(230, 120);
			this.MastersList.TabIndex = 72;
			// 
			// CopySlidesInfo
			// 
			this.CopySlidesInfo.Appearance.Options.UseTextOptions = true;
			this.CopySlidesInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.CopySlidesInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.CopySlidesInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.CopySlidesInfo.Location = new System.Drawing.Point(305, 97);
			this.CopySlidesInfo.Name = "CopySlidesInfo";
			this.CopySlidesInfo.Size = new System.Drawing.Size(262, 76);
			this.CopySlidesInfo.TabIndex = 74;
			this.CopySlidesInfo.Text = "Hint:\r\nIf none of the templates on the left match your presentation, you may want" +
    " to install the appropriate style package or choose the option below.";
			// 
			// KeepSelectedMastersInfo
			// 
			this.KeepSelectedMastersInfo.Appearance.Options.UseTextOptions = true;
			this.KeepSelectedMastersInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.KeepSelectedMastersInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.KeepSelectedMastersInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.KeepSelectedMastersInfo.Location = new System.Drawing.Point(305, 243);
			this.KeepSelectedMastersInfo.Name = "KeepSelectedMastersInfo";
			this.KeepSelectedMastersInfo.Size = new System.Drawing.Size(262, 120);
			this.KeepSelectedMastersInfo.TabIndex = 74;
			this.KeepSelectedMastersInfo.Text = resources.GetString("KeepSelectedMastersInfo.Text");
			// 
			// ApproachLabel
			// 
			this.ApproachLabel.Location = new System.Drawing.Point(54, 56);
			this.ApproachLabel.Name = "ApproachLabel";
			this.ApproachLabel.Size = new System.Drawing.Size(312, 13);
			this.ApproachLabel.TabIndex = 77;
			this.ApproachLabel.Text = "Is your presentation based on one of the templates listed below?\r\n";
			// 
			// NoTemplatesFoundLabel
			// 
			this.NoTemplatesFoundLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(42)))), ((int)(((byte)(38)))));
			this.NoTemplatesFoundLabel.Appearance.Options.UseForeColor = true;
			this.NoTemplatesFoundLabel.Appearance.Options.UseTextOptions = true;
			this.NoTemplatesFoundLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.NoTemplatesFoundLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.NoTemplatesFoundLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.NoTemplatesFoundLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.NoTemplatesFoundLabel.Location = new System.Drawing.Point(74, 103);
			this.NoTemplatesFoundLabel.Name = "NoTemplatesFoundLabel";
			this.NoTemplatesFoundLabel.Size = new System.Drawing.Size(220, 104);
			this.NoTemplatesFoundLabel.TabIndex = 78;
			this.NoTemplatesFoundLabel.Text = "No matching templates found";
			this.NoTemplatesFoundLabel.Visible = false;
			// 
			// HintsLabel
			// 
			this.HintsLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(42)))), ((int)(((byte)(38)))));
			this.HintsLabel.Appearance.Options.UseForeColor = true;
			this.HintsLabel.Appearance.Options.UseTextOptions = true;
			this.HintsLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.HintsLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.HintsLabel.Location = new System.Drawing.Point(54, 372);
			this.HintsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
			this.HintsLabel.Name = "HintsLabel";
			this.HintsLabel.Size = new System.Drawing.Size(513, 39);
			this.HintsLabel.TabIndex = 77;
			this.HintsLabel.Text = "Important:\r\nAll slides will be copied to a new presentation. Please check all sli" +
    "des and adjust manually as necessary.";
			// 
			// FixInvalidMasterForm
			// 
			this.AcceptButton = this.OkButton;
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(580, 454);
			this.Controls.Add(this.NoTemplatesFoundLabel);
			this.Controls.Add(this.HintsLabel);
			this.Controls.Add(this.ApproachLabel);
			this.Controls.Add(this.KeepSelectedMastersInfo);
			this.Controls.Add(this.CopySlidesInfo);
			this.Controls.Add(this.MastersList);
			this.Controls.Add(this.KeepSelectedMastersRadio);
			this.Controls.Add(this.CopySlidesRadio);
			this.Controls.Add(this.ImportButton);
			this.Controls.Add(this.Heading);
			this.Controls.Add(this.Logo);
			this.Controls.Add(this.TemplatesTree);
			this.Controls.Add(this.ButtonPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FixInvalidMasterForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Fix Master";
			this.Shown += new System.EventHandler(this.InvalidMasterForm_Shown);
			this.ButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TemplatesTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PictureEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TemplateImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CopySlidesRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.KeepSelectedMastersRadio.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MastersList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        #endregion Private Methods
    }
}
