/*
 * Wraps a REST client preset for the Microsoft Graph v1.0 endpoint and uses it to read the
 * signed-in user's group memberships and to search groups, following "@odata.nextLink" pages until
 * none is left. Sign-out either deletes the token cache and account-id files or removes accounts
 * through an MSAL public client whose user token cache is wrapped with the cache file by
 * TokenCacheWrapper. A separate probe sends a bare request to the Graph root with its own timeout.
 * Failed REST calls become ConnectionException, ForbiddenException or GraphException through
 * ExecuteRequest and CheckForBasicExceptions.
 */
using System;
using System.Net;
using System.Collections.Generic;
using Alphaleonis.Win32.Filesystem;
using Microsoft.Identity.Client;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using talraNex.Authenticators;
using talraNex.Exceptions;
using talraNex.Helpers;
using talraNex.Graph.Exceptions;

namespace talraNex.Graph
{
    public class GraphClient
    {
        // REST SERVICE CLIENT

        public RestClient RestClient { get; private set; }

        /// <summary>
        /// Null when RestClient is null.
        /// </summary>
        public Authenticator Authenticator { get { return RestClient?.Authenticator; } }
        /// <summary>
        /// The path and account properties are null unless the authenticator is an
        /// MsalAuthenticator, and callers below treat null as nothing to delete.
        /// </summary>
        public string CacheFilePath { get { return (Authenticator as MsalAuthenticator)?.CacheFilePath; } }
        public string AccountIdPath { get { return (Authenticator as MsalAuthenticator)?.AccountIdPath; } }
        public string AccountId { get { return (Authenticator as MsalAuthenticator)?.AccountId; } }


        /// <summary>
        /// Read by the instance CheckConnection. The constructor also copies it into
        /// RestClient.Timeout, but setting it later does not update the REST client.
        /// </summary>
        public int Timeout { get; set; }

        // CONSTRUCTOR

        public GraphClient(Authenticator authenticator, string userAgent, int timeout = 10000)
        {
            Timeout = timeout;
            // Setup RestClient
            this.RestClient = new RestClient();
            // Request strings start with "/" and are appended to this base, and paging strips this
            // same base from absolute next links.
            this.RestClient.BaseUrl = new Uri("https://graph.microsoft.com/v1.0");
            this.RestClient.AddDefaultHeader("Accept", "application/json");
            this.RestClient.UserAgent = userAgent;
            this.RestClient.Authenticator = authenticator;
            this.RestClient.Timeout = timeout;
        }

        // METHODS

        public void LogOut()
        {
            // The null check comes first because File.Exists is not asked about a missing path.
            if (CacheFilePath != null && File.Exists(CacheFilePath))
            {
                File.Delete(CacheFilePath);
            }
            // The account-id file is removed even when there was no cache file to delete.
            DeleteAccountId(AccountIdPath);
        }

        /// <summary>
        /// A null path or a missing file makes this a no-op.
        /// </summary>
        private static void DeleteAccountId(string accountIdPath)
        {
            if (accountIdPath != null && File.Exists(accountIdPath))
            {
                File.Delete(accountIdPath);
            }
        }

        public void LogOutAccount(string tenantId, string clientId, string accountId)
        {
            // Unlike LogOut, a blank cache path returns without touching the account-id file.
            if (string.IsNullOrWhiteSpace(CacheFilePath))
            {
                return;
            }
            LogOutAccount(tenantId, clientId, CacheFilePath, AccountIdPath, accountId);
        }

        public static void LogOutAccount(string tenantId, string clientId, string cacheFilePath, string accountIdPath, string accountId)
        {
            // A blank id returns before any MSAL work and leaves the account-id file in place.
            if (string.IsNullOrWhiteSpace(accountId))
            {
                return;
            }
            var app = PublicClientApplicationBuilder.Create(clientId)
                .WithTenantId(tenantId)
                .Build();
            // The wrapper is built from the app's user token cache and the cache file path, and it
            // stays alive across both the lookup and the removal.
            using (var wrapper = new TokenCacheWrapper(app.UserTokenCache, cacheFilePath))
            {
                // The async MSAL calls are blocked on synchronously, and GetAwaiter().GetResult()
                // rethrows the original exception rather than an AggregateException.
                IAccount account = app.GetAccountAsync(accountId).GetAwaiter().GetResult();
                app.RemoveAsync(account).GetAwaiter().GetResult();
            }
            // Reached only if the removal did not throw, so a failed removal keeps the account-id
            // file.
            DeleteAccountId(accountIdPath);
        }

        public void LogOutAllAccounts(string tenantId, string clientId)
        {
            if (string.IsNullOrWhiteSpace(CacheFilePath))
            {
                return;
            }
            LogOutAllAccounts(tenantId, clientId, CacheFilePath, AccountIdPath);
        }

        public static void LogOutAllAccounts(string tenantId, string clientId, string cacheFilePath, string accountIdPath)
        {
            var app = PublicClientApplicationBuilder.Create(clientId)
                .WithTenantId(tenantId)
                .Build();
            using (var wrapper = new TokenCacheWrapper(app.UserTokenCache, cacheFilePath))
            {
                // Each cached account is removed in turn. With an empty cache the loop does
                // nothing, and only the account-id file is deleted.
                foreach (var account in app.GetAccountsAsync().GetAwaiter().GetResult())
                {
                    app.RemoveAsync(account).GetAwaiter().GetResult();
                }
            }
            DeleteAccountId(accountIdPath);
        }

        public void CheckConnection()
        {
            // Uses the client's Timeout, 10000 ms by default, instead of the static default of
            // 5000 ms.
            CheckConnection(Timeout);
        }
        public static void CheckConnection(int timeout = 5000)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://graph.microsoft.com/v1.0");

            WebResponse response = null;
            try
            {
                var task = request.GetResponseAsync();
                // Wait returns false when the timeout passes first. The request is then aborted so
                // the pending call is cancelled before the timeout exception is thrown.
                if (!task.Wait(timeout))
                {
                    request.Abort();
                    throw new ConnectionException("CheckConnection_Timeout");
                }
                // Failures of the task surface here or in Wait as an AggregateException, which the
                // catch below inspects.
                response = task.Result;
                if (response is HttpWebResponse httpResponse)
                {
                    if (httpResponse.StatusCode != HttpStatusCode.OK)
                    {
                        throw new ConnectionException($"Unexpected response: {httpResponse.StatusDescription} ({(int)httpResponse.StatusCode})");
                    }
                }
                else
                {
                    // Any response that is not an HttpWebResponse is an error, whether it is null
                    // or of another type.
                    if (response == null)
                    {
                        throw new ConnectionException($"Response is null");
                    }
                    throw new ConnectionException($"Response is {response.GetType().Name}");
                }
            }
            catch (AggregateException aggregateEx) when (aggregateEx.InnerException is WebException webEx)
            {
                // A WebException carrying an HTTP response means the server answered. 503 is
                // swallowed and counts as reachable, and any other status throws, for example
                // "Unauthorized (401)". With no response, the WebExceptionStatus name becomes the
                // message. AggregateExceptions wrapping anything else propagate unchanged.
                var httpResponse = webEx.Response as HttpWebResponse;
                if (httpResponse != null)
                {
                    if (httpResponse.StatusCode != HttpStatusCode.ServiceUnavailable)
                    {
                        throw new ConnectionException($"{httpResponse.StatusDescription} ({(int)httpResponse.StatusCode})");
                    }
                }
                else
                {
                    throw new ConnectionException($"{webEx.Status}");
                }
            }
            finally
            {
                // The response is only assigned on the success path, so the error paths have
                // nothing to close here.
                if (response != null)
                    response.Close();
            }
        }

        public string GetCurrentUsername()
        {
            return Authenticator.GetCurrentUsername();
        }

        public static string GetUsername(string tenantId, string clientId, string cacheFilePath, string accountId)
        {
            // Returns null for a blank id, and also returns null further down when the cache holds
            // no matching account.
            if (string.IsNullOrWhiteSpace(accountId))
            {
                return null;
            }

            // Create public client with cache from file
            var app = PublicClientApplicationBuilder.Create(clientId)
                .WithTenantId(tenantId)
                .Build();
            using (var wrapper = new TokenCacheWrapper(app.UserTokenCache, cacheFilePath))
            {
                // Get account for cached user
                var account = app.GetAccountAsync(accountId).GetAwaiter().GetResult();
                return account?.Username;
            }
        }

        public List<Group> GetGroupMemberships()
        {
            string errMsg = $"GetGroupMemberships failed";
            // Asks only for the two fields the parser needs, in pages of up to 999. ExecuteRequest
            // throws on failure, so the response here is successful.
            RestResponse response = ExecuteRequest(Method.GET, $"/me/transitiveMemberOf?$select=displayName,onPremisesSecurityIdentifier&$top=999", errMsg);

            List<Group> userGroups = new List<Group>();
            AddGroupsFromJSONResponse(ref userGroups, response);

            // TryGetValue leaves null when the key is absent, and "as string" turns a non-string
            // value into null, which ends the loop.
            response.Data.TryGetValue("@odata.nextLink", out object nextLinkValue);
            string nextLink = nextLinkValue as string;
            while (response.StatusCode == System.Net.HttpStatusCode.OK && nextLink != null)
            {
                response = ExecuteRequest(Method.GET, nextLink.Replace(this.RestClient.BaseUrl.ToString(), ""), errMsg);
                AddGroupsFromJSONResponse(ref userGroups, response);
                response.Data.TryGetValue("@odata.nextLink", out nextLinkValue);
                nextLink = nextLinkValue as string;
            }

            return userGroups;
        }

        /// <summary>
        /// Appends to the caller's list in page order. A response without a "value" array is logged
        /// and adds nothing. A bad entry is skipped silently, and so is any entry missing a display
        /// name or an on-premises SID.
        /// </summary>
        private void AddGroupsFromJSONResponse(ref List<Group> userGroups, RestResponse response, string search = "")
        {
            try
            {
                foreach (var group in response.Data["value"])
                {
                    try
                    {
                        string groupDisplayName = group["displayName"];
                        string groupSID = group["onPremisesSecurityIdentifier"];
                        if (!string.IsNullOrWhiteSpace(groupDisplayName) && !string.IsNullOrWhiteSpace(groupSID))
                        {
                            // A blank search keeps every group, and no caller here passes one.
                            // Otherwise only names beginning with the trimmed text are kept.
                            if (string.IsNullOrWhiteSpace(search.Trim()) || groupDisplayName.StartsWith(search.Trim()))
                            {
                                userGroups.Add(new Group(groupSID, groupDisplayName));
                            }
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                LogHelpers.Log($"Invalid JSON response: {response.Content}", ex);
            }
        }

        // GRAPH REST

        public RestResponse ExecuteRequest(Method method, string requestString, string errMsg)
        {
            RestRequest request = new RestRequest(requestString, method);
            var response = this.RestClient.Execute(request);
            if (response.IsSuccessful)
                return response;
            // Network and permission failures get their own exception types. Every other
            // unsuccessful status becomes a GraphException that carries the request and the
            // response.
            CheckForBasicExceptions(response);
            throw new GraphException($"GraphClient request failed with unexpected error: {errMsg}'.", request, response);
        }

        public void CheckForBasicExceptions(RestResponse response)
        {
            // A status code of 0 means no HTTP response was received at all, and that case is
            // treated like a timeout, as a connection failure.
            if (response.StatusCode == 0 ||
                response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionException(response.ErrorMessage + "\r\nResponseStatus=" + response.ResponseStatus, response.ErrorException);
            }
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                // A 403 is reported as ForbiddenException no matter what the error body says.
                throw new ForbiddenException(null, false, "CheckForBasicExceptions()");
            }
        }

        /// <summary>
        /// Reads error.code from a Graph error body of the form
        /// {"error":{"code":...,"message":...}}. Returns null when there is no parsed data, no
        /// error object, or no string code.
        /// </summary>
        public string GetErrorCode(RestResponse response)
        {
            if (response.Data == null)
            {
                return null;
            }
            if (response.Data.TryGetValue("error", out dynamic data))
            {
                if (data.TryGetValue("code", out object code))
                {
                    return code as string;
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetErrorCode, but for error.message.
        /// </summary>
        public string GetErrorMessage(RestResponse response)
        {
            if (response.Data == null)
            {
                return null;
            }
            if (response.Data.TryGetValue("error", out dynamic data))
            {
                if (data.TryGetValue("message", out object msg))
                {
                    return msg as string;
                }
            }
            return null;
        }

        public List<Group> SearchGroups(string search)
        {
            List<Group> userGroups = new List<Group>();
            // A null or blank search returns an empty list without sending any request.
            if (!string.IsNullOrWhiteSpace(search))
            {
                search = search.Trim();
                // Single quotes are doubled for the OData string literal before URL encoding, so
                // "O'Brien" becomes "O''Brien".
                RestResponse response = ExecuteRequest(Method.GET, $"/groups?$filter=startswith(displayName,'{HttpUtility.UrlEncode(search.Replace("'", "''"))}')&$top=999", "SearchGroups failed");
                AddGroupsFromJSONResponse(ref userGroups, response);

                response.Data.TryGetValue("@odata.nextLink", out object nextLinkValue);
                string nextLink = nextLinkValue as string;
                // Pagination works the same way as in GetGroupMemberships, stripping the base URL
                // from each next link.
                while (response.StatusCode == System.Net.HttpStatusCode.OK && nextLink != null)
                {
                    response = ExecuteRequest(Method.GET, nextLink.Replace(this.RestClient.BaseUrl.ToString(), ""), "GetGroupMemberships failed");
                    AddGroupsFromJSONResponse(ref userGroups, response);
                    response.Data.TryGetValue("@odata.nextLink", out nextLinkValue);
                    nextLink = nextLinkValue as string;
                }
            }
            return userGroups;
        }
    }
}
