namespace telteZo.Ribbon
{
    using Microsoft.Office.Core;

    /// <summary>
    /// Manages the application's ribbon user interface.
    /// </summary>
    public static class RibbonManager
    {
        /// <summary>
        /// nextControlId
        /// </summary>
        private static int nextControlId = 1000;

        /// <summary>
        /// Gets or sets the instance of this RibbonUI.
        /// </summary>
        /// <value>The ribbon UI.</value>
        public static IRibbonUI RibbonUI { get; set; }

        /// <summary>
        /// Gets the next control id.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public static int GetNextControlId()
        {
            // Ids start at 1000 and grow by one per call; the counter is not thread-safe and is
            // never reset, so ids stay unique only for the process lifetime.
            return nextControlId++;
        }

        /// <summary>
        /// Invalidates the ribbon.
        /// </summary>
        public static void Invalidate()
        {
            // RibbonUI stays null until the ribbon has loaded and set it, so calls made before
            // that are silently ignored.
            if (RibbonUI != null)
            {
                RibbonUI.Invalidate();
            }
        }

        /// <summary>
        /// Invalidates the control.
        /// </summary>
        /// <param name="controlId">The control identifier.</param>
        public static void InvalidateControl(string controlId)
        {
            if (RibbonUI != null)
            {
                // Refreshes only a custom control by its id; built-in controls go through
                // InvalidateControlMso.
                RibbonUI.InvalidateControl(controlId);
            }
        }

        /// <summary>
        /// Invalidates the control MSO.
        /// </summary>
        /// <param name="controlId">The control identifier.</param>
        public static void InvalidateControlMso(string controlId)
        {
            if (RibbonUI != null)
            {
                RibbonUI.InvalidateControlMso(controlId);
            }
        }
    }
}
