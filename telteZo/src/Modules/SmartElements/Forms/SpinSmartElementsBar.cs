using telteZo.Modules.SmartElements.Elements;
using System;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of an element with one number, edited in a spin edit up to a maximum.
    /// </summary>
    public class SpinSmartElementsBar<T> : SmartElementsBar where T : SmartElement
    {
        private readonly Func<T, decimal> get;
        private readonly Action<T, decimal> set;
        private FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.SpinEdit ValueEdit;

        /// <summary>
        /// Only derived bars supply the limit and the accessors. The set accessor gets a fractional
        /// value only when isFloatValue is true.
        /// </summary>
        protected SpinSmartElementsBar(decimal maxValue, Func<T, decimal> get, Action<T, decimal> set, bool showColorEdit = true, bool isFloatValue = false)
        {
            this.get = get;
            this.set = set;
            InitializeComponent(maxValue, isFloatValue);

            ShowColorEdit = showColorEdit;
        }

        public override void UpdateValues()
        {
            Updating = true;
            // An element that is not a T gives null, and then the edit is left unchanged.
            var element = SmartElements.LastOrDefault() as T;
            if (element?.Shape != null)
            {
                ValueEdit.Value = get(element);
                UpdateColors(element.Color, false);
                LockControls(element.Shape, Flow.Controls);
            }
            Updating = false;
        }

        private void ValueEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Skips changes made by UpdateValues itself.
            if (Updating) return;
            // Writes to every selected element, not only the last one that UpdateValues reads.
            // Every element must be a T, or the cast throws.
            foreach (T element in SmartElements)
            {
                set(element, ValueEdit.Value);
            }
        }


        private void InitializeComponent(decimal maxValue, bool isFloatValue)
        {
            Flow = new FlowLayoutPanel();
            ValueEdit = new DevExpress.XtraEditors.SpinEdit();
            Flow.SuspendLayout();
            SuspendLayout();
            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Dock = DockStyle.Fill;
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new System.Drawing.Size(120, 30);
            Flow.WrapContents = false;
            ValueEdit.Margin = new Padding(1);
            ValueEdit.Name = "ValueEdit";
            ValueEdit.Properties.IsFloatValue = isFloatValue;
            ValueEdit.Properties.MaxValue = maxValue;
            ValueEdit.Size = new System.Drawing.Size(60, 20);
            ValueEdit.EditValueChanged += new EventHandler(ValueEdit_EditValueChanged);
            Flow.Controls.Add(ValueEdit);
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(120, 30);
            Controls.Add(Flow);
            Name = GetType().Name;
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
