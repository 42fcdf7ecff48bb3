using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RestSharp;
using RestSharp.Authenticators;
using talraNex.Authenticators;
using talraNex.Exceptions;

namespace talraNex
{
    /// <summary>
    /// Carries one busy response to IncrementalRetry handlers; only Cancel can be changed by a
    /// handler.
    /// </summary>
    public class IncrementalRetryEventArgs : EventArgs
    {
        public IRestRequest Request { get; private set; }
        public IRestResponse Response { get; private set; }
        public int Attempt { get; private set; }
        /// <summary>
        /// Seconds to wait before the next attempt, taken from Retry-After or from the backoff.
        /// </summary>
        public int RetryAfter { get; private set; }
        /// <summary>
        /// Only true stops retrying; null and false both let it go on.
        /// </summary>
        public bool? Cancel { get; set; }

        public IncrementalRetryEventArgs(IRestRequest request, IRestResponse response, int attempt, int retryAfter)
        {
            Request = request;
            Response = response;
            Attempt = attempt;
            RetryAfter = retryAfter;
        }
    }

    /// <summary>
    /// The IncrementalRetryRestClient allows for retrying the request when recevinig a HTTP status 429 or 503 and waiting according to the response header "Retry-After".
    /// The HTTP statuses to detect are 429 (Too Many Requests) and 503 (Service Unavailable).
    /// Event handler can be specified in order to have control over the retry behaviour.
    /// </summary>
    /// <example>
    /// <code>
    /// var client = new IncrementalRetryRestClient("Base URL");
    /// client.IncrementalRetry += MyHandlerMethod;
    /// 
    /// private static void MyHandlerMethod(object sender, IncrementalRetryEventArgs e)
    /// {
    ///     Debug.WriteLine("Client is retrying the following time because it received a 429 or 503:");
    ///     Debug.WriteLine(((IncrementalRetryRestClient)sender).RetryCount.ToString());
    ///     Debug.WriteLine("Note that the app waits according to the Retry-After header before the next call.");
    /// }
    /// </code>
    /// </example>
    public class IncrementalRetryRestClient : RestClient
    {
        public event EventHandler<IncrementalRetryEventArgs> IncrementalRetry;
        /// <summary>
        /// Number of retries when receiving 429 or 503
        /// </summary>
        public int RetryCount = 10;
        /// <summary>
        /// The exponential back off of when retries should issue
        /// </summary>
        public int BackoffInterval = 2;
        /// <summary>
        /// Whether or not to retry
        /// </summary>
        public bool Retry = true;

        /// <summary>
        /// Class extends the RestClient class with increment retry ability based on Http status 429 and 503
        /// </summary>
        public IncrementalRetryRestClient()
        {
        }

        /// <summary>
        /// Class extends the RestClient class with increment retry ability based on Http status 429 and 503
        /// </summary>
        /// <param name="baseUrl"></param>
        public IncrementalRetryRestClient(string baseUrl)
            : base(baseUrl)
		{
        }

        /// <summary>
        /// Class extends the RestClient class with increment retry ability based on Http status 429 and 503
        /// </summary>
        /// <param name="baseUrl"></param>
        public IncrementalRetryRestClient(Uri baseUrl)
            : base(baseUrl)
		{
        }

        /// <summary>
        /// Execute an HTTP request
        /// </summary>
        /// <typeparam name="T">Response object to deserialize</typeparam>
        /// <param name="request">Request object with authenticator attached</param>
        /// <returns>T</returns>
        public override IRestResponse<T> Execute<T>(IRestRequest request)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // Blocks the caller until the async path finishes, so the sync path gets the same
            // retry and re-sign-in handling.
            return ExecuteTaskAsync<T>(request).ConfigureAwait(false).GetAwaiter().GetResult();
#pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Async Execute an HTTP request
        /// </summary>
        /// <typeparam name="T">Response object to deserialize</typeparam>
        /// <param name="request">Request object with authenticator attached</param>
        /// <returns>T</returns>
        public override Task<IRestResponse<T>> ExecuteTaskAsync<T>(IRestRequest request)
        {
            // Counts only busy responses; the loop stops after RetryCount of them.
            var retryCount = 0;
            var backoffDelay = 1;

            while (retryCount < RetryCount)
            {
                // Result blocks the thread here, so each attempt completes before the status is
                // checked.
                var response = base.ExecuteTaskAsync<T>(request);
                var result = response.Result;

                // See if we are unauthorized
                if (result.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Only an Authenticators.Authenticator can sign in again; with any other
                    // authenticator a 401 falls through and is returned as a plain response.
                    if (Authenticator is Authenticators.Authenticator myauth)
                    {
                        Authenticator = myauth.Reauthenticate();
                        // The request is sent once more after signing in again, and that result is
                        // returned unchecked, so a second 401 or a busy answer is not retried.
                        return base.ExecuteTaskAsync<T>(request);
                    }
                }

                // See if we are too busy
                if ((result.StatusCode == (HttpStatusCode)429) || (result.StatusCode == HttpStatusCode.ServiceUnavailable))
                {
                    int retryAfterMilliseconds;
                    // A Retry-After of "5" gives 5; without a parseable header, with
                    // BackoffInterval 2, the waits go 2, 4, 8 as backoffDelay doubles. An
                    // HTTP-date header value does not parse and falls back to the backoff.
                    var retryAfter = (Int32.TryParse((result.Headers.Where(h => h.Name.Equals("Retry-After", StringComparison.OrdinalIgnoreCase)).Select(h => h.Value)).FirstOrDefault() as string, out retryAfterMilliseconds) ? retryAfterMilliseconds : backoffDelay * BackoffInterval);

                    retryCount++;
                    backoffDelay = backoffDelay * 2;

                    // Raise the incremental retry event
                    var args = new IncrementalRetryEventArgs(request, result, retryCount, retryAfter);
                    // Handlers run before the sleep, so setting Cancel here skips the wait
                    // entirely.
                    IncrementalRetry?.Invoke(this, args);

                    // Determine if we should continue retrying
                    if (!Retry) break;
#pragma warning disable IDE0031 // Use null propagation
                    if (args.Cancel != null && args.Cancel == true) break;
#pragma warning restore IDE0031 // Use null propagation
                    // retryAfter is in seconds; 5 sleeps 5000 ms on the calling thread.
                    Thread.Sleep(retryAfter * 1000);
                }
                else
                {
                    // Success, return the response
                    return response;
                }
            }

            // Reached when RetryCount busy responses came in, when Retry is false, or when a
            // handler cancels; a RetryCount of 0 or less throws before any request is sent.
            throw new BusyException(string.Format("Maximum retry attempts {0} have been attempted.", RetryCount));
        }
    }
}
