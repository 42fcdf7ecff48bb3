// Stands in for Microsoft.SharePoint.Client.SharePointOnlineCredentials (CSOM). The online sign-in
// service can't be had here: the user name and password go to the site's /_vti_bin/idcrl.svc/ as
// basic credentials, and the SPOIDCRL cookie the site sets is the authentication cookie.
using System;
using System.Net;
using System.Security;

namespace Microsoft.SharePoint.Client
{
    public class SharePointOnlineCredentials
    {
        private readonly NetworkCredential credential;

        public SharePointOnlineCredentials(string username, SecureString password)
        {
            credential = new NetworkCredential(username, password);
        }

        /// <summary>
        /// Returns "SPOIDCRL=..." for the site; a refusal throws IdcrlException, or returns null
        /// when throwOnFailure is false.
        /// </summary>
        public string GetAuthenticationCookie(Uri url, bool throwOnFailure = false)
        {
            var request = (HttpWebRequest)WebRequest.Create(new Uri(url, url.AbsolutePath.TrimEnd('/') + "/_vti_bin/idcrl.svc/"));
            request.Credentials = credential;
            request.PreAuthenticate = true;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    string cookie = response.Headers[HttpResponseHeader.SetCookie];
                    if (cookie != null && cookie.StartsWith("SPOIDCRL=", StringComparison.Ordinal))
                        return cookie.Split(';')[0];
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                ex.Response.Close();
                if (throwOnFailure) throw new IdcrlException($"The sign-in at '{url}' was refused.", ex);
                return null;
            }
            if (throwOnFailure) throw new IdcrlException($"'{url}' set no authentication cookie.");
            return null;
        }
    }
}
