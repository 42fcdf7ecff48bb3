using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Repeat
{
    /// <summary>
    /// Repeating the last command.
    /// </summary>
    [Collection("AddIn")]
    public class RepeatTests
    {
        private readonly AddInHost host;

        public RepeatTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void TheLastCommandRunsAgain()
        {
            // Each repeat runs ZoomIn again, so the steps are 50 to 75, then 75 to 100, then 100
            // to 200.
            host.App.Presentations.Add();
            var view = host.App.ActiveWindow.View;
            view.Zoom = 50;
            host.Click("telteZo.Navigator.ZoomIn-1");
            Assert.Equal(75, view.Zoom);
            host.Click("telteZo.Repeat.RepeatCommand-1");
            Assert.Equal(100, view.Zoom);
            host.Click("telteZo.Repeat.RepeatCommand-1");
            Assert.Equal(200, view.Zoom);
        }
    }
}
