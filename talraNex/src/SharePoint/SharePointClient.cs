using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using talraNex.Authenticators;
using talraNex.Exceptions;
using talraNex.Helpers;
using talraNex.SharePoint.Exceptions;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using File = Alphaleonis.Win32.Filesystem.File;
using FileNotFoundException = talraNex.Exceptions.FileNotFoundException;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace talraNex.SharePoint
{
    /// <summary>
    /// Client API over SharePoint's REST interface. The URL names a folder in a document library;
    /// relative paths are taken below it and turned into server-relative URLs.
    /// </summary>
    public class SharePointClient : Client
    {
        /// <summary>
        /// May name a folder inside a library rather than the site; the REST base URL and the copy
        /// endpoint are built from it.
        /// </summary>
        public string SiteUrl { get; private set; }

        /// <summary>
        /// Server-relative URL of the folder the URL names, without a trailing slash
        /// </summary>
        public string RootUrl { get; private set; }

        public RestClient RestClient { get; private set; }

        public Authenticator Authenticator => RestClient?.Authenticator;

        public string CacheFilePath => (Authenticator as MsalAuthenticator)?.CacheFilePath;

        public string AccountIdPath => (Authenticator as MsalAuthenticator)?.AccountIdPath;

        public SharePointClient(Authenticator authenticator, string url, string userAgent, char relativePathSeparator = '\\', int timeout = 10000)
        {
            SiteUrl = url.TrimEnd('/');
            RootUrl = Uri.UnescapeDataString(new Uri(SiteUrl).AbsolutePath).TrimEnd('/');
            RelativePathSeparator = relativePathSeparator;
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
            // With any other authenticator both paths are null, so nothing is deleted.
            if (CacheFilePath != null && File.Exists(CacheFilePath))
                File.Delete(CacheFilePath);
            if (AccountIdPath != null && File.Exists(AccountIdPath))
                File.Delete(AccountIdPath);
        }

        /// <summary>
        /// Reachability only: any HTTP reply counts, since before sign-in the site answers 401 or
        /// 403. No reply within the timeout throws ConnectionException.
        /// </summary>
        public static void CheckConnection(string url, int timeout = 5000)
        {
            HttpWebRequest request;
            try
            {
                // For schemes such as file:, WebRequest.Create gives a non-HTTP request, which the
                // cast rejects with InvalidCastException.
                request = (HttpWebRequest)WebRequest.Create(url);
            }
            catch (Exception ex) when (ex is UriFormatException || ex is ArgumentNullException || ex is NotSupportedException || ex is InvalidCastException)
            {
                throw new SharePointInvalidRootURLException($"Invalid URL '{url}'.", ex);
            }
            request.Timeout = timeout;
            try
            {
                request.GetResponseWithTimeout(timeout).Close();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                ex.Response.Close();
            }
            catch (WebException ex)
            {
                throw new ConnectionException($"CheckConnection('{url}')", ex);
            }
        }

        /// <summary>
        /// Signs in (if needed) and reads the web; RestClient's own timeout applies, so silent
        /// changes nothing here.
        /// </summary>
        public override void CheckConnection(bool silent = false)
        {
            // An empty resource requests the base URL itself, .../_api/web.
            Execute(new RestRequest("", Method.GET), $"CheckConnection('{silent}')");
        }

        public override string GetCurrentUsername()
            => Authenticator.GetCurrentUsername();

        public override List<Item> GetItems(string relativePath, bool recursive = false)
        {
            // Checked first, so a missing folder throws FolderNotFoundException rather than a
            // SharePointException from the listing request.
            CheckRemoteFolderExists(relativePath);
            var items = new List<Item>();
            GetItemsRecursive(GetServerRelativeUrl(relativePath), items, null, recursive);
            return items;
        }

        /// <summary>
        /// Folders come before files at each level; a recursive listing puts a folder's contents
        /// right after the folder, as NetworkShareClient does.
        /// </summary>
        private void GetItemsRecursive(string serverRelativeUrl, List<Item> items, SharePointItem parent, bool recursive)
        {
            // Each request returns one folder's subfolders and files together, so a recursive
            // listing makes one request for every folder below.
            RestResponse response = Execute(new RestRequest($"GetFolderByServerRelativeUrl({Literal(serverRelativeUrl)})?$expand=Folders,Files", Method.GET), $"GetItems('{serverRelativeUrl}')");
            var folder = (IDictionary<string, object>)response.Data;

            foreach (IDictionary<string, object> subFolder in (IEnumerable<object>)folder["Folders"])
            {
                string url = (string)subFolder["ServerRelativeUrl"];
                var item = new SharePointItem(this, parent, url, GetRelativePath(url));
                items.Add(item);
                if (recursive)
                    GetItemsRecursive(url, items, item, true);
            }

            foreach (IDictionary<string, object> file in (IEnumerable<object>)folder["Files"])
            {
                string url = (string)file["ServerRelativeUrl"];
                // Convert accepts Length whether the JSON holds it as a string or as a number.
                items.Add(new SharePointItem(this, parent, url, GetRelativePath(url), Convert.ToInt64(file["Length"], CultureInfo.InvariantCulture), ParseTime(file["TimeLastModified"])));
            }
        }

        /// <summary>
        /// TimestampSync.Local gives the uploaded file the local file's time, Remote gives the
        /// local file the time the server recorded.
        /// </summary>
        public override void UploadFile(string sourcePath, string relativePath, bool createFolder = true, bool overwrite = true, TimestampSync timestampSync = TimestampSync.None)
        {
            CheckLocalFileExists(sourcePath);
            // The stream is closed before the timestamp is read or written.
            using (Stream stream = File.OpenRead(sourcePath))
                UploadStream(relativePath, stream, createFolder, overwrite);

            if (timestampSync == TimestampSync.Local)
                SetTimeLastModifiedUtc(relativePath, File.GetLastWriteTimeUtc(sourcePath), false);
            else if (timestampSync == TimestampSync.Remote)
                File.SetLastWriteTimeUtc(sourcePath, GetTimeLastModifiedUtc(relativePath));
        }

        public override void UploadString(string relativePath, string contents, bool createFolder = true, bool overwrite = true, Encoding encoding = null)
        {
            // Null contents upload an empty file. GetBytes writes no byte-order mark.
            UploadStream(relativePath, new MemoryStream((encoding ?? Encoding.UTF8).GetBytes(contents ?? "")), createFolder, overwrite);
        }

        public override void UploadStream(string relativePath, Stream stream, bool createFolder = true, bool overwrite = true)
        {
            // The add request always overwrites; overwrite=false is enforced only by this check
            // beforehand.
            if (!overwrite) CheckRemoteFileNotExists(relativePath);

            // A file at the root has the parent "", which is the root folder itself.
            string folder = GetParentPath(relativePath);
            if (!createFolder)
                CheckRemoteFolderExists(folder);
            else if (!FolderExists(folder))
                CreateFolder("", folder);

            // The body is sent as bytes so that a retry after 429/503 sends it again in full.
            var memoryStream = new MemoryStream();
            // Copies from the stream's current position, so a caller must rewind first; the whole
            // file is held in memory.
            stream.CopyTo(memoryStream);
            var request = new RestRequest($"GetFolderByServerRelativeUrl({Literal(GetServerRelativeUrl(folder))})/Files/add(url={Literal(GetName(relativePath))},overwrite=true)", Method.POST)
            {
                RawBytes = memoryStream.ToArray()
            };
            Execute(request, $"UploadStream('{relativePath}')");
        }

        /// <summary>
        /// The file is read in full before the local file is written, so a failed download leaves
        /// an existing local file as it was.
        /// </summary>
        public override void DownloadFile(string relativePath, string localPath, bool createFolder = true, bool overwrite = true, bool keepTimestamp = false)
        {
            // Checked before downloading, so no request is made when the local file already
            // exists.
            if (!overwrite) CheckLocalFileNotExists(localPath);

            using (var memoryStream = new MemoryStream())
            {
                DownloadStream(relativePath, memoryStream);

                string localDirectory = Path.GetDirectoryName(localPath);
                // The local folder is created only after a successful download.
                if (createFolder)
                    Directory.CreateDirectory(localDirectory);
                else CheckLocalFolderExists(localDirectory);

                File.WriteAllBytes(localPath, memoryStream.ToArray());
            }

            if (keepTimestamp)
                File.SetLastWriteTimeUtc(localPath, GetTimeLastModifiedUtc(relativePath));
        }

        public override string DownloadString(string relativePath, Encoding encoding = null)
        {
            using (var memoryStream = new MemoryStream())
            {
                DownloadStream(relativePath, memoryStream);
                // A byte-order mark in the data stays in the string as U+FEFF.
                return (encoding ?? Encoding.UTF8).GetString(memoryStream.ToArray());
            }
        }

        public override void DownloadStream(string relativePath, Stream stream)
        {
            var request = new RestRequest($"GetFileByServerRelativeUrl({Literal(GetServerRelativeUrl(relativePath))})/$value", Method.GET);
            // Only a successful body reaches the caller's stream.
            request.AdvancedResponseWriter = (s, r) =>
            {
                if (r.IsSuccessful)
                    s.CopyTo(stream);
            };

            // Called directly rather than through Execute so that a 404 can become
            // FileNotFoundException; on success the body is already in stream.
            RestResponse response = RestClient.Execute(request);
            if (response.IsSuccessful)
                return;
            // Connection failures and 403 take precedence over the 404 check.
            CheckForBasicExceptions(response);
            if (response.StatusCode == HttpStatusCode.NotFound)
                throw new FileNotFoundException(relativePath, functionCall: $"DownloadStream('{relativePath}')");
            throw new SharePointException($"DownloadStream('{relativePath}') failed.", request, response);
        }

        public override void CreateFolder(string relativeParentPath, string name, bool createParentFolders = true, bool throwIfExisting = false)
        {
            string relativeNewPath = Combine(relativeParentPath, name);
            if (!createParentFolders)
                CheckRemoteFolderExists(relativeParentPath);
            if (throwIfExisting)
                CheckRemoteFolderNotExists(relativeNewPath);

            // Missing folders on the way are created too.
            Execute(new RestRequest($"folders/add({Literal(GetServerRelativeUrl(relativeNewPath))})", Method.POST), $"CreateFolder('{relativeParentPath}', '{name}')");
        }

        public override void DeleteFolder(string relativePath, Action beforeDeleteFolderAction = null)
        {
            // Checked first, so the callback runs only when the folder exists.
            CheckRemoteFolderExists(relativePath);

            // The callback sees the folder still in place.
            beforeDeleteFolderAction?.Invoke();

            Execute(new RestRequest($"GetFolderByServerRelativeUrl({Literal(GetServerRelativeUrl(relativePath))})", Method.DELETE), $"DeleteFolder('{relativePath}')");
        }

        public override void RenameFolder(string oldRelativePath, string newName, bool keepTimestamps)
        {
            MoveFolder(oldRelativePath, Combine(GetParentPath(oldRelativePath), newName));
        }

        public override void MoveFolder(string oldRelativePath, string newRelativePath)
        {
            // Paths that are equal after Normalize, ignoring case, make no request, including a
            // new path that differs only in letter case.
            if (Normalize(oldRelativePath).Equals(Normalize(newRelativePath), StringComparison.OrdinalIgnoreCase))
                return;

            CheckRemoteFolderExists(oldRelativePath);
            // The destination's parent needs checking only when it differs from the source's
            // parent, which exists along with the source.
            if (!GetParentPath(oldRelativePath).Equals(GetParentPath(newRelativePath), StringComparison.OrdinalIgnoreCase))
                CheckRemoteFolderExists(GetParentPath(newRelativePath));
            // Moving onto an existing folder is refused instead of merging.
            CheckRemoteFolderNotExists(newRelativePath);

            Execute(new RestRequest($"GetFolderByServerRelativeUrl({Literal(GetServerRelativeUrl(oldRelativePath))})/moveto(newurl={Literal(GetServerRelativeUrl(newRelativePath))})", Method.POST), $"MoveFolder('{oldRelativePath}', '{newRelativePath}')");
        }

        public override void CopyRemoteFolder(string relativeSourcePath, string relativeDestinationPath)
        {
            CheckRemoteFolderExists(relativeSourcePath);
            CheckRemoteFolderNotExists(relativeDestinationPath);

            string authority = new Uri(SiteUrl).GetLeftPart(UriPartial.Authority);
            var request = new RestRequest(SiteUrl + "/_api/SP.MoveCopyUtil.CopyFolder()", Method.POST);
            request.AddJsonBody(new { srcUrl = authority + GetServerRelativeUrl(relativeSourcePath), destUrl = authority + GetServerRelativeUrl(relativeDestinationPath) });
            Execute(request, $"CopyRemoteFolder('{relativeSourcePath}', '{relativeDestinationPath}')");
        }

        public override void RenameFile(string oldRelativePath, string newName)
        {
            MoveFile(oldRelativePath, Combine(GetParentPath(oldRelativePath), newName));
        }

        public override void MoveFile(string oldRelativePath, string newRelativePath)
        {
            if (Normalize(oldRelativePath).Equals(Normalize(newRelativePath), StringComparison.OrdinalIgnoreCase))
                return;

            CheckRemoteFileExists(oldRelativePath);
            if (!GetParentPath(oldRelativePath).Equals(GetParentPath(newRelativePath), StringComparison.OrdinalIgnoreCase))
                CheckRemoteFolderExists(GetParentPath(newRelativePath));
            // Unlike uploads, a move never overwrites an existing file (flags=0).
            CheckRemoteFileNotExists(newRelativePath);

            Execute(new RestRequest($"GetFileByServerRelativeUrl({Literal(GetServerRelativeUrl(oldRelativePath))})/moveto(newurl={Literal(GetServerRelativeUrl(newRelativePath))},flags=0)", Method.POST), $"MoveFile('{oldRelativePath}', '{newRelativePath}')");
        }

        public override void DeleteFile(string relativePath)
        {
            CheckRemoteFileExists(relativePath);
            Execute(new RestRequest($"GetFileByServerRelativeUrl({Literal(GetServerRelativeUrl(relativePath))})", Method.DELETE), $"DeleteFile('{relativePath}')");
        }

        /// <summary>
        /// Each existence test, and so each Check method, costs one GET request.
        /// </summary>
        public override bool FolderExists(string relativePath)
            => GetProperties("GetFolderByServerRelativeUrl", relativePath) != null;

        public override bool FileExists(string relativePath)
            => GetProperties("GetFileByServerRelativeUrl", relativePath) != null;

        public override void CheckRemoteFolderExists(string relativePath)
        {
            if (FolderExists(relativePath)) return;
            throw new FolderNotFoundException(relativePath, functionCall: $"CheckRemoteFolderExists('{relativePath}')");
        }

        public override void CheckRemoteFolderNotExists(string relativePath)
        {
            if (!FolderExists(relativePath)) return;
            throw new FolderExistsException(relativePath, functionCall: $"CheckRemoteFolderNotExists('{relativePath}')");
        }

        public override void CheckRemoteFileExists(string relativePath)
        {
            if (FileExists(relativePath)) return;
            throw new FileNotFoundException(relativePath, functionCall: $"CheckRemoteFileExists('{relativePath}')");
        }

        public override void CheckRemoteFileNotExists(string relativePath)
        {
            if (!FileExists(relativePath)) return;
            throw new FileExistsException(relativePath, functionCall: $"CheckRemoteFileNotExists('{relativePath}')");
        }

        public override DateTime GetTimeLastModifiedUtc(string relativePath)
        {
            // A missing file throws FileNotFoundException rather than returning a default time.
            IDictionary<string, object> file = GetProperties("GetFileByServerRelativeUrl", relativePath)
                ?? throw new FileNotFoundException(relativePath, functionCall: $"GetTimeLastModifiedUtc('{relativePath}')");
            return ParseTime(file["TimeLastModified"]);
        }

        /// <summary>
        /// Sets the Modified field of the file's list item. With verify the time is read back, and
        /// a failure or a different time is reported as missing full control; without verify a
        /// failure is ignored.
        /// </summary>
        public override void SetTimeLastModifiedUtc(string relativePath, DateTime timeLastModified, bool verify = true)
        {
            CheckRemoteFileExists(relativePath);

            string functionCall = $"SetTimeLastModifiedUtc('{relativePath}', '{timeLastModified}')";
            // ToUniversalTime treats a Kind of Unspecified as local. The format keeps whole
            // seconds only, so fractions are dropped.
            string value = timeLastModified.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
            var request = new RestRequest($"GetFileByServerRelativeUrl({Literal(GetServerRelativeUrl(relativePath))})/ListItemAllFields/ValidateUpdateListItem()", Method.POST);
            request.AddJsonBody(new { formValues = new[] { new { FieldName = "Modified", FieldValue = value } }, bNewDocumentUpdate = true });
            try
            {
                Execute(request, functionCall);
            }
            catch (Exception ex)
            {
                // When verifying, any failure, a connection failure included, is reported as
                // NoFullControlException.
                if (verify) throw new NoFullControlException(relativePath, functionCall: functionCall, innerException: ex);
                return;
            }
            // Compared to the second with "s", because the value sent carried no fractions.
            if (verify && GetTimeLastModifiedUtc(relativePath).ToString("s") != timeLastModified.ToUniversalTime().ToString("s"))
                throw new NoFullControlException(relativePath, functionCall: functionCall);
        }

        /// <summary>
        /// Properties of the file or folder, or null if there is none
        /// </summary>
        private IDictionary<string, object> GetProperties(string function, string relativePath)
        {
            var request = new RestRequest($"{function}({Literal(GetServerRelativeUrl(relativePath))})", Method.GET);
            RestResponse response = RestClient.Execute(request);
            // A 404 means the item is missing and returns null instead of throwing.
            if (response.StatusCode == HttpStatusCode.NotFound)
                return null;
            if (!response.IsSuccessful)
            {
                CheckForBasicExceptions(response);
                throw new SharePointException($"{function}('{relativePath}') failed.", request, response);
            }
            var properties = (IDictionary<string, object>)response.Data;
            // Only a boolean false in Exists marks the item as missing; an absent or any other
            // value counts as present.
            return properties.TryGetValue("Exists", out object exists) && false.Equals(exists) ? null : properties;
        }

        private RestResponse Execute(RestRequest request, string functionCall)
        {
            RestResponse response = RestClient.Execute(request);
            if (response.IsSuccessful)
                return response;
            // Connection failures and 403 get their own exception types; every other failure
            // becomes SharePointException.
            CheckForBasicExceptions(response);
            throw new SharePointException($"{functionCall} failed.", request, response);
        }

        private static void CheckForBasicExceptions(RestResponse response)
        {
            // No reply at all, or none in time
            if (response.StatusCode == 0 || response.ResponseStatus == ResponseStatus.TimedOut)
                throw new ConnectionException(response.ErrorMessage + "\r\nResponseStatus=" + response.ResponseStatus, response.ErrorException);

            // Other statuses, 401 among them, are left to the caller.
            if (response.StatusCode == HttpStatusCode.Forbidden)
                throw new ForbiddenException(null, false, "CheckForBasicExceptions()");
        }

        /// <summary>
        /// For root "/sites/team/Shared Documents", "a\b.txt" gives "/sites/team/Shared Documents/a/b.txt".
        /// </summary>
        private string GetServerRelativeUrl(string relativePath)
        {
            // For the root site RootUrl is "", and an empty path gives "/" after trimming.
            string url = (RootUrl + "/" + Normalize(relativePath).Replace('\\', '/')).TrimEnd('/');
            return url.Length == 0 ? "/" : url;
        }

        /// <summary>
        /// Assumes the URL lies below RootUrl, as the server's listings do.
        /// </summary>
        private string GetRelativePath(string serverRelativeUrl)
            => serverRelativeUrl.Substring(RootUrl.Length).Trim('/').Replace('/', '\\');

        /// <summary>
        /// Null gives "". Either slash is accepted and outer separators are removed, so "/a/b/"
        /// gives "a\b".
        /// </summary>
        private static string Normalize(string relativePath)
            => (relativePath ?? "").Replace('/', '\\').Trim('\\');

        private static string Combine(string relativePath, string name)
            => Normalize(Normalize(relativePath) + "\\" + Normalize(name));

        private static string GetParentPath(string relativePath)
        {
            // "a\b\c.txt" gives "a\b"; "c.txt" gives "".
            string path = Normalize(relativePath);
            int i = path.LastIndexOf('\\');
            return i < 0 ? "" : path.Substring(0, i);
        }

        private static string GetName(string relativePath)
        {
            // With no separator, LastIndexOf gives -1 and the whole path is the name.
            string path = Normalize(relativePath);
            return path.Substring(path.LastIndexOf('\\') + 1);
        }

        /// <summary>
        /// OData string literal: quotes doubled, and escaped for the URL except for '/'
        /// </summary>
        private static string Literal(string value)
            => "'" + Uri.EscapeDataString(value.Replace("'", "''")).Replace("%2F", "/") + "'";

        /// <summary>
        /// AssumeUniversal reads a time without an offset as UTC; AdjustToUniversal makes the
        /// result's Kind Utc.
        /// </summary>
        private static DateTime ParseTime(object value)
            => DateTime.Parse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
    }
}
