// Stand-in for Office's IRibbonUI: invalidation asks the host's ribbon to call the get* callbacks again.
using System;
using Microsoft.Office.Core;

namespace PowerPoint
{
    public class RibbonUI : IRibbonUI
    {
        private readonly RibbonView view;

        public RibbonUI(RibbonView view) { this.view = view; }

        public void Invalidate() => view.Refresh(null);

        public void InvalidateControl(string ControlID) => view.Refresh(ControlID);

        public void InvalidateControlMso(string ControlID) => view.Refresh(ControlID);

        public void ActivateTab(string ControlID) => view.ActivateTab(ControlID);
    }
}
