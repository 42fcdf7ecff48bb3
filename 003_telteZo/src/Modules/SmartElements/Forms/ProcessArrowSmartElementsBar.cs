using telteZo.Modules.SmartElements.Elements;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a process arrow: its tip angle.
    /// </summary>
    public class ProcessArrowSmartElementsBar : SmartElementsBar
    {
        private FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.SpinEdit AngleEdit;

        public ProcessArrowSmartElementsBar()
        {
            InitializeComponent();

            ShowColorEdit = true;
        }

        public override void UpdateValues()
        {
            Updating = true;
            var element = SmartElements.LastOrDefault() as ProcessArrowSmartElement;
            if (element?.Shape != null)
            {
                AngleEdit.Value = (decimal)element.Angle;
                UpdateColors(element.Color, false);
                LockControls(element.Shape, Flow.Controls);
            }
            Updating = false;
        }

        private void AngleEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating) return;
            foreach (ProcessArrowSmartElement element in SmartElements)
            {
                element.Angle = (int)AngleEdit.Value;
            }
        }


        private void InitializeComponent()
        {
            Flow = new FlowLayoutPanel();
            AngleEdit = new DevExpress.XtraEditors.SpinEdit();
            Flow.SuspendLayout();
            SuspendLayout();
            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Dock = DockStyle.Fill;
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new System.Drawing.Size(120, 30);
            Flow.WrapContents = false;
            AngleEdit.Margin = new Padding(1);
            AngleEdit.Name = "AngleEdit";
            AngleEdit.Properties.IsFloatValue = false;
            AngleEdit.Properties.MaxValue = 180;
            AngleEdit.Size = new System.Drawing.Size(60, 20);
            AngleEdit.EditValueChanged += new EventHandler(AngleEdit_EditValueChanged);
            Flow.Controls.Add(AngleEdit);
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(120, 30);
            Controls.Add(Flow);
            Name = "ProcessArrowSmartElementsBar";
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
