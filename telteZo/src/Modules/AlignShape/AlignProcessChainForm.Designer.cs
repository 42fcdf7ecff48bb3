using DevExpress.XtraEditors;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Modules.AlignShape
{
    partial class AlignProcessChainForm
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private LabelControl Heading;
        private PictureBox Logo;
        private SpinEdit AngleEdit;
        private LabelControl AngleLabel;
        private LabelControl SpaceLabel;
        public SpinEdit SpaceEdit;
        private ComboBoxEdit SpaceUnit;
        private TableLayoutPanel ProcessChainPanel;
        private LabelControl SizeLabel;
        public SpinEdit SizeEdit;
        private ComboBoxEdit SizeUnit;
        private SimpleButton DistributeButton;
        private LabelControl DistributeLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ButtonPanel = new FlowLayoutPanel();
            CloseButton = new SimpleButton();
            OkButton = new SimpleButton();
            Heading = new LabelControl();
            Logo = new PictureBox();
            AngleEdit = new SpinEdit();
            AngleLabel = new LabelControl();
            SpaceLabel = new LabelControl();
            SpaceEdit = new SpinEdit();
            SpaceUnit = new ComboBoxEdit();
            ProcessChainPanel = new TableLayoutPanel();
            DistributeButton = new SimpleButton();
            DistributeLabel = new LabelControl();
            SizeLabel = new LabelControl();
            SizeEdit = new SpinEdit();
            SizeUnit = new ComboBoxEdit();
            ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Logo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)AngleEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SpaceEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SpaceUnit.Properties).BeginInit();
            ProcessChainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)SizeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SizeUnit.Properties).BeginInit();
            SuspendLayout();
            // ButtonPanel
            ButtonPanel.BackColor = Color.Transparent;
            ButtonPanel.Controls.Add(CloseButton);
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            ButtonPanel.Location = new Point(10, 163);
            ButtonPanel.Margin = new Padding(0, 10, 0, 0);
            ButtonPanel.Name = "ButtonPanel";
            ButtonPanel.Size = new Size(364, 23);
            ButtonPanel.TabIndex = 12;
            // CloseButton
            CloseButton.DialogResult = DialogResult.Cancel;
            CloseButton.Location = new Point(302, 0);
            CloseButton.Margin = new Padding(10, 0, 0, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new Size(62, 23);
            CloseButton.TabIndex = 8;
            CloseButton.Text = "&Cancel";
            CloseButton.Click += CloseButton_Click;
            // OkButton
            OkButton.Location = new Point(192, 0);
            OkButton.Margin = new Padding(10, 0, 0, 0);
            OkButton.Name = "OkButton";
            OkButton.Size = new Size(100, 23);
            OkButton.TabIndex = 7;
            OkButton.Text = "&Apply";
            OkButton.Click += OkButton_Click;
            // Heading
            Heading.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            Heading.Appearance.Options.UseFont = true;
            Heading.Appearance.Options.UseTextOptions = true;
            Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            Heading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            Heading.Location = new Point(52, 10);
            Heading.Margin = new Padding(10, 0, 0, 0);
            Heading.Name = "Heading";
            Heading.Size = new Size(322, 32);
            Heading.TabIndex = 11;
            Heading.Text = "Please define the metrics for the process chain or use the defaults based on the 'Master' object:";
            // Logo
            Logo.Image = global::telteZo.Properties.Resources.Logo32;
            Logo.Location = new Point(10, 10);
            Logo.Margin = new Padding(0);
            Logo.Name = "Logo";
            Logo.Size = new Size(32, 32);
            Logo.SizeMode = PictureBoxSizeMode.StretchImage;
            Logo.TabIndex = 10;
            Logo.TabStop = false;
            // AngleEdit
            AngleEdit.EditValue = 90m;
            AngleEdit.Location = new Point(140, 3);
            AngleEdit.Margin = new Padding(19, 3, 3, 3);
            AngleEdit.Name = "AngleEdit";
            AngleEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            AngleEdit.Properties.Increment = 15m;
            AngleEdit.Properties.IsFloatValue = false;
            AngleEdit.Properties.Mask.EditMask = "N00";
            AngleEdit.Properties.MaxValue = 180m;
            AngleEdit.Properties.MinValue = 90m;
            AngleEdit.Size = new Size(51, 20);
            AngleEdit.TabIndex = 18;
            AngleEdit.EditValueChanged += EditValueChanged;
            // AngleLabel
            AngleLabel.Location = new Point(0, 6);
            AngleLabel.Margin = new Padding(0, 6, 10, 0);
            AngleLabel.Name = "AngleLabel";
            AngleLabel.Size = new Size(27, 13);
            AngleLabel.TabIndex = 19;
            AngleLabel.Text = "Angle";
            // SpaceLabel
            SpaceLabel.Appearance.Options.UseTextOptions = true;
            SpaceLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            SpaceLabel.Location = new Point(0, 32);
            SpaceLabel.Margin = new Padding(0, 6, 10, 0);
            SpaceLabel.Name = "SpaceLabel";
            SpaceLabel.Size = new Size(111, 13);
            SpaceLabel.TabIndex = 20;
            SpaceLabel.Text = "Space between Arrows";
            // SpaceEdit
            SpaceEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            SpaceEdit.Location = new Point(121, 29);
            SpaceEdit.Margin = new Padding(0, 3, 3, 3);
            SpaceEdit.Name = "SpaceEdit";
            SpaceEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            SpaceEdit.Properties.Increment = 0.05m;
            SpaceEdit.Properties.Mask.EditMask = "###0.00";
            SpaceEdit.Properties.Mask.ShowPlaceHolders = false;
            SpaceEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            SpaceEdit.Properties.MaxValue = 9999m;
            SpaceEdit.Size = new Size(70, 20);
            SpaceEdit.TabIndex = 22;
            SpaceEdit.EditValueChanged += EditValueChanged;
            // SpaceUnit
            SpaceUnit.EditValue = "cm";
            SpaceUnit.Location = new Point(194, 29);
            SpaceUnit.Margin = new Padding(0, 3, 0, 3);
            SpaceUnit.Name = "SpaceUnit";
            SpaceUnit.Properties.AllowFocused = false;
            SpaceUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            SpaceUnit.Properties.Items.AddRange(new object[] { "cm", "in", "pt" });
            SpaceUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            SpaceUnit.Size = new Size(40, 20);
            SpaceUnit.TabIndex = 23;
            SpaceUnit.SelectedValueChanged += SpaceUnit_SelectedValueChanged;
            // ProcessChainPanel
            ProcessChainPanel.BackColor = Color.Transparent;
            ProcessChainPanel.ColumnCount = 3;
            ProcessChainPanel.ColumnStyles.Add(new ColumnStyle());
            ProcessChainPanel.ColumnStyles.Add(new ColumnStyle());
            ProcessChainPanel.ColumnStyles.Add(new ColumnStyle());
            ProcessChainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            ProcessChainPanel.Controls.Add(DistributeButton, 1, 3);
            ProcessChainPanel.Controls.Add(DistributeLabel, 0, 3);
            ProcessChainPanel.Controls.Add(SizeLabel, 0, 2);
            ProcessChainPanel.Controls.Add(AngleLabel, 0, 0);
            ProcessChainPanel.Controls.Add(SpaceLabel, 0, 1);
            ProcessChainPanel.Controls.Add(AngleEdit, 1, 0);
            ProcessChainPanel.Controls.Add(SpaceEdit, 1, 1);
            ProcessChainPanel.Controls.Add(SpaceUnit, 2, 1);
            ProcessChainPanel.Controls.Add(SizeEdit, 1, 2);
            ProcessChainPanel.Controls.Add(SizeUnit, 2, 2);
            ProcessChainPanel.Location = new Point(52, 45);
            ProcessChainPanel.Name = "ProcessChainPanel";
            ProcessChainPanel.RowCount = 4;
            ProcessChainPanel.RowStyles.Add(new RowStyle());
            ProcessChainPanel.RowStyles.Add(new RowStyle());
            ProcessChainPanel.RowStyles.Add(new RowStyle());
            ProcessChainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            ProcessChainPanel.Size = new Size(322, 105);
            ProcessChainPanel.TabIndex = 24;
            // DistributeButton
            ProcessChainPanel.SetColumnSpan(DistributeButton, 2);
            DistributeButton.Location = new Point(121, 81);
            DistributeButton.Margin = new Padding(0, 3, 0, 0);
            DistributeButton.Name = "DistributeButton";
            DistributeButton.Size = new Size(108, 19);
            DistributeButton.TabIndex = 25;
            DistributeButton.Text = "&Distribute";
            DistributeButton.Click += DistributeButton_Click;
            // DistributeLabel
            DistributeLabel.Appearance.Options.UseTextOptions = true;
            DistributeLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            DistributeLabel.Location = new Point(0, 84);
            DistributeLabel.Margin = new Padding(0, 6, 10, 0);
            DistributeLabel.Name = "DistributeLabel";
            DistributeLabel.Size = new Size(28, 13);
            DistributeLabel.TabIndex = 27;
            DistributeLabel.Text = "Width";
            // SizeLabel
            SizeLabel.Appearance.Options.UseTextOptions = true;
            SizeLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            SizeLabel.Location = new Point(0, 58);
            SizeLabel.Margin = new Padding(0, 6, 10, 0);
            SizeLabel.Name = "SizeLabel";
            SizeLabel.Size = new Size(31, 13);
            SizeLabel.TabIndex = 24;
            SizeLabel.Text = "Height";
            // SizeEdit
            SizeEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            SizeEdit.Location = new Point(121, 55);
            SizeEdit.Margin = new Padding(0, 3, 3, 3);
            SizeEdit.Name = "SizeEdit";
            SizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            SizeEdit.Properties.Increment = 0.05m;
            SizeEdit.Properties.Mask.EditMask = "###0.00";
            SizeEdit.Properties.Mask.ShowPlaceHolders = false;
            SizeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            SizeEdit.Properties.MaxValue = 9999m;
            SizeEdit.Size = new Size(70, 20);
            SizeEdit.TabIndex = 25;
            SizeEdit.EditValueChanged += EditValueChanged;
            // SizeUnit
            SizeUnit.EditValue = "cm";
            SizeUnit.Location = new Point(194, 55);
            SizeUnit.Margin = new Padding(0, 3, 0, 3);
            SizeUnit.Name = "SizeUnit";
            SizeUnit.Properties.AllowFocused = false;
            SizeUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            SizeUnit.Properties.Items.AddRange(new object[] { "cm", "in", "pt" });
            SizeUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            SizeUnit.Size = new Size(40, 20);
            SizeUnit.TabIndex = 26;
            SizeUnit.SelectedValueChanged += SizeUnit_SelectedValueChanged;
            // AlignProcessChainForm
            AcceptButton = OkButton;
            Appearance.BackColor = Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = CloseButton;
            ClientSize = new Size(384, 197);
            Controls.Add(ProcessChainPanel);
            Controls.Add(ButtonPanel);
            Controls.Add(Heading);
            Controls.Add(Logo);
            Cursor = Cursors.Default;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Properties.Resources.Logo;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AlignProcessChainForm";
            Padding = new Padding(10);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Align Process Chain";
            ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Logo).EndInit();
            ((System.ComponentModel.ISupportInitialize)AngleEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)SpaceEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)SpaceUnit.Properties).EndInit();
            ProcessChainPanel.ResumeLayout(false);
            ProcessChainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)SizeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)SizeUnit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
