/*
 * Contract for an AI backend that handles free-form requests and translation. Translation and
 * target-language lookup each come in a blocking form and a Task-returning form. Both translation
 * forms take a translator, source text findings, a format, a source language, target languages and
 * predefined translations, and return a list of results. Progress is raised through
 * ProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using telteZo.Modules.AIWizard.Findings;

namespace telteZo.Modules.AIWizard
{
    public interface IAIProvider
    {
        Task<List<string>> AskAsync(AIWizardRequest aiWizardRequest, CancellationToken cancellationToken = default(CancellationToken));

        List<TranslationResult> Translation(Translator translator, IEnumerable<TextRangeFinding> sourceTexts, ETextFormat format, string sourceLanguage, IEnumerable<string> targetLanguages, IEnumerable<PredefinedTranslation> predefinedTranslations);

        /// <summary>
        /// The parameter order differs from Translation: the token comes first, and format follows
        /// the target languages.
        /// </summary>
        Task<List<TranslationResult>> TranslationAsync(CancellationToken cancellationToken, Translator translator, IEnumerable<TextRangeFinding> sourceTexts, string sourceLanguage, IEnumerable<string> targetLanguages, ETextFormat format, IEnumerable<PredefinedTranslation> predefinedTranslations);

        event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        List<TranslationLanguage> GetTranslationTargetLanguages(Translator translator, string outputLanguage);

        Task<List<TranslationLanguage>> GetTranslationTargetLanguagesAsync(Translator translator, string outputLanguage);
    }
}
