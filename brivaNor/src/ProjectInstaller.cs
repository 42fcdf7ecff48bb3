/*
 * Registers the executable as a Windows service that runs as LocalSystem and starts automatically.
 * The install path is rewritten before the base install so the service launches with a /service
 * argument. The service is started once the install has committed, and a running service is
 * stopped before uninstall.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace brivaNor
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller processInstaller;
        private ServiceInstaller serviceInstaller;

        public ProjectInstaller()
        {
            processInstaller = new ServiceProcessInstaller();
            processInstaller.Account = ServiceAccount.LocalSystem;

            serviceInstaller = new ServiceInstaller()
            {
                ServiceName = "Brightdeck Sync",
                DisplayName = "Brightdeck Sync",
                Description = "Synchronizes 'Brightdeck for presentations' with SharePoint or a network share.",
                StartType = ServiceStartMode.Automatic
            };

            Installers.Add(processInstaller);
            Installers.Add(serviceInstaller);

            // Defering service start until the installer is fully committed
            this.Committed += new InstallEventHandler(ProjectInstaller_Committed);

            BeforeUninstall += new InstallEventHandler(ProjectInstaller_BeforeUninstall);
        }

        protected override void OnBeforeInstall(System.Collections.IDictionary savedState)
        {
            // Quotes the path so spaces in it survive and appends the /service switch, e.g.
            // C:\Program Files\App\app.exe becomes "C:\Program Files\App\app.exe" /service, before
            // the base install reads it.
            base.Context.Parameters["assemblypath"] = "\"" + base.Context.Parameters["assemblypath"] + "\" /service";
            base.OnBeforeInstall(savedState);
        }

        private void ProjectInstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {
            //Manually shut down the service prior to the
            //uninstall due to this known bug with the installer:
            //http://connect.microsoft.com/VisualStudio/feedback/details/551692/uninstalling-windows-service-setup-project-doesnt-stop-service

            using (ServiceController sc = new ServiceController(serviceInstaller.ServiceName))
            {
                // Stop is requested only when the service is neither stopped nor already stopping;
                // a stopping service is not awaited.
                if ((sc.Status != ServiceControllerStatus.Stopped) &&
                    (sc.Status != ServiceControllerStatus.StopPending))
                {
                    sc.Stop();
                    // Waits up to 60 seconds; WaitForStatus throws a timeout exception if Stopped
                    // is not reached by then.
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(60));
                }
            }
        }

        private void ProjectInstaller_Committed(object sender, InstallEventArgs e)
        {
            // Start service
            using (ServiceController sc = new ServiceController(serviceInstaller.ServiceName))
            {
                // Deferred to Committed so the service registration is complete before it is
                // started by name.
                sc.Start();
            }
        }
    }
}
