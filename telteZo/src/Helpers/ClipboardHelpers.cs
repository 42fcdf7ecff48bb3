using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    /// <summary>
    /// Keeps the user's clipboard across commands that copy and paste through it, and waits for
    /// PowerPoint to finish putting data on it (Copy can return before the data is there).
    /// </summary>
    public static class ClipboardHelpers
    {
        /// <summary>
        /// Clipboard formats PowerPoint offers for copied shapes and slides.
        /// </summary>
        private static readonly string[] ShapeFormats = { "PowerPoint 12.0 Internal Shapes", "PowerPoint 14.0 Shapes" };
        private static readonly string[] SlideFormats = { "PowerPoint 12.0 Internal Slides", "PowerPoint 14.0 Slides Package" };

        /// <summary>
        /// Runs the action and afterwards puts back what the clipboard held before, every format
        /// that could be read, trying the restore retryTimes times, retryDelay ms apart. The
        /// action's exceptions pass on after the clipboard is restored.
        /// </summary>
        public static void PreserveClipboard(Action action, int retryTimes = 5, int retryDelay = 100)
        {
            DataObject saved = null;
            try
            {
                IDataObject current = Clipboard.GetDataObject();
                if (current != null)
                {
                    saved = new DataObject();
                    foreach (string format in current.GetFormats(false))
                    {
                        try
                        {
                            object data = current.GetData(format, false);
                            if (data != null) saved.SetData(format, false, data);
                        }
                        catch
                        {
                            // formats that can't be rendered now are left out
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // unreadable: it is left as the action leaves it
                UiHelpers.LogError(ex);
                action();
                return;
            }

            try
            {
                action();
            }
            finally
            {
                try
                {
                    if (saved != null && saved.GetFormats(false).Length > 0) Clipboard.SetDataObject(saved, true, retryTimes, retryDelay);
                    else Clipboard.Clear(); // it was empty before
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Empties the clipboard, so a later wait can't be satisfied by older content.
        /// </summary>
        public static void ClearClipboard()
        {
            for (int attempt = 0; attempt < 10; attempt++)
            {
                try
                {
                    Clipboard.Clear();
                    return;
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    // another program holds the clipboard open
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Waits until the clipboard holds shapes copied in PowerPoint; false when they did not
        /// arrive within attempts times delay milliseconds.
        /// </summary>
        public static bool WaitForShapes(int attempts = 10, int delay = 100)
        {
            return WaitFor(data => ShapeFormats.Any(data.GetDataPresent), attempts, delay);
        }

        /// <summary>
        /// Waits until the clipboard holds slides copied in PowerPoint.
        /// </summary>
        public static bool WaitForSlides(int attempts = 10, int delay = 100)
        {
            return WaitFor(data => SlideFormats.Any(data.GetDataPresent), attempts, delay);
        }

        /// <summary>
        /// Waits until the clipboard holds anything at all.
        /// </summary>
        public static bool WaitForClipboard(int attempts = 10, int delay = 100)
        {
            return WaitFor(data => data.GetFormats(false).Length > 0, attempts, delay);
        }

        private static bool WaitFor(Func<IDataObject, bool> present, int attempts, int delay)
        {
            for (int attempt = 0; attempt < attempts; attempt++)
            {
                try
                {
                    IDataObject data = Clipboard.GetDataObject();
                    if (data != null && present(data)) return true;
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    // clipboard busy: try again after the delay
                }
                Thread.Sleep(delay);
                Application.DoEvents();
            }
            return false;
        }
    }
}
