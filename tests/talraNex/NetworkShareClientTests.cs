using System;
using System.IO;
using System.Linq;
using talraNex;
using talraNex.Exceptions;
using talraNex.NetworkShare;
using Xunit;
using FileNotFoundException = talraNex.Exceptions.FileNotFoundException;

namespace Tests.talraNex
{
    /// <summary>The network share back-end, on a local folder.</summary>
    public sealed class NetworkShareClientTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own share and local folders, and both are deleted in Dispose.
        /// </summary>
        private readonly TempFolder share = new TempFolder();
        private readonly TempFolder local = new TempFolder();
        private readonly NetworkShareClient client;

        public NetworkShareClientTests()
        {
            client = new NetworkShareClient(share.Path, 5000);
        }

        public void Dispose()
        {
            share.Dispose();
            local.Dispose();
        }

        [Fact]
        public void CheckConnectionFailsForAMissingShare()
        {
            // Both overloads pass for an existing folder and throw ConnectionException for a
            // subfolder that does not exist.
            client.CheckConnection();
            client.CheckConnection(true);
            var missing = new NetworkShareClient(Path.Combine(share.Path, "missing"), 1000);
            Assert.Throws<ConnectionException>(() => missing.CheckConnection());
            Assert.Throws<ConnectionException>(() => missing.CheckConnection(true));
        }

        [Fact]
        public void GetItemsListsFoldersAndFilesWithSizesAndTimestamps()
        {
            share.Write(@"a/one.txt", "12345");
            share.Write(@"a/b/two.txt", "12");
            share.Write(@"top.txt", "");
            // A folder whose name starts with a dot is left out of the listing together with its
            // contents, while the empty file is listed.
            share.Write(@".hidden/three.txt", "1");
            var time = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(Path.Combine(share.Path, "a", "one.txt"), time);

            // "" is the share root. With true the listing goes into subfolders, unlike the call on
            // "a" below, which lists only direct children.
            var items = client.GetItems("", true);

            // Paths come back with backslashes even though they were written with forward slashes.
            // Ordinal sorting keeps the order fixed.
            Assert.Equal(new[] { "a", @"a\b", @"a\b\two.txt", @"a\one.txt", "top.txt" }, items.Select(i => i.RelativePath).OrderBy(p => p, StringComparer.Ordinal));
            Item one = items.Single(i => i.RelativePath == @"a\one.txt");
            Assert.Equal(ItemType.File, one.ItemType);
            Assert.Equal(5, one.Size);
            Assert.Equal(time, one.TimeLastModifiedUtc);
            Assert.Equal("a", one.Parent.RelativePath);
            Assert.Equal(ItemType.Folder, items.Single(i => i.RelativePath == @"a\b").ItemType);
            Assert.Equal(new[] { @"a\b", @"a\one.txt" }, client.GetItems("a").Select(i => i.RelativePath).OrderBy(p => p, StringComparer.Ordinal));
        }

        [Fact]
        public void UploadsAndDownloadsFiles()
        {
            string source = local.Write("source.txt", "contents");

            // The folders x and x\y do not exist yet, and uploading creates them.
            client.UploadFile(source, @"x\y\file.txt");
            client.UploadString(@"x\note.txt", "note");
            string target = Path.Combine(local.Path, "down", "file.txt");
            // The local folder "down" does not exist either, and downloading creates it.
            client.DownloadFile(@"x\y\file.txt", target);

            Assert.Equal("contents", File.ReadAllText(Path.Combine(share.Path, "x", "y", "file.txt")));
            Assert.Equal("contents", File.ReadAllText(target));
            Assert.Equal("note", client.DownloadString(@"x\note.txt"));
            Assert.True(client.FileExists(@"x\note.txt"));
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
            Assert.True(client.FolderExists("c"));
            Assert.Equal("f", client.DownloadString(@"d\g.txt"));

            bool before = false;
            // The callback runs while the folder still exists, which is why before ends up true.
            client.DeleteFolder("a", () => before = client.FolderExists("a"));
            client.DeleteFile(@"d\g.txt");
            Assert.True(before);
            Assert.False(client.FolderExists("a"));
            Assert.False(client.FileExists(@"d\g.txt"));
        }

        [Fact]
        public void MissingAndExistingItemsAreReported()
        {
            client.UploadString(@"a\f.txt", "f");
            client.CreateFolder("", "b");

            Assert.Throws<FolderNotFoundException>(() => client.GetItems("missing"));
            Assert.Throws<FileNotFoundException>(() => client.DownloadString("missing.txt"));
            Assert.Throws<FileNotFoundException>(() => client.DeleteFile("missing.txt"));
            // With createFolder off, a missing target folder throws instead of being created.
            Assert.Throws<FolderNotFoundException>(() => client.UploadString(@"missing\f.txt", "f", createFolder: false));
            Assert.Throws<FileExistsException>(() => client.UploadString(@"a\f.txt", "g", overwrite: false));
            Assert.Throws<FolderExistsException>(() => client.CreateFolder("", "b", throwIfExisting: true));
            Assert.Throws<FolderExistsException>(() => client.MoveFolder("a", "b"));
            // An existing local target throws with Local set, and the local file keeps its
            // contents.
            var localFile = Assert.Throws<FileExistsException>(() => client.DownloadFile(@"a\f.txt", local.Write("f.txt", "mine"), overwrite: false));
            Assert.True(localFile.Local);
            Assert.Equal("mine", File.ReadAllText(Path.Combine(local.Path, "f.txt")));
            Assert.Throws<FileNotFoundException>(() => Client.CheckLocalFileExists(Path.Combine(local.Path, "none.txt")));
        }
    }
}
