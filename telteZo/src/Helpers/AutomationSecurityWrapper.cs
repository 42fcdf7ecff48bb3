using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Helpers
{
    /// <summary>
    /// While it lives, PowerPoint (the add-in's host, or else the running instance) opens and
    /// loads files with macros disabled, so installing an add-in file runs none of its code;
    /// disposing restores the previous setting. Does nothing when PowerPoint is not running.
    /// </summary>
    public class AutomationSecurityWrapper : IDisposable
    {
        private readonly Application app;
        private readonly MsoAutomationSecurity previous;

        public AutomationSecurityWrapper()
        {
            try
            {
                app = PowerPointHelpers.PptApp
                    ?? (Application)System.Runtime.InteropServices.Marshal.GetActiveObject("PowerPoint.Application");
                previous = app.AutomationSecurity;
                app.AutomationSecurity = MsoAutomationSecurity.msoAutomationSecurityForceDisable;
            }
            catch (Exception ex)
            {
                // PowerPoint is not running (or refuses): there is nothing to protect.
                UiHelpers.LogError(ex);
                app = null;
            }
        }

        public void Dispose()
        {
            try
            {
                if (app != null)
                {
                    app.AutomationSecurity = previous;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }
    }
}
