using System.Windows.Forms;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Styles;

namespace telteZo.Modules.ExpertTools
{
    /// <summary>
    /// Opens the expert tools whose code exists: replace or delete all texts, black-and-white
    /// mode, slice or multiply a shape and fix an invalid master.
    /// </summary>
    public class ExpertTools : Module
    {
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "DeleteAllTexts":
                    DeleteOrReplaceAllTextsIterator.Iterate("", false);
                    break;
                case "DeleteOrReplaceAllTexts":
                    DeleteOrReplaceAllTexts();
                    break;
                case "SetBlackAndWhiteMode":
                    using (var form = new SetBlackAndWhiteModeForm())
                        form.ShowDialog();
                    break;
                case "SliceOrMultiplyShape":
                    if (!PowerPointHelpers.HasShapeSelection(1, 1, false))
                    {
                        UiHelpers.ShowInformation(ResourceManager.GetString("SliceOrMultiplyShape_InvalidSelection"));
                        return;
                    }
                    using (var form = new SliceOrMultiplyShapeForm())
                        form.ShowDialog();
                    break;
                case "FixInvalidMaster":
                    FixInvalidMaster();
                    break;
            }
        }

        private void DeleteOrReplaceAllTexts()
        {
            using (var form = new TextInput(ResourceManager.GetString("DeleteOrReplaceAllTexts_Prompt"), ResourceManager.GetString("DeleteOrReplaceAllTexts_Label")))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                // Empty texts are only filled in when asked; deleting leaves them as they are.
                bool includeEmpty = form.Input != "" && UiHelpers.AskQuestion(ResourceManager.GetString("DeleteOrReplaceAllTexts_IncludeEmpty"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                DeleteOrReplaceAllTextsIterator.Iterate(form.Input, includeEmpty);
            }
        }

        private void FixInvalidMaster()
        {
            var pres = PowerPointHelpers.PptApp.ActivePresentation;
            // The rebuild saves under the presentation's path, so it needs one.
            if (pres.Path == "")
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("FixInvalidMaster_Unsaved"));
                return;
            }
            using (var form = new FixInvalidMasterForm())
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                if (form.Template != null)
                {
                    // The rebuild tells valid layouts by the style's designs, which are loaded on demand.
                    if (form.Template.Style.Designs == null)
                        form.Template.Style.LoadDesigns();
                    StyleManager.FixInvalidMaster(pres, form.Template);
                }
                else
                    StyleManager.DeleteMasters(form.SelectedMasterIndices);
            }
        }
    }
}
