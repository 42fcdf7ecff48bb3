/*
 * Wraps a folder's native object as the caller passes it.
 */
namespace brivaNor
{
	public class SyncFolderInfo
	{
		public object Info { get; private set; }

		public SyncFolderInfo(object info)
		{
			Info = info;
		}
	}
}
