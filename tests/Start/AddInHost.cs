using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using telteZo;
using AddIn = telteZo.AddIn;
using telteZo.Core;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// Does PowerPoint's part in code, once for all add-in tests: the program folder with the
    /// layout (UI.xml) in its customization, then the stand-in Application, the add-in's
    /// connection, its ribbon, the task pane factory and the start-up completion.
    /// </summary>
    public class AddInHost : IDisposable
    {
        public Application App { get; } = new Application();

        public AddIn AddIn { get; } = new AddIn();

        public string RibbonXml { get; }

        public AddInHost()
        {
            ProgramFolder.Write("");
            Directory.CreateDirectory(ProgramFolder.Customization);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Customization", "UI.xml"), Path.Combine(ProgramFolder.Customization, "UI.xml"), true);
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

        /// <summary>
        /// Hands the next form that opens (a dialog the command shows modally) to the action,
        /// which fills it in and closes it, e.g. by setting its DialogResult; which, if given,
        /// picks the form among those of that type.
        /// </summary>
        public static void WhenFormOpens<T>(Action<T> action, Func<T, bool> which = null) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (form == null)
                {
                    return;
                }
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        public void Dispose()
        {
            Array custom = null;
            AddIn.OnBeginShutdown(ref custom);
            AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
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
