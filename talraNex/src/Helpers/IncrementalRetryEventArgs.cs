/*
 * Carries one retry step to event handlers: request, response, attempt number and RetryAfter are
 * fixed at construction, while Cancel stays open for handlers to set.
 */
using System;

namespace talraNex.Helpers
{
    public class IncrementalRetryEventArgs : EventArgs
    {
        public RestRequest Request { get; private set; }
        public RestResponse Response { get; private set; }
        public int Attempt { get; private set; }
        public int RetryAfter { get; private set; }

        /// <summary>
        /// Nullable, so a handler that never touches it can be told apart from one that sets false.
        /// </summary>
        public bool? Cancel { get; set; }

        public IncrementalRetryEventArgs(RestRequest request, RestResponse response, int attempt, int retryAfter)
        {
            Request = request;
            Response = response;
            Attempt = attempt;
            RetryAfter = retryAfter;
        }
    }
}
