/*
 * A borderless popup form that lets the user keep a waterfall's old style or switch to a new style
 * with a chosen layout. The caller constructs it with a Waterfall and must call Initialize with
 * the two style names before showing it. Initialize sets the localized texts, fills the layout
 * list from the presentation style's XML and widens the form to fit the longest text. Apply passes
 * the choice and the selected layout's Id to the waterfall, saves it and closes the form. Clicking
 * the logo closes the form without applying anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Controls;
using telteZo.Properties;
using telteZo.Resources.Modules.WaterfallWizard;
using DocumentWindow = Microsoft.Office.Interop.PowerPoint.DocumentWindow;

namespace telteZo.Modules.WaterfallWizard
{
    /// <summary>
    /// Pairs display text with an arbitrary payload; ToString returns Text, so list controls show
    /// that text.
    /// </summary>
    internal class ComboBoxItem
    {
        public string Text { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class StyleSelector : DevExpress.XtraEditors.XtraForm
    {
        private readonly Waterfall waterfall;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.CheckEdit OldStyleCheck;
        private DevExpress.XtraEditors.CheckEdit NewStyleCheck;
        private DevExpress.XtraEditors.LabelControl Heading;
        private DevExpress.XtraEditors.SimpleButton ApplyButton;
        private LogoPictureBox Logo;
        private DevExpress.XtraEditors.ComboBoxEdit NewStyleLayoutEdit;
        private DevExpress.XtraEditors.LabelControl OldStyleLayoutLabel;
        /// <summary>
        /// Source of the localized captions that Initialize writes over the designer defaults.
        /// </summary>
        private ResourceManager resources = global::telteZo.Resources.Modules.WaterfallWizard.StyleSelector.ResourceManager;

        public StyleSelector(Waterfall waterfall)
        {
            this.waterfall = waterfall;

            InitializeComponent();

            // Replaces the designer's Logo16 image. Reading Handle creates the window if it does
            // not exist yet.
            Logo.Image = UiHelpers.GetLogo(Handle, true);
        }

        /// <summary>
        /// Layouts are added without clearing the list first, so a second call would list each
        /// layout twice.
        /// </summary>
        public void Initialize(string oldStyle, string newStyle)
        {
            // Localize
            NewStyleCheck.Text = string.Format(resources.GetString("NewStyleCheck_Text"), newStyle);
            OldStyleCheck.Text = string.Format(resources.GetString("OldStyleCheck_Text"), oldStyle);
            Heading.Text = resources.GetString("Heading_Text");
            ApplyButton.Text = resources.GetString("ApplyButton_Text");

            // Properties
            NewStyleCheck.Width = NewStyleCheck.CalcBestSize().Width;
            OldStyleCheck.Width = OldStyleCheck.CalcBestSize().Width;

            // Fallback gutter used when the zoom cannot be read.
            var gutterWidth = 20;

            // Do we need to adjust for zoom?
            DocumentWindow documentWindow = null;

            try
            {
                documentWindow = PowerPointHelpers.PptApp.ActiveWindow;

                // Adjust gutterWidth for zoom level
                gutterWidth = UiHelpers.Zoom(Logo.Width, documentWindow.HWND);
            }
            catch (Exception)
            {
                // Swallow. No matter.
            }
            finally
            {
                // Clean up if required
                if (documentWindow != null)
                {
                    // Releases the COM reference to the PowerPoint window as soon as the zoom has
                    // been read.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(documentWindow);
                }
            }

            // Tracks the position of each added layout. If several names match, the last one stays
            // selected.
            int layoutIndex = 0;

            // Add layout options
            foreach (XmlElement layoutElement in waterfall.XmlDocumentInPresentationStyle.SelectNodes("/rendavo/layouts/layout"))
            {
                var layout = new WaterfallLayout(layoutElement);
                NewStyleLayoutEdit.Properties.Items.Add(layout);

                if (layout.Name.Equals(Waterfall.Layout.Name, StringComparison.OrdinalIgnoreCase))
                {
                    NewStyleLayoutEdit.SelectedIndex = layoutIndex;
                }

                layoutIndex++;
            }

            // Ensure to also select a value even if the one from the presentation style was not available
            if (NewStyleLayoutEdit.SelectedIndex == -1 && NewStyleLayoutEdit.Properties.Items.Count > 0)
            {
                NewStyleLayoutEdit.SelectedIndex = 0;
            }

            // Disable the layout gallery selection of there are not multiple layouts to choose from (or none at all)
            NewStyleLayoutEdit.Enabled = NewStyleLayoutEdit.Properties.Items.Count > 1;
            
            // Also for the old layout
            OldStyleLayoutLabel.Text = Waterfall.Layout.Name;

            // Example: rights of 190, 216, 176 and 90 give 216. With Heading.Left 7 and a gutter
            // of 20, the client width is 216 + 7 + 40 = 263.
            var right = new[] { NewStyleCheck.Right, OldStyleCheck.Right, Heading.Right, OldStyleLayoutLabel.Right }.Max();
            ClientSize = new Size(right + Heading.Left + gutterWidth * 2, ClientSize.Height);
            // The logo is anchored top-right, so it moves with the new width. This call keeps it
            // drawn above the other controls.
            Logo.BringToFront();
        }

        /// <summary>
        /// The "Apply" button was clicked
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            // True keeps the old style. The layout Id is null when nothing is selected.
            waterfall.ApplyStyle(OldStyleCheck.Checked, (NewStyleLayoutEdit.SelectedItem as WaterfallLayout)?.Id);
            waterfall.Save();

            Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            try
            {
                using (var p = new Pen(telteZo.Core.Constants.CORPORATE_RED))
                {
                    // Width and height are reduced by one so that the right and bottom edges fall
                    // inside the form. The form has no system border.
                    e.Graphics.DrawRectangle(p, 0, 0, Size.Width - 1, Size.Height - 1);
                }
            }
            catch (Exception ex)
            {
                // Ignore
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Dismisses the popup without applying a style.
        /// </summary>
        private void Logo_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both CheckEdits share RadioGroupIndex 1, so they behave as one radio group, with New
        /// style checked initially.
        /// </summary>
        private void InitializeComponent()
        {
            this.OldStyleCheck = new DevExpress.XtraEditors.CheckEdit();
            this.NewStyleCheck = new DevExpress.XtraEditors.CheckEdit();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            this.ApplyButton = new DevExpress.XtraEditors.SimpleButton();
            this.NewStyleLayoutEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.OldStyleLayoutLabel = new DevExpress.XtraEditors.LabelControl();
            this.Logo = new telteZo.Modules.SmartElements.Controls.LogoPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.OldStyleCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewStyleCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewStyleLayoutEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.SuspendLayout();
            // 
            // OldStyleCheck
            // 
            this.OldStyleCheck.Location = new System.Drawing.Point(7, 74);
            this.OldStyleCheck.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.OldStyleCheck.Name = "OldStyleCheck";
            this.OldStyleCheck.Properties.AllowFocused = false;
            this.OldStyleCheck.Properties.Caption = "Old Style (Current)";
            this.OldStyleCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.OldStyleCheck.Properties.RadioGroupIndex = 1;
            this.OldStyleCheck.Size = new System.Drawing.Size(209, 19);
            this.OldStyleCheck.TabIndex = 22;
            this.OldStyleCheck.TabStop = false;
            // 
            // NewStyleCheck
            // 
            this.NewStyleCheck.EditValue = true;
            this.NewStyleCheck.Location = new System.Drawing.Point(7, 26);
            this.NewStyleCheck.Margin = new System.Windows.Forms.Padding(0);
            this.NewStyleCheck.Name = "NewStyleCheck";
            this.NewStyleCheck.Properties.AllowFocused = false;
            this.NewStyleCheck.Properties.Caption = "New Style";
            this.NewStyleCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.NewStyleCheck.Properties.RadioGroupIndex = 1;
            this.NewStyleCheck.Size = new System.Drawing.Size(188, 19);
            this.NewStyleCheck.TabIndex = 21;
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.Location = new System.Drawing.Point(7, 7);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(169, 13);
            this.Heading.TabIndex = 23;
            this.Heading.Text = "Please select a Waterfall style:";
            // 
            // ApplyButton
            // 
            this.ApplyButton.AllowFocus = false;
            this.ApplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ApplyButton.Location = new System.Drawing.Point(7, 121);
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Size = new System.Drawing.Size(209, 23);
            this.ApplyButton.TabIndex = 25;
            this.ApplyButton.Text = "Apply";
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // NewStyleLayoutEdit
            // 
            this.NewStyleLayoutEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NewStyleLayoutEdit.Location = new System.Drawing.Point(25, 48);
            this.NewStyleLayoutEdit.Name = "NewStyleLayoutEdit";
            this.NewStyleLayoutEdit.Properties.AllowFocused = false;
            this.NewStyleLayoutEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.NewStyleLayoutEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.NewStyleLayoutEdit.Size = new System.Drawing.Size(191, 20);
            this.NewStyleLayoutEdit.TabIndex = 27;
            // 
            // OldStyleLayoutLabel
            // 
            this.OldStyleLayoutLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.OldStyleLayoutLabel.Location = new System.Drawing.Point(25, 96);
            this.OldStyleLayoutLabel.Name = "OldStyleLayoutLabel";
            this.OldStyleLayoutLabel.Size = new System.Drawing.Size(65, 13);
            this.OldStyleLayoutLabel.TabIndex = 28;
            this.OldStyleLayoutLabel.Text = "<Old layout>";
            // 
            // Logo
            // 
            this.Logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Logo.Image = global::telteZo.Properties.Resources.Logo16;
            this.Logo.Location = new System.Drawing.Point(196, 7);
            this.Logo.Margin = new System.Windows.Forms.Padding(1, 5, 5, 5);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(20, 20);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 26;
            this.Logo.TabStop = false;
            this.Logo.Click += new System.EventHandler(this.Logo_Click);
            // 
            // StyleSelector
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(223, 151);
            this.Controls.Add(this.OldStyleLayoutLabel);
            this.Controls.Add(this.NewStyleLayoutEdit);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.OldStyleCheck);
            this.Controls.Add(this.NewStyleCheck);
            this.Controls.Add(this.Heading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StyleSelector";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.OldStyleCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewStyleCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewStyleLayoutEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
