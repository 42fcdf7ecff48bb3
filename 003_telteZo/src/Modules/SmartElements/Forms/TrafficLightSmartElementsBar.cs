using telteZo.Modules.SmartElements.Elements;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a traffic light: its state (0 red, 1 amber, 2 green, 3 off; mixed: 0-5).
    /// </summary>
    public class TrafficLightSmartElementsBar : SmartElementsBar
    {
        private FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.SpinEdit StateEdit;

        public TrafficLightSmartElementsBar()
        {
            InitializeComponent();

            ShowColorEdit = false;
        }

        public override void UpdateValues()
        {
            Updating = true;
            var element = SmartElements.LastOrDefault() as TrafficLightSmartElement;
            if (element?.Shape != null)
            {
                StateEdit.Value = (decimal)element.TrafficLight;
                UpdateColors(element.Color, false);
                LockControls(element.Shape, Flow.Controls);
            }
            Updating = false;
        }

        private void StateEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating) return;
            foreach (TrafficLightSmartElement element in SmartElements)
            {
                element.TrafficLight = (int)StateEdit.Value;
            }
        }


        private void InitializeComponent()
        {
            Flow = new FlowLayoutPanel();
            StateEdit = new DevExpress.XtraEditors.SpinEdit();
            Flow.SuspendLayout();
            SuspendLayout();
            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Dock = DockStyle.Fill;
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new System.Drawing.Size(120, 30);
            Flow.WrapContents = false;
            StateEdit.Margin = new Padding(1);
            StateEdit.Name = "StateEdit";
            StateEdit.Properties.IsFloatValue = false;
            StateEdit.Properties.MaxValue = 5;
            StateEdit.Size = new System.Drawing.Size(60, 20);
            StateEdit.EditValueChanged += new EventHandler(StateEdit_EditValueChanged);
            Flow.Controls.Add(StateEdit);
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(120, 30);
            Controls.Add(Flow);
            Name = "TrafficLightSmartElementsBar";
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
