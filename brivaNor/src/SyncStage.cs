/*
 * The ten stages a sync reports, numbered 1 to 10; the tray maps each to text.
 */
namespace brivaNor
{
	public enum SyncStage
	{
		CheckLock = 1,
		CheckVersion = 2,
		Check = 3,
		CreateTempFolders = 4,
		DownloadFiles = 5,
		CreateLocalFolders = 6,
		InstallFiles = 7,
		DeleteTempPath = 8,
		DeleteObsoleteFiles = 9,
		DeleteObsoleteFolders = 10
	}
}
