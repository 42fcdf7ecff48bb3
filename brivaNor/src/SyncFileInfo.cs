/*
 * Holds one file's name, native object, size and modification time.
 */
using System;

namespace brivaNor
{
	public class SyncFileInfo
	{
		public string Name { get; private set; }
		public DateTime LastModified { get; private set; }
		public object Info { get; private set; }
		public long Bytes { get; private set; }

		public SyncFileInfo(string name, object info, DateTime lastModified, long bytes = 0)
		{
			Name = name;
			// Drops sub-second precision and the DateTime kind, so 10:00:05.900 becomes 10:00:05.
			LastModified = new DateTime(lastModified.Year, lastModified.Month, lastModified.Day, lastModified.Hour, lastModified.Minute, lastModified.Second);
			Info = info;
			Bytes = bytes;
		}
	}
}
