/*
 * Sends a streaming POST to the Responses endpoint, reads the reply as server-sent event lines,
 * raises each token and accumulates the full text. Retryable statuses are retried up to retryCount
 * more times with a growing backoff. A 401 triggers a reauthentication and resend within each
 * attempt, and any other failure throws. Usage for the log comes from the last event parsed. The
 * accumulated text is returned as a one-entry list.
 */
using talraNex.Authenticators;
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
    /// <summary>
    /// AI Wizard client for the Azure OpenAI Responses API (/openai/v1/responses) in <b>streamed</b> (SSE) mode.
    /// Tokens are emitted via <see cref="AIAzureWizardClient.TokenReceived"/> as they arrive; the complete
    /// text is returned when the stream ends.
    /// </summary>
    public class AIAzureWizardResponsesHttpStreamedClient : AIAzureWizardResponsesClient
    {
        private readonly HttpClient httpClient;
        /// <summary>
        /// This field is not readonly because Reauthenticate replaces the instance on a 401.
        /// </summary>
        private Authenticator authenticator;

        public AIAzureWizardResponsesHttpStreamedClient(
            HttpClient httpClient,
            Authenticator authenticator,
            AIWizardSettings aiWizardSettings,
            bool logUsage = false,
            int timeOut = 10000)
            : base(aiWizardSettings, logUsage, timeOut)
        {
            this.httpClient = httpClient;
            this.authenticator = authenticator;
            this.restUrl = BuildRestUrl(restUrlSchema);
        }

        protected override async Task<List<string>> AskCoreAsync(
            AIWizardRequest aiWizardRequest,
            CancellationToken cancellationToken)
        {
            StringBuilder completeResponse = new StringBuilder();

            // A retryCount of 10 allows 11 attempts. backoff * backoffInterval gives 2, 4, 8 and
            // so on, and that value is passed to GetRetryDelay with each response.
            int retryCount = 10;
            int backoffInterval = 2;
            int attempt = 1;
            int backoff = 1;

            // The body is built and serialized once, then reused unchanged by every attempt.
            var requestBody = GetRequestBody(aiWizardRequest, authenticator.GetCurrentUsername(), true);
            var requestBodyStr = SimpleJson.SimpleJson.SerializeObject(requestBody);

            cancellationToken.ThrowIfCancellationRequested();

            var startProcessing = DateTime.Now;

            while (attempt <= retryCount + 1)
            {
                // The token is read on each attempt, so a refreshed token is used from then on.
                var response = await SendStreamingRequestAsync(httpClient, authenticator.Token, requestBodyStr, cancellationToken);

                // Re-authenticate once if the token has expired
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Reauthentication can happen on every attempt, not just once overall.
                    authenticator = authenticator.Reauthenticate();
                    response = await SendStreamingRequestAsync(httpClient, authenticator.Token, requestBodyStr, cancellationToken);
                }

                // Determine retry
                if (IsRetryableStatus(response.StatusCode))
                {
                    var delay = GetRetryDelay(response, backoff * backoffInterval);
                    // No wait follows the last attempt, and a zero delay skips the wait but still
                    // uses up an attempt. For example, a retryable status on attempt 11 moves
                    // attempt to 12, the loop ends, and the final exception is thrown.
                    if (attempt < retryCount + 1 && delay.TotalMilliseconds > 0)
                    {
                        // This reports the next attempt number and the delay in whole seconds, at
                        // least 1; it is called again with zeros once the wait ends.
                        RaiseIncrementalRetry(attempt + 1, Math.Max(1, (int)delay.TotalSeconds));
                        LogHelpers.Log($"Retrying in {delay.TotalSeconds}s until start of attempt {attempt + 1} ...");
                        await Task.Delay(delay, cancellationToken);
                        RaiseIncrementalRetry(0, 0);
                    }
                    attempt++;
                    backoff *= 2;
                    continue;
                }

                // Any other failure
                if (!response.IsSuccessStatusCode)
                {
                    var errContent = await response.Content.ReadAsStringAsync();
                    throw new HttpRequestException(
                        $"Http Server Error: {(int)response.StatusCode} - {response.StatusCode}: {errContent}");
                }

                var startResultReading = DateTime.Now;
                // This keeps the last parsed event so its usage, such as from response.completed,
                // can be read after the stream closes.
                object lastParsed = null;

                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var reader = new StreamReader(stream))
                {
                    while (!reader.EndOfStream)
                    {
                        // Cancellation is checked before every line, so a long stream can be
                        // stopped between events.
                        cancellationToken.ThrowIfCancellationRequested();

                        var line = await reader.ReadLineAsync();

                        if (TryExtractSseJsonLine(line, out var jsonToken))
                        {
                            // The "[DONE]" sentinel stops reading even if more lines follow.
                            if (jsonToken == "[DONE]")
                                break;

                            // Lines that do not deserialize are skipped silently; every parsed
                            // event is offered to TryAppendResponsesStreamTokens.
                            if (TryDeserializeJson(jsonToken, out var parsed))
                            {
                                lastParsed = parsed;
                                TryAppendResponsesStreamTokens(parsed, completeResponse);
                            }
                        }
                    }
                }

                // Log usage taken from the last received event
                AIWizardResult finalResult = null;
                // If no event was parsed, finalResult stays null and that null goes to
                // LogUsageIfRequired.
                if (lastParsed != null)
                {
                    finalResult = ExtractResponsesResult(lastParsed);
                    // This replaces any extracted text with the accumulated stream, so the logged
                    // result matches what was returned.
                    finalResult.Results = new List<string> { completeResponse.ToString() };
                }

                var endProcessing = DateTime.Now;
                LogUsageIfRequired("Responses-Http-Streamed", finalResult, startProcessing, startResultReading, endProcessing);

                // The accumulated text is returned even when empty, giving a list with one empty
                // string.
                return new List<string> { completeResponse.ToString() };
            }

            // This is reached only after every attempt got a retryable status.
            throw new Exception($"Maximum attempts ({retryCount + 1}) have been processed.");
        }
    }
}
