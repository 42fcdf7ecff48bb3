/*
 * Summarizes a planned sync: total bytes and the paths of folders and files to delete, create or
 * update.
 */
using System.Collections.Generic;

namespace brivaNor
{
	public class SyncInfo
	{
		public long Bytes { get; private set; }
		public List<string> FoldersToDelete { get; private set; }
		public List<string> FilesToDelete { get; private set; }
		public List<string> FoldersToCreate { get; private set; }
		public List<string> FilesToUpdate { get; private set; }

		/// <summary>
		/// A count reads 0 when its list was left null, which the constructor's defaults allow.
		/// </summary>
		public int FoldersToDeleteCount { get { return FoldersToDelete == null ? 0 : FoldersToDelete.Count; } }
		public int FilesToDeleteCount { get { return FilesToDelete == null ? 0 : FilesToDelete.Count; } }
		public int FoldersToCreateCount { get { return FoldersToCreate == null ? 0 : FoldersToCreate.Count; } }
		public int FilesToUpdateCount { get { return FilesToUpdate == null ? 0 : FilesToUpdate.Count; } }

		/// <summary>
		/// The lists are stored by reference, so later changes by the caller show through.
		/// </summary>
		public SyncInfo(long bytes, List<string> foldersToDelete = null, List<string> filesToDelete = null, List<string> foldersToCreate = null, List<string> filesToUpdate = null)
		{
			Bytes = bytes;

			FoldersToDelete = foldersToDelete;
			FilesToDelete = filesToDelete;
			FoldersToCreate = foldersToCreate;
			FilesToUpdate = filesToUpdate;
		}
	}
}
