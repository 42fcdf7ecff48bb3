/*
 * Flow layout panel that paints through an off-screen buffer to reduce flicker.
 */
using System.Windows.Forms;

namespace telteZo.Controls
{
    public class FlickerFreeFlowLayoutPanel : FlowLayoutPanel
    {
        #region Constructor
        public FlickerFreeFlowLayoutPanel()
        {
            SetStyle(ControlStyles.UserPaint, true);
            // Background erasing happens inside WM_PAINT, so no separate erase step shows before
            // the buffered paint.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }
        #endregion
    }
}
