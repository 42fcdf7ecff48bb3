/*
 * Mirrors a SharePoint folder through the client object model. The root folder and its context are
 * fetched lazily on the first CheckServer or ReadFile call. The listing runs one retried query per
 * folder level and skips the top-level "Forms" folder. Paths are stored as server-relative URLs
 * with the root removed and slashes turned into backslashes, the same key form NetworkSync uses.
 * Downloads stream each file and then copy the server's timestamps onto the local copy. Dispose
 * releases the context.
 */
using telteZo;
using telteZo.Helpers;
using telteZo.Sync;
using Microsoft.SharePoint.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace brivaNor
{
	public class SharePointSync : Sync
	{
		/// <summary>
		/// Set together with root by GetSharePointFolder, and null until then.
		/// </summary>
		private ClientContext context = null;
		private Folder root = null;

		public SharePointSync(BackgroundWorker worker, bool adminMode) : base(worker, adminMode)
		{
		}

		private bool GetSharePointFolder()
		{
			CheckCancellationPending();

			root = SharePointHelpers.GetFolder(ServerPath, SyncSettings.User, SyncSettings.Password, SyncSettings.UseNTLM);

			if (root != null)
			{
				context = (ClientContext)root.Context;
				// A timeout of -1 removes the time limit, so long listings and downloads are not
				// cut off.
				context.RequestTimeout = -1;

				return true;
			}

			return false;
		}

		private void GetFoldersAndFiles(Folder folder, string folderpath)
		{
			CheckCancellationPending();

			// The Folders and Files collections can be enumerated only after this load has been
			// executed.
			context.Load(folder, k => k.Folders, k => k.Files);
			SharePointHelpers.ExecuteQueryWithIncrementalRetry(context);

			foreach (Folder subFolder in folder.Folders)
			{
				CheckCancellationPending();

				// Only a "Forms" folder at the top level is skipped; deeper folders of that name
				// are kept.
				if (subFolder.Name != "Forms" || folderpath != "")
				{
					string subFolderPath = string.Format("{0}\\{1}", folderpath, subFolder.Name);
					ServerFolders.Add(subFolderPath, new SyncFolderInfo(subFolder));

					GetFoldersAndFiles(subFolder, subFolderPath);
				}
			}

			foreach (Microsoft.SharePoint.Client.File file in folder.Files)
			{
				CheckCancellationPending();

				bool lockFile = file.Name.Equals(LOCK_FILE, StringComparison.OrdinalIgnoreCase);

				if (lockFile && !AdminMode)
				{
					throw new Exceptions.SyncLockedException();
				}

				if (!lockFile && !file.Name.Equals(LAST_SYNC_FILE, StringComparison.OrdinalIgnoreCase) && !file.Name.Equals(SYNC_SETTINGS_FILE, StringComparison.OrdinalIgnoreCase))
				{
					// Example: root "/sites/x/Docs" and file "/sites/x/Docs/A/b.txt" give key
					// "\A\b.txt".
					ServerFiles.Add(file.ServerRelativeUrl.Replace(root.ServerRelativeUrl, "").Replace('/', '\\'), new SyncFileInfo(file.Name, file, file.TimeLastModified, file.Length));
				}
			}
		}

		protected override void CheckServer()
		{
			if (root == null)
			{
				if (!GetSharePointFolder())
				{
					// CheckServer throws here, whereas ReadFile returns null for the same failure.
					throw new InvalidOperationException("SharePoint folder not found.");
				}
			}

			GetFoldersAndFiles(root, "");
		}

		protected override string ReadFile(string path)
		{
			if (root == null)
			{
				if (!GetSharePointFolder())
				{
					return null;
				}
			}

			CheckCancellationPending();

			// "\A\b.txt" becomes "A/b.txt" and then "/sites/x/Docs/A/b.txt".
			path = path.Replace('\\', '/').Trim('/');
			path = root.ServerRelativeUrl.TrimEnd('/') + "/" + path;

			using (FileInformation fileInfo = SharePointHelpers.OpenBinaryDirectWithIncrementalRetry(context, path))
			{
				using (StreamReader reader = new StreamReader(fileInfo.Stream))
				{
					return reader.ReadToEnd();
				}
			}
		}

		protected override void DownloadFiles()
		{
			long bytesCount = 0;

			foreach (KeyValuePair<string, SyncFileInfo> kv in FilesToUpdate)
			{
				CheckCancellationPending();

				SyncFileInfo fileInfo = kv.Value;
				Microsoft.SharePoint.Client.File file = (Microsoft.SharePoint.Client.File)fileInfo.Info;
				bytesCount += file.Length;

				string destinationFile = TempPath + kv.Key;
				FileInfo destinationFileInfo = new FileInfo(destinationFile);

				if (!destinationFileInfo.Exists || Math.Abs((destinationFileInfo.CreationTimeUtc - file.TimeCreated).TotalSeconds) > 2 ||
					Math.Abs((destinationFileInfo.LastWriteTimeUtc - file.TimeLastModified).TotalSeconds) > 2)
				{
					Directory.CreateDirectory(destinationFileInfo.DirectoryName);

					// Both streams close before the timestamps are set below, so the write cannot
					// overwrite them.
					using (FileInformation fileInfoBin = SharePointHelpers.OpenBinaryDirectWithIncrementalRetry(context, file.ServerRelativeUrl))
					using (FileStream fileData = System.IO.File.Create(destinationFile))
					{
						fileInfoBin.Stream.CopyTo(fileData);
					}

					FileInfo destinationFileInfo2 = new FileInfo(destinationFile);
					// Matching server times let later runs pass the 2-second check and skip this
					// file.
					destinationFileInfo2.CreationTimeUtc = file.TimeCreated;
					destinationFileInfo2.LastWriteTimeUtc = file.TimeLastModified;

					Utilities.Log(string.Format(CultureInfo.InvariantCulture, "{0} downloaded", kv.Key));
				}

				OnSyncProgressChanged(bytesCount, TotalBytes, fileInfo);
			}
		}

		public override void Dispose()
		{
			// The context exists only if the root folder was found.
			if (context != null)
			{
				context.Dispose();
			}
		}
	}
}
