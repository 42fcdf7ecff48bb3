/*
 * Event data for a sync step. One constructor reports only a stage. The other reports download
 * bytes and derives a percentage from them.
 */
using talraNex;
using System;

namespace brivaNor
{
	public class SyncProgressChangedEventArgs : EventArgs
	{
		public long BytesReceived { get; private set; }
		public long TotalBytesToReceive { get; private set; }
		public int ProgressPercentage { get; private set; }
		public Item Item { get; private set; }
		public SyncStage SyncStage { get; private set; }

		public SyncProgressChangedEventArgs(long bytesReceived, long totalBytesToReceive, Item item)
		{
			SyncStage = SyncStage.DownloadFiles;

			BytesReceived = bytesReceived;
			TotalBytesToReceive = totalBytesToReceive;
			// Example: 512 of 2048 bytes gives 25. A total of 0 gives 100, which avoids dividing
			// by zero. Decimal rounding is to even, so 1 of 8 (12.5) gives 12.
			ProgressPercentage = totalBytesToReceive == 0 ? 100 : (int)Math.Round((decimal)bytesReceived * 100 / totalBytesToReceive);
			Item = item;
		}

		public SyncProgressChangedEventArgs(SyncStage syncStage)
		{
			// Bytes, percentage and Item keep their defaults for stage-only reports.
			SyncStage = syncStage;
		}
	}
}
