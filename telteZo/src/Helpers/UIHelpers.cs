/*
 * Shared desktop-UI plumbing for the add-in: message boxes and form placement, error logging and
 * reporting, UI culture selection, DPI scaling and a few theme and text helpers. Errors flow from
 * ReportError or LogError(Exception) through noise filters into LogError(string), which appends to
 * a local log file. They can also go to the Windows Application event log as a JSON record, into a
 * single error-report dialog, or to a remote report service through SendError. Culture,
 * installed-culture list, zoom percent and theme colour are computed once, cached in static fields
 * and reused. Per-window DPI is queried fresh on each call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.UserSkins;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Resources.Helpers;
using telteZo.Ribbon;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Win32;

namespace telteZo.Helpers
{
    public static partial class UiHelpers
    {
        /// <summary>
        /// Lock that serializes appends to the error log file across threads; LogError(string)
        /// waits at most one second for it.
        /// </summary>
        static readonly object locker = new object();

        [DllImport("dwmapi.dll")]
        static extern int DwmIsCompositionEnabled(out bool enabled);

        [DllImport("user32.dll")]
        private static extern uint GetDpiForSystem();

        private static float dpi;

        /// <summary>
        /// Cached result of ZoomPercent; 0 means it has not been computed yet.
        /// </summary>
        private static int zoomPercent;

        public const string SERVICE_REPORTERROR = "reporterror";

        /// <summary>
        /// The user's saved unit wins. When none is saved, the current region decides: metric
        /// regions get "cm" and all others "in". The setting is re-read on every access, so a
        /// change takes effect without a restart.
        /// </summary>
        public static string UnitOfMeasurement
        {
            get
            {
                var result = Settings.Read("unitOfMeasurement", "");

                if (result == "")
                {
                    if (RegionInfo.CurrentRegion.IsMetric)
                    {
                        return "cm";
                    }
                    else
                    {
                        return "in";
                    }
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// Extension on string, so a caller can write "text".ShowInformation(); the copy button is
        /// off unless requested.
        /// </summary>
        public static DialogResult ShowInformation(this string information, FormLocation location = FormLocation.NearCursor, bool copyButton = false)
        {
            return ShowMessageBox(information, button: MessageBoxButtons.OK, icon: MessageBoxIcon.Information,
                location: location, copyButton: copyButton);
        }

        public static DialogResult ShowWarning(string warning, FormLocation location = FormLocation.NearCursor)
        {
            return ShowMessageBox(warning, button: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning,
                location: location);
        }

        /// <summary>
        /// Unlike the other message helpers, this one writes the text to the error log first and
        /// then shows the standard Windows message box rather than the custom Message form.
        /// </summary>
        public static DialogResult ShowError(string error, FormLocation location = FormLocation.NearCursor)
        {
            LogError(error);

            return MessageBox.Show(error, "Deck Toolkit",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Extension on string that returns whichever button the user pressed, so callers branch on
        /// the DialogResult.
        /// </summary>
        public static DialogResult AskQuestion(this string question, MessageBoxButtons button,
            MessageBoxDefaultButton defaultButton, FormLocation location = FormLocation.NearCursor, MessageBoxIcon icon = MessageBoxIcon.Question)
        {
            return ShowMessageBox(question, button: button, icon: icon, defaultButton: defaultButton, location: location);
        }

        /// <summary>
        /// Center asks PowerPointHelpers to center the form and NearCursor places it beside the
        /// mouse; any other FormLocation leaves the form's own default position. The result is read
        /// after ShowDialog returns, and the using block disposes the form.
        /// </summary>
        public static DialogResult ShowMessageBox(string text, MessageBoxButtons button = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1,
            FormLocation location = FormLocation.NearCursor, bool copyButton = false)
        {
            using (var form = new Forms.Message(text, "Deck Toolkit", button, icon, defaultButton, copyButton: copyButton))
            {
                switch (location)
                {
                    case FormLocation.Center:
                        PowerPointHelpers.CenterForm(form);
                        break;
                    case FormLocation.NearCursor:
                        ShowFormNearCursor(form);
                        break;
                }

                form.ShowDialog();
                var result = form.DialogResult;
                form.Close();
                return result;
            }
        }

        /// <summary>
        /// checkState is both input and output: it sets the checkbox's initial state and receives
        /// the user's final choice. The form is always centered and shown with the PowerPoint
        /// window as owner.
        /// </summary>
        public static DialogResult ShowMessageBoxWithCheck(string text, MessageBoxButtons button, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string checkLabel, ref bool checkState)
        {
            using (var form = new Forms.Message(text, "Deck Toolkit", button, icon, defaultButton, checkLabel, checkState))
            {
                PowerPointHelpers.CenterForm(form);
                form.ShowDialog(PowerPointHelpers.IWin32Window());
                checkState = form.Checked;
                var result = form.DialogResult;
                form.Close();
                return result;
            }
        }

        /// <summary>
        /// Puts the form 13 pixels right of the cursor, vertically centered on it, then clamps it
        /// into the working area of the screen under the cursor. Example: cursor (1900, 500), form
        /// 300x200, working area right edge 1920: x starts at 1913, 1913 + 300 overflows, so the
        /// form flips to the left side at 1900 - 13 - 300 = 1587, and y is 500 - 100 = 400.
        /// </summary>
        public static void ShowFormNearCursor(Form form)
        {
            var screen = Screen.FromPoint(Cursor.Position);

            var x = Cursor.Position.X + 13;
            var y = Cursor.Position.Y - form.Height / 2;

            if (x + form.Width > screen.WorkingArea.Right)
            {
                // Flip to the left of the cursor instead of clamping to the edge, so the form
                // never covers the pointer.
                x = Cursor.Position.X - 13 - form.Width;
            }

            if (y + form.Height > screen.WorkingArea.Bottom)
            {
                y = screen.WorkingArea.Bottom - 13 - form.Height;
            }

            // Left and top are checked after right and bottom, so when a form is larger than the
            // working area its top-left corner stays visible.
            if (x < screen.WorkingArea.Left)
            {
                x = screen.WorkingArea.Left + 13;
            }

            if (y < screen.WorkingArea.Top)
            {
                y = screen.WorkingArea.Top + 13;
            }

            form.Location = new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// The whole body sits in try/catch, so reporting an error never throws into the caller.
        /// </summary>
        public static void ReportError(Exception exception, EventLogEntryType type = EventLogEntryType.Warning)
        {
            try
            {
                // Ignore missing DevExpress satellite resource assemblies
                var fileNotFound = exception as FileNotFoundException;

                if (fileNotFound != null && fileNotFound.FileName != null && fileNotFound.FileName.Contains("DevExpress") && fileNotFound.FileName.Contains(".resources"))
                {
                    return;
                }

                // Logged before any further filtering, so even exceptions that produce no dialog
                // reach the log file, subject to LogError's own filters.
                LogError(exception);

                var comException = exception as COMException;

                // This single COM error code is answered with the not-fully-downloaded message
                // instead of an error report.
                if (comException != null && comException.ErrorCode == -2147188128)
                {
                    ShowError(PartialDownloadHelpers.NotFullyDownloaded_Error);
                    return;
                }

                var message = exception.ToString();

                #region Ignore common exceptions if there are no mentions of the addin in the call stack

                // An exception is only reported when its text mentions one of the add-in's
                // assemblies as " name.", typically a stack frame or type from that assembly.
                // Exceptions raised entirely in other code are logged but not shown. The break
                // ensures one matching assembly produces one report.
                foreach (var machName in Globals.AllAssemblies.Keys)
                {
                    if (message.Contains($" {machName}."))
                    {
                        LogToWindowsEventLog(message, type);

                        if (Settings.Read("noErrorReport", false))
                        {
                            return;
                        }

                        if (System.Windows.Forms.Application.OpenForms.OfType<Forms.ErrorReport>().Count() > 0)
                        {
                            // Only show one error report dialog, no matter how many errors in this cascade are being thrown
                            return;
                        }

                        using (var form = new ErrorReport(exception))
                        {
                            PowerPointHelpers.CenterForm(form);
                            form.ShowDialog();
                        }

                        // Called after the modal dialog closes so windows disabled while it was up
                        // become usable again.
                        PowerPointHelpers.EnableAllWindows();
                        break;
                    }
                }

                #endregion
            }
            catch
            {
                // Error reporting error, just return
            }
        }

        /// <summary>
        /// Unlike the exception overload, there is no assembly filter: the message always goes to
        /// the log file and event log, and a dialog follows unless reports are switched off or one
        /// is already open.
        /// </summary>
        public static void ReportError(string message, EventLogEntryType type = EventLogEntryType.Warning)
        {
            LogError(message);
            LogToWindowsEventLog(message, type);

            try
            {
                if (Settings.Read("noErrorReport", false))
                {
                    return;
                }

                if (System.Windows.Forms.Application.OpenForms.OfType<ErrorReport>().Count() > 0)
                {
                    // Only show one error report dialog; no mattter how many errors in this cascade are being thrown
                    return;
                }

                using (var form = new ErrorReport(message))
                {
                    PowerPointHelpers.CenterForm(form);
                    form.ShowDialog();
                }

                PowerPointHelpers.EnableAllWindows();
            }
            catch
            {
                // Error reporting error, just return
            }
        }

        /// <summary>
        /// Gathers environment details into a single JSON object and writes it to the event log.
        /// Each detail is read in its own try block, so any one that fails is sent as an empty
        /// string instead of aborting the entry. Style and presentation language are only read
        /// while a PowerPoint application object is available.
        /// </summary>
        public static void LogToWindowsEventLog(string message, EventLogEntryType type = EventLogEntryType.Warning, int id = 1000)
        {
            // Attach auxiliary information about the environment
            string uiCulture = "";

            try
            {
                uiCulture = CurrentCulture.Name;
            }
            catch
            {
            }

            string osCulture = "";

            try
            {
                osCulture = CultureInfo.InstalledUICulture.Name;
            }
            catch
            {
            }

            string styleName = "";
            string styleId = "";
            string presentationLCID = "";

            if (PowerPointHelpers.PptApp != null)
            {
                try
                {
                    var style = StyleManager.GetStyle();
                    if (style != null)
                    {
                        styleName = style.Name;
                        styleId = style.Id;
                    }
                }
                catch
                {
                    // ignored
                }

                Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;

                try
                {
                    presentation = PowerPointHelpers.PptApp.ActivePresentation;
                    presentationLCID = presentation.DefaultLanguageID.ToString();
                }
                catch
                {
                }
                finally
                {
                    if (presentation != null)
                    {
                        // The presentation is a COM object fetched here, so it is released in
                        // finally even when reading its language fails.
                        Marshal.ReleaseComObject(presentation);
                    }
                }
            }

            var restoreClipboard = "";

            try
            {
                // "2" is the value recorded when the setting has never been saved.
                restoreClipboard = Settings.Read("restoreClipboard", "2");
            }
            catch
            {
            }

            // Escape double quotes and new line characters
            LogToWindowsEventLogRaw(
                $@"{{""exception"": ""{HttpUtility.JavaScriptStringEncode(message)}"", ""productVersion"": ""{HttpUtility.JavaScriptStringEncode(LicenseManager.ProductVersion)}"", ""officeVersion"": ""{HttpUtility.JavaScriptStringEncode(LicenseManager.OfficeVersion)}"", ""windowsVersion"": ""{HttpUtility.JavaScriptStringEncode(LicenseManager.WindowsVersion)}"", ""styleName"": ""{HttpUtility.JavaScriptStringEncode(styleName)}"", ""styleId"": ""{HttpUtility.JavaScriptStringEncode(styleId)}"", ""uiCulture"": ""{HttpUtility.JavaScriptStringEncode(uiCulture)}"", ""presentationLCID"": ""{HttpUtility.JavaScriptStringEncode(presentationLCID)}"", ""osCulture"": ""{HttpUtility.JavaScriptStringEncode(osCulture)}"", ""restoreClipboard"": ""{HttpUtility.JavaScriptStringEncode(restoreClipboard)}""}}",
                type, id);
        }

        /// <summary>
        /// Writes the text as is to the Application event log under a fixed source name. Any
        /// failure is swallowed, so event logging never throws to the caller.
        /// </summary>
        public static void LogToWindowsEventLogRaw(string message, EventLogEntryType type = EventLogEntryType.Warning, int id = 1000)
        {
            try
            {
                using (var log = new EventLog("Application"))
                {
                    log.Source = "Efficient Elements for presentations";
                    log.WriteEntry(message, type, id);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Extension that drops known noisy exceptions (the listed clipboard COM codes,
        /// cross-thread cast errors and clipboard-format failures) and passes everything else to
        /// LogError(string) as the full ToString text, stack trace included.
        /// </summary>
        public static void LogError(this Exception e)
        {
            var comException = e as COMException;

            if (comException != null)
            {
                // Ignore: Invalid FORMATETC structure
                if (comException.ErrorCode == -2147221404) return;

                // Ignore: OpenClipboard failed
                if (comException.ErrorCode == -2147221040) return;

                // Ignore: EmptyClipboard failed
                if (comException.ErrorCode == -2147221039) return;

                // Ignore: SetClipboard failed
                if (comException.ErrorCode == -2147221038) return;

                // Ignore: Data on clipboard is invalid
                if (comException.ErrorCode == -2147221037) return;
                
                // Ignore: CloseClipboard failed
                if (comException.ErrorCode == -2147221036) return;
                
                // Ignore: The Clipboard does not contain data in the required format (EMF?)
                if (comException.ErrorCode == -2147467259 && comException.ToString().Contains("FORMATETC&")) return;
            }

            // Ignore: Errors due to debugging in interaction with PowerPoint.
            var invalidCastException = e as InvalidCastException;
            // Both the interface identifier and the wrong-thread text must appear in the message;
            // either one alone is still logged.
            if (invalidCastException != null)
            {
                if (invalidCastException.Message.Contains("{0000010E-0000-0000-C000-000000000046}") &&
                    invalidCastException.Message.Contains("RPC_E_WRONG_THREAD")) return;
            }

            // OutOfMemoryException: 0x8007000E E_OUTOFMEMORY
            var memoryException = e as OutOfMemoryException;

            // Out-of-memory is only skipped when its text names FORMATETC&; any other
            // out-of-memory error is logged.
            if (memoryException != null &&
                memoryException.ToString().Contains("FORMATETC&"))
            {
                return;
            }

            // Ignore: Clipboard format not implemented
            var notImplementedException = e as NotImplementedException;
            if (notImplementedException != null && notImplementedException.StackTrace.Contains("FORMATETC&")) return;
            
            LogError(e.ToString());
        }

        /// <summary>
        /// System-wide DPI, independent of any window, unlike GetDpi, which is per monitor.
        /// </summary>
        public static int GetSystemDpi()
        {
            return (int)GetDpiForSystem();
        }

        /// <summary>
        /// Not cached: every read queries Windows again.
        /// </summary>
        public static int Dpi => GetSystemDpi();

        /// <summary>
        /// A logLevel of 0 turns file logging off entirely. Each call appends one tab-separated
        /// line: product version, local time with milliseconds in invariant format, managed thread
        /// id, GDI and USER object counts, private memory size and the message. Opening the file
        /// and writing are wrapped in try/catch so I/O errors are ignored.
        /// </summary>
        public static void LogError(string message)
        {
            if (Settings.Read("logLevel", 1) == 0)
            {
                return;
            }
            
            // Attempts to obtain the lock for the specified amount of time.
            if (Monitor.TryEnter(locker, TimeSpan.FromSeconds(1)))
            {
                try
                {
                    using (var writer = new StreamWriter(Paths.ErrorLog, true))
                    {
                        // If the file is not opened, do not write to it
                        writer?.WriteLine($"{LicenseManager.ProductVersion ?? ""}\t{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)}\t{Thread.CurrentThread.ManagedThreadId}\t{DebugHelpers.GdiCount}\t{DebugHelpers.UserCount}\t{DebugHelpers.PrivateMemorySize}\t{message}");
                    }
                }
                catch
                {
                    // Don't care
                }
                finally
                {
                    // Exit runs only on the path where TryEnter succeeded, so the lock is never
                    // released without being held.
                    Monitor.Exit(locker);
                }
            }
            else
            {
                // When the lock is still busy after one second the message goes to the event log
                // with a prefix instead of being lost; that JSON entry carries no file-log fields.
                LogToWindowsEventLog($"[Log file locked] {message}");
            }
        }

        /// <summary>
        /// Sends the full ToString text, stack trace included.
        /// </summary>
        public static void SendError(Exception e)
        {
            SendError(e.ToString());
        }

        /// <summary>
        /// Builds a form-urlencoded body starting with LicenseManager.UserData and appends each
        /// further field as "&amp;key=value" with the value URL-encoded where it is text. Style and
        /// add-in details are only added while a PowerPoint application object is available. The
        /// body is posted to the reporterror service. Nothing is sent when the user has switched
        /// reports off.
        /// </summary>
        public static void SendError(string message)
        {
            if (Settings.Read("noErrorReport", false))
            {
                return;
            }

            var postData = new StringBuilder();
            postData.Append(LicenseManager.UserData);
            postData.Append("&report=");
            postData.Append(WebHelpers.UrlEncode("[Auto]"));
            postData.Append("&exception=");
            postData.Append(WebHelpers.UrlEncode(message));
            postData.Append("&gdiCount=");
            postData.Append(DebugHelpers.GdiCount);
            postData.Append("&userCount=");
            postData.Append(DebugHelpers.UserCount);
            postData.Append("&privateMemorySize=");
            postData.Append(DebugHelpers.PrivateMemorySize);
            
            try
            {
                postData.Append("&restoreClipboard=");
                postData.Append(WebHelpers.UrlEncode(Settings.Read("restoreClipboard", "2")));
            }
            catch
            {
            }
            
            if (PowerPointHelpers.PptApp != null)
            {
                try
                {
                    var style = StyleManager.GetStyle();
                    if (style != null)
                    {
                        postData.Append("&styleId=");
                        postData.Append(WebHelpers.UrlEncode(style.Id));
                        postData.Append("&styleName=");
                        postData.Append(WebHelpers.UrlEncode(style.Name));
                    }
                }
                catch
                {
                }

                // Collects one line per connected COM add-in ProgId and per loaded PowerPoint
                // add-in, the latter suffixed ".ppam". The list is trimmed and sent as a single
                // newline-separated field.
                var addinsList = new StringBuilder();
                Microsoft.Office.Interop.PowerPoint.AddIns pptAddins = null;
                Microsoft.Office.Core.COMAddIns comAddins = null;
                
                try
                {
                    comAddins = PowerPointHelpers.PptApp.COMAddIns;

                    foreach (Microsoft.Office.Core.COMAddIn addin in comAddins)
                    {
                        // Reading Connect is guarded per add-in, so one failing add-in does not
                        // stop the listing.
                        try
                        {
                            if (addin.Connect)
                            {
                                addinsList.AppendLine(addin.ProgId);
                            }
                        }
                        catch
                        {
                        }

                        // Each enumerated add-in is a COM object and is released right after use,
                        // whether or not it was listed.
                        Marshal.ReleaseComObject(addin);
                    }

                    pptAddins = PowerPointHelpers.PptApp.AddIns;

                    foreach (Microsoft.Office.Interop.PowerPoint.AddIn addin in pptAddins)
                    {
                        try
                        {
                            if (addin.Loaded == MsoTriState.msoTrue)
                            {
                                addinsList.AppendLine(addin.Name + ".ppam");
                            }
                        }
                        catch
                        {
                        }

                        Marshal.ReleaseComObject(addin);
                    }
                }
                catch
                {
                }
                finally
                {
                    // The two collections are released in finally, so they are freed even when
                    // enumeration stops early.
                    if (comAddins != null)
                    {
                        Marshal.ReleaseComObject(comAddins);
                    }
                    
                    if (pptAddins != null)
                    {
                        Marshal.ReleaseComObject(pptAddins);
                    }
                }
                
                postData.Append("&addins=");
                postData.Append(WebHelpers.UrlEncode(addinsList.ToString().Trim()));
            }

            WebHelpers.HttpPost(SERVICE_REPORTERROR, postData.ToString(), false, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Caches for CurrentCulture and InstalledCultures; null means not resolved yet.
        /// </summary>
        static CultureInfo currentCulture;
        static List<CultureInfo> installedCultures;

        /// <summary>
        /// Lower-cased name of the chosen UI culture, e.g. "de" or "pt-br".
        /// </summary>
        public static string CurrentCultureName
        {
            get
            {
                return CurrentCulture.Name.ToLower();
            }
        }

        public static CultureInfo SystemCulture { get; set; }

        /// <summary>
        /// Resolved once and then cached. A saved uiCulture setting wins. Otherwise the thread's UI
        /// culture is used if a resource folder exists for it, then its parent (de-AT falls back to
        /// de), and English otherwise.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get
            {
                if (currentCulture == null)
                {
                    // Try to read from settings
                    var uiCulture = Settings.Read("uiCulture", "");

                    if (uiCulture.Length > 0)
                    {
                        currentCulture = new CultureInfo(uiCulture);
                    }
                    else
                    {
                        var culture = Thread.CurrentThread.CurrentUICulture;

                        if (InstalledCultures.Contains(culture))
                        {
                            currentCulture = culture;
                        }
                        else if (InstalledCultures.Contains(culture.Parent))
                        {
                            currentCulture = culture.Parent;
                        }
                        else
                        {
                            currentCulture = new CultureInfo("en");
                        }
                    }
                }

                return currentCulture;
            }
        }

        /// <summary>
        /// Applies the cached culture to the calling thread only; other threads keep their own UI
        /// culture.
        /// </summary>
        public static void SetThreadUICulture()
        {
            Thread.CurrentThread.CurrentUICulture = CurrentCulture;
        }

        /// <summary>
        /// The field is set before SetThreadUICulture so the thread picks up the new value, and the
        /// choice is saved so CurrentCulture finds it on the next start. Ribbon and task panes are
        /// then invalidated so they pick up the new language.
        /// </summary>
        public static void ChangeCulture(string culture)
        {
            currentCulture = new CultureInfo(culture);
            Settings.Write("uiCulture", culture);
            SetThreadUICulture();
            RibbonManager.Invalidate();
            TaskPaneManager.Invalidate();
        }

        /// <summary>
        /// Built once from the satellite resource DLLs under the application folder. English is
        /// always first, since the main assembly carries the neutral resources. Each DLL's parent
        /// folder name gives the culture, e.g. "...\de\X.resources.dll" yields "de" and
        /// "...\pt-BR\X.resources.dll" yields "pt-BR".
        /// </summary>
        public static List<CultureInfo> InstalledCultures
        {
            get
            {
                if (installedCultures == null)
                {
                    installedCultures = new List<CultureInfo>();
                    var asmName = Assembly.GetExecutingAssembly().GetName().Name + ".resources.dll";
                    installedCultures.Add(new CultureInfo("en"));

                    foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, asmName, SearchOption.AllDirectories))
                    {
                        // Only folder names of two lowercase letters with an optional 2 to 4
                        // letter suffix match; DLLs in any other folder are skipped.
                        var match = Regex.Match(file, @"^.*\\([a-z]{2}(-[A-Za-z]{2,4})?)\\" + asmName + "$");

                        if (match.Success)
                        {
                            var name = match.Groups[1].Value;

                            // The same culture found in several subfolders is only added once.
                            if (!installedCultures.Any(c => c.Name == name))
                            {
                                installedCultures.Add(new CultureInfo(name));
                            }
                        }
                    }
                }

                return installedCultures;
            }
        }

        /// <summary>
        /// Maps a culture's short date pattern to the same pattern with the year removed; the
        /// lookup is an exact string match. Example: "M/d/yyyy" gives "M/d". Any pattern missing
        /// from the table gives "MM/dd".
        /// </summary>
        public static string GetShortDatePatternWithoutYear(CultureInfo info)
        {
            var dict = new Dictionary<string, string>
            {
                {"MM/dd/yyyy", "MM/dd"},
                {"dd/MM/yyyy", "dd/MM"},
                {"yyyy-MM-dd", "MM-dd"},
                {"d/M/yyyy", "d/M"},
                {"yyyy/MM/dd", "MM/dd"},
                {"dd/MM/yy", "dd/MM"},
                {"dd-MM-yyyy", "dd-MM"},
                {"dd.MM.yyyy", "dd.MM."},
                {"dd.MM.yy", "dd.MM."},
                {"d.M.yyyy 'г.'", "d.M."},
                {"dd-MM-yy", "dd-MM"},
                {"yyyy/M/d", "M/d"},
                {"M/d/yyyy", "M/d"},
                {"d. M. yyyy.", "d. M."},
                {"d.M.yyyy", "d.M."},
                {"yyyy.MM.dd", "MM.dd"},
                {"d. M. yyyy", "d. M."},
                {"d/MM/yyyy", "d/MM"},
                {"d.M.yyyy.", "d.M."},
                {"yyyy. MM. dd.", "MM. dd."},
                {"dd/MM yyyy", "dd/MM"},
                {"yyyy. M. d.", "M. d."},
                {"d-MMM yy", "d-MMM"},
                {"dd.M.yyyy", "dd.M."},
                {"d.MM.yyyy", "d.MM."},
                {"d-M-yyyy", "d-M"},
                {"d. MM. yyyy", "d. MM."},
                {"dd.MM.yyyy.", "dd.MM."},
                {"dd.MM.yy 'ý.'", "dd.MM."},
                {"yyyy-M-d", "M-d"},
                {"d/M/yy", "d/M"}
            };

            var now = info.DateTimeFormat.ShortDatePattern;
            return dict.ContainsKey(now) ? dict[now] : "MM/dd";
        }

        /// <summary>
        /// Registers the skin assembly before selecting the skin by name, since the skin must be
        /// known before it can be chosen. Also sets the default appearance font; any failure is
        /// logged and the default look stays.
        /// </summary>
        public static void SetLookAndFeel()
        {
            try
            {
                SkinManager.Default.RegisterAssembly(typeof(zaldeDex).Assembly);
                new DevExpress.LookAndFeel.DefaultLookAndFeel().LookAndFeel.SkinName = "Efficient Elements";
                DevExpress.Utils.AppearanceObject.DefaultFont = new Font("Segoe UI", 8.25f);
            }
            catch (Exception e)
            {
                LogError(e);
            }
        }

        /// <summary>
        /// On Windows 7 the DPI comes from a Graphics object for the window; elsewhere it is the
        /// effective DPI of the monitor showing the window. Any failure is logged and 96 is
        /// returned, which makes Zoom leave values unchanged.
        /// </summary>
        public static int GetDpi(IntPtr hwnd = default)
        {
            int dpiX;

            try
            {
                if (IsWindows7())
                {
                    // Windows 7 has no per-monitor DPI
                    using (var g = Graphics.FromHwnd(hwnd))
                    {
                        dpiX = (int)g.DpiX;
                    }
                }
                else
                {
                    ScreenExtensions.GetDpi(Screen.FromHandle(hwnd), DpiType.Effective, out uint x, out uint y);
                    dpiX = (int)x;
                }
            }
            catch (Exception e)
            {
                LogError(e);
                dpiX = 96;
            }

            return dpiX;
        }

        public static int Zoom(int value, int hwnd)
        {
            return Zoom(value, new IntPtr(hwnd));
        }

        /// <summary>
        /// Scales a 96-DPI pixel value to the window's DPI. Example: 16 at 120 DPI gives 1920 / 96
        /// = 20. Math.Round on decimal rounds halves to even, so 2 at 120 DPI gives 2.5, which
        /// rounds to 2.
        /// </summary>
        public static int Zoom(int value, IntPtr hwnd = default)
        {
            var dpi = GetDpi(hwnd);
            return (int)Math.Round((decimal)(value * dpi) / 96);
        }

        public static Bitmap Zoom(Bitmap bitmap, int hwnd)
        {
            return Zoom(bitmap, new IntPtr(hwnd));
        }

        /// <summary>
        /// At 96 DPI a copy is returned rather than the input, so the caller owns and can dispose
        /// the result in either case without touching the original bitmap.
        /// </summary>
        public static Bitmap Zoom(Bitmap bitmap, IntPtr hwnd)
        {
            if (GetDpi(hwnd) == 96)
            {
                return new Bitmap(bitmap);
            }
            else
            {
                return ImageHelpers.Resize(bitmap, Zoom(bitmap.Width, hwnd), Zoom(bitmap.Height, hwnd));
            }
        }

        /// <summary>
        /// Picks the nearest prepared logo size for the DPI band, e.g. 110 DPI gives Logo20 (small)
        /// or Logo40; anything above 144 gets the largest pair.
        /// </summary>
        public static Image GetLogo(IntPtr hwnd, bool small = false)
        {
            var dpi = GetDpi(hwnd);

            if (dpi <= 96)
            {
                return small ? Properties.Resources.Logo16 : Properties.Resources.Logo32;
            }

            if (dpi <= 120)
            {
                return small ? Properties.Resources.Logo20 : Properties.Resources.Logo40;
            }

            if (dpi <= 144)
            {
                return small ? Properties.Resources.Logo24 : Properties.Resources.Logo48;
            }

            return small ? Properties.Resources.Logo32 : Properties.Resources.Logo64;
        }

        /// <summary>
        /// Tries a DPI-specific resource first, e.g. name "Save" at 144 DPI looks up "Save_144DPI".
        /// If that is missing or not an image, the plain name is used, so only the DPIs that have
        /// prepared images need them.
        /// </summary>
        public static Image GetImage(System.Resources.ResourceManager resources, string name, IntPtr hwnd)
        {
            var dpi = GetDpi(hwnd);

            var resource = resources.GetObject(name + (dpi == 96 ? "" : $"_{dpi}DPI"));

            if (resource is Image)
            {
                return resource as Image;
            }

            return resources.GetObject(name) as Image;
        }

        /// <summary>
        /// Based on system DPI, not per window, and computed once: a DPI change while running does
        /// not update the cached percent.
        /// </summary>
        public static int ZoomPercent
        {
            get
            {
                if (zoomPercent == 0)
                {
                    if (Dpi <= 96)
                    {
                        zoomPercent = 100;
                    }
                    else if (Dpi <= 120)
                    {
                        zoomPercent = 125;
                    }
                    else if (Dpi <= 144)
                    {
                        zoomPercent = 150;
                    }
                    else
                    {
                        zoomPercent = 200;
                    }
                }

                return zoomPercent;
            }
        }

        /// <summary>
        /// Versions below 6 skip the call, leaving the result false.
        /// </summary>
        public static bool IsAero()
        {
            var aero = false;

            if (Environment.OSVersion.Version.Major > 5)
            {
                DwmIsCompositionEnabled(out aero);
            }

            return aero;
        }

        private static Color[] officeTheme;

        /// <summary>
        /// Picks a single background colour from the Office UI Theme registry value and caches it
        /// after the first read. A missing value or key, or a non-integer, makes the cast yield
        /// null or 0 and falls to the default grey; a failure while reading gives white.
        /// </summary>
        public static Color[] OfficeTheme
        {
            get
            {
                if (officeTheme != null)
                {
                    return officeTheme;
                }

                try
                {
                    switch (Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\Common", "UI Theme", 0) as int?)
                    {
                        case 3:
                            officeTheme = new[] { Color.FromArgb(178, 178, 178) };
                            break;
                        case 4:
                            officeTheme = new[] { Color.FromArgb(178, 178, 178) };
                            break;
                        case 5:
                            officeTheme = new[] { Color.White };
                            break;
                        default:
                            officeTheme = new[] { Color.FromArgb(241, 241, 241) };
                            break;
                    }
                }
                catch (Exception e)
                {
                    LogError(e);
                    officeTheme = new[] { Color.White };
                }

                return officeTheme;
            }
        }

        /// <summary>
        /// Shortens a text to a maximum width with an ellipsis, for example Hello W... 
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <param name="width">The maximum width.</param>
        public static string TrimEllipsis(string text, Font font, int width)
        {
            if (TextRenderer.MeasureText(text, font).Width <= width)
            {
                // If the text fits at once
                return text;
            }

            // Drops one character at a time from the end and measures each candidate, so long
            // texts cost one measurement per removed character. At i = 0 the candidate is just
            // "...".
            for (var i = text.Length - 1; i >= 0; i--)
            {
                var trimmed = text.Substring(0, i) + "...";
                
                if (TextRenderer.MeasureText(trimmed, font).Width <= width)
                {
                    return trimmed;
                }
            }

            // There's not enough space to fit even a three-dot ellipsis
            return "";
        }

        /// <summary>
        /// Check if the computer is running Windows 7 or Windows NT 6.1.
        /// </summary>
        /// <returns>True if this program is run on Windows 7, otherwise false.</returns>
        public static bool IsWindows7()
        {
            // Version 6.1 is the Windows 7 kernel version.
            return Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1;
        }

        /// <summary>Logs the exception and shows the error text.</summary>
        public static DialogResult ShowError(Exception exception, string error)
        {
            LogError(exception);
            return ShowError(error);
        }
    }
}
