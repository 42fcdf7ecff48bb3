/*
 * Drives sync: it builds the storage client, starts a sync through a helper process, and holds an
 * admin-mode lock on the sync target. Client lazily builds one talraNex.Client from SyncSettings,
 * either a SharePointClient or a NetworkShareClient, and caches it in a static field that the lock
 * and probe methods share. Sync connects a named pipe to the helper executable, launching it if
 * nothing answers, and shows SyncForm modally. Admin mode rests on a lock file that holds the user
 * and a UTC time. StartAdminMode takes the lock, syncs and arms a timer, ResetAdminModeTimeout
 * refreshes both, and StopAdminMode deletes the lock and raises AdminModeStopped.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using talraNex;
using talraNex.Authenticators;
using talraNex.Exceptions;
using talraNex.NetworkShare;
using talraNex.SharePoint;
using talraNex.SharePoint.Exceptions;
using telteZo.Properties;
using NamedPipeWrapper;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Management;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;

namespace telteZo.Sync
{
    public static class SyncManager
    {
        /// <summary>
        /// Passed to the SharePoint client as its user agent and carries the product version.
        /// </summary>
        private static readonly string UserAgent = "ISV|TellaNix|Sync/" + telteZo.Core.LicenseManager.ProductVersion;
        private static talraNex.Client client;
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Sync.SyncManager));
        /// <summary>
        /// Owner identity, as DOMAIN\name, that is written into the lock file and compared against
        /// it.
        /// </summary>
        private static readonly string user = Environment.UserDomainName + "\\" + Environment.UserName;
        /// <summary>
        /// Set only by StartAdminMode; later resets in ResetAdminModeTimeout and TryStopAdminMode
        /// read it, so they depend on admin mode having been started first.
        /// </summary>
        private static string lockFile;

        public static bool AdminMode { get; private set; }
        public static DateTime AdminModeTimeout { get; private set; }
        /// <summary>
        /// Created on the first ResetAdminModeTimeout call and cleared by StopAdminMode; while it
        /// is non-null, each further reset rewrites the lock file.
        /// </summary>
        private static System.Timers.Timer adminModeTimer;
        public static bool Retry
        {
            set
            {
                // This only affects a SharePoint client. Reading Client here builds the client if
                // none exists yet, which throws when sync is not configured.
                if (Client is SharePointClient spClient)
                {
                    spClient.RestClient.Retry = value;
                }
            }
        }

        public static string SyncExePath => Alphaleonis.Win32.Filesystem.Path.Combine(Core.Paths.Program, "brivaNor.exe");

        public static talraNex.Client Client
        {
            get
            {
                // Built on first use and then cached. If construction throws, the field stays null
                // and the next access tries again.
                if (client == null)
                {
                    switch (SyncSettings.Mode)
                    {
                        // Mode 1 is SharePoint. A provider element in the settings, when present,
                        // supplies the address and the authentication; otherwise the plain
                        // address, user, password and NTLM settings are used.
                        case 1:
                            Authenticator authenticator;
                            XmlElement provider = SyncSettings.Provider?.SelectSingleNode("./provider") as XmlElement;
                            string spAddress = SyncSettings.Address;

                            if (provider != null)
                            {
                                string authType = provider.GetAttribute("authType");
                                spAddress = provider.GetAttribute("location");
                                // Scopes may be separated by spaces, commas or semicolons, and
                                // blank entries are dropped, so "a b,,c" yields a, b and c.
                                string[] scopes = provider.GetAttribute("scopes").Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                                string clientId = provider.GetAttribute("clientId");
                                string tenantId = provider.GetAttribute("tenantId");
                                string username = provider.GetAttribute("username");
                                MsalAuthenticatorOptions msalOptions = FileHelpers.ParseBool(provider.GetAttribute("useUPN"), false) ? MsalAuthenticatorOptions.UseUPN : MsalAuthenticatorOptions.None;
                                SecureString password = new NetworkCredential("", EncryptionHelpers.Decrypt(provider.GetAttribute("password"), null)).SecurePassword;
                                string thumbprint = provider.GetAttribute("thumbprint");

                                string accountIdFile = Core.Paths.User + "sync_accountId";
                                string cacheFile = Core.Paths.User + "sync_msalcache.bin3";
                                string accountId = MsalAuthenticator.GetAccountId(accountIdFile);

                                // The address is probed before any authenticator is built.
                                SharePointClient.CheckConnection(spAddress, 5000);

                                string appInfo = "Contoso Replicator";

                                switch (authType)
                                {
                                    case "Certificate":
                                        // Certificate auth passes the configured thumbprint where
                                        // the other MSAL cases pass the stored account id, and the
                                        // useUPN option is not added here.
                                        authenticator = new MsalAuthenticator(tenantId, clientId, scopes, cacheFile, accountIdFile, thumbprint, appInfo, MsalAuthenticatorOptions.UseCertificate);
                                        break;
                                    case "WebAccountManager":
                                        authenticator = new MsalAuthenticator(tenantId, clientId, scopes, cacheFile, accountIdFile, accountId, appInfo, MsalAuthenticatorOptions.UseWAM | msalOptions);
                                        break;
                                    case "IntegratedWindows":
                                        authenticator = new MsalAuthenticator(tenantId, clientId, scopes, cacheFile, accountIdFile, accountId, appInfo, MsalAuthenticatorOptions.UseIWA | msalOptions);
                                        break;
                                    case "Interactive":
                                        authenticator = new MsalAuthenticator(tenantId, clientId, scopes, cacheFile, accountIdFile, accountId, appInfo, msalOptions);
                                        break;
                                    case "Legacy":
                                        authenticator = new LegacyAuthenticator(spAddress, username, password);
                                        break;
                                    case "NTLM":
                                        // Explicit NTLM credentials are used only when the user is
                                        // non-blank and the password non-empty; otherwise the
                                        // parameterless authenticator is used.
                                        if (!string.IsNullOrWhiteSpace(username) && password.Length > 0)
                                        {
                                            authenticator = new NtlmAuthenticator(username, EncryptionHelpers.Decrypt(provider.GetAttribute("password"), null));
                                        }
                                        else
                                        {
                                            authenticator = new NtlmAuthenticator();
                                        }
                                        break;
                                    // An unrecognized or missing authType throws, which leaves
                                    // client null.
                                    default:
                                        throw new SharePointException("Authentication type is not supported");
                                }
                            }
                            else if (SyncSettings.UseNTLM)
                            {
                                // Same rule as the provider's NTLM case, applied to the plain
                                // settings.
                                if (!string.IsNullOrWhiteSpace(SyncSettings.User) && SyncSettings.Password.Length > 0)
                                {
                                    authenticator = new NtlmAuthenticator(SyncSettings.User, SyncSettings.Password);
                                }
                                else
                                {
                                    authenticator = new NtlmAuthenticator();
                                }
                            }
                            else
                            {
                                authenticator = new LegacyAuthenticator(SyncSettings.Address, SyncSettings.User, new NetworkCredential("", SyncSettings.Password).SecurePassword);
                            }

                            // The address is the provider's location when a provider exists,
                            // otherwise SyncSettings.Address.
                            client = new SharePointClient(authenticator, spAddress, UserAgent, '\\', 10000);
                            break;
                        case 2:
                            client = new NetworkShareClient(SyncSettings.Address, 5000);
                            break;
                        // Any other mode throws, including 0, the default when the setting is
                        // absent.
                        default:
                            throw new Exception("Sync mode not configured.");
                    }
                }
                return client;
            }
        }

        public static event EventHandler<EventArgs> AdminModeStopped;

        public static void ResetAdminModeTimeout()
        {
            // The public deadline is for display; the timer enforces it. With the default of 3600
            // seconds the interval is 3,600,000 ms.
            AdminModeTimeout = DateTime.Now.AddSeconds(SyncSettings.AdminModeTimeout);
            if (adminModeTimer == null)
            {
                adminModeTimer = new System.Timers.Timer()
                {
                    AutoReset = false,
                    Interval = SyncSettings.AdminModeTimeout * 1000
                };
                adminModeTimer.Elapsed += AdminModeTimer_Elapsed;
            }
            else
            {
                // On later calls the lock file is rewritten silently with a fresh timestamp, so
                // other users keep seeing it as current. Failures are logged and reported, and the
                // timer is still restarted.
                try
                {
                    CreateLockFile(true);
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                    StatusHelpers.SendError("Sync", "ResetAdminModeTimeout_Error", ex.Message, ex);
                }
            }
            // Stopping and then starting runs a full new interval even if the timer was already
            // running.
            adminModeTimer.Stop();
            adminModeTimer.Start();
        }

        /// <summary>
        /// Runs on a timer thread when a full interval passes without a reset. If stopping throws,
        /// the error is logged and the timeout is re-armed, so the stop is attempted again later.
        /// </summary>
        private static void AdminModeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                StopAdminMode();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                ResetAdminModeTimeout();
            }
        }

        /// <summary>
        /// Returns true only when the sync dialog closes with OK.
        /// </summary>
        public static bool Sync(bool adminMode = false)
        {
            if (!File.Exists(SyncExePath))
            {
                UiHelpers.ShowInformation(resources.GetString("Sync_NotAvailable"), FormLocation.NearCursor, false);
                return false;
            }

            NamedPipeClient<string> pipeClient = new NamedPipeClient<string>("brivaNor");
            pipeClient.AutoReconnect = false;
            pipeClient.Start();

            // First gives an already running helper one second to answer.
            if (pipeClient.WaitForConnection(1000))
            {
                return ShowSyncForm(pipeClient, adminMode);
            }
            else
            {
                // Makes up to six launch attempts. If the pipe does not connect after a successful
                // launch, the method returns false at once. Only a launch exception leads to a
                // retry, after i*500 ms, that is 500, 1000 and so on up to 3000 ms, or 10.5 s in
                // total.
                for (int i = 1; i < 7; i++)
                {
                    try
                    {
                        Process.Start(SyncExePath);

                        // Gives the new process a second before the pipe is started again.
                        Thread.Sleep(1000);
                        pipeClient.Start();
                        if (pipeClient.WaitForConnection(1000))
                        {
                            return ShowSyncForm(pipeClient, adminMode);
                        }
                        else
                        {
                            string errorMsg = "Timeout while connecting to tray app";
                            UiHelpers.LogError(errorMsg);
                            StatusHelpers.SendError("Sync", "SyncManager_TrayAppConnectTimeout", errorMsg, null);
                            UiHelpers.ShowInformation(resources.GetString("Sync_UnableToStart"), FormLocation.NearCursor, false);
                            return false;
                        }
                    }
                    catch (Win32Exception ex)
                    {
                        string errorMsg = string.Format("Error starting {0} ({1})\r\n{2}", SyncExePath, i, ex);
                        UiHelpers.LogError(errorMsg);
                        StatusHelpers.SendError("Sync", "SyncManager_TrayAppStartError", errorMsg, ex);
                        Thread.Sleep(i * 500);
                    }
                }

                UiHelpers.ShowInformation(resources.GetString("Sync_UnableToStart"), FormLocation.NearCursor, false);
                return false;
            }
        }

        private static bool ShowSyncForm(NamedPipeClient<string> client, bool adminMode)
        {
            // The result is read before the using block disposes the form.
            using (SyncForm syncForm = new SyncForm(client, adminMode))
            {
                syncForm.ShowDialog();
                if (syncForm.DialogResult == DialogResult.OK)
                {
                    // In admin mode no success message is shown here, because StartAdminMode shows
                    // its own.
                    if (!adminMode)
                    {
                        UiHelpers.ShowInformation(resources.GetString("Sync_Success"), FormLocation.NearCursor, false);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The order matters. If the target can't be written, CheckAdmin throws out of this method.
        /// A foreign unexpired lock, or losing the lock write, ends the method after a message. A
        /// failed sync releases the lock through StopAdminMode.
        /// </summary>
        public static void StartAdminMode()
        {
            CheckAdmin();

            lockFile = "lock.txt";

            if (!IsLocked())
            {
                if (CreateLockFile())
                {
                    if (Sync(true))
                    {
                        AdminMode = true;
                        ResetAdminModeTimeout();
                        UiHelpers.ShowInformation(resources.GetString("StartAdminMode_Success"), FormLocation.NearCursor, false);
                    }
                    else
                    {
                        // Releases the lock just written; if the target is unreachable,
                        // StopAdminMode may ask the user first.
                        StopAdminMode();
                    }
                }
            }
        }

        public static void StopAdminMode()
        {
            // Admin state, the timer and the event change only when TryStopAdminMode agrees.
            if (TryStopAdminMode())
            {
                AdminMode = false;
                if (adminModeTimer != null)
                {
                    adminModeTimer.Stop();
                    adminModeTimer.Elapsed -= AdminModeTimer_Elapsed;
                    adminModeTimer = null;
                }
                OnAdminModeStopped();
            }
        }

        /// <summary>
        /// Returns false only when the target is unreachable and the user answers No. If the target
        /// is reachable, the lock is deleted when it belongs to this user; a foreign or missing
        /// lock shows a warning and still returns true, so admin mode ends locally.
        /// </summary>
        private static bool TryStopAdminMode()
        {
            if (!IsSyncAlive())
            {
                return UiHelpers.AskQuestion(resources.GetString("TryStopAdminMode_NoConnection"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes;
            }
            else
            {
                try
                {
                    string[] lockData = Client.DownloadString(lockFile, null).Split('\t');
                    if (lockData[0] == user)
                    {
                        Client.DeleteFile(lockFile);
                        return true;
                    }
                }
                catch (talraNex.Exceptions.FileNotFoundException)
                {
                }

                UiHelpers.ShowWarning(resources.GetString("TryStopAdminMode_LockFileError"), FormLocation.NearCursor);
                return true;
            }
        }

        /// <summary>
        /// Proves write access by uploading a randomly named file that holds the user name. An
        /// upload failure propagates to the caller, while failing to delete the file is only
        /// logged.
        /// </summary>
        private static void CheckAdmin()
        {
            // Random hex suffix: for example, Next() returning 255 gives write_check_ff.
            string temp = "write_check_" + new Random().Next().ToString("x");
            Client.UploadString(temp, Environment.UserDomainName + "\\" + Environment.UserName, false, true, Encoding.UTF8);
            try
            {
                Client.DeleteFile(temp);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private static bool IsLocked()
        {
            try
            {
                // Lock content is the owner, a tab, then the UTC time as yyyy-MM-dd HH:mm:ss.
                string[] lockData = Client.DownloadString(lockFile, null).Split('\t');
                string them = lockData[0];
                // This user's own lock never blocks, whatever its age.
                if (them != user)
                {
                    DateTime lockDate = DateTime.SpecifyKind(DateTime.ParseExact(lockData[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), DateTimeKind.Utc);
                    // A foreign lock expires after AdminModeTimeout seconds, so one written at
                    // 10:00:00 UTC with 3600 blocks until 11:00:00 UTC.
                    if (DateTime.UtcNow < lockDate.AddSeconds(SyncSettings.AdminModeTimeout))
                    {
                        UiHelpers.ShowInformation(string.Format(resources.GetString("LockedBy"), them, lockDate.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss")), FormLocation.NearCursor, false);
                        return true;
                    }
                }
            }
            catch (talraNex.Exceptions.FileNotFoundException)
            {
            }

            // A missing lock file or an expired foreign lock counts as unlocked.
            return false;
        }

        private static bool CreateLockFile(bool silent = false)
        {
            // The timestamp is UTC and culture-invariant, so IsLocked on any machine parses it
            // with the same format.
            string lockString = user + "\t" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Client.UploadString(lockFile, lockString, false, true, Encoding.UTF8);

            // Verify we got the lock.
            string[] lockData = Client.DownloadString(lockFile, null).Split('\t');
            // If another user's upload landed after this one, their name is read back and this
            // call fails, so the caller does not go on to sync.
            string them = lockData[0];
            DateTime lockDate = DateTime.SpecifyKind(DateTime.ParseExact(lockData[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), DateTimeKind.Utc);
            if (them != user)
            {
                // Silent mode, used by timer refreshes, skips the message but still logs and
                // reports the failure.
                if (!silent)
                {
                    UiHelpers.ShowInformation(string.Format(resources.GetString("LockedBy"), them, lockDate.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss")), FormLocation.NearCursor, false);
                }

                string errorMsg = "Sync locked by user " + them + " on " + lockDate.ToString("yyyy-MM-dd HH:mm:ss");
                UiHelpers.LogError(errorMsg);
                StatusHelpers.SendError("Sync", "CreateLockFile_UserMismatch", errorMsg, null);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Any exception from the connection check counts as unreachable.
        /// </summary>
        private static bool IsSyncAlive()
        {
            try
            {
                Client.CheckConnection(false);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string CombinePath(params string[] parts)
        {
            string delim = SyncSettings.Mode == 1 ? "/" : "\\";

            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = i == 0 ? parts[i].TrimEnd('/', '\\') : parts[i].Trim('/', '\\');
            }

            return string.Join(delim, parts);
        }

        private static void OnAdminModeStopped()
        {
            // Raised with a null sender because the class is static.
            AdminModeStopped?.Invoke(null, new EventArgs());
        }
    }
}
