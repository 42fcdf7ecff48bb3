/*
 * The bar edits the bend of every selected elbow connector through a percent spinner, an absolute
 * spinner and a flip toggle. UpdateValues loads the last selected connector into the controls with
 * the inherited Updating flag set, so the change handlers return early instead of writing back.
 * Each handler writes its value to all selected elements and then refreshes the other spinner
 * under Updating. Every handler casts each selected element to ElbowConnectorSmartElement, so the
 * selection is expected to hold only connectors.
 */
using telteZo.Modules.SmartElements.Elements;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{

    /// <summary>
    /// Toolbar for elbow connectors: bend position as a percent or an absolute length, plus a
    /// direction flip.
    /// </summary>
    public class ElbowConnectorSmartElementsBar : SmartElementsBar
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.SpinEdit AbsoluteEdit;
        private DevExpress.XtraEditors.SpinEdit PercentEdit;
        private DevExpress.XtraEditors.CheckButton InvertEdit;

        public ElbowConnectorSmartElementsBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the last selected element is read; if it is not a connector or has no Shape, the
        /// controls keep their previous values.
        /// </summary>
        public override void UpdateValues()
        {
            Updating = true;

            if (this.SmartElements.LastOrDefault() is ElbowConnectorSmartElement shape && shape.Shape != null)
            {
                try
                {
                    PercentEdit.EditValue = shape.Percent;
                    AbsoluteEdit.EditValue = shape.Absolute;
                    InvertEdit.Checked = shape.Inverted;
                    // Steps by 1 when the unit is "pt", otherwise by 0.05.
                    AbsoluteEdit.Properties.Increment = shape.Unit == "pt" ? 1 : 0.05M;
                }
                catch
                {
                    // If reading the connector's values throws, the bar closes instead of showing
                    // partial values.
                    Close();
                }
            }

            Updating = false;
        }

        private void PercentEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            if (Updating)
                return;

            // The spinner is set with IsFloatValue off, so the value converts to a whole percent.
            var percent = System.Convert.ToInt32(PercentEdit.EditValue);

            foreach (SmartElement shape in this.SmartElements)
            {
                (shape as ElbowConnectorSmartElement).Percent = percent;
            }

            // Percent and absolute describe the same bend, so the other field is refreshed with
            // the handlers suppressed.
            Updating = true;

            // With one connector, Absolute is read back from it after Percent was set, so the
            // field shows the length the connector derived from the new percent.
            if (this.SmartElements.Count == 1)
            {
                var connector = this.SmartElements[0] as ElbowConnectorSmartElement;
                AbsoluteEdit.Value = (decimal)connector.Absolute;
            }
            else
            {
                // With several connectors their absolute values can differ, so the field is
                // blanked.
                AbsoluteEdit.EditValue = null;
            }

            Updating = false;
        }

        private void AbsoluteEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            if (Updating)
                return;

            // Every selected connector gets the same length, converted from the spinner's decimal
            // to float.
            foreach (SmartElement shape in this.SmartElements)
            {
                (shape as ElbowConnectorSmartElement).Absolute = (float)AbsoluteEdit.Value;
            }

            Updating = true;

            if (this.SmartElements.Count == 1)
            {
                var connector = this.SmartElements[0] as ElbowConnectorSmartElement;
                // The percent is read back from the connector, so the field shows the percent it
                // derived from the new length.
                PercentEdit.Value = (decimal)connector.Percent;
            }
            else
            {
                PercentEdit.EditValue = null;
            }

            Updating = false;
        }

        private void InvertEdit_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Updating)
                return;

            // Flipping changes the end the bend is measured from, so each connector's own
            // absolute value is written again after the flip.
            foreach (SmartElement shape in this.SmartElements)
            {
                var connector = shape as ElbowConnectorSmartElement;
                // The length is captured before Inverted changes, because reading it after the
                // flip would measure from the other end.
                var absolute = connector.Absolute;
                connector.Inverted = InvertEdit.Checked;
                connector.Absolute = absolute;
            }
        }

        /// <summary>
        /// The designer code never assigns components, so only the base disposal runs unless it is
        /// set elsewhere.
        /// </summary>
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
            Flow = new FlowLayoutPanel();
            PercentEdit = new DevExpress.XtraEditors.SpinEdit();
            AbsoluteEdit = new DevExpress.XtraEditors.SpinEdit();
            InvertEdit = new DevExpress.XtraEditors.CheckButton();
            Flow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PercentEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)AbsoluteEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // Flow
            // 
            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Controls.Add(PercentEdit);
            Flow.Controls.Add(AbsoluteEdit);
            Flow.Controls.Add(InvertEdit);
            Flow.Dock = DockStyle.Fill;
            Flow.Location = new System.Drawing.Point(0, 0);
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new System.Drawing.Size(281, 30);
            Flow.TabIndex = 1;
            Flow.WrapContents = false;
            // 
            // PercentEdit
            // 
            PercentEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            PercentEdit.Location = new System.Drawing.Point(5, 5);
            PercentEdit.Margin = new Padding(1);
            PercentEdit.Name = "PercentEdit";
            PercentEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            PercentEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            PercentEdit.Properties.EditValueChangedDelay = 1;
            PercentEdit.Properties.IsFloatValue = false;
            PercentEdit.Properties.Mask.EditMask = "P0";
            PercentEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            PercentEdit.Size = new System.Drawing.Size(60, 20);
            PercentEdit.TabIndex = 6;
            PercentEdit.EditValueChanged += PercentEdit_EditValueChanged;
            // 
            // AbsoluteEdit
            // 
            AbsoluteEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            AbsoluteEdit.Location = new System.Drawing.Point(67, 5);
            AbsoluteEdit.Margin = new Padding(1);
            AbsoluteEdit.Name = "AbsoluteEdit";
            AbsoluteEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            AbsoluteEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            AbsoluteEdit.Properties.EditValueChangedDelay = 1;
            AbsoluteEdit.Properties.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            AbsoluteEdit.Properties.Mask.EditMask = "f2";
            AbsoluteEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            AbsoluteEdit.Size = new System.Drawing.Size(60, 20);
            AbsoluteEdit.TabIndex = 6;
            AbsoluteEdit.EditValueChanged += AbsoluteEdit_EditValueChanged;
            // 
            // InvertEdit
            // 
            InvertEdit.AllowFocus = false;
            InvertEdit.Image = Resources.Modules.SmartElements.SmartElements.ElbowConnectorInvert_Image;
            InvertEdit.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            InvertEdit.Location = new System.Drawing.Point(129, 5);
            InvertEdit.Margin = new Padding(1);
            InvertEdit.Name = "InvertEdit";
            InvertEdit.Size = new System.Drawing.Size(20, 20);
            InvertEdit.TabIndex = 7;
            InvertEdit.CheckedChanged += InvertEdit_CheckedChanged;
            // 
            // ElbowConnectorSmartElementsBar
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(281, 30);
            Controls.Add(Flow);
            Name = "ElbowConnectorSmartElementsBar";
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PercentEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)AbsoluteEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
