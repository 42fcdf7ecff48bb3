/*
 * Connects the add-in to the running PowerPoint instance through COM interop. It exposes the
 * application object, its version, its window handle and screen, and theme colour lookups. The
 * colour helpers find the relevant slide, layout or master, either from an object passed in or
 * from the active window's view, then read the legacy and theme colour schemes and release the COM
 * wrappers they create in finally blocks. Selection changes are raised again after a short timer
 * delay with a freshly read selection, and command bar updates are forwarded to a public event.
 * The file helpers read templates and synced OneDrive locations from the registry, extract the
 * preview image stored inside a .pptx, and test a file's first two bytes.
 */
using Alphaleonis.Win32.Filesystem;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using telteZo.Resources;
using telteZo.Styles;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using View = Microsoft.Office.Interop.PowerPoint.View;

namespace telteZo.Helpers
{
    public static partial class PowerPointHelpers
    {
        /// <summary>
        /// Thumbnail size for widescreen slides; 160 by 90 keeps the 16:9 ratio (160 / 16 = 10 = 90
        /// / 9).
        /// </summary>
        public const int THUMBS_WIDTH_16_9 = 160;
        public const int THUMBS_HEIGHT_16_9 = 90;

        /// <summary>
        /// Determines if current document is saving from our code.
        /// </summary>
        public static bool SavingFromCode { get; set; }

        /// <summary>
        /// Returns WindowWrapper that wraps Win32 handle to active PowerPoint instance.
        /// </summary>
        /// <returns>WindowWrapper that wraps Win32 handle to active PowerPoint instance.</returns>
        public static WindowWrapper IWin32Window()
        {
            // PptApp.HWND is an int, so it is widened to IntPtr to build the wrapper; this throws
            // if PptApp has not been assigned yet.
            return new WindowWrapper(new IntPtr(PptApp.HWND));
        }

        /// <summary>
        /// Returns WindowWrapper that wraps Win32 handle to active PowerPoint instance.
        /// </summary>
        /// <returns>WindowWrapper that wraps specified Win32 handle.</returns>
        public static WindowWrapper IWin32Window(IntPtr hwnd)
        {
            // Wraps whatever handle the caller passes, with no check that it belongs to
            // PowerPoint.
            return new WindowWrapper(hwnd);
        }

        /// <summary>
        /// Returns Screen where active PowerPoint window is located.
        /// </summary>
        /// <returns>Screen where active PowerPoint window is located.</returns>
        public static Screen GetCurrentScreen()
        {
            try
            {
                // Any failure, including a null PptApp or a handle that cannot be resolved, falls
                // through to the catch and yields the primary screen, so callers always get a
                // Screen.
                return Screen.FromHandle(new IntPtr(PptApp.HWND));
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return Screen.PrimaryScreen; // Use default screen if cannot find PowerPoint window screen.
            }
        }

        /// <summary>
        /// Gets current PowerPoint instance.
        /// </summary>
        public static Application PptApp { get; private set; }

        /// <summary>
        /// Gets Application's command bars.
        /// </summary>
        public static CommandBars CmdBars { get; private set; }

        /// <summary>
        /// Gets PowerPoint version (e.g. 14.0, 15.0, 16.0).
        /// </summary>
        public static string PptAppVersion { get; private set; }

        /// <summary>
        /// Cached once computed; the getter never resets it, so a failed lookup stays as the cached
        /// result for the process lifetime.
        /// </summary>
        private static Version fullVersion;
        public static Version FullVersion
        {
            get
            {
                if (fullVersion == null)
                {
                    try
                    {
                        // First choice: the file version of POWERPNT.EXE in the application's
                        // install folder; parsing throws if the string is not in dotted numeric
                        // form, which leads to the fallback.
                        fullVersion = new Version(FileVersionInfo.GetVersionInfo(Path.Combine(PptApp.Path, "POWERPNT.EXE")).FileVersion);
                    }
                    catch
                    {
                        try
                        {
                            // Fallback combines two sources: major and minor come from
                            // PptAppVersion, build and revision from PptApp.Build. For example,
                            // "16.0" and "4266.1001" give 16.0.4266.1001.
                            var xx = PptAppVersion.Split('.');
                            int x0 = 0, x1 = 0;
                            // Parts that are missing or not numeric stay 0 because TryParse leaves
                            // its output at 0 on failure.
                            if (xx.Length >= 1)
                                int.TryParse(xx[0], out x0);
                            if (xx.Length >= 2)
                                int.TryParse(xx[1], out x1);
                            var yy = PptApp.Build.Split('.');
                            int y0 = 0, y1 = 0;
                            if (yy.Length >= 1)
                                int.TryParse(yy[0], out y0);
                            if (yy.Length >= 2)
                                int.TryParse(yy[1], out y1);
                            // The four-part constructor throws on a negative part, which sends
                            // control to the last fallback.
                            fullVersion = new Version(x0, x1, y0, y1);
                        }
                        catch
                        {
                            // Last resort is Version() with 0.0, so the getter never returns null.
                            fullVersion = new Version();
                        }
                    }
                }
                return fullVersion;
            }
        }

        /// <summary>
        /// Checks if current PowerPoint version is OK.
        /// </summary>
        public static bool IsVersionSupported
        {
            // This is an exact string comparison: "15.0", "16.1" or a null PptAppVersion all
            // report unsupported.
            get { return PptAppVersion == "16.0"; }
        }

        /// <summary>
        /// Gets full path to templates folder.
        /// </summary>
        /// <returns>Full path to templates folder.</returns>
        public static string GetTemplatesPath()
        {
            string path = null;

            try // To get path from Registry.
            {
                // The registry path is fixed to the 16.0 Office key. GetValue returns null when
                // the key or value is missing, and the cast yields null for non-string values.
                path = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Office\16.0\Common\General",
                    "UserTemplates", null) as string;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            // The %appdata% variable is expanded, so the fallback is an absolute per-user path.
            if (path == null) // Fallback to hardcoded if we can't get result from registry.
                path = Environment.ExpandEnvironmentVariables(@"%appdata%\Microsoft\Templates");

            // The result always ends in a backslash, so callers can append a file name directly.
            if (!path.EndsWith(@"\", StringComparison.Ordinal))
                path += @"\";

            return path;
        }

        /// <summary>
        /// Returns the theme colour scheme for the selection, trying the first selected slide first
        /// and then the parent of the selected shapes. Returns null when neither is available. The
        /// returned scheme is not released here.
        /// </summary>
        public static ThemeColorScheme GetSchemeColors(Selection sel)
        {
            ThemeColorScheme scheme = null;

            SlideRange slideRange = null;
            ShapeRange shapeRange = null;

            // Reading SlideRange throws for some selection types, so a failure is treated the same
            // as having no slides.
            try
            {
                slideRange = sel.SlideRange;
            }
            catch { }

            if (slideRange != null && slideRange.Count > 0)
            {
                // COM collections are 1-based, so index 1 is the first selected slide.
                scheme = slideRange[1].ThemeColorScheme;
            }
            else
            {
                try
                {
                    shapeRange = sel.ShapeRange;
                }
                catch { }

                if (shapeRange != null)
                {
                    // Shapes can sit on a slide, a custom layout or a master, so the parent is
                    // tested against each type in turn; any other parent leaves the scheme null.
                    var slideObj = shapeRange.Parent as Slide;
                    if (slideObj == null)
                    {
                        var layoutObj = shapeRange.Parent as CustomLayout;
                        if (layoutObj == null)
                        {
                            var masterObj = shapeRange.Parent as Master;
                            if (masterObj != null)
                            {
                                // The theme is released once its scheme has been read, because the
                                // scheme object stays valid on its own wrapper.
                                var theme = masterObj.Theme;
                                scheme = theme.ThemeColorScheme;
                                Marshal.ReleaseComObject(theme);
                                Marshal.ReleaseComObject(masterObj);
                            }
                        }
                        else
                        {
                            scheme = layoutObj.ThemeColorScheme;
                            Marshal.ReleaseComObject(layoutObj);
                        }
                    }
                    else
                    {
                        scheme = slideObj.ThemeColorScheme;
                        Marshal.ReleaseComObject(slideObj);
                    }
                }
            }

            return scheme;
        }

        /// <summary>
        /// Only works when the shape's parent is a Slide. If the parent is a layout or master, the
        /// assignment throws, the empty catch swallows it, and the method returns null.
        /// </summary>
        public static Dictionary<MsoThemeColorIndex, int> GetThemeColors(this Shape shp)
        {
            Slide slideObj = null;
            try
            {
                slideObj = shp.Parent;
                // Passing a non-null slide makes the overload leave that slide unreleased, so this
                // finally block is the one that releases it.
                return GetThemeColors(slideObj);
            }
            catch { }
            finally
            {
                if (slideObj != null) 
                    Marshal.ReleaseComObject(slideObj);
            }

            return null;
        }

        /// <summary>
        /// Maps each entry of ThemeColorIndices to an RGB integer for the given slide, or for the
        /// slide or master shown in the active window when no slide is given. Returns an empty
        /// dictionary if nothing can be resolved. Any exception is logged and whatever was filled
        /// in so far is returned.
        /// </summary>
        public static Dictionary<MsoThemeColorIndex, int> GetThemeColors(Slide slide = null)
        {
            var result = new Dictionary<MsoThemeColorIndex, int>();

            DocumentWindow activeWindow = null;
            Panes panes = null;
            Pane activePane = null;
            View view = null;
            Slide slideObj = null;
            Master layoutObj = null;
            ColorScheme colors = null;
            OfficeTheme themeObj = null;
            ThemeColorScheme scheme = null;

            try
            {
                if (slide != null)
                {
                    slideObj = slide;
                }
                else
                {
                    // The active window is only inspected in normal and slide sorter views; other
                    // view types leave both slideObj and layoutObj null.
                    activeWindow = PptApp.ActiveWindow;
                    if (activeWindow.ViewType == PpViewType.ppViewNormal ||
                        activeWindow.ViewType == PpViewType.ppViewSlideSorter)
                    {
                        panes = activeWindow.Panes;
                        activePane = panes.Count > 1 ? panes[2] : panes[1]; // For normal view slide pane is always at index 2, otherwise use index 1.
                        // The view's Slide is only read when the chosen pane shows a slide, a
                        // slide master or the sorter.
                        if (activePane.ViewType == PpViewType.ppViewSlide ||
                            activePane.ViewType == PpViewType.ppViewSlideMaster ||
                            activePane.ViewType == PpViewType.ppViewSlideSorter)
                        {
                            view = activeWindow.View;
                            try
                            {
                                // In master view, View.Slide returns a Master instead of a Slide,
                                // so the second cast catches that case.
                                slideObj = view.Slide as Slide;
                                if (slideObj == null)
                                    layoutObj = view.Slide as Master;
                            }
                            catch (COMException comEx)
                            {
                                // Ignore silently "Slide master view has no current slide" error.
                                if (comEx.ErrorCode != -2147188160) // 0x80048240
                                    throw;
                            }
                        }
                    }
                }


                // A slide takes priority; a master is used only when no slide was found. The
                // master path needs its Theme to reach the ThemeColorScheme.
                if (slideObj != null)
                {
                    colors = slideObj.ColorScheme;
                    scheme = slideObj.ThemeColorScheme;
                }
                else if (layoutObj != null)
                {
                    colors = layoutObj.ColorScheme;
                    themeObj = layoutObj.Theme;
                    scheme = themeObj.ThemeColorScheme;
                }

                // Both the legacy ColorScheme and the ThemeColorScheme are required; if either is
                // missing the dictionary stays empty.
                if (colors != null && scheme != null)
                {
                    // Twelve theme indices are read from the legacy colour scheme, with pairs such
                    // as Light1 and Background1 sharing one slot. Accent3 through Accent6 are not
                    // in this table, so they go through the theme scheme and the style mapping
                    // below.
                    var convertTable = new Dictionary<MsoThemeColorIndex, PpColorSchemeIndex>
                    {
                        {MsoThemeColorIndex.msoThemeColorLight1,            PpColorSchemeIndex.ppBackground},
                        {MsoThemeColorIndex.msoThemeColorBackground1,       PpColorSchemeIndex.ppBackground},
                        {MsoThemeColorIndex.msoThemeColorDark1,             PpColorSchemeIndex.ppForeground},
                        {MsoThemeColorIndex.msoThemeColorText1,             PpColorSchemeIndex.ppForeground},
                        {MsoThemeColorIndex.msoThemeColorLight2,            PpColorSchemeIndex.ppShadow},
                        {MsoThemeColorIndex.msoThemeColorBackground2,       PpColorSchemeIndex.ppShadow},
                        {MsoThemeColorIndex.msoThemeColorDark2,             PpColorSchemeIndex.ppTitle},
                        {MsoThemeColorIndex.msoThemeColorText2,             PpColorSchemeIndex.ppTitle},
                        {MsoThemeColorIndex.msoThemeColorAccent1,           PpColorSchemeIndex.ppFill},
                        {MsoThemeColorIndex.msoThemeColorAccent2,           PpColorSchemeIndex.ppAccent1},
                        {MsoThemeColorIndex.msoThemeColorHyperlink,         PpColorSchemeIndex.ppAccent2},
                        {MsoThemeColorIndex.msoThemeColorFollowedHyperlink, PpColorSchemeIndex.ppAccent3},
                    };

                    ColorMapping customMappings = null;
                    // The current style may remap theme colours for a given slide or master; when
                    // there is no style or no mapping, each colour reads its own index.
                    var curStyle = StyleManager.GetStyle(false);
                    if (curStyle != null)
                    {
                        if (slideObj != null)
                            customMappings = curStyle.GetColorMapping(slideObj);
                        else if (layoutObj != null)
                            customMappings = curStyle.GetColorMapping(layoutObj);
                    }

                    // ThemeColorIndices has no duplicate entries, so Add never throws for a
                    // repeated key.
                    foreach (var idxColor in ThemeColorIndices)
                    {
                        if (convertTable.ContainsKey(idxColor))
                        {
                            // Indexing the legacy scheme returns a COM RGB object, which is
                            // released right after its value is copied.
                            var rgb = colors[convertTable[idxColor]];
                            result.Add(idxColor, rgb.RGB);
                            Marshal.ReleaseComObject(rgb);
                        }
                        else
                        {
                            MsoThemeColorIndex newIdx;
                            // A mapping to msoNotThemeColor is ignored. For example, if the style
                            // maps Accent3 to Accent5, the Accent3 key receives Accent5's RGB.
                            if (customMappings == null || !customMappings.Mappings.TryGetValue(idxColor, out newIdx) || newIdx == MsoThemeColorIndex.msoNotThemeColor)
                                newIdx = idxColor;

                            // The cast relies on MsoThemeColorIndex and MsoThemeColorSchemeIndex
                            // sharing numeric values for the accent entries.
                            var color = scheme.Colors((MsoThemeColorSchemeIndex)newIdx);

                            result.Add(idxColor, color.RGB);
                            Marshal.ReleaseComObject(color);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Wrappers are released in roughly the reverse order of acquisition.
                if (scheme != null)
                    Marshal.ReleaseComObject(scheme);
                if (themeObj != null)
                    Marshal.ReleaseComObject(themeObj);
                if (colors != null)
                    Marshal.ReleaseComObject(colors);
                if (layoutObj != null)
                    Marshal.ReleaseComObject(layoutObj);
                // A slide supplied by the caller is left alone; only a slide obtained here from
                // the view is released.
                if (slideObj != null && slide == null)
                    Marshal.ReleaseComObject(slideObj);
                if (view != null)
                    Marshal.ReleaseComObject(view);
                if (activePane != null)
                    Marshal.ReleaseComObject(activePane);
                if (panes != null)
                    Marshal.ReleaseComObject(panes);
                if (activeWindow != null)
                    Marshal.ReleaseComObject(activeWindow);
            }

            return result;
        }

        /// <summary>
        /// A new array is built on every read, so callers may change it without affecting others.
        /// </summary>
        public static MsoThemeColorIndex[] SchemeColors
        {
            get
            {
                return new[]
                {
                    MsoThemeColorIndex.msoThemeColorBackground1,
                    MsoThemeColorIndex.msoThemeColorText1,
                    MsoThemeColorIndex.msoThemeColorBackground2,
                    MsoThemeColorIndex.msoThemeColorText2,
                    MsoThemeColorIndex.msoThemeColorAccent1,
                    MsoThemeColorIndex.msoThemeColorAccent2,
                    MsoThemeColorIndex.msoThemeColorAccent3,
                    MsoThemeColorIndex.msoThemeColorAccent4,
                    MsoThemeColorIndex.msoThemeColorAccent5,
                    MsoThemeColorIndex.msoThemeColorAccent6,
                };
            }
        }

        /// <summary>
        /// Maps a synced OneDrive URL to its local mount folder by scanning each provider subkey in
        /// the registry. The first provider whose UrlNamespace prefixes the path wins. Null,
        /// whitespace or unmatched paths come back unchanged.
        /// </summary>
        public static string GetLocalOneDrivePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return path;
            using (var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\SyncEngines\Providers\OneDrive"))
            {
                if (key != null)
                {
                    foreach (var onedrivekeyname in key.GetSubKeyNames())
                    {
                        using (var key1 = key.OpenSubKey(onedrivekeyname))
                        {
                            if (key1 != null)
                            {

                                var urlnamespace = key1.GetValue("UrlNamespace", null) as string;
                                var localpath = key1.GetValue("MountPoint", null) as string;

                                // Providers without both a namespace and a mount point are
                                // skipped.
                                if (!string.IsNullOrWhiteSpace(localpath) && !string.IsNullOrWhiteSpace(urlnamespace)) {
                                    // Trailing separators are trimmed so that the join works. For
                                    // example, namespace "N/" and mount "M\" turn "N/a/b.pptx"
                                    // into "M/a/b.pptx", and the slash swap then gives
                                    // "M\a\b.pptx".
                                    urlnamespace = urlnamespace.TrimEnd('/');
                                    localpath = localpath.TrimEnd('\\');
                                    if (path.StartsWith(urlnamespace, StringComparison.OrdinalIgnoreCase))
                                        return path.Replace(urlnamespace, localpath).Replace('/', '\\');
                                }
                            }
                        }
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// This is the key order of the dictionary from GetThemeColors; a new array is built on
        /// every read.
        /// </summary>
        public static MsoThemeColorIndex[] ThemeColorIndices
        {
            get
            {
                return new[]
                {
                    MsoThemeColorIndex.msoThemeColorDark1,
                    MsoThemeColorIndex.msoThemeColorLight1,
                    MsoThemeColorIndex.msoThemeColorDark2,
                    MsoThemeColorIndex.msoThemeColorLight2,
                    MsoThemeColorIndex.msoThemeColorAccent1,
                    MsoThemeColorIndex.msoThemeColorAccent2,
                    MsoThemeColorIndex.msoThemeColorAccent3,
                    MsoThemeColorIndex.msoThemeColorAccent4,
                    MsoThemeColorIndex.msoThemeColorAccent5,
                    MsoThemeColorIndex.msoThemeColorAccent6,
                    MsoThemeColorIndex.msoThemeColorHyperlink,
                    MsoThemeColorIndex.msoThemeColorFollowedHyperlink,
                    MsoThemeColorIndex.msoThemeColorText1,
                    MsoThemeColorIndex.msoThemeColorBackground1,
                    MsoThemeColorIndex.msoThemeColorText2,  //Added for Theme Color on HTML/CSS Copy Dialog
                    MsoThemeColorIndex.msoThemeColorBackground2,
                };
            }
        }

        /// <summary>
        /// Ten scheme colours in background, text, then accent order, built fresh on every read.
        /// </summary>
        public static MsoThemeColorIndex[] ThemeColorIndices10
        {
            get
            {
                return new[]
                {
                    MsoThemeColorIndex.msoThemeColorBackground1,
                    MsoThemeColorIndex.msoThemeColorText1,
                    MsoThemeColorIndex.msoThemeColorBackground2,
                    MsoThemeColorIndex.msoThemeColorText2,
                    MsoThemeColorIndex.msoThemeColorAccent1,
                    MsoThemeColorIndex.msoThemeColorAccent2,
                    MsoThemeColorIndex.msoThemeColorAccent3,
                    MsoThemeColorIndex.msoThemeColorAccent4,
                    MsoThemeColorIndex.msoThemeColorAccent5,
                    MsoThemeColorIndex.msoThemeColorAccent6,
                };
            }
        }

        /// <summary>
        /// Gets main window handle for the current process. This can change over time for regular windows,
        /// but for special kind of windows (like PowerPoint) it's constant.
        /// </summary>
        public static IntPtr MainWindowHandle
        {
            // A new Process object is created on each read and is not disposed here.
            get { return Process.GetCurrentProcess().MainWindowHandle; }
        }

        public static event Action CommandBarsOnUpdate;
        /// <summary>
        /// The null-conditional call makes an update with no subscribers do nothing.
        /// </summary>
        private static void CmdBars_OnUpdate()
        {
            CommandBarsOnUpdate?.Invoke();
        }

        public static event Action<Selection> WindowSelectionChange;
        /// <summary>
        /// The Sel argument is not used. After 100 ms the active window's selection is read again
        /// and passed to subscribers. Every selection change creates its own timer.
        /// </summary>
        private static void PptApp_WindowSelectionChange(Selection Sel)
        {
            // A WinForms timer ticks on the UI thread, so subscribers run on the same thread that
            // raised the change.
            System.Windows.Forms.Timer workaroundTimer = new System.Windows.Forms.Timer();
            workaroundTimer.Interval = 100;
            workaroundTimer.Tick += (s, e) =>
            {
                // Disabling the timer on the first tick makes each timer fire exactly once.
                workaroundTimer.Enabled = false;
                DocumentWindow wnd = null;
                Selection sel = null;

                try
                {
                    wnd = PptApp.ActiveWindow;
                    sel = wnd.Selection;

                    // The selection passed to subscribers is released straight after they return,
                    // so they must not keep it.
                    WindowSelectionChange?.Invoke(sel); // Invoke all subscribers (multicast delegate).
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (sel != null)
                        Marshal.ReleaseComObject(sel);
                    if (wnd != null)
                        Marshal.ReleaseComObject(wnd);
                }
            };
            workaroundTimer.Start();
        }

        /// <summary>
        /// Gets preview thumbnail (if exists) from .pptx file.
        /// </summary>
        /// <param name="path">Path to .pptx file.</param>
        /// <returns>Preview <see cref="Image"/> or <c>null</c>.</returns>
        public static Image GetPreviewThumbnail(string path)
        {
            // ZipFile.OpenRead throws for a missing file or a file that is not a zip, so callers
            // get an exception rather than null in those cases.
            using (var zip = ZipFile.OpenRead(path))
            {
                // Matches the first entry whose path starts with docProps/thumbnail, whatever its
                // extension.
                var thumb = zip.Entries.Where(e => e.FullName.StartsWith("docProps/thumbnail", StringComparison.OrdinalIgnoreCase))
                                      .FirstOrDefault();
                if (thumb != null)
                {
                    using (var s = thumb.Open())
                    {
                        // The entry is copied into a seekable memory stream that is left open,
                        // because GDI+ expects the stream to stay open for the image's lifetime.
                        var ms = new MemoryStream();
                        s.CopyTo(ms);
                        ms.Position = 0;
                        return Image.FromStream(ms);
                    }
                }
            }
            // A valid package without a thumbnail entry returns null.
            return null;
        }

        /// <summary>
        /// Returns the numeric value of the object's IUnknown pointer. The reference added by
        /// Marshal.GetIUnknownForObject is released in finally, so the caller gets only the number
        /// and holds no reference.
        /// </summary>
        public static long GetIUnknownForObject(object obj)
        {
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.GetIUnknownForObject(obj);
                return ptr.ToInt64();
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                {
                    Marshal.Release(ptr); 
                }
            }
        }

        /// <summary>
        /// The late-bound dynamic call means any exception, such as a runtime binder error or a
        /// null argument, makes the method return false.
        /// </summary>
        public static bool IsAutoSaveOn(dynamic pptx)
        {
            try
            {
                return pptx.AutoSaveOn;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Resource manager for this helper's localised strings, used by the warning in IsIRM.
        /// </summary>
        private static telteZo.Resources.CustomizableResourceManager resources = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Helpers.PowerPointHelpers));

        public static bool IsIRM(string filename, bool showInfo)
        {
            // FileShare.Read lets other processes read but not write while this is open; an open
            // that conflicts with another handle throws, and the exception reaches the caller.
            using (FileStream stream = File.Open(
                filename,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    byte[] headbytes = new byte[2];
                    // A file shorter than two bytes leaves the unread bytes at 0, so it never
                    // matches and the method returns false.
                    reader.Read(headbytes, 0, 2);
                    // Only the first two bytes are compared against fixed values; a match returns
                    // true regardless of showInfo.
                    if (headbytes[0] == 208 && headbytes[1] == 207)
                    {
                        if (showInfo)
                        {                            
                            UiHelpers.ShowWarning(resources.GetString("IsIRM_FeatureNotAvailable"), FormLocation.NearCursor);
                        }

                        return true;
                    }
                }
            }
            return false;
        }
    }
}
