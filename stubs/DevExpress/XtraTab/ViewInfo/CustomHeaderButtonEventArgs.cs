// Stands in for DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventArgs: the header button that was clicked.
using System;
using DevExpress.XtraTab.Buttons;

namespace DevExpress.XtraTab.ViewInfo
{
    public class CustomHeaderButtonEventArgs : EventArgs
    {
        public CustomHeaderButtonEventArgs(CustomHeaderButton button, XtraTabPage activePage)
        {
            Button = button;
            ActivePage = activePage;
        }

        public CustomHeaderButton Button { get; }
        public XtraTabPage ActivePage { get; }
    }
}
