using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo;
using telteZo.Core;
using telteZo.Modules;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// The add-in in the stand-in PowerPoint: pane and ribbon behind the licence check, the pane
    /// per window, ribbon clicks reaching modules, and the shutdown.
    /// </summary>
    [Collection("AddIn")]
    public class StartTests
    {
        private readonly AddInHost host;

        public StartTests(AddInHost host)
        {
            this.host = host;
        }

        [Fact]
        public void PaneAndRibbonOfferModulesOnlyWithAValidLicence()
        {
            // Set before the window opens, so its pane is created without modules.
            AddInHost.SetLicenseStatus(LicenseManager.Status.NewInstallation);
            host.App.Presentations.Add();
            var pane = TaskPaneManager.GetCurrentTaskPane();
            Assert.NotNull(pane);
            Assert.Empty(pane.Modules);
            // Without a licence the module group and the module buttons are hidden. The activation
            // entry stays visible.
            Assert.False(host.AddIn.GetVisible(new AddInHost.RibbonControl("ee_group1", "", null)));
            Assert.False(host.AddIn.GetVisible(new AddInHost.RibbonControl("telteZo.Repeat.RepeatCommand-1", "", null)));
            Assert.True(host.AddIn.GetVisible(new AddInHost.RibbonControl("ee_1003", "", null)));

            // Changing the status fills the existing pane. No new window is needed.
            AddInHost.SetLicenseStatus(LicenseManager.Status.TrialInstallation);
            Assert.Contains("Presentation", pane.Modules.Keys);
            Assert.Contains("Repeat", pane.Modules.Keys);
            // The module buttons are two levels below the pane's own controls.
            Assert.Contains(pane.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).SelectMany(c => c.Controls.Cast<Control>()), c => c is telteZo.Controls.TaskPaneButton);
            Assert.True(host.AddIn.GetVisible(new AddInHost.RibbonControl("telteZo.Repeat.RepeatCommand-1", "", null)));
            // Ribbon ids end in "-" followed by a number.
            Assert.Contains("id=\"telteZo.Presentation.NewPresentation-", host.RibbonXml);
            Assert.Equal("RepeatCommand_Label", host.AddIn.GetLabel(new AddInHost.RibbonControl("telteZo.Repeat.RepeatCommand-1", "", null)));
        }

        [Fact]
        public void PaneFollowsWindowsAndSlideShows()
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var first = host.App.Presentations.Add();
            var firstPane = TaskPaneManager.GetCurrentTaskPane();
            var second = host.App.Presentations.Add();
            var secondPane = TaskPaneManager.GetCurrentTaskPane();
            // Each window gets its own pane, tied to its handle.
            Assert.NotSame(firstPane, secondPane);
            Assert.Equal(host.App.ActiveWindow.HWND, secondPane.WindowHandle);

            // The same entry hides the pane and shows it again.
            host.Click("ee_1001");
            Assert.False(secondPane.CustomTaskPane.Visible);
            host.Click("ee_1001");
            Assert.True(secondPane.CustomTaskPane.Visible);

            // A slide show leaves the pane as it is; one that starts without the window being
            // deactivated first is reading view: the pane hides and comes back with the next
            // activation.
            var show = second.SlideShowSettings.Run();
            show.View.Exit();
            Assert.Same(secondPane, TaskPaneManager.GetCurrentTaskPane());
            Assert.True(secondPane.CustomTaskPane.Visible);
            host.App.RaiseSlideShowBegin(show);
            Assert.False(secondPane.CustomTaskPane.Visible);
            // Deactivating the application and then activating the window brings the pane back.
            host.App.Activate(null);
            second.Windows[1].Activate();
            Assert.True(secondPane.CustomTaskPane.Visible);

            second.Close();
            // Closing a presentation deletes its pane, and the other window's pane becomes current
            // again.
            Assert.True(secondPane.CustomTaskPane.Deleted);
            Assert.Same(firstPane, TaskPaneManager.GetCurrentTaskPane());
        }

        [Fact]
        public void RibbonClickRunsTheModuleCommand()
        {
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 10, 50, 50);
            host.App.ActiveWindow.View.GotoSlide(1);
            // Range() with no arguments takes every shape on the slide.
            slide.Shapes.Range().Select();
            Command executed = null;
            System.EventHandler<Command> onExecuted = (s, c) => executed = c;
            // The event is static, so the handler is removed in finally to keep it out of later
            // tests.
            Module.Executed += onExecuted;
            try
            {
                host.Click("telteZo.Native.ObjectsGroup-1001");
            }
            finally
            {
                Module.Executed -= onExecuted;
            }
            // Both shapes become one group.
            Assert.Equal(1, slide.Shapes.Count);
            Assert.Equal(MsoShapeType.msoGroup, slide.Shapes[1].Type);
            // ClassId leaves out the namespace prefix and the "-1001" suffix of the ribbon id.
            Assert.Equal("Native.ObjectsGroup", executed.ClassId);
        }
    
        [Fact]
        public void ShutdownDeletesThePanes()
        {
            host.App.Presentations.Add();
            var panes = TaskPaneManager.dict.Values.ToList();
            Assert.NotEmpty(panes);
            System.Array custom = null;
            host.AddIn.OnBeginShutdown(ref custom);
            Assert.All(panes, ctp => Assert.True(ctp.Deleted));
            // Shutdown deleted these panes. Clearing the dictionary lets later tests in the
            // collection create fresh ones.
            TaskPaneManager.dict.Clear();
        }
    }
}
