// Stands in for DevExpress.XtraTab.Drawing.BaseTabPainter: draws over a tab control's headers.
namespace DevExpress.XtraTab.Drawing
{
    public class BaseTabPainter
    {
        public BaseTabPainter(IXtraTab tabControl)
        {
            TabControl = tabControl;
        }

        public IXtraTab TabControl { get; }

        /// <summary>Called after the control drew its headers.</summary>
        public void Draw(TabDrawArgs e) { DrawHeader(e); }

        protected virtual void DrawHeader(TabDrawArgs e) { }
    }
}
