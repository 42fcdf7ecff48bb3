/*
 * Subclasses the top-level PowerPoint window and translates its window messages into events for
 * moving, activation, repainting, position changes and the backstage opening or closing. The
 * constructor resolves the window through PowerPointHelpers. When no window is found it only logs
 * an error, and every event stays silent. The form passed in is checked when PowerPoint loses
 * activation, so focus moving to that form is not reported as a deactivation. Handler exceptions
 * are caught and logged inside WndProc.
 */
namespace telteZo.Monitors
{
    using telteZo.Helpers;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class PptMonitor : NativeWindowEx
    {
        private const int WM_CREATE = 0x0001;
        private const int WM_DESTROY = 0x0002;
        private const int WM_MOVE = 0x0003;
        private const int WM_ACTIVATE = 0x0006;
        private const int WM_PAINT = 0x000F;
        private const int WM_ACTIVATEAPP = 0x1C;
        private const int WM_WINDOWPOSCHANGING = 0x0046;

        private const int WM_WINDOWPOSCHANGED = 0x0047;

        private const int WM_PARENTNOTIFY = 0x210;

        private const int WA_INACTIVE = 0;
        private const int WA_ACTIVE = 1;
        private const int WA_CLICKACTIVE = 2;

        private const int WM_USER = 0x400;
        private const int WM_MSO = 0xD00;
        private const int WM_MSO_WPARAM_START = 0x43;

        /// <summary>
        /// The handle of this form is compared with the WM_ACTIVATE lParam to tell focus moving to
        /// the form apart from a real deactivation.
        /// </summary>
        private Form form;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public event EventHandler Move;

        public event EventHandler Activate;

        public event EventHandler Deactivate;

        public event EventHandler Paint;

        public event EventHandler ChangePosition;

        public event EventHandler BackstageOpen;

        public event EventHandler BackstageClose;

        public PptMonitor(Form form)
        {
            this.form = form;

            var hWnd = PowerPointHelpers.GetTopLevelPowerPointHWND(PowerPointHelpers.PptApp.HWND);
            if (hWnd != IntPtr.Zero)
            {
                AssignHandle(hWnd);
            }
            else
            {
                UiHelpers.LogError($"PptMonitor: Top level PowerPoint window not found.");
            }
        }

        protected virtual void RaiseMove()
        {
            Move?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseActivate()
        {
            Activate?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseDeactivate()
        {
            Deactivate?.Invoke(this, new EventArgs());
        }

        protected virtual void RaisePaint()
        {
            Paint?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseChangePosition()
        {
            ChangePosition?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseBackstageOpen()
        {
            BackstageOpen?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseBackstageClose()
        {
            BackstageClose?.Invoke(this, new EventArgs());
        }

        protected override void WndProc(ref Message m)
        {
            var msg = m.Msg;
            var wParam = m.WParam;
            var lParam = m.LParam;

            try
            {
                if (msg == WM_MOVE)
                {
                    // WM_MOVE raises Move without reading the new position from lParam.
                    RaiseMove();
                }
                else if (msg == WM_ACTIVATEAPP)
                {
                    // For WM_ACTIVATEAPP, wParam is zero when the application loses activation to
                    // another application and nonzero when it gains it.
                    if (wParam == IntPtr.Zero)
                    {
                        RaiseDeactivate();
                    }
                    else
                    {
                        RaiseActivate();
                    }
                }
                else if (msg == WM_ACTIVATE)
                {
                    // On WA_INACTIVE, lParam names the window receiving activation. When that
                    // window is the add-in form, neither Activate nor Deactivate fires.
                    if ((int)wParam == WA_INACTIVE)
                    {
                        if (m.LParam == form.Handle)
                        {
                            wParam = new IntPtr(WA_ACTIVE);
                        }
                        else
                        {
                            RaiseDeactivate();
                        }
                    }
                    else
                    {
                        RaiseActivate();
                    }
                    // Every WM_ACTIVATE, active or not, also raises ChangePosition.
                    RaiseChangePosition();
                }
                else if (msg == WM_WINDOWPOSCHANGED)
                {
                    RaiseChangePosition();
                }
                else if (msg == WM_PARENTNOTIFY && WindowHelpers.GetClassName(lParam) == "FullpageUIHost")
                {
                    // For WM_PARENTNOTIFY, lParam is the child window, and a wParam of 1 or 2
                    // matches WM_CREATE or WM_DESTROY. So a FullpageUIHost child being created
                    // raises BackstageOpen, and its destruction raises BackstageClose.
                    if (wParam == new IntPtr(1))
                    {
                        RaiseBackstageOpen();
                    }
                    else if (wParam == new IntPtr(2))
                    {
                        RaiseBackstageClose();
                    }
                }
                else if (msg == WM_PAINT)
                {
                    // Paint is raised for every WM_PAINT, without reading the update region.
                    RaisePaint();
                }
                else if (msg == WM_MSO && (int)wParam == WM_MSO_WPARAM_START)
                {
                    // A WM_MSO message with exactly this wParam value is also treated as a
                    // deactivation.
                    RaiseDeactivate();
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
        }
    }
}
