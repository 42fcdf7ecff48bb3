/*
 * Attaches to an existing native window by handle and turns its scroll, left-click, mouse-capture,
 * wheel and key messages into .NET events. WndProc matches each message against the constants
 * below and calls the matching Raise method. Other messages raise nothing. A horizontal or
 * vertical scroll raises the general Scroll event first and then HScroll or VScroll. Handler
 * exceptions are logged rather than left to escape into the native message dispatch.
 */
namespace telteZo.Monitors
{
    using telteZo.Helpers;
    using System;
    using System.Windows.Forms;

    public class MdiClassMonitor : NativeWindowEx
    {
        /// <summary>
        /// These are the Win32 message identifiers that WndProc compares against Message.Msg.
        /// </summary>
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_CAPTURECHANGED = 0x0215;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;

        public event EventHandler Scroll;

        public event EventHandler HScroll;

        public event EventHandler VScroll;

        public event EventHandler LButtonDown;

        public event EventHandler CaptureChanged;

        public event EventHandler MouseWheel;

        public event EventHandler<KeyEventArgs> KeyDown;

        public event EventHandler<KeyEventArgs> KeyUp;

        public MdiClassMonitor(int hwnd)
        {
            // A zero handle leaves the monitor unattached, so none of its events ever fire.
            var hWnd = (IntPtr)hwnd;
            if (hWnd != IntPtr.Zero)
            {
                AssignHandle(hWnd);
            }
        }

        protected override void WndProc(ref Message m)
        {
            var msg = m.Msg;
            try
            {
                if (msg == WM_HSCROLL)
                {
                    // Scroll fires before the direction-specific event, so a Scroll handler runs
                    // before an HScroll or VScroll handler for the same message.
                    RaiseScroll();
                    RaiseHScroll();
                }
                else if (msg == WM_VSCROLL)
                {
                    RaiseScroll();
                    RaiseVScroll();
                }
                else if (msg == WM_LBUTTONDOWN)
                {
                    RaiseLButtonDown();
                }
                else if (msg == WM_CAPTURECHANGED)
                {
                    RaiseCaptureChanged();
                }
                else if (msg == WM_MOUSEWHEEL)
                {
                    RaiseMouseWheel();
                }
                else if (msg == WM_KEYDOWN)
                {
                    // For key messages WParam carries the virtual-key code, which maps directly
                    // onto the Keys enumeration. No modifier bits are added.
                    RaiseKeyDown((Keys)(int)m.WParam);
                }
                else if (msg == WM_KEYUP)
                {
                    RaiseKeyUp((Keys)(int)m.WParam);
                }
            }
            catch (Exception e)
            {
                // Logging here keeps a failing subscriber from throwing through the window
                // procedure.
                UiHelpers.LogError(e);
            }
        }

        protected virtual void RaiseScroll()
        {
            Scroll?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseHScroll()
        {
            HScroll?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseVScroll()
        {
            VScroll?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseLButtonDown()
        {
            LButtonDown?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseCaptureChanged()
        {
            CaptureChanged?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseMouseWheel()
        {
            MouseWheel?.Invoke(this, new EventArgs());
        }

        protected virtual void RaiseKeyDown(Keys key)
        {
            KeyDown?.Invoke(this, new KeyEventArgs(key));
        }

        protected virtual void RaiseKeyUp(Keys key)
        {
            KeyUp?.Invoke(this, new KeyEventArgs(key));
        }
    }
}
