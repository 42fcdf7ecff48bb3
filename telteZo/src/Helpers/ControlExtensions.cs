using System.Windows.Forms;

namespace telteZo.Helpers
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action on the control's UI thread, waiting for it when called from another thread.
        /// </summary>
        public static void InvokeIfRequired(this Control control, MethodInvoker action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
