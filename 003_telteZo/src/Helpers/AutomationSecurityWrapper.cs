using System;
using Microsoft.Office.Core;

namespace telteZo.Helpers
{
    /// <summary>
    /// While it lives, PowerPoint opens files with macros disabled (so installing an add-in file
    /// runs none of its code); disposing restores the previous setting. Does nothing without a
    /// PowerPoint instance.
    /// </summary>
    public class AutomationSecurityWrapper : IDisposable
    {
        private readonly MsoAutomationSecurity? previous;

        public AutomationSecurityWrapper()
        {
            try
            {
                var app = PowerPointHelpers.PptApp;
                if (app != null)
                {
                    previous = app.AutomationSecurity;
                    app.AutomationSecurity = MsoAutomationSecurity.msoAutomationSecurityForceDisable;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        public void Dispose()
        {
            try
            {
                if (previous.HasValue && PowerPointHelpers.PptApp != null)
                {
                    PowerPointHelpers.PptApp.AutomationSecurity = previous.Value;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }
    }
}
