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

        private static Application openApp;

        public AddInHost()
        {
            openApp = App;
            ProgramFolder.Write("");
            Directory.CreateDirectory(ProgramFolder.Customization);
            // Mono's file dialog falls back to the desktop folder when the folder it last used is gone, and then
            // refuses every OK with a message while that folder is missing, as on a new machine.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolderOption.DoNotVerify));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Customization", "UI.xml"), Path.Combine(ProgramFolder.Customization, "UI.xml"), true);
            // The host's built-in commands, run by idMso; there is no main window.
            PowerPoint.BuiltInCommands.Register(App, null);
            Array custom = null;
            AddIn.OnConnection(App, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            RibbonXml = AddIn.GetCustomUI("Microsoft.PowerPoint.Presentation");
            // The ribbon's repurposed built-in commands: their callback runs first and may cancel them.
            var commands = System.Xml.Linq.XElement.Parse(RibbonXml).Descendants().Where(x => x.Name.LocalName == "command").ToDictionary(x => (string)x.Attribute("idMso"), x => (string)x.Attribute("onAction"));
            App.CommandBars.Repurposed = id =>
            {
                if (!commands.TryGetValue(id, out var callback))
                {
                    return false;
                }
                var args = new object[] { new RibbonControl(id, null, App.ActiveWindow), false };
                typeof(AddIn).GetMethod(callback).Invoke(AddIn, args);
                return (bool)args[1];
            };
            AddIn.CTPFactoryAvailable(new TaskPaneFactory());
            AddIn.OnStartupComplete(ref custom);
            watchdog.Tick += (s, e) => CloseStrayDialogs();
            watchdog.Start();
        }

        private readonly Timer watchdog = new Timer { Interval = 1000 };

        private static readonly System.Collections.Generic.Dictionary<Form, DateTime> dialogsSeen = new System.Collections.Generic.Dictionary<Form, DateTime>();

        /// <summary>
        /// A dialog that a test left open for two minutes is closed (and named on the console), so a
        /// test that misses its dialog fails instead of holding up the run.
        /// </summary>
        private static void CloseStrayDialogs()
        {
            foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
            {
                if (!dialogsSeen.TryGetValue(form, out var seen))
                {
                    dialogsSeen[form] = DateTime.Now;
                }
                else if (DateTime.Now - seen > TimeSpan.FromSeconds(120))
                {
                    Console.WriteLine("Stray dialog closed: " + form.GetType().FullName);
                    dialogsSeen.Remove(form);
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Sets the licence status as an activation would; only tests call this.
        /// </summary>
        public static void SetLicenseStatus(LicenseManager.Status status)
        {
            if (LicenseManager.LicenseStatus == status)
            {
                return;
            }
            typeof(LicenseManager).GetProperty(nameof(LicenseManager.LicenseStatus)).SetValue(null, status);
            TaskPaneManager.Invalidate();
        }

        /// <summary>
        /// A listener started on a free port of 127.0.0.1, for a test's stand-in of a service that a setting points at.
        /// </summary>
        public static System.Net.HttpListener Listen(out int port)
        {
            for (port = 16500 + new Random().Next(4000); ; port++)
            {
                var listener = new System.Net.HttpListener();
                try
                {
                    listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                    listener.Start();
                    return listener;
                }
                catch (System.Net.HttpListenerException)
                {
                }
            }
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
            pending.Add(timer);
            timer.Tick += (s, e) =>
            {
                var form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (form == null)
                {
                    return;
                }
                timer.Dispose();
                pending.Remove(timer);
                action(form);
            };
            timer.Start();
        }

        /// <summary>The next file dialog (the framework's own form) takes this file name and OK.</summary>
        public static void ChooseFile(string path) => WhenFormOpens<Form>(dialog =>
        {
            dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((Button)dialog.AcceptButton).PerformClick();
        }, dialog => dialog.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm");

        private static readonly System.Collections.Generic.List<Timer> pending = new System.Collections.Generic.List<Timer>();

        /// <summary>
        /// Before each test: forms a previous test waited for and never saw are no longer waited for.
        /// </summary>
        public class ForgetPendingFormsAttribute : Xunit.Sdk.BeforeAfterTestAttribute
        {
            public override void Before(MethodInfo methodUnderTest)
            {
                // Mono's WinForms posts every synchronization-context call (a BackgroundWorker's completion, ...)
                // to one control, made on the thread that first uses the context: the tests' thread, not one a test starts.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(WindowsFormsSynchronizationContext).TypeHandle);
                foreach (var timer in pending)
                {
                    timer.Dispose();
                }
                pending.Clear();
            }

            /// <summary>After each test: the presentations it opened are closed, with their panes.</summary>
            public override void After(MethodInfo methodUnderTest)
            {
                foreach (var pres in openApp?.Presentations.Cast<Presentation>().ToList() ?? new System.Collections.Generic.List<Presentation>())
                {
                    pres.Close();
                }
            }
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
