using telteZo.Core;
using telteZo.Helpers;

namespace telteZo.Modules.FormatWizard
{
    public partial class FormatWizard
    {
        /// <summary>
        /// Picks up the chosen properties of the selected shape in the painter form. Until Escape,
        /// each following change of selection applies them to the newly selected shapes. A second
        /// start ends the running painter first; a form closed without OK starts nothing.
        /// </summary>
        private void AdvancedFormatPainter()
        {
            if (!PowerPointHelpers.HasShapeSelection(1, 1))
                return;
            ExitAdvancedFormatPainter();
            using (AddToMyFormatsForm form = new AddToMyFormatsForm())
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
                form.ShowDialog();
                advancedFormat = form.AdvancedFormat;
            }
            if (advancedFormat == null)
                return;
            PowerPointHelpers.PptApp.WindowSelectionChange += PptApp_WindowSelectionChange;
            Globals.ShortcutManager.Keyboard += ShortcutManager_Keyboard;
        }

        /// <summary>
        /// Forgets the picked-up format and stops listening to selection changes and keys.
        /// </summary>
        private void ExitAdvancedFormatPainter()
        {
            advancedFormat = null;
            PowerPointHelpers.PptApp.WindowSelectionChange -= PptApp_WindowSelectionChange;
            Globals.ShortcutManager.Keyboard -= ShortcutManager_Keyboard;
        }
    }
}
