/*
 * Runs a tray application that syncs files in the background and reports on it through the tray
 * icon and to local named-pipe clients. A one-minute timer, the tray menu and pipe messages all
 * start the same BackgroundWorker, which runs a Sync under one shared cancellation token. The
 * write time of a marker file records when the latest run started, and that time decides when the
 * next run is due. Progress and results pass from the sync through the worker's events to the
 * tooltip, the log, the Windows event log, the status service and the registered clients. Exit
 * waits for a running sync to finish or cancel before the application ends.
 */
using talraNex;
using talraNex.Exceptions;
using talraNex.Helpers;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Sync;
using brivaNor.Exceptions;
using Microsoft.Win32;
using NamedPipeWrapper;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using File = System.IO.File;
using Path = System.IO.Path;
using Thread = System.Threading.Thread;
using Timer = System.Timers.Timer;

namespace brivaNor
{
	public class SyncApplicationContext : ApplicationContext
	{
		private NotifyIcon trayIcon;
		private Timer timer;
		private BackgroundWorker worker;
		/// <summary>
		/// Cancelled only when exit is requested while a run is busy. It is never replaced, so its
		/// state also tells the completion handler that it must finish the exit.
		/// </summary>
		private CancellationTokenSource cts;
		private NamedPipeServer<string> server;

		private ContextMenu menu;
		private MenuItem syncNowItem;
		private MenuItem exitItem;
		private MenuItem logItem;
		/// <summary>
		/// Short outcome of the latest run, shown in brackets in the tooltip. It stays null until
		/// the first run completes.
		/// </summary>
		private string lastSyncResult;

		private FileInfo lastSyncInfo;
		/// <summary>
		/// Created on first use and then cached, so each reader calls Refresh before checking
		/// Exists or the write time.
		/// </summary>
		private FileInfo LastSyncInfo => lastSyncInfo ?? (lastSyncInfo = new FileInfo(Path.Combine(Paths.Customization, "lastSync")));

		public BackgroundWorker Worker => worker;
		/// <summary>
		/// Pipe clients that asked to follow a run. Every read and write of this list takes a lock
		/// on it, because pipe callbacks and worker events both use it.
		/// </summary>
		private readonly System.Collections.Generic.List<NamedPipeConnection<string, string>> connections = new System.Collections.Generic.List<NamedPipeConnection<string, string>>();

		public SyncApplicationContext()
		{
			// Settings and licensing are initialized before anything else reads configuration.
			Settings.Initialize(false);
			telteZo.Core.LicenseManager.InitializeFast();
			// Routes helper-library log calls both to the local log and to the status service as
			// errors.
			LogHelpers.LogAction = (s, e) =>
			{
				Utilities.Log(s, e);
				StatusHelpers.SendError("Sync", "talraNexError", s, e);
			};
			// Runs before any resource string is read, so the menu labels below are in the UI
			// culture.
			Utilities.SetDefaultCulture(UiHelpers.CurrentCulture);

			menu = new ContextMenu();
			menu.Popup += Menu_Popup;

			syncNowItem = new MenuItem(Utilities.GetResourceString("SyncNow"));
			syncNowItem.Click += SyncNowItem_Click;
			menu.MenuItems.Add(syncNowItem);

			logItem = new MenuItem(Utilities.GetResourceString("OpenLogFile"));
			logItem.Click += LogItem_Click;
			menu.MenuItems.Add(logItem);

			menu.MenuItems.Add("-");
			exitItem = new MenuItem(Utilities.GetResourceString("Exit"));
			exitItem.Click += ExitItem_Click;
			menu.MenuItems.Add(exitItem);

			trayIcon = new NotifyIcon();
			trayIcon.ContextMenu = menu;
			trayIcon.Icon = new Icon(Properties.Resources.Logo, SystemInformation.SmallIconSize);
			trayIcon.Visible = true;

			// Local logon users get read/write access to the pipe, and network logons are denied
			// outright, so only clients on this machine can connect.
			var pipeSecurity = new PipeSecurity();
			pipeSecurity.SetAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSid, null), PipeAccessRights.ReadWrite, AccessControlType.Allow));
			pipeSecurity.SetAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.NetworkSid, null), PipeAccessRights.FullControl, AccessControlType.Deny));
			server = new NamedPipeServer<string>("brivaNor", pipeSecurity);
			// Handlers are attached before Start, so no early client message is missed.
			server.ClientMessage += Server_ClientMessage;
			server.ClientDisconnected += Server_ClientDisconnected;
			server.Start();

			// The timer only checks whether a run is due once a minute; the real interval comes
			// from SyncSettings.Interval.
			timer = new Timer();
			timer.AutoReset = true;
			timer.Enabled = true;
			timer.Interval = 60 * 1 * 1000; // 1 min
			timer.Elapsed += Timer_Elapsed;

			cts = new CancellationTokenSource();

			worker = new BackgroundWorker()
			{
				WorkerReportsProgress = true,
				WorkerSupportsCancellation = true
			};
			worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
			worker.ProgressChanged += Worker_ProgressChanged;
			worker.DoWork += Worker_DoWork;
			// The worker handlers are attached first because this call may start a run immediately
			// when the marker file is missing or stale.
			RunWorkerIfApplicable();
		}

		private void Menu_Popup(object sender, EventArgs e)
		{
			// Greys out Sync Now while a run is in progress.
			syncNowItem.Enabled = !worker.IsBusy;
		}

		private void SyncNowItem_Click(object sender, EventArgs e)
		{
			// BackgroundWorker throws if RunWorkerAsync is called while busy, so manual starts are
			// ignored during a run.
			if (!worker.IsBusy)
			{
				ShowStartBalloonTip();
				worker.RunWorkerAsync(false);
			}
		}

		private void LogItem_Click(object sender, EventArgs e)
		{
			if ((File.Exists(Utilities.LogPath)))
			{
				// Opens the log file with the program associated with its file type.
				Process.Start(Utilities.LogPath);
			}
			else
			{
				MessageBox.Show(Utilities.GetResourceString("LogNotFound"), "TellaNix Sync", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void ExitItem_Click(object sender, EventArgs e)
		{
			exitItem.Text = Utilities.GetResourceString("Exiting");
			// Every item, Exit included, is disabled so exit cannot be requested twice.
			foreach (MenuItem item in menu.MenuItems)
			{
				item.Enabled = false;
			}

			if (worker.IsBusy)
			{
				// The exit is deferred: the running sync sees the token, and
				// Worker_RunWorkerCompleted then exits on every outcome.
				cts.Cancel();
			}
			else
			{
				trayIcon.Visible = false;
				Application.Exit();
			}
		}

		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			RunWorkerIfApplicable();
		}

		// Run the worker immediately if never synced OR if a new sync is due
		private void RunWorkerIfApplicable()
		{
			// Check if the worker is already busy
			if (worker.IsBusy)
			{
				return;
			}

			// Refreshes the next-sync time in the tooltip on each tick, even when no run starts.
			UpdateToolTip();

			LastSyncInfo.Refresh();
			if (LastSyncInfo.Exists)
			{
				// Example: with Interval 3600 and a last write at 10:00:00, the tick at 10:59:30
				// sees 3570 seconds and skips, and a tick after 11:00:00 starts a run.
				var lastSyncTime = DateTime.Now - LastSyncInfo.LastWriteTime;
				// Determine when the next scheduled sync will be
				if (lastSyncTime.TotalSeconds < SyncSettings.Interval)
				{
					return;
				}
			}

			// Passing false means the version check is not skipped.
			worker.RunWorkerAsync(false);
		}

		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// The marker is touched at the start of the run, so a failed or cancelled run still
			// counts and the next attempt waits a full interval.
			LastSyncInfo.Refresh();
			if (LastSyncInfo.Exists)
			{
				LastSyncInfo.LastWriteTime = DateTime.Now;
			}
			else
			{
				Directory.CreateDirectory(Paths.Customization);
				LastSyncInfo.Create().Dispose();
			}

			var skipVersionCheck = (bool)e.Argument;
			// Set for the duration of this run only; the finally block resets it whatever the
			// outcome.
			SyncManager.Retry = true;
			try
			{
				var sync = new Sync(cts.Token, skipVersionCheck);

				SetTrayIconText(Utilities.GetResourceString("StartingSync"));
				trayIcon.Icon = new Icon(Properties.Resources.LogoDownload, SystemInformation.SmallIconSize);
				sync.SyncProgressChanged += Sync_SyncProgressChanged;
				// The Sync receives the shared token, which is how an exit request reaches it. Any
				// exception other than the two caught below becomes e.Error in the completion
				// handler.
				e.Result = sync.Start();
			}
			catch (SyncCancelledException)
			{
				// Marks the run as cancelled, so the completion handler takes its cancel path and
				// does not read Result.
				e.Cancel = true;
			}
			catch (SyncNotAvailableException)
			{
				Utilities.Log("No updates available");
				// Nothing to sync is treated as success with empty statistics, so the success path
				// can cast Result.
				e.Result = new SyncStatistics();
			}
			finally
			{
				SyncManager.Retry = false;
			}
		}

		private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// UserState carries the sync's own event args, forwarded by Sync_SyncProgressChanged.
			// Any other state is ignored.
			SyncProgressChangedEventArgs args = e.UserState as SyncProgressChangedEventArgs;

			if (args != null)
			{
				string stageStr;
				switch (args.SyncStage)
				{
					case SyncStage.CheckLock:
						stageStr = Utilities.GetResourceString("CheckingLock");
						break;
					case SyncStage.CheckVersion:
						stageStr = Utilities.GetResourceString("CheckingVersion");
						break;
					case SyncStage.Check:
						stageStr = Utilities.GetResourceString("CheckingForChanges");
						break;
					case SyncStage.CreateTempFolders:
						stageStr = Utilities.GetResourceString("CreatingTempFolders");
						break;
					case SyncStage.DownloadFiles:
						// Shows download progress rather than a stage name, for example "42% ("
						// followed by the received and total sizes formatted by GetBytesString.
						stageStr = $"{args.ProgressPercentage}%" +
							$" ({Utilities.GetBytesString(args.BytesReceived)}" +
							$"/{Utilities.GetBytesString(args.TotalBytesToReceive)})";
						break;
					case SyncStage.CreateLocalFolders:
						stageStr = Utilities.GetResourceString("CreatingLocalFolders");
						break;
					case SyncStage.InstallFiles:
						stageStr = Utilities.GetResourceString("InstallingFiles");
						break;
					case SyncStage.DeleteTempPath:
						stageStr = Utilities.GetResourceString("DeletingTempPath");
						break;
					case SyncStage.DeleteObsoleteFiles:
						stageStr = Utilities.GetResourceString("DeletingObsoleteFiles");
						break;
					case SyncStage.DeleteObsoleteFolders:
						stageStr = Utilities.GetResourceString("DeletingObsoleteFolders");
						break;
					default:
						stageStr = Utilities.GetResourceString("UnknownStatus");
						break;
				}

				Utilities.Log(stageStr);

				SetTrayIconText(stageStr);
				// Clients receive this as "Progress=<text>".
				PushMessageToConnectedClients("Progress", stageStr);
			}
		}

		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Cancelled?
			if (e.Cancelled)
			{
				// The cancel path exits at once, because cancellation only comes from an exit
				// request.
				PushMessageToConnectedClients("Cancelled");
				UiHelpers.LogToWindowsEventLogRaw("Contoso Sync cancelled.", EventLogEntryType.Warning, 2100);
				StatusHelpers.SendInfo("Sync", "Cancelled", "Sync cancelled");
				trayIcon.Visible = false;
				Application.Exit();
				return;
			}

			// Error?
			if (e.Error != null)
			{
				string errorString;
				// Known failure types are mapped to friendly localized text. Anything else gets a
				// generic message followed by the exception's own message.
				if (e.Error is ForbiddenException)
				{
					errorString = Utilities.GetResourceString("ForbiddenException");
				}
				else if (e.Error is ConnectionException)
				{
					errorString = Utilities.GetResourceString("ConnectionException");
				}
				else if (e.Error is SyncLockedException)
				{
					errorString = Utilities.GetResourceString("SyncLocked");
				}
				else
				{
					errorString = Utilities.GetResourceString("UnexpectedError") + "\r\n" + e.Error.Message;
				}
				PushMessageToConnectedClients("Error", errorString);

				// A locked sync is logged as text only; other errors are logged as the full
				// exception.
				if (e.Error is SyncLockedException)
				{
					Utilities.Log(errorString);
				}
				else
				{
					Utilities.Log(e.Error);
				}
				UiHelpers.LogToWindowsEventLogRaw($"Contoso Sync failed: {errorString}\r\n\r\n{e.Error}", EventLogEntryType.Error, 2200);
				StatusHelpers.SendError("Sync", "Error", errorString, e.Error);

				// This marks the tooltip with the error until a later run succeeds.
				lastSyncResult = Utilities.GetResourceString("Error");
				trayIcon.Icon = new Icon(Properties.Resources.LogoWarning, SystemInformation.SmallIconSize);
				UpdateToolTip();

				// Exit was requested during the run, so the exit is finished here.
				if (cts.IsCancellationRequested)
				{
					// The failed run still finishes a deferred exit.
					trayIcon.Visible = false;
					Application.Exit();
				}

				return;
			}

			// Success!
			SyncStatistics syncStats = (SyncStatistics)e.Result;
			// Result always holds SyncStatistics here, either from sync.Start or the empty
			// fallback.
			PushMessageToConnectedClients("Success");
			lastSyncResult = string.Format(Utilities.GetResourceString("Changes"), syncStats.Changes);
			trayIcon.Icon = new Icon(Properties.Resources.LogoSuccess, SystemInformation.SmallIconSize);

			UpdateToolTip();

			// Only runs that changed something show a balloon and emit the detailed statistics.
			if (syncStats.Changes > 0)
			{
				ShowBalloonTip(string.Format(Utilities.GetResourceString("SyncSuccess"), syncStats.Changes));

				// Hand-built JSON. The durations are inserted without quotes, so FormatDuration's
				// output becomes the raw value.
				string syncStatsJson = "{" +
					$"\"size\":{syncStats.Size}," +
					$"\"changes\":{syncStats.Changes}," +
					"\"count\":{" +
						$"\"total\":{syncStats.TotalCount}," +
						$"\"files_update\":{syncStats.FilesToUpdateCount}," +
						$"\"files_delete\":{syncStats.FilesToDeleteCount}," +
						$"\"folders_create\":{syncStats.FoldersToCreateCount}," +
						$"\"folders_delete\":{syncStats.FoldersToDeleteCount}" +
					"}," +
					"\"duration\":{" +
						"\"total\":" + Utilities.FormatDuration(syncStats.TotalDuration) + "," +
						"\"check\":" + Utilities.FormatDuration(syncStats.CheckDuration) + "," +
						"\"download\":" + Utilities.FormatDuration(syncStats.DownloadDuration) + "," +
						"\"install\":" + Utilities.FormatDuration(syncStats.InstallDuration) + "," +
						"\"cleanup\":" + Utilities.FormatDuration(syncStats.CleanupDuration) +
					"}}";
				Utilities.Log("Contoso Sync successful: " + syncStatsJson);

				UiHelpers.LogToWindowsEventLogRaw("Contoso Sync successful.", EventLogEntryType.Information, 2001);
				UiHelpers.LogToWindowsEventLogRaw(syncStatsJson, EventLogEntryType.Information, 2002);
				StatusHelpers.SendInfo("Sync", "SyncStatistics", syncStatsJson);
			}
			else
			{
				UiHelpers.LogToWindowsEventLogRaw("Contoso Sync completed: no changes.", EventLogEntryType.Information, 2000);
				StatusHelpers.SendInfo("Sync", "SyncSuccess", "No changes");
			}

			// Exit was requested during the run, so the exit is finished here.
			if (cts.IsCancellationRequested)
			{
				trayIcon.Visible = false;
				Application.Exit();
			}
		}

		private void Sync_SyncProgressChanged(object sender, SyncProgressChangedEventArgs e)
		{
			// Forwards the Sync's event through the worker, passing the original args as UserState
			// for Worker_ProgressChanged.
			worker.ReportProgress(e.ProgressPercentage, e);
		}

		#region Client communication

		private void Server_ClientMessage(NamedPipeConnection<string, string> connection, string message)
		{
			// StartSync joins a running sync or starts one. The client is registered in both cases
			// and at once receives the current tray text as its first progress line.
			if (message == "StartSync")
			{
				if (!worker.IsBusy)
				{
					ShowStartBalloonTip();
					worker.RunWorkerAsync(false);
				}

				lock (connections)
				{
					connections.Add(connection);
				}

				connection.PushMessage("Progress=" + trayIcon.Text);
			}
			else if (message == "StartSyncAdminMode")
			{
				// Admin mode will not attach to a run already in progress; it answers "Busy"
				// instead.
				if (worker.IsBusy)
				{
					connection.PushMessage("Busy");
				}
				else
				{
					lock (connections)
					{
						connections.Add(connection);
					}

					ShowStartBalloonTip();
					// Passing true skips the version check for this run.
					worker.RunWorkerAsync(true);
				}
			}
			else if (message == "LoadSettings")
			{
				// Reloads settings while running, so the next interval check uses the new values.
				Settings.Initialize(false);
			}
		}

		private void Server_ClientDisconnected(NamedPipeConnection<string, string> connection)
		{
			lock (connections)
			{
				if (connections.Contains(connection))
				{
					connections.Remove(connection);
				}
			}
		}

		private void PushMessageToConnectedClients(string status, string details = null)
		{
			// The message format is "status" or "status=details", for example "Error=<text>".
			string message = status;
			if (details != null)
			{
				message += "=" + details;
			}

			lock (connections)
			{
				// The loop runs backwards so that RemoveAt on disconnected clients does not skip
				// the next entry.
				for (int i = connections.Count - 1; i >= 0; --i)
				{
					NamedPipeConnection<string, string> connection = connections[i];
					if (connection.IsConnected)
					{
						connection.PushMessage(message);
					}
					else
					{
						connections.RemoveAt(i);
					}
				}
			}
		}

		#endregion

		private void UpdateToolTip()
		{
			// Without a marker file the tooltip is left as it is, since there is no last-sync time
			// to show.
			LastSyncInfo.Refresh();
			if (!LastSyncInfo.Exists)
			{
				return;
			}

			var lastSyncTime = LastSyncInfo.LastWriteTime;
			// The next sync time is the last write time plus the interval, which matches the check
			// in RunWorkerIfApplicable.
			var nextSyncTime = lastSyncTime.AddSeconds(SyncSettings.Interval).ToString();
			var lastSyncTimeStr = lastSyncTime.ToString();
			var lastSyncResultStr = string.IsNullOrWhiteSpace(lastSyncResult) ? "" : $" [{lastSyncResult}]";
			SetTrayIconText(string.Format(Utilities.GetResourceString("ToolTip"), nextSyncTime, lastSyncTimeStr, lastSyncResultStr));
		}

		private void ShowStartBalloonTip()
		{
			ShowBalloonTip(Utilities.GetResourceString("StartingSync"));
		}

		private void ShowBalloonTip(string text)
		{
			trayIcon.ShowBalloonTip(1000, "TellaNix Sync", text, ToolTipIcon.Info);
		}

		private void SetTrayIconText(string text)
		{
			// Longer text is cut to 124 characters plus "...", for exactly 127 characters. A
			// 200-character stage text, for example, becomes 127 characters.
			if (text.Length > 127)
			{
				text = text.Substring(0, 124) + "...";
			}

			Type notifyIcon = typeof(NotifyIcon);
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
			// Writes the private field directly, bypassing the public Text property and its length
			// check.
			notifyIcon.GetField("text", flags).SetValue(trayIcon, text);
			// The shell is refreshed only once the icon has been added to the tray (Mono has no such field).
			if (notifyIcon.GetField("added", flags)?.GetValue(trayIcon) is true)
			{
				// Pushes the new text to the shell for an icon already shown.
				notifyIcon.GetMethod("UpdateIcon", flags).Invoke(trayIcon, new object[] { true });
			}
		}
	}
}
