/*
 * Keeps one location's shared elements in step between a remote store reached through
 * Provider.Client, a local copy under TeamElementsPath and an in-memory TeamElements.xml tree of
 * menu and item elements. An element is a data file plus a PNG thumbnail whose text chunk holds
 * the item's XML. Folder and item edits take a cross-process named-mutex lock and change the
 * remote store before the XML tree or the local copy, which is skipped when the provider is
 * NoSync. Sync rebuilds the local copy from a server listing, then rebuilds TeamElements.xml by
 * scanning local folders and reading each thumbnail's embedded XML. Sync state is kept in marker
 * files under the user path, and progress goes to a per-location log in the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;
using telteZo.Modules.ElementWizard.TeamElements.Providers;
using talraNex;
using talraNex.Exceptions;
using talraNex.Helpers;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using NamedPipeWrapper;
using System.Diagnostics;

namespace telteZo.Modules.ElementWizard.TeamElements
{
    /// <summary>
    /// One configured location, built from its XML element; the id attribute names its user folder,
    /// mutex and log file.
    /// </summary>
    public class TeamElementsLocation
    {
        /// <summary>
        /// Keyword of the PNG text chunk that stores an item's XML inside its thumbnail; written on
        /// upload and rename, read when the XML is rebuilt.
        /// </summary>
        public const string PNG_KEYWORD = "rendavo_ew";

        /// <summary>
        /// Cached by TeamElementsLogPath on first use, because Id does not change after
        /// construction.
        /// </summary>
        private string logPath;
        /// <summary>
        /// Pipe client of the latest SendMessageToTray call; Client_ServerMessage stops it and sets
        /// it to null.
        /// </summary>
        private NamedPipeClient<string> client;

        public Provider Provider { get; private set; }
        public string Id { get; private set; }
        /// <summary>
        /// Named system mutex shared by every process that opens the same Id; TeamElementsLock
        /// waits on it.
        /// </summary>
        public Mutex Mutex { get; private set; }
        public XmlElement Xml { get; private set; }
        /// <summary>
        /// Tree rooted at a teamelements element; menu elements are folders and item elements are
        /// files, and GetRelativePath maps nodes to paths.
        /// </summary>
        public SafeXmlDocument TeamElementsXml { get; private set; }
        /// <summary>
        /// Set only for the length of a Sync; the NoSync branch of Sync checks it and skips the
        /// rebuild when it is already set.
        /// </summary>
        public bool IsBusy { get; private set; }
        public bool IsCustomization { get; private set; }

        public event EventHandler SyncComplete;

        /// <summary>
        /// Write time of the lastSync marker, so it changes whenever LastSyncSuccess is set;
        /// DateTime.MinValue when the file is missing or unreadable.
        /// </summary>
        public DateTime LastSync
        {
            get
            {
                try
                {
                    string syncFilename = TeamElementsLastSyncPath;
                    if (File.Exists(syncFilename)) return File.GetLastWriteTime(syncFilename);
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Reads the same lastSync file as LastSync: content "1" gives true, any other content
        /// false, a missing file null, and a read error false.
        /// </summary>
        public bool? LastSyncSuccess
        {
            get
            {
                try
                {
                    string statusFileName = TeamElementsLastSyncPath;
                    if (File.Exists(statusFileName)) return (File.ReadAllText(statusFileName) == "1");
                    return null;
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
                return false;
            }
            set
            {
                try
                {
                    // A null value is written as "0", so reading it back gives false rather than
                    // null; the tray process is then told to refresh.
                    File.WriteAllText(TeamElementsLastSyncPath, (value ?? false) ? "1" : "0");
                    SendMessageToTray("UpdateStatus");
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
            }
        }

        public string Name
        {
            get
            {
                return Xml.GetAttribute("name");
            }
        }

        /// <summary>
        /// Always under the user profile, even for NoSync providers, so TeamElements.xml, lastSync
        /// and nextSync stay local while the element files may live at the provider location.
        /// </summary>
        public string TeamElementsUserPath
        {
            get
            {
                return Path.Combine(Core.Paths.User, "TeamElements", Id);
            }
        }

        /// <summary>
        /// Folder that holds the element files: the provider location itself when NoSync, otherwise
        /// the user folder.
        /// </summary>
        public string TeamElementsPath
        {
            get
            {
                string path = (Provider.NoSync ? Provider.Location : TeamElementsUserPath);
                // The trailing backslash lets IsInTeamElementsPath reject a sibling such as
                // ...\abcX when the base is ...\abc\, and keeps Substring(TeamElementsPath.Length)
                // in GetLocalFiles and GetLocalFolders at the start of the relative path.
                if (!path.EndsWith("\\"))
                {
                    path += "\\";
                }
                return path;
            }
        }

        public string TeamElementsXmlPath
        {
            get
            {
                return Path.Combine(TeamElementsUserPath, "TeamElements.xml");
            }
        }

        public string TeamElementsLastSyncPath
        {
            get
            {
                return Path.Combine(TeamElementsUserPath, "lastSync");
            }
        }

        /// <summary>
        /// The scheduled time is stored as the write time of an empty file, not as file content.
        /// </summary>
        public string TeamElementsNextSyncPath
        {
            get
            {
                return Path.Combine(TeamElementsUserPath, "nextSync");
            }
        }

        /// <summary>
        /// One log per location id, shared by the tray and other processes, which Log tells apart
        /// with its T and P column.
        /// </summary>
        public string TeamElementsLogPath
        {
            get
            {
                if (logPath == null)
                {
                    logPath = Path.Combine(Core.Paths.Temp, "telteZoteamsync_" + Id + "_log.txt");
                }
                return logPath;
            }
        }

        /// <summary>
        /// DateTime.MinValue means nothing is scheduled: the getter returns it when the file is
        /// missing, and the setter deletes the file when given it.
        /// </summary>
        public DateTime NextSync
        {
            get
            {
                if (File.Exists(TeamElementsNextSyncPath))
                {
                    try
                    {
                        return File.GetLastWriteTime(TeamElementsNextSyncPath);
                    }
                    catch (Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                }
                return DateTime.MinValue;
            }
            set
            {
                // Writing empty text first creates or truncates the file so its write time can
                // then be set to the scheduled moment.
                if (value != DateTime.MinValue)
                {
                    try
                    {
                        File.WriteAllText(TeamElementsNextSyncPath, string.Empty);
                        File.SetLastWriteTime(TeamElementsNextSyncPath, value);
                    }
                    catch (Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                }
                else
                {
                    try
                    {
                        if (File.Exists(TeamElementsNextSyncPath))
                        {
                            File.Delete(TeamElementsNextSyncPath);
                        }
                    }
                    catch (Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                }
            }
        }

        /// <summary>
        /// Loads TeamElements.xml from the user folder, or creates the folder and saves a document
        /// holding only an empty teamelements root.
        /// </summary>
        public TeamElementsLocation(XmlElement xElement, bool isCustomization = false)
        {
            Xml = xElement;
            Id = xElement.GetAttribute("id");
            IsCustomization = isCustomization;

            XmlElement xProvider = xElement.SelectSingleNode("./provider") as XmlElement;
            Provider = Provider.GetProvider(xProvider, this);
            // The provider is resolved with this instance passed in, so it is only partly built at
            // that point: Mutex is still null.
            if (Provider == null) throw new Exception("Invalid provider");

            TeamElementsXml = new SafeXmlDocument();
            if (File.Exists(TeamElementsXmlPath))
            {
                TeamElementsXml.Load(TeamElementsXmlPath);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(TeamElementsXmlPath));
                TeamElementsXml.AppendChild(TeamElementsXml.CreateElement("teamelements"));
                Save();
            }

            // Monitoring starts before Mutex is created, so anything it triggers at once must not
            // take a TeamElementsLock.
            Provider.StartLocationMonitoring();

            // The name depends only on Id, so two instances or processes with the same id share
            // one lock.
            Mutex = new Mutex(false, "rendavo_TeamElements_" + Id);
        }

        /// <summary>
        /// Disposes the mutex handle when the object is collected; no lock is released here.
        /// </summary>
        ~TeamElementsLocation()
        {
            if (Mutex != null)
            {
                Mutex.Dispose();
            }
        }

        public void OnSyncComplete()
        {
            if (SyncComplete != null)
            {
                SyncComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates the folder remotely first, with throwIfExisting, so a name that is already taken
        /// throws before the local folder or the XML changes. Only the in-memory tree gains the new
        /// menu; Save writes it to disk.
        /// </summary>
        public XmlElement CreateFolder(XmlElement xElement, string name)
        {
            using (new TeamElementsLock(this))
            {
                // Create remote folder
                string relativePath = GetRelativePath(xElement);
                string remotePath = Path.Combine(relativePath, name);
                // Example: with xElement at "A\B" and name "C", the remote folder "C" is created
                // in "A\B" and the new local folder is TeamElementsPath plus "A\B\C".
                Provider.Client.CreateFolder(relativePath, name, throwIfExisting: true);
                Log("Remote folder " + remotePath + " created.");

                // Create local folder
                if (!Provider.NoSync)
                {
                    string localPath = Path.Combine(TeamElementsPath, remotePath);
                    Directory.CreateDirectory(localPath);
                    Log("Local folder " + localPath + " created.");
                }

                // Add folder in TeamElements.xml
                XmlElement xNewMenu = xElement.OwnerDocument.CreateElement("menu");
                // The menu's name is what GetRelativePath later uses as its path segment, so it
                // must equal the folder name created above.
                xNewMenu.SetAttribute("name", name);
                xElement.AppendChild(xNewMenu);
                Log("Folder " + remotePath + " added to XML.");

                return xNewMenu;
            }
        }

        /// <summary>
        /// Moves a menu with all its contents under another menu, keeping its name: remote first,
        /// then the XML node, then the local folder.
        /// </summary>
        public void MoveFolder(XmlElement xSrcMenu, XmlElement xDstMenu)
        {
            using (new TeamElementsLock(this))
            {
                // Rename remote folder
                string srcPath = GetRelativePath(xSrcMenu);
                string dstPath = GetRelativePath(xDstMenu);
                string dstRemotePath = Path.Combine(dstPath, xSrcMenu.GetAttribute("name"));
                // Example: source "A\X" and destination menu "B" give the remote target "B\X".
                Provider.Client.MoveFolder(srcPath, dstRemotePath);
                Log("Remote folder " + srcPath + " moved to " + dstRemotePath + ".");

                // Change path in TeamElements.xml
                xSrcMenu.ParentNode.RemoveChild(xSrcMenu);
                xDstMenu.AppendChild(xSrcMenu);
                Log("Folder " + srcPath + " moved to " + dstRemotePath + " in XML.");

                // Rename local folder
                if (!Provider.NoSync)
                {
                    // The local move requires that the source and destination parent exist and
                    // that the target does not, each checked before Directory.Move.
                    string localSrcPath = Path.Combine(TeamElementsPath, srcPath);
                    talraNex.Client.CheckLocalFolderExists(localSrcPath);
                    talraNex.Client.CheckLocalFolderExists(Path.Combine(TeamElementsPath, dstPath));
                    string localDstPath = Path.Combine(TeamElementsPath, dstRemotePath);
                    talraNex.Client.CheckLocalFolderNotExists(Path.Combine(TeamElementsPath, dstRemotePath));
                    Directory.Move(localSrcPath, localDstPath);
                    Log("Local folder " + srcPath + " moved to " + dstRemotePath + ".");
                }
            }
        }

        /// <summary>
        /// Changes only the last path segment; the folder stays under the same parent.
        /// </summary>
        public void RenameFolder(XmlElement xMenu, string name)
        {
            using (new TeamElementsLock(this))
            {
                // Rename remote folder
                string relativePath = GetRelativePath(xMenu);
                // Example: "A\B\Old" split on backslash, last segment replaced by "New" and joined
                // again, gives "A\B\New".
                string[] segments = relativePath.Split('\\');
                segments[segments.Length - 1] = name;
                string newRelativePath = string.Join("\\", segments);
                Provider.Client.MoveFolder(relativePath, newRelativePath);
                Log("Remote folder " + relativePath + " renamed to " + newRelativePath + ".");

                // Change path in TeamElements.xml
                xMenu.SetAttribute("name", name);
                Log("Folder " + relativePath + " renamed to " + newRelativePath + " in XML.");

                // Rename local folder
                if (!Provider.NoSync)
                {
                    string localPath = Path.Combine(TeamElementsPath, relativePath);
                    talraNex.Client.CheckLocalFolderExists(localPath);
                    string newLocalPath = Path.Combine(TeamElementsPath, newRelativePath);
                    talraNex.Client.CheckLocalFolderNotExists(newLocalPath);
                    Directory.Move(localPath, newLocalPath);
                    Log("Local folder " + localPath + " renamed to " + newLocalPath + ".");
                }
            }
        }

        /// <summary>
        /// The remote delete receives a check that throws FolderChangedException when the remote
        /// contents differ from the local copy; a failed local delete is only logged, after remote
        /// and XML are already updated.
        /// </summary>
        public void DeleteFolder(XmlElement xMenu)
        {
            using (new TeamElementsLock(this))
            {
                // Delete remote folder
                string relativePath = GetRelativePath(xMenu);
                // The callback compares the remote listing with the local copy, so in synced mode
                // remote content that has not been synced down yet blocks the delete.
                Provider.Client.DeleteFolder(relativePath,
                beforeDeleteFolderAction: () =>
                {
                    CheckFolderContentsChanged(relativePath);
                });
                Log("Remote folder " + relativePath + " deleted.");

                // Delete menu from TeamElements.xml
                xMenu.ParentNode.RemoveChild(xMenu);
                Log("Folder " + relativePath + " removed from XML.");

                // Delete local folder
                if (!Provider.NoSync)
                {
                    string localPath = Path.Combine(TeamElementsPath, relativePath);
                    try
                    {
                        Directory.Delete(localPath, true, true);
                        Log("Local folder " + localPath + " deleted.");
                    }
                    catch (Exception e)
                    {
                        Log("Error deleting local folder " + localPath + ".");
                        Log(e);
                    }
                }
            }
        }

        /// <summary>
        /// Compares both listings recursively below relativePath; paths on both sides are matched
        /// exactly, including case, after sorting.
        /// </summary>
        private void CheckFolderContentsChanged(string relativePath)
        {
            List<string> localFolders = GetLocalFolders(relativePath);
            List<string> localFiles = GetLocalFiles(relativePath).Keys.ToList();
            List<Item> serverItems = Provider.Client.GetItems(relativePath, true);
            List<string> serverFolders = serverItems.Where(i => i.ItemType == ItemType.Folder).Select(i => i.RelativePath).ToList();
            List<string> serverFiles = serverItems.Where(i => i.ItemType == ItemType.File).Select(i => i.RelativePath).ToList();

            // Any extra, missing or differently cased file or folder on either side counts as a
            // change.
            if (!serverFolders.OrderBy(f => f).SequenceEqual(localFolders.OrderBy(f => f)) ||
                !serverFiles.OrderBy(f => f).SequenceEqual(localFiles.OrderBy(f => f)))
            {
                LogHelpers.Log("Contents of remote folder " + relativePath + " have changed.");
                throw new FolderChangedException();
            }
        }

        /// <summary>
        /// Uploads a file, and unless NoSync also copies it into the local copy so it needs no
        /// download at the next Sync.
        /// </summary>
        private void UploadFile(string sourcePath, string path)
        {
            // The timestamp mode passed here is None; the local copy's time is set by hand below.
            Provider.Client.UploadFile(sourcePath, path, true, true, TimestampSync.None);
            Log("File " + sourcePath + " uploaded to " + path + ".");

            if (!Provider.NoSync)
            {
                // Copy local file
                string destinationPath = Path.Combine(TeamElementsPath, path);
                talraNex.Client.CheckLocalFolderExists(Path.GetDirectoryName(destinationPath));
                File.Copy(sourcePath, destinationPath, true);
                Log("File " + sourcePath + " copied to " + destinationPath + ".");

                // Update timestamp
                DateTime timestamp = Provider.Client.GetTimeLastModifiedUtc(path);
                if (timestamp != DateTime.MinValue)
                {
                    Log(string.Format("UTC timestamp of remote file {0} retrieved: {1}.", path, timestamp));
                    File.SetLastWriteTimeUtc(destinationPath, timestamp);
                    Log(string.Format("UTC timestamp of file {0} set to {1}.", destinationPath, timestamp));
                }
                else
                {
                    Log("Invalid UTC timestamp of remote file " + path + ".");
                }
            }
        }

        /// <summary>
        /// Changes only the display name: the file attribute, and so the file path, stays the same.
        /// The thumbnail's embedded XML is updated and uploaded first, then the tree node.
        /// </summary>
        public void RenameItem(XmlElement xItem, string name)
        {
            using (new TeamElementsLock(this))
            {
                // Check connection
                Provider.Client.CheckConnection(false);

                // Update thumb
                XmlElement xRenamedItem = (XmlElement)xItem.Clone();
                // A clone carries the new name so the thumbnail gets the updated XML while the
                // live node is still unchanged if the upload throws.
                xRenamedItem.SetAttribute("name", name);
                UpdateThumbXml(xItem, xRenamedItem.OuterXml);

                // Change name in TeamElements.xml
                string oldName = xItem.GetAttribute("name");
                xItem.SetAttribute("name", name);
                Log("Item " + oldName + " renamed to " + name + ".");

                // Sort again
                XmlElement xMenu = (XmlElement)xItem.ParentNode;
                // The item is removed and re-inserted so its position follows the name-based
                // ordering of InsertItem.
                xMenu.RemoveChild(xItem);
                InsertItem(xItem, xMenu);
            }
        }

        /// <summary>
        /// Same sequence as RenameItem but for the tags attribute; the item's position does not
        /// depend on tags, so it is not moved.
        /// </summary>
        public void UpdateItemTags(XmlElement xItem, string tags)
        {
            using (new TeamElementsLock(this))
            {
                // Check connection
                Provider.Client.CheckConnection(false);

                // Update thumb
                XmlElement xTaggedItem = (XmlElement)xItem.Clone();
                xTaggedItem.SetAttribute("tags", tags);
                UpdateThumbXml(xItem, xTaggedItem.OuterXml);

                // Update tags for item in TeamElements.xml
                string oldTags = xItem.GetAttribute("tags");
                xItem.SetAttribute("tags", tags);
                Log("Item tags changed from " + oldTags + " to " + tags + ".");
            }
        }

        /// <summary>
        /// Rewrites the item XML stored in an item's thumbnail and uploads it, working on a temp
        /// copy so the local thumbnail is only replaced through UploadFile.
        /// </summary>
        private void UpdateThumbXml(XmlElement xItem, string xml)
        {
            string relativePath = GetRelativePath(xItem);
            Provider.Client.CheckRemoteFileExists(relativePath);
            string thumbPath = TeamElementsCore.GetThumbPath(relativePath);
            string thumbLocalPath = Path.Combine(TeamElementsPath, thumbPath);
            // The temp copy keeps the thumbnail's file name and is placed directly in the temp
            // folder.
            string tmpFileName = Path.Combine(Core.Paths.Temp, Path.GetFileName(thumbPath));

            // Copy thumb locally
            talraNex.Client.CheckLocalFileExists(thumbLocalPath);
            // File.Copy is called without overwrite, so an existing file of that name in temp
            // makes this throw.
            File.Copy(thumbLocalPath, tmpFileName);
            Log("Thumb copied from " + thumbLocalPath + " to " + tmpFileName + ".");

            // Change XML
            ImageHelpers.WritePngUtf8Chunk(tmpFileName, PNG_KEYWORD, xml);
            Log("XML written to thumb " + tmpFileName + ".");

            // Upload thumb
            try
            {
                // The finally block removes the temp copy whether or not the upload succeeds; a
                // failed delete is logged and not rethrown.
                UploadFile(tmpFileName, thumbPath);
            }
            finally
            {
                // Delete thumb locally
                try
                {
                    File.Delete(tmpFileName);
                    Log("Temp thumb " + tmpFileName + " deleted.");
                }
                catch (Exception e)
                {
                    Log("Error deleting temp thumb " + tmpFileName + ".");
                    Log(e);
                }
            }
        }

        /// <summary>
        /// Moves an item's thumbnail and data file into another menu, keeping the file name:
        /// thumbnail remotely, data file remotely, XML node, then both local files.
        /// </summary>
        public void MoveItem(XmlElement xItem, XmlElement xMenu)
        {
            using (new TeamElementsLock(this))
            {
                string path = GetRelativePath(xItem);
                string menuPath = GetRelativePath(xMenu);
                // Example: item "A\x.docx" moved to menu "B" gets the destination "B\x.docx"; the
                // thumbnail paths are derived from both by GetThumbPath.
                string destinationPath = Path.Combine(menuPath, Path.GetFileName(path));
                string pathThumb = TeamElementsCore.GetThumbPath(path);
                string destinationPathThumb = TeamElementsCore.GetThumbPath(destinationPath);

                // Move remote thumb
                Provider.Client.MoveFile(pathThumb, destinationPathThumb);
                // The thumbnail is moved before the data file.
                Log("Remote thumb " + pathThumb + " moved to " + destinationPathThumb + ".");

                // Move remote file
                Provider.Client.MoveFile(path, destinationPath);
                Log("Remote file " + path + " moved to " + destinationPath + ".");

                // Move item in TeamElements.xml
                xItem.ParentNode.RemoveChild(xItem);
                InsertItem(xItem, xMenu);
                Log("Item moved from " + path + " to " + destinationPath + " in XML.");

                // All six local checks run before either local move, so a missing source or
                // existing target throws before any local file moves.
                if (!Provider.NoSync)
                {
                    // Check local thumb and file
                    string localPath = Path.Combine(TeamElementsPath, pathThumb);
                    talraNex.Client.CheckLocalFolderExists(Path.GetDirectoryName(localPath));
                    talraNex.Client.CheckLocalFileExists(localPath);
                    string localDestinationPath = Path.Combine(TeamElementsPath, destinationPathThumb);
                    talraNex.Client.CheckLocalFolderExists(Path.GetDirectoryName(localDestinationPath));
                    talraNex.Client.CheckLocalFileNotExists(localDestinationPath);
                    string localFilePath = Path.Combine(TeamElementsPath, path);
                    talraNex.Client.CheckLocalFileExists(localFilePath);
                    string localDestinationFilePath = Path.Combine(TeamElementsPath, destinationPath);
                    talraNex.Client.CheckLocalFileNotExists(localDestinationFilePath);

                    // Move local thumb
                    File.Move(localPath, localDestinationPath);
                    Log("Local thumb " + localPath + " moved to " + localDestinationPath + ".");

                    // Move local file
                    File.Move(localFilePath, localDestinationFilePath);
                    Log("Local file " + localFilePath + " moved to " + localDestinationFilePath + ".");
                }
            }
        }

        /// <summary>
        /// Places an item among its menu's items, ordered by name, then file, compared
        /// case-insensitively. Menus are not counted when looking for the position.
        /// </summary>
        public void InsertItem(XmlElement xItem, XmlElement xMenu)
        {
            XmlNodeList xItems = xMenu.SelectNodes("./item");
            if (xItems.Count == 0)
            {
                xMenu.AppendChild(xItem);
                return;
            }

            // The broken-bar separator joins name and file into one sort key.
            string tag = xItem.GetAttribute("name") + "¦" + xItem.GetAttribute("file");
            for (int i = 0; i < xItems.Count; i++)
            {
                XmlElement xExistingItem = (XmlElement)xItems[i];
                string existingTag = xExistingItem.GetAttribute("name") + "¦" + xExistingItem.GetAttribute("file");
                // Example: keys "apple¦1", "pear¦2" and a new "Banana¦3": "banana" sorts after
                // "apple" and before "pear" ignoring case, so it goes before pear.
                if (String.Compare(tag, existingTag, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    xMenu.InsertBefore(xItem, xExistingItem);
                    return;
                }
                // Reached only when no existing item sorts after the new one, so it goes after the
                // last item.
                if (i == xItems.Count - 1)
                {
                    xMenu.InsertAfter(xItem, xExistingItem);
                }
            }
        }

        /// <summary>
        /// A failed thumbnail delete throws before anything else changes; a failed data-file delete
        /// is only logged, and the XML and local removal still happen.
        /// </summary>
        public void DeleteItem(XmlElement xItem)
        {
            using (new TeamElementsLock(this))
            {
                // Delete remote thumb
                string relativePath = GetRelativePath(xItem);
                string remoteThumbPath = TeamElementsCore.GetThumbPath(relativePath);
                Provider.Client.DeleteFile(remoteThumbPath);
                Log("Remote thumb " + remoteThumbPath + " deleted.");

                // Delete remote file
                try
                {
                    // Runs after the thumbnail has already been deleted remotely.
                    Provider.Client.DeleteFile(relativePath);
                    Log("Remote file " + relativePath + " deleted.");
                }
                catch (Exception e)
                {
                    Log("Remote file " + relativePath + " could not be deleted.");
                    Log(e);
                }

                // Remove item from TeamElements.xml
                xItem.ParentNode.RemoveChild(xItem);
                Log("Item " + relativePath + " removed from XML.");

                // Delete local files
                if (!Provider.NoSync)
                {
                    // Local files are deleted only if present, so a partly synced local copy does
                    // not make this throw.
                    string localThumbPath = Path.Combine(TeamElementsPath, remoteThumbPath);
                    if (File.Exists(localThumbPath))
                    {
                        File.Delete(localThumbPath);
                        Log("Local thumb " + localThumbPath + " deleted.");
                    }
                    string localPath = Path.Combine(TeamElementsPath, relativePath);
                    if (File.Exists(localPath))
                    {
                        File.Delete(localPath);
                        Log("Local file " + localPath + " deleted.");
                    }
                }
            }
        }

        /// <summary>
        /// Uploads a new or replaced item from temp files. xItem must already sit in the tree,
        /// because its remote path comes from its ancestors.
        /// </summary>
        public void UploadItem(XmlElement xItem, string tmpPath, string tmpThumbPath = null)
        {
            using (new TeamElementsLock(this))
            {
                string relativePath = GetRelativePath(xItem);

                // Update XML
                string pathThumb = TeamElementsCore.GetThumbPath(relativePath);
                // Without an explicit thumbnail path, the thumbnail beside tmpPath is assumed, as
                // named by GetThumbPath.
                tmpThumbPath = tmpThumbPath ?? TeamElementsCore.GetThumbPath(tmpPath);
                ImageHelpers.WritePngUtf8Chunk(tmpThumbPath, PNG_KEYWORD, xItem.OuterXml);
                Log("XML written to thumb " + tmpThumbPath + ".");

                // Upload files
                UploadFile(tmpPath, relativePath);
                // The data file is uploaded before the thumbnail that carries its XML.
                UploadFile(tmpThumbPath, pathThumb);
            }
        }

        /// <summary>
        /// Makes the local copy match the server, then rebuilds TeamElements.xml and raises
        /// SyncComplete. An exception skips LastSyncSuccess and the event but still clears IsBusy.
        /// </summary>
        public void Sync(bool silent, bool autoSuspend = false)
        {
            Log($"Synchronizing (silent={silent}, autoSuspend={autoSuspend}), busy={IsBusy}...");

            // Any scheduled sync is cleared before work starts, even if this sync later fails.
            NextSync = DateTime.MinValue; // Remove scheduled sync

            TeamElementsCore.UpdateTemplates();

            // For NoSync providers the files are read in place, so only the XML is rebuilt, and
            // only when no sync is running.
            if (Provider.NoSync)
            {
                if (!IsBusy)
                {
                    try
                    {
                        IsBusy = true;
                        RebuildTeamElementsXML();
                        LastSyncSuccess = true;
                        OnSyncComplete();
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                return;
            }

            try
            {
                IsBusy = true;

                using (new TeamElementsLock(this))
                {
                    // Called again before each download below, with the same argument, when
                    // autoSuspend is set.
                    if (autoSuspend)
                    {
                        SuspendHelpers.AutoSuspend(10000);
                    }

                    Provider.Client.CheckConnection(silent);

                    List<string> serverFolders = new List<string>();
                    Dictionary<string, DateTime> serverFiles = new Dictionary<string, DateTime>();
                    // Both lists are filled by the provider; file values are server timestamps
                    // compared with local UTC write times.
                    Provider.GetServerFoldersAndFiles(ref serverFolders, ref serverFiles);

                    Dictionary<string, DateTime> localFiles = GetLocalFiles();
                    List<string> localFolders = GetLocalFolders();
                    // All membership tests ignore case, so a path that differs only in case is
                    // neither deleted nor created.
                    List<string> foldersToBeDeleted = localFolders.Where(f => !serverFolders.Contains(f, StringComparer.OrdinalIgnoreCase)).ToList();
                    Log("Folders to be deleted:\r\n" + string.Join(Environment.NewLine, foldersToBeDeleted));

                    // Keys of GetLocalFiles exclude files directly in the root, so
                    // TeamElements.xml and the sync marker files are never deleted here.
                    List<string> filesToBeDeleted = localFiles.Keys.Where(f => !serverFiles.Keys.Contains(f, StringComparer.OrdinalIgnoreCase)).ToList();
                    Log("Files to be deleted:\r\n" + string.Join(Environment.NewLine, filesToBeDeleted));

                    List<string> foldersToBeCreated = serverFolders.Where(f => !localFolders.Contains(f, StringComparer.OrdinalIgnoreCase)).ToList();
                    Log("Folders to be created:\r\n" + string.Join(Environment.NewLine, foldersToBeCreated));

                    // A file is downloaded when it is missing locally, or when its time differs
                    // from the local one by more than a day, or by more than 2 seconds from every
                    // multiple of 30 minutes.
                    List<string> filesToBeUpdated = serverFiles.
                    Where(kvp =>
                    {
                        if (!localFiles.Keys.Contains(kvp.Key, StringComparer.OrdinalIgnoreCase)) return true;
                        // localFiles ignores case, so this lookup matches a key found
                        // case-insensitively above.
                        double diff = Math.Abs((kvp.Value - localFiles[kvp.Key]).TotalSeconds);
                        if (diff > 86400) return true;
                        // Example: a difference of 3600.5 s gives 0.5 mod 1800 and is skipped; 100
                        // s gives 100, which is between 2 and 1798, so the file is downloaded.
                        return (diff % 1800 > 2 && diff % 1800 < (1800 - 2));
                    }).
                    Select(kvp => kvp.Key).ToList();
                    Log("Files to be updated:\r\n" + string.Join(Environment.NewLine, filesToBeUpdated));

                    foreach (string f in foldersToBeCreated)
                    {
                        string localPath = Path.Combine(TeamElementsPath, f);
                        // A server path that resolves outside TeamElementsPath, such as one with
                        // "..", is logged and skipped.
                        if (!IsInTeamElementsPath(localPath))
                        {
                            Log("Remote folder " + f + " is outside of " + TeamElementsPath + " and is skipped.");
                            continue;
                        }
                        Directory.CreateDirectory(localPath);
                        Log("Local folder " + localPath + " created.");
                    }
                    foreach (string f in filesToBeUpdated)
                    {
                        try
                        {
                            if (autoSuspend)
                            {
                                SuspendHelpers.AutoSuspend(10000);
                            }
                            string localPath = Path.Combine(TeamElementsPath, f);
                            if (!IsInTeamElementsPath(localPath))
                            {
                                Log("Remote file " + f + " is outside of " + TeamElementsPath + " and is skipped.");
                                continue;
                            }
                            // A file that disappeared on the server since the listing is logged
                            // and skipped; any other exception ends the sync.
                            Provider.Client.DownloadFile(f, localPath, createFolder: true, keepTimestamp: true);
                            Log("Remote file " + f + " downloaded to " + localPath + ".");
                        }
                        catch (talraNex.Exceptions.FileNotFoundException)
                        {
                            Log("Remote file " + f + " not found.");
                            continue;
                        }
                    }
                    // Deletions follow downloads, so files are removed only after the new content
                    // has arrived.
                    foreach (string f in filesToBeDeleted)
                    {
                        string localPath = Path.Combine(TeamElementsPath, f);
                        File.Delete(localPath);
                        Log("Local file " + localPath + " deleted.");
                    }
                    // Descending order puts "A\B" before "A", so a child folder is deleted before
                    // its parent's recursive delete removes it.
                    foreach (string folder in foldersToBeDeleted.OrderByDescending(f => f))
                    {
                        string localPath = Path.Combine(TeamElementsPath, folder);
                        Directory.Delete(localPath, true, true);
                        Log("Local folder " + localPath + " deleted.");
                    }

                    // The rebuild runs inside the lock, so the XML reflects the files just
                    // synchronized.
                    RebuildTeamElementsXML();
                }
                // Set only after the lock is released and every step above succeeded.
                LastSyncSuccess = true;
                OnSyncComplete();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Prefix test on full paths, ignoring case; relies on TeamElementsPath ending in a
        /// backslash.
        /// </summary>
        private bool IsInTeamElementsPath(string path)
        {
            string basePath = Path.GetFullPath(TeamElementsPath);
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Discards the in-memory tree and rebuilds it from the folders on disk, then saves it.
        /// </summary>
        private void RebuildTeamElementsXML()
        {
            // Setting IsEmpty to true removes every child of the root element.
            TeamElementsXml.DocumentElement.IsEmpty = true;
            AddTeamElementsFolder(TeamElementsPath, TeamElementsXml.DocumentElement);
            TeamElementsXml.Save(TeamElementsXmlPath);
            Log(TeamElementsXmlPath + " rebuilt");
            Provider.DeleteRebuildFile();
        }

        /// <summary>
        /// Recursively fills a menu from a folder: items from thumbnail files, and a submenu for
        /// each subfolder that is not hidden, added after the items.
        /// </summary>
        private void AddTeamElementsFolder(string folder, XmlElement xMenu)
        {
            // The root maps to TeamElementsPath itself, so files directly in the root never become
            // items; only its subfolders are scanned.
            if (!ReferenceEquals(xMenu, xMenu.OwnerDocument.DocumentElement))
            {
                SortedDictionary<string, XmlElement> sortedXItems = new SortedDictionary<string, XmlElement>(StringComparer.OrdinalIgnoreCase);

                // A thumbnail is named as a lowercase GUID followed by "_thumb.png"; group 1
                // captures the GUID.
                Regex regexFilename = new Regex(@"^([a-f0-9]{8}-([a-f0-9]{4}-){3}[a-f0-9]{12})_thumb.png$");
                var files = Directory.GetFiles(folder).ToList();
                foreach (string file in files)
                {
                    Match match = regexFilename.Match(Path.GetFileName(file));
                    if (match.Success)
                    {
                        // The prefix is the GUID followed by a dot, which the thumbnail itself
                        // does not match, so another file with that GUID name must exist.
                        string fileWithoutExtension = Path.Combine(Path.GetDirectoryName(file), match.Groups[1].Value) + ".";
                        // Placeholder marked pending, used when the thumbnail or the data file is
                        // not available from the provider.
                        if (files.Any(t => t.StartsWith(fileWithoutExtension, StringComparison.OrdinalIgnoreCase)))
                        {
                            XmlElement xItem = xMenu.OwnerDocument.CreateElement("item");
                            xItem.SetAttribute("pending", "1");

                            // Unavailable thumbnails get a random key so each gets its own
                            // placeholder.
                            if (Provider.IsFileAvailable(file))
                            {
                                string xml = ImageHelpers.ReadPngUtf8Chunk(file, PNG_KEYWORD);
                                if (!string.IsNullOrWhiteSpace(xml))
                                {
                                    // Hexadecimal character references written as &#x plus one or
                                    // two characters from the listed ranges become spaces before
                                    // the text is parsed.
                                    xml = Regex.Replace(xml, "&#x[0-1]?[0-f];", " ", RegexOptions.IgnoreCase);
                                    XmlDocumentFragment docFrag = xMenu.OwnerDocument.CreateDocumentFragment();
                                    docFrag.InnerXml = xml;
                                    XmlElement xThumbItem = docFrag.FirstChild as XmlElement;
                                    if (xThumbItem != null)
                                    {
                                        // The item's file attribute is resolved in the thumbnail's
                                        // folder; a thumbnail whose named file does not exist adds
                                        // nothing.
                                        string filenameFromXml = Path.Combine(Path.GetDirectoryName(file), xThumbItem.GetAttribute("file"));
                                        if (File.Exists(filenameFromXml))
                                        {
                                            if (Provider.IsFileAvailable(filenameFromXml))
                                            {
                                                // Keys are unique within the dictionary, so two
                                                // thumbnails with the same name and file in one
                                                // folder make Add throw.
                                                sortedXItems.Add(xThumbItem.GetAttribute("name") + "Ξ" + xThumbItem.GetAttribute("file"), xThumbItem);
                                            }
                                            else
                                            {
                                                // When the data file is not available, the pending
                                                // placeholder stands in for the item, keyed by file
                                                // only.
                                                sortedXItems.Add("Ξ" + xThumbItem.GetAttribute("file"), xItem);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Unavailable thumbnails get a fresh GUID in their key, so no two
                                // such placeholders collide.
                                sortedXItems.Add(string.Format("Ξ{0}", Guid.NewGuid()), xItem);
                            }
                        }
                    }
                }

                // Items are appended in key order, which is name then file ignoring case.
                foreach (XmlElement xItem in sortedXItems.Values)
                {
                    xMenu.AppendChild(xItem);
                }
            }

            var directories = Directory.EnumerateDirectories(folder);
            foreach (var d in directories)
            {
                DirectoryInfo di = new DirectoryInfo(d);
                // Hidden folders and everything below them are left out of the tree.
                if (!di.Attributes.HasFlag(FileAttributes.Hidden))
                {
                    XmlElement xSubMenu = xMenu.OwnerDocument.CreateElement("menu");
                    xSubMenu.SetAttribute("name", di.Name);
                    AddTeamElementsFolder(d, xSubMenu);
                    xMenu.AppendChild(xSubMenu);
                }
            }
        }

        /// <summary>
        /// Builds a backslash path from the node's ancestors, using file for items and name for
        /// menus. The root is left out because its parent is the document, not an element.
        /// </summary>
        public string GetRelativePath(XmlElement xElement)
        {
            List<string> items = new List<string>();
            // Example: teamelements/menu A/menu B/item file x.docx gives "A\B\x.docx"; the root
            // itself gives an empty string.
            while (xElement.ParentNode is XmlElement)
            {
                if (xElement.Name == "item")
                {
                    items.Insert(0, xElement.GetAttribute("file"));
                }
                else if (xElement.Name == "menu")
                {
                    items.Insert(0, xElement.GetAttribute("name"));
                }
                xElement = xElement.ParentNode as XmlElement;
            }
            return string.Join(@"\", items);
        }

        public void Log(Exception e)
        {
            Log(e.ToString());
        }

        /// <summary>
        /// Each line holds local time, T for the tray app or P otherwise, the location id and the
        /// message, separated by tabs. Write errors are swallowed, so logging never throws.
        /// </summary>
        public void Log(string message)
        {
            try
            {
                using (StreamWriter w = new StreamWriter(TeamElementsLogPath, true))
                {
                    w.WriteLine(string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture), (TeamElementsCore.TrayApp ? "T" : "P"), Id, message));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keys are relative to TeamElementsPath even when relativePath narrows the scan, matching
        /// the server's paths, and the dictionary ignores case.
        /// </summary>
        public Dictionary<string, DateTime> GetLocalFiles(string relativePath = "")
        {
            var d = new DirectoryInfo(Path.Combine(TeamElementsPath, relativePath));
            return d.GetFiles("*.*", SearchOption.AllDirectories).Where(f => f.FullName.Substring(TeamElementsPath.Length).Trim('\\').Contains(@"\")).
            ToDictionary(f => f.FullName.Substring(TeamElementsPath.Length).Trim('\\'), f => f.LastWriteTimeUtc, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lists all subfolders below relativePath as paths relative to TeamElementsPath; throws
        /// through the check when the start folder is missing.
        /// </summary>
        public List<string> GetLocalFolders(string relativePath = "")
        {
            string path = Path.Combine(TeamElementsPath, relativePath);
            talraNex.Client.CheckLocalFolderExists(path);
            var d = new DirectoryInfo(path);
            return d.GetDirectories("*", SearchOption.AllDirectories).Select(f => f.FullName.Substring(TeamElementsPath.Length).Trim('\\')).ToList();
        }

        /// <summary>
        /// Walks menus one segment at a time, comparing names without case; null for an empty path
        /// or any missing segment.
        /// </summary>
        private XmlElement GetMenuXml(string path)
        {
            if (TeamElementsXml == null || string.IsNullOrWhiteSpace(path)) return null;
            string[] parts = path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            XmlElement xMenu = TeamElementsXml.DocumentElement;
            for (int i = 0; i < parts.Length; i++)
            {
                xMenu = xMenu.SelectNodes("./menu").OfType<XmlElement>().FirstOrDefault(n => n.GetAttribute("name").Equals(parts[i], StringComparison.OrdinalIgnoreCase));
                if (xMenu == null) return null;
                if (i == parts.Length - 1)
                {
                    return xMenu;
                }
            }
            // Reached only when splitting leaves no segments, for example a path of backslashes
            // only.
            return null;
        }

        /// <summary>
        /// Finds the menu for the directory part, then the item whose file attribute equals the
        /// file name; null when either is missing.
        /// </summary>
        private XmlElement GetItemXml(string path)
        {
            if (TeamElementsXml == null || string.IsNullOrWhiteSpace(path)) return null;
            string dir = Path.GetDirectoryName(path);
            XmlElement xMenu = GetMenuXml(dir);
            if (xMenu == null) return null;
            string file = Path.GetFileName(path);
            return xMenu.SelectNodes("./item").OfType<XmlElement>().FirstOrDefault(n => n.GetAttribute("file").Equals(file, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Editing methods change only the in-memory tree; this writes it to disk.
        /// </summary>
        public void Save()
        {
            TeamElementsXml.Save(TeamElementsXmlPath);
        }

        /// <summary>
        /// Creates a new pipe client on each call; the message is pushed only if a telteZoteamsync
        /// process runs and the pipe connects within one second.
        /// </summary>
        private void SendMessageToTray(string message)
        {
            client = new NamedPipeClient<string>("telteZoteamsync");
            client.AutoReconnect = false;
            client.ServerMessage += Client_ServerMessage;
            client.Start();
            if (Process.GetProcessesByName("telteZoteamsync").Any() && client.WaitForConnection(1000))
            {
                client.PushMessage(message);
            }
        }

        /// <summary>
        /// The client started by SendMessageToTray is stopped once the reply "UpdateStatus_OK"
        /// arrives.
        /// </summary>
        private void Client_ServerMessage(NamedPipeConnection<string, string> connection, string message)
        {
            if (client != null)
            {
                if (message == "UpdateStatus_OK")
                {
                    Log("client closed");
                    client.Stop();
                    client = null;
                }
            }
        }

        /// <summary>
        /// Tries to take the lock for one second and releases it at once; any exception, not only
        /// LockedException, reports true.
        /// </summary>
        public bool IsLocked()
        {
            try
            {
                using (new TeamElementsLock(this))
                {
                    return false;
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Holds this location's named mutex for a using block; the constructor throws
        /// LockedException when it is not obtained within one second.
        /// </summary>
        private class TeamElementsLock : IDisposable
        {
            TeamElementsLocation teamElementsLocation;
            private Mutex mutex;
            private bool hasHandle = false;

            public TeamElementsLock(TeamElementsLocation teamElementsLocation)
            {
                this.teamElementsLocation = teamElementsLocation;
                mutex = teamElementsLocation.Mutex;
                try
                {
                    hasHandle = mutex.WaitOne(1000, false);
                    if (!hasHandle) throw new LockedException();
                }
                catch (AbandonedMutexException)
                {
                    // The previous owner ended without releasing, and the wait still grants
                    // ownership, so the lock counts as held and the event is logged.
                    hasHandle = true;
                    UiHelpers.LogError("Abandoned mutex acquired for Team Elements '" + teamElementsLocation.Name + "' with id " + teamElementsLocation.Id + ".");
                }
            }

            /// <summary>
            /// Releases only if the constructor acquired the mutex.
            /// </summary>
            public void Dispose()
            {
                if (hasHandle)
                {
                    mutex.ReleaseMutex();
                }
            }
        }
    }
}
