/*
 * Runs the periodic sync as a Windows service driven by a single-shot one-minute timer. Each tick
 * compares the last-write time of a lastSync marker file with SyncSettings.Interval, then either
 * re-arms the timer or runs one Sync. The outcome is reported to the log file, the Windows event
 * log and StatusHelpers. The marker is touched only when a run ends without an exception, so
 * failed, cancelled or unavailable runs are tried again on the next tick. OnStart must run first,
 * since it creates the timer and the cancellation source that OnStop uses.
 */
using telteZo;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Sync;
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Timers;

namespace brivaNor
{
    public class SyncService : ServiceBase
    {
        /// <summary>
        /// AutoReset is off, so it fires once per Start; Timer_Elapsed re-arms it at the end, which
        /// keeps runs from overlapping.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Its token is passed to each Sync and cancelled by OnStop.
        /// </summary>
        private CancellationTokenSource cts;
        private FileInfo lastSyncInfo;

        /// <summary>
        /// Lazily built handle to the marker file; only its existence and LastWriteTime are used,
        /// never its contents.
        /// </summary>
        private FileInfo LastSyncInfo
        {
            get
            {
                if (lastSyncInfo == null)
                {
                    lastSyncInfo = new FileInfo(Path.Combine(Paths.Customization, "lastSync"));
                }
                return lastSyncInfo;
            }
        }

        public SyncService()
        {
            ServiceName = Program.PRODUCT_NAME;
        }

        protected override void OnStart(string[] args)
        {
            Utilities.SetDefaultCulture(UiHelpers.CurrentCulture);

            Utilities.Log("Starting service...");

            Settings.Initialize();
            LicenseManager.InitializeFast();

            // talraNex errors go both to the log file and to status reporting.
            talraNex.Helpers.LogHelpers.LogAction = (s, e) =>
            {
                Utilities.Log(s, e);
                StatusHelpers.SendError("Sync", "talraNexError", s, e);
            };

            cts = new CancellationTokenSource();

            timer = new System.Timers.Timer();
            timer.AutoReset = false;
            // 60000 ms, so the due check runs once a minute and a sync can start up to a minute
            // after it falls due.
            timer.Interval = 60000;
            timer.Elapsed += Timer_Elapsed;

            timer.Start();

            Utilities.Log("Service started.");
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // FileInfo caches its attributes, so without Refresh the tick would see stale
                // Exists and LastWriteTime values.
                LastSyncInfo.Refresh();
                if (LastSyncInfo.Exists)
                {
                    // Example: with Interval 3600 and a marker written 1200 s ago, 1200 < 3600, so
                    // the tick only re-arms and returns; with no marker the sync always runs.
                    if (((DateTime.Now - LastSyncInfo.LastWriteTime).TotalSeconds) < SyncSettings.Interval)
                    {
                        // The early return skips the Start at the end, so without this line no
                        // further tick would fire.
                        timer.Start();
                        return;
                    }
                }

                // True only for this run; the finally block resets it whatever the outcome.
                SyncManager.Retry = true;

                var sync = new Sync(cts.Token, false);
                sync.SyncProgressChanged += Sync_SyncProgressChanged;

                var result = sync.Start();
                if (result.Changes > 0)
                {
                    // Hand-built JSON; durations go through FormatDuration so they always use a
                    // dot as the decimal separator.
                    var s = "{" +
                        $"\"size\":{result.Size}," +
                        $"\"changes\":{result.Changes}," +
                        "\"count\":{" +
                            $"\"total\":{result.TotalCount}," +
                            $"\"files_update\":{result.FilesToUpdateCount}," +
                            $"\"files_delete\":{result.FilesToDeleteCount}," +
                            $"\"folders_create\":{result.FoldersToCreateCount}," +
                            $"\"folders_delete\":{result.FoldersToDeleteCount}" +
                        "}," +
                        "\"duration\":{" +
                            $"\"total\":{Utilities.FormatDuration(result.TotalDuration)}," +
                            $"\"check\":{Utilities.FormatDuration(result.CheckDuration)}," +
                            $"\"download\":{Utilities.FormatDuration(result.DownloadDuration)}," +
                            $"\"install\":{Utilities.FormatDuration(result.InstallDuration)}," +
                            $"\"cleanup\":{Utilities.FormatDuration(result.CleanupDuration)}" +
                        "}" +
                    "}";

                    Utilities.Log("EE Sync successful: " + s);

                    // Event IDs: 2001 success headline, 2002 statistics, 2000 no changes, 2100
                    // cancelled, 2200 failed.
                    UiHelpers.LogToWindowsEventLogRaw("EE Sync successful.", EventLogEntryType.Information, 2001);
                    UiHelpers.LogToWindowsEventLogRaw(s, EventLogEntryType.Information, 2002);
                    StatusHelpers.SendInfo("Sync", "SyncStatistics", s);
                }
                else
                {
                    Utilities.Log("EE Sync completed: no changes.");

                    UiHelpers.LogToWindowsEventLogRaw("EE Sync completed: no changes.", EventLogEntryType.Information, 2000);
                    StatusHelpers.SendInfo("Sync", "SyncSuccess", "No changes");
                }

                // Reached only when Start returned normally; every catch below skips this, so the
                // next attempt comes one tick later, not after a full interval.
                if (LastSyncInfo.Exists)
                {
                    LastSyncInfo.LastWriteTime = DateTime.Now;
                }
                else
                {
                    // The folder is created first so Create can succeed, and the returned stream
                    // is disposed at once because only the timestamp matters.
                    Directory.CreateDirectory(Paths.Customization);
                    LastSyncInfo.Create().Dispose();
                }
            }
            catch (Exceptions.SyncCancelledException)
            {
                UiHelpers.LogToWindowsEventLogRaw("EE Sync cancelled.", EventLogEntryType.Warning, 2100);
                StatusHelpers.SendInfo("Sync", "Cancelled", "Sync cancelled");
            }
            catch (Exceptions.SyncNotAvailableException)
            {
                // Written to the log file only, with no event log entry or status message.
                Utilities.Log("No updates available");
            }
            catch (Exception ex)
            {
                string message;
                // Forbidden, connection and locked failures get the resource text alone; any other
                // exception has its message appended after a line break.
                if (ex is talraNex.Exceptions.ForbiddenException)
                {
                    message = Utilities.GetResourceString("ForbiddenException");
                }
                else if (ex is talraNex.Exceptions.ConnectionException)
                {
                    message = Utilities.GetResourceString("ConnectionException");
                }
                else if (ex is Exceptions.SyncLockedException)
                {
                    message = Utilities.GetResourceString("SyncLocked");
                }
                else
                {
                    message = Utilities.GetResourceString("UnexpectedError") + "\r\n" + ex.Message;
                }

                // A locked sync logs just the short message, other failures the full exception;
                // the event log gets the full exception either way.
                if (ex is Exceptions.SyncLockedException)
                {
                    Utilities.Log(message);
                }
                else
                {
                    Utilities.Log(ex);
                }

                UiHelpers.LogToWindowsEventLogRaw($"EE Sync failed: {message}\r\n\r\n{ex}", EventLogEntryType.Error, 2200);
                StatusHelpers.SendError("Sync", "Error", message, ex);
            }
            finally
            {
                // Nested so a failure while resetting Retry is logged instead of leaving the
                // handler before the timer is re-armed.
                try
                {
                    SyncManager.Retry = false;
                }
                catch (Exception e2)
                {
                    Utilities.Log(e2);
                }
            }

            timer.Start();
        }

        /// <summary>
        /// Writes only a localized stage description to the log file; a null argument is ignored
        /// and unknown stages log the UnknownStatus text.
        /// </summary>
        private void Sync_SyncProgressChanged(object sender, SyncProgressChangedEventArgs e)
        {
            if (e != null)
            {
                string status;

                switch (e.SyncStage)
                {
                    case SyncStage.CheckLock:
                        status = Utilities.GetResourceString("CheckingLock");
                        break;

                    case SyncStage.CheckVersion:
                        status = Utilities.GetResourceString("CheckingVersion");
                        break;

                    case SyncStage.Check:
                        status = Utilities.GetResourceString("CheckingForChanges");
                        break;

                    case SyncStage.CreateTempFolders:
                        status = Utilities.GetResourceString("CreatingTempFolders");
                        break;

                    case SyncStage.DownloadFiles:
                        // Example: 1048576 of 2097152 bytes at 50 percent logs "50% (1 MB/2 MB)".
                        status = $"{e.ProgressPercentage}% ({Utilities.GetBytesString(e.BytesReceived)}/{Utilities.GetBytesString(e.TotalBytesToReceive)})";
                        break;

                    case SyncStage.CreateLocalFolders:
                        status = Utilities.GetResourceString("CreatingLocalFolders");
                        break;

                    case SyncStage.InstallFiles:
                        status = Utilities.GetResourceString("InstallingFiles");
                        break;

                    case SyncStage.DeleteTempPath:
                        status = Utilities.GetResourceString("DeletingTempPath");
                        break;

                    case SyncStage.DeleteObsoleteFiles:
                        status = Utilities.GetResourceString("DeletingObsoleteFiles");
                        break;

                    case SyncStage.DeleteObsoleteFolders:
                        status = Utilities.GetResourceString("DeletingObsoleteFolders");
                        break;

                    default:
                        status = Utilities.GetResourceString("UnknownStatus");
                        break;
                }

                Utilities.Log(status);
            }
        }

        protected override void OnStop()
        {
            Utilities.Log("Stopping service...");

            // Cancelling first signals a sync running on the timer thread; OnStop does not wait
            // for that run to finish.
            cts.Cancel();

            timer.Stop();
            timer.Dispose();

            Utilities.Log("Service stopped.");
        }
    }
}
