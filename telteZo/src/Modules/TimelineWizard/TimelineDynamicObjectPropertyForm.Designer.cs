namespace telteZo.Modules.TimelineWizard
{
    partial class TimelineDynamicObjectPropertyForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResources = new System.ComponentModel.ComponentResourceManager(typeof(TimelineDynamicObjectPropertyForm));
            this.ShapeImages = new DevExpress.Utils.ImageCollection(this.components);
            this.ColorImages = new DevExpress.Utils.ImageCollection(this.components);
            this.Logo = new System.Windows.Forms.PictureBox();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.PreviewButton = new DevExpress.XtraEditors.SimpleButton();
            this.StartLabel = new DevExpress.XtraEditors.LabelControl();
            this.TextLabel = new DevExpress.XtraEditors.LabelControl();
            this.ColorLabel = new DevExpress.XtraEditors.LabelControl();
            this.ShapeLabel = new DevExpress.XtraEditors.LabelControl();
            this.TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.RepeatLabel = new DevExpress.XtraEditors.LabelControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.TextEditPanel = new DevExpress.XtraEditors.PanelControl();
            this.Subscript = new DevExpress.XtraEditors.CheckButton();
            this.Superscript = new DevExpress.XtraEditors.CheckButton();
            this.Underline = new DevExpress.XtraEditors.CheckButton();
            this.Italic = new DevExpress.XtraEditors.CheckButton();
            this.Bold = new DevExpress.XtraEditors.CheckButton();
            this.OriginMiddleCenter = new DevExpress.XtraEditors.CheckButton();
            this.OriginTopCenter = new DevExpress.XtraEditors.CheckButton();
            this.AlignmentButtonRight = new DevExpress.XtraEditors.CheckButton();
            this.OriginMiddleLeft = new DevExpress.XtraEditors.CheckButton();
            this.AlignmentButtonCenter = new DevExpress.XtraEditors.CheckButton();
            this.OriginBottomCenter = new DevExpress.XtraEditors.CheckButton();
            this.AlignmentButtonLeft = new DevExpress.XtraEditors.CheckButton();
            this.OriginMiddleRight = new DevExpress.XtraEditors.CheckButton();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.DateLabel = new DevExpress.XtraEditors.LabelControl();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.StartEdit = new DevExpress.XtraEditors.DateEdit();
            this.StartWarning = new DevExpress.XtraEditors.SimpleButton();
            this.EndLabel = new DevExpress.XtraEditors.LabelControl();
            this.EndEdit = new DevExpress.XtraEditors.DateEdit();
            this.EndWarning = new DevExpress.XtraEditors.SimpleButton();
            this.DaysLabel = new DevExpress.XtraEditors.LabelControl();
            this.DaysEdit = new DevExpress.XtraEditors.SpinEdit();
            this.WorkingDaysLabel = new DevExpress.XtraEditors.LabelControl();
            this.ColorEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.ShapeEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.DashedCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.AllLabel = new DevExpress.XtraEditors.LabelControl();
            this.PeriodsEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.PositionLabel = new DevExpress.XtraEditors.LabelControl();
            this.PositionEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.TextEdit = new telteZo.Controls.RichTextBoxEx();
            this.DatePosEdit = new telteZo.Controls.ComboBoxAutoWidth();
            this.DateFormatEdit = new telteZo.Controls.ComboBoxAutoWidth();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            this.TableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TextEditPanel)).BeginInit();
            this.TextEditPanel.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DaysEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorEdit.Properties)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DashedCheckBox.Properties)).BeginInit();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PeriodsEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PositionEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatePosEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateFormatEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ShapeImages
            // 
            this.ShapeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(componentResources.GetObject("ShapeImages.ImageStream")));
            // 
            // ColorImages
            // 
            this.ColorImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(componentResources.GetObject("ColorImages.ImageStream")));
            // 
            // Logo
            // 
            this.Logo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Logo.Image = telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(527, 10);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Logo.TabIndex = 30;
            this.Logo.TabStop = false;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(283, 237);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(276, 23);
            this.ButtonPanel.TabIndex = 31;
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(214, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 29;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.OkButton.Location = new System.Drawing.Point(159, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(45, 23);
            this.OkButton.TabIndex = 28;
            this.OkButton.Text = "&OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // PreviewButton
            // 
            this.PreviewButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.PreviewButton.Location = new System.Drawing.Point(10, 239);
            this.PreviewButton.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.PreviewButton.Name = "PreviewButton";
            this.PreviewButton.Size = new System.Drawing.Size(79, 20);
            this.PreviewButton.TabIndex = 27;
            this.PreviewButton.Text = "&Preview";
            this.PreviewButton.Click += new System.EventHandler(this.PreviewButton_Click);
            // 
            // StartLabel
            // 
            this.StartLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.StartLabel.Location = new System.Drawing.Point(14, 6);
            this.StartLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.StartLabel.Name = "StartLabel";
            this.StartLabel.Size = new System.Drawing.Size(24, 13);
            this.StartLabel.TabIndex = 32;
            this.StartLabel.Text = "Start";
            // 
            // TextLabel
            // 
            this.TextLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.TextLabel.Location = new System.Drawing.Point(13, 58);
            this.TextLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(25, 13);
            this.TextLabel.TabIndex = 35;
            this.TextLabel.Text = "Label";
            // 
            // ColorLabel
            // 
            this.ColorLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.ColorLabel.Location = new System.Drawing.Point(13, 159);
            this.ColorLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.ColorLabel.Name = "ColorLabel";
            this.ColorLabel.Size = new System.Drawing.Size(25, 13);
            this.ColorLabel.TabIndex = 36;
            this.ColorLabel.Text = "Color";
            // 
            // ShapeLabel
            // 
            this.ShapeLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.ShapeLabel.Location = new System.Drawing.Point(8, 185);
            this.ShapeLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.ShapeLabel.Name = "ShapeLabel";
            this.ShapeLabel.Size = new System.Drawing.Size(30, 13);
            this.ShapeLabel.TabIndex = 37;
            this.ShapeLabel.Text = "Shape";
            // 
            // TableLayoutPanel
            // 
            this.TableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TableLayoutPanel.ColumnCount = 2;
            this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel.Controls.Add(this.RepeatLabel, 0, 1);
            this.TableLayoutPanel.Controls.Add(this.StartLabel, 0, 0);
            this.TableLayoutPanel.Controls.Add(this.TextLabel, 0, 2);
            this.TableLayoutPanel.Controls.Add(this.panel1, 1, 2);
            this.TableLayoutPanel.Controls.Add(this.flowLayoutPanel2, 1, 3);
            this.TableLayoutPanel.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.TableLayoutPanel.Controls.Add(this.ColorLabel, 0, 4);
            this.TableLayoutPanel.Controls.Add(this.ColorEdit, 1, 4);
            this.TableLayoutPanel.Controls.Add(this.ShapeLabel, 0, 5);
            this.TableLayoutPanel.Controls.Add(this.flowLayoutPanel3, 1, 5);
            this.TableLayoutPanel.Controls.Add(this.flowLayoutPanel4, 1, 1);
            this.TableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            this.TableLayoutPanel.Name = "TableLayoutPanel";
            this.TableLayoutPanel.RowCount = 7;
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.TableLayoutPanel.Size = new System.Drawing.Size(550, 229);
            this.TableLayoutPanel.TabIndex = 55;
            // 
            // RepeatLabel
            // 
            this.RepeatLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.RepeatLabel.Location = new System.Drawing.Point(3, 32);
            this.RepeatLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.RepeatLabel.Name = "RepeatLabel";
            this.RepeatLabel.Size = new System.Drawing.Size(35, 13);
            this.RepeatLabel.TabIndex = 56;
            this.RepeatLabel.Text = "Repeat";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.TextEditPanel);
            this.panel1.Controls.Add(this.Subscript);
            this.panel1.Controls.Add(this.Superscript);
            this.panel1.Controls.Add(this.Underline);
            this.panel1.Controls.Add(this.Italic);
            this.panel1.Controls.Add(this.Bold);
            this.panel1.Controls.Add(this.OriginMiddleCenter);
            this.panel1.Controls.Add(this.OriginTopCenter);
            this.panel1.Controls.Add(this.AlignmentButtonRight);
            this.panel1.Controls.Add(this.OriginMiddleLeft);
            this.panel1.Controls.Add(this.AlignmentButtonCenter);
            this.panel1.Controls.Add(this.OriginBottomCenter);
            this.panel1.Controls.Add(this.AlignmentButtonLeft);
            this.panel1.Controls.Add(this.OriginMiddleRight);
            this.panel1.Location = new System.Drawing.Point(41, 52);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(437, 75);
            this.panel1.TabIndex = 6;
            // 
            // TextEditPanel
            // 
            this.TextEditPanel.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.TextEditPanel.Appearance.Options.UseBackColor = true;
            this.TextEditPanel.Controls.Add(this.TextEdit);
            this.TextEditPanel.Location = new System.Drawing.Point(3, 3);
            this.TextEditPanel.MinimumSize = new System.Drawing.Size(130, 21);
            this.TextEditPanel.Name = "TextEditPanel";
            this.TextEditPanel.Size = new System.Drawing.Size(294, 43);
            this.TextEditPanel.TabIndex = 48;
            this.TextEditPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TextEditPanel_Paint);
            // 
            // Subscript
            // 
            this.Subscript.AllowFocus = false;
            this.Subscript.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Subscript.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
            this.Subscript.Appearance.Options.UseFont = true;
            this.Subscript.ImageOptions.Image = telteZo.Resources.Modules.TimelineWizard.TimelineWizard.Subscript;
            this.Subscript.Location = new System.Drawing.Point(91, 50);
            this.Subscript.Name = "Subscript";
            this.Subscript.Size = new System.Drawing.Size(20, 20);
            this.Subscript.TabIndex = 12;
            this.Subscript.Text = "Sb";
            this.Subscript.Click += new System.EventHandler(this.Subscript_Click);
            // 
            // Superscript
            // 
            this.Superscript.AllowFocus = false;
            this.Superscript.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Superscript.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
            this.Superscript.Appearance.Options.UseFont = true;
            this.Superscript.ImageOptions.Image = telteZo.Resources.Modules.TimelineWizard.TimelineWizard.Superscript;
            this.Superscript.Location = new System.Drawing.Point(69, 50);
            this.Superscript.Name = "Superscript";
            this.Superscript.Size = new System.Drawing.Size(20, 20);
            this.Superscript.TabIndex = 11;
            this.Superscript.Text = "Sp";
            this.Superscript.Click += new System.EventHandler(this.Superscript_Click);
            // 
            // Underline
            // 
            this.Underline.AllowFocus = false;
            this.Underline.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Underline.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline);
            this.Underline.Appearance.Options.UseFont = true;
            this.Underline.Location = new System.Drawing.Point(47, 50);
            this.Underline.Name = "Underline";
            this.Underline.Size = new System.Drawing.Size(20, 20);
            this.Underline.TabIndex = 10;
            this.Underline.Text = "U";
            this.Underline.Click += new System.EventHandler(this.Underline_Click);
            // 
            // Italic
            // 
            this.Italic.AllowFocus = false;
            this.Italic.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Italic.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic);
            this.Italic.Appearance.Options.UseFont = true;
            this.Italic.Location = new System.Drawing.Point(25, 50);
            this.Italic.Name = "Italic";
            this.Italic.Size = new System.Drawing.Size(20, 20);
            this.Italic.TabIndex = 9;
            this.Italic.Text = "I";
            this.Italic.Click += new System.EventHandler(this.Italic_Click);
            // 
            // Bold
            // 
            this.Bold.AllowFocus = false;
            this.Bold.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Bold.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Bold.Appearance.Options.UseFont = true;
            this.Bold.Location = new System.Drawing.Point(3, 50);
            this.Bold.Name = "Bold";
            this.Bold.Size = new System.Drawing.Size(20, 20);
            this.Bold.TabIndex = 8;
            this.Bold.Text = "B";
            this.Bold.Click += new System.EventHandler(this.Bold_Click);
            // 
            // OriginMiddleCenter
            // 
            this.OriginMiddleCenter.AllowFocus = false;
            this.OriginMiddleCenter.GroupIndex = 0;
            this.OriginMiddleCenter.Location = new System.Drawing.Point(316, 19);
            this.OriginMiddleCenter.Margin = new System.Windows.Forms.Padding(1);
            this.OriginMiddleCenter.Name = "OriginMiddleCenter";
            this.OriginMiddleCenter.Size = new System.Drawing.Size(10, 10);
            this.OriginMiddleCenter.TabIndex = 42;
            this.OriginMiddleCenter.TabStop = false;
            // 
            // OriginTopCenter
            // 
            this.OriginTopCenter.AllowFocus = false;
            this.OriginTopCenter.GroupIndex = 0;
            this.OriginTopCenter.Location = new System.Drawing.Point(316, 7);
            this.OriginTopCenter.Margin = new System.Windows.Forms.Padding(1);
            this.OriginTopCenter.Name = "OriginTopCenter";
            this.OriginTopCenter.Size = new System.Drawing.Size(10, 10);
            this.OriginTopCenter.TabIndex = 40;
            this.OriginTopCenter.TabStop = false;
            // 
            // AlignmentButtonRight
            // 
            this.AlignmentButtonRight.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.AlignmentButtonRight.Appearance.Options.UseFont = true;
            this.AlignmentButtonRight.GroupIndex = 1;
            this.AlignmentButtonRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.AlignmentButtonRight.Location = new System.Drawing.Point(397, 12);
            this.AlignmentButtonRight.Name = "AlignmentButtonRight";
            this.AlignmentButtonRight.Size = new System.Drawing.Size(20, 20);
            this.AlignmentButtonRight.TabIndex = 47;
            this.AlignmentButtonRight.TabStop = false;
            // 
            // OriginMiddleLeft
            // 
            this.OriginMiddleLeft.AllowFocus = false;
            this.OriginMiddleLeft.GroupIndex = 0;
            this.OriginMiddleLeft.Location = new System.Drawing.Point(304, 19);
            this.OriginMiddleLeft.Margin = new System.Windows.Forms.Padding(1);
            this.OriginMiddleLeft.Name = "OriginMiddleLeft";
            this.OriginMiddleLeft.Size = new System.Drawing.Size(10, 10);
            this.OriginMiddleLeft.TabIndex = 41;
            this.OriginMiddleLeft.TabStop = false;
            // 
            // AlignmentButtonCenter
            // 
            this.AlignmentButtonCenter.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.AlignmentButtonCenter.Appearance.Options.UseFont = true;
            this.AlignmentButtonCenter.GroupIndex = 1;
            this.AlignmentButtonCenter.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.AlignmentButtonCenter.Location = new System.Drawing.Point(371, 12);
            this.AlignmentButtonCenter.Name = "AlignmentButtonCenter";
            this.AlignmentButtonCenter.Size = new System.Drawing.Size(20, 20);
            this.AlignmentButtonCenter.TabIndex = 46;
            this.AlignmentButtonCenter.TabStop = false;
            // 
            // OriginBottomCenter
            // 
            this.OriginBottomCenter.AllowFocus = false;
            this.OriginBottomCenter.GroupIndex = 0;
            this.OriginBottomCenter.Location = new System.Drawing.Point(316, 31);
            this.OriginBottomCenter.Margin = new System.Windows.Forms.Padding(1);
            this.OriginBottomCenter.Name = "OriginBottomCenter";
            this.OriginBottomCenter.Size = new System.Drawing.Size(10, 10);
            this.OriginBottomCenter.TabIndex = 44;
            this.OriginBottomCenter.TabStop = false;
            // 
            // AlignmentButtonLeft
            // 
            this.AlignmentButtonLeft.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.AlignmentButtonLeft.Appearance.Options.UseFont = true;
            this.AlignmentButtonLeft.GroupIndex = 1;
            this.AlignmentButtonLeft.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.AlignmentButtonLeft.Location = new System.Drawing.Point(345, 12);
            this.AlignmentButtonLeft.Name = "AlignmentButtonLeft";
            this.AlignmentButtonLeft.Size = new System.Drawing.Size(20, 20);
            this.AlignmentButtonLeft.TabIndex = 45;
            this.AlignmentButtonLeft.TabStop = false;
            // 
            // OriginMiddleRight
            // 
            this.OriginMiddleRight.AllowFocus = false;
            this.OriginMiddleRight.GroupIndex = 0;
            this.OriginMiddleRight.Location = new System.Drawing.Point(328, 19);
            this.OriginMiddleRight.Margin = new System.Windows.Forms.Padding(1);
            this.OriginMiddleRight.Name = "OriginMiddleRight";
            this.OriginMiddleRight.Size = new System.Drawing.Size(10, 10);
            this.OriginMiddleRight.TabIndex = 43;
            this.OriginMiddleRight.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.DateLabel);
            this.flowLayoutPanel2.Controls.Add(this.DatePosEdit);
            this.flowLayoutPanel2.Controls.Add(this.DateFormatEdit);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(41, 127);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(437, 26);
            this.flowLayoutPanel2.TabIndex = 8;
            // 
            // DateLabel
            // 
            this.DateLabel.Location = new System.Drawing.Point(3, 6);
            this.DateLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.DateLabel.Name = "DateLabel";
            this.DateLabel.Size = new System.Drawing.Size(62, 13);
            this.DateLabel.TabIndex = 53;
            this.DateLabel.Text = "Date in Label";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.StartEdit);
            this.flowLayoutPanel1.Controls.Add(this.StartWarning);
            this.flowLayoutPanel1.Controls.Add(this.EndLabel);
            this.flowLayoutPanel1.Controls.Add(this.EndEdit);
            this.flowLayoutPanel1.Controls.Add(this.EndWarning);
            this.flowLayoutPanel1.Controls.Add(this.DaysLabel);
            this.flowLayoutPanel1.Controls.Add(this.DaysEdit);
            this.flowLayoutPanel1.Controls.Add(this.WorkingDaysLabel);
            this.flowLayoutPanel1.Controls.Add(this.PositionLabel);
            this.flowLayoutPanel1.Controls.Add(this.PositionEdit);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(41, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(669, 26);
            this.flowLayoutPanel1.TabIndex = 54;
            // 
            // StartEdit
            // 
            this.StartEdit.EditValue = new System.DateTime(2014, 5, 27, 16, 24, 5, 332);
            this.StartEdit.Location = new System.Drawing.Point(3, 3);
            this.StartEdit.Name = "StartEdit";
            this.StartEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.StartEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.StartEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.StartEdit.Size = new System.Drawing.Size(81, 20);
            this.StartEdit.TabIndex = 1;
            this.StartEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.StartEdit_EditValueChanging);
            // 
            // StartWarning
            // 
            this.StartWarning.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.StartWarning.Appearance.Options.UseFont = true;
            this.StartWarning.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.StartWarning.Location = new System.Drawing.Point(90, 3);
            this.StartWarning.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.StartWarning.Name = "StartWarning";
            this.StartWarning.Size = new System.Drawing.Size(20, 20);
            this.StartWarning.TabIndex = 2;
            this.StartWarning.TabStop = false;
            this.StartWarning.Visible = false;
            this.StartWarning.Click += new System.EventHandler(this.StartWarning_Click);
            // 
            // EndLabel
            // 
            this.EndLabel.Location = new System.Drawing.Point(121, 6);
            this.EndLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.EndLabel.Name = "EndLabel";
            this.EndLabel.Size = new System.Drawing.Size(18, 13);
            this.EndLabel.TabIndex = 33;
            this.EndLabel.Text = "End";
            // 
            // EndEdit
            // 
            this.EndEdit.EditValue = new System.DateTime(2015, 5, 27, 0, 0, 0, 0);
            this.EndEdit.Location = new System.Drawing.Point(145, 3);
            this.EndEdit.Name = "EndEdit";
            this.EndEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.EndEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.EndEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.EndEdit.Size = new System.Drawing.Size(81, 20);
            this.EndEdit.TabIndex = 3;
            this.EndEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.EndEdit_EditValueChanging);
            // 
            // EndWarning
            // 
            this.EndWarning.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.EndWarning.Appearance.Options.UseFont = true;
            this.EndWarning.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.EndWarning.Location = new System.Drawing.Point(232, 3);
            this.EndWarning.Name = "EndWarning";
            this.EndWarning.Size = new System.Drawing.Size(20, 20);
            this.EndWarning.TabIndex = 4;
            this.EndWarning.TabStop = false;
            this.EndWarning.Visible = false;
            this.EndWarning.Click += new System.EventHandler(this.EndWarning_Click);
            // 
            // DaysLabel
            // 
            this.DaysLabel.Location = new System.Drawing.Point(263, 6);
            this.DaysLabel.Margin = new System.Windows.Forms.Padding(8, 6, 3, 3);
            this.DaysLabel.Name = "DaysLabel";
            this.DaysLabel.Size = new System.Drawing.Size(24, 13);
            this.DaysLabel.TabIndex = 34;
            this.DaysLabel.Text = "Days";
            // 
            // DaysEdit
            // 
            this.DaysEdit.EditValue = 1m;
            this.DaysEdit.Location = new System.Drawing.Point(293, 3);
            this.DaysEdit.Name = "DaysEdit";
            this.DaysEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DaysEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.DaysEdit.Properties.IsFloatValue = false;
            this.DaysEdit.Properties.Mask.EditMask = "N00";
            this.DaysEdit.Properties.MaxValue = 999m;
            this.DaysEdit.Properties.MinValue = 1m;
            this.DaysEdit.Size = new System.Drawing.Size(53, 20);
            this.DaysEdit.TabIndex = 5;
            // 
            // WorkingDaysLabel
            // 
            this.WorkingDaysLabel.Location = new System.Drawing.Point(357, 6);
            this.WorkingDaysLabel.Margin = new System.Windows.Forms.Padding(8, 6, 3, 3);
            this.WorkingDaysLabel.Name = "WorkingDaysLabel";
            this.WorkingDaysLabel.Size = new System.Drawing.Size(83, 13);
            this.WorkingDaysLabel.TabIndex = 35;
            this.WorkingDaysLabel.Text = "WorkingDays = 0";
            // 
            // ColorEdit
            // 
            this.ColorEdit.Location = new System.Drawing.Point(44, 156);
            this.ColorEdit.Name = "ColorEdit";
            this.ColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ColorEdit.Properties.DropDownRows = 11;
            this.ColorEdit.Properties.SmallImages = this.ColorImages;
            this.ColorEdit.Size = new System.Drawing.Size(237, 20);
            this.ColorEdit.TabIndex = 22;
            this.ColorEdit.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.ColorEdit_DrawItem);
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.ShapeEdit);
            this.flowLayoutPanel3.Controls.Add(this.DashedCheckBox);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(41, 179);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(437, 30);
            this.flowLayoutPanel3.TabIndex = 13;
            // 
            // ShapeEdit
            // 
            this.ShapeEdit.Location = new System.Drawing.Point(3, 3);
            this.ShapeEdit.Name = "ShapeEdit";
            this.ShapeEdit.Properties.AutoComplete = false;
            this.ShapeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ShapeEdit.Properties.SmallImages = this.ShapeImages;
            this.ShapeEdit.Size = new System.Drawing.Size(237, 20);
            this.ShapeEdit.TabIndex = 24;
            // 
            // DashedCheckBox
            // 
            this.DashedCheckBox.Location = new System.Drawing.Point(246, 3);
            this.DashedCheckBox.Name = "DashedCheckBox";
            this.DashedCheckBox.Properties.Caption = "Dashed";
            this.DashedCheckBox.Size = new System.Drawing.Size(75, 19);
            this.DashedCheckBox.TabIndex = 25;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.AllLabel);
            this.flowLayoutPanel4.Controls.Add(this.PeriodsEdit);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(41, 26);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(402, 26);
            this.flowLayoutPanel4.TabIndex = 55;
            // 
            // AllLabel
            // 
            this.AllLabel.Location = new System.Drawing.Point(3, 6);
            this.AllLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.AllLabel.Name = "AllLabel";
            this.AllLabel.Size = new System.Drawing.Size(28, 13);
            this.AllLabel.TabIndex = 35;
            this.AllLabel.Text = "every";
            // 
            // PeriodsEdit
            // 
            this.PeriodsEdit.EditValue = "";
            this.PeriodsEdit.Location = new System.Drawing.Point(37, 3);
            this.PeriodsEdit.Name = "PeriodsEdit";
            this.PeriodsEdit.Properties.AllowFocused = false;
            this.PeriodsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PeriodsEdit.Properties.DropDownRows = 8;
            this.PeriodsEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.PeriodsEdit.Size = new System.Drawing.Size(72, 20);
            this.PeriodsEdit.TabIndex = 6;
            // 
            // PositionLabel
            // 
            this.PositionLabel.Location = new System.Drawing.Point(446, 6);
            this.PositionLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.PositionLabel.Name = "PositionLabel";
            this.PositionLabel.Size = new System.Drawing.Size(37, 13);
            this.PositionLabel.TabIndex = 37;
            this.PositionLabel.Text = "Position";
            // 
            // PositionEdit
            // 
            this.PositionEdit.EditValue = "";
            this.PositionEdit.Location = new System.Drawing.Point(489, 3);
            this.PositionEdit.Name = "PositionEdit";
            this.PositionEdit.Properties.AllowFocused = false;
            this.PositionEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PositionEdit.Properties.DropDownRows = 8;
            this.PositionEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.PositionEdit.Size = new System.Drawing.Size(72, 20);
            this.PositionEdit.TabIndex = 36;
            // 
            // TextEdit
            // 
            this.TextEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextEdit.HideSelection = false;
            this.TextEdit.Location = new System.Drawing.Point(2, 2);
            this.TextEdit.Margin = new System.Windows.Forms.Padding(0);
            this.TextEdit.Name = "TextEdit";
            this.TextEdit.Size = new System.Drawing.Size(290, 39);
            this.TextEdit.TabIndex = 6;
            this.TextEdit.Text = "";
            this.TextEdit.SelectionChanged += new System.EventHandler(this.TextEdit_SelectionChanged);
            // 
            // DatePosEdit
            // 
            this.DatePosEdit.EditValue = "Hide";
            this.DatePosEdit.Location = new System.Drawing.Point(71, 3);
            this.DatePosEdit.Name = "DatePosEdit";
            this.DatePosEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.DatePosEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DatePosEdit.Properties.DropDownRows = 9;
            this.DatePosEdit.Properties.EditFormat.FormatString = "##0.#";
            this.DatePosEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.DatePosEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.DatePosEdit.Size = new System.Drawing.Size(77, 20);
            this.DatePosEdit.TabIndex = 19;
            // 
            // DateFormatEdit
            // 
            this.DateFormatEdit.EditValue = "Start";
            this.DateFormatEdit.Location = new System.Drawing.Point(154, 3);
            this.DateFormatEdit.Name = "DateFormatEdit";
            this.DateFormatEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.DateFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DateFormatEdit.Properties.DropDownRows = 9;
            this.DateFormatEdit.Properties.EditFormat.FormatString = "##0.#";
            this.DateFormatEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.DateFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.DateFormatEdit.Size = new System.Drawing.Size(87, 20);
            this.DateFormatEdit.TabIndex = 20;
            // 
            // TimelineDynamicObjectPropertyForm
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(570, 269);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.PreviewButton);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.TableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimelineDynamicObjectPropertyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Item Properties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimelineItemPropertyForm_FormClosing);
            this.Shown += new System.EventHandler(this.TimelineDynamicObjectPropertyForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.ShapeImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            this.TableLayoutPanel.ResumeLayout(false);
            this.TableLayoutPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TextEditPanel)).EndInit();
            this.TextEditPanel.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StartEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DaysEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorEdit.Properties)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ShapeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DashedCheckBox.Properties)).EndInit();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PeriodsEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PositionEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatePosEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateFormatEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraEditors.LabelControl StartLabel;
        private DevExpress.XtraEditors.LabelControl TextLabel;
        private DevExpress.XtraEditors.LabelControl ColorLabel;
        private DevExpress.XtraEditors.LabelControl ShapeLabel;
        private DevExpress.Utils.ImageCollection ShapeImages;
        private DevExpress.Utils.ImageCollection ColorImages;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton PreviewButton;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.CheckButton Subscript;
        private DevExpress.XtraEditors.CheckButton Superscript;
        private DevExpress.XtraEditors.CheckButton Underline;
        private DevExpress.XtraEditors.CheckButton Italic;
        private DevExpress.XtraEditors.CheckButton Bold;
        private DevExpress.XtraEditors.CheckButton OriginMiddleCenter;
        private DevExpress.XtraEditors.CheckButton OriginTopCenter;
        private DevExpress.XtraEditors.CheckButton AlignmentButtonRight;
        private DevExpress.XtraEditors.CheckButton OriginMiddleLeft;
        private DevExpress.XtraEditors.CheckButton AlignmentButtonCenter;
        private DevExpress.XtraEditors.CheckButton OriginBottomCenter;
        private DevExpress.XtraEditors.CheckButton AlignmentButtonLeft;
        private DevExpress.XtraEditors.CheckButton OriginMiddleRight;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private DevExpress.XtraEditors.LabelControl DateLabel;
        private telteZo.Controls.ComboBoxAutoWidth DatePosEdit;
        private telteZo.Controls.ComboBoxAutoWidth DateFormatEdit;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.DateEdit StartEdit;
        private DevExpress.XtraEditors.SimpleButton StartWarning;
        private DevExpress.XtraEditors.LabelControl EndLabel;
        private DevExpress.XtraEditors.DateEdit EndEdit;
        private DevExpress.XtraEditors.SimpleButton EndWarning;
        private DevExpress.XtraEditors.LabelControl DaysLabel;
        private DevExpress.XtraEditors.SpinEdit DaysEdit;
        private DevExpress.XtraEditors.ImageComboBoxEdit ColorEdit;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private DevExpress.XtraEditors.ImageComboBoxEdit ShapeEdit;
        private DevExpress.XtraEditors.CheckEdit DashedCheckBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private DevExpress.XtraEditors.ComboBoxEdit PeriodsEdit;
        private DevExpress.XtraEditors.LabelControl RepeatLabel;
        private DevExpress.XtraEditors.LabelControl AllLabel;
        private DevExpress.XtraEditors.LabelControl WorkingDaysLabel;
        private DevExpress.XtraEditors.PanelControl TextEditPanel;
        private telteZo.Controls.RichTextBoxEx TextEdit;
        private DevExpress.XtraEditors.LabelControl PositionLabel;
        private DevExpress.XtraEditors.ComboBoxEdit PositionEdit;
    }
}
