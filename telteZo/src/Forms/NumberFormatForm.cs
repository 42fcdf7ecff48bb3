/*
 * Shows a small modal dialog that asks the user to pick period or comma as the decimal separator
 * and reports the choice through Result. The constructor builds the controls and replaces the logo
 * and the designer's English captions with localized ones. It then preselects comma when the
 * current culture writes decimals with a comma. Both buttons only hide the form, so the caller
 * reads Result once ShowDialog returns OK.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using static telteZo.Helpers.FormatHelpers;
using static telteZo.Helpers.UiHelpers;
using telteZo.Resources;

namespace telteZo.Forms
{
    /// <summary>
    /// Defines the <see cref="NumberFormatForm" />.
    /// </summary>
    public class NumberFormatForm : XtraForm
    {
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private PictureBox Logo;
        private LabelControl Heading;
        /// <summary>
        /// The designer checks this option by default through EditValue, so Result reports a period
        /// unless the constructor or the user picks comma.
        /// </summary>
        private CheckEdit PeriodRadio;
        private CheckEdit CommaRadio;
        private FlowLayoutPanel RadioPanel;

        public NumberFormatForm()
        {
            // This must run first, because it creates every control that the following lines read
            // or assign.
            InitializeComponent();

            // Replaces the designer's Logo32 image. Reading Handle makes WinForms create the
            // window handle if it does not exist yet.
            Logo.Image = GetLogo(Handle, false);

            // These lookups overwrite the English captions set in InitializeComponent with the
            // localized strings from the static resource manager.
            Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // The width is the measured size of the localized caption plus 10 pixels of padding,
            // replacing the designer's fixed widths.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // if comma is selected as separator, change RadioPanel controls order
            if (CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(","))
            {
                // Comma goes first so that locales which write a comma as the decimal separator
                // see their own format at the top of the list.
                RadioPanel.Controls.SetChildIndex(CommaRadio, 0);
                // Both radios share RadioGroupIndex 0, so checking CommaRadio clears PeriodRadio,
                // which the designer checks by default.
                CommaRadio.Checked = true;
            }
        }

        /// <summary>
        /// The Control Button Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            // The Cancel DialogResult on this button and its role as the form's CancelButton make
            // both a click and Escape end ShowDialog with Cancel.
            Hide();
        }

        /// <summary>
        /// The Control Button Click.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Hide only hides the form; the button's DialogResult is what ends a modal ShowDialog
            // with OK.
            Hide();
        }

        /// <summary>
        /// Gets the selected <see cref="CheckNumberFormatResult"/>.
        /// </summary>
        public CheckNumberFormatResult Result => CommaRadio.Checked ? CheckNumberFormatResult.DecimalSeparatorComma : CheckNumberFormatResult.DecimalSeparatorPeriod;

        /// <summary>
        /// The Dispose.
        /// </summary>
        /// <param name="disposing">The disposing<see cref="bool"/>.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit and SuspendLayout are paired with EndInit and ResumeLayout at the end, so
        /// layout runs once after every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            ButtonPanel = new FlowLayoutPanel();
            CloseButton = new SimpleButton();
            OkButton = new SimpleButton();
            Logo = new PictureBox();
            Heading = new LabelControl();
            PeriodRadio = new CheckEdit();
            CommaRadio = new CheckEdit();
            RadioPanel = new FlowLayoutPanel();
            ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Logo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PeriodRadio.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CommaRadio.Properties).BeginInit();
            RadioPanel.SuspendLayout();
            SuspendLayout();
            // 
            // ButtonPanel
            // 
            ButtonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            ButtonPanel.Controls.Add(CloseButton);
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            ButtonPanel.Location = new System.Drawing.Point(10, 102);
            ButtonPanel.Margin = new Padding(0, 10, 0, 0);
            ButtonPanel.Name = "ButtonPanel";
            ButtonPanel.Size = new System.Drawing.Size(153, 23);
            ButtonPanel.TabIndex = 12;
            // 
            // CloseButton
            // 
            CloseButton.DialogResult = DialogResult.Cancel;
            CloseButton.Location = new System.Drawing.Point(91, 0);
            CloseButton.Margin = new Padding(10, 0, 0, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new System.Drawing.Size(62, 23);
            CloseButton.TabIndex = 9;
            CloseButton.Text = "&Cancel";
            CloseButton.Click += new EventHandler(CloseButton_Click);
            // 
            // OkButton
            // 
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Location = new System.Drawing.Point(30, 0);
            OkButton.Margin = new Padding(10, 0, 0, 0);
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(51, 23);
            OkButton.TabIndex = 8;
            OkButton.Text = "&OK";
            OkButton.Click += new EventHandler(OkButton_Click);
            // 
            // Logo
            // 
            Logo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Logo.Image = Properties.Resources.Logo32;
            Logo.Location = new System.Drawing.Point(131, 10);
            Logo.Margin = new Padding(0);
            Logo.Name = "Logo";
            Logo.Size = new System.Drawing.Size(32, 32);
            Logo.SizeMode = PictureBoxSizeMode.StretchImage;
            Logo.TabIndex = 10;
            Logo.TabStop = false;
            // 
            // Heading
            // 
            Heading.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            Heading.Appearance.Options.UseFont = true;
            Heading.Appearance.Options.UseTextOptions = true;
            Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            Heading.AutoSizeMode = LabelAutoSizeMode.None;
            Heading.Location = new System.Drawing.Point(10, 10);
            Heading.Margin = new Padding(10, 0, 0, 0);
            Heading.Name = "Heading";
            Heading.Size = new System.Drawing.Size(114, 32);
            Heading.TabIndex = 14;
            Heading.Text = "Please select the number format:";
            // 
            // PeriodRadio
            // 
            PeriodRadio.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            PeriodRadio.EditValue = true;
            PeriodRadio.Location = new System.Drawing.Point(0, 3);
            PeriodRadio.Margin = new Padding(0, 3, 3, 0);
            PeriodRadio.Name = "PeriodRadio";
            PeriodRadio.Properties.Caption = "1,234.56";
            PeriodRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            PeriodRadio.Properties.RadioGroupIndex = 0;
            PeriodRadio.Size = new System.Drawing.Size(138, 19);
            PeriodRadio.TabIndex = 15;
            // 
            // CommaRadio
            // 
            CommaRadio.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            CommaRadio.Location = new System.Drawing.Point(0, 25);
            CommaRadio.Margin = new Padding(0, 3, 3, 3);
            CommaRadio.Name = "CommaRadio";
            CommaRadio.Properties.Caption = "1.234,56";
            CommaRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            CommaRadio.Properties.RadioGroupIndex = 0;
            CommaRadio.Size = new System.Drawing.Size(138, 19);
            CommaRadio.TabIndex = 16;
            CommaRadio.TabStop = false;
            // 
            // RadioPanel
            // 
            RadioPanel.Controls.Add(PeriodRadio);
            RadioPanel.Controls.Add(CommaRadio);
            RadioPanel.Location = new System.Drawing.Point(10, 45);
            RadioPanel.Name = "RadioPanel";
            RadioPanel.Size = new System.Drawing.Size(153, 54);
            RadioPanel.TabIndex = 17;
            // 
            // NumberFormatForm
            // 
            AcceptButton = OkButton;
            Appearance.BackColor = System.Drawing.Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = CloseButton;
            ClientSize = new System.Drawing.Size(173, 133);
            Controls.Add(RadioPanel);
            Controls.Add(Heading);
            Controls.Add(ButtonPanel);
            Controls.Add(Logo);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Properties.Resources.Logo;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NumberFormatForm";
            Padding = new Padding(10);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Number Format";
            ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Logo).EndInit();
            ((System.ComponentModel.ISupportInitialize)PeriodRadio.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CommaRadio.Properties).EndInit();
            RadioPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// The field is static, so it is set before any constructor runs and the resource lookups
        /// in the constructor can use it.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Forms.NumberFormatForm));
    }
}
