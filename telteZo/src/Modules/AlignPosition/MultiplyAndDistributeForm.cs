/*
 * Shows a dialog that gathers the settings for copying a shape several times and spacing the
 * copies: a count, a spacing with its unit, a direction, a layout mode and whether text boxes are
 * added. The constructor localizes captions, refits control widths, applies the stored unit and
 * caps the spacing, and disables the drawing-area option when StyleManager returns no style.
 * Changing the unit converts the shown spacing so that it keeps the same physical length. After
 * either button, the form's state is read back through one property that packs all values into a
 * MultiplyAndDistributeInfo.
 */
namespace telteZo.Modules.AlignPosition {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using DevExpress.XtraEditors;
    using telteZo.Helpers;
    using telteZo.Styles;
    using telteZo.Resources;

    public class MultiplyAndDistributeForm : XtraForm {
        public MultiplyAndDistributeForm() {
            this.InitializeComponent();

            // Reading Handle forces the window handle to be created if it does not exist yet, and
            // the logo returned here replaces the Logo32 image set by the designer.
            this.Logo.Image = UiHelpers.GetLogo(this.Handle, false);

            this.Text                             = resources.GetString("Form_Text");
            this.CountLabel.Text                  = resources.GetString("CountLabel_Text");
            this.SpacingLabel.Text                = resources.GetString("SpacingLabel_Text");
            this.DirectionLabel.Text              = resources.GetString("DirectionLabel_Text");
            this.HorizontalRadio.Text             = resources.GetString("HorizontalRadio_Text");
            this.VerticalRadio.Text               = resources.GetString("VerticalRadio_Text");
            this.LayoutLabel.Text                 = resources.GetString("LayoutLabel_Text");
            this.DrawingAreaRadio.Text            = resources.GetString("DrawingAreaRadio_Text");
            this.TargetAreaRadio.Text             = resources.GetString("TargetAreaRadio_Text");
            this.KeepShapeSizeRadio.Text          = resources.GetString("KeepShapeSizeRadio_Text");
            this.TextBoxCheck.Text                = resources.GetString("TextBoxCheck_Text");
            this.OkButton.Text                    = resources.GetString("OkButton_Text");
            this.CloseButton.Text                 = resources.GetString("CloseButton_Text");

            // Widths are recomputed after the localized captions are set, because the designer
            // sizes fit only the default English text.
            this.HorizontalRadio.Width              = this.HorizontalRadio.CalcBestSize().Width;
            this.VerticalRadio.Width                = this.VerticalRadio.CalcBestSize().Width;
            this.DrawingAreaRadio.Width             = this.DrawingAreaRadio.CalcBestSize().Width;
            this.TargetAreaRadio.Width              = this.TargetAreaRadio.CalcBestSize().Width;
            this.KeepShapeSizeRadio.Width           = this.KeepShapeSizeRadio.CalcBestSize().Width;
            // The extra 10 px leaves padding around the caption that CalcBestSize alone would not
            // give.
            this.OkButton.Width                     = this.OkButton.CalcBestSize().Width    + 10;
            this.CloseButton.Width                  = this.CloseButton.CalcBestSize().Width + 10;

            string defaultUom = UiHelpers.UnitOfMeasurement;
            // The designer default is already "cm", so only a different stored unit is applied.
            // Setting it here, before the SpacingEdit value is touched, keeps the default 0.2 as a
            // number in that unit.
            if (defaultUom != "cm") {
                this.SpacingUnit.EditValue = defaultUom;
            }
            // The maximum spacing is 56 in expressed in the current unit. It must be set after the
            // unit is chosen, or the designer cap of 9999 and a cm-based limit would apply to in
            // or pt.
            this.SpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)this.SpacingUnit.EditValue);

            // Without a style from the StyleManager the drawing area option is disabled and the
            // selection moves to the target area, so the Layout getter never returns DrawingArea
            // in that case.
            if (StyleManager.GetStyle(false) == null) {
                this.DrawingAreaRadio.Enabled = false;
                this.TargetAreaRadio.Checked = true;
            }
        }

        /// <summary>
        /// One manager is shared by every instance of the form and created when the class is first
        /// used; each caption key in the constructor is looked up through it.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.AlignPosition.MultiplyAndDistributeForm));

        /// <summary>
        /// Builds a new snapshot of the current control values on each read. Read it after the
        /// dialog closes, since the form is only hidden and keeps its state.
        /// </summary>
        public MultiplyAndDistributeInfo MultiplyAndDistributeInfo { get {
            // Arguments are passed as count, spacing, direction, layout, text boxes, so the
            // MultiplyAndDistributeInfo constructor must take them in that order; direction comes
            // before layout here, unlike the order of the getters below.
            return new MultiplyAndDistributeInfo(this.MultiplyAndDistributeCount, this.MultiplyAndDistributeSpacing, this.MultiplyAndDistributeDirection, this.MultiplyAndDistributeLayout, this.MultiplyAndDistributeTextBoxes);
        } }

        /// <summary>
        /// CountEdit is limited to 1..99 with no decimals, so the conversion yields a whole number
        /// in that range.
        /// </summary>
        private int                              MultiplyAndDistributeCount       { get { return Convert.ToInt32(this.CountEdit.EditValue); } }
        /// <summary>
        /// Spacing is always returned in points whatever unit is shown, so callers need no unit
        /// handling.
        /// </summary>
        private float                            MultiplyAndDistributeSpacing     { get { return (float)PowerPointHelpers.ToPoints(this.SpacingEdit.Value, (string)this.SpacingUnit.EditValue); } }
        /// <summary>
        /// The three layout radios share RadioGroupIndex 1, so at most one is checked, and
        /// DrawingArea is checked by default. KeepShapeSize is the fallback whenever neither of the
        /// first two is checked; with no style the choice is TargetArea unless the user picks
        /// KeepShapeSize.
        /// </summary>
        private MultiplyAndDistributeLayout      MultiplyAndDistributeLayout      { get {
                                                                                        if      (this.DrawingAreaRadio.Checked ) return MultiplyAndDistributeLayout.DrawingArea;
                                                                                        else if (this.TargetAreaRadio.Checked  ) return MultiplyAndDistributeLayout.TargetArea;
                                                                                        else                                     return MultiplyAndDistributeLayout.KeepShapeSize;
                                                                                    }
        }
        /// <summary>
        /// Horizontal is checked by default in group 0, and any state where Vertical is not checked
        /// yields Horizontal.
        /// </summary>
        private MultiplyAndDistributeDirection   MultiplyAndDistributeDirection   { get {
                                                                                        if (this.VerticalRadio.Checked) return MultiplyAndDistributeDirection.Vertical;
                                                                                        else                            return MultiplyAndDistributeDirection.Horizontal;
                                                                                    }
        }
        private bool                             MultiplyAndDistributeTextBoxes   { get { return this.TextBoxCheck.Checked; } }

        /// <summary>
        /// Hides instead of closing so the same instance and its last settings can be shown again.
        /// The DialogResult set on the button reports which button was used.
        /// </summary>
        private void CloseButton_Click                (object sender, EventArgs   e) { this.Hide(); }
        /// <summary>
        /// Apply takes the same path as Cancel; only its DialogResult of OK differs. It is also the
        /// AcceptButton, so Enter triggers it, while Esc maps to CloseButton as the CancelButton.
        /// </summary>
        private void OkButton_Click                   (object sender, EventArgs   e) { this.Hide(); }
        private void SpacingUnit_SelectedValueChanged (object sender, EventArgs   e) {
            // OldEditValue is the unit the spin value is still expressed in, so 2 cm becomes about
            // 0.79 in instead of being read as 2 in.
            var convertedSpacing                 = PowerPointHelpers.ConvertUnit(this.SpacingEdit.Value, (string)this.SpacingUnit.OldEditValue, (string)this.SpacingUnit.EditValue);
            // The cap stays the same physical length in every unit: 56 in, i.e. 142.24 cm or 4032
            // pt. It is set before the converted value is applied, so a value in a finer unit is
            // not clamped against the cap of the previous unit.
            this.SpacingEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)this.SpacingUnit.EditValue);
            // Example: switching from cm to pt with 5 cm shown gives 5 / 2.54 × 72 ≈ 141.73 pt,
            // which the ###0.00 mask displays with two decimals, well under the 4032 pt cap.
            this.SpacingEdit.Value               = convertedSpacing;
            // Revalidates the unit editor so the new unit is committed and OldEditValue matches it
            // on the next change.
            this.SpacingUnit.DoValidate();
        }

        /// <summary>
        /// Child components are released only when disposing is true; on the finalizer path the
        /// call goes straight to the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places every control. Each SuspendLayout or BeginInit at the top is paired
        /// with a ResumeLayout or EndInit at the bottom, so a control added here needs both calls.
        /// Designer defaults worth knowing: CountEdit holds 4 within 1..99, SpacingEdit holds 0.2
        /// with a step of 0.05 and a cap of 9999 that the constructor replaces, SpacingUnit offers
        /// cm, in and pt with typing disabled, and the radios form two groups, 0 for direction and
        /// 1 for layout.
        /// </summary>
        private void InitializeComponent() {
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.CountEdit = new DevExpress.XtraEditors.SpinEdit();
            this.CountLabel = new DevExpress.XtraEditors.LabelControl();
            this.TablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.DrawingAreaRadio = new DevExpress.XtraEditors.CheckEdit();
            this.TargetAreaRadio = new DevExpress.XtraEditors.CheckEdit();
            this.KeepShapeSizeRadio = new DevExpress.XtraEditors.CheckEdit();
            this.DirectionPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.HorizontalRadio = new DevExpress.XtraEditors.CheckEdit();
            this.VerticalRadio = new DevExpress.XtraEditors.CheckEdit();
            this.SpacingLabel = new DevExpress.XtraEditors.LabelControl();
            this.LayoutLabel = new DevExpress.XtraEditors.LabelControl();
            this.TextBoxCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DirectionLabel = new DevExpress.XtraEditors.LabelControl();
            this.SpacingPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SpacingEdit = new DevExpress.XtraEditors.SpinEdit();
            this.SpacingUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CountEdit.Properties)).BeginInit();
            this.TablePanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DrawingAreaRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TargetAreaRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KeepShapeSizeRadio.Properties)).BeginInit();
            this.DirectionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextBoxCheck.Properties)).BeginInit();
            this.SpacingPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SpacingEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpacingUnit.Properties)).BeginInit();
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
            this.ButtonPanel.Location = new System.Drawing.Point(10, 187);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(359, 23);
            this.ButtonPanel.TabIndex = 12;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(297, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 9;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(187, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 8;
            this.OkButton.Text = "&Apply";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Logo
            // 
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(10, 10);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 10;
            this.Logo.TabStop = false;
            // 
            // CountEdit
            // 
            this.CountEdit.EditValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.CountEdit.Location = new System.Drawing.Point(50, 3);
            this.CountEdit.Name = "CountEdit";
            this.CountEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.CountEdit.Properties.IsFloatValue = false;
            this.CountEdit.Properties.Mask.EditMask = "N0";
            this.CountEdit.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.CountEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CountEdit.Size = new System.Drawing.Size(51, 20);
            this.CountEdit.TabIndex = 2;
            // 
            // CountLabel
            // 
            this.CountLabel.Location = new System.Drawing.Point(0, 6);
            this.CountLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            this.CountLabel.Name = "CountLabel";
            this.CountLabel.Size = new System.Drawing.Size(29, 13);
            this.CountLabel.TabIndex = 19;
            this.CountLabel.Text = "Count";
            // 
            // TablePanel
            // 
            this.TablePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TablePanel.BackColor = System.Drawing.Color.Transparent;
            this.TablePanel.ColumnCount = 2;
            this.TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TablePanel.Controls.Add(this.flowLayoutPanel1, 1, 3);
            this.TablePanel.Controls.Add(this.DirectionPanel, 1, 2);
            this.TablePanel.Controls.Add(this.SpacingLabel, 0, 1);
            this.TablePanel.Controls.Add(this.CountLabel, 0, 0);
            this.TablePanel.Controls.Add(this.LayoutLabel, 0, 3);
            this.TablePanel.Controls.Add(this.TextBoxCheck, 0, 4);
            this.TablePanel.Controls.Add(this.CountEdit, 1, 0);
            this.TablePanel.Controls.Add(this.DirectionLabel, 0, 2);
            this.TablePanel.Controls.Add(this.SpacingPanel, 1, 1);
            this.TablePanel.Location = new System.Drawing.Point(52, 10);
            this.TablePanel.Name = "TablePanel";
            this.TablePanel.RowCount = 5;
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.Size = new System.Drawing.Size(317, 163);
            this.TablePanel.TabIndex = 24;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.DrawingAreaRadio);
            this.flowLayoutPanel1.Controls.Add(this.TargetAreaRadio);
            this.flowLayoutPanel1.Controls.Add(this.KeepShapeSizeRadio);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(50, 81);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(264, 57);
            this.flowLayoutPanel1.TabIndex = 26;
            // 
            // DrawingAreaRadio
            // 
            this.DrawingAreaRadio.EditValue = true;
            this.DrawingAreaRadio.Location = new System.Drawing.Point(0, 0);
            this.DrawingAreaRadio.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.DrawingAreaRadio.Name = "DrawingAreaRadio";
            this.DrawingAreaRadio.Properties.Caption = "Fill Drawing Area";
            this.DrawingAreaRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.DrawingAreaRadio.Properties.RadioGroupIndex = 1;
            this.DrawingAreaRadio.Size = new System.Drawing.Size(191, 19);
            this.DrawingAreaRadio.TabIndex = 1;
            // 
            // TargetAreaRadio
            // 
            this.TargetAreaRadio.Location = new System.Drawing.Point(0, 19);
            this.TargetAreaRadio.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.TargetAreaRadio.Name = "TargetAreaRadio";
            this.TargetAreaRadio.Properties.Caption = "Select Target Area";
            this.TargetAreaRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.TargetAreaRadio.Properties.RadioGroupIndex = 1;
            this.TargetAreaRadio.Size = new System.Drawing.Size(191, 19);
            this.TargetAreaRadio.TabIndex = 1;
            this.TargetAreaRadio.TabStop = false;
            // 
            // KeepShapeSizeRadio
            // 
            this.KeepShapeSizeRadio.Location = new System.Drawing.Point(0, 38);
            this.KeepShapeSizeRadio.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.KeepShapeSizeRadio.Name = "KeepShapeSizeRadio";
            this.KeepShapeSizeRadio.Properties.Caption = "Keep Shape Size";
            this.KeepShapeSizeRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.KeepShapeSizeRadio.Properties.RadioGroupIndex = 1;
            this.KeepShapeSizeRadio.Size = new System.Drawing.Size(203, 19);
            this.KeepShapeSizeRadio.TabIndex = 0;
            this.KeepShapeSizeRadio.TabStop = false;
            // 
            // DirectionPanel
            // 
            this.DirectionPanel.Controls.Add(this.HorizontalRadio);
            this.DirectionPanel.Controls.Add(this.VerticalRadio);
            this.DirectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DirectionPanel.Location = new System.Drawing.Point(50, 56);
            this.DirectionPanel.Name = "DirectionPanel";
            this.DirectionPanel.Size = new System.Drawing.Size(264, 19);
            this.DirectionPanel.TabIndex = 25;
            // 
            // HorizontalRadio
            // 
            this.HorizontalRadio.EditValue = true;
            this.HorizontalRadio.Location = new System.Drawing.Point(0, 0);
            this.HorizontalRadio.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.HorizontalRadio.Name = "HorizontalRadio";
            this.HorizontalRadio.Properties.Caption = "Horizontal";
            this.HorizontalRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.HorizontalRadio.Properties.RadioGroupIndex = 0;
            this.HorizontalRadio.Size = new System.Drawing.Size(84, 19);
            this.HorizontalRadio.TabIndex = 0;
            // 
            // VerticalRadio
            // 
            this.VerticalRadio.Location = new System.Drawing.Point(94, 0);
            this.VerticalRadio.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.VerticalRadio.Name = "VerticalRadio";
            this.VerticalRadio.Properties.Caption = "Vertical";
            this.VerticalRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.VerticalRadio.Properties.RadioGroupIndex = 0;
            this.VerticalRadio.Size = new System.Drawing.Size(89, 19);
            this.VerticalRadio.TabIndex = 1;
            this.VerticalRadio.TabStop = false;
            // 
            // SpacingLabel
            // 
            this.SpacingLabel.Appearance.Options.UseTextOptions = true;
            this.SpacingLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.SpacingLabel.Location = new System.Drawing.Point(0, 32);
            this.SpacingLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            this.SpacingLabel.Name = "SpacingLabel";
            this.SpacingLabel.Size = new System.Drawing.Size(37, 13);
            this.SpacingLabel.TabIndex = 27;
            this.SpacingLabel.Text = "Spacing";
            // 
            // LayoutLabel
            // 
            this.LayoutLabel.Appearance.Options.UseTextOptions = true;
            this.LayoutLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.LayoutLabel.Location = new System.Drawing.Point(0, 84);
            this.LayoutLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            this.LayoutLabel.Name = "LayoutLabel";
            this.LayoutLabel.Size = new System.Drawing.Size(33, 13);
            this.LayoutLabel.TabIndex = 27;
            this.LayoutLabel.Text = "Layout";
            // 
            // TextBoxCheck
            // 
            this.TablePanel.SetColumnSpan(this.TextBoxCheck, 2);
            this.TextBoxCheck.Location = new System.Drawing.Point(0, 144);
            this.TextBoxCheck.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.TextBoxCheck.Name = "TextBoxCheck";
            this.TextBoxCheck.Properties.Caption = "Add Text Boxes";
            this.TextBoxCheck.Size = new System.Drawing.Size(314, 19);
            this.TextBoxCheck.TabIndex = 0;
            // 
            // DirectionLabel
            // 
            this.DirectionLabel.Location = new System.Drawing.Point(0, 59);
            this.DirectionLabel.Margin = new System.Windows.Forms.Padding(0, 6, 5, 0);
            this.DirectionLabel.Name = "DirectionLabel";
            this.DirectionLabel.Size = new System.Drawing.Size(42, 13);
            this.DirectionLabel.TabIndex = 19;
            this.DirectionLabel.Text = "Direction";
            // 
            // SpacingPanel
            // 
            this.SpacingPanel.Controls.Add(this.SpacingEdit);
            this.SpacingPanel.Controls.Add(this.SpacingUnit);
            this.SpacingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SpacingPanel.Location = new System.Drawing.Point(50, 29);
            this.SpacingPanel.Name = "SpacingPanel";
            this.SpacingPanel.Size = new System.Drawing.Size(264, 21);
            this.SpacingPanel.TabIndex = 25;
            // 
            // SpacingEdit
            // 
            this.SpacingEdit.EditValue = new decimal(new int[] {
            2,
            0,
            0,
            65536});
            this.SpacingEdit.Location = new System.Drawing.Point(0, 0);
            this.SpacingEdit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.SpacingEdit.Name = "SpacingEdit";
            this.SpacingEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SpacingEdit.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.SpacingEdit.Properties.Mask.EditMask = "###0.00";
            this.SpacingEdit.Properties.Mask.ShowPlaceHolders = false;
            this.SpacingEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.SpacingEdit.Properties.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.SpacingEdit.Size = new System.Drawing.Size(70, 20);
            this.SpacingEdit.TabIndex = 4;
            // 
            // SpacingUnit
            // 
            this.SpacingUnit.EditValue = "cm";
            this.SpacingUnit.Location = new System.Drawing.Point(73, 0);
            this.SpacingUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.SpacingUnit.Name = "SpacingUnit";
            this.SpacingUnit.Properties.AllowFocused = false;
            this.SpacingUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.SpacingUnit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
            this.SpacingUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.SpacingUnit.Size = new System.Drawing.Size(40, 20);
            this.SpacingUnit.TabIndex = 5;
            this.SpacingUnit.SelectedValueChanged += new System.EventHandler(this.SpacingUnit_SelectedValueChanged);
            // 
            // MultiplyAndDistributeForm
            // 
            this.AcceptButton = this.OkButton;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(379, 221);
            this.Controls.Add(this.TablePanel);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultiplyAndDistributeForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Multiply and Distribute Shape";
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CountEdit.Properties)).EndInit();
            this.TablePanel.ResumeLayout(false);
            this.TablePanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DrawingAreaRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TargetAreaRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KeepShapeSizeRadio.Properties)).EndInit();
            this.DirectionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TextBoxCheck.Properties)).EndInit();
            this.SpacingPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SpacingEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpacingUnit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private System.Windows.Forms.PictureBox Logo;
        /// <summary>
        /// Its value is read as the number of copies; the spin limits of 1..99 keep it in range.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit CountEdit;
        private DevExpress.XtraEditors.LabelControl CountLabel;
        private System.Windows.Forms.TableLayoutPanel TablePanel;
        /// <summary>
        /// Holds one of cm, in or pt; its OldEditValue is the unit that the change handler converts
        /// from.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit SpacingUnit;
        private DevExpress.XtraEditors.LabelControl SpacingLabel;
        private DevExpress.XtraEditors.LabelControl DirectionLabel;
        private DevExpress.XtraEditors.CheckEdit HorizontalRadio;
        private DevExpress.XtraEditors.CheckEdit VerticalRadio;
        private System.Windows.Forms.FlowLayoutPanel SpacingPanel;
        private System.Windows.Forms.FlowLayoutPanel DirectionPanel;
        private DevExpress.XtraEditors.CheckEdit TextBoxCheck;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.CheckEdit KeepShapeSizeRadio;
        private DevExpress.XtraEditors.CheckEdit DrawingAreaRadio;
        private DevExpress.XtraEditors.CheckEdit TargetAreaRadio;
        private DevExpress.XtraEditors.LabelControl LayoutLabel;
        /// <summary>
        /// Holds spacing in the unit shown by SpacingUnit, not in points; its MaxValue is rewritten
        /// each time the unit changes.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit SpacingEdit;
    }
}
