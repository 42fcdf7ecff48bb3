/*
 * Splits text findings into chunks for translation and, after translation, puts the results back
 * into one list with one slot per finding. The FindingsInContext flag picks the strategy for both
 * steps. Either findings go into fixed-size groups, or they are grouped per slide with each
 * shape's text wrapped in body tags. Both steps key each chunk by its start index so results land
 * in the right slots. Setting MaxConcurrency rebuilds a semaphore under a lock. Subclasses carry
 * out the requests and raise token and retry events through protected helpers.
 */
using telteZo.Helpers;
using telteZo.Modules.AIWizard.Findings;
using telteZo.Resources;
using telteZo.Resources.Modules.AIWizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace telteZo.Modules.AIWizard
{
    public abstract class AIProvider : IAIProvider
    {        
        /// <summary>
        /// Guards the dispose-and-replace of the semaphore, so concurrent reinitializations cannot
        /// both dispose the same instance.
        /// </summary>
        private readonly object _lock = new object();

        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.AIWizard.AIWizard));

        public List<IAIAzureWizardClient> WizardClients { get; private set; } = new List<IAIAzureWizardClient>();
        public List<Translator> Translators { get; private set; } = new List<Translator>();
        /// <summary>
        /// Raised through RaiseTokenReceived with each token string a subclass passes in.
        /// </summary>
        public event System.Action<string> OnTokenReceived;
        /// <summary>
        /// Raised through RaiseIncrementalRetry with the attempt number and the retry-after value.
        /// </summary>
        public event System.Action<int, int> OnIncrementalRetry;

        public bool IsWizardInitialized { get; protected set; } = false;
        public bool IsTranslationInitialized { get; protected set; } = false;
        /// <summary>
        /// Chooses the strategy in both ChunkTextFindings and SplitTranslatedChunks, so chunking
        /// and reassembly always agree on the chunk layout.
        /// </summary>
        public bool FindingsInContext { get; private set; } = false;
        public IAIAzureWizardClient CurrentWizardClient { get; set; } = null;
        /// <summary>
        /// Sized to MaxConcurrency and replaced rather than resized when that value changes.
        /// </summary>
        protected SemaphoreSlim semaphore;
        
        private int maxConcurrency;
        private int chunkSize;

        /// <summary>
        /// Defaults give one slot in the semaphore and one finding per round-robin chunk.
        /// </summary>
        protected AIProvider()
        {
            ChunkSize = 1;
            MaxConcurrency = 1;
        }
        
        /// <summary>
        /// Both values must be positive, because a chunkSize of 0 would make the round-robin loop
        /// add 0 to its index and never end.
        /// </summary>
        protected AIProvider(int maxConcurrency, int chunkSize)
        {
            if (chunkSize <= 0) throw new ArgumentOutOfRangeException(nameof(chunkSize), resources.GetString("Err_ChunkSizeMustBeGreaterThanZero"));
            if (maxConcurrency <= 0) throw new ArgumentOutOfRangeException(nameof(maxConcurrency), resources.GetString("Err_MaxConcurrencyMustBeGreaterThanZero"));

            ChunkSize = chunkSize;
            MaxConcurrency = maxConcurrency;
        }

        public int MaxConcurrency
        {
            get => maxConcurrency;
            // Every assignment, including the ones in the constructors, builds a fresh semaphore.
            protected set
            {
                maxConcurrency = value;
                ReinitializeSemaphore();
            }
        }

        public void ReinitializeSemaphore()
        {            
            lock (_lock) // ensure thread safety
            {
                // The previous instance is disposed before the new one is created with
                // maxConcurrency slots.
                if (semaphore != null) 
                    semaphore.Dispose();

                semaphore = new SemaphoreSlim(maxConcurrency); 
            }
        }

        public int ChunkSize
        {
            get => chunkSize;
            protected set => chunkSize = value;
        }

        public abstract Task<List<string>> AskAsync(AIWizardRequest aiWizardRequest, CancellationToken cancellationToken = default);

        public abstract List<TranslationResult> Translation(Translator translator, IEnumerable<TextRangeFinding> sourceTexts, ETextFormat format, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, IEnumerable<PredefinedTranslation> predefinedTranslations);

        public abstract Task<List<TranslationResult>> TranslationAsync(CancellationToken cancellationToken, Translator translator, IEnumerable<TextRangeFinding> sourceTexts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, IEnumerable<PredefinedTranslation> predefinedTranslations);

        public abstract event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public abstract List<TranslationLanguage> GetTranslationTargetLanguages(Translator translator, string outputLanguage);

        public abstract Task<List<TranslationLanguage>> GetTranslationTargetLanguagesAsync(Translator translator, string outputLanguage);

        internal virtual List<TextChunk> ChunkTextFindings(IEnumerable<TextRangeFinding> textFindings)
        {
            if (FindingsInContext)
                return ChunkTextFindingsInContext(textFindings);
            
            return ChunkTextFindingsRoundRobin(textFindings);
        }

        /// <summary>
        /// Cuts the HTML texts into consecutive groups of chunkSize, recording each group's start
        /// index. For example, 5 findings with chunkSize 2 give chunks at 0 (2 texts), 2 (2 texts)
        /// and 4 (1 text).
        /// </summary>
        private List<TextChunk> ChunkTextFindingsRoundRobin(IEnumerable<TextRangeFinding> textFindings)
        {
            List<TextChunk> chunks = new List<TextChunk>();

            List<String> stringList = textFindings.Select(stf => stf.SourceTextHtml).ToList();

            int index = 0;
            while (index < stringList.Count)
            {
                // Min keeps the last GetRange inside the list when fewer than chunkSize texts
                // remain.
                int size = Math.Min(chunkSize, stringList.Count - index);
                chunks.Add(new TextChunk(index, stringList.GetRange(index, size), size));
                index += chunkSize;
            }

            return chunks;
        }

        /// <summary>
        /// Builds one chunk per run of findings that share a SlideIndex. Within a chunk,
        /// consecutive findings with the same ShapeName are joined into one body-wrapped string, so
        /// each string holds one shape's text.
        /// </summary>
        private List<TextChunk> ChunkTextFindingsInContext(IEnumerable<TextRangeFinding> textFindings)
        {
            List<TextChunk> chunks = new List<TextChunk>();

            TextRangeFinding previousFinding = null;
            List<String> currentChunks = new List<string>();
            string currentStringListEntry = string.Empty;
            int chunkStartIndex = 0;
            int currentParagraphs = 0;

            for (int i = 0; i < textFindings.Count(); i++)
            {
                TextRangeFinding currentFinding = textFindings.ElementAt(i);
                currentParagraphs++;

                // The first finding only opens a chunk at its index; there is nothing to close
                // yet.
                if (previousFinding == null) // Set index on first finding 
                {
                    currentChunks = new List<string>();
                    chunkStartIndex = i;
                }
                else if (currentFinding.SlideIndex != previousFinding.SlideIndex) // Chunk per slide only
                {
                    // Closes the last shape's text before the chunk for the finished slide is
                    // stored.
                    currentChunks.Add("<body>" + currentStringListEntry + "</body>");

                    currentStringListEntry = string.Empty;

                    chunks.Add(new TextChunk(chunkStartIndex, currentChunks, currentParagraphs));

                    currentChunks = new List<string>();
                    chunkStartIndex = i;
                    currentParagraphs = 0;
                }
                else if (previousFinding != null && currentFinding.ShapeName != previousFinding.ShapeName)
                {
                    // A change of shape on the same slide closes the string but keeps adding to
                    // the current chunk.
                    currentChunks.Add("<body>" + currentStringListEntry + "</body>");
                    currentStringListEntry = string.Empty;
                }

                // Appended after the boundary checks, so the current finding starts the new string
                // when a boundary was just crossed.
                currentStringListEntry += currentFinding.SourceTextHtml;
                previousFinding = currentFinding;
            }

            // Flushes the final slide. With no findings, this still yields one chunk at index 0
            // holding just an empty body pair.
            currentChunks.Add("<body>" + currentStringListEntry + "</body>");
            chunks.Add(new TextChunk(chunkStartIndex, currentChunks, currentParagraphs));

            return chunks;
        }

        /// <summary>
        /// Must run with the same FindingsInContext value as the chunking, since each strategy
        /// reads chunkIndex differently.
        /// </summary>
        internal virtual (List<TranslationResult>, int) SplitTranslatedChunks(CancellationToken cancellationToken, List<(int chunkIndex, List<TranslationResult> results, int paragraphs)> resultChunks, int totalParagraphs)
        {
            if (FindingsInContext) 
                return SplitTranslatedChunksContext(resultChunks, totalParagraphs, cancellationToken);
            
            return SplitTranslatedChunksRoundRobin(resultChunks, totalParagraphs, cancellationToken);
        }

        /// <summary>
        /// Puts result i of a chunk into slot chunkIndex + i. For example, a chunk at 4 with one
        /// result fills slot 4. Slots that receive no result stay null, and the returned count is
        /// the sum of the chunks' paragraph values.
        /// </summary>
        private (List<TranslationResult>, int) SplitTranslatedChunksRoundRobin(List<(int chunkIndex, List<TranslationResult> results, int paragraphs)> resultChunks, int totalParagraphs, CancellationToken cancellationToken)
        {
            TranslationResult[] resultItems = new TranslationResult[totalParagraphs];

            int totalParsedParagraphs = 0;

            foreach ((int chunkIndex, List<TranslationResult> results, int paragraphs) in resultChunks)
            {
                for (int i = 0; i < results.Count; i++)
                {
                    // Checked for each item, so a long reassembly stops midway with
                    // OperationCanceledException.
                    cancellationToken.ThrowIfCancellationRequested();

                    // Surplus results beyond totalParagraphs are logged and dropped rather than
                    // overflowing the array.
                    if (chunkIndex + i < resultItems.Length)
                        resultItems[chunkIndex + i] = results[i];
                    else
                        UiHelpers.LogError($"Translator returned more chunks than were sent: '{results[i].Translations.First().Text}'");
                }

                totalParsedParagraphs += paragraphs;
            }

            return (resultItems.ToList(), totalParsedParagraphs);
        }

        /// <summary>
        /// Each result holds one shape's body. SplitIntoParagraphs expands it into per-paragraph
        /// results, which are placed one after another from the chunk's start. For example, a chunk
        /// at 3 whose two shapes split into 2 and 1 paragraphs fills slots 3, 4 and 5.
        /// </summary>
        private (List<TranslationResult>, int) SplitTranslatedChunksContext(List<(int chunkIndex, List<TranslationResult> results, int paragraphs)> resultChunks, int totalParagraphs, CancellationToken cancellationToken)
        {
            TranslationResult[] resultItems = new TranslationResult[totalParagraphs];

            int totalParsedParagraphs = 0;

            foreach ((int chunkIndex, List<TranslationResult> results, int paragraphs) in resultChunks)
            {
                // The running offset restarts for each chunk, because every chunk begins at its
                // own start index.
                int parsedParagraphs = 0;

                for (int i = 0; i < results.Count; i++) // each result per slide
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    List<TranslationResult> paragraphList = results[i].SplitIntoParagraphs();

                    for (int j = 0; j < paragraphList.Count; j++)
                    {
                        if (chunkIndex + parsedParagraphs + j < resultItems.Length)
                            resultItems[chunkIndex + parsedParagraphs + j] = paragraphList[j];
                        else
                            UiHelpers.LogError($"Translator returned more chunks than were sent: '{paragraphList[j].Translations.First().Text}'");
                    }

                    parsedParagraphs += paragraphList.Count;
                }

                totalParsedParagraphs += paragraphs;
            }

            return (resultItems.ToList(), totalParsedParagraphs);
        }

        /// <summary>
        /// The null-conditional invoke lets subclasses call this even when nothing is subscribed.
        /// </summary>
        protected void RaiseTokenReceived(string token)
        {
            OnTokenReceived?.Invoke(token);
        }

        protected void RaiseIncrementalRetry(int attempt, int retryAfter)
        {
            OnIncrementalRetry?.Invoke(attempt, retryAfter);
        }
    }
}
