using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace telteZo.Forms
{
    partial class TextInput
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
            this.PromptLabel = new DevExpress.XtraEditors.LabelControl();
            this.InputEdit = new DevExpress.XtraEditors.TextEdit();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.InputEdit.Properties)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PromptLabel
            // 
            this.PromptLabel.Appearance.Options.UseTextOptions = true;
            this.PromptLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.PromptLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.PromptLabel.Location = new System.Drawing.Point(10, 10);
            this.PromptLabel.Name = "PromptLabel";
            this.PromptLabel.Size = new System.Drawing.Size(300, 13);
            this.PromptLabel.TabIndex = 0;
            this.PromptLabel.Text = "Prompt";
            // 
            // InputEdit
            // 
            this.InputEdit.Location = new System.Drawing.Point(10, 33);
            this.InputEdit.Name = "InputEdit";
            this.InputEdit.Size = new System.Drawing.Size(300, 20);
            this.InputEdit.TabIndex = 1;
            this.InputEdit.EditValueChanged += new System.EventHandler(this.InputEdit_EditValueChanged);
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(10, 63);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(300, 23);
            this.ButtonPanel.TabIndex = 2;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(86, 23);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "&Cancel";
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(86, 23);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = "&OK";
            // 
            // TextInput
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(320, 96);
            this.Controls.Add(this.PromptLabel);
            this.Controls.Add(this.InputEdit);
            this.Controls.Add(this.ButtonPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextInput";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TextInput";
            this.Shown += new System.EventHandler(this.TextInput_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.InputEdit.Properties)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private LabelControl PromptLabel;
        private TextEdit InputEdit;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
    }
}
