/*
 * Maps command ids to the AI text wizard, the translation flow, the translation dictionary and the
 * clean-up of translation slides. Each dialog path first asks GetProvider for an AI provider.
 * GetProvider reports its own failures and returns null, so callers simply stop. Translation runs
 * as two modal steps: a settings dialog, then, only on OK, a progress dialog built from the
 * choices read off the first form. Slide removal deletes the matching tagged slides and then
 * clears the tags from the rest.
 */
using System;
using System.Windows.Forms;
using telteZo.Helpers;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Opens the AI text wizard and the AI translation on the selection or the whole presentation,
    /// the predefined-translations dictionary, and removes the source or the translated slides a
    /// translation into slide copies left behind.
    /// </summary>
    public class AIWizard : Module
    {
        /// <summary>
        /// Slide tag key read during removal. The value "source" marks a source slide; any other
        /// non-empty value marks a translated slide.
        /// </summary>
        private const string TranslationTag = "RENDAVO_TRANSLATION_LANGUAGE";

        /// <summary>
        /// Ids that match no case fall through, and nothing happens.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                // The wizard flags are editEntirePresentation, includeTitles, includeSlideContent
                // and includeNotesPages. The selection variants edit only the selection, with
                // titles and content but no notes pages.
                case "ShowAIWizard":
                case "ShowAIWizardSelection":
                    ShowAIWizard(false, true, true, false);
                    break;
                case "ShowAIWizardPresentation":
                    ShowAIWizard(true, true, true, false);
                    break;
                // Titles only: the whole presentation with includeSlideContent false.
                case "ShowAIWizardTitlesOnly":
                    ShowAIWizard(true, true, false, false);
                    break;
                case "ShowAIWizardIncludeNotesPages":
                    ShowAIWizard(true, true, true, true);
                    break;
                case "ShowAITranslation":
                case "ShowAITranslationSelection":
                    ShowAITranslation(EScope.CurrentSelection);
                    break;
                case "ShowAITranslationPresentation":
                    ShowAITranslation(EScope.EntirePresentation);
                    break;
                case "ShowAITranslationDictionary":
                    ShowAITranslationDictionary();
                    break;
                case "ShowAITranslationRemoveSourceSlides":
                    RemoveTranslationSlides(true);
                    break;
                case "ShowAITranslationRemoveTranslatedSlides":
                    RemoveTranslationSlides(false);
                    break;
            }
        }

        /// <summary>
        /// The provider signs in while it is created (from AI.xml); null when that fails or when
        /// AI.xml configures nothing for the wanted service.
        /// </summary>
        private AIProvider GetProvider(bool translation)
        {
            AIProvider provider;
            try
            {
                // Any exception from construction is logged and its message shown, and null is
                // returned so no dialog opens.
                provider = new AIAzureProvider();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                UiHelpers.ShowError(ex.Message);
                return null;
            }
            // One provider type serves both features, and the caller's purpose picks which
            // initialization flag must hold.
            if (translation ? provider.IsTranslationInitialized : provider.IsWizardInitialized)
            {
                return provider;
            }
            ResourceManager.GetString("MethodNotAvailable_Message").ShowInformation();
            return null;
        }

        private void ShowAIWizard(bool editEntirePresentation, bool includeTitles, bool includeSlideContent, bool includeNotesPages)
        {
            if (!PowerPointHelpers.HasActiveWindow())
            {
                return;
            }
            var provider = GetProvider(false);
            if (provider == null)
            {
                return;
            }
            using (var form = new AIWizardForm(provider, editEntirePresentation, includeTitles, includeSlideContent, includeNotesPages))
            {
                form.ShowDialog(PowerPointHelpers.IWin32Window());
            }
        }

        private void ShowAITranslation(EScope scope)
        {
            if (!PowerPointHelpers.HasActiveWindow())
            {
                return;
            }
            var provider = GetProvider(true);
            if (provider == null)
            {
                return;
            }
            // The same settings object is handed to both the settings dialog and the progress
            // dialog.
            var translationSettings = new TranslationSettings(provider);
            using (var form = new AITranslationForm(provider, translationSettings, scope))
            {
                // Cancelling or closing the settings dialog returns here without translating
                // anything.
                if (form.ShowDialog(PowerPointHelpers.IWin32Window()) != DialogResult.OK)
                {
                    return;
                }
                // The progress form is built inside the first form's using block, so the first
                // form's properties are read before it is disposed.
                using (var progress = new AITranslationProgressForm(provider, translationSettings, form.Translator, form.SourceLanguageCode, form.TargetLanguageCode, form.Scope, form.Target, form.InitialView, form.IncludeNotes))
                {
                    progress.ShowDialog(PowerPointHelpers.IWin32Window());
                }
            }
        }

        private void ShowAITranslationDictionary()
        {
            // Unlike the other dialogs, this one does not require an active window.
            var provider = GetProvider(true);
            if (provider == null)
            {
                return;
            }
            using (var form = new AITranslationDictionaryForm(new TranslationSettings(provider)))
            {
                form.ShowDialog(PowerPointHelpers.IWin32Window());
            }
        }

        /// <summary>
        /// Deletes the slides tagged as translation sources ("source") or as translations (a
        /// language code); the slides that stay lose their tag, as they have no partner any more.
        /// </summary>
        private void RemoveTranslationSlides(bool source)
        {
            if (!PowerPointHelpers.HasActiveWindow())
            {
                return;
            }
            PowerPoint.Presentation pres = PptApp.ActivePresentation;
            // Returns early when no slide carries a matching tag, so the slides are never touched.
            if (!(source ? Helpers.ContainsTranslationSourceTags(pres) : Helpers.ContainsTranslationTargetTags(pres)))
            {
                return;
            }
            PowerPoint.Slides slides = pres.Slides;
            // The loop runs backwards because Delete shifts later slides down. Going forward over
            // 5 slides and deleting slide 2 would move the former slide 3 into index 2, where it
            // would be skipped.
            for (int i = slides.Count; i >= 1; i--)
            {
                string language = slides[i].Tags[TranslationTag];
                // With source true, only slides tagged "source" are deleted. With source false,
                // slides with any other non-empty tag are deleted. Untagged slides are always
                // kept.
                if (!string.IsNullOrEmpty(language) && (language == "source") == source)
                {
                    slides[i].Delete();
                }
            }
            // This runs after the loop, which still needs the tags to decide what to delete.
            Helpers.DeleteTranslationTags(pres);
        }
    }
}
