using DevExpress.XtraEditors;
using telteZo.Resources;
using System.ComponentModel;
using System.Windows.Forms;

namespace telteZo.Modules.Admin
{
    partial class ShapeDimensionsForm
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.Admin.ShapeDimensionsForm));

        private IContainer components = null;
        private PictureBox Logo;
        private LabelControl Heading;
        private TableLayoutPanel DimensionsTable;
        private LabelControl XLabel;
        private LabelControl YLabel;
        private LabelControl WidthLabel;
        private LabelControl HeightLabel;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private LabelControl InLabel;
        private LabelControl CmLabel;
        private SpinEdit HeightPt;
        private SpinEdit WidthPt;
        private SpinEdit YPt;
        private SpinEdit XPt;
        private LabelControl PtLabel;
        private SpinEdit XCm;
        private SpinEdit XIn;
        private SpinEdit YCm;
        private SpinEdit WidthCm;
        private SpinEdit HeightCm;
        private SpinEdit YIn;
        private SpinEdit WidthIn;
        private SpinEdit HeightIn;
        private SimpleButton CopyButton;
        private DevExpress.XtraEditors.CheckButton OriginTopLeft;
        private DevExpress.XtraEditors.CheckButton OriginTopCenter;
        private DevExpress.XtraEditors.CheckButton OriginTopRight;
        private DevExpress.XtraEditors.CheckButton OriginMiddleLeft;
        private DevExpress.XtraEditors.CheckButton OriginMiddleCenter;
        private DevExpress.XtraEditors.CheckButton OriginMiddleRight;
        private DevExpress.XtraEditors.CheckButton OriginBottomLeft;
        private DevExpress.XtraEditors.CheckButton OriginBottomCenter;
        private DevExpress.XtraEditors.CheckButton OriginBottomRight;
        private SimpleButton XPtCopyButton;
        private SimpleButton YPtCopyButton;
        private SimpleButton WidthPtCopyButton;
        private SimpleButton HeightPtCopyButton;
        private SimpleButton HeightCmCopyButton;
        private SimpleButton WidthCmCopyButton;
        private SimpleButton YCmCopyButton;
        private SimpleButton XCmCopyButton;
        private SimpleButton XInCopyButton;
        private SimpleButton YInCopyButton;
        private SimpleButton WidthInCopyButton;
        private SimpleButton HeightInCopyButton;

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
            this.Logo = new PictureBox();
            this.Heading = new LabelControl();
            this.DimensionsTable = new TableLayoutPanel();
            this.InLabel = new LabelControl();
            this.CmLabel = new LabelControl();
            this.XLabel = new LabelControl();
            this.XPt = new SpinEdit();
            this.PtLabel = new LabelControl();
            this.XCm = new SpinEdit();
            this.XIn = new SpinEdit();
            this.HeightPt = new SpinEdit();
            this.HeightCm = new SpinEdit();
            this.XPtCopyButton = new SimpleButton();
            this.HeightIn = new SpinEdit();
            this.WidthPt = new SpinEdit();
            this.WidthCm = new SpinEdit();
            this.WidthIn = new SpinEdit();
            this.HeightLabel = new LabelControl();
            this.WidthLabel = new LabelControl();
            this.YPt = new SpinEdit();
            this.YCm = new SpinEdit();
            this.YIn = new SpinEdit();
            this.YLabel = new LabelControl();
            this.YPtCopyButton = new SimpleButton();
            this.WidthPtCopyButton = new SimpleButton();
            this.HeightPtCopyButton = new SimpleButton();
            this.HeightCmCopyButton = new SimpleButton();
            this.WidthCmCopyButton = new SimpleButton();
            this.YCmCopyButton = new SimpleButton();
            this.XCmCopyButton = new SimpleButton();
            this.XInCopyButton = new SimpleButton();
            this.YInCopyButton = new SimpleButton();
            this.WidthInCopyButton = new SimpleButton();
            this.HeightInCopyButton = new SimpleButton();
            this.ButtonPanel = new FlowLayoutPanel();
            this.CloseButton = new SimpleButton();
            this.OkButton = new SimpleButton();
            this.CopyButton = new SimpleButton();
            this.OriginTopLeft = new DevExpress.XtraEditors.CheckButton();
            this.OriginTopCenter = new DevExpress.XtraEditors.CheckButton();
            this.OriginTopRight = new DevExpress.XtraEditors.CheckButton();
            this.OriginMiddleLeft = new DevExpress.XtraEditors.CheckButton();
            this.OriginMiddleCenter = new DevExpress.XtraEditors.CheckButton();
            this.OriginMiddleRight = new DevExpress.XtraEditors.CheckButton();
            this.OriginBottomLeft = new DevExpress.XtraEditors.CheckButton();
            this.OriginBottomCenter = new DevExpress.XtraEditors.CheckButton();
            this.OriginBottomRight = new DevExpress.XtraEditors.CheckButton();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.DimensionsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.XPt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XCm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XIn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightPt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightCm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightIn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthPt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthCm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthIn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YPt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YCm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YIn.Properties)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Logo
            // 
            this.Logo.Image = telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(10, 10);
            this.Logo.Margin = new Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 0;
            this.Logo.TabStop = false;
            // 
            // Heading
            // 
            this.Heading.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Heading.Appearance.Options.UseFont = true;
            this.Heading.Appearance.Options.UseTextOptions = true;
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Heading.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.Heading.Location = new System.Drawing.Point(52, 10);
            this.Heading.Margin = new Padding(10, 0, 0, 0);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(415, 32);
            this.Heading.TabIndex = 2;
            this.Heading.Text = "Please review or edit the currently selected object's position and size:";
            // 
            // DimensionsTable
            // 
            this.DimensionsTable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DimensionsTable.AutoSize = true;
            this.DimensionsTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DimensionsTable.BackColor = System.Drawing.Color.Transparent;
            this.DimensionsTable.ColumnCount = 7;
            this.DimensionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.DimensionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.DimensionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.DimensionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.DimensionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.DimensionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.DimensionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.DimensionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.DimensionsTable.Controls.Add(this.InLabel, 5, 0);
            this.DimensionsTable.Controls.Add(this.CmLabel, 3, 0);
            this.DimensionsTable.Controls.Add(this.XLabel, 0, 1);
            this.DimensionsTable.Controls.Add(this.XPt, 1, 1);
            this.DimensionsTable.Controls.Add(this.PtLabel, 1, 0);
            this.DimensionsTable.Controls.Add(this.XCm, 3, 1);
            this.DimensionsTable.Controls.Add(this.XIn, 5, 1);
            this.DimensionsTable.Controls.Add(this.HeightPt, 1, 4);
            this.DimensionsTable.Controls.Add(this.HeightCm, 3, 4);
            this.DimensionsTable.Controls.Add(this.XPtCopyButton, 2, 1);
            this.DimensionsTable.Controls.Add(this.HeightIn, 5, 4);
            this.DimensionsTable.Controls.Add(this.WidthPt, 1, 3);
            this.DimensionsTable.Controls.Add(this.WidthCm, 3, 3);
            this.DimensionsTable.Controls.Add(this.WidthIn, 5, 3);
            this.DimensionsTable.Controls.Add(this.HeightLabel, 0, 4);
            this.DimensionsTable.Controls.Add(this.WidthLabel, 0, 3);
            this.DimensionsTable.Controls.Add(this.YPt, 1, 2);
            this.DimensionsTable.Controls.Add(this.YCm, 3, 2);
            this.DimensionsTable.Controls.Add(this.YIn, 5, 2);
            this.DimensionsTable.Controls.Add(this.YLabel, 0, 2);
            this.DimensionsTable.Controls.Add(this.YPtCopyButton, 2, 2);
            this.DimensionsTable.Controls.Add(this.WidthPtCopyButton, 2, 3);
            this.DimensionsTable.Controls.Add(this.HeightPtCopyButton, 2, 4);
            this.DimensionsTable.Controls.Add(this.HeightCmCopyButton, 4, 4);
            this.DimensionsTable.Controls.Add(this.WidthCmCopyButton, 4, 3);
            this.DimensionsTable.Controls.Add(this.YCmCopyButton, 4, 2);
            this.DimensionsTable.Controls.Add(this.XCmCopyButton, 4, 1);
            this.DimensionsTable.Controls.Add(this.XInCopyButton, 6, 1);
            this.DimensionsTable.Controls.Add(this.YInCopyButton, 6, 2);
            this.DimensionsTable.Controls.Add(this.WidthInCopyButton, 6, 3);
            this.DimensionsTable.Controls.Add(this.HeightInCopyButton, 6, 4);
            this.DimensionsTable.Location = new System.Drawing.Point(10, 71);
            this.DimensionsTable.Name = "DimensionsTable";
            this.DimensionsTable.RowCount = 5;
            this.DimensionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DimensionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DimensionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DimensionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DimensionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DimensionsTable.Size = new System.Drawing.Size(459, 128);
            this.DimensionsTable.TabIndex = 5;
            // 
            // InLabel
            // 
            this.InLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.InLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.InLabel.Appearance.Options.UseFont = true;
            this.InLabel.Location = new System.Drawing.Point(424, 6);
            this.InLabel.Margin = new Padding(6, 6, 5, 5);
            this.InLabel.Name = "InLabel";
            this.InLabel.Size = new System.Drawing.Size(10, 13);
            this.InLabel.TabIndex = 14;
            this.InLabel.Text = "in";
            // 
            // CmLabel
            // 
            this.CmLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CmLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.CmLabel.Appearance.Options.UseFont = true;
            this.CmLabel.Location = new System.Drawing.Point(286, 6);
            this.CmLabel.Margin = new Padding(6, 6, 5, 5);
            this.CmLabel.Name = "CmLabel";
            this.CmLabel.Size = new System.Drawing.Size(15, 13);
            this.CmLabel.TabIndex = 13;
            this.CmLabel.Text = "cm";
            // 
            // XLabel
            // 
            this.XLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.XLabel.Appearance.Options.UseFont = true;
            this.XLabel.Dock = DockStyle.Right;
            this.XLabel.Location = new System.Drawing.Point(55, 30);
            this.XLabel.Margin = new Padding(0, 6, 5, 0);
            this.XLabel.Name = "XLabel";
            this.XLabel.Size = new System.Drawing.Size(20, 13);
            this.XLabel.TabIndex = 7;
            this.XLabel.Text = "Left";
            // 
            // XPt
            // 
            this.XPt.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.XPt.Location = new System.Drawing.Point(83, 27);
            this.XPt.Name = "XPt";
            this.XPt.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.XPt.Properties.Mask.EditMask = "-?(\\d{1,4}|\\d{1,4}\\R.\\d+)";
            this.XPt.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.XPt.Properties.Mask.ShowPlaceHolders = false;
            this.XPt.Properties.MaxValue = new decimal(new int[] {
            4032,
            0,
            0,
            0});
            this.XPt.Properties.MinValue = new decimal(new int[] {
            4032,
            0,
            0,
            -2147483648});
            this.XPt.Size = new System.Drawing.Size(87, 20);
            this.XPt.TabIndex = 0;
            this.XPt.EditValueChanged += this.XPt_EditValueChanged;
            // 
            // PtLabel
            // 
            this.PtLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.PtLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.PtLabel.Appearance.Options.UseFont = true;
            this.PtLabel.Location = new System.Drawing.Point(157, 6);
            this.PtLabel.Margin = new Padding(6, 6, 5, 5);
            this.PtLabel.Name = "PtLabel";
            this.PtLabel.Size = new System.Drawing.Size(11, 13);
            this.PtLabel.TabIndex = 10;
            this.PtLabel.Text = "pt";
            // 
            // XCm
            // 
            this.XCm.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.XCm.Location = new System.Drawing.Point(216, 27);
            this.XCm.Name = "XCm";
            this.XCm.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.XCm.Properties.Mask.EditMask = "-?(\\d{1,3}|\\d{1,3}\\R.\\d+)";
            this.XCm.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.XCm.Properties.Mask.ShowPlaceHolders = false;
            this.XCm.Properties.MaxValue = new decimal(new int[] {
            14224,
            0,
            0,
            131072});
            this.XCm.Properties.MinValue = new decimal(new int[] {
            14224,
            0,
            0,
            -2147352576});
            this.XCm.Size = new System.Drawing.Size(87, 20);
            this.XCm.TabIndex = 4;
            this.XCm.EditValueChanged += this.XCm_EditValueChanged;
            // 
            // XIn
            // 
            this.XIn.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.XIn.Location = new System.Drawing.Point(349, 27);
            this.XIn.Name = "XIn";
            this.XIn.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.XIn.Properties.Mask.EditMask = "-?(\\d{1,2}|\\d{1,2}\\R.\\d+)";
            this.XIn.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.XIn.Properties.Mask.ShowPlaceHolders = false;
            this.XIn.Properties.MaxValue = new decimal(new int[] {
            56,
            0,
            0,
            0});
            this.XIn.Properties.MinValue = new decimal(new int[] {
            56,
            0,
            0,
            -2147483648});
            this.XIn.Size = new System.Drawing.Size(87, 20);
            this.XIn.TabIndex = 8;
            this.XIn.EditValueChanged += this.XIn_EditValueChanged;
            // 
            // HeightPt
            // 
            this.HeightPt.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.HeightPt.Location = new System.Drawing.Point(83, 105);
            this.HeightPt.Name = "HeightPt";
            this.HeightPt.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.HeightPt.Properties.Mask.EditMask = @"(\d{1,4}|\d{1,4}\R.\d+)";
            this.HeightPt.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.HeightPt.Properties.Mask.ShowPlaceHolders = false;
            this.HeightPt.Properties.MaxValue = new decimal(new int[] {
            4032,
            0,
            0,
            0});
            this.HeightPt.Size = new System.Drawing.Size(87, 20);
            this.HeightPt.TabIndex = 3;
            this.HeightPt.EditValueChanged += this.HeightPt_EditValueChanged;
            // 
            // HeightCm
            // 
            this.HeightCm.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.HeightCm.Location = new System.Drawing.Point(216, 105);
            this.HeightCm.Name = "HeightCm";
            this.HeightCm.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.HeightCm.Properties.Mask.EditMask = "(\\d{1,3}|\\d{1,3}\\R.\\d+)";
            this.HeightCm.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.HeightCm.Properties.Mask.ShowPlaceHolders = false;
            this.HeightCm.Properties.MaxValue = new decimal(new int[] {
            14224,
            0,
            0,
            131072});
            this.HeightCm.Size = new System.Drawing.Size(87, 20);
            this.HeightCm.TabIndex = 7;
            this.HeightCm.EditValueChanged += this.HeightCm_EditValueChanged;
            // 
            // XPtCopyButton
            // 
            this.XPtCopyButton.AllowFocus = false;
            this.XPtCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.XPtCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.XPtCopyButton.Location = new System.Drawing.Point(173, 27);
            this.XPtCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.XPtCopyButton.Name = "XPtCopyButton";
            this.XPtCopyButton.Size = new System.Drawing.Size(20, 20);
            this.XPtCopyButton.TabIndex = 12;
            this.XPtCopyButton.Click += this.XPtCopyButton_Click;
            // 
            // HeightIn
            // 
            this.HeightIn.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.HeightIn.Location = new System.Drawing.Point(349, 105);
            this.HeightIn.Name = "HeightIn";
            this.HeightIn.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.HeightIn.Properties.Mask.EditMask = "(\\d{1,2}|\\d{1,2}\\R.\\d+)";
            this.HeightIn.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.HeightIn.Properties.Mask.ShowPlaceHolders = false;
            this.HeightIn.Properties.MaxValue = new decimal(new int[] {
            56,
            0,
            0,
            0});
            this.HeightIn.Size = new System.Drawing.Size(87, 20);
            this.HeightIn.TabIndex = 11;
            this.HeightIn.EditValueChanged += this.HeightIn_EditValueChanged;
            // 
            // WidthPt
            // 
            this.WidthPt.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.WidthPt.Location = new System.Drawing.Point(83, 79);
            this.WidthPt.Name = "WidthPt";
            this.WidthPt.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.WidthPt.Properties.Mask.EditMask = "(\\d{1,4}|\\d{1,4}\\R.\\d+)";
            this.WidthPt.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.WidthPt.Properties.Mask.ShowPlaceHolders = false;
            this.WidthPt.Properties.MaxValue = new decimal(new int[] {
            4032,
            0,
            0,
            0});
            this.WidthPt.Size = new System.Drawing.Size(87, 20);
            this.WidthPt.TabIndex = 2;
            this.WidthPt.EditValueChanged += this.WidthPt_EditValueChanged;
            // 
            // WidthCm
            // 
            this.WidthCm.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.WidthCm.Location = new System.Drawing.Point(216, 79);
            this.WidthCm.Name = "WidthCm";
            this.WidthCm.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.WidthCm.Properties.Mask.EditMask = "(\\d{1,3}|\\d{1,3}\\R.\\d+)";
            this.WidthCm.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.WidthCm.Properties.Mask.ShowPlaceHolders = false;
            this.WidthCm.Properties.MaxValue = new decimal(new int[] {
            14224,
            0,
            0,
            131072});
            this.WidthCm.Size = new System.Drawing.Size(87, 20);
            this.WidthCm.TabIndex = 6;
            this.WidthCm.EditValueChanged += this.WidthCm_EditValueChanged;
            // 
            // WidthIn
            // 
            this.WidthIn.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.WidthIn.Location = new System.Drawing.Point(349, 79);
            this.WidthIn.Name = "WidthIn";
            this.WidthIn.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.WidthIn.Properties.Mask.EditMask = "(\\d{1,2}|\\d{1,2}\\R.\\d+)";
            this.WidthIn.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.WidthIn.Properties.Mask.ShowPlaceHolders = false;
            this.WidthIn.Properties.MaxValue = new decimal(new int[] {
            56,
            0,
            0,
            0});
            this.WidthIn.Size = new System.Drawing.Size(87, 20);
            this.WidthIn.TabIndex = 10;
            this.WidthIn.EditValueChanged += this.WidthIn_EditValueChanged;
            // 
            // HeightLabel
            // 
            this.HeightLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.HeightLabel.Appearance.Options.UseFont = true;
            this.HeightLabel.Dock = DockStyle.Right;
            this.HeightLabel.Location = new System.Drawing.Point(40, 108);
            this.HeightLabel.Margin = new Padding(0, 6, 5, 0);
            this.HeightLabel.Name = "HeightLabel";
            this.HeightLabel.Size = new System.Drawing.Size(35, 13);
            this.HeightLabel.TabIndex = 10;
            this.HeightLabel.Text = "Height";
            // 
            // WidthLabel
            // 
            this.WidthLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.WidthLabel.Appearance.Options.UseFont = true;
            this.WidthLabel.Dock = DockStyle.Right;
            this.WidthLabel.Location = new System.Drawing.Point(43, 82);
            this.WidthLabel.Margin = new Padding(0, 6, 5, 0);
            this.WidthLabel.Name = "WidthLabel";
            this.WidthLabel.Size = new System.Drawing.Size(32, 13);
            this.WidthLabel.TabIndex = 9;
            this.WidthLabel.Text = "Width";
            // 
            // YPt
            // 
            this.YPt.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.YPt.Location = new System.Drawing.Point(83, 53);
            this.YPt.Name = "YPt";
            this.YPt.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.YPt.Properties.Mask.EditMask = "-?(\\d{1,4}|\\d{1,4}\\R.\\d+)";
            this.YPt.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.YPt.Properties.Mask.ShowPlaceHolders = false;
            this.YPt.Properties.MaxValue = new decimal(new int[] {
            4032,
            0,
            0,
            0});
            this.YPt.Properties.MinValue = new decimal(new int[] {
            4032,
            0,
            0,
            -2147483648});
            this.YPt.Size = new System.Drawing.Size(87, 20);
            this.YPt.TabIndex = 1;
            this.YPt.EditValueChanged += this.YPt_EditValueChanged;
            // 
            // YCm
            // 
            this.YCm.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.YCm.Location = new System.Drawing.Point(216, 53);
            this.YCm.Name = "YCm";
            this.YCm.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.YCm.Properties.Mask.EditMask = "-?(\\d{1,3}|\\d{1,3}\\R.\\d+)";
            this.YCm.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.YCm.Properties.Mask.ShowPlaceHolders = false;
            this.YCm.Properties.MaxValue = new decimal(new int[] {
            14224,
            0,
            0,
            131072});
            this.YCm.Properties.MinValue = new decimal(new int[] {
            14224,
            0,
            0,
            -2147352576});
            this.YCm.Size = new System.Drawing.Size(87, 20);
            this.YCm.TabIndex = 5;
            this.YCm.EditValueChanged += this.YCm_EditValueChanged;
            // 
            // YIn
            // 
            this.YIn.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.YIn.Location = new System.Drawing.Point(349, 53);
            this.YIn.Name = "YIn";
            this.YIn.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.YIn.Properties.Mask.EditMask = "-?(\\d{1,2}|\\d{1,2}\\R.\\d+)";
            this.YIn.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.YIn.Properties.Mask.ShowPlaceHolders = false;
            this.YIn.Properties.MaxValue = new decimal(new int[] {
            56,
            0,
            0,
            0});
            this.YIn.Properties.MinValue = new decimal(new int[] {
            56,
            0,
            0,
            -2147483648});
            this.YIn.Size = new System.Drawing.Size(87, 20);
            this.YIn.TabIndex = 9;
            this.YIn.EditValueChanged += this.YIn_EditValueChanged;
            // 
            // YLabel
            // 
            this.YLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.YLabel.Appearance.Options.UseFont = true;
            this.YLabel.Dock = DockStyle.Right;
            this.YLabel.Location = new System.Drawing.Point(55, 56);
            this.YLabel.Margin = new Padding(0, 6, 5, 0);
            this.YLabel.Name = "YLabel";
            this.YLabel.Size = new System.Drawing.Size(20, 13);
            this.YLabel.TabIndex = 8;
            this.YLabel.Text = "Top";
            // 
            // YPtCopyButton
            // 
            this.YPtCopyButton.AllowFocus = false;
            this.YPtCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.YPtCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.YPtCopyButton.Location = new System.Drawing.Point(173, 53);
            this.YPtCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.YPtCopyButton.Name = "YPtCopyButton";
            this.YPtCopyButton.Size = new System.Drawing.Size(20, 20);
            this.YPtCopyButton.TabIndex = 12;
            this.YPtCopyButton.Click += this.YPtCopyButton_Click;
            // 
            // WidthPtCopyButton
            // 
            this.WidthPtCopyButton.AllowFocus = false;
            this.WidthPtCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.WidthPtCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.WidthPtCopyButton.Location = new System.Drawing.Point(173, 79);
            this.WidthPtCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.WidthPtCopyButton.Name = "WidthPtCopyButton";
            this.WidthPtCopyButton.Size = new System.Drawing.Size(20, 20);
            this.WidthPtCopyButton.TabIndex = 12;
            this.WidthPtCopyButton.Click += this.WidthPtCopyButton_Click;
            // 
            // HeightPtCopyButton
            // 
            this.HeightPtCopyButton.AllowFocus = false;
            this.HeightPtCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.HeightPtCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.HeightPtCopyButton.Location = new System.Drawing.Point(173, 105);
            this.HeightPtCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.HeightPtCopyButton.Name = "HeightPtCopyButton";
            this.HeightPtCopyButton.Size = new System.Drawing.Size(20, 20);
            this.HeightPtCopyButton.TabIndex = 12;
            this.HeightPtCopyButton.Click += this.HeightPtCopyButton_Click;
            // 
            // HeightCmCopyButton
            // 
            this.HeightCmCopyButton.AllowFocus = false;
            this.HeightCmCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.HeightCmCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.HeightCmCopyButton.Location = new System.Drawing.Point(306, 105);
            this.HeightCmCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.HeightCmCopyButton.Name = "HeightCmCopyButton";
            this.HeightCmCopyButton.Size = new System.Drawing.Size(20, 20);
            this.HeightCmCopyButton.TabIndex = 12;
            this.HeightCmCopyButton.Click += this.HeightCmCopyButton_Click;
            // 
            // WidthCmCopyButton
            // 
            this.WidthCmCopyButton.AllowFocus = false;
            this.WidthCmCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.WidthCmCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.WidthCmCopyButton.Location = new System.Drawing.Point(306, 79);
            this.WidthCmCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.WidthCmCopyButton.Name = "WidthCmCopyButton";
            this.WidthCmCopyButton.Size = new System.Drawing.Size(20, 20);
            this.WidthCmCopyButton.TabIndex = 12;
            this.WidthCmCopyButton.Click += this.WidthCmCopyButton_Click;
            // 
            // YCmCopyButton
            // 
            this.YCmCopyButton.AllowFocus = false;
            this.YCmCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.YCmCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.YCmCopyButton.Location = new System.Drawing.Point(306, 53);
            this.YCmCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.YCmCopyButton.Name = "YCmCopyButton";
            this.YCmCopyButton.Size = new System.Drawing.Size(20, 20);
            this.YCmCopyButton.TabIndex = 12;
            this.YCmCopyButton.Click += this.YCmCopyButton_Click;
            // 
            // XCmCopyButton
            // 
            this.XCmCopyButton.AllowFocus = false;
            this.XCmCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.XCmCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.XCmCopyButton.Location = new System.Drawing.Point(306, 27);
            this.XCmCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.XCmCopyButton.Name = "XCmCopyButton";
            this.XCmCopyButton.Size = new System.Drawing.Size(20, 20);
            this.XCmCopyButton.TabIndex = 12;
            this.XCmCopyButton.Click += this.XCmCopyButton_Click;
            // 
            // XInCopyButton
            // 
            this.XInCopyButton.AllowFocus = false;
            this.XInCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.XInCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.XInCopyButton.Location = new System.Drawing.Point(439, 27);
            this.XInCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.XInCopyButton.Name = "XInCopyButton";
            this.XInCopyButton.Size = new System.Drawing.Size(20, 20);
            this.XInCopyButton.TabIndex = 12;
            this.XInCopyButton.Click += this.XInCopyButton_Click;
            // 
            // YInCopyButton
            // 
            this.YInCopyButton.AllowFocus = false;
            this.YInCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.YInCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.YInCopyButton.Location = new System.Drawing.Point(439, 53);
            this.YInCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.YInCopyButton.Name = "YInCopyButton";
            this.YInCopyButton.Size = new System.Drawing.Size(20, 20);
            this.YInCopyButton.TabIndex = 12;
            this.YInCopyButton.Click += this.YInCopyButton_Click;
            // 
            // WidthInCopyButton
            // 
            this.WidthInCopyButton.AllowFocus = false;
            this.WidthInCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.WidthInCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.WidthInCopyButton.Location = new System.Drawing.Point(439, 79);
            this.WidthInCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.WidthInCopyButton.Name = "WidthInCopyButton";
            this.WidthInCopyButton.Size = new System.Drawing.Size(20, 20);
            this.WidthInCopyButton.TabIndex = 12;
            this.WidthInCopyButton.Click += this.WidthInCopyButton_Click;
            // 
            // HeightInCopyButton
            // 
            this.HeightInCopyButton.AllowFocus = false;
            this.HeightInCopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.HeightInCopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.HeightInCopyButton.Location = new System.Drawing.Point(439, 105);
            this.HeightInCopyButton.Margin = new Padding(0, 3, 0, 0);
            this.HeightInCopyButton.Name = "HeightInCopyButton";
            this.HeightInCopyButton.Size = new System.Drawing.Size(20, 20);
            this.HeightInCopyButton.TabIndex = 12;
            this.HeightInCopyButton.Click += this.HeightInCopyButton_Click;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(209, 212);
            this.ButtonPanel.Margin = new Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(260, 23);
            this.ButtonPanel.TabIndex = 9;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(198, 0);
            this.CloseButton.Margin = new Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 14;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(88, 0);
            this.OkButton.Margin = new Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 13;
            this.OkButton.Text = "&Apply";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CopyButton
            // 
            this.CopyButton.AllowFocus = false;
            this.CopyButton.ImageOptions.Image = telteZo.Resources.Modules.Admin.ShapeDimensionsForm.Copy;
            this.CopyButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.CopyButton.Location = new System.Drawing.Point(10, 212);
            this.CopyButton.Margin = new Padding(10, 0, 0, 0);
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.Size = new System.Drawing.Size(103, 23);
            this.CopyButton.TabIndex = 12;
            this.CopyButton.Text = "Copy for XML";
            this.CopyButton.Click += this.CopyButton_Click;
            // 
            // OriginTopLeft
            // 
            this.OriginTopLeft.AllowFocus = false;
            this.OriginTopLeft.Checked = true;
            this.OriginTopLeft.GroupIndex = 0;
            this.OriginTopLeft.Location = new System.Drawing.Point(52, 54);
            this.OriginTopLeft.Margin = new Padding(1, 1, 1, 1);
            this.OriginTopLeft.Name = "OriginTopLeft";
            this.OriginTopLeft.Size = new System.Drawing.Size(10, 10);
            this.OriginTopLeft.TabIndex = 13;
            this.OriginTopLeft.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // OriginTopCenter
            // 
            this.OriginTopCenter.AllowFocus = false;
            this.OriginTopCenter.GroupIndex = 0;
            this.OriginTopCenter.Location = new System.Drawing.Point(64, 54);
            this.OriginTopCenter.Margin = new Padding(1, 1, 1, 1);
            this.OriginTopCenter.Name = "OriginTopCenter";
            this.OriginTopCenter.Size = new System.Drawing.Size(10, 10);
            this.OriginTopCenter.TabIndex = 14;
            this.OriginTopCenter.TabStop = false;
            this.OriginTopCenter.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // OriginTopRight
            // 
            this.OriginTopRight.AllowFocus = false;
            this.OriginTopRight.GroupIndex = 0;
            this.OriginTopRight.Location = new System.Drawing.Point(76, 54);
            this.OriginTopRight.Margin = new Padding(1, 1, 1, 1);
            this.OriginTopRight.Name = "OriginTopRight";
            this.OriginTopRight.Size = new System.Drawing.Size(10, 10);
            this.OriginTopRight.TabIndex = 15;
            this.OriginTopRight.TabStop = false;
            this.OriginTopRight.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // OriginMiddleLeft
            // 
            this.OriginMiddleLeft.AllowFocus = false;
            this.OriginMiddleLeft.GroupIndex = 0;
            this.OriginMiddleLeft.Location = new System.Drawing.Point(52, 66);
            this.OriginMiddleLeft.Margin = new Padding(1, 1, 1, 1);
            this.OriginMiddleLeft.Name = "OriginMiddleLeft";
            this.OriginMiddleLeft.Size = new System.Drawing.Size(10, 10);
            this.OriginMiddleLeft.TabIndex = 13;
            this.OriginMiddleLeft.TabStop = false;
            this.OriginMiddleLeft.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // OriginMiddleCenter
            // 
            this.OriginMiddleCenter.AllowFocus = false;
            this.OriginMiddleCenter.GroupIndex = 0;
            this.OriginMiddleCenter.Location = new System.Drawing.Point(64, 66);
            this.OriginMiddleCenter.Margin = new Padding(1, 1, 1, 1);
            this.OriginMiddleCenter.Name = "OriginMiddleCenter";
            this.OriginMiddleCenter.Size = new System.Drawing.Size(10, 10);
            this.OriginMiddleCenter.TabIndex = 14;
            this.OriginMiddleCenter.TabStop = false;
            this.OriginMiddleCenter.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // OriginMiddleRight
            // 
            this.OriginMiddleRight.AllowFocus = false;
            this.OriginMiddleRight.GroupIndex = 0;
            this.OriginMiddleRight.Location = new System.Drawing.Point(76, 66);
            this.OriginMiddleRight.Margin = new Padding(1, 1, 1, 1);
            this.OriginMiddleRight.Name = "OriginMiddleRight";
            this.OriginMiddleRight.Size = new System.Drawing.Size(10, 10);
            this.OriginMiddleRight.TabIndex = 15;
            this.OriginMiddleRight.TabStop = false;
            this.OriginMiddleRight.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // OriginBottomLeft
            // 
            this.OriginBottomLeft.AllowFocus = false;
            this.OriginBottomLeft.GroupIndex = 0;
            this.OriginBottomLeft.Location = new System.Drawing.Point(52, 78);
            this.OriginBottomLeft.Margin = new Padding(1, 1, 1, 1);
            this.OriginBottomLeft.Name = "OriginBottomLeft";
            this.OriginBottomLeft.Size = new System.Drawing.Size(10, 10);
            this.OriginBottomLeft.TabIndex = 13;
            this.OriginBottomLeft.TabStop = false;
            this.OriginBottomLeft.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // OriginBottomCenter
            // 
            this.OriginBottomCenter.AllowFocus = false;
            this.OriginBottomCenter.GroupIndex = 0;
            this.OriginBottomCenter.Location = new System.Drawing.Point(64, 78);
            this.OriginBottomCenter.Margin = new Padding(1, 1, 1, 1);
            this.OriginBottomCenter.Name = "OriginBottomCenter";
            this.OriginBottomCenter.Size = new System.Drawing.Size(10, 10);
            this.OriginBottomCenter.TabIndex = 14;
            this.OriginBottomCenter.TabStop = false;
            this.OriginBottomCenter.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // OriginBottomRight
            // 
            this.OriginBottomRight.AllowFocus = false;
            this.OriginBottomRight.GroupIndex = 0;
            this.OriginBottomRight.Location = new System.Drawing.Point(76, 78);
            this.OriginBottomRight.Margin = new Padding(1, 1, 1, 1);
            this.OriginBottomRight.Name = "OriginBottomRight";
            this.OriginBottomRight.Size = new System.Drawing.Size(10, 10);
            this.OriginBottomRight.TabIndex = 15;
            this.OriginBottomRight.TabStop = false;
            this.OriginBottomRight.CheckedChanged += new System.EventHandler(this.Origin_CheckedChanged);
            // 
            // ShapeDimensionsForm
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(476, 245);
            this.Controls.Add(this.OriginBottomRight);
            this.Controls.Add(this.OriginMiddleRight);
            this.Controls.Add(this.OriginTopRight);
            this.Controls.Add(this.OriginBottomCenter);
            this.Controls.Add(this.OriginBottomLeft);
            this.Controls.Add(this.OriginMiddleCenter);
            this.Controls.Add(this.OriginMiddleLeft);
            this.Controls.Add(this.OriginTopCenter);
            this.Controls.Add(this.OriginTopLeft);
            this.Controls.Add(this.CopyButton);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.DimensionsTable);
            this.Controls.Add(this.Heading);
            this.Controls.Add(this.Logo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShapeDimensionsForm";
            this.Padding = new Padding(10, 10, 10, 10);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Shape Dimensions";
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.DimensionsTable.ResumeLayout(false);
            this.DimensionsTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.XPt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XCm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XIn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightPt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightCm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightIn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthPt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthCm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthIn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YPt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YCm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YIn.Properties)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
