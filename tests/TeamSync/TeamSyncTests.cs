using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using NamedPipeWrapper;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.TeamSync
{
    /// <summary>
    /// The team-sync tray program as the add-in's Team Elements use it: started beside the add-in,
    /// it answers "UpdateStatus" on the pipe "telteZoteamsync" once it has read the locations.
    /// </summary>
    [Collection("AddIn")]
    public class TeamSyncTests
    {
        public TeamSyncTests(AddInHost host)
        {
        }

        [Fact]
        public void UpdateStatusIsAnsweredAfterReadingTheLocations()
        {
            // A location on a local folder standing for a network share, whose last sync failed.
            var customization = Path.Combine(ProgramFolder.Customization, "TeamElements.xml");
            var user = Path.Combine(ProgramFolder.Root, "User", "TeamElements.xml");
            var share = Path.Combine(ProgramFolder.Root, "Share");
            var userFolder = Path.Combine(ProgramFolder.Root, "User", "TeamElements", "L1");
            Directory.CreateDirectory(share);
            Directory.CreateDirectory(userFolder);
            File.WriteAllText(customization, "<rendavo><template id=\"T\" type=\"NetworkShare\"/></rendavo>");
            File.WriteAllText(user, $"<rendavo><teamelements id=\"L1\" name=\"Team\"><provider type=\"NetworkShare\" templateId=\"T\" location=\"{ProgramFolder.Windows(share)}\"/></teamelements></rendavo>");
            File.WriteAllText(Path.Combine(userFolder, "lastSync"), "0");

            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telteZoteamsync.exe");
            var tray = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\"") { UseShellExecute = false });
            try
            {
                var replies = new BlockingCollection<string>();
                var client = new NamedPipeClient<string>("telteZoteamsync") { AutoReconnect = false };
                client.ServerMessage += (connection, message) => replies.Add(message);
                client.Start();
                Assert.True(client.WaitForConnection(30000));
                client.PushMessage("UpdateStatus");
                Assert.True(replies.TryTake(out var reply, 30000));
                client.Stop();
                Assert.Equal("UpdateStatus_OK", reply);
                // The tray read the location: it made the location's own list in the user folder.
                Assert.True(File.Exists(Path.Combine(userFolder, "TeamElements.xml")));
            }
            finally
            {
                tray.Kill();
                tray.WaitForExit();
                File.Delete(customization);
                File.Delete(user);
                Directory.Delete(Path.Combine(ProgramFolder.Root, "User", "TeamElements"), true);
            }
        }
    }
}
