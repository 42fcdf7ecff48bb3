using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    /// <summary>
    /// Thread DPI awareness (Windows 10 1607 and later) and scaling of images for high DPI.
    /// </summary>
    public static class DpiHelpers
    {
        /// <summary>
        /// A DPI awareness context handle, as the system hands it out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DPI_AWARENESS_CONTEXT
        {
            private readonly IntPtr value;

            public DPI_AWARENESS_CONTEXT(IntPtr value)
            {
                this.value = value;
            }

            public IntPtr Value => value;
        }

        public static readonly DPI_AWARENESS_CONTEXT DPI_AWARENESS_CONTEXT_UNAWARE = new DPI_AWARENESS_CONTEXT(new IntPtr(-1));
        public static readonly DPI_AWARENESS_CONTEXT DPI_AWARENESS_CONTEXT_SYSTEM_AWARE = new DPI_AWARENESS_CONTEXT(new IntPtr(-2));
        public static readonly DPI_AWARENESS_CONTEXT DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE = new DPI_AWARENESS_CONTEXT(new IntPtr(-3));
        public static readonly DPI_AWARENESS_CONTEXT DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 = new DPI_AWARENESS_CONTEXT(new IntPtr(-4));

        [DllImport("user32.dll", EntryPoint = "SetThreadDpiAwarenessContext")]
        private static extern IntPtr NativeSetThreadDpiAwarenessContext(IntPtr dpiContext);

        [DllImport("user32.dll")]
        private static extern uint GetDpiForSystem();

        /// <summary>
        /// Sets the awareness of the calling thread and returns the one it had, so the caller can
        /// put it back. On systems without the call, nothing changes and the context given is
        /// returned.
        /// </summary>
        public static DPI_AWARENESS_CONTEXT SetThreadDpiAwarenessContext(DPI_AWARENESS_CONTEXT context)
        {
            try
            {
                IntPtr old = NativeSetThreadDpiAwarenessContext(context.Value);
                return old == IntPtr.Zero ? context : new DPI_AWARENESS_CONTEXT(old);
            }
            catch (EntryPointNotFoundException)
            {
                return context;
            }
        }

        /// <summary>
        /// Runs a block of code under the given awareness: the thread's previous awareness comes
        /// back on Dispose.
        /// </summary>
        public sealed class DPIContextBlock : IDisposable
        {
            private readonly DPI_AWARENESS_CONTEXT previous;
            private bool disposed;

            public DPIContextBlock(DPI_AWARENESS_CONTEXT context)
            {
                previous = SetThreadDpiAwarenessContext(context);
            }

            public void Dispose()
            {
                if (disposed) return;
                disposed = true;
                SetThreadDpiAwarenessContext(previous);
            }
        }

        /// <summary>
        /// True when the primary screen's scaling now differs from the one the process started
        /// with (the system DPI is fixed at process start). False when it cannot be told.
        /// </summary>
        public static bool HasPrimaryScreenScaleFactorChanged()
        {
            try
            {
                Screen.PrimaryScreen.GetDpi(DpiType.Effective, out uint dpiX, out uint dpiY);
                return dpiX != GetDpiForSystem();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// A copy of the image scaled from 96 DPI to the DPI of the given window; the caller owns
        /// it.
        /// </summary>
        public static Bitmap ScaleImageForHighDpi(Bitmap image, IntPtr hwnd)
        {
            return UiHelpers.Zoom(image, hwnd);
        }

        /// <summary>
        /// Scales the images of the form's picture boxes and buttons to the form's DPI.
        /// </summary>
        public static void ScaleImagesForHighDpi(Control parent)
        {
            IntPtr hwnd = parent.Handle;
            if (UiHelpers.GetDpi(hwnd) == 96) return;

            foreach (Control control in parent.Controls)
            {
                if (control is PictureBox pictureBox && pictureBox.Image is Bitmap pictureImage)
                {
                    pictureBox.Image = ScaleImageForHighDpi(pictureImage, hwnd);
                }
                else if (control is ButtonBase button && button.Image is Bitmap buttonImage)
                {
                    button.Image = ScaleImageForHighDpi(buttonImage, hwnd);
                }

                if (control.HasChildren) ScaleImagesForHighDpi(control);
            }
        }
    }
}
