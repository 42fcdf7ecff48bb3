using System;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    /// <summary>
    /// Watches the messages of a window that belongs to someone else. A derived class overrides
    /// WndProc to look at each message; the message then goes on to the window as usual, whether
    /// or not the override calls the base.
    /// </summary>
    public class NativeWindowEx : IDisposable
    {
        private readonly Listener listener;

        public NativeWindowEx()
        {
            listener = new Listener(this);
        }

        public IntPtr Handle => listener.Handle;

        public void AssignHandle(IntPtr handle)
        {
            listener.AssignHandle(handle);
        }

        public void ReleaseHandle()
        {
            if (listener.Handle != IntPtr.Zero) listener.ReleaseHandle();
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        public void Dispose()
        {
            ReleaseHandle();
            GC.SuppressFinalize(this);
        }

        private class Listener : NativeWindow
        {
            private readonly NativeWindowEx owner;

            public Listener(NativeWindowEx owner)
            {
                this.owner = owner;
            }

            protected override void WndProc(ref Message m)
            {
                owner.WndProc(ref m);
                base.WndProc(ref m);
            }
        }
    }
}
