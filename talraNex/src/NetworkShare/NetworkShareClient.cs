/*
 * Exposes a directory tree under a root path (such as a network share) through the base Client
 * operations, using AlphaFS file system types. Callers pass paths relative to RootPath:
 * GetAbsolutePath maps them onto the share, and GetRelativePath maps listed entries back. Most
 * public operations first call CheckConnection, which probes the root folder, then use the
 * CheckRemote/CheckLocal methods to throw typed not-found or already-exists exceptions before
 * touching any files. During writes, an UnauthorizedAccessException or a plain IOException is
 * rethrown as ForbiddenException carrying the absolute path and the call.
 */
using Alphaleonis.Win32.Filesystem;
using talraNex.Authenticators;
using talraNex.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using FileNotFoundException = talraNex.Exceptions.FileNotFoundException;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace talraNex.NetworkShare
{
    public class NetworkShareClient : Client
    {
        public string RootPath { get; protected set; }
        public int Timeout { get; protected set; }

        /// <summary>
        /// Timeout is in milliseconds and bounds only the non-silent CheckConnection probe; the
        /// default is 5000.
        /// </summary>
        public NetworkShareClient(string rootPath, int timeout = 5 * 1000)
        {
            RelativePathSeparator = '\\';
            // Trailing backslashes are removed so GetRelativePath can cut exactly RootPath.Length
            // characters, e.g. "\\srv\share\" becomes "\\srv\share".
            RootPath = rootPath.TrimEnd('\\');
            Timeout = timeout;
        }

        public override string GetCurrentUsername()
            => Authenticator.GetCurrentUPN();

        /// <summary>
        /// The result is a flat list; entries directly under relativePath have a null parent, and
        /// in recursive mode deeper entries point to the Item of their containing folder.
        /// </summary>
        public override List<Item> GetItems(string relativePath, bool recursive = false)
        {
            CheckConnection();
            CheckRemoteFolderExists(relativePath);

            var items = new List<Item>();

            string absolutePath = GetAbsolutePath(relativePath);
            GetItemsRecursive(absolutePath, items, null, recursive);

            return items;
        }

        /// <summary>
        /// Lists folders before files at each level, and adds each folder before recursing into it,
        /// so a parent always precedes its children in the list. A hidden folder is skipped along
        /// with everything under it.
        /// </summary>
        private void GetItemsRecursive(string path, List<Item> items, Item parent, bool recursive)
        {
            foreach (string directory in Directory.GetDirectories(path))
            {
                var info = new DirectoryInfo(directory);
                if (info.Attributes.HasFlag(FileAttributes.Hidden))
                    continue;

                var item = new Item(this, parent, GetRelativePath(directory));
                items.Add(item);

                if (recursive)
                {
                    GetItemsRecursive(directory, items, item, true);
                }
            }

            foreach (string file in Directory.GetFiles(path))
            {
                var info = new FileInfo(file);
                if (info.Attributes.HasFlag(FileAttributes.Hidden))
                    continue;

                // Only file items get a size and a UTC last-write time; folder items are built
                // without them.
                var item = new Item(this, parent, GetRelativePath(file), info.Length, info.LastWriteTimeUtc);
                items.Add(item);
            }
        }

        public override void UploadFile(
            string sourcePath,
            string relativePath,
            bool createFolder = true,
            bool overwrite = true,
            TimestampSync timestampSync = TimestampSync.None)
        {
            CheckConnection();
            CheckLocalFileExists(sourcePath);
            // When overwrite is false the existence check comes first, so File.Copy below can
            // always pass true and still never replace a file the caller wanted kept.
            if (!overwrite) CheckRemoteFileNotExists(relativePath);

            string absolutePath = GetAbsolutePath(relativePath);
            try
            {
                // With createFolder the missing parent folders of the target are created;
                // otherwise the parent, taken from the relative path, must already exist.
                if (createFolder)
                    Directory.CreateDirectory(Path.GetDirectoryName(absolutePath));
                else CheckRemoteFolderExists(Path.GetDirectoryName(relativePath));

                File.Copy(sourcePath, absolutePath, true);
            }
            catch (Exception ex)
            {
                // The type test is exact, so subclasses of IOException such as
                // DirectoryNotFoundException are not wrapped and fall through to the plain
                // rethrow, which keeps their stack trace.
                if (ex is UnauthorizedAccessException || ex.GetType() == typeof(IOException))
                    throw new ForbiddenException(absolutePath, functionCall: $"UploadFile('{sourcePath}', '{relativePath}')", innerException: ex);
                throw;
            }
        }

        public override void UploadString(string relativePath, string contents, bool createFolder = true, bool overwrite = true, Encoding encoding = null)
        {
            if (encoding == null)
                encoding = Encoding.UTF8;

            // A null contents string uploads an empty file; Encoding.GetBytes writes no byte order
            // mark.
            UploadStream(relativePath, new MemoryStream(encoding.GetBytes(contents ?? "")), createFolder, overwrite);
        }

        public override void UploadStream(string relativePath, Stream stream, bool createFolder = true, bool overwrite = true)
        {
            CheckConnection();
            if (!overwrite) CheckRemoteFileNotExists(relativePath);

            string absolutePath = GetAbsolutePath(relativePath);
            try
            {
                if (createFolder)
                    Directory.CreateDirectory(Path.GetDirectoryName(absolutePath));
                else CheckRemoteFolderExists(Path.GetDirectoryName(relativePath));

                // FileMode.Create truncates an existing file, and FileShare.Read lets other
                // readers open it while it is written. Copying starts at the caller's stream's
                // current position and leaves that stream open.
                using (FileStream fileStream = File.Open(absolutePath, FileMode.Create, FileAccess.Write, FileShare.Read))
                    stream.CopyTo(fileStream);
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException || ex.GetType() == typeof(IOException))
                    throw new ForbiddenException(absolutePath, functionCall: $"UploadStream('{relativePath}')", innerException: ex);
                throw;
            }
        }

        public override void DownloadFile(
            string relativePath,
            string localPath,
            bool createFolder = true,
            bool overwrite = true,
            bool keepTimestamp = false)
        {
            // The local overwrite check runs before the connection probe, so it fails without
            // contacting the share.
            if (!overwrite) CheckLocalFileNotExists(localPath);
            CheckConnection();
            CheckRemoteFileExists(relativePath);

            string localDirectory = Path.GetDirectoryName(localPath);
            if (createFolder)
            {
                Directory.CreateDirectory(localDirectory);
            }
            else CheckLocalFolderExists(localDirectory);

            // Failures here propagate as thrown by File.Copy, without the ForbiddenException
            // wrapping that the upload methods use.
            File.Copy(GetAbsolutePath(relativePath), localPath, true);
        }

        public override string DownloadString(string relativePath, Encoding encoding = null)
        {
            CheckConnection();
            CheckRemoteFileExists(relativePath);

            string absolutePath = GetAbsolutePath(relativePath);
            if (encoding == null)
                encoding = Encoding.UTF8;

            return File.ReadAllText(absolutePath, encoding);
        }

        public override void DownloadStream(string relativePath, Stream stream)
        {
            CheckConnection();
            CheckRemoteFileExists(relativePath);

            // FileShare.ReadWrite allows the read while another process still has the file open
            // for writing; the caller's stream is neither rewound nor closed.
            using (FileStream fileStream = File.Open(GetAbsolutePath(relativePath), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                fileStream.CopyTo(stream);
        }

        public override void CreateFolder(string relativeParentPath, string name, bool createParentFolders = true, bool throwIfExisting = false)
        {
            CheckConnection();

            // The parent is trimmed so a rooted-looking value still combines, e.g. "\a\b\" and "c"
            // give "a\b\c".
            string relativeNewPath = Path.Combine(relativeParentPath.Trim('\\'), name);
            if (!createParentFolders)
                CheckRemoteFolderExists(relativeParentPath);
            // Without throwIfExisting an already existing folder is not an error, since the folder
            // is simply created if missing.
            if (throwIfExisting)
                CheckRemoteFolderNotExists(relativeNewPath);

            string absolutePath = GetAbsolutePath(relativeNewPath);
            try
            {
                Directory.CreateDirectory(absolutePath);
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException || ex.GetType() == typeof(IOException))
                    throw new ForbiddenException(absolutePath, functionCall: $"CreateFolder('{relativeParentPath}', '{name}')", innerException: ex);
                throw;
            }
        }

        public override void DeleteFolder(string relativePath, Action beforeDeleteFolderAction = null)
        {
            CheckConnection();
            CheckRemoteFolderExists(relativePath);

            // The callback runs after the existence check but before deletion; if it throws,
            // nothing is deleted.
            beforeDeleteFolderAction?.Invoke();

            string absolutePath = GetAbsolutePath(relativePath);
            try
            {
                // The true argument removes the folder together with all of its contents.
                Directory.Delete(absolutePath, true);
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException || ex.GetType() == typeof(IOException))
                    throw new ForbiddenException(absolutePath, functionCall: $"DeleteFolder('{relativePath}')", innerException: ex);
                throw;
            }
        }

        public override void RenameFolder(string oldRelativePath, string newName, bool keepTimestamps)
        {
            // The new name stays in the same parent, e.g. "\docs\old\" with "new" gives
            // "docs\new".
            string newRelativePath = Path.Combine(Path.GetDirectoryName(oldRelativePath.Trim('\\')), newName);
            MoveFolder(oldRelativePath.Trim('\\'), newRelativePath);
        }

        public override void MoveFolder(string oldRelativePath, string newRelativePath)
        {
            string absoluteSourcePath = GetAbsolutePath(oldRelativePath);
            string absoluteDestinationPath = GetAbsolutePath(newRelativePath);
            // Moving onto the same path, ignoring case, returns before the connection probe, so a
            // no-op rename never touches the share.
            if (absoluteSourcePath.Equals(absoluteDestinationPath, StringComparison.OrdinalIgnoreCase))
                return;

            string oldRemoteParentPath = Path.GetDirectoryName(oldRelativePath.Trim('\\'));
            string newRemoteParentPath = Path.GetDirectoryName(newRelativePath.Trim('\\'));

            CheckConnection();
            CheckRemoteFolderExists(oldRelativePath);
            // The destination parent is checked only when it differs, because the existing source
            // already proves its own parent exists.
            if (!oldRemoteParentPath.Equals(newRemoteParentPath, StringComparison.OrdinalIgnoreCase))
                CheckRemoteFolderExists(newRemoteParentPath);
            // The destination must be free, so a move never merges into or replaces an existing
            // folder.
            CheckRemoteFolderNotExists(newRelativePath);

            try
            {
                Directory.Move(absoluteSourcePath, absoluteDestinationPath);
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException || ex.GetType() == typeof(IOException))
                    throw new ForbiddenException(absoluteDestinationPath, functionCall: $"MoveFolder('{oldRelativePath}', '{newRelativePath}')", innerException: ex);
                throw;
            }
        }

        public override void CopyRemoteFolder(string relativeSourcePath, string relativeDestinationPath)
        {
            CheckConnection();
            CheckRemoteFolderExists(relativeSourcePath);
            // The destination folder must not exist yet; the whole source tree is copied into a
            // new folder.
            CheckRemoteFolderNotExists(relativeDestinationPath);

            string absoluteSourcePath = GetAbsolutePath(relativeSourcePath);
            string absoluteDestinationPath = GetAbsolutePath(relativeDestinationPath);
            try
            {
                Directory.Copy(absoluteSourcePath, absoluteDestinationPath);
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException || ex.GetType() == typeof(IOException))
                    throw new ForbiddenException(absoluteDestinationPath, functionCall: $"CopyRemoteFolder('{relativeSourcePath}', '{relativeDestinationPath}')", innerException: ex);
                throw;
            }
        }

        public override void RenameFile(string oldRelativePath, string newName)
        {
            // Same-parent rename by delegation, e.g. "a\x.txt" with "y.txt" moves to "a\y.txt".
            string newRelativePath = Path.Combine(Path.GetDirectoryName(oldRelativePath.Trim('\\')), newName);
            MoveFile(oldRelativePath.Trim('\\'), newRelativePath);
        }

        public override void MoveFile(string oldRelativePath, string newRelativePath)
        {
            string absoluteSourcePath = GetAbsolutePath(oldRelativePath);
            string absoluteDestinationPath = GetAbsolutePath(newRelativePath);
            // Same short-circuit as MoveFolder, comparing absolute paths without regard to case
            // before any check runs.
            if (absoluteSourcePath.Equals(absoluteDestinationPath, StringComparison.OrdinalIgnoreCase))
                return;

            string oldRemoteParentPath = Path.GetDirectoryName(oldRelativePath.Trim('\\'));
            string newRemoteParentPath = Path.GetDirectoryName(newRelativePath.Trim('\\'));

            CheckConnection();
            CheckRemoteFileExists(oldRelativePath);
            if (!oldRemoteParentPath.Equals(newRemoteParentPath, StringComparison.OrdinalIgnoreCase))
                CheckRemoteFolderExists(newRemoteParentPath);
            // An existing destination file blocks the move instead of being replaced.
            CheckRemoteFileNotExists(newRelativePath);

            try
            {
                File.Move(absoluteSourcePath, absoluteDestinationPath);
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException || ex.GetType() == typeof(IOException))
                    throw new ForbiddenException(absoluteDestinationPath, functionCall: $"MoveFile('{oldRelativePath}', '{newRelativePath}')", innerException: ex);
                throw;
            }
        }

        public override void DeleteFile(string relativePath)
        {
            CheckConnection();
            CheckRemoteFileExists(relativePath);

            string absolutePath = GetAbsolutePath(relativePath);
            try
            {
                File.Delete(absolutePath);
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException || ex.GetType() == typeof(IOException))
                    throw new ForbiddenException(absolutePath, functionCall: $"DeleteFile('{relativePath}')", innerException: ex);
                throw;
            }
        }

        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "False positive with task")]
        public override void CheckConnection(bool silent = false)
        {
            // Silent mode probes the root folder synchronously with no time limit and wraps any
            // failure, including a missing root, in ConnectionException.
            if (silent)
            {
                try
                {
                    CheckRemoteFolderExists("");
                }
                catch (Exception ex)
                {
                    throw new ConnectionException($"CheckConnection('{silent}')", innerException: ex);
                }
            }
            else
            {
                Exception exception = null;
                // The probe runs on a separate task so a hanging share cannot block the caller for
                // longer than Timeout. The captured exception lets a fast failure be reported as
                // the inner exception.
                var task = new Task<bool>(() =>
                {
                    try
                    {
                        CheckRemoteFolderExists("");
                        return true;
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                        return false;
                    }
                });
                task.Start();

                // Result is read only after Wait has returned true, so it never blocks. On a
                // timeout the task keeps running, and exception is usually still null, so the
                // ConnectionException has no inner exception.
                if (!task.Wait(Timeout) || !task.Result)
                {
                    throw new ConnectionException($"CheckConnection('{silent}')", innerException: exception);
                }
            }
        }

        public override bool FolderExists(string relativePath)
        {
            // Probing first means an unreachable share raises ConnectionException instead of
            // returning false.
            CheckConnection();
            return Directory.Exists(GetAbsolutePath(relativePath));
        }

        public override bool FileExists(string relativePath)
        {
            CheckConnection();
            return File.Exists(GetAbsolutePath(relativePath));
        }

        /// <summary>
        /// Leading backslashes must be trimmed, because Path.Combine drops RootPath when the second
        /// part is rooted. For example, with RootPath "\\srv\share", "\a\b.txt" gives
        /// "\\srv\share\a\b.txt", and "" gives the root itself.
        /// </summary>
        public string GetAbsolutePath(string relativePath)
            => Path.Combine(RootPath, relativePath.Trim('\\'));

        /// <summary>
        /// The input is expected to start with RootPath; the prefix is cut by length without
        /// comparing text, so "\\srv\share\a\b.txt" gives "a\b.txt".
        /// </summary>
        public string GetRelativePath(string absolutePath)
            => absolutePath.Substring(RootPath.Length).Trim('\\');

        /// <summary>
        /// These four checks do no connection probe of their own; callers run CheckConnection
        /// first. The exceptions report the relative path the caller passed.
        /// </summary>
        public override void CheckRemoteFolderExists(string relativePath)
        {
            if (Directory.Exists(GetAbsolutePath(relativePath))) return;
            throw new FolderNotFoundException(relativePath, functionCall: $"CheckRemoteFolderExists('{relativePath}')");
        }

        public override void CheckRemoteFolderNotExists(string relativePath)
        {
            if (!Directory.Exists(GetAbsolutePath(relativePath))) return;
            throw new FolderExistsException(relativePath, functionCall: $"CheckRemoteFolderNotExists('{relativePath}')");
        }

        public override void CheckRemoteFileExists(string relativePath)
        {
            if (File.Exists(GetAbsolutePath(relativePath))) return;
            throw new FileNotFoundException(relativePath, functionCall: $"CheckRemoteFileExists('{relativePath}')");
        }

        public override void CheckRemoteFileNotExists(string relativePath)
        {
            if (!File.Exists(GetAbsolutePath(relativePath))) return;
            throw new FileExistsException(relativePath, functionCall: $"CheckRemoteFileNotExists('{relativePath}')");
        }

        public override DateTime GetTimeLastModifiedUtc(string relativePath)
        {
            CheckConnection();
            CheckRemoteFileExists(relativePath);

            return File.GetLastWriteTimeUtc(GetAbsolutePath(relativePath));
        }

        /// <summary>
        /// With verify false a failure to set the time is ignored. With verify true, any exception
        /// type, not only access errors, becomes NoFullControlException.
        /// </summary>
        public override void SetTimeLastModifiedUtc(string relativePath, DateTime timeLastModified, bool verify = true)
        {
            CheckConnection();
            CheckRemoteFileExists(relativePath);

            string absolutePath = GetAbsolutePath(relativePath);
            try
            {
                File.SetLastWriteTimeUtc(absolutePath, timeLastModified);
            }
            catch (Exception ex)
            {
                if (verify) throw new NoFullControlException(absolutePath, functionCall: $"SetTimeLastModifiedUtc('{relativePath}', '{timeLastModified}')", innerException: ex);
            }
        }
    }
}
