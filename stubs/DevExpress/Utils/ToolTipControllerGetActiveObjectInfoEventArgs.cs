// Stands in for DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs: asks a handler what tooltip the object under the pointer has.
using System;
namespace DevExpress.Utils
{
    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(System.Windows.Forms.Control selectedControl, System.Drawing.Point controlMousePosition)
        {
            SelectedControl = selectedControl;
            ControlMousePosition = controlMousePosition;
        }

        public System.Windows.Forms.Control SelectedControl { get; }
        public System.Drawing.Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }
}
