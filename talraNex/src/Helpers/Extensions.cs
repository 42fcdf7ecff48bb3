/*
 * Turns the Begin/End asynchronous pattern of WebRequest into blocking calls with a time limit:
 * both public extensions hand their request's Begin and End methods to one private helper, which
 * starts the operation, waits on its handle and then completes it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace talraNex.Helpers
{
    public static class Extensions
    {

        public static Stream GetRequestStreamWithTimeout(this WebRequest request, int? millisecondsTimeout = null)
        {
            // A null timeout falls back to the request's own Timeout property, so passing 5000
            // overrides it for this call only.
            return AsyncToSyncWithTimeout(request.BeginGetRequestStream, request.EndGetRequestStream, millisecondsTimeout ?? request.Timeout);
        }

        public static WebResponse GetResponseWithTimeout(this HttpWebRequest request, int? millisecondsTimeout = null)
        {
            return AsyncToSyncWithTimeout(request.BeginGetResponse, request.EndGetResponse, millisecondsTimeout ?? request.Timeout);
        }

        private static T AsyncToSyncWithTimeout<T>(Func<AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, T> end, int millisecondsTimeout)
        {
            // Begun off the caller's synchronization context: under Mono the request goes on there, and the wait below blocks it.
            var iar = System.Threading.Tasks.Task.Run(() => begin(null, null)).GetAwaiter().GetResult();
            // WaitOne returns false once the limit passes without completion; a value of -1 waits
            // indefinitely.
            if (!iar.AsyncWaitHandle.WaitOne(millisecondsTimeout))
            {
                var timeoutEx = new TimeoutException();
                throw new WebException(timeoutEx.Message, timeoutEx, WebExceptionStatus.Timeout, null);
            }

            // End is reached only after the handle is signalled, so it does not block here.
            return end(iar);
        }
    }
}
