/*
 * Installs the .ttf and .otf files of a folder through the Windows Shell "Install" verb, skipping
 * files whose font families are all present already. InstallFonts first takes a snapshot of the
 * installed family names. It then loads each file into a PrivateFontCollection to read its
 * families and compares them with that snapshot and with the families installed earlier in the
 * same run. The verb is invoked only when a new family appears or the file couldn't be loaded, and
 * a font-change message is broadcast once at the end. Each step and failure goes to Log, which
 * appends to a file in the temp folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;

namespace tordeNex
{
    public static class FontInstaller
    {
        /// <summary>
        /// Used once, after the loop, to broadcast WM_FONTCHANGE to all top-level windows.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Called on each file after its families have been read, to undo the load made for
        /// inspection.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern int RemoveFontResourceEx(string lpszFilename, int fl, IntPtr pdv);

        private const int FONTS = 0x14;
        private const int HWND_BROADCAST = 0xffff;
        private const int WM_FONTCHANGE = 0x1D;

        /// <summary>
        /// A missing folder is logged and the method returns. Exceptions inside are logged rather
        /// than thrown, and COM objects are released in finally blocks.
        /// </summary>
        public static void InstallFonts(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Log(String.Format("Folder '{0}' not found.", folder));
                return;
            }

            // Declared outside the try so the outer finally can release it.
            dynamic shellApp = null;

            try
            {
                Type shellType = Type.GetTypeFromProgID("Shell.Application");
                shellApp = Activator.CreateInstance(shellType);

                if (shellApp != null)
                {
                    string fontsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
                    var di = new DirectoryInfo(folder);

                    // The snapshot is taken once and never refreshed. Families installed during
                    // this run are tracked separately in newInstalledFonts.
                    var privateFontCollection = new List<string>();
                    using (var installedFonts = new InstalledFontCollection())
                    {
                        foreach (FontFamily f in installedFonts.Families)
                        {
                            privateFontCollection.Add(f.Name);
                            f.Dispose();
                        }
                    }

                    // Lets a later file that offers only families installed by an earlier file in
                    // this run be skipped.
                    var newInstalledFonts = new List<string>();
                    foreach (FileInfo fi in di.GetFiles())
                    {
                        dynamic objFolder = null, objFolderItem = null;
                        try
                        {
                            string sourcePath = fi.FullName;
                            string fileName = Path.GetFileName(sourcePath);

                            // The extension check is case-insensitive through ToLower. Any other
                            // file is logged and skipped.
                            if (sourcePath.ToLower().EndsWith(".ttf") || sourcePath.ToLower().EndsWith(".otf"))
                            {
                                var fileAddedFonts = new List<string>();
                                // alreadyInstalled stays true unless a family missing from the
                                // snapshot turns up. A file that loads but yields no families is
                                // therefore treated as installed.
                                bool alreadyInstalled = true,
                                    containsInvalidFonts = false;

                                #region Find fonts
                                using (var pfc = new PrivateFontCollection())
                                {
                                    try
                                    {
                                        pfc.AddFontFile(sourcePath);
                                    }
                                    catch
                                    {
                                        // A file that fails to load is not skipped. This flag
                                        // forces an install attempt below.
                                        containsInvalidFonts = true;
                                    }

                                    foreach (FontFamily f in pfc.Families)
                                    {
                                        if (!privateFontCollection.Contains(f.Name))
                                        {
                                            alreadyInstalled = false;
                                            fileAddedFonts.Add(f.Name);
                                            Log(String.Format("Font '{0}' to be installed.", f.Name));
                                        }
                                        f.Dispose();
                                    }

                                    #region Remove fonts from private memory
                                    // This runs inside the using block after the families have
                                    // been read, so the inspection load is undone before the
                                    // install verb runs.
                                    RemoveFontResourceEx(sourcePath, 16, IntPtr.Zero);
                                    #endregion
                                }
                                #endregion

                                #region Install fonts
                                // Example: file A yields "Foo", which is absent from the snapshot,
                                // so it is installed and newInstalledFonts becomes [Foo]. File B
                                // also yields only "Foo". Its alreadyInstalled is false, but
                                // Except leaves nothing, so B is logged as already installed.
                                if (containsInvalidFonts || (!alreadyInstalled && fileAddedFonts.Except(newInstalledFonts).Any()))
                                {
                                    // The Shell folder object for the file's directory resolves
                                    // the file name into a folder item, and the "Install" verb is
                                    // invoked on that item.
                                    objFolder = shellApp.NameSpace(Path.GetDirectoryName(sourcePath));
                                    if (objFolder != null)
                                    {
                                        objFolderItem = objFolder.ParseName(fileName);
                                        if (objFolderItem != null)
                                        {
                                            objFolderItem.InvokeVerb("Install");
                                            // Families are recorded only after the verb has been
                                            // invoked, so failed lookups don't hide later files.
                                            newInstalledFonts.AddRange(fileAddedFonts);
                                            Log(String.Format("Font '{0}' installed.", sourcePath));
                                        }
                                        else
                                        {
                                            Log(String.Format("ParseName for font '{0}' failed.", sourcePath));
                                        }
                                    }
                                    else
                                    {
                                        Log(String.Format("NameSpace for font '{0}' failed.", sourcePath));
                                    }
                                }
                                else
                                {
                                    Log(String.Format("Font '{0}' already installed.", sourcePath));
                                }
                                #endregion
                            }
                            else
                            {
                                Log(String.Format("'{0}' is not a valid font file.", sourcePath));
                            }
                        }
                        catch (Exception e)
                        {
                            Log(e.ToString());
                        }
                        finally
                        {
                            // Released per file in finally, so they are also freed when the body
                            // throws.
                            if (objFolderItem != null) { Marshal.ReleaseComObject(objFolderItem); }
                            if (objFolder != null) { Marshal.ReleaseComObject(objFolder); }
                        }
                    }
                    // Sent once after all files rather than after each install.
                    PostMessage((IntPtr)HWND_BROADCAST, WM_FONTCHANGE, IntPtr.Zero, IntPtr.Zero);
                }
                else
                {
                    Log("Could not instantiate Shell.");
                }
            }
            catch (Exception e)
            {
                Log(e.ToString());
            }
            finally
            {
                if (shellApp != null) { Marshal.ReleaseComObject(shellApp); }
            }
        }

        /// <summary>
        /// Appends one tab-separated line containing the assembly version, the local time and the
        /// message. Any failure is swallowed, so logging never throws into callers.
        /// </summary>
        public static void Log(string message)
        {
            var currentFolder = Path.GetTempPath();
            try
            {
                // Opening with append set to true creates the file if it is missing and otherwise
                // keeps earlier entries.
                using (var logFile = new System.IO.StreamWriter(System.IO.Path.Combine(currentFolder, "tordeNex_log.txt"), true))
                {
                    logFile?.WriteLine(Assembly.GetExecutingAssembly().GetName().Version + "\t" + DateTime.Now + "\t" + message);
                }
            }
            catch { }
        }
    }
}
