using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using talraNex.Exceptions;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using File = Alphaleonis.Win32.Filesystem.File;
using FileNotFoundException = talraNex.Exceptions.FileNotFoundException;

namespace talraNex
{
    /// <summary>
    /// A file store (network share or SharePoint library) reached through paths relative to its
    /// root. Missing or existing items are reported with the talraNex.Exceptions types.
    /// </summary>
    public abstract class Client
    {
        /// <summary>
        /// Separator that Item.RelativePath uses
        /// </summary>
        public char RelativePathSeparator { get; protected set; } = '\\';

        public abstract string GetCurrentUsername();

        /// <summary>
        /// Folders and files below the folder, with sizes and UTC timestamps for files
        /// </summary>
        public abstract List<Item> GetItems(string relativePath, bool recursive = false);

        /// <summary>
        /// TimestampSync chooses whether, and which way, the modification time is copied after the
        /// upload.
        /// </summary>
        public abstract void UploadFile(string sourcePath, string relativePath, bool createFolder = true, bool overwrite = true, TimestampSync timestampSync = TimestampSync.None);
        public abstract void UploadString(string relativePath, string contents, bool createFolder = true, bool overwrite = true, Encoding encoding = null);
        public abstract void UploadStream(string relativePath, Stream stream, bool createFolder = true, bool overwrite = true);

        /// <summary>
        /// Uploads the image in the given format
        /// </summary>
        public void UploadImage(string relativePath, Image image, ImageFormat format, bool createFolder = true, bool overwrite = true)
        {
            // The image is encoded into memory first because UploadStream takes a stream; the
            // upload finishes before the stream is disposed.
            using (var stream = new MemoryStream())
            {
                image.Save(stream, format);
                // Save leaves the position at the end. Without rewinding, an implementation that
                // copies from the current position would upload nothing, and SharePointClient
                // copies that way.
                stream.Position = 0;
                UploadStream(relativePath, stream, createFolder, overwrite);
            }
        }

        public abstract void DownloadFile(string relativePath, string localPath, bool createFolder = true, bool overwrite = true, bool keepTimestamp = false);
        public abstract string DownloadString(string relativePath, Encoding encoding = null);
        public abstract void DownloadStream(string relativePath, Stream stream);

        public abstract void CreateFolder(string relativeParentPath, string name, bool createParentFolders = true, bool throwIfExisting = false);
        public abstract void DeleteFolder(string relativePath, Action beforeDeleteFolderAction = null);
        public abstract void RenameFolder(string oldRelativePath, string newName, bool keepTimestamps);
        public abstract void MoveFolder(string oldRelativePath, string newRelativePath);
        public abstract void CopyRemoteFolder(string relativeSourcePath, string relativeDestinationPath);

        public abstract void RenameFile(string oldRelativePath, string newName);
        public abstract void MoveFile(string oldRelativePath, string newRelativePath);
        public abstract void DeleteFile(string relativePath);

        /// <summary>
        /// Throws ConnectionException if the store cannot be reached
        /// </summary>
        public abstract void CheckConnection(bool silent = false);

        public abstract bool FolderExists(string relativePath);
        public abstract bool FileExists(string relativePath);

        /// <summary>
        /// Remote counterparts of the local checks below; SharePointClient throws the same
        /// exception types.
        /// </summary>
        public abstract void CheckRemoteFolderExists(string relativePath);
        public abstract void CheckRemoteFolderNotExists(string relativePath);
        public abstract void CheckRemoteFileExists(string relativePath);
        public abstract void CheckRemoteFileNotExists(string relativePath);

        public abstract DateTime GetTimeLastModifiedUtc(string relativePath);
        /// <summary>
        /// With verify, SharePointClient reads the time back and throws if it differs.
        /// </summary>
        public abstract void SetTimeLastModifiedUtc(string relativePath, DateTime timeLastModified, bool verify = true);

        /// <summary>
        /// File and Directory here are AlphaFS's, as the aliases show, not System.IO's. Each check
        /// returns when the path is as expected and throws otherwise.
        /// </summary>
        public static void CheckLocalFolderExists(string path)
        {
            if (Directory.Exists(path)) return;
            throw new FolderNotFoundException(path, true, $"CheckLocalFolderExists('{path}')");
        }

        public static void CheckLocalFolderNotExists(string path)
        {
            if (!Directory.Exists(path)) return;
            throw new FolderExistsException(path, true, $"CheckLocalFolderNotExists('{path}')");
        }

        public static void CheckLocalFileExists(string path)
        {
            if (File.Exists(path)) return;
            throw new FileNotFoundException(path, true, $"CheckLocalFileExists('{path}')");
        }

        public static void CheckLocalFileNotExists(string path)
        {
            if (!File.Exists(path)) return;
            throw new FileExistsException(path, true, $"CheckLocalFileNotExists('{path}')");
        }
    }
}
