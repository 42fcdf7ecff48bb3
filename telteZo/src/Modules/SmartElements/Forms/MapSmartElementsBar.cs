using telteZo.Modules.SmartElements.Elements;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    /// <summary>
    /// Edit bar of a map: its colour.
    /// </summary>
    public class MapSmartElementsBar : SmartElementsBar
    {
        private FlowLayoutPanel Flow;

        public MapSmartElementsBar()
        {
            InitializeComponent();

            ShowColorEdit = true;
        }

        public override void UpdateValues()
        {
            // Updating stays true while controls are filled from the element, so change handlers
            // that check it do not write back.
            Updating = true;
            // The last selected element drives the display. With none, or with no shape, the
            // controls keep their values.
            var element = SmartElements.LastOrDefault();
            if (element?.Shape != null)
            {
                UpdateColors(element.Color, false);
                LockControls(element.Shape, Flow.Controls);
            }
            Updating = false;
        }


        private void InitializeComponent()
        {
            Flow = new FlowLayoutPanel();
            Flow.SuspendLayout();
            SuspendLayout();
            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Dock = DockStyle.Fill;
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new System.Drawing.Size(60, 30);
            Flow.WrapContents = false;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(60, 30);
            Controls.Add(Flow);
            Name = "MapSmartElementsBar";
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
