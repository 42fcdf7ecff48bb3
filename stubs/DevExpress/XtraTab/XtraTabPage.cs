// Stands in for DevExpress.XtraTab.XtraTabPage, built on a WinForms TabPage.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;

        public XtraTabPage()
        {
            UseVisualStyleBackColor = true;
            Appearance.Header.Changed += (s, e) => Appearance.Header.ApplyTo(this);
        }

        public XtraTabPageAppearance Appearance { get; } = new XtraTabPageAppearance();
        /// <summary>
        /// Only holds a value here; no close button is drawn, unlike DevExpress.
        /// </summary>
        public DefaultBoolean ShowCloseButton { get; set; }
        public bool PageEnabled { get { return Enabled; } set { Enabled = value; } }

        /// <summary>A hidden page stays in TabPages but is taken out of the WinForms tab control.</summary>
        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                if (pageVisible == value) return;
                pageVisible = value;
                (Owner)?.SyncPages();
            }
        }

        internal XtraTabControl Owner { get; set; }

        public string Tooltip { get { return ToolTipText; } set { ToolTipText = value; } }
        public string TooltipTitle { get; set; }

        public XtraTabPageImageOptions ImageOptions { get; } = new XtraTabPageImageOptions();

        public System.Drawing.Image Image { get { return ImageOptions.Image; } set { ImageOptions.Image = value; } }
    }
}
