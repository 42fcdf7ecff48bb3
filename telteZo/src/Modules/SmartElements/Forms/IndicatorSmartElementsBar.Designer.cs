namespace telteZo.Modules.SmartElements.Forms
{
    partial class IndicatorSmartElementsBar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorSmartElementsBar));
            this.ShapeImages = new DevExpress.Utils.ImageCollection(this.components);
            this.Flow = new System.Windows.Forms.FlowLayoutPanel();
            this.CountEdit = new DevExpress.XtraEditors.SpinEdit();
            this.BarEdit = new DevExpress.XtraEditors.TrackBarControl();
            this.ShapeEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.EnumerationEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.DirectionEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.HeightPicture = new System.Windows.Forms.PictureBox();
            this.SizeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeImages)).BeginInit();
            this.Flow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CountEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EnumerationEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DirectionEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SizeEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ShapeImages
            // 
            this.ShapeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ShapeImages.ImageStream")));
            // 
            // Flow
            // 
            this.Flow.BackColor = System.Drawing.Color.Transparent;
            this.Flow.Controls.Add(this.CountEdit);
            this.Flow.Controls.Add(this.BarEdit);
            this.Flow.Controls.Add(this.ShapeEdit);
            this.Flow.Controls.Add(this.EnumerationEdit);
            this.Flow.Controls.Add(this.DirectionEdit);
            this.Flow.Controls.Add(this.HeightPicture);
            this.Flow.Controls.Add(this.SizeEdit);
            this.Flow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Flow.Location = new System.Drawing.Point(0, 0);
            this.Flow.Name = "Flow";
            this.Flow.Padding = new System.Windows.Forms.Padding(4);
            this.Flow.Size = new System.Drawing.Size(550, 30);
            this.Flow.TabIndex = 1;
            this.Flow.WrapContents = false;
            // 
            // CountEdit
            // 
            this.CountEdit.EditValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.CountEdit.Location = new System.Drawing.Point(5, 5);
            this.CountEdit.Margin = new System.Windows.Forms.Padding(1);
            this.CountEdit.Name = "CountEdit";
            this.CountEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.CountEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.CountEdit.Properties.EditValueChangedDelay = 1;
            this.CountEdit.Properties.IsFloatValue = false;
            this.CountEdit.Properties.Mask.EditMask = "n0";
            this.CountEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.CountEdit.Properties.MaxValue = new decimal(new int[] {
            26,
            0,
            0,
            0});
            this.CountEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CountEdit.Size = new System.Drawing.Size(45, 20);
            this.CountEdit.TabIndex = 8;
            this.CountEdit.EditValueChanged += new System.EventHandler(this.CountEdit_EditValueChanged);
            this.CountEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.CountEdit_EditValueChanging);
            // 
            // BarEdit
            // 
            this.BarEdit.EditValue = null;
            this.BarEdit.Location = new System.Drawing.Point(52, 5);
            this.BarEdit.Margin = new System.Windows.Forms.Padding(1);
            this.BarEdit.Name = "BarEdit";
            this.BarEdit.Properties.AutoSize = false;
            this.BarEdit.Properties.EditValueChangedDelay = 1;
            this.BarEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.BarEdit.Properties.LabelAppearance.Options.UseTextOptions = true;
            this.BarEdit.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.BarEdit.Properties.LargeChange = 1;
            this.BarEdit.Properties.Maximum = 5;
            this.BarEdit.Size = new System.Drawing.Size(211, 20);
            this.BarEdit.TabIndex = 5;
            this.BarEdit.EditValueChanged += new System.EventHandler(this.BarEdit_EditValueChanged);
            // 
            // ShapeEdit
            // 
            this.ShapeEdit.Location = new System.Drawing.Point(265, 5);
            this.ShapeEdit.Margin = new System.Windows.Forms.Padding(1);
            this.ShapeEdit.Name = "ShapeEdit";
            this.ShapeEdit.Properties.AllowFocused = false;
            this.ShapeEdit.Properties.AutoComplete = false;
            this.ShapeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ShapeEdit.Properties.SmallImages = this.ShapeImages;
            this.ShapeEdit.Size = new System.Drawing.Size(45, 20);
            this.ShapeEdit.TabIndex = 9;
            this.ShapeEdit.EditValueChanged += new System.EventHandler(this.ShapeEdit_EditValueChanged);
            // 
            // EnumerationEdit
            // 
            this.EnumerationEdit.Location = new System.Drawing.Point(312, 5);
            this.EnumerationEdit.Margin = new System.Windows.Forms.Padding(1);
            this.EnumerationEdit.Name = "EnumerationEdit";
            this.EnumerationEdit.Properties.AllowFocused = false;
            this.EnumerationEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.EnumerationEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.EnumerationEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.EnumerationEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.EnumerationEdit.Size = new System.Drawing.Size(60, 20);
            this.EnumerationEdit.TabIndex = 10;
            this.EnumerationEdit.EditValueChanged += new System.EventHandler(this.EnumerationEdit_EditValueChanged);
            // 
            // DirectionEdit
            // 
            this.DirectionEdit.EditValue = "Æ";
            this.DirectionEdit.Location = new System.Drawing.Point(374, 5);
            this.DirectionEdit.Margin = new System.Windows.Forms.Padding(1);
            this.DirectionEdit.Name = "DirectionEdit";
            this.DirectionEdit.Properties.AllowFocused = false;
            this.DirectionEdit.Properties.Appearance.Font = new System.Drawing.Font("Wingdings 3", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.DirectionEdit.Properties.Appearance.Options.UseFont = true;
            this.DirectionEdit.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.DirectionEdit.Properties.AppearanceDropDown.Options.UseFont = true;
            this.DirectionEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DirectionEdit.Properties.Items.AddRange(new object[] {
            "Æ",
            "Ç",
            "Å",
            "È"});
            this.DirectionEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.DirectionEdit.Size = new System.Drawing.Size(37, 20);
            this.DirectionEdit.TabIndex = 14;
            this.DirectionEdit.SelectedIndexChanged += new System.EventHandler(this.DirectionEdit_SelectedIndexChanged);
            // 
            // HeightPicture
            // 
            this.HeightPicture.Image = global::telteZo.Resources.Modules.SmartElements.SmartElements.Height_Image;
            this.HeightPicture.Location = new System.Drawing.Point(415, 7);
            this.HeightPicture.Margin = new System.Windows.Forms.Padding(3, 3, 1, 1);
            this.HeightPicture.Name = "HeightPicture";
            this.HeightPicture.Size = new System.Drawing.Size(5, 16);
            this.HeightPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.HeightPicture.TabIndex = 12;
            this.HeightPicture.TabStop = false;
            // 
            // SizeEdit
            // 
            this.SizeEdit.Location = new System.Drawing.Point(422, 5);
            this.SizeEdit.Margin = new System.Windows.Forms.Padding(1);
            this.SizeEdit.Name = "SizeEdit";
            this.SizeEdit.Properties.AllowFocused = false;
            this.SizeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.SizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SizeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.SizeEdit.Size = new System.Drawing.Size(49, 20);
            this.SizeEdit.TabIndex = 10;
            this.SizeEdit.EditValueChanged += new System.EventHandler(this.SizeEdit_EditValueChanged);
            // 
            // IndicatorSmartElementsBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(550, 30);
            this.Controls.Add(this.Flow);
            this.Name = "IndicatorSmartElementsBar";
            this.Controls.SetChildIndex(this.Flow, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ShapeImages)).EndInit();
            this.Flow.ResumeLayout(false);
            this.Flow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CountEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EnumerationEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DirectionEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HeightPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SizeEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel Flow;
        private DevExpress.Utils.ImageCollection ShapeImages;
        private DevExpress.XtraEditors.TrackBarControl BarEdit;
        private DevExpress.XtraEditors.SpinEdit CountEdit;
        private DevExpress.XtraEditors.ImageComboBoxEdit ShapeEdit;
        private DevExpress.XtraEditors.ComboBoxEdit SizeEdit;
        private System.Windows.Forms.PictureBox HeightPicture;
        private DevExpress.XtraEditors.ComboBoxEdit EnumerationEdit;
        private DevExpress.XtraEditors.ComboBoxEdit DirectionEdit;
    }
}
