// Stand-in for Microsoft.Office.Core.IRibbonUI.
namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
        void InvalidateControlMso(string ControlID);
        void ActivateTab(string ControlID);
    }
}
