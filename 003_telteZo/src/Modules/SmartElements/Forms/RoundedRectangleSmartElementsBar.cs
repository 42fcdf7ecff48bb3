using telteZo.Modules.SmartElements.Elements;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a rounded rectangle: its corner radius in its unit.
    /// </summary>
    public class RoundedRectangleSmartElementsBar : SmartElementsBar
    {
        private FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.SpinEdit RadiusEdit;

        public RoundedRectangleSmartElementsBar()
        {
            InitializeComponent();

            ShowColorEdit = true;
        }

        public override void UpdateValues()
        {
            Updating = true;
            var element = SmartElements.LastOrDefault() as RoundedRectangleSmartElement;
            if (element?.Shape != null)
            {
                RadiusEdit.Value = (decimal)element.Radius;
                UpdateColors(element.Color, false);
                LockControls(element.Shape, Flow.Controls);
            }
            Updating = false;
        }

        private void RadiusEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating) return;
            foreach (RoundedRectangleSmartElement element in SmartElements)
            {
                element.Radius = (float)RadiusEdit.Value;
            }
        }


        private void InitializeComponent()
        {
            Flow = new FlowLayoutPanel();
            RadiusEdit = new DevExpress.XtraEditors.SpinEdit();
            Flow.SuspendLayout();
            SuspendLayout();
            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Dock = DockStyle.Fill;
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new System.Drawing.Size(120, 30);
            Flow.WrapContents = false;
            RadiusEdit.Margin = new Padding(1);
            RadiusEdit.Name = "RadiusEdit";
            RadiusEdit.Properties.IsFloatValue = true;
            RadiusEdit.Properties.MaxValue = 1000;
            RadiusEdit.Size = new System.Drawing.Size(60, 20);
            RadiusEdit.EditValueChanged += new EventHandler(RadiusEdit_EditValueChanged);
            Flow.Controls.Add(RadiusEdit);
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(120, 30);
            Controls.Add(Flow);
            Name = "RoundedRectangleSmartElementsBar";
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
