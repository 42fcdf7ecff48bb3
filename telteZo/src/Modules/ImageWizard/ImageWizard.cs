/*
 * Lets the user pick images from a configured list of websites in a WebView2-based dialog and
 * pastes the chosen files into the current slide. The site list is built on first use and then
 * cached. It comes from a customization XML file, or else from stored settings, or else from three
 * built-in sites. Execute checks display scaling, the WebView2 runtime version, write permission
 * and the slide selection before it opens the form. It then reads the downloaded file paths back
 * from a temporary list file and pastes each one. The ribbon callbacks look up icons, labels and
 * tooltips by matching the control tag against a site's Name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;

namespace telteZo.Modules.ImageWizard
{
    public class ImageWizard : Module
    {
        /// <summary>
        /// Downloaded files go in DownloadsPath, which Execute deletes recursively after every
        /// dialog, so nothing else should be kept there.
        /// </summary>
        public static string TempPath => Path.Combine(Core.Paths.Temp, "telteZoimg");
        public static string DownloadsPath => Path.Combine(TempPath, "Downloads");

        /// <summary>
        /// This stays null until Sites is first read and is never reset, so changes to the XML or
        /// settings are not picked up afterwards.
        /// </summary>
        private List<Site> sites;

        private List<Site> Sites
        {
            get
            {
                if (sites == null)
                {
                    sites = new List<Site>();
                    // A loaded customization document takes precedence even if it holds no site
                    // elements; in that case the list stays empty and the settings and defaults
                    // are not consulted.
                    var doc = FileHelpers.LoadXmlDocument(Alphaleonis.Win32.Filesystem.Path.Combine(telteZo.Core.Paths.Customization, "ImageWizard.xml"));
                    if (doc != null)
                    {
                        foreach (System.Xml.XmlElement siteElement in doc.SelectNodes("/rendavo/sites/site"))
                        {
                            sites.Add(new Site(siteElement));
                        }
                    }
                    else
                    {
                        // A settings element with no site children also leaves the list empty; the
                        // built-in sites are used only when neither source exists.
                        var settingsElement = Core.Settings.Read("ImageWizard");
                        if (settingsElement != null)
                        {
                            foreach (System.Xml.XmlElement siteElement in settingsElement.SelectNodes("site"))
                            {
                                sites.Add(new Site(siteElement));
                            }
                        }
                        else
                        {
                            sites.Add(new Site("https://www.pexels.com", "Pexels", "", Color.FromArgb(7, 160, 129), false));
                            sites.Add(new Site("https://unsplash.com", "Unsplash", "", Color.White, false));
                            sites.Add(new Site("https://www.svgrepo.com", "SVG Repo", "", Color.FromArgb(107, 155, 210), false));
                        }
                    }
                }

                return sites;
            }
        }

        public override void Execute(string id, object sender, string tag)
        {
            // while PowerPoint is not WebView2/HiDPI-awareness is known to cause problems the WebView
            // This breaks even more when scaling factors have changed while PowerPoint is running,
            // which can happen when the display scaling is altered or the display is switched off/on or unplugged/plugged in.
            // In such cases WebView2 cannot be used anymore until PowerPoint is restarted
            if (DpiHelpers.HasPrimaryScreenScaleFactorChanged())
            {
                UiHelpers.ShowWarning(ResourceManager.GetString("WebView2RestartRequired_Warning"), FormLocation.NearCursor);
                return;
            }

            string runtimeVersion = null;
            try
            {
                runtimeVersion = CoreWebView2Environment.GetAvailableBrowserVersionString();
            }
            catch (WebView2RuntimeNotFoundException)
            {
                // nothing to do, the variable stays null and will be handled below
            }
            catch (Exception ex)
            {
                // there might be other (non-WebView2RuntimeNotFoundException) reasons to fail ...
                UiHelpers.LogError(ex);
            }

            // A missing runtime leaves runtimeVersion null. A negative comparison result means the
            // installed runtime is older than the minimum. Both cases stop here with a warning.
            if (runtimeVersion == null || CoreWebView2Environment.CompareBrowserVersions(runtimeVersion, "99.0.1150.38") < 0)
            {
                UiHelpers.ShowWarning(ResourceManager.GetString("WebView2NotInstalled_Warning"), FormLocation.NearCursor);
                return;
            }

            if (PowerPointHelpers.IsPermissionReadOnly())
            {
                return;
            }

            if (!PowerPointHelpers.HasSlideSelection(1, 1))
            {
                return;
            }

            string listFile = null;
            try
            {
                // GetTempFileName creates an empty file whose path is handed to the form; it is
                // read back below with ReadAllLines, so one file path per line is expected.
                listFile = Path.GetTempFileName();

                // If no site matches, -1 is passed to the form unchanged.
                int index = -1;
                if (!string.IsNullOrWhiteSpace(tag))
                {
                    // A ribbon button's tag selects its site by an exact, case-sensitive Name
                    // match.
                    index = Sites.FindIndex(s => s.Name == tag);
                }
                else
                {
                    index = Sites.FindIndex(s => s.Url.TrimEnd('/') == Settings.Read("ImageWizardLastUrl", "").TrimEnd('/'));
                }

                using (ImageWizardForm form = new ImageWizardForm(Sites, index, listFile))
                {
                    // Images are pasted only when the dialog returns OK and the list file has at
                    // least one line; a cancel or an empty list skips straight to the cleanup.
                    if (form.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK && File.ReadAllLines(listFile) is { } filenames && filenames.Length > 0)
                    {
                        using (var progress = new Progress(true)
                        {
                            Title = ResourceManager.GetString("Progress_Title"),
                            Heading = ResourceManager.GetString("Progress_Heading")
                        })
                        {
                            progress.Show();
                            for (int i = 0; i < filenames.Length; i++)
                            {
                                string filename = filenames[i];
                                // The counter is shown 1-based, e.g. "2" of "5" for the second of
                                // five files.
                                progress.Info = string.Format(ResourceManager.GetString("Progress_Info"), i + 1, filenames.Length);
                                // SVG files, detected case-insensitively (so "ICON.SVG" counts),
                                // are pasted at a height of 3 cm converted to points; every other
                                // file gets 0.
                                var height = filename.ToLowerInvariant().EndsWith(".svg") ? PowerPointHelpers.CentimetersToPoints(3f) : 0;
                                ElementWizard.ElementWizard.PasteImage(filename, true, height);
                            }
                            progress.Close();
                        }
                    }
                    try
                    {
                        // This runs whether or not anything was pasted, and any failure, such as a
                        // folder that was never created, is swallowed.
                        Directory.Delete(DownloadsPath, true);
                    }
                    catch
                    {
                        // ignore
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog or from pasting are only logged, so the user sees no
                // message.
                UiHelpers.LogError(ex);
            }
            finally
            {
                // The guard covers the case where GetTempFileName threw and left listFile null;
                // the list file is otherwise removed even after an exception.
                if (!string.IsNullOrWhiteSpace(listFile))
                {
                    try
                    {
                        File.Delete(listFile);
                    }
                    catch
                    {
                        // ignore
                    }
                }
            }
        }

        /// <summary>
        /// Prefers a zoom-specific icon, then a plain one, then the base image. For example, tag
        /// "Pexels" at zoom 150 tries "Pexels_150.png" first and then "Pexels.png".
        /// </summary>
        public override Bitmap GetImage(string id, string tag = null, object control = null)
        {
            if (!string.IsNullOrWhiteSpace(tag))
            {
                var path = Path.Combine(telteZo.Core.Paths.Icons, $"{tag}_{UiHelpers.ZoomPercent}.png");
                if (!File.Exists(path))
                {
                    path = Path.Combine(telteZo.Core.Paths.Icons, $"{tag}.png");
                }
                if (File.Exists(path))
                {
                    return new Bitmap(path);
                }
            }

            return base.GetImage(id, tag, control);
        }

        /// <summary>
        /// Same lookup as GetImage but with an "_L" infix, e.g. "Pexels_L_150.png" and then
        /// "Pexels_L.png".
        /// </summary>
        public override Bitmap GetImageLarge(string id, string tag = null, object control = null)
        {
            if (!string.IsNullOrWhiteSpace(tag))
            {
                var path = Path.Combine(telteZo.Core.Paths.Icons, $"{tag}_L_{UiHelpers.ZoomPercent}.png");
                if (!File.Exists(path))
                {
                    path = Path.Combine(telteZo.Core.Paths.Icons, $"{tag}_L.png");
                }
                if (File.Exists(path))
                {
                    return new Bitmap(path);
                }
            }

            return base.GetImageLarge(id, tag, control);
        }

        /// <summary>
        /// When the tag names a known site but its Label is blank, the tag itself is the label; an
        /// unknown tag falls through to the base class.
        /// </summary>
        public override string GetLabel(string id, string tag = null, object control = null)
        {
            if (!string.IsNullOrWhiteSpace(tag))
            {
                var site = Sites.Find(s => s.Name == tag);
                if (site != null)
                {
                    var label = site.Label;
                    if (!string.IsNullOrWhiteSpace(label))
                    {
                        return label;
                    }

                    return tag;
                }
            }

            return base.GetLabel(id, tag, control);
        }

        /// <summary>
        /// Unlike GetLabel, a blank site tooltip text has no tag fallback and goes to the base
        /// class.
        /// </summary>
        public override string GetToolTipText(string id, string tag = null, object control = null)
        {
            if (!string.IsNullOrWhiteSpace(tag))
            {
                var site = Sites.Find(s => s.Name == tag);
                if (site != null)
                {
                    var text = site.ToolTipText;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        return text;
                    }
                }
            }

            return base.GetToolTipText(id, tag, control);
        }

        public override string GetToolTipTitle(string id, string tag = null, object control = null)
        {
            if (!string.IsNullOrWhiteSpace(tag))
            {
                var site = Sites.Find(s => s.Name == tag);
                if (site != null)
                {
                    var text = site.ToolTipTitle;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        return text;
                    }

                    return GetLabel(GetLabel(id, tag, control));
                }
            }

            return base.GetToolTipTitle(id, tag, control);
        }
    }
}
