/*
 * Sends one non-streamed POST to the Responses endpoint and returns the reply text. AskCoreAsync
 * serializes the body once and sends it. On 401 it reauthenticates and resends once; any other
 * non-success status throws HttpRequestException. The reply is then parsed, run through
 * ExtractResponsesResult, and timed for the usage log.
 */
using talraNex.Authenticators;
using talraNex.Helpers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// AI Wizard client for the Azure OpenAI Responses API (/openai/v1/responses) in <b>buffered</b> (non-streaming) mode.
    /// The entire response is received before returning.
    /// </summary>
    public class AIAzureWizardResponsesHttpBufferedClient : AIAzureWizardResponsesClient
    {
        /// <summary>
        /// This field is not readonly because Reauthenticate replaces the instance, and later calls
        /// use the new one.
        /// </summary>
        private Authenticator authenticator;
        private readonly HttpClient httpClient;

        public AIAzureWizardResponsesHttpBufferedClient(
            HttpClient httpClient,
            Authenticator authenticator,
            AIWizardSettings aiWizardSettings,
            bool logUsage = false,
            int timeOut = 10000)
            : base(aiWizardSettings, logUsage, timeOut)
        {
            this.httpClient = httpClient;
            this.authenticator = authenticator;
            // restUrl must be set here, because SendRequestAsync posts to it.
            this.restUrl = BuildRestUrl(restUrlSchema);
        }

        protected override async System.Threading.Tasks.Task<List<string>> AskCoreAsync(
            AIWizardRequest request,
            System.Threading.CancellationToken ct)
        {
            // With stream set to false, the whole reply arrives as a single JSON document.
            var requestBody = GetRequestBody(request, authenticator.GetCurrentUsername(), false);
            var requestBodyStr = SimpleJson.SimpleJson.SerializeObject(requestBody);

            // Cancellation is checked after serialization and before any network call.
            ct.ThrowIfCancellationRequested();

            var startProcessing = DateTime.Now;
            var response = await SendRequestAsync(requestBodyStr, ct);

            // Re-authenticate once if the token has expired
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // There is only one resend; a second 401 reaches the non-success throw below.
                authenticator = authenticator.Reauthenticate();
                response = await SendRequestAsync(requestBodyStr, ct);
            }

            // The body is read before the status check so an error's body appears in the exception
            // message.
            var responseContent = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException(
                    $"Http Server Error: {(int)response.StatusCode} - {response.StatusCode}: {responseContent}");
            }

            // These timestamps split the elapsed time into waiting for the reply and parsing it,
            // for the usage log.
            var startFinalResult = DateTime.Now;
            var parsed = SimpleJson.SimpleJson.DeserializeObject(responseContent);
            var result = ExtractResponsesResult(parsed);
            var endProcessing = DateTime.Now;

            LogUsageIfRequired("Responses-Http-Buffered", result, startProcessing, startFinalResult, endProcessing);

            // The list holds at most one string, or none when no text was found.
            return result.Results;
        }

        private async System.Threading.Tasks.Task<HttpResponseMessage> SendRequestAsync(
            string requestBodyStr,
            System.Threading.CancellationToken cancellationToken)
        {
            // A new HttpRequestMessage is built per send because HttpClient refuses to send the
            // same message twice. The token is read at send time, so the resend after
            // reauthentication carries the new token.
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, restUrl);
            httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authenticator.Token);
            httpRequestMessage.Content = new StringContent(requestBodyStr, Encoding.UTF8, "application/json");
            return await httpClient.SendAsync(httpRequestMessage, cancellationToken);
        }
    }
}
