/*
 * Builds the credentials dialog's layout. A two-column table pairs each label with its text box,
 * and a right-to-left flow panel puts Cancel at the right edge with OK before it. Enter and Escape
 * trigger OK and Cancel through AcceptButton and CancelButton, and the DialogResult set on each
 * button closes the dialog with that result.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Properties;

namespace telteZo.Forms
{
    public partial class Credentials : XtraForm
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
            // Only the designer's component container is released here; the controls sit in the
            // form's Controls collection and go with the base form's disposal.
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
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.UserEdit = new DevExpress.XtraEditors.TextEdit();
            this.CredentialsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.UserLabel = new DevExpress.XtraEditors.LabelControl();
            this.PasswordEdit = new DevExpress.XtraEditors.TextEdit();
            this.PasswordLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UserEdit.Properties)).BeginInit();
            this.CredentialsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Logo
            // 
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(241, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 45;
            this.Logo.TabStop = false;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(10, 70);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(263, 23);
            this.ButtonPanel.TabIndex = 49;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(177, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(86, 23);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "&Cancel";
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(81, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(86, 23);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = "&OK";
            // 
            // UserEdit
            // 
            this.UserEdit.Location = new System.Drawing.Point(59, 0);
            this.UserEdit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.UserEdit.Name = "UserEdit";
            this.UserEdit.Size = new System.Drawing.Size(50, 20);
            this.UserEdit.TabIndex = 1;
            // 
            // CredentialsPanel
            // 
            this.CredentialsPanel.ColumnCount = 2;
            this.CredentialsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.CredentialsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.CredentialsPanel.Controls.Add(this.UserLabel, 0, 0);
            this.CredentialsPanel.Controls.Add(this.UserEdit, 1, 0);
            this.CredentialsPanel.Controls.Add(this.PasswordEdit, 1, 1);
            this.CredentialsPanel.Controls.Add(this.PasswordLabel, 0, 1);
            this.CredentialsPanel.Location = new System.Drawing.Point(10, 10);
            this.CredentialsPanel.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
            this.CredentialsPanel.Name = "CredentialsPanel";
            this.CredentialsPanel.RowCount = 2;
            this.CredentialsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.CredentialsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.CredentialsPanel.Size = new System.Drawing.Size(222, 52);
            this.CredentialsPanel.TabIndex = 54;
            // 
            // UserLabel
            // 
            this.UserLabel.Location = new System.Drawing.Point(3, 3);
            this.UserLabel.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.UserLabel.Name = "UserLabel";
            this.UserLabel.Size = new System.Drawing.Size(22, 13);
            this.UserLabel.TabIndex = 55;
            this.UserLabel.Text = "User";
            // 
            // PasswordEdit
            // 
            this.PasswordEdit.EditValue = "";
            this.PasswordEdit.Location = new System.Drawing.Point(59, 26);
            this.PasswordEdit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.PasswordEdit.Name = "PasswordEdit";
            this.PasswordEdit.Properties.UseSystemPasswordChar = true;
            this.PasswordEdit.Size = new System.Drawing.Size(50, 20);
            this.PasswordEdit.TabIndex = 2;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.Location = new System.Drawing.Point(3, 29);
            this.PasswordLabel.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(46, 13);
            this.PasswordLabel.TabIndex = 55;
            this.PasswordLabel.Text = "Password";
            // 
            // Credentials
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(283, 104);
            this.Controls.Add(this.CredentialsPanel);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Logo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Credentials";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TellaNix";
            this.Shown += new System.EventHandler(this.Credentials_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.UserEdit.Properties)).EndInit();
            this.CredentialsPanel.ResumeLayout(false);
            this.CredentialsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// These fields are assigned only in InitializeComponent, so the constructor must call it
        /// before touching any control.
        /// </summary>
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private TextEdit UserEdit;
        private FlowLayoutPanel ButtonPanel;
        private TableLayoutPanel CredentialsPanel;
        private LabelControl UserLabel;
        private TextEdit PasswordEdit;
        private LabelControl PasswordLabel;
        private PictureBox Logo;

        #endregion
    }
}
