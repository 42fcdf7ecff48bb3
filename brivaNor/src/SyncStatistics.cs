/*
 * Property bag for one sync run's size, change count, per-kind item counts and per-phase
 * durations; the totals are computed on each read.
 */
namespace brivaNor
{
    public class SyncStatistics
    {
        // General
        public long Size { get; set; }
        public int Changes { get; set; }

        // Count
        public int FilesToUpdateCount { get; set; }
        public int FilesToDeleteCount { get; set; }
        public int FoldersToCreateCount { get; set; }
        public int FoldersToDeleteCount { get; set; }
        /// <summary>
        /// E.g. 3 updates, 1 delete, 2 folders created and 0 removed give 6.
        /// </summary>
        public int TotalCount => FilesToUpdateCount + FilesToDeleteCount + FoldersToCreateCount + FoldersToDeleteCount;

        // Duration
        public double CheckDuration { get; set; }
        public double DownloadDuration { get; set; }
        public double InstallDuration { get; set; }
        public double CleanupDuration { get; set; }
        public double TotalDuration => CheckDuration + DownloadDuration + InstallDuration + CleanupDuration;
    }
}
