using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo;
using telteZo.Core;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// Does PowerPoint's part in code, once for all add-in tests: Program.xml beside the tests points
    /// the user, temp and log folders at a fresh folder; then the stand-in Application, the add-in's
    /// connection, its ribbon, the task pane factory and the start-up completion.
    /// </summary>
    public class AddInHost : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "telteZoHost_" + Guid.NewGuid().ToString("N"));

        public Application App { get; } = new Application();

        public AddIn AddIn { get; } = new AddIn();

        public string RibbonXml { get; }

        public AddInHost()
        {
            Directory.CreateDirectory(Folder);
            var folder = Folder.Replace('/', '\\');
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.xml"),
                $"<rendavo><setting name=\"userPath\" value=\"{folder}\\User\\\"/><setting name=\"tempPath\" value=\"{folder}\\Temp\\\"/><setting name=\"logsPath\" value=\"{folder}\\Logs\\\"/></rendavo>");
            // A built-in command of the host, run by idMso.
            App.CommandBars.Commands["ObjectsGroup"] = () => App.ActiveWindow.Selection.ShapeRange.Group().Select();
            Array custom = null;
            AddIn.OnConnection(App, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            RibbonXml = AddIn.GetCustomUI("Microsoft.PowerPoint.Presentation");
            AddIn.CTPFactoryAvailable(new TaskPaneFactory());
            AddIn.OnStartupComplete(ref custom);
        }

        /// <summary>
        /// Sets the licence status as an activation would; only tests call this.
        /// </summary>
        public static void SetLicenseStatus(LicenseManager.Status status)
        {
            typeof(LicenseManager).GetProperty(nameof(LicenseManager.LicenseStatus)).SetValue(null, status);
            TaskPaneManager.Invalidate();
        }

        /// <summary>
        /// A ribbon click on the control with this id, as the host's ribbon sends it.
        /// </summary>
        public void Click(string id, string tag = "")
        {
            AddIn.OnAction(new RibbonControl(id, tag, App.ActiveWindow));
        }

        public void Dispose()
        {
            Array custom = null;
            AddIn.OnBeginShutdown(ref custom);
            AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.xml"));
            try { Directory.Delete(Folder, true); } catch { }
        }

        private class TaskPaneFactory : ICTPFactory
        {
            public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow)
            {
                var type = typeof(AddIn).Assembly.GetTypes().First(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == CTPAxID);
                return new CustomTaskPane(CTPTitle, CTPParentWindow, Activator.CreateInstance(type));
            }
        }

        public class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id, string tag, object context)
            {
                Id = id;
                Tag = tag;
                Context = context;
            }

            public string Id { get; }
            public string Tag { get; }
            public object Context { get; }
        }
    }

    [CollectionDefinition("AddIn")]
    public class AddInCollection : ICollectionFixture<AddInHost>
    {
    }
}
