using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using telteZo.Shortcuts.Controls;

namespace telteZo.Controls
{
    partial class ShortcutsForm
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
            this.Logo = new System.Windows.Forms.PictureBox();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.ShortcutsTree = new telteZo.Shortcuts.Controls.ShortcutsTreeList();
            this.LabelColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.KeysColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.RemoveButton = new DevExpress.XtraEditors.SimpleButton();
            this.AssignButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShortcutsTree)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Logo
            // 
            this.Logo.Location = new System.Drawing.Point(438, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 0;
            this.Logo.TabStop = false;
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Location = new System.Drawing.Point(10, 10);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(60, 21);
            this.Heading.TabIndex = 1;
            this.Heading.Text = "Heading";
            // 
            // ShortcutsTree
            // 
            this.ShortcutsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.LabelColumn,
            this.KeysColumn});
            this.ShortcutsTree.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.ShortcutsTree.Location = new System.Drawing.Point(10, 52);
            this.ShortcutsTree.Name = "ShortcutsTree";
            this.ShortcutsTree.OptionsBehavior.Editable = false;
            this.ShortcutsTree.OptionsFind.AlwaysVisible = true;
            this.ShortcutsTree.OptionsView.ShowIndicator = false;
            this.ShortcutsTree.Size = new System.Drawing.Size(460, 360);
            this.ShortcutsTree.TabIndex = 2;
            this.ShortcutsTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ShortcutsTree_FocusedNodeChanged);
            this.ShortcutsTree.DoubleClick += new System.EventHandler(this.ShortcutsTree_DoubleClick);
            // 
            // LabelColumn
            // 
            this.LabelColumn.Caption = "LabelColumn";
            this.LabelColumn.FieldName = "Label";
            this.LabelColumn.Name = "LabelColumn";
            this.LabelColumn.OptionsColumn.AllowEdit = false;
            this.LabelColumn.Visible = true;
            this.LabelColumn.VisibleIndex = 0;
            this.LabelColumn.Width = 300;
            // 
            // KeysColumn
            // 
            this.KeysColumn.Caption = "KeysColumn";
            this.KeysColumn.FieldName = "Keys";
            this.KeysColumn.Name = "KeysColumn";
            this.KeysColumn.OptionsColumn.AllowEdit = false;
            this.KeysColumn.Visible = true;
            this.KeysColumn.VisibleIndex = 1;
            this.KeysColumn.Width = 140;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.Controls.Add(this.RemoveButton);
            this.ButtonPanel.Controls.Add(this.AssignButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(10, 422);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(460, 23);
            this.ButtonPanel.TabIndex = 3;
            // 
            // CloseButton
            // 
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(86, 23);
            this.CloseButton.TabIndex = 7;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(86, 23);
            this.OkButton.TabIndex = 6;
            this.OkButton.Text = "&OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // RemoveButton
            // 
            this.RemoveButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Size = new System.Drawing.Size(86, 23);
            this.RemoveButton.TabIndex = 5;
            this.RemoveButton.Text = "RemoveButton";
            this.RemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // AssignButton
            // 
            this.AssignButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.AssignButton.Name = "AssignButton";
            this.AssignButton.Size = new System.Drawing.Size(86, 23);
            this.AssignButton.TabIndex = 4;
            this.AssignButton.Text = "AssignButton";
            this.AssignButton.Click += new System.EventHandler(this.AssignButton_Click);
            // 
            // ShortcutsForm
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(480, 455);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.ShortcutsTree);
            this.Controls.Add(this.ButtonPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShortcutsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ShortcutsForm";
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShortcutsTree)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PictureBox Logo;
        private LabelControl Heading;
        private ShortcutsTreeList ShortcutsTree;
        private TreeListColumn LabelColumn;
        private TreeListColumn KeysColumn;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private SimpleButton RemoveButton;
        private SimpleButton AssignButton;
    }
}
