using telteZo.Modules.SmartElements.Elements;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a percent bar: its percent.
    /// </summary>
    public class PercentBarSmartElementsBar : SmartElementsBar
    {
        private FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.SpinEdit PercentEdit;

        public PercentBarSmartElementsBar()
        {
            InitializeComponent();

            ShowColorEdit = true;
        }

        public override void UpdateValues()
        {
            Updating = true;
            var element = SmartElements.LastOrDefault() as PercentBarSmartElement;
            if (element?.Shape != null)
            {
                PercentEdit.Value = (decimal)element.Percent;
                UpdateColors(element.Color, false);
                LockControls(element.Shape, Flow.Controls);
            }
            Updating = false;
        }

        private void PercentEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating) return;
            foreach (PercentBarSmartElement element in SmartElements)
            {
                element.Percent = (int)PercentEdit.Value;
            }
        }


        private void InitializeComponent()
        {
            Flow = new FlowLayoutPanel();
            PercentEdit = new DevExpress.XtraEditors.SpinEdit();
            Flow.SuspendLayout();
            SuspendLayout();
            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Dock = DockStyle.Fill;
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new System.Drawing.Size(120, 30);
            Flow.WrapContents = false;
            PercentEdit.Margin = new Padding(1);
            PercentEdit.Name = "PercentEdit";
            PercentEdit.Properties.IsFloatValue = false;
            PercentEdit.Properties.MaxValue = 100;
            PercentEdit.Size = new System.Drawing.Size(60, 20);
            PercentEdit.EditValueChanged += new EventHandler(PercentEdit_EditValueChanged);
            Flow.Controls.Add(PercentEdit);
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(120, 30);
            Controls.Add(Flow);
            Name = "PercentBarSmartElementsBar";
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
