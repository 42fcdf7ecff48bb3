using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.AIWizard.Findings;
using talraNex;
using talraNex.Authenticators;
using talraNex.Graph;
using talraNex.Graph.Exceptions;
using SimpleJson;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Implementation of <see cref="AIProvider"/> using Azure Graph.
    /// </summary>
    public class AIGraphProvider : AIProvider
    {
        private bool chatCompletionStreaming;
        private talraNex.Graph.GraphClient graphClient;
        private bool logUsage;
        private DateTime? chatApiVersionDate;
        private Authenticator authenticator;

        private readonly string meterChatUsageLogFileName = Path.Combine(Paths.User, "MeterChatCompletionsUsage.log");
        private readonly string meterTranslationUsageLogFileName = Path.Combine(Paths.User, "MeterTranslationsUsage.log");

        private readonly string chatRestUrlSchema =
            "https://{0}.openai.azure.com/openai/deployments/{1}/chat/completions?api-version={2}";

        private readonly string chatRestUrlSchemaFoundry =
            "https://{0}.cognitiveservices.azure.com/openai/deployments/{1}/chat/completions?api-version={2}";

        private string chatRestUrl = string.Empty;

        private List<TranslationLanguage> currentTargetLanguages = new List<TranslationLanguage>();

        private string currentOutputLanguage = string.Empty;
        private string endUserId = string.Empty;

        private int timeOut = 10_000;

        private string chatModelDeploymentName = string.Empty;

        private readonly int defaultChunkSize = 25;
        private readonly int defaultMaxConcurrency = 20;

        /// <summary>
        /// One HttpClient serves the whole lifetime of the provider. It is used only for streaming;
        /// the other calls go through the Graph RestClient.
        /// </summary>
        private readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Constructs object.
        /// </summary>
        public AIGraphProvider()
        {
            // Reads chunk size and concurrency from the settings.
            InitProvider(true);
        }

        /// <summary>
        /// Constructs object
        /// </summary>
        /// <param name="maxConcurrency">How many concurrency translation calls to make (1..)</param>
        /// <param name="chunkSize">Each chunk size in number of texts</param>
        public AIGraphProvider(int maxConcurrency, int chunkSize) : base(maxConcurrency, chunkSize)
        {
            // Passes false so that the settings do not override the chunk size and concurrency
            // given to the base constructor.
            InitProvider(false);
        }

        /// <summary>
        /// Initializes the provider.
        /// </summary>
        private void InitProvider(bool setParallelParameters = true)
        {
            // The azureProvider element and its chat child must exist, or the calls below throw a
            // NullReferenceException. The translation element is optional.
            XmlNode xAiNode = Settings.Read("aiProvider");
            XmlElement xProvider = xAiNode.SelectSingleNode("./azureProvider") as XmlElement;
            // Signs in while the object is being built, so construction can prompt the user or
            // throw GraphException.
            authenticator = Authenticate(xProvider, "Sampleworks AI Wizard");
            endUserId = authenticator.GetCurrentUsername();
            // Timeout in milliseconds, 10000 when missing. It is used for the GraphClient, the
            // HttpClient and each chat request.
            timeOut = FileHelpers.ParseInt(xProvider.GetAttribute("timeout"), 10_000);

            // If the version is null, the agent ends in "AIWizard/".
            string userAgent = "ISV|Sampleworks|AIWizard/" + Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            graphClient = new GraphClient(authenticator, userAgent, timeOut);

            // HttpClient.Timeout can only be set before the first request is sent, which is why it
            // is set here in the constructor path.
            httpClient.Timeout = new TimeSpan(0, 0, 0, 0, timeOut);

            logUsage = FileHelpers.ParseBool(xProvider.GetAttribute("logusage"), false);

            // Chat
            XmlElement xChat = xProvider.SelectSingleNode("chat") as XmlElement;
            string chatResourceName = xChat.GetAttribute("resourceName");
            chatModelDeploymentName = xChat.GetAttribute("modelDeploymentName");
            string chatApiVersion = xChat.GetAttribute("apiVersion");

            // For reasoning models the temperature is left out of the request body.
            IsReasoningModel = FileHelpers.ParseBool(xChat.GetAttribute("reasoning"), false);

            if (chatApiVersion == string.Empty)
                chatApiVersion = "2024-10-21";

            // A version string with no extractable date gives no value and uses the
            // openai.azure.com host.
            chatApiVersionDate = Helpers.ExtractDate(chatApiVersion);

            // Versions dated on or after the cutoff use the cognitiveservices.azure.com host.
            // Earlier versions, including the default one, use openai.azure.com.
            if (chatApiVersionDate.HasValue && chatApiVersionDate >= new DateTime(2025, 10, 1))
                chatRestUrl = string.Format(chatRestUrlSchemaFoundry, chatResourceName, chatModelDeploymentName, chatApiVersion);
            else
                chatRestUrl = string.Format(chatRestUrlSchema, chatResourceName, chatModelDeploymentName, chatApiVersion);

            // Translation
            XmlElement xTranslation = xProvider.SelectSingleNode("translation") as XmlElement;
            
            // Without a translation element no translators are added, and chunk size and
            // concurrency keep their current values.
            if (xTranslation != null)
            {
                XmlNodeList xTranslators = xTranslation.SelectNodes("translator");
                foreach (XmlElement xTranslator in xTranslators)
                {
                    Translators.Add(new Translator(xTranslator));
                }
            
                if (setParallelParameters)
                {
                    // Missing attributes fall back to 25 texts per chunk and 20 concurrent calls.
                    ChunkSize = FileHelpers.ParseInt(xTranslation.GetAttribute("chunkSize"), defaultChunkSize);
                    MaxConcurrency = FileHelpers.ParseInt(xTranslation.GetAttribute("maxConcurrency"), defaultMaxConcurrency);
                }
            }
        }

        /// <summary>
        /// Chooses the MSAL flow from authType. WebAccountManager and IntegratedWindows add their
        /// flag to the options, and Interactive uses the options alone. Any other value, including
        /// empty, throws.
        /// </summary>
        private Authenticator Authenticate(XmlElement xProvider, string titleForLogin)
        {
            Authenticator authenticator;

            string authType = xProvider.GetAttribute("authType");

            string scopesStr = xProvider.GetAttribute("scopes");
            if (scopesStr == "")
                scopesStr = "https://cognitiveservices.azure.com/.default";

            // Scopes may be separated by spaces, commas or semicolons, and empty entries are
            // dropped. For example, "a b,,c" gives three scopes.
            string[] scopes = scopesStr.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            string clientId = xProvider.GetAttribute("clientId");
            string tenantId = xProvider.GetAttribute("tenantId");

            string userAccountIdFileName = Paths.User + "ai_accountId";
            string msalCacheFilename = Paths.User + "ai_msalcache.bin3";

            string userAccountId = MsalAuthenticator.GetAccountId(userAccountIdFileName);

            // useUPN adds the login hint flag, which is combined with the flag of the chosen flow.
            MsalAuthenticatorOptions options = FileHelpers.ParseBool(xProvider.GetAttribute("useUPN"), false)
                ? MsalAuthenticatorOptions.UseUPN : MsalAuthenticatorOptions.None;

            // Runs before any authenticator is created.
            GraphClient.CheckConnection(5000);

            switch (authType)
            {
                case "WebAccountManager":
                    authenticator = new MsalAuthenticator(
                        tenantId,
                        clientId,
                        scopes,
                        msalCacheFilename,
                        userAccountIdFileName,
                        userAccountId,
                        titleForLogin,
                        MsalAuthenticatorOptions.UseWAM | options);
                    break;

                case "IntegratedWindows":
                    authenticator = new MsalAuthenticator(
                        tenantId,
                        clientId,
                        scopes,
                        msalCacheFilename,
                        userAccountIdFileName,
                        userAccountId,
                        titleForLogin,
                        MsalAuthenticatorOptions.UseIWA | options);
                    break;

                case "Interactive":
                    authenticator = new MsalAuthenticator(
                        tenantId,
                        clientId,
                        scopes,
                        msalCacheFilename,
                        userAccountIdFileName,
                        userAccountId,
                        titleForLogin,
                        options);
                    break;

                default:
                    throw new GraphException("Authentication type is not supported");
            }

            return authenticator;
        }

        /// <summary>
        /// Event for changed progress, ie. how many translation texts (including those from chat) have already be translated.
        /// </summary>
        public override event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Triggers the event.
        /// </summary>
        /// <param name="completed">How many translation texts (including those from chat) have already be translated</param>
        private void OnProgressChanged(int completed)
        {
            // Subscribers may be called from concurrent chunk tasks.
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(completed));
        }

        /// <summary>
        /// Calls Azure OpenAI Chat completion in non-streaming mode (blocking; synchronously)
        /// More info see https://learn.microsoft.com/azure/cognitive-services/openai/reference#completions .
        /// </summary>
        /// <param name="system"> System message</param>
        /// <param name="prompt">Prompt</param>
        /// <param name="chatMessages">Own (user or assistant) Chat messages of the current chat</param>
        /// <param name="temperature">Sampling temperature to use. Higher values will emit more diverse answers, smaller values more precise answers.x</param>
        /// <param name="numberOfRequests">How many times the same request should be done ")</param>
        /// <returns>The completion results</returns>
        /// <exception cref="System.Exception"></exception>
        public override List<string> ChatCompletion(string system, string prompt, IEnumerable<string> chatMessages, float? temperature = null, int numberOfRequests = 1)
        {
            // Starts with an empty answer list and zero token counts. Any failure, including
            // GraphException for a failed response, is wrapped in one Exception. The async
            // variants rethrow unchanged.
            Tuple<List<string>, long, long, long> result = new Tuple<List<string>, long, long, long>(new List<string>(), 0, 0, 0);
            try
            {
                DateTime startChatCompletionProcessing = DateTime.Now;

                RestRequest request = WrapChatRestRequest(system, prompt, chatMessages, temperature, numberOfRequests);

                RestResponse response = this.graphClient.RestClient.Execute(request);

                DateTime stopChatCompletionProcessing = DateTime.Now;

                result = UnWrapChatRestResults(request, response);

                DateTime stopResultProcessing = DateTime.Now;

                // Completion time is the request round trip, result time is parsing, and chat time
                // is both together.
                TimeSpan usedCompletionTime = stopChatCompletionProcessing - startChatCompletionProcessing;
                TimeSpan usedResultTime = stopResultProcessing - stopChatCompletionProcessing;
                TimeSpan usedChatTime = stopResultProcessing - startChatCompletionProcessing;

                // Columns: timestamp, mode, deployment, the three durations in seconds, then
                // prompt, completion and total tokens. The durations use the current culture's
                // decimal separator.
                if (logUsage)
                    File.AppendAllText(meterChatUsageLogFileName, string.Join(";", new object[]
                    {
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        "Blocking",
                        chatModelDeploymentName,
                        usedCompletionTime.TotalSeconds,
                        usedResultTime.TotalSeconds,
                        usedChatTime.TotalSeconds,
                        result.Item2,
                        result.Item3,
                        result.Item4,
                    }) + Environment.NewLine);
            }
            catch (Exception e)
            {
                throw new Exception("Chat completion call failed!", e);
            }

            return result.Item1;
        }

        /// <summary>
        /// Calls Azure OpenAI Chat completion in streaming or blocking mode (defined by ChatCompletionStreaming property).
        /// More info see https://learn.microsoft.com/en-us/azure/cognitive-services/openai/reference#completions
        /// </summary>
        /// <param name="cancellationToken">The token to monitor for cancellation requests</param>
        /// <param name="system">System message</param>
        /// <param name="prompt">Prompt</param>
        /// <param name="chatMessages">Own (user or assistant) Chat messages of the current chat</param>
        /// <param name="temperature">Sampling temperature to use. Higher values will emit more diverse answers, smaller values more precise answers.x</param>
        /// <param name="numberOfRequests">How many times the same request should be done ")</param>
        /// <returns>A task that represents the completion results</returns>
        /// <exception cref="System.Exception"></exception>
        public override async Task<List<string>> ChatCompletionAsync(CancellationToken cancellationToken, string system, string prompt, IEnumerable<string> chatMessages, float? temperature = null, int numberOfRequests = 1)
        {
            if (chatCompletionStreaming)
                return await ChatCompletionStreamingAsync(cancellationToken, system, prompt, chatMessages, temperature, numberOfRequests);

            return await ChatCompletionBlockingAsync(cancellationToken, system, prompt, chatMessages, temperature, numberOfRequests);
        }

        /// <summary>
        /// Calls Azure OpenAI Chat completion in non-streaming mode (blocking).
        /// More info see https://learn.microsoft.com/azure/cognitive-services/openai/reference#completions .
        /// </summary>
        /// <param name="cancellationToken">The token to monitor for cancellation requests</param>
        /// <param name="system"> System message</param>
        /// <param name="prompt">Prompt</param>
        /// <param name="chatMessages">Own (user or assistant) Chat messages of the current chat</param>
        /// <param name="temperature">Sampling temperature to use. Higher values will emit more diverse answers, smaller values more precise answers.x</param>
        /// <param name="numberOfRequests">How many times the same request should be done ")</param>
        /// <returns>A task that represents the completion results</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<List<string>> ChatCompletionBlockingAsync(CancellationToken cancellationToken, string system, string prompt, IEnumerable<string> chatMessages, float? temperature = null, int numberOfRequests = 1)
        {
            Tuple<List<string>, long, long, long> result = new Tuple<List<string>, long, long, long>(new List<string>(), 0, 0, 0);
            try
            {
                DateTime startChatCompletionProcessing = DateTime.Now;

                RestRequest request = WrapChatRestRequest(system, prompt, chatMessages, temperature, numberOfRequests);

                // Cancellation is checked only before and after Execute. A cancel during the
                // request takes effect once the response arrives.
                cancellationToken.ThrowIfCancellationRequested();

                // Task.Run keeps the synchronous Execute off the caller's thread.
                RestResponse response = await Task.Run(() =>
                {
                    return this.graphClient.RestClient.Execute(request);
                });

                cancellationToken.ThrowIfCancellationRequested();

                DateTime stopChatCompletionProcessing = DateTime.Now;

                result = UnWrapChatRestResults(request, response);

                DateTime stopResultProcessing = DateTime.Now;

                TimeSpan usedCompletionTime = stopChatCompletionProcessing - startChatCompletionProcessing;
                TimeSpan usedResultTime = stopResultProcessing - stopChatCompletionProcessing;
                TimeSpan usedChatTime = stopResultProcessing - startChatCompletionProcessing;

                if (logUsage)
                    File.AppendAllText(meterChatUsageLogFileName, string.Join(";", new object[]
                    {
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        "Blocking",
                        chatModelDeploymentName,
                        usedCompletionTime.TotalSeconds,
                        usedResultTime.TotalSeconds,
                        usedChatTime.TotalSeconds,
                        result.Item2,
                        result.Item3,
                        result.Item4,
                    }) + Environment.NewLine);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return result.Item1;
        }

        /// <summary>
        /// Wraps together a rest request.
        /// </summary>
        /// <param name="system"> System message</param>
        /// <param name="prompt">Prompt</param>
        /// <param name="chatMessages">Own (user or assistant) Chat messages of the current chat</param>
        /// <param name="temperature">Sampling temperature to use. Higher values will emit more diverse answers, smaller values more precise answers.x</param>
        /// <param name="numberOfRequests">Only multiple requests of chat-category</param>
        private RestRequest WrapChatRestRequest(string system, string prompt, IEnumerable<string> chatMessages, float? temperature, int numberOfRequests)
        // see https://platform.openai.com/docs/api-reference/chat/create
        {
            RestRequest request = null;
            
            object requestBody = GetRequestBody(system, prompt, chatMessages, temperature, numberOfRequests);

            request = new RestRequest(chatRestUrl, Method.POST, -1) { Timeout = timeOut };
            request.AddJsonBody(requestBody, "application/json");

            return request;
        }

        private object GetRequestBody(string system, string prompt, IEnumerable<string> chatMessages, float? temperature, int numberOfRequests, bool stream = false)
        {
            IList<object> messages = new List<object>();
            
            // Order: system message, then the prompt if it is not empty, then every chat message
            // with role "user". chatMessages must not be null.
            messages.Add(new { role = "system", content = system });

            if (!string.IsNullOrEmpty(prompt))
                messages.Add(new { role = "user", content = prompt });

            foreach (string chatMessage in chatMessages)
            {
                messages.Add(new { role = "user", content = chatMessage });
            }

            // ExpandoObject lets optional fields stay out of the JSON entirely.
            dynamic requestBody = new ExpandoObject();
            
            requestBody.messages = messages;
            // Asks for this many choices in one response.
            requestBody.n = numberOfRequests;

            requestBody.user = endUserId;

            if (stream)
            {
                requestBody.stream = stream;

                // Usage in the stream is only requested when logging, which is why the streamed
                // token counts are otherwise zero.
                if (logUsage)
                    requestBody.stream_options = new { include_usage = true };
            }

            // For other models the field is set even when temperature is null.
            if (!IsReasoningModel)
                requestBody.temperature = temperature;

            return requestBody;
        }

        /// <summary>
        /// Unwraps rest response of Chat completion endpoint.
        /// </summary>
        /// <returns>A tuple of all result completions, overall prompt tokens, overall completions tokens and overall sum of tokens</returns>
        /// <exception cref="GraphException"></exception>
        private static Tuple<List<string>, long, long, long> UnWrapChatRestResults(RestRequest request, RestResponse response)
        {
            List<string> answers = new List<string>();
            long promptTokens = 0;
            long completionTokens = 0;
            long totalTokens = 0;

            if (response.IsSuccessful)
            {
                // One answer per choice, in response order.
                foreach (var choice in response.Data["choices"])
                {
                    answers.Add(choice["message"]["content"]);
                }

                // usage
                try
                {
                    var usage = response.Data["usage"];

                    if (usage != null)
                    {
                        // "prompt_tokens": 133,
                        promptTokens = usage["prompt_tokens"];

                        // "completion_tokens": 149,
                        completionTokens = usage["completion_tokens"];

                        // "total_tokens": 282
                        totalTokens = usage["total_tokens"];
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                throw new GraphException("Rest request was not successful.", request, response);
            }
            return new Tuple<List<string>, long, long, long>(answers, promptTokens, completionTokens, totalTokens);
        }

        /// <summary>
        /// Calls Azure OpenAI Chat completion in streaming mode (asynchronously).
        /// More info see https://learn.microsoft.com/en-us/azure/cognitive-services/openai/reference#completions
        /// </summary>
        /// <param name="cancellationToken">The token to monitor for cancellation requests</param>
        /// <param name="system"> System message</param>
        /// <param name="prompt">Text prompt (always from user role) </param>
        /// <param name="chatMessages">Own (user or assistant) Chat messages of the current chat</param>
        /// <param name="temperature">Sampling temperature to use. Higher values will emit more diverse answers, smaller values more precise answers.x</param>
        /// <param name="numberOfRequests">Only multiple requests of chat-category</param>
        /// <returns>A task that represents the completion results</returns>
        /// <exception cref="Exception"></exception>
        public async Task<List<string>> ChatCompletionStreamingAsync(CancellationToken cancellationToken, string system, string prompt, IEnumerable<string> chatMessages, float? temperature = null, int numberOfRequests = 1)
        {
            StringBuilder completeResponse = new StringBuilder();

            // Allows up to RetryCount + 1 = 11 attempts. Without Retry-After the wait is backoff *
            // BackoffInterval seconds, and backoff doubles after each throttled attempt: 2, 4, 8,
            // ... up to 1024 s before attempt 11, which is 2046 s in all. Attempt 11 gets no wait.
            int RetryCount = 10;
            int BackoffInterval = 2;
            int attempt = 1;
            int backoff = 1;
            try
            {
                var requestBody = GetRequestBody(system, prompt, chatMessages, temperature, numberOfRequests, true);

                // Sending the request object as JSON in a async fashion as a HttpPost  
                var requestBodyStr = SimpleJson.SimpleJson.SerializeObject(requestBody);

                cancellationToken.ThrowIfCancellationRequested();
                DateTime startChatCompletionProcessing = DateTime.Now;

                long promptTokens = 0;
                long completionTokens = 0;
                long totalTokens = 0;

                while (attempt <= RetryCount + 1)
                {
                    // create a new http request
                    this.httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authenticator.Token);
                    // A new StringContent is built for every send because a sent content object is
                    // not reused. The serialized body string is reused instead.
                    StringContent content = new StringContent(requestBodyStr, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.SendAsync(
                        new HttpRequestMessage(HttpMethod.Post, this.chatRestUrl) { Content = content },
                        HttpCompletionOption.ResponseHeadersRead,
                        cancellationToken);

                    // Reauthenticates once per attempt. A second 401 falls through to the error
                    // branch and throws HttpServerException.
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // try reauthentication once
                        response.Dispose();
                        this.authenticator = this.authenticator.Reauthenticate();
                        this.httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authenticator.Token);
                        content = new StringContent(requestBodyStr, Encoding.UTF8, "application/json");
                        response = await httpClient.SendAsync(
                            new HttpRequestMessage(HttpMethod.Post, this.chatRestUrl) { Content = content },
                            HttpCompletionOption.ResponseHeadersRead,
                            cancellationToken);
                    }

                    // Only 429, 503 and 502 are retried. Any other status either streams the
                    // answer or throws.
                    if (response.StatusCode == (HttpStatusCode)429 || response.StatusCode == HttpStatusCode.ServiceUnavailable || response.StatusCode == HttpStatusCode.BadGateway)
                    {
                        // If using an S0 Tier or standard subscription calls are limited to a certain number per
                        // second depending on the Tier.
                        // If the call is rate limited a 429 error is thrown. In this case, we must wait before trying again.
                        // The amount to wait can either be retrieved from the Retry-After header in the response or in the case of
                        // S0 Tier from the error returned instead in the form of:
                        // "error":{"code":"429","message":"Requests to the ImageAnalyze Operation under S0 pricing
                        // tier have exceeded maximum allowed rate of 1 per 1Second(s). Please retry after 941 (ms) or
                        // switch to F0 tier for higher request rate."}
                        //
                        // Other 500 errors returns when the server is busy
                        TimeSpan? delta = null;
                        if (response.Headers.RetryAfter != null)
                        {
                            // Retry-After is either a delta or an HTTP date. A date in the past
                            // gives a negative delta, so that attempt gets no wait but still
                            // counts.
                            if (response.Headers.RetryAfter.Delta.HasValue)
                                delta = response.Headers.RetryAfter.Delta.Value;
                            else if (response.Headers.RetryAfter.Date.HasValue)
                                delta = response.Headers.RetryAfter.Date.Value - DateTimeOffset.UtcNow;
                        }

                        if (!delta.HasValue)
                            delta = new TimeSpan( 0, 0 , backoff * BackoffInterval );

                        // No wait follows the last attempt. Once the loop ends, the method throws
                        // the maximum-attempts exception.
                        if (attempt < RetryCount + 1 && delta.HasValue)
                        {
                            if (delta.Value.TotalMilliseconds > 0)
                            {
                                // Inform retrying 
                                RaiseIncrementalRetry(attempt + 1, delta.Value.Seconds);

                                talraNex.Helpers.LogHelpers.Log(String.Format("Retrying in {0}s until start of attempt {1} ...", delta.Value.Seconds, attempt + 1));
                                // Cancelling during the wait throws TaskCanceledException, which
                                // is an OperationCanceledException.
                                await Task.Delay(delta.Value, cancellationToken);

                                RaiseIncrementalRetry(0, 0);
                            }
                        }

                        response.Dispose();
                        attempt++;
                        backoff = backoff * 2;
                    }
                    else
                    {
                        // Ensure we throw if not a success code thereby hitting the catch block
                        if (!response.IsSuccessStatusCode)
                        {
                            // Error in operation. Get the error and throw it back to the user
                            dynamic errorResponse = SimpleJson.SimpleJson.DeserializeObject(await response.Content.ReadAsStringAsync());
                            string errorData = string.Empty;

                            // Uses the "error" object when the body has one, otherwise the whole
                            // parsed body. Example message: "Http Server Error: 400 - BadRequest:
                            // {...}".
                            if (errorResponse != null && ((IDictionary<string, object>)errorResponse).ContainsKey("error"))
                            {
                                errorData = errorResponse["error"]?.ToString();
                            }
                            else
                            {
                                errorData = errorResponse.ToString();
                            }

                            throw new HttpServerException(string.Format("Http Server Error: {0} - {1}: {2}", (int)response.StatusCode, response.StatusCode, errorData));
                        }

                        // streaming

                        DateTime startResultReading = DateTime.Now;
                        // Reads the event stream line by line. Blank lines and lines not starting
                        // with "data:" are ignored.
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var reader = new StreamReader(stream))
                        {
                            dynamic lastJson = null;
                            while (!reader.EndOfStream)
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                string line= await reader.ReadLineAsync();

                                if (!string.IsNullOrWhiteSpace(line) && line.StartsWith("data:"))
                                {
                                    // Drops the first six characters, which assumes exactly one
                                    // space after "data:".
                                    string eventData = line.Substring(6);
                                    // The [DONE] sentinel ends reading before the stream closes.
                                    if (eventData.Trim() == "[DONE]")
                                    {
                                        break;
                                    }

                                    // A line that fails to parse is skipped, so one bad event does
                                    // not end the stream. lastJson is only updated once its
                                    // choices were read without error.
                                    try
                                    {
                                        dynamic json = SimpleJson.SimpleJson.DeserializeObject(eventData);
                                        dynamic choices = json["choices"];
                                        // Fragments of every choice go into the same builder, so
                                        // the method always returns one string, whatever
                                        // numberOfRequests is.
                                        foreach (dynamic choice in choices)
                                        {
                                            // Role-only and finish events carry no content, so
                                            // they give null here and are skipped.
                                            string fragment = (string)choice["delta"]?["content"]?.ToString();
                                            if (!string.IsNullOrEmpty(fragment))
                                            {
                                                // Each non-empty fragment is raised before it is
                                                // appended, in arrival order.
                                                RaiseTokenReceived(fragment);
                                                completeResponse.Append(fragment);
                                            }
                                        }
                                        lastJson = json;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }

                            // as last streaming event, there are the usages
                            if (lastJson != null)
                            {
                                try
                                {

                                    dynamic usage = lastJson["usage"];

                                    // "prompt_tokens": 133,
                                    promptTokens = usage["prompt_tokens"];

                                    // "completion_tokens": 149,
                                    completionTokens = usage["completion_tokens"];

                                    // "total_tokens": 282
                                    totalTokens = usage["total_tokens"];
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }

                        DateTime stopResultReading = DateTime.Now;
                        // startChatCompletionProcessing is taken before the retry loop, so the
                        // completion time includes every throttled attempt, every reauthentication
                        // and every retry wait.
                        TimeSpan usedCompletionTime = startResultReading - startChatCompletionProcessing;
                        TimeSpan usedResultTime = stopResultReading - startResultReading;
                        TimeSpan usedChatTime = stopResultReading - startChatCompletionProcessing;

                        if (logUsage)
                            File.AppendAllText(meterChatUsageLogFileName, string.Join(";", new object[]
                            {
                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                                "Streaming",
                                chatModelDeploymentName,
                                usedCompletionTime.TotalSeconds,
                                usedResultTime.TotalSeconds,
                                usedChatTime.TotalSeconds,
                                promptTokens,
                                completionTokens,
                                totalTokens,
                            }) + Environment.NewLine);

                        return new List<string>() { completeResponse.ToString() };
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            // Reached only after every attempt was throttled.
            throw new Exception(string.Format("Maximum attempts ({0}) have been processed.", RetryCount + 1));
        }

        /// <summary>
        /// Calls the translation endpoint and waits for the result.
        /// </summary>
        public override List<TranslationResult> Translation(Translator translator, IEnumerable<TextRangeFinding> sourceTexts, ETextFormat format, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, IEnumerable<PredefinedTranslation> predefinedTranslations)
        {
            // Synchronous wrapper. Wait wraps failures in AggregateException. The async signature
            // puts format after the target codes, so arguments are passed in that order.
            var task = this.TranslationAsync(CancellationToken.None, translator, sourceTexts, sourceLanguageCode, targetLanguageCodes, format, predefinedTranslations);
            task.Wait();
            return task.Result;
        }

        /// <summary>
        /// Calls the translation endpoint.
        /// </summary>
        public override async Task<List<TranslationResult>> TranslationAsync(CancellationToken cancellationToken, Translator translator, IEnumerable<TextRangeFinding> sourceTexts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, IEnumerable<PredefinedTranslation> predefinedTranslations)
        {
            try
            {
                if (sourceTexts == null)
                    throw new ArgumentNullException(nameof(sourceTexts));
                if (!sourceTexts.Any())
                    throw new ArgumentException("No source text passed!", nameof(sourceTexts));
                if (targetLanguageCodes == null)
                    throw new ArgumentNullException(nameof(targetLanguageCodes));
                if (!targetLanguageCodes.Any())
                    throw new ArgumentException("No target language passed!", nameof(targetLanguageCodes));

                // PredefinedTranslations
                var codeToPredefinedTranslations = new Dictionary<string, PredefinedTranslation>();
                // Placeholder keys are numbered from 1 in the order of predefinedTranslations: the
                // first entry is "[-_1_-]", the second "[-_2_-]". predefinedTranslations must not
                // be null.
                for (var i = 0; i < predefinedTranslations.Count(); i++)
                {
                    codeToPredefinedTranslations.Add(String.Format(AIWizardPlaceholderFixedExpression, i + 1), predefinedTranslations.ElementAt(i));
                }

                // chunk
                List<TextChunk> chunks = ChunkTextFindings(sourceTexts);
                List<Task<(int, List<TranslationResult> result, int chargedCharacters)>> tasks = new List<Task<(int, List<TranslationResult>, int)>>();

                DateTime startChunkProcessing = DateTime.Now;
                // All chunk tasks start at once. How many run at the same time is limited inside
                // TranslationChunkAsync by the semaphore, not here.
                foreach (TextChunk chunk in chunks)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    tasks.Add(TranslationChunkAsync(cancellationToken, translator, chunk, sourceLanguageCode, targetLanguageCodes, format, codeToPredefinedTranslations));
                }

                // WhenAll keeps the order of the tasks. Awaiting it rethrows the first failing
                // chunk's exception, and the start index travels with each chunk result.
                var allResults = (await Task.WhenAll(tasks)).ToList();
                (var result, var chargedCharacters) = SplitTranslatedChunks(cancellationToken, allResults, sourceTexts.Count());
                
                DateTime stopChunkProcessing = DateTime.Now;
                TimeSpan usedChunkTime = stopChunkProcessing - startChunkProcessing;

                // Columns: timestamp, detected language and first target of the first result,
                // chunk size, concurrency, text count, chunk count, charged characters, seconds.
                if (logUsage)
                    File.AppendAllText(meterTranslationUsageLogFileName, string.Join(";", new object[]
                    {
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        result.First().DetectedLanguage.Language,
                        result.First().Translations.First().To,
                        ChunkSize,
                        MaxConcurrency,
                        sourceTexts.Count(),
                        chunks.Count,
                        chargedCharacters,
                        usedChunkTime.TotalSeconds,
                    }) + Environment.NewLine);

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
        /// Wraps together a rest request and unwraps rest response.
        /// </summary>
        private async Task<(int, List<TranslationResult>, int)> TranslationChunkAsync(CancellationToken cancellationToken, Translator translator, TextChunk chunk, string sourceLanguage, IEnumerable<string> targetLanguages, ETextFormat format, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            RestRequest request;
            List<TranslationResult> chunkResult = new List<TranslationResult>();
            int chargedCharacters = 0;

            // The wait sits outside the try so that the finally only releases a slot this call
            // actually took. If WaitAsync is cancelled, nothing is released, which keeps the
            // semaphore count from growing.
            await semaphore.WaitAsync(cancellationToken);
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                request = WrapTranslationRestRequest(translator, chunk.Texts, sourceLanguage, targetLanguages, format, predefinedTranslations);

                // Translation calls use a fixed 120000 ms in place of the provider timeout.
                request.Timeout = 120000; // 2 minutes

                RestResponse response = await Task.Run(() =>
                {
                    return this.graphClient.RestClient.Execute(request);
                });

                chunkResult = UnWrapTranslationRestResults(translator, request, response, sourceLanguage, predefinedTranslations);

                // The header holds comma-separated counts that are summed. For example "120, 45"
                // gives 165. A count that is not a number makes int.Parse throw and fails the
                // chunk.
                if (response.Headers.TryGetValue("X-Metered-Usage", out string value))
                {
                    List<int> counts = value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s.Trim())).ToList();
                    chargedCharacters = counts.Sum();
                }

                // Raised once per finished chunk, before the slot is released. It can fire from
                // several concurrent chunk tasks.
                OnProgressChanged(chunk.TotalCount);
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
                semaphore.Release();
            }
            
            // The chunk's start index is returned so the results can be put back in source order.
            return (chunk.StartIndex, chunkResult, chargedCharacters);
        }

        /// <summary>
        /// Wraps together a rest request.
        /// </summary>
        private RestRequest WrapTranslationRestRequest(Translator translator, IEnumerable<string> sourceTexts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            // Type "Foundry" sends the subscription key and skips Graph authentication. Other
            // types send region and resource id headers and stay authenticated. Version 1 sends an
            // array of texts with the languages in the query; other versions send an "inputs"
            // body.
            RestRequest request = null;

            if (translator.Type == "Foundry")
            {
                if (translator.Version == 1) // NMT
                {
                    var (requestBody, targetLanguageCodesStr) = GetTranslationRequestBodyAndLanguages(sourceTexts, sourceLanguageCode, targetLanguageCodes, format, predefinedTranslations);
                    // The endpoint URL must hold a {0} where the language query, such as
                    // "&from=de&to=fr", is inserted.
                    request = new RestRequest(string.Format(translator.TranslationEndpointUrl30, targetLanguageCodesStr), Method.POST, -1);
                    request.Headers.Add("Ocp-Apim-Subscription-Key", translator.SubscriptionKey);
                    request.Authenticate = false;
                    request.AddJsonBody(requestBody, "application/json");
                }
                else //LLM
                {
                    // isNMT false: terms are masked with numbered placeholders.
                    var requestBody = GetTranslationRequestBody(sourceTexts, sourceLanguageCode, targetLanguageCodes, format, translator.ModelDeploymentName, predefinedTranslations, isNMT: false);
                    request = new RestRequest(translator.TranslationEndpointUrl, Method.POST, -1);
                    request.Headers.Add("Ocp-Apim-Subscription-Key", translator.SubscriptionKey);
                    request.Authenticate = false;
                    request.AddJsonBody(requestBody, "application/json");
                }
            }
            else
            {
                if (translator.Version == 1) // NMT
                {
                    var (requestBody, targetLanguageCodesStr) = GetTranslationRequestBodyAndLanguages(sourceTexts, sourceLanguageCode, targetLanguageCodes, format, predefinedTranslations);
                    request = new RestRequest(string.Format(translator.TranslationEndpointUrl, targetLanguageCodesStr), Method.POST, -1);
                    request.AddHeader("Ocp-Apim-Subscription-Region", translator.Region);
                    request.AddHeader("Ocp-Apim-ResourceId", translator.ResourceId);
                    request.AddJsonBody(requestBody, "application/json");
                }
                else //LLM
                {
                    // isNMT true: terms with target text are wrapped in dynamic dictionary markup.
                    var requestBody = GetTranslationRequestBody(sourceTexts, sourceLanguageCode, targetLanguageCodes, format, translator.ModelDeploymentName, predefinedTranslations, isNMT: true);
                    // Formats with an empty string because this body carries its own languages.
                    request = new RestRequest(string.Format(translator.TranslationEndpointUrl, ""), Method.POST, -1);
                    request.AddHeader("Ocp-Apim-Subscription-Region", translator.Region);
                    request.AddHeader("Ocp-Apim-ResourceId", translator.ResourceId);
                    request.AddJsonBody(requestBody, "application/json");
                }
            }

            return request;
        }

        private (IList<object>, string) GetTranslationRequestBodyAndLanguages(IEnumerable<string> sourceTexts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            IList<object> requestBody = new List<object>();

            foreach (string sourceText in sourceTexts)
            {
                // Masking uses only the first target language. Entries limited to other targets
                // are not applied to this text.
                string textWithPlaceholders = MaskPredefinedTranslations(sourceText, sourceLanguageCode, targetLanguageCodes.FirstOrDefault(), predefinedTranslations, true);

                requestBody.Add(new
                {
                    Text = textWithPlaceholders,
                    TextType = format == ETextFormat.Html ? "html" : "plain",
                });
            }

            // Example: source "de" with targets fr and it gives "&from=de&to=fr&to=it". With an
            // empty source there is no "from", and the service detects the language.
            string targetLanguageCodesStr = string.Empty;
            if (!string.IsNullOrEmpty(sourceLanguageCode))
            {
                targetLanguageCodesStr += "&from=" + sourceLanguageCode;
            }
            foreach (string targetLanguageCode in targetLanguageCodes)
            {
                targetLanguageCodesStr += "&to=" + targetLanguageCode;
            }

            return (requestBody, targetLanguageCodesStr);
        }

        private Dictionary<string, object> GetTranslationRequestBody(IEnumerable<string> texts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, string deploymentName, Dictionary<string, PredefinedTranslation> predefinedTranslations, bool isNMT)
        {
            var inputs = GetTranslationRequestInputs(texts, sourceLanguageCode, targetLanguageCodes, format, deploymentName, predefinedTranslations, isNMT);
            return new Dictionary<string, object>
            {
                { "inputs", inputs }
            };
        }

        private List<object> GetTranslationRequestInputs(IEnumerable<string> texts, string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, ETextFormat format, string deploymentName, Dictionary<string, PredefinedTranslation> predefinedTranslations, bool isNMT)
        {
            List<object> inputs = new List<object>();

            if (texts == null)
                return inputs;

            foreach (string text in texts)
            {
                string textWithPlaceholders = MaskPredefinedTranslations(text, sourceLanguageCode, targetLanguageCodes.FirstOrDefault(), predefinedTranslations, isNMT);

                var input = new Dictionary<string, object>
                {
                    { "text", textWithPlaceholders },
                    { "textType", format == ETextFormat.Html ? "html" : "plain" }
                };

                // An empty source language leaves "language" out, so the service detects it.
                if (!string.IsNullOrEmpty(sourceLanguageCode))
                {
                    input["language"] = sourceLanguageCode;
                }

                var targets = GetTranslationRequestTargets(sourceLanguageCode, targetLanguageCodes, deploymentName, null);
                input["targets"] = targets;

                inputs.Add(input);
            }

            return inputs;
        }

        /// <summary>
        /// Converts targetLanguageCodes to a list of translationRequestTarget objects.
        /// </summary>
        /// <param name="sourceLanguageCode"></param>
        /// <param name="targetLanguageCodes">A list of target language codes</param>
        /// <param name="deploymentName">The LLM model deployment void (e.g. "gpt-4o") but NO(!) NMT. Idf the model deployment void is empty or "NMT" (which equals to empty too), then the result is a caseVersion 1.0 target.</param>
        /// <param name="predefinedTranslations"></param>
        /// <returns></returns>
        private List<object> GetTranslationRequestTargets(string sourceLanguageCode, IEnumerable<string> targetLanguageCodes, string deploymentName, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            List<object> targets = new List<object>();

            if (targetLanguageCodes == null)
                return targets;

            foreach (string toLanguage in targetLanguageCodes)
            {
                var target = new Dictionary<string, object>
                {
                    { "language", toLanguage }
                };

                // is LLM if there is a model deployment given
                if (!string.IsNullOrEmpty(deploymentName) && deploymentName != "NMT") // !isNMT
                {
                    target["deploymentName"] = deploymentName;
                }

                // predefinedTranslations (Only NMT!)
                if (predefinedTranslations != null)
                {
                    // An empty source language matches every entry, and "*" matches any language
                    // on either side.
                    var already = predefinedTranslations.Values.ToList().FindAll(pt =>
                        (sourceLanguageCode == string.Empty || pt.SourceLanguageCode == "*" || pt.SourceLanguageCode == sourceLanguageCode) &&
                        (pt.TargetLanguageCode == "*" || pt.TargetLanguageCode == toLanguage)
                    );

                    // at least one entry should be defined for this target
                    if (already.Any())
                    {
                        var referenceTextPairs = new List<object>();
                        foreach (var item in already)
                        {
                            // An empty target text is replaced by the source text, which keeps the
                            // term unchanged.
                            referenceTextPairs.Add(new { source = item.SourceText, target = item.TargetText != string.Empty ? item.TargetText : item.SourceText });
                        }

                        target["referenceTextPairs"] = referenceTextPairs;
                    }
                }

                targets.Add(target);
            }

            return targets;
        }

        private List<TranslationResult> UnWrapTranslationRestResults(Translator translator, RestRequest request, RestResponse response, string sourceLanguage, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            List<TranslationResult> results = new List<TranslationResult>();

            if (response.IsSuccessful)
            {
                // StatusCode == 200 == Success: meant the request body was correct, so the API processed and returned without error.
                //
                // The JSON response consists of the following response elements:
                //		DetectedLanguage					Optional element, present only when sourceLanguage parameter is omitted in the request.Specifies the language detected for the input text element.The detected language is reported using two-letter code as defined in RFC 5646.
                //          Language						Two-letter representation of detected language according to the BCP 47 standard(e.g., en, zh-Hant).
                //			Score							Float value indicating the confidence in the result.The score is between zero and one; a low score indicates a low confidence.When the request is using a dynamic dictionary, translations will only be returned when detected language is english or when the detected language and targetLanguage are the same.
                //		Translations						List of translations for the provided text.
                //			Text							Text translation.
                //			To								Two-letter representation of the code for the target language.
                //			Alignment(Optional)				Alignment information for the original text.
                //							                            The contents of this element can be empty if alignment information is not available for the language pair.If the request was against a dynamic dictionary, or a sentence has no identified alignment, then an empty element specifying an empty string in the proj field is included.
                //			SentenceLengths(Optional)		A list of sentence boundaries for the original text and translation.Always used with the targetLanguage parameter.
                //							                            The contents of this element can be empty if alignment information is not available for the language pair.If the sentence has no identified boundary, then an empty element specifying an empty list for source and translation is included.
                //
                dynamic responseList;
                string targetLanguageKey;
                // Version 2 wraps the items in "value" and names the target "language". Version 1
                // returns a plain array that uses "to".
                if (translator.Version == 2)
                {
                    var data = response.Data;
                    responseList = data.value;
                    targetLanguageKey = "language";
                }
                else
                {
                    responseList = response.Data;
                    targetLanguageKey = "to";
                }

                foreach (var responseItem in responseList)
                {
                    DetectedLanguage detectedLanguage = null;
                    // Without a source language, every item must carry detectedLanguage. Otherwise
                    // the given language is reported with score 1.
                    if (string.IsNullOrEmpty(sourceLanguage))
                    {
                        detectedLanguage = new DetectedLanguage(responseItem["detectedLanguage"]["language"], responseItem["detectedLanguage"]["score"]);
                    }
                    else
                    {
                        detectedLanguage = new DetectedLanguage(sourceLanguage, 1);
                    }

                    List<Translation> translations = new List<Translation>();
                    foreach (var translationInfo in responseItem["translations"])
                    {
                        // Placeholders are restored separately in each translated text.
                        string modifiedText = UnMaskPredefinedTranslations(translationInfo["text"], predefinedTranslations);
                        Translation translation = new Translation(modifiedText, translationInfo[targetLanguageKey]);
                        translations.Add(translation);
                    }

                    TranslationResult translationResult = new TranslationResult(detectedLanguage, translations);
                    results.Add(translationResult);
                }
            }
            else
            {
                throw new GraphException("Rest request was not successful.", request, response);
            }

            return results;
        }

        /// <summary>
        /// Replaced predefined translations keys with Azure AI Dynamic Dictionary.
        /// </summary>
        /// <param name="sourceText">The text to mask</param>
        /// <param name="sourceLanguageCode">The source language code</param>
        /// <param name="targetLanguageCode">The target language code</param>
        /// <param name="predefinedTranslations">The predefined translations to replace in the text</param>
        /// <param name="isNMT">If this is a standard translation?</param>
        /// <returns>string</returns>
        public virtual string MaskPredefinedTranslations(string sourceText, string sourceLanguageCode, string targetLanguageCode, Dictionary<string, PredefinedTranslation> predefinedTranslations, bool isNMT)
        {
            if (string.IsNullOrWhiteSpace(sourceText))
            {
                return sourceText;
            }

            // check if predefinedTranslations is null or empty
            if (predefinedTranslations == null || !predefinedTranslations.Any())
            {
                return sourceText;
            }

            var translationText = sourceText;
            // Each entry's replacement runs on the output of the entries before it. A later entry
            // can therefore also match text that an earlier one inserted, such as dictionary
            // markup.
            foreach (var predefinedTranslationKeyValue in predefinedTranslations)
            {
                var pt = predefinedTranslationKeyValue.Value;
                if (pt.SourceLanguageCode != "*" && pt.SourceLanguageCode != sourceLanguageCode)
                {
                    continue;
                }

                // An entry without target text is always masked with its numbered placeholder,
                // whatever the target language or isNMT. Unmasking puts the source text back, so
                // the term passes through untranslated. Example: "Widget" with key "[-_1_-]" is
                // sent as "[-_1_-]" and comes back as "Widget".
                if (string.IsNullOrEmpty(pt.TargetText))
                {
                    // without a target text neither a llm nor anb nmt can't do anything with the translation
                    string placeholder = predefinedTranslationKeyValue.Key;
                    translationText = ReplacePredefinedTranslations(translationText, pt, placeholder);
                }
                else if (pt.TargetLanguageCode == "*" || pt.TargetLanguageCode == targetLanguageCode)
                {
                    // Example: source "gear", target "Zahnrad" gives <mstrans:dictionary
                    // translation="Zahnrad">gear</mstrans:dictionary>. The match ignores case, but
                    // the markup always uses the entry's own spelling.
                    if (isNMT)
                    {
                        // Syntax: https://learn.microsoft.com/en-us/azure/cognitive-services/translator/custom-translator/concepts/dynamic-dictionary

                        var dictionaryEntry =
                            "<mstrans:dictionary translation=\"" + pt.TargetText + "\">" + pt.SourceText + "</mstrans:dictionary>";

                        translationText = ReplacePredefinedTranslations(translationText, pt, dictionaryEntry);
                    }
                    else
                    {
                        // The numbered placeholder is turned back into the target text after
                        // translation.
                        string placeholder = predefinedTranslationKeyValue.Key;
                        translationText = ReplacePredefinedTranslations(translationText, pt, placeholder);
                    }
                }
            }

            return translationText;
        }

        private static string ReplacePredefinedTranslations(string translationText, PredefinedTranslation predefinedTranslation, string placeholder)
        {
            string searchValue = predefinedTranslation.SourceText;
            // Matching ignores case and treats the term as literal text. With IsWholeWord, "cat"
            // does not match inside "concat".
            if (predefinedTranslation.IsWholeWord)
            {
                // Replace whole world instances
                translationText = Regex.Replace(
                    translationText,
                    "\\b" + Regex.Escape(searchValue) + "\\b",
                    placeholder,
                    RegexOptions.IgnoreCase);
            }
            else
            {
                // Replace all instances
                translationText = Regex.Replace(
                    translationText,
                    Regex.Escape(searchValue),
                    placeholder,
                    RegexOptions.IgnoreCase);
            }

            return translationText;
        }

        public virtual string UnMaskPredefinedTranslations(string translatedText, Dictionary<string, PredefinedTranslation> predefinedTranslations)
        {
            if (string.IsNullOrWhiteSpace(translatedText))
            {
                return translatedText;
            }

            // check if predefinedTranslations is null or empty
            if (predefinedTranslations == null || !predefinedTranslations.Any())
            {
                return translatedText;
            }

            // search for placeholders like [-_1_-], [-_2_-] etc.
            var foundPlaceholders = ExtractPlaceholders(translatedText);
            if (!foundPlaceholders.Any())
            {
                return translatedText;
            }

            var replacements = predefinedTranslations
                .Where(kvp => foundPlaceholders.Contains(kvp.Key))
                .ToDictionary(kvp => kvp.Key, kvp => string.IsNullOrEmpty(kvp.Value.TargetText) ? kvp.Value.SourceText : kvp.Value.TargetText);

            return ReplacePlaceholders(translatedText, replacements);
        }

        public static string ReplacePlaceholders(string input, Dictionary<string, string> replacements)
        {
            return PlaceholderRegex.Replace(input, match =>
            {
                string key = match.Value;
                // A placeholder with no replacement is kept as it is.
                return replacements.TryGetValue(key, out string val) ? val : key;
            });
        }

        public static List<string> ExtractPlaceholders(string input)
        {
            MatchCollection matches = PlaceholderRegex.Matches(input);

            List<string> placeholders = new List<string>();
            foreach (Match match in matches)
            {
                placeholders.Add(match.Value);
            }
            return placeholders;
        }

        /// <summary>
        /// Keys built from this format must match PlaceholderRegex. For example, 3 gives "[-_3_-]".
        /// </summary>
        public static readonly string AIWizardPlaceholderFixedExpression = "[-_{0}_-]";
        /// <summary>
        /// Matches digits only between "[-_" and "_-]".
        /// </summary>
        private static readonly Regex PlaceholderRegex = new Regex(@"\[-_\d+_-\]", RegexOptions.Compiled);

        /// <summary>
        /// Get target languages and their variants for translation for the passed text export language.
        /// </summary>
        /// <param name="translator">The translator</param>
        /// <param name="outputLanguage">Two-letter codes of translate-language used for UI client culture (Might differentiate from the document language).</param>
        /// <returns>The list of target languages</returns>
        public override List<TranslationLanguage> GetTranslationTargetLanguages(Translator translator, string outputLanguage)
        {
            // Synchronous wrapper. Failures inside the async method are caught there.
            var task = this.GetTranslationTargetLanguagesAsync(translator, outputLanguage);
            task.Wait();
            return task.Result;
        }

        /// <summary>
        /// Get target languages and their variants for translation for the passed text export language (asynchronously).
        /// </summary>
        /// <param name="translator">The translator</param>
        /// <param name="outputLanguage">Two-letter codes of translate-language used for UI client culture (Might differentiate from the document language).</param>
        /// <returns>The list of target languages</returns>
        public override async Task<List<TranslationLanguage>> GetTranslationTargetLanguagesAsync(Translator translator, string outputLanguage)
        {
            RestRequest request = null;
            try
            {
                // The list is cached for one output language. It is fetched again only when the
                // cache is empty or the output language changes.
                if ((currentTargetLanguages == null || !currentTargetLanguages.Any()) || (outputLanguage != currentOutputLanguage))
                {
                    request = WrapTargetLanguagesRestRequest(translator, outputLanguage);
                    RestResponse response = await Task.Run(() =>
                    {
                        return this.graphClient.RestClient.Execute(request);
                    });

                    // The cache and its language are updated together, and only after a successful
                    // call.
                    currentTargetLanguages = UnWrapTargetLanguagesRestResults(translator, request, response);
                    currentOutputLanguage = outputLanguage;
                }
            }
            catch (Exception e)
            {
                // On failure the error is logged and shown, and the previous cache is returned.
                // That list may be empty or belong to another output language, and nothing is
                // thrown.
                UiHelpers.LogError("Determining translation targets call failed!");
                UiHelpers.LogError(e);
                UiHelpers.ShowError("Determining translation targets call failed!" + Environment.NewLine + e.Message, FormLocation.NearCursor);
            }

            return currentTargetLanguages;
        }

        /// <summary>
        /// Wraps together a rest request.
        /// </summary>
        private RestRequest WrapTargetLanguagesRestRequest(Translator translator, string outputLanguage)
        {
            // This call is not authenticated. Accept-Language chooses the language of the returned
            // names.
            RestRequest request = new RestRequest(translator.TargetLanguagesEndpointUrl, Method.GET, -1) { Authenticate = false };
            request.AddHeader("Accept-Language", outputLanguage);

            return request;
        }

        /// <summary>
        /// Unwraps the rest response.
        /// </summary>
        /// <returns>The list of target languages</returns>
        /// <exception cref="GraphException"></exception>
        private static List<TranslationLanguage> UnWrapTargetLanguagesRestResults(Translator translator, RestRequest request, RestResponse response)
        {
            List<TranslationLanguage> targetLanguages = new List<TranslationLanguage>();

            if (response.IsSuccessful)
            {
                // Example: "translation":{"cs":{"name":"Czech","nativeName":"Čeština","dir":"ltr"},"de":{"name":"German","nativeName":"Deutsch","dir":"ltr"},"en":{"name":"English","nativeName":"English","dir":"ltr"},"fr":{"name":"French","nativeName":"Français","dir":"ltr"},"ko":{"name":"Korean","nativeName":"한국어","dir":"ltr"}}}
                foreach (KeyValuePair<string, dynamic> currentTranslation in response.Data["translation"])
                {
                    TranslationLanguage targetLanguage = new TranslationLanguage();

                    // at the moment only code and not code and Dialect 
                    targetLanguage.Code = currentTranslation.Key;

                    targetLanguage.Name = currentTranslation.Value["name"];
                    targetLanguage.NativeName = currentTranslation.Value["nativeName"];
                    targetLanguage.Direction = currentTranslation.Value["dir"];

                    targetLanguages.Add(targetLanguage);
                }
            }
            else
            {
                throw new GraphException("Rest request was not successful.", request, response);
            }

            return targetLanguages;
        }
    }
}
