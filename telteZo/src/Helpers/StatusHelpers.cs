using System;
using System.Text;
using System.Threading;
using telteZo.Core;

namespace telteZo.Helpers
{
    /// <summary>
    /// Status messages of background work (e.g. sync) for the vendor's "status" service. They are
    /// sent on a worker thread, so the caller never waits for the network.
    /// </summary>
    public static class StatusHelpers
    {
        private const string SERVICE_STATUS = "status";

        public static void SendInfo(string category, string id, string message)
        {
            Send("info", category, id, message, null);
        }

        /// <summary>
        /// Not sent when the user has turned error reports off (setting noErrorReport).
        /// </summary>
        public static void SendError(string category, string id, string message, Exception exception)
        {
            if (Settings.Read("noErrorReport", false))
            {
                return;
            }

            Send("error", category, id, message, exception);
        }

        private static void Send(string type, string category, string id, string message, Exception exception)
        {
            var data = new StringBuilder(LicenseManager.UserData);
            data.Append("&type=").Append(type);
            data.Append("&category=").Append(WebHelpers.UrlEncode(category));
            data.Append("&id=").Append(WebHelpers.UrlEncode(id));
            data.Append("&message=").Append(WebHelpers.UrlEncode(message));
            if (exception != null)
            {
                data.Append("&exception=").Append(WebHelpers.UrlEncode(exception.ToString()));
            }

            ThreadPool.QueueUserWorkItem(_ => WebHelpers.HttpPost(SERVICE_STATUS, data.ToString(), true));
        }
    }
}
