using System;
using System.Net;
using System.Threading;
using Microsoft.SharePoint.Client;

namespace telteZo.Helpers
{
    /// <summary>
    /// SharePoint access through the client object model, with retries while the server asks to
    /// slow down (HTTP 429 or 503).
    /// </summary>
    public static class SharePointHelpers
    {
        private const int MAX_ATTEMPTS = 5;

        /// <summary>
        /// Opens the folder at <paramref name="url"/> (a full folder URL) with NTLM or SharePoint
        /// Online credentials.
        /// </summary>
        public static Folder GetFolder(string url, string user, string password, bool useNtlm)
        {
            var uri = new Uri(url);
            ICredentials credentials;
            if (useNtlm)
            {
                credentials = string.IsNullOrEmpty(user) ? CredentialCache.DefaultNetworkCredentials : new NetworkCredential(user, password);
            }
            else
            {
                credentials = new SharePointOnlineCredentials(user, new NetworkCredential("", password).SecurePassword);
            }

            Uri webUrl;
            using (var probe = new ClientContext(uri.GetLeftPart(UriPartial.Authority)) { Credentials = credentials })
            {
                webUrl = Web.WebUrlFromFolderUrlDirect(probe, uri);
            }

            var context = new ClientContext(webUrl.ToString()) { Credentials = credentials };
            var folder = context.Web.GetFolderByServerRelativeUrl(Uri.UnescapeDataString(uri.AbsolutePath));
            context.Load(folder);
            ExecuteQueryWithIncrementalRetry(context);
            return folder;
        }

        public static void ExecuteQueryWithIncrementalRetry(ClientContext context)
        {
            Retry(() =>
            {
                context.ExecuteQuery();
                return true;
            });
        }

        public static FileInformation OpenBinaryDirectWithIncrementalRetry(ClientContext context, string serverRelativeUrl)
        {
            return Retry(() => File.OpenBinaryDirect(context, serverRelativeUrl));
        }

        /// <summary>
        /// Runs the call again after the server's Retry-After seconds (or 2, 4, 8… seconds) while it
        /// answers 429 or 503, at most <see cref="MAX_ATTEMPTS"/> times.
        /// </summary>
        private static T Retry<T>(Func<T> call)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return call();
                }
                catch (WebException ex) when (attempt < MAX_ATTEMPTS && ex.Response is HttpWebResponse response
                    && ((int)response.StatusCode == 429 || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                {
                    var seconds = int.TryParse(response.Headers["Retry-After"], out var retryAfter) ? retryAfter : 1 << attempt;
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                }
            }
        }
    }
}
