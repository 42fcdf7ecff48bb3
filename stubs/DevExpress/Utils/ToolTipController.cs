// Stands in for DevExpress.Utils.ToolTipController, built on a WinForms ToolTip.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipController : Component
    {
        public static ToolTipController DefaultController { get; } = new ToolTipController();

        private readonly ToolTip tip = new ToolTip();

        public ToolTipController() { }

        public ToolTipController(IContainer container) { container?.Add(this); }

        /// <summary>
        /// AllowHtmlText, Rounded, ShowBeak, location, type and style are only stored here;
        /// DevExpress applies them.
        /// </summary>
        public bool AllowHtmlText { get; set; }
        public bool KeepWhileHovered { get; set; }
        public bool Rounded { get; set; }
        public bool ShowBeak { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipStyle ToolTipStyle { get; set; }

        public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = Limit(value); } }
        public int InitialDelay { get { return tip.InitialDelay; } set { tip.InitialDelay = Limit(value); } }
        public int ReshowDelay { get { return tip.ReshowDelay; } set { tip.ReshowDelay = Limit(value); } }

        private static int Limit(int ms) => ms < 0 ? 0 : ms > 32767 ? 32767 : ms;

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        private readonly System.Collections.Generic.HashSet<Control> asking = new System.Collections.Generic.HashSet<Control>();
        private object shownObject;

        /// <summary>Sets the text shown while the pointer rests on the control; the control is also asked about per object.</summary>
        public void SetToolTip(Control control, string text)
        {
            tip.SetToolTip(control, text);
            if (!asking.Add(control)) return;
            control.MouseMove += (s, e) => AskObjectInfo(control, e.Location);
            control.MouseLeave += (s, e) => { shownObject = null; tip.Hide(control); };
        }

        /// <summary>Asks the GetActiveObjectInfo handlers what lies under the pointer and shows its text.</summary>
        private void AskObjectInfo(Control control, Point location)
        {
            if (GetActiveObjectInfo == null) return;
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, location);
            GetActiveObjectInfo(this, e);
            var info = e.Info;
            if (info == null) { if (shownObject != null) { shownObject = null; tip.Hide(control); } return; }
            if (Equals(info.Object, shownObject)) return;
            shownObject = info.Object;
            string text = string.IsNullOrEmpty(info.Title) ? info.Text : info.Title + "\n" + info.Text;
            tip.Show(text ?? info.SuperTip?.ToString() ?? "", control, location.X + 12, location.Y + 18);
        }

        public void ShowHint(string text, Control control, ToolTipLocation location)
        {
            // Only below or above the control is told apart here, unlike DevExpress.
            var p = location == ToolTipLocation.BottomLeft || location == ToolTipLocation.BottomCenter || location == ToolTipLocation.BottomRight || location == ToolTipLocation.Default
                ? new Point(0, control.Height) : new Point(0, -control.Height);
            tip.Show(text ?? "", control, p);
        }

        public void HideHint()
        {
            tip.Hide(new Control());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tip.Dispose();
            base.Dispose(disposing);
        }
    }
}
