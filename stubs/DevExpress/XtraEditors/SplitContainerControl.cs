// Stands in for DevExpress.XtraEditors.SplitContainerControl: two panels side by side (Horizontal) or stacked,
// split at SplitterPosition, with a draggable splitter between them.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class SplitContainerControl : Control, System.ComponentModel.ISupportInitialize
    {
        private const int SplitterSize = 5;
        private int splitterPosition = 100;
        private bool horizontal = true, dragging;
        private SplitPanelVisibility panelVisibility;

        public SplitContainerControl()
        {
            Controls.Add(Panel1);
            Controls.Add(Panel2);
            Size = new Size(400, 200);
        }

        public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel();
        public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel();
        public bool IsSplitterFixed { get; set; }
        public SplitFixedPanel FixedPanel { get; set; } = SplitFixedPanel.Panel1;
        /// <summary>
        /// Nothing draws a split glyph here; DevExpress shows one on the splitter when this is
        /// true.
        /// </summary>
        public DefaultBoolean ShowSplitGlyph { get; set; }

        public event EventHandler SplitterPositionChanged;

        public bool Horizontal
        {
            get { return horizontal; }
            set { horizontal = value; PerformLayout(); }
        }

        /// <summary>The size of the fixed panel (Panel1 unless Panel2 is fixed).</summary>
        public int SplitterPosition
        {
            get { return splitterPosition; }
            set
            {
                if (splitterPosition == value) return;
                splitterPosition = value;
                PerformLayout();
                SplitterPositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public SplitPanelVisibility PanelVisibility
        {
            get { return panelVisibility; }
            set { panelVisibility = value; PerformLayout(); }
        }

        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }

        private int Length => horizontal ? ClientSize.Width : ClientSize.Height;

        /// <summary>Where Panel1 ends, kept within both panels' minimum sizes.</summary>
        private int Split
        {
            get
            {
                int s = FixedPanel == SplitFixedPanel.Panel2 ? Length - SplitterSize - splitterPosition : splitterPosition;
                s = Math.Min(s, Length - SplitterSize - Panel2.MinSize);
                return Math.Max(Math.Max(0, Panel1.MinSize), s);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            var r = ClientRectangle;
            bool show1 = panelVisibility != SplitPanelVisibility.Panel2, show2 = panelVisibility != SplitPanelVisibility.Panel1;
            Panel1.Visible = show1;
            Panel2.Visible = show2;
            if (!show1) { Panel2.Bounds = r; return; }
            if (!show2) { Panel1.Bounds = r; return; }
            int s = Split;
            if (horizontal)
            {
                Panel1.Bounds = new Rectangle(0, 0, s, r.Height);
                Panel2.Bounds = new Rectangle(s + SplitterSize, 0, Math.Max(0, r.Width - s - SplitterSize), r.Height);
            }
            else
            {
                Panel1.Bounds = new Rectangle(0, 0, r.Width, s);
                Panel2.Bounds = new Rectangle(0, s + SplitterSize, r.Width, Math.Max(0, r.Height - s - SplitterSize));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsSplitterFixed) return;
            Cursor = horizontal ? Cursors.VSplit : Cursors.HSplit;
            if (!dragging) return;
            int at = horizontal ? e.X : e.Y;
            SplitterPosition = FixedPanel == SplitFixedPanel.Panel2 ? Length - SplitterSize - at : at;
        }

        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); dragging = !IsSplitterFixed && e.Button == MouseButtons.Left; }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); dragging = false; }
    }
}
