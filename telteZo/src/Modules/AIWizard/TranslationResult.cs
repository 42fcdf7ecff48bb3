/*
 * Pairs a detected language with translations into one or more target languages, and can regroup
 * them so that each result holds one paragraph per language.
 */
using System.Collections.Generic;
using System.Linq;

namespace telteZo.Modules.AIWizard
{
    public class TranslationResult
    {
        public DetectedLanguage DetectedLanguage { get; private set; }

        public List<Translation> Translations { get; private set; }

        public TranslationResult(DetectedLanguage detectedLanguage, List<Translation> translations)
        {
            DetectedLanguage = detectedLanguage;
            Translations = translations;
        }

        public List<TranslationResult> SplitIntoParagraphs()
        {
            Dictionary<string, List<string>> translationsAsParagraphs = new Dictionary<string, List<string>>();

            foreach (var t in Translations)
            {
                // Keyed by target code, so two translations with the same To make Add throw.
                translationsAsParagraphs.Add(t.To, t.AsParagraphs);
            }

            if (translationsAsParagraphs.Count == 0)
            {
                return new List<TranslationResult>();
            }

            // The paragraph count comes from the language with the most paragraphs; one with fewer
            // leaves those entries without it.
            TranslationResult[] results = new TranslationResult[translationsAsParagraphs.Values.Max(v => v.Count)];
            for (int i = 0; i < translationsAsParagraphs.Count; i++)
            {
                var item = translationsAsParagraphs.ElementAt(i);
                for (int p = 0; p < item.Value.Count; p++)
                {
                    if (results[p] == null)
                    {
                        results[p] = new TranslationResult(DetectedLanguage, new List<Translation>());
                    }

                    // Example: "de" with paragraphs d1, d2 and "fr" with f1, f2 give two results,
                    // the first holding d1 and f1 and the second d2 and f2, and every result
                    // shares the same DetectedLanguage.
                    results[p].Translations.Add(new Translation(item.Value.ElementAt(p), translationsAsParagraphs.Keys.ElementAt(i)));
                }
            }

            return results.ToList();
        }
    }
}
