/*
 * Edits the fill percentage of thermometer smart elements through a linked slider and spin editor.
 * UpdateValues loads the last element's percent into both editors while Updating is set, so the
 * change handlers do not write it back. A slider change is copied into the spin editor. The spin
 * editor's handler then pushes the integer value to each element in SmartElements.
 */
using telteZo.Modules.SmartElements.Elements;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    public class ThermometerSmartElementsBar : SmartElementsBar
    {
        private IContainer components;
        private FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.TrackBarControl BarEdit;
        private DevExpress.XtraEditors.SpinEdit PercentEdit;

        #region " Construction / Destruction "

        public ThermometerSmartElementsBar()
        {
            InitializeComponent();

            ShowColorEdit = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region " Initialization "

        public override void UpdateValues()
        {
            Updating = true;

            var element = SmartElements.LastOrDefault() as ThermometerSmartElement;
            if (element?.Shape != null)
            {
                var value = element.Percent;
                // A percent below zero leaves both editors empty instead of showing a value.
                if (value > -1)
                {
                    PercentEdit.Value = value;
                    BarEdit.EditValue = PercentEdit.EditValue;
                }
                else
                {
                    PercentEdit.EditValue = null;
                    BarEdit.EditValue = null;
                }

                LockControls(element.Shape, Flow.Controls);
            }

            if (element != null)
                UpdateColors(element.Color, false);

            Updating = false;
        }
        #endregion

        #region " Event handlers "

        private void PercentEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;

            BarEdit.EditValue = PercentEdit.EditValue;

            // The spin editor holds whole numbers from its minimum up to 100, so the cast keeps
            // the value.
            var value = (int)PercentEdit.Value;
            foreach (ThermometerSmartElement element in SmartElements)
            {
                element.Percent = value;
            }
        }

        /// <summary>
        /// Has no Updating check of its own. Writes reach elements only through the spin editor's
        /// handler, which does check it.
        /// </summary>
        private void BarEdit_EditValueChanged(object sender, EventArgs e)
        {
            PercentEdit.EditValue = BarEdit.EditValue;
        }
        #endregion

        #region " Designer "

        private void InitializeComponent()
        {
            this.Flow = new FlowLayoutPanel();
            this.BarEdit = new DevExpress.XtraEditors.TrackBarControl();
            this.PercentEdit = new DevExpress.XtraEditors.SpinEdit();
            this.Flow.SuspendLayout();
            ((ISupportInitialize)(this.BarEdit)).BeginInit();
            ((ISupportInitialize)(this.BarEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.PercentEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Flow
            // 
            this.Flow.BackColor = System.Drawing.Color.Transparent;
            this.Flow.Controls.Add(this.BarEdit);
            this.Flow.Controls.Add(this.PercentEdit);
            this.Flow.Dock = DockStyle.Fill;
            this.Flow.Location = new System.Drawing.Point(0, 0);
            this.Flow.Name = "Flow";
            this.Flow.Padding = new Padding(4);
            this.Flow.Size = new System.Drawing.Size(281, 30);
            this.Flow.TabIndex = 1;
            this.Flow.WrapContents = false;
            // 
            // BarEdit
            // 
            this.BarEdit.EditValue = null;
            this.BarEdit.Location = new System.Drawing.Point(5, 5);
            this.BarEdit.Margin = new Padding(1);
            this.BarEdit.Name = "BarEdit";
            this.BarEdit.Properties.AutoSize = false;
            this.BarEdit.Properties.EditValueChangedDelay = 1;
            this.BarEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.BarEdit.Properties.LabelAppearance.Options.UseTextOptions = true;
            this.BarEdit.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.BarEdit.Properties.Maximum = 100;
            this.BarEdit.Properties.TickFrequency = 10;
            this.BarEdit.Size = new System.Drawing.Size(119, 20);
            this.BarEdit.TabIndex = 5;
            this.BarEdit.EditValueChanged += new EventHandler(this.BarEdit_EditValueChanged);
            // 
            // PercentEdit
            // 
            this.PercentEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.PercentEdit.Location = new System.Drawing.Point(126, 5);
            this.PercentEdit.Margin = new Padding(1);
            this.PercentEdit.Name = "PercentEdit";
            this.PercentEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.PercentEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this.PercentEdit.Properties.EditValueChangedDelay = 1;
            this.PercentEdit.Properties.IsFloatValue = false;
            this.PercentEdit.Properties.Mask.EditMask = "P0";
            this.PercentEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.PercentEdit.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            this.PercentEdit.Size = new System.Drawing.Size(60, 20);
            this.PercentEdit.TabIndex = 7;
            this.PercentEdit.EditValueChanged += new EventHandler(this.PercentEdit_EditValueChanged);
            // 
            // ThermometerSmartElementsBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(281, 30);
            this.Controls.Add(this.Flow);
            this.Name = "ThermometerSmartElementsBar";
            this.Controls.SetChildIndex(this.Flow, 0);
            this.Flow.ResumeLayout(false);
            this.Flow.PerformLayout();
            ((ISupportInitialize)(this.BarEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.BarEdit)).EndInit();
            ((ISupportInitialize)(this.PercentEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
