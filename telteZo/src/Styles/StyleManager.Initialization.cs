using System.Collections.Generic;
using telteZo.Core;
using telteZo.Helpers;

namespace telteZo.Styles
{
    public static partial class StyleManager
    {
        /// <summary>
        /// (Re)loads the customization and user styles and templates; the PowerPoint events are
        /// hooked on the first call only.
        /// </summary>
        public static void Initialize()
        {
            // New collections replace the old ones, so a reload starts empty. They must exist
            // before the loads below fill them.
            styles = new Dictionary<string, Style>();
            genericStyles = new Dictionary<string, Style>();
            selectableStyles = new Dictionary<string, Style>();
            templates = new List<Template>();

            fixInvalidMasterUponSaving = Settings.Read("fixInvalidMasterUponSaving", false);

            LoadCustomizationStyles();
            LoadUserStyles();

            // Hooking again on a reload would add the handlers a second time and run each of them
            // once per hook.
            if (!eventsInitialized)
            {
                PowerPointHelpers.PptApp.PresentationOpen += PptApp_PresentationOpen;
                PowerPointHelpers.PptApp.PresentationSave += PptApp_PresentationSave;
                PowerPointHelpers.PptApp.PresentationBeforeSave += PptApp_PresentationBeforeSave;
                PowerPointHelpers.CommandBarsOnUpdate += PowerPointHelpers_CommandBarsOnUpdate;
                eventsInitialized = true;
            }
        }
    }
}
