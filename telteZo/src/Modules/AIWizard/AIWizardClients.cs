/*
 * Sends an AI wizard request to a chat or responses endpoint and returns the answer text as a list
 * of strings. Two clients post over a raw HttpClient with a bearer token: one reads the whole JSON
 * reply at once, and the other reads a server-sent-event stream line by line, appending tokens and
 * retrying on statuses that IsRetryableStatus accepts. The third posts synchronously through a
 * GraphClient's RestClient. Each client fixes its URL in the constructor, builds the body with
 * GetRequestBody, extracts the result with base helpers and reports three timestamps to
 * LogUsageIfRequired.
 */
using talraNex;
using talraNex.Authenticators;
using talraNex.Exceptions;
using talraNex.Graph;
using talraNex.Graph.Exceptions;
using talraNex.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace telteZo.Modules.AIWizard
{
    public class AIAzureWizardChatHttpBufferedClient : AIAzureWizardChatClient
    {
        readonly HttpClient httpClient;
        /// <summary>
        /// Not readonly, because a 401 response replaces it with the authenticator returned by
        /// Reauthenticate.
        /// </summary>
        Authenticator authenticator;

        public AIAzureWizardChatHttpBufferedClient(HttpClient httpClient, Authenticator authenticator, AIWizardSettings aiWizardSettings,
            bool logUsage = false, int timeOut = 10000) : base(aiWizardSettings, logUsage, timeOut)
        {
            this.httpClient = httpClient;
            this.authenticator = authenticator;

            // The URL is computed once from the base's restUrlSchema, and every request reuses it.
            restUrl = BuildRestUrl(restUrlSchema);
        }

        protected override async Task<List<string>> AskCoreAsync(AIWizardRequest aiWizardRequest, CancellationToken cancellationToken)
        {
            // The body is serialized once so that the retry after reauthentication sends exactly
            // the same text.
            var requestBody = GetRequestBody(aiWizardRequest, authenticator.GetCurrentUsername());
            var requestBodyStr = SimpleJson.SimpleJson.SerializeObject(requestBody);

            cancellationToken.ThrowIfCancellationRequested();

            DateTime startProcessing = DateTime.Now;

            HttpResponseMessage response = await SendRequestAsync(requestBodyStr, cancellationToken);

            // Only one retry follows a 401; a second 401 falls through to the failure branch below
            // and throws.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The field is replaced so that SendRequestAsync and any later call read the new
                // Token.
                authenticator = authenticator.Reauthenticate();
                response = await SendRequestAsync(requestBodyStr, cancellationToken);
            }

            // The body is read before the status check so that an error message can include it.
            var content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                dynamic parsed = SimpleJson.SimpleJson.DeserializeObject(content);
                // If the error body parses to a map with an "error" key, that value becomes the
                // message; otherwise the raw body text is used.
                string err = parsed != null && ((IDictionary<string, object>)parsed).ContainsKey("error") ? parsed["error"]?.ToString() : content;
                throw new HttpServerException($"Http Server Error: {(int)response.StatusCode} - {response.StatusCode}: {err}");
            }

            // Splits the time spent on the request from the time spent extracting the result.
            DateTime endProcessing = DateTime.Now;

            var result = SimpleJson.SimpleJson.DeserializeObject(content);

            var aiWizardResult = ExtractChatResult(result);

            DateTime endConsuming = DateTime.Now;
            LogUsageIfRequired("Chat-Http-Buffered", aiWizardResult, startProcessing, endProcessing, endConsuming);

            return aiWizardResult.Results;
        }

        async Task<HttpResponseMessage> SendRequestAsync(string requestBodyStr, CancellationToken cancellationToken)
        {
            // A new message is built for each send because an HttpRequestMessage cannot be sent
            // twice, and the token is read here so that a reauthentication takes effect.
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, restUrl);
            httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authenticator.Token);
            httpRequestMessage.Content = new StringContent(requestBodyStr, Encoding.UTF8, "application/json");

            return await httpClient.SendAsync(httpRequestMessage, cancellationToken);
        }

        /// <summary>
        /// Returns the parsed value, or 0 when the key is missing, the value is null or its text
        /// does not parse; for example "42" gives 42 and "abc" gives 0.
        /// </summary>
        long GetLong(IDictionary<string, object> map, string key)
        {
            if (map.TryGetValue(key, out object value) && value != null && long.TryParse(value.ToString(), out long l))
                return l;
            return 0;
        }

    }

    public class AIAzureWizardChatHttpStreamedClient : AIAzureWizardChatClient
    {
        readonly HttpClient httpClient;
        Authenticator authenticator;

        public AIAzureWizardChatHttpStreamedClient(HttpClient httpClient, Authenticator authenticator, AIWizardSettings aiWizardSettings,
            bool logUsage = false, int timeOut = 10000) : base(aiWizardSettings, logUsage, timeOut)
        {
            this.httpClient = httpClient;
            this.authenticator = authenticator;

            restUrl = BuildRestUrl(restUrlSchema);
        }

        protected override async Task<List<string>> AskCoreAsync(AIWizardRequest aiWizardRequest, CancellationToken cancellationToken)
        {
            StringBuilder completeResponse = new StringBuilder();
            // Up to RetryCount + 1 = 11 attempts are made; backoff doubles after each retryable
            // reply, so the suggested delay passed to GetRetryDelay runs 2, 4, 8, 16 and so on.
            int RetryCount = 10;
            int BackoffInterval = 2;
            int attempt = 1;
            int backoff = 1;
            var requestBody = GetRequestBody(aiWizardRequest, authenticator.GetCurrentUsername());
            var requestBodyStr = SimpleJson.SimpleJson.SerializeObject(requestBody);

            cancellationToken.ThrowIfCancellationRequested();

            DateTime startProcessing = DateTime.Now;

            while (attempt <= RetryCount + 1)
            {
                var response = await SendStreamingRequestAsync(httpClient, authenticator.Token, requestBodyStr, cancellationToken);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    authenticator = authenticator.Reauthenticate();
                    // As in the buffered client, a 401 gets one resend with the new token before
                    // the status is checked further.
                    response = await SendStreamingRequestAsync(httpClient, authenticator.Token, requestBodyStr, cancellationToken);
                }

                if (IsRetryableStatus(response.StatusCode))
                {
                    TimeSpan actualDelay = GetRetryDelay(response, backoff * BackoffInterval);

                    // The last attempt never waits; attempt then becomes 12, the loop ends and the
                    // method throws.
                    if (attempt < RetryCount + 1 && actualDelay.TotalMilliseconds > 0)
                    {
                        // The next attempt number is announced with a delay of at least 1 second
                        // (0.4 s is reported as 1), and the call with zeros follows the wait.
                        RaiseIncrementalRetry(attempt + 1, Math.Max(1, (int)actualDelay.TotalSeconds));
                        LogHelpers.Log($"Retrying in {actualDelay.TotalSeconds}s until start of attempt {attempt + 1} ...");
                        await Task.Delay(actualDelay, cancellationToken);
                        RaiseIncrementalRetry(0, 0);
                    }

                    attempt++;
                    backoff *= 2;
                    continue;
                }

                if (!response.IsSuccessStatusCode)
                {
                    var errorContent = await response.Content.ReadAsStringAsync();
                    throw new HttpRequestException($"Http Server Error: {(int)response.StatusCode} - {response.StatusCode}: {errorContent}");
                }

                // Marks the start of stream reading and becomes the middle timestamp in the usage
                // log.
                DateTime startResultReading = DateTime.Now;

                object lastParsed = null;

                using (Stream stream = await response.Content.ReadAsStreamAsync())
                using (StreamReader reader = new StreamReader(stream))
                {
                    // Lines that TryExtractSseJsonLine rejects or that fail to deserialize are
                    // skipped, and "[DONE]" ends reading early.
                    while (!reader.EndOfStream)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var streamResponse = await reader.ReadLineAsync();
                        if (!TryExtractSseJsonLine(streamResponse, out string jsonStr))
                            continue;

                        if (jsonStr == "[DONE]")
                            break;

                        if (!TryDeserializeJson(jsonStr, out object parsed))
                            continue;
                        // Only the final parsed chunk is kept, and it is the one ExtractChatResult
                        // receives.
                        lastParsed = parsed;
                        TryAppendChatStreamTokens(parsed, completeResponse);
                    }
                }

                AIWizardResult aiWizardResult = null;
                // If no chunk parsed, aiWizardResult stays null when passed to logging, and the
                // returned text may be empty.
                if (lastParsed != null)
                {
                    aiWizardResult = ExtractChatResult(lastParsed);
                    // A single chunk holds only a fragment, so Results is replaced with the full
                    // accumulated text.
                    aiWizardResult.Results = new List<string>() { completeResponse.ToString() };
                }

                DateTime endResultReading = DateTime.Now;
                LogUsageIfRequired("Chat-Http-Streamed", aiWizardResult, startProcessing, startResultReading, endResultReading);

                // The method returns on the first successful, non-retryable response.
                return new List<string>() { completeResponse.ToString() };
            }

            // Reached only when every attempt got a retryable status.
            throw new Exception($"Maximum attempts ({RetryCount + 1}) have been processed.");
        }
    }

    public class AIAzureWizardResponsesGraphClient : AIAzureWizardResponsesClient
    {
        readonly GraphClient graphClient;

        public AIAzureWizardResponsesGraphClient(GraphClient graphClient, AIWizardSettings aiWizardSettings, bool logUsage = false, int timeOut = 10000) : base(aiWizardSettings, logUsage, timeOut)
        {
            this.graphClient = graphClient;
            restUrl = BuildRestUrl(restUrlSchema);
        }

        /// <summary>
        /// Not async: Execute blocks the calling thread, and cancellation is checked only before
        /// and after it.
        /// </summary>
        protected override Task<List<string>> AskCoreAsync(AIWizardRequest request, CancellationToken ct)
        {
            DateTime startProcessing = DateTime.Now;

            var requestBody = GetRequestBody(request, graphClient.Authenticator.GetCurrentUsername(), false);

            // The request timeout comes from the timeOut passed to the base constructor.
            var restRequest = new RestRequest(restUrl, Method.POST, -1) { Timeout = timeOut };

            restRequest.AddJsonBody(requestBody, "application/json");

            ct.ThrowIfCancellationRequested();
            var response = graphClient.RestClient.Execute(restRequest);
            ct.ThrowIfCancellationRequested();

            DateTime endProcessing = DateTime.Now;

            // Failure throws a GraphException that carries both the request and the response.
            if (!response.IsSuccessful)
                throw new GraphException("Rest request was not successful.", restRequest, response);

            AIWizardResult aiWizardResult = ExtractResponsesResult(response.Data);

            DateTime endConsuming = DateTime.Now;
            LogUsageIfRequired("Responses-Graph-Buffered", aiWizardResult, startProcessing, endProcessing, endConsuming);

            // The synchronous result is wrapped in a completed task to satisfy the async override.
            return Task.FromResult(aiWizardResult.Results);
        }
    }
}
