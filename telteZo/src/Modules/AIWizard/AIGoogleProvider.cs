/*
 * Translates text findings and lists target languages through an HTTP translation endpoint,
 * authenticating with a key header. Construction reads translator entries and optional chunking
 * settings from AI.xml in the customization folder. TranslationAsync validates its input, splits
 * the findings into chunks and starts one TranslationChunkAsync call per chunk. Each call waits on
 * the inherited semaphore and raises ProgressChanged when it succeeds. The results are then placed
 * back in input order using each chunk's start index. The synchronous methods block on their async
 * counterparts.
 */
using telteZo.Core;
using telteZo.Helpers;
using Alphaleonis.Win32.Filesystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using SimpleJson;
using System.Dynamic;
using System.Threading;
using telteZo.Modules.AIWizard.Findings;

namespace telteZo.Modules.AIWizard
{
    public class AIGoogleProvider : AIProvider
    {
        /// <summary>
        /// Fallback passed to FileHelpers.ParseInt when reading the chunkSize attribute of the
        /// translation element.
        /// </summary>
        private readonly int defaultChunkSize = 25;
        /// <summary>
        /// Fallback passed to FileHelpers.ParseInt when reading the maxConcurrency attribute.
        /// </summary>
        private readonly int defaultMaxConcurrency = 20;

        /// <summary>
        /// Uses the base defaults, then lets InitProvider overwrite ChunkSize and MaxConcurrency
        /// from configuration.
        /// </summary>
        public AIGoogleProvider() :
            base()
        {
            this.InitProvider();
        }

        /// <summary>
        /// The base constructor takes the arguments in the order (maxConcurrency, chunkSize).
        /// InitProvider(false) loads only translators, so configuration never overrides these
        /// explicit values.
        /// </summary>
        public AIGoogleProvider(int chunkSize, int maxConcurrency) :
            base(maxConcurrency, chunkSize)
        {
            this.InitProvider(false);
        }

        /// <summary>
        /// A missing file, providers element or googleProvider element ends the method quietly. Any
        /// exception is logged and swallowed, so the provider can end up with no translators.
        /// </summary>
        private void InitProvider(bool setParallelParameters = true)
        {
            try
            {
                var configFile = Path.Combine(Paths.Customization, "AI.xml");
                var doc = FileHelpers.LoadXmlDocument(configFile);
                // The doc?. check means a null document returns early, the same as a missing
                // providers element.
                if (!(doc?.SelectSingleNode("/rendavo/providers") is XmlElement providersNode))
                {
                    return;
                }
                if (!(providersNode.SelectSingleNode("./googleProvider") is XmlElement googleProviderNode))
                {
                    return;
                }
                if (googleProviderNode.SelectSingleNode("translation") is XmlElement translationNode)
                {
                    try
                    {
                        // Appends one Translator per translator element. If a later constructor
                        // throws, earlier entries stay in Translators and the chunking settings
                        // below are skipped.
                        foreach (XmlElement translator in translationNode.SelectNodes("translator"))
                        {
                            this.Translators.Add(new Translator(translator));
                        }
                        if (setParallelParameters)
                        {
                            ChunkSize = FileHelpers.ParseInt(translationNode.GetAttribute("chunkSize"), defaultChunkSize);
                            MaxConcurrency = FileHelpers.ParseInt(translationNode.GetAttribute("maxConcurrency"), defaultMaxConcurrency);
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }


        #region Events

        public override event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// completed is the number of texts in the chunk that just finished, not a running total.
        /// </summary>
        private void OnProgressChanged(int completed)
        {
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(completed));
        }

        #endregion

        #region Translation

        /// <summary>
        /// Returns a list of target languages.
        /// </summary>
        /// <param name="translator"></param>
        /// <param name="outputLanguage">Two letter code of the target language to return names in.</param>
        public override List<TranslationLanguage> GetTranslationTargetLanguages(Translator translator, string outputLanguage)
        {
            // Blocks on the task. Failures surface wrapped in an AggregateException.
            return GetTranslationTargetLanguagesAsync(translator, outputLanguage).Result;
        }

        /// <summary>
        /// Returns a list of target languages.
        /// </summary>
        /// <param name="translator"></param>
        /// <param name="outputLanguage">Two letter code of the target language to return names in.</param>
        public override async Task<List<TranslationLanguage>> GetTranslationTargetLanguagesAsync(Translator translator, string outputLanguage)
        {
            var ret = new List<TranslationLanguage>();
            if (string.IsNullOrEmpty(outputLanguage))
            {
                throw new ArgumentNullException("outputLanguage", "No output language passed!");
            }
            // The request body carries only a model field, set to the output language code.
            dynamic requestJson = new
            {
                model = outputLanguage,
            };

            var requestJsonString = SimpleJson.SimpleJson.SerializeObject(requestJson);
            StringContent content = new StringContent(requestJsonString, Encoding.UTF8, "application/json");

            // Create HttpClient and send request
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("x-goog-api-key", translator.SubscriptionKey);
                HttpResponseMessage response = await client.PostAsync(translator.TargetLanguagesEndpointUrl, content);
                var responseJson = await response.Content.ReadAsStringAsync();

                dynamic result = SimpleJson.SimpleJson.DeserializeObject(responseJson);
                // Expects a data.languages array. Each entry's language and name become Code and
                // Name, while NativeName and Direction stay empty.
                foreach (dynamic item in result.data.languages)
                {
                    string code = item.language;
                    string name = item.name;
                    TranslationLanguage language = new TranslationLanguage
                    {
                        Code = code,
                        Name = name,
                        NativeName = "",
                        Direction = ""
                    };
                    ret.Add(language);
                }
            }
            return ret;
        }

        /// <summary>
        /// Passes text to the online translation service and returns the translations.
        /// </summary>
        /// <param name="translator"></param>
        /// <param name="sourceTexts"></param>
        /// <param name="format"></param>
        /// <param name="sourceLanguageCode"></param>
        /// <param name="targetLanguageCodes"></param>
        /// <param name="predefinedTranslations"></param>
        public override List<TranslationResult> Translation(Translator translator, IEnumerable<TextRangeFinding> sourceTexts,
            ETextFormat format, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, IEnumerable<PredefinedTranslation> predefinedTranslations)
        {
            // The async method takes format after targetLanguageCodes, so the arguments are
            // reordered here. CancellationToken.None means this call cannot be cancelled.
            return TranslationAsync(CancellationToken.None, translator, sourceTexts, sourceLanguageCode,
                targetLanguageCodes, format, predefinedTranslations).Result;
        }

        /// <summary>
        /// Passes text to the online translation service and returns the translations asynchronously.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="translator"></param>
        /// <param name="sourceTexts"></param>
        /// <param name="format"></param>
        /// <param name="sourceLanguageCode"></param>
        /// <param name="targetLanguageCodes"></param>
        /// <param name="predefinedTranslations"></param>
        public override async Task<List<TranslationResult>> TranslationAsync(CancellationToken cancellationToken, 
            Translator translator,
            IEnumerable<TextRangeFinding> sourceTexts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes,
            ETextFormat format, IEnumerable<PredefinedTranslation> predefinedTranslations)
        {
            // sourceTexts is enumerated several times below (Any, Count, chunking), so it should
            // yield the same items each time.
            if (sourceTexts == null)
            {
                throw new ArgumentNullException("sourceTexts");
            }
            if (!sourceTexts.Any())
            {
                throw new ArgumentException("No source text passed!", "sourceTexts");
            }
            if (targetLanguageCodes == null)
            {
                throw new ArgumentNullException("targetLanguageCodes");
            }
            if (!targetLanguageCodes.Any())
            {
                throw new ArgumentException("No target language passed!", "targetLanguageCodes");
            }
            // The array has one slot per finding. A chunk that fails returns an empty list, so its
            // slots stay null in the returned list.
            var translationResults = new TranslationResult[sourceTexts.Count()];
            var textChunks = ChunkTextFindings(sourceTexts);
            //We run requests in parallel.
            var translationTasks = new List<Task<(int, List<TranslationResult>)>>();
            foreach (TextChunk chunk in textChunks)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // All chunk tasks are created at once. The semaphore inside TranslationChunkAsync
                // limits how many requests run at the same time.
                translationTasks.Add(this.TranslationChunkAsync(cancellationToken, translator, chunk, sourceLanguageCode, format, targetLanguageCodes));
            }
            // Chunks may finish in any order, so each result is written at the chunk's start
            // offset. For example, if chunks start at 0, 25 and 50, the chunk at 25 fills slots 25
            // to 49.
            foreach ((int index, List<TranslationResult> chunkTranslationResults) in (await Task.WhenAll(translationTasks)).ToList())
            {
                for (int i = 0; i < chunkTranslationResults.Count; i++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    translationResults[index + i] = chunkTranslationResults[i];
                }
            }
            return translationResults.ToList();
        }

        private async Task<(int, List<TranslationResult>)> TranslationChunkAsync(CancellationToken cancellationToken, 
            Translator translator,
            TextChunk chunk, string sourceLanguageCode,
            ETextFormat format, IEnumerable<string> targetLanguageCodes)
        {
            var translationResults = new List<TranslationResult>();
            // The wait takes no token, so a cancelled call still queues until a slot frees. The
            // cancellation check follows once the slot is acquired.
            await this.semaphore.WaitAsync();
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Only the first target language is sent. Any further codes are ignored.
                string targetLanguage = targetLanguageCodes.First();
                dynamic json = new ExpandoObject();
                // q holds every text of the chunk, and the translations are read back in the same
                // order.
                json.q = chunk.Texts;
                json.target = targetLanguage;
                // Any format other than Html is sent as plain text.
                json.format = format == ETextFormat.Html ? "html" : "text";
                if (!string.IsNullOrEmpty(sourceLanguageCode))
                {
                    // Without a source field the service is left to detect the language.
                    json.source = sourceLanguageCode;
                }
                StringContent content = new StringContent(((string)SimpleJson.SimpleJson.SerializeObject(json)), Encoding.UTF8, "application/json");

                // Create HttpClient and send request
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("x-goog-api-key", translator.SubscriptionKey);
                    // The token is passed here, so cancellation can abort a request already in
                    // flight.
                    HttpResponseMessage response = await client.PostAsync(translator.TranslationEndpointUrl, content, cancellationToken);
                    var responseJson = await response.Content.ReadAsStringAsync();

                    dynamic result = SimpleJson.SimpleJson.DeserializeObject(responseJson);
                    foreach (dynamic item in result.data.translations)
                    {
                        // Each translation item becomes a TranslationResult holding a single
                        // Translation in the requested target language.
                        string translatedText = item.translatedText;
                        //In some cases it looks like no detectedSourceLanguage is returned.
                        string detectedSourceLanguage = string.Empty;
                        try
                        {
                            // Reading a missing member on the deserialized object throws. The
                            // empty catch leaves the value empty, and the caller's source code is
                            // then used instead.
                            detectedSourceLanguage = item.detectedSourceLanguage;
                        }
                        catch
                        {
                        }
                        if (string.IsNullOrEmpty(detectedSourceLanguage))
                        {
                            detectedSourceLanguage = sourceLanguageCode;
                        }
                        // Confidence is fixed at 1 because the response carries no score.
                        DetectedLanguage dectedLanguage = new DetectedLanguage(detectedSourceLanguage, 1);
                        var translation = new Translation(translatedText, targetLanguage);
                        List<Translation> translations = new List<Translation> {
                            translation
                        };
                        TranslationResult tr = new TranslationResult(dectedLanguage, translations);
                        translationResults.Add(tr);
                    }
                }
                // Progress is reported only after the whole chunk has been parsed successfully.
                OnProgressChanged(chunk.Texts.Count);
                return (chunk.StartIndex, translationResults);
            }
            catch (Exception ex)
            {
                // Every exception, including cancellation, is logged and swallowed here, so one
                // failed chunk does not fail the whole translation.
                UiHelpers.LogError("Chat completion call failed!");
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Releasing in finally returns the slot on both the success path and the error
                // path.
                semaphore.Release();
            }
            // Reached only after an exception. The list holds whatever items were parsed before
            // the failure.
            return (chunk.StartIndex, translationResults);
        }
        #endregion

    }

}
