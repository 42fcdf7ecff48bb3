/*
 * Implements an AI provider on Azure services with two jobs: chat-style wizard requests and batch
 * text translation. Construction reads an AI.xml customization file and builds one authenticator,
 * which is shared by a Graph client and a single HttpClient. It then creates one wizard client per
 * configured wizard and one Translator per configured translator. Wizard questions go to the
 * current wizard client, and that client's token and retry events are re-raised from this
 * provider. Translation validates its input, turns predefined translations into numbered
 * placeholders, chunks the findings and sends the chunks concurrently behind a shared semaphore,
 * then unmasks the results and passes them with their chunk start indexes to
 * SplitTranslatedChunks. Target language lists are cached per output language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using talraNex;
using talraNex.Authenticators;
using talraNex.Graph;
using talraNex.Graph.Exceptions;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Derives from AIProvider and fills WizardClients, Translators, ChunkSize, MaxConcurrency and
    /// the two initialization flags during construction.
    /// </summary>
    public class AIAzureProvider : AIProvider
    {
        /// <summary>
        /// Used by the Graph-based wizard clients and by every translation and language-list REST
        /// call through its RestClient; stays null when AI.xml or its azureProvider element is
        /// missing.
        /// </summary>
        private GraphClient graphClient;
        /// <summary>
        /// Read from the logusage attribute; when true, each translation run appends one line to
        /// the usage log, and every wizard client receives the same flag.
        /// </summary>
        private bool logUsage;
        private Authenticator authenticator;

        // Default values for max concurrency & chunk size to never go over limit of 33000 characters per request
        // (limit of an average string is about 1000 chars, a single chunk consists out of ChunkSizeTranslation segments)
        private readonly int defaultChunkSize = 25;
        /// <summary>
        /// The two defaults apply only when the translators element lacks the matching attributes
        /// and the constructor without explicit values was used.
        /// </summary>
        private readonly int defaultMaxConcurrency = 20;
        /// <summary>
        /// Receives one semicolon-separated line per translation run when logUsage is set.
        /// </summary>
        private readonly string meterTranslationUsageLogFileName = System.IO.Path.Combine(Paths.User, "MeterTranslationsUsage.log");
        /// <summary>
        /// Filled by GetTranslationTargetLanguagesAsync and reused while it is non-empty and the
        /// requested output language equals currentOutputLanguage.
        /// </summary>
        private List<TranslationLanguage> currentTargetLanguages = new List<TranslationLanguage>();
        private string currentOutputLanguage = string.Empty;
        /// <summary>
        /// Set to the authenticator's current username right after the authenticator is built.
        /// </summary>
        private string endUserId = string.Empty;
        /// <summary>
        /// Milliseconds; replaced by the timeout attribute and passed on, so the Graph client, the
        /// HttpClient and every wizard client share one limit.
        /// </summary>
        private int timeOut = 10000;
        /// <summary>
        /// One instance for all HTTP-based wizard clients; its Timeout is set in InitProvider
        /// before any client is created, as HttpClient rejects Timeout changes once it has sent a
        /// request.
        /// </summary>
        private readonly HttpClient httpClient = new HttpClient();

        private string chatModelDeploymentName = string.Empty;

        /// <summary>
        /// Keeps the base defaults for concurrency and chunk size and lets the translators element
        /// override them.
        /// </summary>
        public AIAzureProvider(string overwriteCustomizationPath = "")
        {
            this.InitProvider(true, overwriteCustomizationPath);
        }

        /// <summary>
        /// Fixes concurrency and chunk size through the base constructor; InitProvider is told not
        /// to overwrite them from AI.xml.
        /// </summary>
        public AIAzureProvider(int maxConcurrency, int chunkSize, string overwriteCustomizationPath = "")
            : base(maxConcurrency, chunkSize)
        {
            this.InitProvider(setParallelParameters: false, overwriteCustomizationPath);
        }

        /// <summary>
        /// Reads configuration and builds all clients. A missing file, or a missing providers or
        /// azureProvider element, returns early, leaving no clients and the initialization flags
        /// untouched.
        /// </summary>
        private void InitProvider(bool setParallelParameters = true, string overwriteCustomizationPath = "")
        {
            var customizationXmlPath = Path.Combine(Paths.Customization, "AI.xml");
            // A non-empty override folder replaces the customization folder; the file name stays
            // AI.xml.
            if (!string.IsNullOrEmpty(overwriteCustomizationPath))
            {
                customizationXmlPath = Path.Combine(overwriteCustomizationPath, "AI.xml");
            }

            // If LoadXmlDocument yields null, the null-conditional makes the pattern match fail
            // and initialization ends without an error.
            if (!(FileHelpers.LoadXmlDocument(customizationXmlPath)?.SelectSingleNode("/rendavo/providers") is XmlElement xProviders))
            {
                return;
            }

            if (!(xProviders.SelectSingleNode("./azureProvider") is XmlElement xProvider))
            {
                return;
            }

            // auth type "WebAccountManager" or "IntegratedWindows" or "Interactive"
            this.authenticator = this.Authenticate(xProvider, "Contoso AI Wizard");
            // Authentication comes before any client is created, because the Graph client and
            // every HTTP wizard client receive this authenticator.
            this.endUserId = this.authenticator.GetCurrentUsername();

            // The fallback handed to ParseInt is 10000 milliseconds.
            this.timeOut = FileHelpers.ParseInt(xProvider.GetAttribute("timeout"), 10000);
            // Names the caller to the Graph client with the assembly version appended; a null
            // version leaves the string ending in the slash.
            var applicationName = "ISV|Contoso|AIWizard/" + Assembly.GetExecutingAssembly().GetName().Version?.ToString();

            this.graphClient = new GraphClient(this.authenticator, applicationName, this.timeOut);
            // TimeSpan(days, hours, minutes, seconds, milliseconds) with only milliseconds set, so
            // 10000 becomes ten seconds.
            this.httpClient.Timeout = new TimeSpan(0, 0, 0, 0, this.timeOut);

            this.logUsage = FileHelpers.ParseBool(xProvider.GetAttribute("logusage"), false);

            // setup "chat completions" clients
            // https://learn.microsoft.com/en-us/azure/ai-services/openai/how-to/use-your-data
            if (xProvider.SelectSingleNode("wizards") is XmlElement xWizards)
            {
                // One system prompt, read through GetAttributeInCurrentCulture, is shared by every
                // wizard; it stays empty when no systemPrompt element exists.
                var systemPrompt = string.Empty;
                if (xWizards.SelectSingleNode("systemPrompt") is XmlElement xSystemPrompt)
                {
                    systemPrompt = xSystemPrompt.GetAttributeInCurrentCulture("prompt");
                }

                // Each wizard element yields one client chosen by two settings: Api "responses"
                // against any other value, then Client "http" against any other value, with
                // Streaming choosing the streamed or buffered HTTP variant. For example,
                // Api=responses with Client=graph gives the Graph responses client, while Api=chat
                // with Client=http and Streaming on gives the streamed chat HTTP client.
                foreach (XmlElement xWizard in xWizards.SelectNodes("wizard"))
                {
                    var settings = new AIWizardSettings(systemPrompt, xWizard);

                    IAIAzureWizardClient client = null;

                    // Both comparisons ignore case, so "Responses" and "HTTP" select the same
                    // branches as their lowercase forms.
                    if (settings.Api.Equals("responses", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (settings.Client.Equals("http", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (settings.Streaming)
                            {
                                client = new AIAzureWizardResponsesHttpStreamedClient(this.httpClient, this.authenticator, settings, this.logUsage, this.timeOut);
                            }
                            else
                            {
                                client = new AIAzureWizardResponsesHttpBufferedClient(this.httpClient, this.authenticator, settings, this.logUsage, this.timeOut);
                            }
                        }
                        else
                        {
                            client = new AIAzureWizardResponsesGraphClient(this.graphClient, settings, this.logUsage, this.timeOut);
                        }
                    }
                    else
                    {
                        if (settings.Client.Equals("http", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (settings.Streaming)
                            {
                                client = new AIAzureWizardChatHttpStreamedClient(this.httpClient, this.authenticator, settings, this.logUsage, this.timeOut);
                            }
                            else
                            {
                                client = new AIAzureWizardChatHttpBufferedClient(this.httpClient, this.authenticator, settings, this.logUsage, this.timeOut);
                            }
                        }
                        else
                        {
                            client = new AIAzureWizardChatGraphClient(this.graphClient, settings, this.logUsage, this.timeOut);
                        }
                    }

                    // register the event handler
                    client.OnTokenReceived += this.AiWizardClient_OnTokenReceived;
                    // Handlers are attached to every client, not only the current one, so changing
                    // CurrentWizardClient later needs no new subscription.
                    client.OnIncrementalRetry += this.AiWizardClient_OnIncrementalRetry;

                    // remember the client
                    this.WizardClients.Add(client);
                }

                // The first wizard in document order becomes the current one; AskAsync always
                // sends to whichever client is current.
                this.CurrentWizardClient = this.WizardClients[0];
                this.IsWizardInitialized = this.CurrentWizardClient != null;
            }

            // setup translation clients
            // https://learn.microsoft.com/en-us/rest/api/cognitiveservices/translator/document-translation/get-document-formats
            // https://learn.microsoft.com/en-us/rest/api/cognitiveservices/translator/dictionary/lookup?view=rest-cognitiveservices-translator-3.0
            // https://learn.microsoft.com/en-us/rest/api/cognitiveservices-translatortext/dictionary/lookup?view=rest-cognitiveservices-translatortext-v3-0
            // https://learn.microsoft.com/en-us/rest/api/cognitiveservices-neural-translator/dictionary-lookup/lookup?view=rest-cognitiveservices-neural-translator-v1-0
            if (xProvider.SelectSingleNode("translators") is XmlElement xTranslators)
            {
                // Each translator element is parsed on its own; one that fails to build is logged
                // and skipped, and the others stay usable.
                foreach (XmlElement xTranslator in xTranslators.SelectNodes("translator"))
                {
                    try
                    {
                        this.Translators.Add(new Translator(xTranslator));
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }

                // Only the constructor without explicit values passes true here, so values given
                // to the other constructor win over AI.xml.
                if (setParallelParameters)
                {
                    // Without attributes this gives 25 segments per chunk and 20 as the
                    // concurrency value.
                    this.ChunkSize = FileHelpers.ParseInt(xTranslators.GetAttribute("chunkSize"), this.defaultChunkSize);
                    this.MaxConcurrency = FileHelpers.ParseInt(xTranslators.GetAttribute("maxConcurrency"), this.defaultMaxConcurrency);
                }

                // Translation counts as ready when at least one translator was built.
                this.IsTranslationInitialized = this.Translators.Any();
            }
        }

        /// <summary>
        /// Forwards each streamed token from whichever wizard client is running to this provider's
        /// subscribers.
        /// </summary>
        private void AiWizardClient_OnTokenReceived(string token)
        {
            this.RaiseTokenReceived(token);
        }

        /// <summary>
        /// Passes the attempt number and the retryAfter value unchanged to the base event.
        /// </summary>
        private void AiWizardClient_OnIncrementalRetry(int attempt, int retryAfter)
        {
            this.RaiseIncrementalRetry(attempt, retryAfter);
        }

        /// <summary>
        /// Builds an MSAL-based authenticator from provider attributes. All three modes share the
        /// tenant, client id, scopes, cache file and account file, and differ only in their option
        /// flags.
        /// </summary>
        private Authenticator Authenticate(XmlElement xProvider, string titleForLogin)
        {
            Authenticator result;

            var authType = xProvider.GetAttribute("authType");
            var scopes = xProvider.GetAttribute("scopes");
            // GetAttribute returns an empty string for an absent attribute, so a missing scopes
            // attribute falls back to the Cognitive Services default scope.
            if (scopes == "")
            {
                scopes = "https://cognitiveservices.azure.com/.default";
            }

            // Scopes may be separated by spaces, commas or semicolons; "a, b;c" gives three
            // entries because empty pieces are dropped.
            var scopeArray = scopes.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var clientId = xProvider.GetAttribute("clientId");
            var tenantId = xProvider.GetAttribute("tenantId");
            // Concatenated directly onto Paths.User, unlike the usage log path, which is built
            // with Path.Combine.
            var accountIdFile = Paths.User + "ai_accountId";
            var cacheFilename = Paths.User + "ai_msalcache.bin3";
            // Read from accountIdFile and handed to every mode together with that file name.
            var cachedAccountId = MsalAuthenticator.GetAccountId(accountIdFile);
            // useUPN is OR-ed with whichever mode flag is chosen below.
            var options = FileHelpers.ParseBool(xProvider.GetAttribute("useUPN"), false) ? MsalAuthenticatorOptions.UseUPN : MsalAuthenticatorOptions.None;
            // Runs before the authenticator is built, with a 5000 millisecond limit.
            GraphClient.CheckConnection(timeout: 5000);
            // Matching is exact and case-sensitive; an absent or unknown authType throws, and the
            // exception leaves the constructor because InitProvider does not catch it.
            switch (authType)
            {
                case "WebAccountManager":
                    result = new MsalAuthenticator(tenantId, clientId, scopeArray, cacheFilename, accountIdFile, cachedAccountId, titleForLogin, MsalAuthenticatorOptions.UseWAM | options); // requires admin privilegs in office context to run
                    break;
                case "IntegratedWindows":
                    result = new MsalAuthenticator(tenantId, clientId, scopeArray, cacheFilename, accountIdFile, cachedAccountId, titleForLogin, MsalAuthenticatorOptions.UseIWA | options);
                    break;
                case "Interactive":
                    result = new MsalAuthenticator(tenantId, clientId, scopeArray, cacheFilename, accountIdFile, cachedAccountId, titleForLogin, options); // opens default browser with talraNex.html
                    break;
                default:
                    throw new GraphException(@"Authentication type is not supported");
            }

            return result;
        }

        public override event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// TranslationChunkAsync calls this once per finished chunk with that chunk's TotalCount,
        /// and because chunks run concurrently, calls may come from several threads.
        /// </summary>
        private void OnProgressChanged(int completed)
        {
            this.ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(completed));
        }

        /// <summary>
        /// Tokens arrive through the re-raised OnTokenReceived event while this task runs.
        /// </summary>
        public override Task<List<string>> AskAsync(AIWizardRequest aiWizardRequest, CancellationToken cancellationToken = default)
        {
            return this.CurrentWizardClient.AskAsync(aiWizardRequest, cancellationToken);
        }

        /// <summary>
        /// Blocks on the async version; its parameter order differs, with format placed after the
        /// language codes. Errors surface wrapped in an AggregateException because of Result.
        /// </summary>
        public override List<TranslationResult> Translation(Translator translator, IEnumerable<Findings.TextRangeFinding> sourceTexts, ETextFormat format, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, IEnumerable<PredefinedTranslation> predefinedTranslations)
        {
            return this.TranslationAsync(CancellationToken.None, translator, sourceTexts, sourceLanguageCode, targetLanguageCodes, format, predefinedTranslations).Result;
        }

        /// <summary>
        /// Validates the arguments, then masks, chunks, sends in parallel and reassembles. A
        /// cancellation seen while tasks are being created stops any more chunks from starting.
        /// </summary>
        public override async Task<List<TranslationResult>> TranslationAsync(CancellationToken cancellationToken, Translator translator, IEnumerable<Findings.TextRangeFinding> sourceTexts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, IEnumerable<PredefinedTranslation> predefinedTranslations)
        {
            try
            {
                if (sourceTexts == null)
                {
                    throw new ArgumentNullException(nameof(sourceTexts));
                }

                // Empty source or target collections throw ArgumentException, which keeps
                // result.First() in the usage log line from meeting an empty list.
                if (!sourceTexts.Any())
                {
                    throw new ArgumentException("No source text passed!", nameof(sourceTexts));
                }

                if (targetLanguageCodes == null)
                {
                    throw new ArgumentNullException(nameof(targetLanguageCodes));
                }

                if (!targetLanguageCodes.Any())
                {
                    throw new ArgumentException("No target language passed!", nameof(targetLanguageCodes));
                }

                // see https://learn.microsoft.com/en-us/azure/ai-services/translator/reference/v3-0-translate#request-limits
                // Array element    Character limit
                // Single object in array   50,000
                // Entire request body  up to 10,000 array elements
                // The sum of characters across the Text property in the request body   up to 50,000
                // With sentAlignment=true  5,000
                // With textType=html   5,000

                // Number   Query parameters per request
                // Translate between two languages (from= and to=) 1000 characters at a time.
                // Transliterate to a different script (toScript=) 1000 characters at a time.
                // Translate and transliterate text (from=, to=, and toScript=) 500 characters at a time.

                // 1. Fix predefined translations
                var predefinedTranslationDict = new Dictionary<string, PredefinedTranslation>();
                // Each predefined translation gets a one-based numbered key from the placeholder
                // format, so three entries become [-_1_-], [-_2_-] and [-_3_-]. The key is both
                // the mask placeholder and the lookup used when unmasking. A null collection
                // throws ArgumentNullException from Count.
                for (var index = 0; index < predefinedTranslations.Count(); index++)
                {
                    predefinedTranslationDict.Add(string.Format(AIWizardPlaceholderFixedExpression, index + 1), predefinedTranslations.ElementAt(index));
                }

                // 2. split into chunks - on text finding borders
                var chunks = this.ChunkTextFindings(sourceTexts);

                // 3. call translations parallel
                var tasks = new List<Task<(int StartIndex, List<TranslationResult> TranslationResults, int ChargedCharacters)>>();
                // Timing starts before the first request and ends after reassembly, so the logged
                // duration includes time spent waiting on the semaphore.
                var startChunkProcessing = DateTime.Now;
                // Every chunk task is started at once; the semaphore inside TranslationChunkAsync
                // is what limits how many requests run together.
                foreach (var chunk in chunks)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    tasks.Add(this.TranslationChunkAsync(cancellationToken, translator, chunk, sourceLanguageCode, targetLanguageCodes, format, predefinedTranslationDict));
                }

                // WhenAll returns results in the order the tasks were added; if any chunk fails,
                // awaiting rethrows and no partial result is returned.
                var chunkTranslations = (await Task.WhenAll(tasks)).ToList();

                // Reassembly receives each chunk's start index and the total source count, and
                // returns the per-text results together with a charged character count.
                var (result, chargedCharacters) = this.SplitTranslatedChunks(cancellationToken, chunkTranslations, sourceTexts.Count());
                var durationChunkProcessing = DateTime.Now - startChunkProcessing;

                if (this.logUsage)
                {
                    // Fields in order are the timestamp, the deployment name or NMT when none is
                    // set, chunk size, concurrency, number of texts, number of chunks, first
                    // detected source language, first target language, charged characters and
                    // seconds taken.
                    System.IO.File.AppendAllText(this.meterTranslationUsageLogFileName, string.Join(";", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), string.IsNullOrEmpty(translator.ModelDeploymentName) ? "NMT" : translator.ModelDeploymentName, this.ChunkSize, this.MaxConcurrency, sourceTexts.Count(), chunks.Count, result.First().DetectedLanguage.Language, result.First().Translations.First().To, chargedCharacters, durationChunkProcessing.TotalSeconds) + Environment.NewLine);
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Waits for a semaphore slot, sends one chunk as a single REST request through the Graph
        /// client's RestClient, and returns the chunk's start index with its results so the caller
        /// can place them. The slot is released in finally even when the request or parsing throws.
        /// </summary>
        private async Task<(int StartIndex, List<TranslationResult> TranslationResults, int ChargedCharacters)> TranslationChunkAsync(CancellationToken cancellationToken, Translator translator, TextChunk chunk, string sourceLanguage, IEnumerable<string> targetLanguages, ETextFormat format, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            var translationResult = new List<TranslationResult>();
            var chargedCharacters = 0;

            // Waiting honors cancellation; a cancellation here throws before the try block, so no
            // slot is released that was never taken.
            await this.semaphore.WaitAsync(cancellationToken);
            try
            {
                // Checked again after a slot is obtained, since a long wait can outlast a
                // cancellation request.
                cancellationToken.ThrowIfCancellationRequested();

                var request = this.WrapTranslationRestRequest(translator, chunk.Texts, sourceLanguage, targetLanguages, format, predefinedTranslations);
                // Each chunk request gets 120000 milliseconds, separate from the configured
                // timeout.
                request.Timeout = 120000;
                // Execute returns the response directly, so it runs on the thread pool to keep the
                // awaiting caller free.
                var response = await Task.Run(() => this.graphClient.RestClient.Execute(request));

                translationResult = this.UnWrapTranslationRestResults(translator, request, response, sourceLanguage, predefinedTranslations);

                // The header's comma-separated numbers are summed, so "120, 80" counts 200 charged
                // characters.
                if (response.Headers.TryGetValue("X-Metered-Usage", out string headerMeteredUsage))
                {
                    // could contain multiple values for multi page documents
                    var meteredUsages = headerMeteredUsage.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s.Trim())).ToList();
                    chargedCharacters = meteredUsages.Sum();
                }

                // Progress is reported only after the request succeeded and its results were
                // parsed.
                this.OnProgressChanged(chunk.TotalCount);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this.semaphore.Release();
            }

            return (chunk.StartIndex, translationResult, chargedCharacters);
        }

        /// <summary>
        /// Chooses one of four request shapes by translator Type and Version. Foundry sends a
        /// subscription key and turns Graph authentication off, while other types use the Graph
        /// client's authentication plus region and resource headers. Version 1 puts the languages
        /// in the query string; any other version puts them per input in a JSON body.
        /// </summary>
        private RestRequest WrapTranslationRestRequest(Translator translator, IEnumerable<string> sourceTexts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            RestRequest request = null;

            if (translator.Type == "Foundry")
            {
                if (translator.Version == 1)
                {
                    var (body, languages) = this.GetTranslationRequestBodyAndLanguages(sourceTexts, sourceLanguageCode, targetLanguageCodes, format, predefinedTranslations);
                    // TranslationEndpointUrl30 needs a {0} slot, where the "&from=..&to=.." query
                    // fragment is inserted.
                    request = new RestRequest(string.Format(translator.TranslationEndpointUrl30, languages), Method.POST);
                    request.Headers.Add("Ocp-Apim-Subscription-Key", translator.SubscriptionKey);
                    request.Authenticate = false;
                    request.AddJsonBody(body);
                }
                else
                {
                    // isNMT false makes masking use placeholders for every applicable entry
                    // instead of dictionary markup.
                    var body = this.GetTranslationRequestBody(sourceTexts, sourceLanguageCode, targetLanguageCodes, format, translator.ModelDeploymentName, predefinedTranslations, isNMT: false);
                    request = new RestRequest(translator.TranslationEndpointUrl, Method.POST);
                    request.Headers.Add("Ocp-Apim-Subscription-Key", translator.SubscriptionKey);
                    request.Authenticate = false;
                    request.AddJsonBody(body);
                }
            }
            else
            {
                if (translator.Version == 1)
                {
                    var (body, languages) = this.GetTranslationRequestBodyAndLanguages(sourceTexts, sourceLanguageCode, targetLanguageCodes, format, predefinedTranslations);
                    request = new RestRequest(string.Format(translator.TranslationEndpointUrl, languages), Method.POST);
                    request.AddHeader("Ocp-Apim-Subscription-Region", translator.Region);
                    request.AddHeader("Ocp-Apim-ResourceId", translator.ResourceId);
                    request.AddJsonBody(body);
                }
                else
                {
                    var body = this.GetTranslationRequestBody(sourceTexts, sourceLanguageCode, targetLanguageCodes, format, translator.ModelDeploymentName, predefinedTranslations, isNMT: true);
                    // Formatting with an empty string removes any {0} slot in the URL, since the
                    // languages travel in the body.
                    request = new RestRequest(string.Format(translator.TranslationEndpointUrl, string.Empty), Method.POST);
                    request.AddHeader("Ocp-Apim-Subscription-Region", translator.Region);
                    request.AddHeader("Ocp-Apim-ResourceId", translator.ResourceId);
                    request.AddJsonBody(body);
                }
            }

            return request;
        }

        /// <summary>
        /// Builds the version 1 body with one object per text holding Text and textType. Masking
        /// checks an entry's target code against the first target language only. Languages become a
        /// query fragment; source "en" with targets "de" and "fr" gives
        /// "&amp;from=en&amp;to=de&amp;to=fr".
        /// </summary>
        private (IList<object> Body, string Languages) GetTranslationRequestBodyAndLanguages(IEnumerable<string> sourceTexts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            IList<object> body = new List<object>();
            foreach (var sourceText in sourceTexts)
            {
                var text = this.MaskPredefinedTranslations(sourceText, sourceLanguageCode, targetLanguageCodes.FirstOrDefault(), predefinedTranslations, isNMT: true);

                body.Add(new { Text = text, textType = format == ETextFormat.Html ? "html" : "plain" });
            }

            var languages = string.Empty;

            // optional parameter "from": Defines the source language, no automatic language detection is performed.
            if (!string.IsNullOrEmpty(sourceLanguageCode))
            {
                // Without a source code no from parameter is sent, and unwrapping then keeps the
                // detected language from the response.
                languages += "&from=" + sourceLanguageCode;
            }

            foreach (var targetLanguageCode in targetLanguageCodes)
            {
                languages += "&to=" + targetLanguageCode;
            }

            return (body, languages);
        }

        /// <summary>
        /// Wraps the inputs in the single-key object {"inputs": [...]} used by every version other
        /// than 1.
        /// </summary>
        private Dictionary<string, object> GetTranslationRequestBody(IEnumerable<string> texts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, string deploymentName, Dictionary<string, PredefinedTranslation> predefinedTranslations, bool isNMT)
        {
            var inputs = this.GetTranslationRequestInputs(texts, sourceLanguageCode, targetLanguageCodes, format, deploymentName, predefinedTranslations, isNMT);
            return new Dictionary<string, object>
            {
                { "inputs", inputs },
            };
        }

        /// <summary>
        /// Produces one input per text, each with its masked text, textType, an optional source
        /// language and the full target list; a null text collection gives an empty list.
        /// </summary>
        private List<object> GetTranslationRequestInputs(IEnumerable<string> texts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, string deploymentName, Dictionary<string, PredefinedTranslation> predefinedTranslations, bool isNMT)
        {
            // inputs
            // https://learn.microsoft.com/en-us/azure/ai-services/translator/precise-translation-with-context?tabs=curl-translation
            var inputs = new List<object>();
            if (texts == null)
            {
                return inputs;
            }

            foreach (var text in texts)
            {
                var maskedText = this.MaskPredefinedTranslations(text, sourceLanguageCode, targetLanguageCodes.FirstOrDefault(), predefinedTranslations, isNMT);

                var input = new Dictionary<string, object>
                {
                    { "text", maskedText },
                    { "textType", format == ETextFormat.Html ? "html" : "plain" },
                };

                // optional
                if (!string.IsNullOrEmpty(sourceLanguageCode))
                {
                    input["language"] = sourceLanguageCode;
                }

                // targets
                var targets = this.GetTranslationRequestTargets(sourceLanguageCode, targetLanguageCodes, deploymentName, null);
                // Targets are built with null predefined translations, so no referenceTextPairs
                // are added on this path and masking alone carries the predefined entries.
                input["targets"] = targets;

                inputs.Add(input);
            }

            return inputs;
        }

        /// <summary>
        /// Builds one target per language code, with an optional deploymentName. When predefined
        /// translations are given, the matching pairs are attached as referenceTextPairs, and a
        /// pair with an empty TargetText repeats its source text as the target.
        /// </summary>
        private List<object> GetTranslationRequestTargets(string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, string deploymentName, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            // targets
            var targets = new List<object>();
            if (targetLanguageCodes == null)
            {
                return targets;
            }

            foreach (var toLanguage in targetLanguageCodes)
            {
                var target = new Dictionary<string, object>
                {
                    { "language", toLanguage },
                };

                // optional parameter "deploymentName": A string specifying the name of the custom model deployed to Azure and which you want to use for the translation operation.
                if (!string.IsNullOrEmpty(deploymentName) && deploymentName != "NMT")
                {
                    // An empty name and the literal NMT both leave deploymentName out of the
                    // target.
                    target["deploymentName"] = deploymentName;
                }

                // reference expression pairs - belonging to this target
                if (predefinedTranslations != null)
                {
                    var predefinedTranslationPairs = predefinedTranslations.Values.ToList().FindAll(delegate (PredefinedTranslation pt)
                    {
                        // An entry matches when the source code is empty, wildcard or equal, and
                        // the target is wildcard or equal. With source "en" and target "de",
                        // entries en→* and *→de match, while fr→de does not.
                        return (sourceLanguageCode == string.Empty || pt.SourceLanguageCode == "*" || pt.SourceLanguageCode == sourceLanguageCode) && (pt.TargetLanguageCode == "*" || pt.TargetLanguageCode == toLanguage);
                    });

                    if (predefinedTranslationPairs.Any())
                    {
                        var references = new List<object>();
                        foreach (var predefinedTranslationPair in predefinedTranslationPairs)
                        {
                            references.Add(new
                            {
                                sourceText = predefinedTranslationPair.SourceText,
                                targetText = predefinedTranslationPair.TargetText != string.Empty ? predefinedTranslationPair.TargetText : predefinedTranslationPair.SourceText,
                            });
                        }

                        target["referenceTextPairs"] = references;
                    }
                }

                targets.Add(target);
            }

            return targets;
        }

        /// <summary>
        /// Parses a successful response into one TranslationResult per response item. Version 2
        /// reads the value array and each translation's "language"; other versions read the
        /// top-level array and each translation's "to". An unsuccessful response throws with the
        /// error message, status and body.
        /// </summary>
        private List<TranslationResult> UnWrapTranslationRestResults(Translator translator, RestRequest request, RestResponse response, string sourceLanguage, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            var result = new List<TranslationResult>();

            if (response.IsSuccessful)
            {
                if (translator.Version == 2)
                {
                    foreach (var itemSetItem in response.Data.value)
                    {
                        DetectedLanguage detectedLanguage = null;

                        // determined by detection
                        if (string.IsNullOrEmpty(sourceLanguage))
                        {
                            // With no source language given, the detected language and score from
                            // the response are kept; otherwise the requested code is recorded with
                            // score 1.
                            detectedLanguage = new DetectedLanguage(itemSetItem["detectedLanguage"]["language"], itemSetItem["detectedLanguage"]["score"]);
                        }

                        // set manually
                        else
                        {
                            // language is not used and not set but needed at once to detect
                            detectedLanguage = new DetectedLanguage(sourceLanguage, 1);
                        }

                        // translations
                        var translationResults = new List<Translation>();
                        foreach (var translation in itemSetItem["translations"])
                        {
                            // Placeholders are turned back into target or source text before the
                            // translation is stored.
                            string text = this.UnMaskPredefinedTranslations(translation["text"], predefinedTranslations);
                            var translationEntry = new Translation(text, translation["language"]);

                            translationResults.Add(translationEntry);
                        }

                        var translationResult = new TranslationResult(detectedLanguage, translationResults);
                        result.Add(translationResult);
                    }
                }
                else
                {
                    foreach (var itemSetItem in response.Data)
                    {
                        DetectedLanguage detectedLanguage = null;

                        // determined by detection
                        if (string.IsNullOrEmpty(sourceLanguage))
                        {
                            detectedLanguage = new DetectedLanguage(itemSetItem["detectedLanguage"]["language"], itemSetItem["detectedLanguage"]["score"]);
                        }

                        // set manually
                        else
                        {
                            // language is not used and not set but needed at once to detect
                            detectedLanguage = new DetectedLanguage(sourceLanguage, 1);
                        }

                        // translations
                        var translationResults = new List<Translation>();
                        foreach (var translation in itemSetItem["translations"])
                        {
                            string text = this.UnMaskPredefinedTranslations(translation["text"], predefinedTranslations);
                            var translationEntry = new Translation(text, translation["to"]);

                            translationResults.Add(translationEntry);
                        }

                        var translationResult = new TranslationResult(detectedLanguage, translationResults);
                        result.Add(translationResult);
                    }
                }
            }
            else
            {
                throw new Exception(string.Format("Rest request was not successful. \n{0} ({1}) \n {2}", response?.ErrorMessage, response?.StatusCode, response.Data), response?.ErrorException);
            }

            return result;
        }

        /// <summary>
        /// Rewrites one text before sending by replacing, case-insensitively, the source text of
        /// each entry whose source code is wildcard or equal. An entry with no TargetText becomes
        /// its numbered placeholder. An entry with a TargetText for this target becomes dictionary
        /// markup when isNMT is set and the placeholder otherwise. Entries are applied in
        /// dictionary insertion order, so an earlier replacement can change what later entries
        /// find.
        /// </summary>
        public virtual string MaskPredefinedTranslations(string sourceText, string sourceLanguageCode, string targetLanguageCode, Dictionary<string, PredefinedTranslation> predefinedTranslations, bool isNMT)
        {
            // Null, empty or whitespace text is returned unchanged.
            if (string.IsNullOrWhiteSpace(sourceText))
            {
                return sourceText;
            }

            if (predefinedTranslations == null || !predefinedTranslations.Any())
            {
                return sourceText;
            }

            var translationText = sourceText;
            foreach (var kvp in predefinedTranslations)
            {
                var predefinedTranslation = kvp.Value;

                // Check if the preconfigured translation applies to the source and target languages
                if (predefinedTranslation.SourceLanguageCode == "*" || predefinedTranslation.SourceLanguageCode == sourceLanguageCode)
                {
                    // A source-only entry is masked whatever the target language, since this
                    // branch does not check the target code.
                    if (string.IsNullOrEmpty(predefinedTranslation.TargetText))
                    {
                        var placeholder = kvp.Key; // Replace in source with placeholder for Open AI Request body

                        translationText = ReplacePredefinedTranslations(translationText, predefinedTranslation, placeholder);
                    }
                    else if (predefinedTranslation.TargetLanguageCode == "*" || predefinedTranslation.TargetLanguageCode == targetLanguageCode)
                    {
                        // only allowed for NMT translations
                        if (isNMT)
                        {
                            // With source "Widget" and target "Gizmo" this yields
                            // <mstrans:dictionary translation="Gizmo">Widget</mstrans:dictionary>,
                            // using the entry's spelling rather than the casing found in the text.
                            var dictionaryTranslation = "<mstrans:dictionary translation=\"" + predefinedTranslation.TargetText + "\">" + predefinedTranslation.SourceText + "</mstrans:dictionary>";

                            translationText = ReplacePredefinedTranslations(translationText, predefinedTranslation, dictionaryTranslation);
                        }
                        else
                        {
                            var placeholder = kvp.Key; // Replace in source with placeholder for Open AI Request body

                            translationText = ReplacePredefinedTranslations(translationText, predefinedTranslation, placeholder);
                        }
                    }
                }
            }

            return translationText;
        }

        /// <summary>
        /// Replaces every case-insensitive occurrence of the entry's source text; the text is
        /// escaped, so characters such as "." or "(" match literally. With IsWholeWord set, \b
        /// anchors stop "cat" from matching inside "concatenate".
        /// </summary>
        private static string ReplacePredefinedTranslations(string translationText, PredefinedTranslation predefinedTranslation, string placeholder)
        {
            var expression = predefinedTranslation.SourceText;

            // Check if the word should be replaced as a whole, considering word boundaries
            if (predefinedTranslation.IsWholeWord)
            {
                // Use word boundary anchors (\b) to ensure the word is surrounded by non-word characters
                translationText = Regex.Replace(translationText, @"\b" + Regex.Escape(expression) + @"\b", placeholder, RegexOptions.IgnoreCase);
            }
            else
            {
                // Replace occurrences, regardless of word boundaries
                translationText = Regex.Replace(translationText, Regex.Escape(expression), placeholder, RegexOptions.IgnoreCase);
            }

            return translationText;
        }

        /// <summary>
        /// Restores placeholders in translated text. Only keys found in the text are looked up, and
        /// each maps to TargetText, or to SourceText when TargetText is empty. If [-_2_-] belongs
        /// to an entry with source "Widget" and no target, "Bei [-_2_-]" becomes "Bei Widget".
        /// </summary>
        public virtual string UnMaskPredefinedTranslations(string translatedText, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            if (string.IsNullOrWhiteSpace(translatedText))
            {
                return translatedText;
            }

            if (predefinedTranslations == null || !predefinedTranslations.Any())
            {
                return translatedText;
            }

            // Texts without any placeholder return before the replacement map is built.
            var foundPlaceholders = ExtractPlaceholders(translatedText);
            if (!foundPlaceholders.Any())
            {
                return translatedText;
            }

            // The map is built from distinct dictionary keys, so a placeholder repeated in the
            // text causes no duplicate-key error.
            var replacements = predefinedTranslations.Where(kvp => foundPlaceholders.Contains(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => string.IsNullOrEmpty(kvp.Value.TargetText) ? kvp.Value.SourceText : kvp.Value.TargetText);

            return ReplacePlaceholders(translatedText, replacements);
        }

        /// <summary>
        /// {0} is the one-based index, so 1 gives [-_1_-]; PlaceholderRegex below must keep
        /// matching this shape.
        /// </summary>
        public static readonly string AIWizardPlaceholderFixedExpression = "[-_{0}_-]";
        /// <summary>
        /// Matches any bracketed dash-underscore number such as [-_12_-], whether or not a key with
        /// that number exists.
        /// </summary>
        private static readonly Regex PlaceholderRegex = new Regex(@"\[-_\d+_-\]", RegexOptions.Compiled);

        /// <summary>
        /// Each match is replaced from the map; placeholders with no entry, such as [-_99_-], are
        /// written back unchanged.
        /// </summary>
        public static string ReplacePlaceholders(string input, Dictionary<string, string> replacements)
        {
            return PlaceholderRegex.Replace(input, match =>
            {
                var placeholder = match.Value;
                if (!replacements.ContainsKey(placeholder))
                {
                    return placeholder;
                }

                return replacements[placeholder];
            });
        }

        /// <summary>
        /// Collects every placeholder occurrence in text order, duplicates included.
        /// </summary>
        public static List<string> ExtractPlaceholders(string input)
        {
            var matches = PlaceholderRegex.Matches(input);
            var placeholders = new List<string>();

            foreach (Match match in matches)
            {
                placeholders.Add(match.Value);
            }

            return placeholders;
        }

        /// <summary>
        /// Failures are caught inside the async method, so this returns the fresh list or whatever
        /// is cached.
        /// </summary>
        public override List<TranslationLanguage> GetTranslationTargetLanguages(Translator translator, string outputLanguage)
        {
            // Run off the caller's thread: blocking a UI thread on a task that resumes on it never ends.
            return Task.Run(() => this.GetTranslationTargetLanguagesAsync(translator, outputLanguage)).Result;
        }

        /// <summary>
        /// Fetches the list only when the cache is empty or the output language changed. On any
        /// failure the error is logged and shown, and the earlier cache is returned, which may be
        /// empty or belong to another output language.
        /// </summary>
        public override async Task<List<TranslationLanguage>> GetTranslationTargetLanguagesAsync(Translator translator, string outputLanguage)
        {
            try
            {
                if (this.currentTargetLanguages == null || !this.currentTargetLanguages.Any() || outputLanguage != this.currentOutputLanguage)
                {
                    var request = this.WrapTargetLanguagesRestRequest(translator, outputLanguage);
                    var response = await Task.Run(() => this.graphClient.RestClient.Execute(request));
                    // The cache and its language key are updated together, and only after a
                    // successful parse.
                    this.currentTargetLanguages = UnWrapTargetLanguagesRestResults(translator, request, response);
                    this.currentOutputLanguage = outputLanguage;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError("Determining translation targets call failed!");
                UiHelpers.LogError(ex);
                UiHelpers.ShowError("Determining translation targets call failed!" + Environment.NewLine + ex.Message, FormLocation.NearCursor);
            }

            return this.currentTargetLanguages;
        }

        private RestRequest WrapTargetLanguagesRestRequest(Translator translator, string outputLanguage)
        {
            // Graph authentication is off for this GET; Accept-Language asks for display names in
            // the output language.
            var request = new RestRequest(translator.TargetLanguagesEndpointUrl, Method.GET) { Authenticate = false };
            request.AddHeader("Accept-Language", outputLanguage);
            return request;
        }

        /// <summary>
        /// Reads the "translation" object, whose keys are language codes and whose values hold
        /// name, nativeName and dir; an unsuccessful response throws.
        /// </summary>
        private static List<TranslationLanguage> UnWrapTargetLanguagesRestResults(Translator translator, RestRequest request, RestResponse response)
        {
            var result = new List<TranslationLanguage>();
            if (response.IsSuccessful)
            {
                foreach (KeyValuePair<string, dynamic> item in response.Data["translation"])
                {
                    var targetLanguage = new TranslationLanguage
                    {
                        Code = item.Key,
                        Name = item.Value["name"],
                        NativeName = item.Value["nativeName"],
                        Direction = item.Value["dir"],
                    };

                    result.Add(targetLanguage);
                }
            }
            else
            {
                throw new GraphException(@"Rest request was not successful.", request, response);
            }

            return result;
        }
    }
}
