/*
 * Holds the text results of one wizard request together with its prompt, completion and total
 * token counts.
 */
using System.Collections.Generic;

namespace telteZo.Modules.AIWizard
{
    public class AIWizardResult
    {
        public List<string> Results { get; set; }

        public long PromptTokens { get; set; }
        public long CompletionTokens { get; set; }
        public long TotalTokens { get; set; }

        /// <summary>
        /// Starts with an empty list and zero counts, so callers can add results without a null
        /// check.
        /// </summary>
        public AIWizardResult()
        {
            Results = new List<string>();
            PromptTokens = 0;
            CompletionTokens = 0;
            TotalTokens = 0;
        }

        /// <summary>
        /// Keeps the caller's list reference rather than a copy.
        /// </summary>
        public AIWizardResult(List<string> results, long promptTokens, long completionTokens, long totalTokens)
        {
            Results = results;
            PromptTokens = promptTokens;
            CompletionTokens = completionTokens;
            TotalTokens = totalTokens;
        }
    }
}
