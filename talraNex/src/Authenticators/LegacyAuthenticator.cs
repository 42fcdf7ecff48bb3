/*
 * Signs requests with a SharePoint Online authentication cookie obtained from a user name and a
 * SecureString password. The constructor fetches the cookie at once, and Authenticate sends it as
 * a Cookie header. An expired cookie shows up as a 403 carrying SPSessionAuthentication.
 * Reauthenticate then builds a fresh instance from the kept credentials, and that instance fetches
 * a new cookie.
 */
using System;
using System.Net;
using System.Security;
using Microsoft.SharePoint.Client;
using talraNex.Exceptions;

namespace talraNex.Authenticators
{
    public class LegacyAuthenticator : Authenticator
    {
        public string Url { get; private set; }
        public string Username { get; private set; }
        /// <summary>
        /// Kept for the whole lifetime so Reauthenticate can sign in again without asking the user.
        /// </summary>
        public SecureString SecurePassword { get; private set; }

        public LegacyAuthenticator(string url, string username, SecureString securePassword)
        {
            Url = url;
            Username = username;
            SecurePassword = securePassword;
            // The network sign-in happens here, so construction can throw anything GetToken passes
            // on.
            Token = GetToken(url, username, securePassword);
        }

        public override void Authenticate(RestRequest request)
        {
            // Replaces the base Bearer header; the cookie string is sent instead.
            request.AddHeader("Cookie", Token);
        }

        public override bool IsReauthenticationRequired(RestResponse response)
        {
            // Overrides the base 401 rule: a 401 returns false here, and a 403 counts only when
            // the header reads cookie-expired in any letter case.
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                string spSessionAuthentication = response.GetHeader("SPSessionAuthentication");

                if (spSessionAuthentication != null)
                {
                    return spSessionAuthentication.Equals("cookie-expired", StringComparison.OrdinalIgnoreCase);
                }
            }

            return false;
        }

        public override Authenticator Reauthenticate()
        {
            return new LegacyAuthenticator(Url, Username, SecurePassword);
        }

        public static string GetToken(string url, string username, SecureString securePassword)
        {
            try
            {
                // An empty password is rejected before any network call. The throw expression runs
                // inside the try, so that InvalidPasswordException reaches the catch, matches no
                // mapping and is rethrown unchanged. A null securePassword throws
                // NullReferenceException on Length, which is rethrown the same way.
                return securePassword.Length == 0
                    ? throw new InvalidPasswordException()
                    : new SharePointOnlineCredentials(username, securePassword)
                        .GetAuthenticationCookie(new Uri(url), true);
            }
            catch (Exception e)
            {
                IdentifyException(e);
                // Reached only when IdentifyException did not throw; rethrows the original
                // exception and keeps its stack trace.
                throw;
            }
        }

        public override string GetCurrentUsername()
        {
            return Username;
        }

        /// <summary>
        /// Hides the base method, so calls made inside this class, such as from GetToken, bind to
        /// this version; IdcrlException becomes InvalidPasswordException, and anything else falls
        /// through to the base mapping.
        /// </summary>
        protected static new void IdentifyException(Exception e)
        {
            switch (e)
            {
                case IdcrlException _:
                    throw new InvalidPasswordException("invalid password", e);
                default:
                    Authenticator.IdentifyException(e);
                    break;
            }
        }
    }
}
