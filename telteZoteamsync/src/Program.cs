using System;
using System.Windows.Forms;
using telteZo.Core;

namespace telteZoteamsync
{
    /// <summary>
    /// The team-sync tray program that the add-in's Team Elements start: it shows the locations'
    /// sync status in the tray and answers the add-in's messages on the pipe "telteZoteamsync".
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Settings.Initialize(false);
            Application.Run(new TeamSyncApplicationContext());
        }
    }
}
