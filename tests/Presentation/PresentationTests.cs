using System.IO;
using System.Windows.Forms;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.PresentationCommands
{
    /// <summary>
    /// Presentation's open and save commands (the host's own commands) and the file-manager
    /// command on a deck that was never saved.
    /// </summary>
    [Collection("AddIn")]
    public class PresentationTests
    {
        private readonly AddInHost host;

        public PresentationTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void OpenAndSaveRunTheHostsCommands()
        {
            var pres = host.App.Presentations.Add();
            var path = Path.Combine(ProgramFolder.Root, "Saved.pptx");
            var opened = false;
            host.App.CommandBars.Commands["FileOpen"] = () => opened = true;
            host.App.CommandBars.Commands["FileSave"] = () => pres.SaveAs(path);
            host.Click("telteZo.Presentation.OpenPresentation-1");
            host.Click("telteZo.Presentation.SavePresentation-1");

            Assert.True(opened);
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void UnsavedDeckCannotBeShownInTheFileManager()
        {
            host.App.Presentations.Add();
            string text = null;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(form =>
            {
                text = form.Controls.Find("TextLabel", true)[0].Text;
                form.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.Presentation.FindInWindowsExplorer-1");

            Assert.Equal("FindInWindowsExplorer_NotSavedToDisk", text);
        }
    }
}
