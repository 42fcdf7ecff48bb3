/*
 * Locates the Office task pane window that hosts a control and listens to its messages so the
 * pane's focus changes surface as events. Until a handle is attached, each paint of the control
 * walks up to ten parent windows and attaches to the first whose class name starts with the pane
 * prefix. WndProc then maps the wParam of the Office message to GotFocus or LostFocus.
 */
using System;
using System.Windows.Forms;
using telteZo.Helpers;

namespace telteZo.Modules.DesignChecker {
    /// <summary>
    /// Monitors the focus changes of the task pane hosting a control.
    /// </summary>
    public class TaskPaneFocusMonitor : NativeWindowEx {

        private const int WM_USER = 0x0400;
        private const int WM_MSO = 0x0D00;
        private const int WM_MSO_WPARAM_ACTIVATE = 1005;
        private const int WM_MSO_WPARAM_DEACTIVATE = 1001;

        public event EventHandler GotFocus;
        public event EventHandler LostFocus;

        private Control control;

        public TaskPaneFocusMonitor(Control control) {
            this.control = control;
            control.Paint += Control_Paint;
        }

        private void Control_Paint(object sender, PaintEventArgs e) {
            try {
                // Once a pane window is attached, later paints skip the parent walk.
                if (Handle != IntPtr.Zero) return;

                IntPtr hWnd = control.Handle;
                // The walk stops at ten parents or at the top window; with no match, it runs again
                // on the next paint.
                for (int i = 0; i < 10; i++) {
                    hWnd = WindowHelpers.GetParent(hWnd);
                    if (hWnd == IntPtr.Zero) {
                        break;
                    }

                    string className = WindowHelpers.GetClassName(hWnd);
                    if (className != null && className.StartsWith("MsoWorkPane", StringComparison.Ordinal)) {
                        AssignHandle(hWnd);
                        break;
                    }
                }
            } catch (Exception ex) {
                UiHelpers.LogError(ex);
            }
        }

        protected virtual void RaiseGotFocus() {
            GotFocus?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseLostFocus() {
            LostFocus?.Invoke(this, new EventArgs());
        }

        protected override void WndProc(ref Message m) {
            try {
                if (m.Msg == WM_MSO) {
                    // Any other wParam value raises no event.
                    int context = (int)m.WParam;

                    if (context == WM_MSO_WPARAM_ACTIVATE) {
                        RaiseGotFocus();

                    } else if (context == WM_MSO_WPARAM_DEACTIVATE) {
                        RaiseLostFocus();
                    }
                }
            } catch (Exception ex) {
                UiHelpers.LogError(ex);
            }
        }
    }
}
