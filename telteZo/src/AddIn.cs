using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Modules;
using telteZo.Ribbon;
using telteZo.Shortcuts;
using telteZo.Styles;
using telteZo.Sync;
using telteZo.Usage;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using RibbonResources = telteZo.Resources.Ribbon.RibbonManager;

namespace telteZo
{
    /// <summary>
    /// The COM add-in that PowerPoint loads: sets everything up on connection, gives the host its
    /// ribbon and task panes and routes the ribbon's callbacks to the modules.
    /// </summary>
    [Guid("EE000001-3B34-41A2-8EF5-A4FF4E95EBF5")]
    [ProgId("telteZo.AddIn")]
    [ComVisible(true)]
    public class AddIn : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer
    {
        private const string LANGUAGE = "ee_1012";

        // The add-in's own controls: task pane, options, activation, news, about, shortcuts,
        // update check and sync; the language menu follows them.
        private static readonly string[] AddInButtons = { "ee_1001", "ee_1002", "ee_1003", "ee_1004", "ee_1005", "ee_1006", "ee_1007", "ee_1008" };

        // Built-in commands the ribbon repurposes, so that modules may refuse them (timelines).
        private static readonly string[] MsoCommands = { "ObjectsGroup", "ObjectsUngroup", "ObjectsRegroup" };

        /// <summary>
        /// The cancel flag is passed by reference so that a handler can stop the host's built-in
        /// command. Several handlers share the same flag, and the last one to write it decides.
        /// </summary>
        public delegate void MsoCommandEventHandler(object sender, string id, ref bool cancel);

        /// <summary>
        /// Raised before the host runs one of <see cref="MsoCommands"/>; a handler cancels it.
        /// </summary>
        public static event MsoCommandEventHandler MsoCommand;

        /// <summary>
        /// The Office application the add-in runs in.
        /// </summary>
        public static dynamic OfficeApp { get; private set; }

        /// <summary>
        /// Module commands are offered only with a valid licence or a running trial.
        /// </summary>
        public static bool Licensed => LicenseManager.LicenseStatus == LicenseManager.Status.LicenseValid
                                       || LicenseManager.LicenseStatus == LicenseManager.Status.TrialInstallation;

        #region IDTExtensibility2

        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            // Any failure is reported and not rethrown. The setup steps after the failing one do
            // not run, so the add-in may load with only part of its state initialized.
            try
            {
                // OfficeApp is set first, so everything initialized below can already reach the
                // host application.
                OfficeApp = Application;
                PowerPointHelpers.Initialize((PowerPoint.Application)Application);
                Globals.ConnectMode = ConnectMode;
                Settings.Initialize(true);
                Settings.ResetUserSettings();
                UiHelpers.SetThreadUICulture();
                UiHelpers.SetLookAndFeel();
                LicenseManager.InitializeFast();
                StyleManager.Initialize();
                UiLayout.Load();
                Globals.ShortcutManager = new ShortcutManager();
                new Modules.IntelligentElements.IntelligentElements();
                UsageTracker.Initialize();
                Modules.ElementWizard.TeamElements.TeamElementsCore.Initialize();
                Modules.Backup.AutoBackup.Initialize();
                Paths.PurgeTransient();
            }
            catch (Exception ex)
            {
                UiHelpers.ReportError(ex, EventLogEntryType.Error);
            }
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnStartupComplete(ref Array custom)
        {
            try
            {
                // The licence checks, update check and info check wait until the host has finished
                // starting. Errors here are only logged, not shown to the user.
                LicenseManager.InitializeSlow();
                UpdateManager.CheckForUpdateAutomatically();
                InfoManager.CheckForInfo(true);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        public void OnBeginShutdown(ref Array custom)
        {
            // Task panes are removed and usage is sent before the updater may start.
            TaskPaneManager.DeleteAllTaskPanes();
            UsageTracker.Send();
            try
            {
                // The updater waits until PowerPoint has exited, then installs the downloaded MSI.
                if (UpdateManager.UpdatePending && Process.GetProcessesByName(UpdateManager.UpdaterName).Length == 0)
                {
                    // The updater runs directly, without the shell and without a console window.
                    Process.Start(new ProcessStartInfo(UpdateManager.UpdaterPath) { CreateNoWindow = true, UseShellExecute = false });
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
            // After disconnection, OfficeApp is null for any code that still reads it.
            OfficeApp = null;
        }

        #endregion

        #region ICustomTaskPaneConsumer

        public void CTPFactoryAvailable(ICTPFactory CTPFactoryInst)
        {
            TaskPaneManager.Initialize(CTPFactoryInst);
        }

        #endregion

        #region IRibbonExtensibility and the ribbon's callbacks

        public string GetCustomUI(string RibbonID)
        {
            // Each id here must match a case in RunAddInCommand and the resource keys
            // "<id>_Label", "<id>_SuperTip" and "<id>_Image". The language menu comes last, and
            // its items are built on demand by GetContent.
            var controls = AddInButtons.Select(id => $"<button id=\"{id}\" getLabel=\"GetLabel\" getImage=\"GetImage\" getSupertip=\"GetSupertip\" onAction=\"OnAction\"/>")
                .Concat(new[] { $"<dynamicMenu id=\"{LANGUAGE}\" getLabel=\"GetLabel\" getImage=\"GetImage\" getContent=\"GetContent\"/>" });
            // Repurposing these built-in commands sends them through OnMsoCommand before the host
            // runs them.
            return UiLayout.GetRibbonXml(controls, MsoCommands.Select(id => $"<command idMso=\"{id}\" onAction=\"OnMsoCommand\"/>"));
        }

        public void OnMsoCommand(IRibbonControl control, ref bool cancelDefault)
        {
            // With no handler attached, cancelDefault keeps the value the host passed.
            MsoCommand?.Invoke(control, control.Id, ref cancelDefault);
        }

        public void OnLoad(IRibbonUI ribbonUI)
        {
            RibbonManager.RibbonUI = ribbonUI;
        }

        public void OnAction(IRibbonControl control)
        {
            try
            {
                // Only ids starting with "telteZo." belong to modules. Any other id is one of the
                // add-in's own commands, and unknown ids do nothing.
                if (TryGetModule(control, out var module, out var command))
                {
                    module.ExecuteAll(command.Id, control, command.Tag);
                }
                else
                {
                    RunAddInCommand(control.Id);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.ReportError(ex);
            }
        }

        public void OnActionToggle(IRibbonControl control, bool pressed)
        {
            // Toggles on controls that belong to no module are ignored.
            if (TryGetModule(control, out var module, out var command))
            {
                module.OnActionToggle(command.Id, pressed, command.Tag, control);
            }
        }

        public string GetLabel(IRibbonControl control)
        {
            if (TryGetModule(control, out var module, out var command))
            {
                return module.GetLabel(command.Id, command.Tag, control);
            }
            return RibbonResources.ResourceManager.GetString(control.Id + "_Label");
        }

        public Bitmap GetImage(IRibbonControl control)
        {
            if (TryGetModule(control, out var module, out var command))
            {
                return module.GetImageLarge(command.Id, command.Tag, control);
            }
            // The language menu has one image per UI language. For example, German looks up
            // "ee_1012_de_Image". A missing resource gives null.
            var culture = control.Id == LANGUAGE ? "_" + UiHelpers.CurrentCulture.TwoLetterISOLanguageName : "";
            return RibbonResources.ResourceManager.GetObject(control.Id + culture + "_Image") as Bitmap;
        }

        public string GetScreentip(IRibbonControl control)
        {
            // The add-in's own controls have no screentip.
            return TryGetModule(control, out var module, out var command) ? module.GetToolTipTitle(command.Id, command.Tag, control) : null;
        }

        public string GetSupertip(IRibbonControl control)
        {
            if (TryGetModule(control, out var module, out var command))
            {
                return module.GetToolTipText(command.Id, command.Tag, control);
            }
            return RibbonResources.ResourceManager.GetString(control.Id + "_SuperTip");
        }

        public bool GetVisible(IRibbonControl control)
        {
            if (TryGetModule(control, out var module, out var command))
            {
                // Module controls are hidden without a licence. Of the other controls, only groups
                // whose ids start with "ee_group" are hidden.
                return Licensed && module.GetVisible(command.Id, command.Tag, control);
            }
            return Licensed || !control.Id.StartsWith("ee_group", StringComparison.Ordinal);
        }

        public bool GetEnabled(IRibbonControl control)
        {
            // Controls that belong to no module are always enabled and never pressed.
            return !TryGetModule(control, out var module, out var command) || module.GetEnabled(command.Id, command.Tag, control);
        }

        public bool GetPressed(IRibbonControl control)
        {
            return TryGetModule(control, out var module, out var command) && module.GetPressed(command.Id, command.Tag, control);
        }

        public string GetContent(IRibbonControl control)
        {
            if (TryGetModule(control, out var module, out var command))
            {
                return module.GetContent(command.Id, command.Tag, control);
            }
            // Each item id is LANGUAGE, an underscore and the culture name, which RunAddInCommand
            // parses back. NativeName is escaped because it lands in an XML attribute.
            var buttons = UiHelpers.InstalledCultures.Select(c => $"<button id=\"{LANGUAGE}_{c.Name}\" label=\"{SecurityElement.Escape(c.NativeName)}\" tag=\"{c.Name}\" onAction=\"OnAction\"/>");
            // Dynamic menu content must carry the customUI namespace.
            return "<menu xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\">" + string.Concat(buttons) + "</menu>";
        }

        #endregion

        /// <summary>
        /// Finds the module of a control whose id is telteZo.Module.Id[-n].
        /// </summary>
        private static bool TryGetModule(IRibbonControl control, out Module module, out Command command)
        {
            module = null;
            command = null;
            if (!control.Id.StartsWith("telteZo.", StringComparison.Ordinal))
            {
                return false;
            }
            // A missing tag becomes "" so that Command always gets a string. A class missing from
            // AllModules returns false with module null.
            command = new Command(control.Id, control.Tag ?? "");
            return Globals.AllModules.TryGetValue(command.Class, out module);
        }

        private static void RunAddInCommand(string id)
        {
            switch (id)
            {
                case "ee_1001":
                    TaskPaneManager.ToggleTaskPane();
                    break;
                case "ee_1002":
                    ShowDialog(new Options());
                    break;
                case "ee_1003":
                    ShowActivation();
                    break;
                case "ee_1004":
                    InfoManager.CheckForInfo(false);
                    break;
                case "ee_1005":
                    ShowDialog(new Splash(false));
                    break;
                case "ee_1006":
                    ShowDialog(new ShortcutsForm());
                    break;
                case "ee_1007":
                    UpdateManager.CheckForUpdateManually();
                    break;
                case "ee_1008":
                    SyncManager.Sync();
                    break;
                default:
                    // Language items fall through to here. For example, "ee_1012_de-DE" with
                    // LANGUAGE.Length + 1 = 8 yields "de-DE".
                    if (id.StartsWith(LANGUAGE + "_", StringComparison.Ordinal))
                    {
                        UiHelpers.ChangeCulture(id.Substring(LANGUAGE.Length + 1));
                    }
                    break;
            }
        }

        /// <summary>
        /// The activation dialog; it ends by rebuilding the task panes, whose content follows the
        /// licence status.
        /// </summary>
        public static void ShowActivation()
        {
            ShowDialog(new Activation());
        }

        private static void ShowDialog(Form form)
        {
            // The form is disposed once the modal dialog closes. PowerPoint's window is its owner.
            using (form)
            {
                form.ShowDialog(PowerPointHelpers.IWin32Window());
            }
        }
    }
}
