/*
 * A modal dialog that asks for a name and an optional description, prefilled from the
 * constructor's arguments, with all captions loaded through a resource manager. OK trims both
 * fields and keeps the dialog open on an empty name by resetting DialogResult. Both buttons hide
 * the form rather than close it, so callers read the public NameEdit and DescriptionEdit once
 * ShowDialog returns. Enter and Escape map to OK and Cancel through the designer's AcceptButton
 * and CancelButton.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;
using P4E = telteZo.Resources.Modules.Presentation.GetTemplateName;

namespace telteZo.Modules.Presentation
{
    public class GetTemplateName : XtraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;    // required by Windows Form Designer
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private PictureBox Logo;
        private LabelControl Heading;
        public TextEdit NameEdit;
        private LabelControl NameLabel;
        public TextEdit DescriptionEdit;
        private LabelControl DescriptionLabel;
        /// <summary>
        /// One resource manager shared by all instances and bound to the P4E resource type; every
        /// caption key below is looked up through it.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(P4E));

        public GetTemplateName(string name, string description)
        {
            // This must run first, because it creates the controls the following lines use and
            // sets designer texts that they overwrite.
            InitializeComponent();

            // Reading Handle creates the window handle if it does not exist yet; the image
            // replaces the designer's Logo32.
            Logo.Image = UiHelpers.GetLogo(Handle, false);

            Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            NameLabel.Text = resources.GetString("NameLabel_Text");
            DescriptionLabel.Text = resources.GetString("DescriptionLabel_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            NameEdit.Text = name;
            DescriptionEdit.Text = description;

            // The localized captions can be longer than the designer text, so widths are measured
            // after the texts are set; 10 adds padding beyond the best fit.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Trimming first means a name of only spaces counts as empty, and both fields come
            // back without surrounding whitespace.
            NameEdit.Text = NameEdit.Text.Trim();
            DescriptionEdit.Text = DescriptionEdit.Text.Trim();
            // On an empty name the dialog stays open so the user can correct it; only a non-empty
            // name reaches Hide.
            if (NameEdit.Text.Length == 0)
            {
                UiHelpers.ShowInformation(resources.GetString("EmptyNameWarning"), FormLocation.NearCursor, false);
                // The designer gives OkButton DialogResult.OK, which would end ShowDialog once the
                // click finishes; setting None keeps the modal loop running.
                DialogResult = DialogResult.None;
                return;
            }

            // Hide rather than Close keeps the form alive so callers can still read NameEdit and
            // DescriptionEdit after it returns.
            Hide();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // CloseButton's DialogResult is Cancel, so ShowDialog returns Cancel; the edits keep
            // whatever was typed, untrimmed.
            Hide();
        }

        /// <summary>
        /// Selecting the existing name on each activation lets typing replace it at once.
        /// </summary>
        private void GetAttachmentName_Activated(object sender, EventArgs e)
        {
            NameEdit.SelectAll();
            NameEdit.Focus();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // The shown InitializeComponent never assigns components, so it stays null and only
            // base disposal runs.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ButtonPanel = new FlowLayoutPanel();
            CloseButton = new SimpleButton();
            OkButton = new SimpleButton();
            Logo = new PictureBox();
            Heading = new LabelControl();
            NameEdit = new TextEdit();
            NameLabel = new LabelControl();
            DescriptionEdit = new TextEdit();
            DescriptionLabel = new LabelControl();
            ButtonPanel.SuspendLayout();
            ((ISupportInitialize)Logo).BeginInit();
            ((ISupportInitialize)NameEdit.Properties).BeginInit();
            ((ISupportInitialize)DescriptionEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // ButtonPanel
            // 
            ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            ButtonPanel.Controls.Add(CloseButton);
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            ButtonPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  0);
            ButtonPanel.Location = new System.Drawing.Point(10, 163);
            ButtonPanel.Margin = new Padding(0, 10, 0, 0);
            ButtonPanel.Name = "ButtonPanel";
            ButtonPanel.Size = new System.Drawing.Size(352, 23);
            ButtonPanel.TabIndex = 10;
            // 
            // CloseButton
            // 
            CloseButton.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  0);
            CloseButton.Appearance.Options.UseFont = true;
            CloseButton.DialogResult = DialogResult.Cancel;
            CloseButton.Location = new System.Drawing.Point(290, 0);
            CloseButton.Margin = new Padding(10, 0, 0, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new System.Drawing.Size(62, 23);
            CloseButton.TabIndex = 8;
            CloseButton.Text = "&Cancel";
            CloseButton.Click += new EventHandler(CloseButton_Click);
            // 
            // OkButton
            // 
            OkButton.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  0);
            OkButton.Appearance.Options.UseFont = true;
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Location = new System.Drawing.Point(180, 0);
            OkButton.Margin = new Padding(10, 0, 0, 0);
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(100, 23);
            OkButton.TabIndex = 7;
            OkButton.Text = "&OK";
            OkButton.Click += new EventHandler(OkButton_Click);
            // 
            // Logo
            // 
            Logo.Image = Properties.Resources.Logo32;
            Logo.Location = new System.Drawing.Point(10, 10);
            Logo.Margin = new Padding(0);
            Logo.Name = "Logo";
            Logo.Size = new System.Drawing.Size(32, 32);
            Logo.SizeMode = PictureBoxSizeMode.StretchImage;
            Logo.TabIndex = 11;
            Logo.TabStop = false;
            // 
            // Heading
            // 
            Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  0);
            Heading.Appearance.Options.UseFont = true;
            Heading.Appearance.Options.UseTextOptions = true;
            Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            Heading.Location = new System.Drawing.Point(52, 10);
            Heading.Margin = new Padding(10, 0, 0, 0);
            Heading.Name = "Heading";
            Heading.Size = new System.Drawing.Size(310, 32);
            Heading.TabIndex = 12;
            Heading.Text = "Please enter a name and description:";
            Heading.UseMnemonic = false;
            // 
            // NameEdit
            // 
            NameEdit.Location = new System.Drawing.Point(52, 73);
            NameEdit.Margin = new Padding(3, 0, 0, 3);
            NameEdit.Name = "NameEdit";
            NameEdit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  0);
            NameEdit.Properties.Appearance.Options.UseFont = true;
            NameEdit.Size = new System.Drawing.Size(281, 20);
            NameEdit.TabIndex = 13;
            // 
            // NameLabel
            // 
            NameLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  0);
            NameLabel.Appearance.Options.UseFont = true;
            NameLabel.Location = new System.Drawing.Point(52, 57);
            NameLabel.Name = "NameLabel";
            NameLabel.Size = new System.Drawing.Size(29, 13);
            NameLabel.TabIndex = 14;
            NameLabel.Text = "Name";
            NameLabel.UseMnemonic = false;
            // 
            // DescriptionEdit
            // 
            DescriptionEdit.Location = new System.Drawing.Point(52, 115);
            DescriptionEdit.Margin = new Padding(3, 0, 0, 3);
            DescriptionEdit.Name = "DescriptionEdit";
            DescriptionEdit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  0);
            DescriptionEdit.Properties.Appearance.Options.UseFont = true;
            DescriptionEdit.Size = new System.Drawing.Size(281, 20);
            DescriptionEdit.TabIndex = 13;
            // 
            // DescriptionLabel
            // 
            DescriptionLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  0);
            DescriptionLabel.Appearance.Options.UseFont = true;
            DescriptionLabel.Location = new System.Drawing.Point(52, 99);
            DescriptionLabel.Name = "DescriptionLabel";
            DescriptionLabel.Size = new System.Drawing.Size(112, 13);
            DescriptionLabel.TabIndex = 14;
            DescriptionLabel.Text = "Description (optional)";
            DescriptionLabel.UseMnemonic = false;
            // 
            // GetTemplateName
            // 
            AcceptButton = OkButton;
            Appearance.BackColor = System.Drawing.Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = CloseButton;
            ClientSize = new System.Drawing.Size(374, 196);
            Controls.Add(DescriptionLabel);
            Controls.Add(NameLabel);
            Controls.Add(DescriptionEdit);
            Controls.Add(NameEdit);
            Controls.Add(Heading);
            Controls.Add(Logo);
            Controls.Add(ButtonPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Properties.Resources.Logo;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GetTemplateName";
            Padding = new Padding(10);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Name and Description";
            Activated += new EventHandler(GetAttachmentName_Activated);
            ButtonPanel.ResumeLayout(false);
            ((ISupportInitialize)Logo).EndInit();
            ((ISupportInitialize)NameEdit.Properties).EndInit();
            ((ISupportInitialize)DescriptionEdit.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
