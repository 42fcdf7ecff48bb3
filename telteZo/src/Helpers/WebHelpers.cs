using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using telteZo.Core;
using telteZo.Resources;

namespace telteZo.Helpers
{
    /// <summary>
    /// Requests to the vendor's web services (activate, update, usage, reporterror, newsletter,
    /// info). The services live under the base URL of the "serviceUrl" setting; without it no
    /// request is made and every call ends as if the server could not be reached.
    /// </summary>
    public static class WebHelpers
    {
        private const int TIMEOUT = 30000;
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Helpers.WebHelpers));

        /// <summary>
        /// Posts <paramref name="data"/> to the service and returns the trimmed reply text; an HTTP
        /// error reply also returns its text. Returns <c>null</c> when no response was received,
        /// after showing the error unless <paramref name="silent"/>.
        /// </summary>
        public static string HttpPost(string service, string data, bool silent, string contentType = "application/x-www-form-urlencoded")
        {
            var baseUrl = Settings.Read("serviceUrl", "", true);
            try
            {
                if (baseUrl.Length == 0)
                {
                    throw new WebException("No service URL configured", WebExceptionStatus.NameResolutionFailure);
                }

                var request = (HttpWebRequest)WebRequest.Create(FileHelpers.CombinePathOrUrl(baseUrl, service));
                request.Method = "POST";
                request.ContentType = contentType;
                request.Timeout = TIMEOUT;
                var body = Encoding.UTF8.GetBytes(data ?? "");
                request.ContentLength = body.Length;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }

                using (var response = request.GetResponse())
                {
                    return ReadResponse(response);
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                UiHelpers.LogError($"{service}: {ex.Message}");
                using (var response = ex.Response)
                {
                    return ReadResponse(response);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError($"{service}: {ex.Message}");
                if (!silent)
                {
                    UiHelpers.ShowError(string.Format(resources.GetString("HttpPost_Error"), ex.Message), FormLocation.NearCursor);
                }

                return null;
            }
        }

        public static string UrlEncode(string text)
        {
            return HttpUtility.UrlEncode(text ?? "");
        }

        public static string HtmlToPlainText(string html)
        {
            return HtmlHelpers.HtmlToPlainText(html);
        }

        private static string ReadResponse(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd().Trim();
            }
        }
    }
}
