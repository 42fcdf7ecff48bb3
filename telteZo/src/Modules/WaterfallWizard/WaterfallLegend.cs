/*
 * Records where a chart legend sits, namely its position setting and its bounding rectangle. Both
 * properties have private setters, so they are fixed once the constructor has run.
 */
using System.Drawing;

namespace telteZo.Modules.WaterfallWizard
{
    public class WaterfallLegend
    {
        public LegendPosition LegendPos { get; private set; }
        public RectangleF LegendRect { get; private set; }

        public WaterfallLegend(LegendPosition pos, RectangleF rect)
        {
            this.LegendPos = pos;
            this.LegendRect = new RectangleF(x: rect.Left, y: rect.Top, width: rect.Width, height: rect.Height);
        }
    }
}
