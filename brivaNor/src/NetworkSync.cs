/*
 * Mirrors a Windows file share for sync. The constructor can open a connection with the stored
 * credentials. CheckServer walks the share recursively to fill ServerFolders and ServerFiles,
 * keyed by path relative to ServerPath. ReadFile reads a text file under ServerPath. DownloadFiles
 * copies FilesToUpdate into TempPath and reports running byte totals. Dispose drops the ServerPath
 * connection.
 */
using telteZo;
using telteZo.Helpers;
using telteZo.Sync;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace brivaNor
{
	public class NetworkSync : Sync
	{
		public NetworkSync(BackgroundWorker worker, bool adminMode): base(worker, adminMode)
		{
			// A connection is added only when both user and password are non-blank; otherwise the
			// share is used as it stands.
			if (!string.IsNullOrWhiteSpace(SyncSettings.User) && !string.IsNullOrWhiteSpace(SyncSettings.Password))
			{
				if (!NetworkHelpers.NetUseAdd(SyncSettings.Address, SyncSettings.User, SyncSettings.Password))
				{
					throw new Exception(string.Format("Could not connect to {0} with user {1}.", SyncSettings.Address, SyncSettings.User));
				}
			}
		}

		/// <summary>
		/// Keys grow from "" at the root, so "Docs" then its child "2020" gives "\Docs" and
		/// "\Docs\2020".
		/// </summary>
		private void GetFoldersAndFiles(DirectoryInfo folder, string folderpath)
		{
			foreach (DirectoryInfo subFolder in folder.EnumerateDirectories())
			{
				CheckCancellationPending();

				string subFolderPath = string.Format("{0}\\{1}", folderpath, subFolder.Name);
				ServerFolders.Add(subFolderPath, new SyncFolderInfo(subFolder));

				GetFoldersAndFiles(subFolder, subFolderPath);
			}

			foreach (FileInfo file in folder.EnumerateFiles())
			{
				CheckCancellationPending();

				// Reloads cached attributes so LastWriteTimeUtc and Length are current.
				file.Refresh();

				bool lockFile = file.Name.Equals(LOCK_FILE, StringComparison.OrdinalIgnoreCase);

				// In admin mode the lock file is skipped rather than ending the scan.
				if (lockFile && !AdminMode)
				{
					throw new Exceptions.SyncLockedException();
				}

				if (!lockFile && !file.Name.Equals(LAST_SYNC_FILE, StringComparison.OrdinalIgnoreCase) && !file.Name.Equals(SYNC_SETTINGS_FILE, StringComparison.OrdinalIgnoreCase))
				{
					// Example: ServerPath "\\srv\share" and file "\\srv\share\Docs\a.txt" give key
					// "\Docs\a.txt".
					ServerFiles.Add(file.FullName.Replace(ServerPath, ""), new SyncFileInfo(file.Name, file, file.LastWriteTimeUtc, file.Length));
				}
			}
		}

		protected override void CheckServer()
		{
			GetFoldersAndFiles(new DirectoryInfo(ServerPath), "");
		}

		protected override string ReadFile(string path)
		{
			CheckCancellationPending();
			// Trimming the leading backslash keeps Path.Combine from treating the path as rooted
			// and dropping ServerPath.
			return File.ReadAllText(Path.Combine(ServerPath, path.Trim('\\')));
		}

		protected override void DownloadFiles()
		{
			long bytesCount = 0;

			foreach (KeyValuePair<string, SyncFileInfo> kv in FilesToUpdate)
			{
				CheckCancellationPending();

				SyncFileInfo fileInfo = kv.Value;
				FileInfo file = (FileInfo)fileInfo.Info;
				// Added before the copy check, so skipped files still count toward progress.
				bytesCount += file.Length;

				string destinationFile = TempPath + kv.Key;
				FileInfo destinationFileInfo = new FileInfo(destinationFile);

				// Copies when either time differs by more than 2 seconds: a local write at
				// 10:00:01 against a remote one at 10:00:04 differs by 3, so it is copied.
				if (!destinationFileInfo.Exists || Math.Abs((destinationFileInfo.CreationTimeUtc - file.CreationTimeUtc).TotalSeconds) > 2 || 
					Math.Abs((destinationFileInfo.LastWriteTimeUtc - file.LastWriteTimeUtc).TotalSeconds) > 2)
				{
					Directory.CreateDirectory(destinationFileInfo.DirectoryName);
					file.CopyTo(destinationFile, true);
					Utilities.Log(string.Format(CultureInfo.InvariantCulture, "{0} downloaded", kv.Key));
				}

				OnSyncProgressChanged(bytesCount, TotalBytes, fileInfo);
			}
		}

		public override void Dispose()
		{
			NetworkHelpers.NetUseDel(ServerPath);
		}
	}
}
