namespace telteZo.Modules.SmartElements.Forms
{
    partial class NumberBallSmartElementsBar
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumberBallSmartElementsBar));
            this.Flow = new System.Windows.Forms.FlowLayoutPanel();
            this.NumberEdit = new DevExpress.XtraEditors.SpinEdit();
            this.ShapeEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.ShapeImages = new DevExpress.Utils.ImageCollection();
            this.SizeLabel = new DevExpress.XtraEditors.LabelControl();
            this.SizeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.AreaLabel = new DevExpress.XtraEditors.LabelControl();
            this.AreaEdit = new DevExpress.XtraEditors.SpinEdit();
            this.Flow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumberEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SizeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AreaEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Flow
            // 
            this.Flow.BackColor = System.Drawing.Color.Transparent;
            this.Flow.Controls.Add(this.NumberEdit);
            this.Flow.Controls.Add(this.ShapeEdit);
            this.Flow.Controls.Add(this.SizeLabel);
            this.Flow.Controls.Add(this.SizeEdit);
            this.Flow.Controls.Add(this.AreaLabel);
            this.Flow.Controls.Add(this.AreaEdit);
            this.Flow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Flow.Location = new System.Drawing.Point(0, 0);
            this.Flow.Name = "Flow";
            this.Flow.Padding = new System.Windows.Forms.Padding(4);
            this.Flow.Size = new System.Drawing.Size(353, 30);
            this.Flow.TabIndex = 1;
            this.Flow.WrapContents = false;
            // 
            // NumberEdit
            // 
            this.NumberEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.NumberEdit.Location = new System.Drawing.Point(5, 5);
            this.NumberEdit.Margin = new System.Windows.Forms.Padding(1);
            this.NumberEdit.Name = "NumberEdit";
            this.NumberEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.NumberEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.NumberEdit.Properties.EditValueChangedDelay = 1;
            this.NumberEdit.Properties.IsFloatValue = false;
            this.NumberEdit.Properties.Mask.EditMask = "f0";
            this.NumberEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.NumberEdit.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.NumberEdit.Size = new System.Drawing.Size(60, 20);
            this.NumberEdit.TabIndex = 8;
            this.NumberEdit.EditValueChanged += new System.EventHandler(this.NumberEdit_EditValueChanged);
            // 
            // ShapeEdit
            // 
            this.ShapeEdit.Location = new System.Drawing.Point(67, 5);
            this.ShapeEdit.Margin = new System.Windows.Forms.Padding(1);
            this.ShapeEdit.Name = "ShapeEdit";
            this.ShapeEdit.Properties.AllowFocused = false;
            this.ShapeEdit.Properties.AutoComplete = false;
            this.ShapeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.ShapeEdit.Properties.SmallImages = this.ShapeImages;
            this.ShapeEdit.Size = new System.Drawing.Size(38, 20);
            this.ShapeEdit.TabIndex = 16;
            this.ShapeEdit.SelectedIndexChanged += new System.EventHandler(this.ShapeEdit_SelectedIndexChanged);
            // 
            // ShapeImages
            // 
            this.ShapeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ShapeImages.ImageStream")));
            // 
            // SizeLabel
            // 
            this.SizeLabel.Location = new System.Drawing.Point(109, 8);
            this.SizeLabel.Margin = new System.Windows.Forms.Padding(3, 4, 0, 3);
            this.SizeLabel.Name = "SizeLabel";
            this.SizeLabel.Size = new System.Drawing.Size(14, 13);
            this.SizeLabel.TabIndex = 15;
            this.SizeLabel.Text = "d=";
            this.SizeLabel.ToolTip = "Diameter";
            this.SizeLabel.UseMnemonic = false;
            // 
            // SizeEdit
            // 
            this.SizeEdit.Location = new System.Drawing.Point(124, 5);
            this.SizeEdit.Margin = new System.Windows.Forms.Padding(1);
            this.SizeEdit.Name = "SizeEdit";
            this.SizeEdit.Properties.AllowFocused = false;
            this.SizeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.SizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.SizeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.SizeEdit.Size = new System.Drawing.Size(49, 20);
            this.SizeEdit.TabIndex = 4;
            this.SizeEdit.EditValueChanged += new System.EventHandler(this.SizeEdit_EditValueChanged);
            // 
            // AreaLabel
            // 
            this.AreaLabel.Location = new System.Drawing.Point(177, 8);
            this.AreaLabel.Margin = new System.Windows.Forms.Padding(3, 4, 0, 3);
            this.AreaLabel.Name = "AreaLabel";
            this.AreaLabel.Size = new System.Drawing.Size(15, 13);
            this.AreaLabel.TabIndex = 15;
            this.AreaLabel.Text = "A=";
            this.AreaLabel.ToolTip = "Area";
            this.AreaLabel.UseMnemonic = false;
            // 
            // AreaEdit
            // 
            this.AreaEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.AreaEdit.Location = new System.Drawing.Point(193, 5);
            this.AreaEdit.Margin = new System.Windows.Forms.Padding(1);
            this.AreaEdit.Name = "AreaEdit";
            this.AreaEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.AreaEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.AreaEdit.Properties.EditValueChangedDelay = 1;
            this.AreaEdit.Properties.IsFloatValue = false;
            this.AreaEdit.Properties.Mask.EditMask = "n0";
            this.AreaEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.AreaEdit.Properties.MaxLength = 6;
            this.AreaEdit.Properties.MaxValue = new decimal(new int[] {
            785241,
            0,
            0,
            0});
            this.AreaEdit.Size = new System.Drawing.Size(62, 20);
            this.AreaEdit.TabIndex = 8;
            this.AreaEdit.EditValueChanged += new System.EventHandler(this.AreaEdit_EditValueChanged);
            // 
            // NumberBallSmartElementsBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(353, 30);
            this.Controls.Add(this.Flow);
            this.Name = "NumberBallSmartElementsBar";
            this.Controls.SetChildIndex(this.Flow, 0);
            this.Flow.ResumeLayout(false);
            this.Flow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumberEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SizeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AreaEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.ComboBoxEdit SizeEdit;
        private DevExpress.XtraEditors.SpinEdit NumberEdit;
        private DevExpress.XtraEditors.SpinEdit AreaEdit;
        private DevExpress.XtraEditors.LabelControl SizeLabel;
        private DevExpress.XtraEditors.LabelControl AreaLabel;
        private DevExpress.XtraEditors.ImageComboBoxEdit ShapeEdit;
        private DevExpress.Utils.ImageCollection ShapeImages;
    }
}
