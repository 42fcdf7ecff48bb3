/*
 * Connects a Team Elements location to SharePoint. GetClient reads the provider attributes, checks
 * the connection, builds an authenticator for the configured authType, and returns a
 * SharePointClient that logs its incremental retries. MSAL-based authentication keeps its token
 * cache and account id file in the location's user folder, and the account id read from that file
 * is passed back into each new authenticator.
 */
using Alphaleonis.Win32.Filesystem;
using talraNex;
using talraNex.Authenticators;
using talraNex.Helpers;
using talraNex.SharePoint;
using telteZo.Core;
using telteZo.Helpers;
using System;
using System.Net;
using System.Security;
using System.Xml;

namespace telteZo.Modules.ElementWizard.TeamElements.Providers
{
    public class SharePointProvider : Provider
    {
        private string cacheFilePath;
        private string accountIdPath;
        /// <summary>
        /// Computed once on first use from the location's user folder.
        /// </summary>
        public string CacheFilePath
        {
            get
            {
                if (cacheFilePath == null)
                {
                    cacheFilePath = Path.Combine(TeamElementsLocation.TeamElementsUserPath, "msalcache.bin3");
                }
                return cacheFilePath;
            }
        }
        /// <summary>
        /// Lives in the same folder as the token cache.
        /// </summary>
        public string AccountIdPath
        {
            get
            {
                if (accountIdPath == null)
                {
                    accountIdPath = Path.Combine(Path.GetDirectoryName(CacheFilePath), "accountId");
                }
                return accountIdPath;
            }
        }
        private readonly string UserAgent = $"ISV|TellaNix|TeamElements/{LicenseManager.ProductVersion}";

        public SharePointProvider(XmlElement xProvider, TeamElementsLocation teamElementsLocation)
            : base(xProvider, teamElementsLocation)
        {}

        protected override Client GetClient()
        {
            string authType = GetAttribute(Xml, "authType");
            string location = GetAttribute(Xml, "location");
            // Scopes may be separated by spaces, commas or semicolons; empty entries are dropped.
            string[] scopes = GetAttribute(Xml, "scopes").Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            string clientId = GetAttribute(Xml, "clientId");
            string tenantId = GetAttribute(Xml, "tenantId");
            string username = GetAttribute(Xml, "username");
            MsalAuthenticatorOptions options = FileHelpers.ParseBool(GetAttribute(Xml, "useUPN"), false) ? MsalAuthenticatorOptions.UseUPN : MsalAuthenticatorOptions.None;
            // The stored password is decrypted into a SecureString; an empty result gives a
            // zero-length password.
            var password = new NetworkCredential("", EncryptionHelpers.Decrypt(GetAttribute(Xml, "password"), null)).SecurePassword;

            Authenticator authenticator = null;
            var accountId = MsalAuthenticator.GetAccountId(AccountIdPath);
            // The connection check runs before the auth type is examined, so it happens even when
            // the type is unsupported.
            SharePointClient.CheckConnection(location, 5000);

            string productName = "EE - Team Elements - " + TeamElementsLocation.Name;
            // WebAccountManager and IntegratedWindows add their flag to the useUPN option;
            // Interactive uses that option alone. Matching is case-sensitive.
            switch (authType)
            {
                case "WebAccountManager":
                    authenticator = new MsalAuthenticator(tenantId, clientId, scopes, CacheFilePath, AccountIdPath, accountId, productName, MsalAuthenticatorOptions.UseWAM | options);
                    break;
                case "IntegratedWindows":
                    authenticator = new MsalAuthenticator(tenantId, clientId, scopes, CacheFilePath, AccountIdPath, accountId, productName, MsalAuthenticatorOptions.UseIWA | options);
                    break;
                case "Interactive":
                    authenticator = new MsalAuthenticator(tenantId, clientId, scopes, CacheFilePath, AccountIdPath, accountId, productName, options);
                    break;
                case "Legacy":
                    authenticator = new LegacyAuthenticator(location, username, password);
                    break;
                case "NTLM":
                    // Explicit NTLM credentials are used only when both a non-blank username and a
                    // non-empty password exist; otherwise the parameterless authenticator is
                    // built.
                    if (!string.IsNullOrWhiteSpace(username) && password.Length > 0)
                    {
                        authenticator = new NtlmAuthenticator(username, EncryptionHelpers.Decrypt(GetAttribute(Xml, "password"), null));
                    }
                    else
                    {
                        authenticator = new NtlmAuthenticator();
                    }
                    break;
                default:
                    // Any other authType, including an empty one, throws.
                    throw new talraNex.SharePoint.Exceptions.SharePointException("Authentication type is not supported");

            }
            var client = new SharePointClient(authenticator, location, UserAgent, '\\', 10000);
            // Each new client subscribes this handler, so every retry is written to the location's
            // log.
            client.RestClient.IncrementalRetry += RestClient_IncrementalRetry;
            return client;
        }

        private void RestClient_IncrementalRetry(object sender, IncrementalRetryEventArgs e)
        {
            TeamElementsLocation.Log($"Incremental retry attempt {e.Attempt} after {e.RetryAfter} seconds.");
        }
    }

}
