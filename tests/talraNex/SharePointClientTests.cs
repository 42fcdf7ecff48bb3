using System;
using System.IO;
using System.Linq;
using System.Net;
using talraNex;
using talraNex.Authenticators;
using talraNex.Exceptions;
using talraNex.SharePoint;
using talraNex.SharePoint.Exceptions;
using Xunit;
using FileNotFoundException = talraNex.Exceptions.FileNotFoundException;

namespace Tests.talraNex
{
    /// <summary>SharePointClient against the stand-in SharePoint server on 127.0.0.1.</summary>
    public sealed class SharePointClientTests : IDisposable
    {
        private readonly TempFolder site = new TempFolder();
        private readonly TempFolder local = new TempFolder();
        private readonly SharePointServer.SharePointServer server;
        private readonly SharePointClient client;

        /// <summary>The library folder "Shared Documents/Team" of the site.</summary>
        private string Location => server.Url + "Shared Documents/Team";

        public SharePointClientTests()
        {
            // The library folder must exist on disk, because the client's location points into it.
            Directory.CreateDirectory(Path.Combine(site.Path, "Shared Documents", "Team"));
            server = new SharePointServer.SharePointServer(site.Path, TempFolder.FreePort(), "anna", "secret");
            server.Start();
            // The username and password match those given to the server. Relative paths in the
            // calls use backslash, the separator passed here.
            client = new SharePointClient(new NtlmAuthenticator("anna", "secret"), Location, "tests", '\\', 5000);
        }

        public void Dispose()
        {
            server.Dispose();
            site.Dispose();
            local.Dispose();
        }

        /// <summary>
        /// This maps a relative path onto the site folder on disk. Forward slashes work here as
        /// well.
        /// </summary>
        private string OnSite(string relativePath) => Path.Combine(site.Path, "Shared Documents", "Team", relativePath);

        [Fact]
        public void CheckConnectionNeedsAReachableSiteAndAValidSignIn()
        {
            // The static check needs only a reachable site, while the instance check also signs
            // in.
            SharePointClient.CheckConnection(Location, 5000);
            client.CheckConnection();

            // Nothing listens on a newly picked free port, so this fails as a connection error.
            Assert.Throws<ConnectionException>(() => SharePointClient.CheckConnection($"http://127.0.0.1:{TempFolder.FreePort()}/x", 2000));
            var wrongPassword = new SharePointClient(new NtlmAuthenticator("anna", "wrong"), Location, "tests", '\\', 5000);
            // A wrong password is not a connection error: it throws SharePointException carrying
            // the 401 response.
            var refused = Assert.Throws<SharePointException>(() => wrongPassword.CheckConnection());
            Assert.Equal(HttpStatusCode.Unauthorized, refused.Response.StatusCode);
        }

        [Fact]
        public void GetItemsListsFoldersAndFilesWithSizesAndTimestamps()
        {
            // CreateDirectory returns the folder it made, creating a and a/b in one step.
            File.WriteAllText(Directory.CreateDirectory(OnSite("a/b")).FullName + "/two.txt", "12");
            File.WriteAllText(OnSite("a/one.txt"), "12345");
            var time = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(OnSite("a/one.txt"), time);

            var items = client.GetItems("", true);

            Assert.Equal(new[] { "a", @"a\b", @"a\b\two.txt", @"a\one.txt" }, items.Select(i => i.RelativePath).OrderBy(p => p, StringComparer.Ordinal));
            var one = (SharePointItem)items.Single(i => i.RelativePath == @"a\one.txt");
            Assert.Equal(5, one.Size);
            Assert.Equal(time, one.TimeLastModifiedUtc);
            // ServerRelativeUrl starts with "/" and uses forward slashes, while RelativePath uses
            // backslashes.
            Assert.Equal("/Shared Documents/Team/a/one.txt", one.ServerRelativeUrl);
            Assert.Equal("a", one.Parent.RelativePath);
        }

        [Fact]
        public void UploadsAndDownloadsFilesKeepingTimestamps()
        {
            // The apostrophe and space here, and the "#" below, check that such names reach the
            // server unchanged.
            string source = local.Write("source's file.txt", "contents");
            var time = new DateTime(2023, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(source, time);

            // TimestampSync.Local carries the local write time to the server, as checked through
            // GetTimeLastModifiedUtc.
            client.UploadFile(source, @"x\y\source's file.txt", timestampSync: TimestampSync.Local);
            client.UploadString(@"x\note #1.txt", "note");
            string target = Path.Combine(local.Path, "down", "file.txt");
            // keepTimestamp gives the downloaded file the server's modification time.
            client.DownloadFile(@"x\y\source's file.txt", target, keepTimestamp: true);

            Assert.Equal("contents", File.ReadAllText(OnSite("x/y/source's file.txt")));
            Assert.Equal(time, client.GetTimeLastModifiedUtc(@"x\y\source's file.txt"));
            Assert.Equal("contents", File.ReadAllText(target));
            Assert.Equal(time, File.GetLastWriteTimeUtc(target));
            Assert.Equal("note", client.DownloadString(@"x\note #1.txt"));
        }

        [Fact]
        public void UploadIsRetriedWhileTheSiteIsBusy()
        {
            int retries = 0;
            client.RestClient.IncrementalRetry += (s, e) => retries = e.Attempt;
            // This runs before throttling starts, so the busy answers hit only the next upload.
            client.UploadString("busy.txt", "sent");   // folder check and upload
            // Two busy answers followed by success give two retries.
            server.Throttle = 2;

            client.UploadString("busy.txt", "sent again");

            Assert.Equal(2, retries);
            Assert.Equal("sent again", File.ReadAllText(OnSite("busy.txt")));
            // With RetryCount 2 against two busy answers the retries run out, and the file keeps
            // its earlier contents.
            client.RestClient.RetryCount = 2;
            server.Throttle = 2;
            Assert.Throws<BusyException>(() => client.UploadString("busy.txt", "lost"));
            Assert.Equal("sent again", File.ReadAllText(OnSite("busy.txt")));
        }

        [Fact]
        public void CreatesMovesAndDeletesFoldersAndFiles()
        {
            client.CreateFolder("", @"a\b");
            client.UploadString(@"a\b\f.txt", "f");
            client.MoveFolder(@"a\b", "c");
            client.RenameFile(@"c\f.txt", "g.txt");
            client.MoveFile(@"c\g.txt", @"a\g.txt");
            client.CopyRemoteFolder("a", "d");

            Assert.False(client.FolderExists(@"a\b"));
            Assert.True(Directory.Exists(OnSite("c")));
            Assert.Equal("f", client.DownloadString(@"d\g.txt"));

            bool before = false;
            // The callback runs before the folder is deleted.
            client.DeleteFolder("a", () => before = client.FolderExists("a"));
            client.DeleteFile(@"d\g.txt");
            Assert.True(before);
            Assert.False(Directory.Exists(OnSite("a")));
            Assert.False(File.Exists(OnSite("d/g.txt")));
        }

        [Fact]
        public void MissingAndExistingItemsAreReported()
        {
            client.UploadString(@"a\f.txt", "f");
            client.CreateFolder("", "b");

            Assert.Throws<FolderNotFoundException>(() => client.GetItems("missing"));
            Assert.Throws<FileNotFoundException>(() => client.DownloadString("missing.txt"));
            Assert.Throws<FileNotFoundException>(() => client.DeleteFile("missing.txt"));
            Assert.Throws<FileNotFoundException>(() => client.GetTimeLastModifiedUtc("missing.txt"));
            Assert.Throws<FolderNotFoundException>(() => client.UploadString(@"missing\f.txt", "f", createFolder: false));
            Assert.Throws<FileExistsException>(() => client.UploadString(@"a\f.txt", "g", overwrite: false));
            Assert.Throws<FolderExistsException>(() => client.CreateFolder("", "b", throwIfExisting: true));
            Assert.Throws<FolderExistsException>(() => client.MoveFolder("a", "b"));
            // Moving a file into a folder that does not exist throws rather than creating the
            // folder.
            Assert.Throws<FolderNotFoundException>(() => client.MoveFile(@"a\f.txt", @"missing\f.txt"));
            Assert.Throws<FileExistsException>(() => client.DownloadFile(@"a\f.txt", local.Write("f.txt", "mine"), overwrite: false));
            // The failed download does not touch the server's file.
            Assert.Equal("f", File.ReadAllText(OnSite("a/f.txt")));
        }

        [Fact]
        public void LegacySignInSendsTheSiteCookie()
        {
            // NetworkCredential turns the plain string into a SecurePassword; the empty username
            // is not used.
            var password = new NetworkCredential("", "secret").SecurePassword;
            var legacy = new SharePointClient(new LegacyAuthenticator(Location, "anna", password), Location, "tests", '\\', 5000);
            legacy.UploadString("legacy.txt", "cookie");

            // The token is the site cookie obtained at sign-in.
            Assert.StartsWith("SPOIDCRL=", legacy.Authenticator.Token);
            Assert.Equal("cookie", File.ReadAllText(OnSite("legacy.txt")));
            // A wrong password fails in the constructor, which is where sign-in happens.
            Assert.Throws<InvalidPasswordException>(() => new LegacyAuthenticator(Location, "anna", new NetworkCredential("", "wrong").SecurePassword));
        }
    }
}
