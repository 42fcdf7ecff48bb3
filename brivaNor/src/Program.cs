using telteZo.Customizations;
using telteZo.Helpers;
using System;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace brivaNor
{
    internal static class Program
    {
        public const string PRODUCT_NAME = "Brightdeck Sync";

        #region ConsoleMirroring

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        private const int ATTACH_PARENT_PROCESS = -1;
        private const uint WM_CHAR = 0x0102;
        private const int VK_ENTER = 0xD;

        #endregion ConsoleMirroring

        [STAThread]
        private static void Main(string[] args)
        {
            // Install and uninstall return before taking the mutex, so they work while another
            // instance is running.
            if (args.Contains("/install"))
            {
                InstallService();
                return;
            }
            else if (args.Contains("/uninstall"))
            {
                UninstallService();
                return;
            }

            var isService = args.Contains("/service");

            // Registered before the mutex, so failures from there on are logged too.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            var guidAttributeValue = ((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false).GetValue(0)).Value.ToString();
            // "Global\" makes the mutex machine-wide across sessions, so the service and the tray
            // app exclude each other. GetValue(0) throws if the assembly has no Guid attribute.
            var mutexName = $@"Global\{{{guidAttributeValue}}}";

            // Everyone gets full control, so a mutex created under LocalSystem can still be opened
            // by a user's process, and the reverse.
            var mutexRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
            var mutexSecurity = new MutexSecurity();
            mutexSecurity.AddAccessRule(mutexRule);

            using (var mutex = new Mutex(false, mutexName, out bool createdNew, mutexSecurity))
            {
                var isMutex = false;
                try
                {
                    try
                    {
                        // Waits up to 1 s. The message box is shown only outside service mode,
                        // where a user can dismiss it.
                        isMutex = mutex.WaitOne(1000, false);
                        if (isMutex == false)
                        {
                            if (isService == false)
                            {
                                MessageBox.Show(Utilities.GetResourceString("AlreadyRunning"),
                                    Utilities.GetResourceString("Product"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Stop,
                                    MessageBoxDefaultButton.Button1,
                                    MessageBoxOptions.DefaultDesktopOnly);
                            }
                            // Caught below and only logged. The process then exits without
                            // running.
                            throw new System.TimeoutException("Timeout waiting for exclusive access");
                        }
                    }
                    catch (AbandonedMutexException)
                    {
                        // The previous owner died while holding the mutex, and ownership passes to
                        // this thread.
                        isMutex = true;
                    }

                    // The installed service is always started with /service (ProjectInstaller), so
                    // that switch alone tells the modes apart; Mono reports no process as interactive.
                    if (isService == false)
                    {
                        Application.ThreadException += Application_ThreadException;
                        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);

                        Application.Run(new SyncApplicationContext());
                    }
                    else
                    {
                        var servicesToRun = new ServiceBase[]
                        {
                            new SyncService(),
                        };
                        ServiceBase.Run(servicesToRun);
                    }
                }
                catch (Exception e)
                {
                    Utilities.Log(nameof(Main), e);
                }

                finally
                {
                    // Released only if owned, on the same thread that acquired it. ReleaseMutex
                    // throws otherwise.
                    if (isMutex)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            var exception = e.Exception;

            Utilities.Log(nameof(Application_ThreadException), exception);
            StatusHelpers.SendError(
                nameof(Customizations.Sync),
                "ThreadException",
                exception?.Message,
                exception);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = e.ExceptionObject as Exception;

            Utilities.Log(nameof(CurrentDomain_UnhandledException), exception);
            StatusHelpers.SendError(
                nameof(Customizations.Sync),
                "UnhandledException",
                exception?.Message,
                exception);
        }

        private static void InstallService()
        {
            InstallOrUninstall(new string[] { Assembly.GetExecutingAssembly().Location }, "Installing service...");
        }

        private static void UninstallService()
        {
            // "/u" switches InstallHelper to uninstall.
            InstallOrUninstall(new string[] { "/u", Assembly.GetExecutingAssembly().Location }, "Uninstalling service...");
        }

        private static void InstallOrUninstall(string[] args, string logMessage)
        {
            // Attaching to the parent console makes Log(..., true) output visible when run from a
            // command prompt. Without a parent console, hWnd stays zero.
            AttachConsole(ATTACH_PARENT_PROCESS);
            var hWnd = GetConsoleWindow();

            try
            {
                Utilities.Log($"{Environment.NewLine}{logMessage}", true);
                ManagedInstallerClass.InstallHelper(args);
            }
            catch (Exception e)
            {
                Utilities.Log(e);
            }
            finally
            {
                if (hWnd != IntPtr.Zero)
                {
                    // A simulated Enter makes the parent shell show its prompt again after the
                    // output.
                    SendMessage(hWnd, WM_CHAR, (IntPtr)VK_ENTER, IntPtr.Zero);
                }
            }
        }
    }
}
