using telteZo.Helpers;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallWizard
    {
        public WaterfallWizard()
        {
            var app = PowerPointHelpers.PptApp;
            app.WindowSelectionChange += PptApp_WindowSelectionChange;
            app.SlideSelectionChanged += PptApp_SlideSelectionChanged;
            app.SlideShowBegin += PptApp_SlideShowBegin;
            app.PresentationBeforeClose += PptApp_PresentationBeforeClose;
            app.WindowActivate += PptApp_WindowActivate;
            app.PresentationOpen += PptApp_PresentationOpen;
            CommandBarsOnUpdateEvent();
        }

        /// <summary>
        /// Subscribes CommandBars_OnUpdate once; it opens the overlay for a click on a waterfall chart
        /// that PowerPoint did not select.
        /// </summary>
        private static void CommandBarsOnUpdateEvent()
        {
            if (initialized) return;
            cmdbars = PowerPointHelpers.PptApp.CommandBars;
            cmdbars.OnUpdate += CommandBars_OnUpdate;
            initialized = true;
        }
    }
}
