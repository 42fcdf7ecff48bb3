using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using talraNex.Authenticators;
using talraNex.Exceptions;
using talraNex.SharePoint.Exceptions;
using Microsoft.Identity.Client;
using File = Alphaleonis.Win32.Filesystem.File;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using Path = Alphaleonis.Win32.Filesystem.Path;
using FileNotFoundException = talraNex.Exceptions.FileNotFoundException;

namespace talraNex.SharePoint
{
    public class SharePointListClient
    {
        public string SiteUrl { get; private set; }
        public RestClient RestClient { get; private set; }

        public Authenticator Authenticator => RestClient?.Authenticator;

        public string CacheFilePath => (Authenticator as MsalAuthenticator)?.CacheFilePath;

        public string AccountIdPath => (Authenticator as MsalAuthenticator)?.AccountIdPath;

        public string AccountId => (Authenticator as MsalAuthenticator)?.AccountId;

        public string ListTitle { get; private set; }
        public string ListServerRelativeUrl { get; private set; }
        public int Timeout { get; set; }

        /// <summary>
        /// A trailing slash is trimmed from the site URL so the appended API path never gets a
        /// double slash; the timeout is in milliseconds and also serves CheckConnection.
        /// </summary>
        public SharePointListClient(Authenticator authenticator, string siteUrl, string userAgent, int timeout = 10000)
        {
            SiteUrl = siteUrl.TrimEnd('/');
            Timeout = timeout;
            RestClient = new RestClient();
            RestClient.AddDefaultHeader("Accept", "application/json");
            RestClient.UserAgent = userAgent;
            RestClient.Authenticator = authenticator;
            RestClient.BaseUrl = new Uri(SiteUrl + "/_api/web");
            RestClient.Timeout = timeout;
        }

        /// <summary>
        /// Logs out and deletes the cache files. 
        /// Note: Method only works if MsalAuthenticator was used.
        /// </summary>
        public void LogOut()
        {
            if (CacheFilePath != null && File.Exists(CacheFilePath))
            {
                File.Delete(CacheFilePath);
            }
            DeleteAccountId(AccountIdPath);
        }

        private static void DeleteAccountId(string accountIdPath)
        {
            if (accountIdPath != null && File.Exists(accountIdPath))
            {
                File.Delete(accountIdPath);
            }
        }

        /// <summary>
        /// Logs out the account and deletes the account id file. 
        /// Note: Method only works if MsalAuthenticator was used.
        /// </summary>
        public void LogOutAccount(string tenantId, string clientId, string accountId)
        {
            //No cache filepath set. User never has logged in
            if (string.IsNullOrWhiteSpace(CacheFilePath))
            {
                return;
            }
            LogOutAccount(tenantId, clientId, CacheFilePath, AccountIdPath, accountId);
        }

        /// <summary>
        /// A blank account id returns before touching the cache, so nothing is removed and the
        /// account id file is kept.
        /// </summary>
        public static void LogOutAccount(string tenantId, string clientId, string cacheFilePath, string accountIdPath, string accountId)
        {
            //No AccountId set. Means either user has never logged in or logged in anonymously
            if (string.IsNullOrWhiteSpace(accountId)) 
            {
                return;
            }

            IPublicClientApplication publicClientApplication = PublicClientApplicationBuilder.Create(clientId)
                .WithTenantId(tenantId).Build();

            // The wrapper ties the token cache to the cache file for the lifetime of the block, so
            // the removal is made against that file's contents.
            using (new TokenCacheWrapper(publicClientApplication.UserTokenCache, cacheFilePath))
            {
                var account = publicClientApplication.GetAccountAsync(accountId).GetAwaiter().GetResult();
                publicClientApplication.RemoveAsync(account).GetAwaiter().GetResult();
            }
            // The account id file is deleted only after the account was removed; an exception from
            // the lookup or removal leaves it in place.
            DeleteAccountId(accountIdPath);
        }

        /// <summary>
        /// Logs out all accounts and deletes the account id file. 
        /// Note: Method only works if MsalAuthenticator was used.
        /// </summary>
        public void LogOutAllAccounts(string tenantId, string clientId)
        {
            //No cache filepath set. User never has logged in
            if (string.IsNullOrWhiteSpace(CacheFilePath))
            {
                return;
            }
            LogOutAllAccounts(tenantId, clientId, CacheFilePath, AccountIdPath);
        }
        /// <summary>
        /// Unlike the single-account overload, there is no guard here, so it runs even with a blank
        /// cache path.
        /// </summary>
        public static void LogOutAllAccounts(string tenantId, string clientId, string cacheFilePath, string accountIdPath)
        {

            IPublicClientApplication publicClientApplication = PublicClientApplicationBuilder.Create(clientId)
                .WithTenantId(tenantId).Build();

            using (new TokenCacheWrapper(publicClientApplication.UserTokenCache, cacheFilePath))
            {
                // Removals block synchronously one after another; an exception stops the loop and
                // leaves the account id file in place.
                foreach (var account in publicClientApplication.GetAccountsAsync().GetAwaiter().GetResult())
                {
                    publicClientApplication.RemoveAsync(account).GetAwaiter().GetResult();
                }
            }
            DeleteAccountId(accountIdPath);
        }

        public static void CheckConnection(string url, int timeout = 5000)
        {
            SharePointClient.CheckConnection(url, timeout);
        }
        public void CheckConnection()
        {
            CheckConnection(SiteUrl, Timeout);
        }

        public string GetCurrentUsername()
        {
            return Authenticator.GetCurrentUsername();
        }

        /// <summary>
        /// Returns null for a blank account id or when the cache holds no account with that id.
        /// </summary>
        public static string GetUsername(string tenantId, string clientId, string cacheFilePath, string accountId)
        {
            //No AccountId set. Means either user has never logged in or logged in anonymously
            if (string.IsNullOrWhiteSpace(accountId))
            {
                return null;
            }

            IPublicClientApplication publicClientApplication = PublicClientApplicationBuilder.Create(clientId)
                .WithTenantId(tenantId).Build();

            using (new TokenCacheWrapper(publicClientApplication.UserTokenCache, cacheFilePath))
            {
                var account = publicClientApplication.GetAccountAsync(accountId).GetAwaiter().GetResult();

                return account?.Username;
            }
        }

        /// <summary>
        /// Non-success responses first go through the connection and forbidden checks; anything
        /// else becomes a SharePointException carrying the request and response.
        /// </summary>
        public RestResponse ExecuteRequest(Method method, string requestString, string errMsg)
        {
            //Create request with endpoint and method
            RestRequest request = new RestRequest(requestString, method);

            //Execute request
            RestResponse response = RestClient.Execute(request);

            //Check for successfull response
            if (response.IsSuccessful)
            {
                return response;
            }

            //Handle Basic Exceptions
            CheckForBasicExceptions(response);

            //Encountered some invalid response
            throw new SharePointException("SharePointList request failed with unexpected error: " + errMsg + "'.", request, response);
        }

        public void DownloadStream(string serverRelativeUrl, Stream stream)
        {
            //Create request with endpoint and method
            RestRequest request = new RestRequest($"GetFileByServerRelativeUrl('{serverRelativeUrl.Replace("'", "''")}')/$value", Method.GET);

            // The body is copied straight into the caller's stream only for successful responses,
            // so an error body never reaches it.
            request.AdvancedResponseWriter = (s, r) =>
            {
                if (r.IsSuccessful)
                {
                    s.CopyTo(stream);
                }
            };

            //Execute request
            RestResponse response = RestClient.Execute(request);

            //Check for successfull response
            if (!response.IsSuccessful)
            {
                //Handle Basic Exceptions
                CheckForBasicExceptions(response);

                // Runs after the basic checks, so connection failures and 403 are already thrown;
                // only 404 maps to FileNotFoundException.
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new FileNotFoundException(serverRelativeUrl, false, $"File '{serverRelativeUrl}' could not be downloaded, file not found.");
                }
                else
                {
                    throw new SharePointException($"Could not download '{serverRelativeUrl}'.", request, response);
                }
            }
        }

        /// <summary>
        /// With overwrite false an existing local file makes this throw before any folder is
        /// created or request sent.
        /// </summary>
        public void DownloadFile(string serverRelativeUrl, string localPath, bool createFolder = true, bool overwrite = true)
        {
            if (!overwrite)
            {
                Client.CheckLocalFileNotExists(localPath);
            }

            /**
             * Ensure path exists
             */
            //Stores the base folder that will be created, or null if no base folder was created (i.e., the local existed already).
            string localBaseFolderCreated = null;
            string localPathDirectory = Path.GetDirectoryName(localPath);

            if (createFolder)
            {
                //Ensure that the folder that contains the local file exists
                string[] localPathFolders = localPathDirectory.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                // A UNC path keeps its server name as the fixed prefix, e.g. \\srv\share\a gives
                // "\\srv\" and creation starts with "share".
                bool startsWithUNCPath = localPathDirectory.StartsWith(@"\\");
                string localCurrentDirectory = (startsWithUNCPath) ? @"\\" + localPathFolders[0] + @"\" : "";

                for (int i = ((startsWithUNCPath) ? 1 : 0); i < localPathFolders.Length; i++)
                {
                    string folder = localPathFolders[i];
                    string combine = localCurrentDirectory + folder;
                    if (!Directory.Exists(combine))
                    {
                        Directory.CreateDirectory(combine);
                        if (localBaseFolderCreated == null)
                        {
                            localBaseFolderCreated = combine;
                        }
                    }
                    localCurrentDirectory = combine + @"\";
                }
            }
            else
            {
                Client.CheckLocalFolderExists(localPathDirectory);
            }

            /**
             * Create the local file and write data to it
             */
            try
            {
                // Create truncates an existing file; if the download fails, that file stays behind
                // and only created folders are removed.
                using (FileStream fs = Alphaleonis.Win32.Filesystem.File.Create(localPath))
                {
                    DownloadStream(serverRelativeUrl, fs);
                }
            }
            catch
            {
                //Remove folders that in retrospect were created
                if (localBaseFolderCreated != null)
                {
                    //Try to remove the directories that were created.
                    //It may be that not everything can be deleted, e.g., because other 
                    //applications use the folders. In this case we ignore the error silently
                    try
                    {
                        Alphaleonis.Win32.Filesystem.Directory.Delete(localBaseFolderCreated, true);
                    }
                    catch
                    { }
                }
                // The original exception is rethrown even when cleanup of the folders failed.
                throw;
            }
        }

        /// <summary>
        /// Defaults to UTF-8 when no encoding is given; the whole file is buffered in memory before
        /// decoding.
        /// </summary>
        public string DownloadString(string serverRelativeUrl, Encoding encoding = null)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                DownloadStream(serverRelativeUrl, memoryStream);

                //Need to reset the memoryStream before its used for StreamReader
                memoryStream.Position = 0;

                using (StreamReader streamReader = new StreamReader(memoryStream, encoding))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        private void CheckForBasicExceptions(RestResponse response)
        {
            //Check if could not connect
            if (response.StatusCode == 0 || response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionException(response.ErrorMessage + "\r\nResponseStatus=" + response.ResponseStatus, response.ErrorException);
            }

            //Check if access forbidden
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                throw new ForbiddenException(null, false, "CheckForBasicExceptions()");
            }
        }
    }
}
