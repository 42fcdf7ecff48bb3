using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NamedPipeWrapper;
using telteZo.Modules.ElementWizard.TeamElements;

namespace telteZoteamsync
{
    /// <summary>
    /// Tray icon and pipe server: on "UpdateStatus" the Team Elements locations are read again,
    /// their status is shown as the tray icon and "UpdateStatus_OK" is sent back.
    /// </summary>
    public class TeamSyncApplicationContext : ApplicationContext
    {
        private readonly NotifyIcon trayIcon;
        private readonly NamedPipeServer<string> server;

        public TeamSyncApplicationContext()
        {
            trayIcon = new NotifyIcon { Text = "telteZoteamsync", Visible = true };
            UpdateStatus();

            server = new NamedPipeServer<string>("telteZoteamsync", null);
            server.ClientMessage += Server_ClientMessage;
            server.Start();
        }

        private void Server_ClientMessage(NamedPipeConnection<string, string> connection, string message)
        {
            if (message == "UpdateStatus")
            {
                UpdateStatus();
                connection.PushMessage("UpdateStatus_OK");
            }
        }

        /// <summary>
        /// Busy while a synced location is syncing or has not synced yet, Warning when one failed
        /// its last sync, else Success.
        /// </summary>
        private void UpdateStatus()
        {
            TeamElementsCore.UpdateTeamElementsLocations();
            var locations = TeamElementsCore.TeamElementsLocations.Values.Where(l => !l.Provider.NoSync).ToList();
            var status = locations.Any(l => l.IsBusy || l.LastSyncSuccess == null) ? StatusIcon.Busy
                : locations.Any(l => l.LastSyncSuccess == false) ? StatusIcon.Warning
                : StatusIcon.Success;
            trayIcon.Icon = status == StatusIcon.Busy ? SystemIcons.Application : status == StatusIcon.Warning ? SystemIcons.Warning : SystemIcons.Information;
            trayIcon.Text = "telteZoteamsync: " + status;
        }
    }
}
