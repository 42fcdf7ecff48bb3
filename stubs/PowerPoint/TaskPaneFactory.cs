// Stand-in for Office's ICTPFactory: creates the control registered under a ProgId and docks it in the window's pane area.
using System;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace PowerPoint
{
    public class TaskPaneFactory : ICTPFactory
    {
        private readonly HostForm host;
        private readonly AddInLoader loader;

        public TaskPaneFactory(HostForm host, AddInLoader loader)
        {
            this.host = host;
            this.loader = loader;
        }

        public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow)
        {
            var type = AddInLoader.FindType(loader.Assembly, CTPAxID);
            if (type == null)
                throw new System.Runtime.InteropServices.COMException("CreateCTP : no control registered as " + CTPAxID);
            var control = (Control)Activator.CreateInstance(type);
            var window = CTPParentWindow as DocumentWindow ?? host.App.ActiveWindow;
            var ctp = new CustomTaskPane(CTPTitle, window, control);
            host.Dock(window, ctp);
            return ctp;
        }
    }
}
