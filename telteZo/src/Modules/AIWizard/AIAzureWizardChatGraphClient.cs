/*
 * Sends a chat request through the shared GraphClient REST client as one blocking, non-streamed
 * call. The constructor fixes the endpoint once. Each AskCoreAsync call builds the body with the
 * base class helper, executes it, checks the status and extracts the choices. It then logs timing
 * and token usage.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using talraNex;
using talraNex.Graph;
using talraNex.Graph.Exceptions;

namespace telteZo.Modules.AIWizard
{
    public class AIAzureWizardChatGraphClient : AIAzureWizardChatClient
    {
        private readonly GraphClient graphClient;

        public AIAzureWizardChatGraphClient(GraphClient graphClient, AIWizardSettings aiWizardSettings, bool logUsage = false, int timeOut=10_000) : base(aiWizardSettings, logUsage, timeOut)
        {
            this.graphClient = graphClient;
            // Formats the endpoint once from settings. Later settings changes do not affect this
            // instance.
            this.restUrl = BuildRestUrl(restUrlSchema);
        }

        protected override Task<List<string>> AskCoreAsync(
            AIWizardRequest aiWizardRequest,
            CancellationToken cancellationToken)
        {
            // Three timestamps separate request time from parsing time for LogUsageIfRequired.
            DateTime requestSent = DateTime.Now;
            RestRequest request = WrapWizardRestRequest(aiWizardRequest);
            cancellationToken.ThrowIfCancellationRequested();
            // Execute blocks, and the token is checked only before and after it. A cancel during
            // the call takes effect only once the response arrives or the request times out.
            RestResponse restResponse = graphClient.RestClient.Execute(request);
            cancellationToken.ThrowIfCancellationRequested();
            DateTime requestFinished = DateTime.Now;
            
            if (!restResponse.IsSuccessful)
            {
                // A non-success status throws with the request and response attached. Nothing is
                // parsed in that case.
                throw new GraphException("Rest request was not successful.", request, restResponse);
            }
            
            AIWizardResult aiWizardResult = ExtractChatResult(restResponse.Data);
            DateTime readDataFinished = DateTime.Now;
            LogUsageIfRequired("Chat-Graph-Buffered", aiWizardResult, requestSent, requestFinished, readDataFinished);

            // Completed, non-streaming request. No cancellation here anymore.
            return Task.FromResult(aiWizardResult.Results);
        }

        private RestRequest WrapWizardRestRequest(AIWizardRequest aiWizardRequest)
        {
            // The authenticated user's name goes into the body's user field.
            dynamic customBodyObject = GetRequestBody(aiWizardRequest, graphClient.Authenticator.GetCurrentUsername());

            RestRequest request = new RestRequest(restUrl, Method.POST)
            {
                Timeout = timeOut
            };

            request.AddJsonBody(customBodyObject, "application/json");
            return request;
        }
    }
}
