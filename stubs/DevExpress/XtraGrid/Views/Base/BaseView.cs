// Stands in for DevExpress.XtraGrid.Views.Base.BaseView: a view shown by a GridControl, passing on its pointer and key events.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        private GridControl attached;

        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }

        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event EventHandler Click;
        public event EventHandler DoubleClick;

        public void BeginInit() { }
        public void EndInit() { Attach(); }

        /// <summary>Hooks the view to its grid control once and (re)applies its settings.</summary>
        internal void Attach()
        {
            var g = GridControl;
            if (g == null) return;
            if (attached != g)
            {
                attached = g;
                g.MouseDown += (s, e) => MouseDown?.Invoke(this, e);
                g.MouseUp += (s, e) => MouseUp?.Invoke(this, e);
                g.MouseMove += (s, e) => MouseMove?.Invoke(this, e);
                g.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
                g.KeyUp += (s, e) => KeyUp?.Invoke(this, e);
                g.Click += (s, e) => Click?.Invoke(this, e);
                g.DoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
                Hook(g);
            }
            Apply(g);
        }

        protected virtual void Hook(GridControl grid) { }

        protected virtual void Apply(GridControl grid) { }
    }
}
