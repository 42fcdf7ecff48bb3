// Stands in for DevExpress.XtraEditors.SimpleButton, built on a WinForms Button.
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        private BaseStyleControlViewInfo viewInfo;
        private bool hot, pressed;

        public SimpleButton()
        {
            ImageOptions = new SimpleButtonImageOptions(this);
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; }
        public DefaultBoolean ShowFocusRectangle { get; set; }

        public ImageLocation ImageLocation
        {
            get { return ImageOptions.Location; }
            set { ImageOptions.Location = value; }
        }

        private SuperToolTip superTip;

        /// <summary>A tooltip of several items, shown as their joined text.</summary>
        public SuperToolTip SuperTip
        {
            get { return superTip; }
            set { superTip = value; ToolTip = value?.ToString(); }
        }
        private ToolTipBinding toolTipBinding;
        private ToolTipBinding ToolTipBinding => toolTipBinding ?? (toolTipBinding = new ToolTipBinding(this));
        public string ToolTip { get { return ToolTipBinding.Text; } set { ToolTipBinding.Text = value; } }
        public string ToolTipTitle { get { return ToolTipBinding.Title; } set { ToolTipBinding.Title = value; } }
        public ToolTipController ToolTipController { get { return ToolTipBinding.Controller; } set { ToolTipBinding.Controller = value; } }

        /// <summary>
        /// TabStop only drops the button from the tab order, so a click still focuses it here;
        /// DevExpress with AllowFocus false keeps focus off the button.
        /// </summary>
        public bool AllowFocus { get { return TabStop; } set { TabStop = value; } }

        public System.Drawing.Size CalcBestSize() => GetPreferredSize(System.Drawing.Size.Empty);

        protected virtual BaseStyleControlViewInfo CreateViewInfo()
        {
            return new SimpleButtonViewInfo(this);
        }

        protected BaseStyleControlViewInfo ViewInfo => viewInfo ?? (viewInfo = CreateViewInfo());

        private void UpdateState()
        {
            var state = ObjectState.Normal;
            if (hot) state |= ObjectState.Hot;
            if (pressed) state |= ObjectState.Pressed;
            if (Focused) state |= ObjectState.Selected;
            if (!Enabled) state = ObjectState.Disabled;
            ViewInfo.State = state;
            ViewInfo.UpdateObjectState();
        }

        protected override void OnMouseEnter(EventArgs e) { hot = true; UpdateState(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { hot = false; UpdateState(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { pressed = true; UpdateState(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { pressed = false; UpdateState(); base.OnMouseUp(e); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); UpdateState(); }
        public ToolTipIconType ToolTipIconType { get; set; }
    }
}
