/*
 * Obtains an access token through MSAL.NET and records the account and method that produced it in
 * a small tab-separated file. The constructor calls Authenticate, which either signs in as an
 * application with a certificate from the local machine store, or, for a user, tries the token
 * cache silently, then optionally Integrated Windows Auth, then an interactive prompt shown from a
 * hidden window on its own STA thread. The account file is written after certificate, IWA or
 * interactive sign-in. The AccountId property and the static Get readers parse that file later, so
 * Reauthenticate reuses whatever account was last recorded. MSAL failures pass through
 * IdentifyException, which may swap them for the library's own exception types, before being
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Broker;
using Alphaleonis.Win32.Filesystem;
using talraNex.Exceptions;

namespace talraNex.Authenticators
{
    /// <summary>
    /// Bit flags that may be combined; UseCertificate takes the certificate branch and makes the
    /// other flags irrelevant, while for example UseIWA | UseWAM (6) tries the cache, then
    /// Integrated Windows Auth, then a brokered prompt.
    /// </summary>
    [Flags]
    public enum MsalAuthenticatorOptions
    {
        None = 0,
        UseUPN = 1,
        UseIWA = 2,
        UseWAM = 4,
        UseCertificate = 8
    }

    public class MsalAuthenticator : Authenticator
    {
        /// <summary>
        /// Index and bits for the extended window style, used to add the tool-window style and drop
        /// the app-window style so the hidden form stays off the taskbar.
        /// </summary>
        private const int GWL_EX_STYLE = -20;
        private const UInt32 WS_EX_TOOLWINDOW = 0x00000080;
        private const UInt32 WS_EX_APPWINDOW = 0x00040000;

        /// <summary>
        /// 32-bit user32 exports only GetWindowLong and SetWindowLong, while 64-bit code needs the
        /// Ptr entry points, so both pairs are declared and chosen at run time by IntPtr.Size.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern IntPtr GetWindowLongPtr32(HandleRef hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(HandleRef hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern Int32 SetWindowLong32(HandleRef hWnd, int nIndex, Int32 dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(HandleRef hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Raises WindowEnabled when it receives message 0x0A with a zero WParam, then passes the
        /// message on; GetTokenInteractive uses this to switch the reported method from WAM to
        /// Interactive.
        /// </summary>
        private class MsalForm : Form
        {
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == 0x0A && m.WParam == IntPtr.Zero)
                    WindowEnabled?.Invoke(this, new EventArgs());
                base.WndProc(ref m);
            }

            public event EventHandler WindowEnabled;
        }

        /// <summary>
        /// Picks the 64-bit entry point when pointers are 8 bytes and the 32-bit one otherwise.
        /// </summary>
        private static IntPtr GetWindowLongPtr(HandleRef hWnd, int nIndex)
        {
            if (IntPtr.Size == 8)
                return GetWindowLongPtr64(hWnd, nIndex);
            else
                return GetWindowLongPtr32(hWnd, nIndex);
        }

        /// <summary>
        /// In a 32-bit process the new value is narrowed with ToInt32 and the int result widened
        /// back to IntPtr, so both paths return the same type.
        /// </summary>
        private static IntPtr SetWindowLongPtr(HandleRef hWnd, int nIndex, IntPtr dwNewLong)
        {
            if (IntPtr.Size == 8)
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            else
                return new IntPtr(SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32()));
        }

        public string TenantId { get; private set; }
        public string ClientId { get; private set; }
        public IEnumerable<string> Scopes { get; private set; }
        public string CacheFilePath { get; private set; }
        /// <summary>
        /// Path of the tab-separated file holding account id, method label and a user or machine
        /// name.
        /// </summary>
        public string AccountIdPath { get; private set; }
        /// <summary>
        /// Read from AccountIdPath on every access, not from the constructor's accountId argument,
        /// so it is null until a sign-in has written the file and changes after each later sign-in.
        /// </summary>
        public string AccountId { get => GetAccountId(AccountIdPath); }
        public string Title { get; private set; }
        public MsalAuthenticatorOptions Options { get; private set; }
        public AuthenticationResult AuthenticationResult { get; private set; }
        /// <summary>
        /// Label reported by Authenticate: "Certificate", "Silent", "IWA", "Interactive" or "WAM".
        /// </summary>
        public string AuthenticationMethod { get; private set; }

        /// <summary>
        /// Signs in synchronously during construction, so it may block on network calls or a user
        /// prompt and throws if sign-in fails; the accountId argument is passed to Authenticate but
        /// not kept.
        /// </summary>
        public MsalAuthenticator(string tenantId, string clientId, IEnumerable<string> scopes, string cacheFilePath, string accountIdPath, string accountId, string title, MsalAuthenticatorOptions options = MsalAuthenticatorOptions.None)
        {
            TenantId = tenantId;
            ClientId = clientId;
            Scopes = scopes;
            CacheFilePath = cacheFilePath;
            AccountIdPath = accountIdPath;
            Title = title;
            Options = options;
            string authMethod = "";
            AuthenticationResult = Authenticate(tenantId, clientId, scopes, cacheFilePath, accountIdPath, accountId, title, options, ref authMethod);
            Token = AuthenticationResult.AccessToken;
            AuthenticationMethod = authMethod;
        }

        /// <summary>
        /// Builds a fresh instance from the stored settings and the account id currently in the
        /// file, which runs the whole sign-in sequence again, starting with the silent cache
        /// attempt.
        /// </summary>
        public override Authenticator Reauthenticate()
        {
            return new MsalAuthenticator(TenantId, ClientId, Scopes, CacheFilePath, AccountIdPath, AccountId, Title, Options);
        }

        /// <summary>
        /// accountId is a certificate thumbprint in certificate mode and an MSAL account identifier
        /// otherwise; authMethod receives the label of the path that succeeded.
        /// </summary>
        public static AuthenticationResult Authenticate(string tenantId, string clientId, IEnumerable<string> scopes, string cacheFilePath, string accountIdPath, string accountId, string title, MsalAuthenticatorOptions options, ref string authMethod)
        {
            try
            {
                if (options.HasFlag(MsalAuthenticatorOptions.UseCertificate))
                {
                    // Looks up the certificate in the local machine's personal store;
                    // FindByThumbprint with validOnly false also returns certificates that would
                    // fail chain validation, and the first match is used.
                    using (X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
                    {
                        store.Open(OpenFlags.ReadOnly);

                        X509Certificate2Collection certCollection = store.Certificates.Find(X509FindType.FindByThumbprint, accountId, false);

                        if (certCollection.Count == 0)
                            throw new Exception($"Certificate with thumbprint '{accountId}' not found in store.");

                        X509Certificate2 certificate = certCollection[0];

                        // Client-credentials flow against the tenant's authority with authority
                        // validation on; no token cache file or user account is involved.
                        string authority = $"https://login.microsoftonline.com/{tenantId}";
                        AuthenticationResult authenticationResult = ConfidentialClientApplicationBuilder
                            .Create(clientId)
                            .WithAuthority(authority, true)
                            .WithCertificate(certificate)
                            .Build()
                            .AcquireTokenForClient(scopes)
                            .ExecuteAsync()
                            .GetAwaiter()
                            .GetResult();

                        authMethod = "Certificate";
                        // Records thumbprint, label and machine name, e.g.
                        // "T1\tCertificate\tHOST1", so that a later Reauthenticate finds the same
                        // certificate through AccountId.
                        File.WriteAllText(accountIdPath, string.Join("\t", accountId, authMethod, Environment.MachineName));
                        return authenticationResult;
                    }
                }
                else
                {
                    // User sign-in needs a cache file path; a null or empty one fails before any
                    // MSAL object is built.
                    if (string.IsNullOrEmpty(cacheFilePath))
                        throw new InvalidTokenCachePathException();

                    PublicClientApplicationBuilder applicationBuilder = PublicClientApplicationBuilder
                        .Create(clientId)
                        .WithTenantId(tenantId)
                        .WithDefaultRedirectUri();

                    // UseWAM routes requests through the Windows broker, with title passed to its
                    // options.
                    if (options.HasFlag(MsalAuthenticatorOptions.UseWAM))
                    {
                        applicationBuilder = applicationBuilder.WithBroker(new BrokerOptions(BrokerOptions.OperatingSystems.Windows) { Title = title });
                    }

                    IPublicClientApplication publicClientApp = applicationBuilder.Build();

                    // The wrapper is created over the app's user token cache and the cache file
                    // before any token call and disposed only after the account file is written.
                    using (TokenCacheWrapper tokenCacheWrapper = new TokenCacheWrapper(publicClientApp.UserTokenCache, cacheFilePath))
                    {
                        // Returns null when accountId is blank, unknown to the cache, or needs
                        // user interaction, which lets the code fall through to the next method.
                        AuthenticationResult authenticationResult = GetTokenSilent(publicClientApp, scopes, accountId);

                        if (authenticationResult != null)
                        {
                            // A silent hit returns without rewriting the account file, so the file
                            // keeps the method label of the earlier sign-in.
                            authMethod = "Silent";
                            return authenticationResult;
                        }

                        // IWA failures are only logged, so any error here leads to the interactive
                        // prompt instead of failing the call.
                        if (options.HasFlag(MsalAuthenticatorOptions.UseIWA))
                        {
                            try
                            {
                                authenticationResult = publicClientApp
                                    .AcquireTokenByIntegratedWindowsAuth(scopes)
                                    .ExecuteAsync()
                                    .GetAwaiter()
                                    .GetResult();

                                if (authenticationResult != null)
                                {
                                    authMethod = "IWA";
                                }
                            }
                            catch (Exception e)
                            {
                                Helpers.LogHelpers.Log(e);
                            }
                        }

                        if (authenticationResult == null)
                        {
                            // Reached when neither the cache nor IWA gave a token;
                            // GetTokenInteractive sets authMethod itself.
                            authenticationResult = GetTokenInteractive(publicClientApp, scopes, title, ref authMethod, options);
                        }

                        // Null account parts become empty fields because string.Join treats null
                        // as empty; e.g. "id1\tInteractive\tname1", or "\tInteractive\t" with no
                        // account.
                        File.WriteAllText(accountIdPath, string.Join("\t", authenticationResult.Account?.HomeAccountId?.Identifier, authMethod, authenticationResult.Account?.Username));
                        return authenticationResult;
                    }
                }
            }
            catch (Exception e)
            {
                // IdentifyException throws a more specific exception when it recognises the error;
                // if it returns, the bare throw rethrows the original with its stack intact.
                IdentifyException(e);
                throw;
            }
        }

        /// <summary>
        /// Checks the cache only, with no broker and no redirect URI, and never prompts; throws
        /// InvalidTokenCachePathException for an empty path and ConnectionException when MSAL
        /// reports no network.
        /// </summary>
        public static bool CanAuthenticateSilently(string tenantId, string clientId, IEnumerable<string> scopes, string cacheFilePath, string accountId)
        {
            if (string.IsNullOrEmpty(cacheFilePath))
                throw new InvalidTokenCachePathException();

            IPublicClientApplication publicClientApp = PublicClientApplicationBuilder
                .Create(clientId)
                .WithTenantId(tenantId)
                .Build();

            using (TokenCacheWrapper tokenCacheWrapper = new TokenCacheWrapper(publicClientApp.UserTokenCache, cacheFilePath))
            {
                return GetTokenSilent(publicClientApp, scopes, accountId) != null;
            }
        }

        /// <summary>
        /// Looks the account up by identifier in the app's cache; blank ids and unknown accounts
        /// give null before any token request.
        /// </summary>
        public static AuthenticationResult GetTokenSilent(IPublicClientApplication publicClientApp, IEnumerable<string> scopes, string accountId)
        {
            if (string.IsNullOrWhiteSpace(accountId))
                return null;

            IAccount msalAccount = publicClientApp.GetAccountAsync(accountId).GetAwaiter().GetResult();

            if (msalAccount != null)
            {
                // Runs the silent call on the thread pool and blocks on it;
                // MsalUiRequiredException becomes null, a NoNetwork service error becomes
                // ConnectionException, and any other exception propagates.
                return Task.Run(async () =>
                {
                    try
                    {
                        return await publicClientApp.AcquireTokenSilent(scopes, msalAccount).ExecuteAsync();
                    }
                    catch (MsalUiRequiredException)
                    {
                        return null;
                    }
                    catch (MsalServiceException e) when (e.Message.IndexOf("Error Message: NoNetwork", StringComparison.Ordinal) > -1)
                    {
                        throw new ConnectionException("MSAL NoNetwork", e);
                    }
                }).GetAwaiter().GetResult();
            }

            return null;
        }

        /// <summary>
        /// Shows the prompt from a dedicated thread and blocks the caller until it ends; result,
        /// info and interactive are shared with that thread and read only after Join.
        /// </summary>
        public static AuthenticationResult GetTokenInteractive(IPublicClientApplication publicClientApp, IEnumerable<string> scopes, string title, ref string authMethod, MsalAuthenticatorOptions options = MsalAuthenticatorOptions.None)
        {
            AuthenticationResult result = null;
            ExceptionDispatchInfo info = null;
            bool interactive = false;

            Thread thread = new Thread(() =>
            {
                try
                {
                    // Invisible (opacity 0), borderless, topmost and maximized, so it is never
                    // seen but gives the prompt a parent window; reading Handle forces the window
                    // to exist before its style is changed.
                    MsalForm form = new MsalForm
                    {
                        FormBorderStyle = FormBorderStyle.None,
                        Opacity = 0,
                        ShowIcon = false,
                        ShowInTaskbar = false,
                        TopMost = true,
                        WindowState = FormWindowState.Maximized
                    };

                    IntPtr hwnd = form.Handle;

                    // Set when the form gets message 0x0A with a zero WParam.
                    form.WindowEnabled += (s, e) => { interactive = true; };

                    HandleRef handleRef = new HandleRef(form, hwnd);
                    // Reads the extended style, adds WS_EX_TOOLWINDOW and clears WS_EX_APPWINDOW,
                    // which keeps the window out of the taskbar and the Alt+Tab list.
                    uint exStyle = (uint)((int)GetWindowLongPtr(handleRef, GWL_EX_STYLE) | WS_EX_TOOLWINDOW) & ~WS_EX_APPWINDOW;
                    SetWindowLongPtr(handleRef, GWL_EX_STYLE, (IntPtr)exStyle);

                    // The token request starts only once the form is shown, so the handle exists
                    // and the message loop is running; closing the form afterwards ends
                    // Application.Run and the thread.
                    form.Shown += (s, e) =>
                    {
                        result = Task.Run(async () =>
                        {
                            AuthenticationResult res = null;

                            // Loops while ExecuteAsync returns null; any exception is captured
                            // with its stack and ends the loop with res still null.
                            while (res == null)
                            {
                                try
                                {
                                    AcquireTokenInteractiveParameterBuilder authBuilder = publicClientApp
                                        .AcquireTokenInteractive(scopes)
                                        .WithEmbeddedWebViewOptions(new EmbeddedWebViewOptions() { Title = title });

                                    // With UseWAM the hidden form's handle becomes the parent of
                                    // the broker prompt; without it, interactive is set at once,
                                    // so the method is reported as Interactive.
                                    if (options.HasFlag(MsalAuthenticatorOptions.UseWAM))
                                    {
                                        authBuilder = authBuilder.WithParentActivityOrWindow(hwnd);
                                    }
                                    else
                                    {
                                        interactive = true;
                                    }

                                    // UseUPN supplies Authenticator.GetCurrentUPN as the login
                                    // hint together with Prompt.NoPrompt.
                                    if (options.HasFlag(MsalAuthenticatorOptions.UseUPN))
                                    {
                                        authBuilder = authBuilder
                                            .WithLoginHint(Authenticator.GetCurrentUPN())
                                            .WithPrompt(Prompt.NoPrompt);
                                    }

                                    res = await authBuilder.ExecuteAsync();
                                }
                                catch (Exception e)
                                {
                                    info = ExceptionDispatchInfo.Capture(e);
                                    break;
                                }
                            }

                            return res;
                        }).GetAwaiter().GetResult();

                        form.Close();
                    };

                    // Runs the message loop until the Shown handler closes the form; errors
                    // outside the token request, such as a failure creating the window, are only
                    // logged here and not passed to the caller.
                    Application.Run(form);
                }
                catch (Exception e)
                {
                    Helpers.LogHelpers.Log(e);
                }
            });

            // WinForms and its message loop need a single-threaded apartment, so the thread is set
            // to STA before it starts.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            // A user cancel, MSAL error code "authentication_canceled", becomes
            // AuthenticationCanceledException; any other captured exception is rethrown with its
            // original stack.
            if (info?.SourceException is MsalClientException clientException && clientException.ErrorCode == "authentication_canceled")
                throw new AuthenticationCanceledException();

            info?.Throw();

            // "Interactive" when the non-broker path ran or the form saw message 0x0A, otherwise
            // "WAM".
            authMethod = interactive ? "Interactive" : "WAM";
            return result;
        }

        /// <summary>
        /// Returns the first tab-separated field, or null when the file is missing; e.g.
        /// "id1\tSilent\tname1" gives "id1".
        /// </summary>
        public static string GetAccountId(string accountIdPath)
        {
            if (File.Exists(accountIdPath))
                return File.ReadAllText(accountIdPath).Split('\t')[0];
            return null;
        }

        /// <summary>
        /// Returns the second field, or null when the file is missing or has only one field.
        /// </summary>
        public static string GetAuthMethod(string accountIdPath)
        {
            if (File.Exists(accountIdPath))
            {
                string[] lines = File.ReadAllText(accountIdPath).Split('\t');
                if (lines.Length > 1)
                    return lines[1];
            }

            return null;
        }

        /// <summary>
        /// Returns the third field, which is the username after a user sign-in but the machine name
        /// after a certificate sign-in.
        /// </summary>
        public static string GetCurrentUsername(string accountIdPath)
        {
            if (File.Exists(accountIdPath))
            {
                string[] lines = File.ReadAllText(accountIdPath).Split('\t');
                if (lines.Length > 2)
                    return lines[2];
            }

            return null;
        }

        /// <summary>
        /// Username of the account in the token result; null when the result carries no account.
        /// </summary>
        public override string GetCurrentUsername()
        {
            return AuthenticationResult.Account?.Username;
        }

        /// <summary>
        /// Throws a library exception for each recognised MSAL error, matched by AADSTS message
        /// prefix or MSAL error code; MsalUiRequiredException is tested before MsalServiceException
        /// because it derives from it. Unmatched errors go to Authenticator.IdentifyException, and
        /// if that also returns, the caller rethrows the original.
        /// </summary>
        protected static void IdentifyException(Exception e)
        {
            if (e is MsalUiRequiredException uiRequiredException)
            {
                if (uiRequiredException.Message.StartsWith("AADSTS65001"))
                    throw new InvalidScopesException("invalid scopes", uiRequiredException);
                else if (uiRequiredException.Message.StartsWith("AADSTS50034"))
                    throw new InvalidUsernameException("invalid username", uiRequiredException);
                else if (uiRequiredException.Message.StartsWith("AADSTS50126"))
                    throw new InvalidPasswordException("invalid password", uiRequiredException);
                else if (uiRequiredException.Message.StartsWith("AADSTS50057"))
                    throw new UserBlockedException("user has been blocked by admin");
            }
            else if (e is MsalServiceException serviceException)
            {
                if (serviceException.Message.StartsWith("AADSTS90002") || serviceException.Message.StartsWith("AADSTS9001023") || serviceException.Message.StartsWith("AADSTS50194"))
                    throw new InvalidTenantIdException("tenantId is empty / invalid / not a GUID", serviceException);
                else if (serviceException.ErrorCode == "unauthorized_client")
                    throw new InvalidClientIdException("invalid clientId", serviceException);
                else if (serviceException.Message.StartsWith("AADSTS900144"))
                    throw new InvalidUsernameException("username is empty / unknown", serviceException);
                else if (serviceException.Message.StartsWith("AADSTS650053"))
                    throw new InvalidScopesException("invalid scopes", serviceException);
            }
            else if (e is MsalClientException clientException)
            {
                if (clientException.ErrorCode == "client_id_must_be_guid" || clientException.ErrorCode == "no_client_id")
                    throw new InvalidClientIdException("clientId is empty / not a guid", clientException);
                else if (clientException.ErrorCode == "unknown_user_type")
                    throw new InvalidUsernameException("invalid username", clientException);
            }
            else if (e is NotSupportedException)
            {
                // Every NotSupportedException is reported as a bad token cache path, whatever
                // raised it.
                throw new InvalidTokenCachePathException("invalid tokenCache path", e);
            }

            Authenticator.IdentifyException(e);
        }
    }
}
