/*
 * Tracks which design style a PowerPoint presentation uses by writing a style Id into its tags,
 * loads style and template definitions from XML into shared static dictionaries, and keeps styled
 * presentations in line with their template's slide masters. The save event handlers call
 * CheckMaster to compare a presentation's designs and layouts with its style; on a mismatch the
 * user chooses, and FixInvalidMaster rebuilds the saved file on a fresh copy of the template.
 * Layouts and slides that don't fit are marked with rectangles named rendavoInvalidLayout, which
 * RemoveInvalidLayouts and the command-bar handler later find by that name. ImportStyle unpacks
 * zip packages into the user styles and templates folders, rewrites the user XML and reloads. Most
 * COM objects obtained here are released explicitly with Marshal.ReleaseComObject, in finally
 * blocks or right after use.
 */
using Alphaleonis.Win32.Filesystem;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Ribbon;
using telteZo.Resources.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using View = Microsoft.Office.Interop.PowerPoint.View;

namespace telteZo.Styles
{
    public static partial class StyleManager
    {
		#region Constants

		/// <summary>
		/// Presentation tag whose value is a Style Id. GetStyle reads it first, SetStyle writes it,
		/// FixInvalidMaster writes it on the rebuilt copy, and PptApp_PresentationOpen deletes it
		/// when the slide size no longer matches the style.
		/// </summary>
		public const string STYLE_TAG = "RENDAVO_STYLE_ID";
        /// <summary>
        /// Older tag name, read by GetStyle only as a fallback and matched against Style.OldId
        /// rather than Style.Id; RemoveStyle deletes it together with STYLE_TAG.
        /// </summary>
        public const string STYLE_TAG_OLD = "RENDAVO_STYLE";
        /// <summary>
        /// File name appended to Paths.Customization when LoadCustomizationStyles reads the
        /// customization style definitions.
        /// </summary>
        public const string STYLES_XML = "Styles.xml";
        /// <summary>
        /// Holds a timestamp in round-trip "o" format, written when the user picks KeepSaving.
        /// CheckMaster skips its comparison while the stored date equals today's local date;
        /// FixInvalidMaster does not copy this tag to the rebuilt presentation.
        /// </summary>
        public const string INVALID_MASTER_TAG = "RENDAVO_INVALID_MASTER_TIMESTAMP";
        /// <summary>
        /// Holds the number of layouts still carrying a marker box. Any nonblank value makes the
        /// command-bar handler and RemoveInvalidLayouts walk the presentation; RemoveInvalidLayouts
        /// deletes the tag once no marked layout remains.
        /// </summary>
        public const string INVALID_LAYOUTS_TAG = "RENDAVO_INVALID_LAYOUTS";

        #endregion

        #region Variables

        /// <summary>
        /// Supplies the localized progress texts, hint box texts and import messages through
        /// GetString.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Styles.StyleManager));

        private static bool eventsInitialized = false;
        /// <summary>
        /// Every loaded style keyed by Id. LoadStyles adds to it with Styles.Add and never replaces
        /// an existing key, so the first definition of an Id wins; ValidateAndSortStyles then swaps
        /// in a filtered copy.
        /// </summary>
        private static Dictionary<string, Style> styles = null;
        /// <summary>
        /// Subset of the loaded styles whose Generic flag is set, filtered by ValidateAndSortStyles
        /// like the other dictionaries.
        /// </summary>
        private static Dictionary<string, Style> genericStyles = null;
        /// <summary>
        /// Subset of styles that are neither TemplateOnly nor Hidden; these are what SelectStyle
        /// and GetSelectableStylesByPresentation offer to the user.
        /// </summary>
        private static Dictionary<string, Style> selectableStyles = null;
        /// <summary>
        /// Templates read by LoadTemplates; LinkStyles copies the ones whose Style.Id matches into
        /// each style's own Templates list.
        /// </summary>
        private static List<Template> templates = null;
        /// <summary>
        /// Template the user picked in InvalidMasterForm during PptApp_PresentationBeforeSave.
        /// PptApp_PresentationSave applies it once the file is on disk and then sets it back to
        /// null, so each choice is used for one save.
        /// </summary>
        private static Template fixInvalidMasterTemplate = null;
        /// <summary>
        /// Switch read by both save handlers; while it is false neither the master check nor the
        /// rebuild runs, though RemoveInvalidLayouts still runs before each user save.
        /// </summary>
        private static bool fixInvalidMasterUponSaving = false;

        #endregion

        #region Native Methods

        /// <summary>
        /// Win32 GDI call; ImportStyle calls it on each font file it has just probed with a
        /// PrivateFontCollection.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "RemoveFontResourceEx", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int RemoveFontResourceEx(string lpszFilename, int fl, IntPtr pdv);

        #endregion

        #region Properties

        /// <summary>
        /// Returns the live dictionary instance. ValidateAndSortStyles replaces the instance, so a
        /// caller holding an earlier reference keeps the unfiltered one.
        /// </summary>
        public static Dictionary<string, Style> Styles
        {
            get
            {
                return styles;
            }
        }
       
        public static Dictionary<string, Style> GenericStyles
        {
            get
            {
                return genericStyles;
            }
        }

        public static Dictionary<string, Style> SelectableStyles
        {
            get
            {
                return selectableStyles;
            }
        }

        /// <summary>
        /// Returns the live list that LoadTemplates appends to; the field starts as null.
        /// </summary>
        public static List<Template> Templates
        {
            get
            {
                return templates;
            }
        }

        #endregion
        #region Event Helpers

        /// <summary>
        /// Runs only when the active presentation carries INVALID_LAYOUTS_TAG. For each slide it
        /// checks whether the slide's layout holds a shape named rendavoInvalidLayout and whether
        /// the slide itself holds one. A marked layout under an unmarked slide gets a slide hint
        /// box; a slide box under a layout that is no longer marked is deleted, because the layout
        /// has been corrected or replaced. Failures on one slide are ignored and the walk moves on;
        /// a failure outside the loop ends the pass quietly.
        /// </summary>
        private static void PowerPointHelpers_CommandBarsOnUpdate()
        {
            Microsoft.Office.Interop.PowerPoint.Presentation pptx = null;
            Tags tags = null;
            PageSetup pageSetup = null;
            Slides slds = null;

            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;
                tags = pptx.Tags;

                // This cheap tag read comes before any slide access, so presentations never marked
                // by FixInvalidMaster or DeleteMasters cost only one tag lookup per call.
                if (!string.IsNullOrWhiteSpace(tags[INVALID_LAYOUTS_TAG]))
                {
                    pageSetup = pptx.PageSetup;

                    slds = pptx.Slides;

                    foreach (Slide sld in slds)
                    {
                        Shapes shps = null;
                        dynamic lt = null;
                        Shapes ls = null;

                        try
                        {
                            shps = sld.Shapes;
                            lt = sld.CustomLayout;
                            ls = lt.Shapes;

                            bool foundLayout = false;
                            // Searches from the last shape down; AddShape appends new shapes to
                            // the end of the collection, so a marker added by this code is usually
                            // found in the first steps.
                            for (int i = ls.Count; i > 0; i--)
                            {
                                Shape shp = null;

                                try
                                {
                                    shp = ls[i];

                                    if (shp.Name == "rendavoInvalidLayout")
                                    {
                                        foundLayout = true;
                                        break;
                                    }
                                }
                                catch
                                {
                                    // Ignore.
                                }
                                finally
                                {
                                    if (shp != null)
                                        Marshal.ReleaseComObject(shp);
                                }
                            }

                            bool foundSlide = false;
                            for (int i = shps.Count; i > 0; i--)
                            {
                                Shape shp = null;

                                try
                                {
                                    shp = shps[i];
                                    if (shp.Name == "rendavoInvalidLayout")
                                    {
                                        foundSlide = true;

                                        // Marker on the slide but none on its layout: the layout
                                        // has been fixed or the slide moved to a valid layout, so
                                        // the stale warning is removed.
                                        if (!foundLayout)
                                            shp.Delete();

                                        break;
                                    }
                                }
                                catch
                                {
                                    // Ignore.
                                }
                                finally
                                {
                                    if (shp != null)
                                        Marshal.ReleaseComObject(shp);
                                }
                            }

                            // Covers slides added or reassigned onto a marked layout after the
                            // rebuild; they get the same full-width warning bar.
                            if (foundLayout && !foundSlide)
                                CreateSlideHintBox(shps, pageSetup);
                        }
                        catch
                        {
                            // Ignore.
                        }
                        finally
                        {
                            if (ls != null)
                                Marshal.ReleaseComObject(ls);

                            if (lt != null)
                                Marshal.ReleaseComObject(lt);

                            if (shps != null)
                                Marshal.ReleaseComObject(shps);

                            // Each iteration of foreach over Slides yields a new wrapper, so every
                            // slide is released in this finally even when the body threw.
                            Marshal.ReleaseComObject(sld);
                        }
                    }
                }
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (slds != null)
                    Marshal.ReleaseComObject(slds);

                if (pageSetup != null)
                    Marshal.ReleaseComObject(pageSetup);

                if (tags != null)
                    Marshal.ReleaseComObject(tags);

                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }
        }

        /// <summary>
        /// Clears the style tag when a styled presentation opens with a slide size that differs
        /// from the style's by one point or more in either dimension. Example: style 960 by 540,
        /// presentation 720 by 540; the width differs by 240, so STYLE_TAG is deleted. Styles whose
        /// width or height is 0 skip the size test. Errors are logged, not shown.
        /// </summary>
        private static void PptApp_PresentationOpen(Presentation Pres)
        {
            PageSetup pageSetup = null;
            Tags tags = null;

            try
            {
                Style style = StyleManager.GetStyle(Pres);
                if (style != null && style.SlideHeight != 0 && style.SlideWidth != 0)
                {
                    pageSetup = Pres.PageSetup;
                    if (Math.Abs(style.SlideWidth - pageSetup.SlideWidth) >= 1 || Math.Abs(style.SlideHeight - pageSetup.SlideHeight) >= 1)
                    {
                        // To prevent users from corrupting or breaking styles, we delete the style information and treat it as a generic presentation.
                        tags = Pres.Tags;
                        tags.Delete(StyleManager.STYLE_TAG);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);

                if (pageSetup != null)
                    Marshal.ReleaseComObject(pageSetup);
            }
        }

        /// <summary>
        /// Applies the template chosen in PptApp_PresentationBeforeSave after PowerPoint has
        /// written the file, because FixInvalidMaster reads the slides from the saved file on disk.
        /// It returns early when the feature is off, when the save comes from this code
        /// (FixInvalidMaster saves itself and would otherwise re-enter), in preview mode, when the
        /// presentation has no window, or when it has never been saved.
        /// </summary>
        private static void PptApp_PresentationSave(Presentation Pres)
        {
            try
            {
                if (!StyleManager.fixInvalidMasterUponSaving || PowerPointHelpers.SavingFromCode || PowerPointHelpers.IsPreviewMode(Pres) || !PowerPointHelpers.HasWindows(Pres) || Pres.Path == "")
                    return;

                // The field is non-null only when the user picked FixNow; it is cleared right
                // after use so a later save does not rebuild again.
                if (StyleManager.fixInvalidMasterTemplate != null)
                {
                    FixInvalidMaster(Pres, fixInvalidMasterTemplate);
                    fixInvalidMasterTemplate = null;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Runs before every user save. It first strips layouts that carry markers, then, if the
        /// feature is on and the file already has a path, compares the presentation to its style
        /// and lets the user decide through InvalidMasterForm. Saves started by this code, preview
        /// windows and presentations without windows are skipped entirely.
        /// </summary>
        private static void PptApp_PresentationBeforeSave(Presentation Pres, ref bool Cancel)
        {
            if (PowerPointHelpers.SavingFromCode || PowerPointHelpers.IsPreviewMode(Pres) || !PowerPointHelpers.HasWindows(Pres))
                return;

            // Runs before the enabled check, so layouts marked in an earlier rebuild are removed
            // before any user save, whatever the switch holds.
            RemoveInvalidLayouts(Pres);

            try
            {
                if (!StyleManager.fixInvalidMasterUponSaving || Pres.Path == "")
                    return;

                // Drops any choice left from an earlier save so a stale template is never applied
                // to this one.
                StyleManager.fixInvalidMasterTemplate = null;

                Style style = StyleManager.GetStyle(Pres);
                // Without designs or at least one template there is nothing to compare against or
                // rebuild from, so the save goes ahead unchecked.
                if (style == null || style.Designs == null || style.Templates == null || style.Templates.Count == 0)
                    return;

                Tags tags = null;

                try
                {
                    if (!CheckMaster(Pres, style))
                    {
                        tags = Pres.Tags;

                        InvalidMasterForm form = new InvalidMasterForm(style);
                        form.ShowDialog();
                        // FixNow lets the save run and stores the template for
                        // PptApp_PresentationSave. NoSave cancels the save and deletes the grace
                        // tag so the next save asks again. KeepSaving lets the save run and stamps
                        // the current time, which makes CheckMaster pass for the rest of the day.
                        // Any other result leaves Cancel as PowerPoint passed it.
                        switch (form.Result)
                        {
                            case InvalidMasterResult.FixNow:
                                Cancel = false;
                                StyleManager.fixInvalidMasterTemplate = form.Template;
                                break;
                            case InvalidMasterResult.NoSave:
                                Cancel = true;
                                tags.Delete(StyleManager.INVALID_MASTER_TAG);
                                break;
                            case InvalidMasterResult.KeepSaving:
                                Cancel = false;
                                tags.Add(StyleManager.INVALID_MASTER_TAG, DateTime.Now.ToString("o"));
                                break;
                        }
                        form.Dispose();
                    }
                }
                catch
                {
                    // Ignore.
                }
                finally
                {
                    if (tags != null)
                        Marshal.ReleaseComObject(tags);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Deletes every custom layout in every design that contains a shape named
        /// rendavoInvalidLayout, but only when INVALID_LAYOUTS_TAG is set. Layouts that survive
        /// their Delete call are counted, and the tag is rewritten with that count or removed when
        /// it is zero. All errors are swallowed.
        /// </summary>
        private static void RemoveInvalidLayouts(Presentation pptx)
        {
            Tags tags = null;
            Microsoft.Office.Interop.PowerPoint.Designs dss = null;

            try
            {
                tags = pptx.Tags;

                if (!string.IsNullOrWhiteSpace(tags[INVALID_LAYOUTS_TAG]))
                {
                    dss = pptx.Designs;

                    int count = 0;
                    foreach (Microsoft.Office.Interop.PowerPoint.Design ds in dss)
                    {
                        Master master = ds.SlideMaster;
                        CustomLayouts lays = master.CustomLayouts;

                        // Walks backwards so deleting layout i does not shift the indexes of
                        // layouts not yet visited.
                        for (int i = lays.Count; i > 0; i--)
                        {
                            dynamic lay = lays[i];
                            Shapes shps = lay.Shapes;

                            bool found = false;
                            // Only the marker shape name counts. Any layout carrying a shape named
                            // rendavoInvalidLayout is treated as one this add-in marked.
                            for (int j = shps.Count; j > 0; j--)
                            {
                                Shape shp = shps[j];
                                if (shp.Name == "rendavoInvalidLayout")
                                    found = true;

                                Marshal.ReleaseComObject(shp);

                                if (found)
                                    break;
                            }

                            if (found)
                            {
                                // Success is judged by the collection count rather than by the
                                // exception alone, so a Delete that throws, or one that returns
                                // without removing anything, is still counted as remaining.
                                int countBefore = lays.Count;
                                try
                                {
                                    lay.Delete();
                                }
                                catch
                                {
                                    // Ignore.
                                }
                                if (countBefore == lays.Count)
                                    count++;
                            }

                            Marshal.ReleaseComObject(shps);
                            Marshal.ReleaseComObject(lay);
                        }

                        Marshal.ReleaseComObject(lays);
                        Marshal.ReleaseComObject(master);
                        Marshal.ReleaseComObject(ds);
                    }

                    // Example: three marked layouts, one of which could not be deleted, leaves the
                    // tag at "1" and the command-bar handler keeps marking slides; with zero left
                    // the tag goes and that handler stops walking slides.
                    if (count > 0)
                        tags.Add(INVALID_LAYOUTS_TAG, count.ToString());
                    else
                        tags.Delete(INVALID_LAYOUTS_TAG);
                }
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (dss != null)
                    Marshal.ReleaseComObject(dss);

                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }
        }

        #endregion
        #region Hardening Helpers

        /// <summary>
        /// Returns false only when the presentation's designs and layouts don't match the style;
        /// any other outcome, including an unsaved file, an active grace day or an exception,
        /// returns true. It builds a map from design name to its layout names, reading the first
        /// design and first layout of each name only, then checks the rules listed below.
        /// Individual placeholders are not compared.
        /// </summary>
        public static bool CheckMaster(Presentation pptx, Style style, bool ignoreGracePeriod = false)
        {
            Tags tags = null;
            Microsoft.Office.Interop.PowerPoint.Designs dss = null;

            try
            {
                if (pptx.Path == "")
                    return true;

                if (!ignoreGracePeriod)
                {
                    tags = pptx.Tags;

                    DateTime value = DateTime.MinValue;
                    // A missing or blank tag fails to parse, so the check proceeds; RoundtripKind
                    // reads back the "o" format written by the KeepSaving branch.
                    if (DateTime.TryParse(tags[INVALID_MASTER_TAG], null, DateTimeStyles.RoundtripKind, out value))
                    {
                        // Compares calendar dates in local time. Example: KeepSaving chosen in the
                        // morning lets every save pass until midnight; the first save on the next
                        // day runs the full comparison again.
                        if (value.Date == DateTime.Now.Date)
                            return true;
                    }
                }

                // Designs are loaded on demand; an empty dictionary is treated like a missing one.
                if (style.Designs == null || style.Designs.Count == 0)
                    style.LoadDesigns();

                dss = pptx.Designs;
                Dictionary<string, Dictionary<string, bool>> designs = new Dictionary<string, Dictionary<string, bool>>();

                for (int i = 1; i <= dss.Count; i++)
                {
                    Microsoft.Office.Interop.PowerPoint.Design ds = null;
                    CustomLayouts lays = null;

                    try
                    {
                        ds = dss[i];

                        string name = ds.Name;

                        // A second design with the same name is skipped, so only the first one's
                        // layouts are compared.
                        if (!designs.ContainsKey(name))
                        {
                            lays = ds.SlideMaster.CustomLayouts;

                            Dictionary<string, bool> layouts = new Dictionary<string, bool>();
                            for (int n = 1; n <= lays.Count; n++)
                            {
                                dynamic customLayout = null;

                                try
                                {
                                    customLayout = lays[n];
                                    string lsName = customLayout.Name;
                                    if (!layouts.ContainsKey(lsName))
                                        layouts.Add(lsName, customLayout.Preserved == 0);
                                }
                                catch (Exception ex1)
                                {
                                    UiHelpers.LogError(ex1);
                                }
                                finally
                                {
                                    if (customLayout != null)
                                        Marshal.ReleaseComObject(customLayout);
                                }
                            }

                            designs.Add(name, layouts);
                        }
                    }
                    catch (Exception ex2)
                    {
                        UiHelpers.LogError(ex2);
                    }
                    finally
                    {
                        if (ds != null)
                            Marshal.ReleaseComObject(ds);
                    }
                }

                //
                // Check if designs and layouts match template.
                //

                // The following is not allowed:
                // - More designs in PPTX than template
                if (designs.Count == 0)
                    return false;

                // A design whose name is absent from the style makes the presentation invalid; an
                // empty map has already returned false above, which also covers a presentation
                // whose designs could not be read.
                if (designs.Any(d => !style.Designs.ContainsKey(d.Key)))
                    return false;

                // - More missing designs in PPTX than template
                if (style.Designs.Any(d => !d.Value.Optional && !designs.ContainsKey(d.Key)))
                    return false;

                // For each design: it must have at least one layout, every layout name must exist
                // in the style's design, and every style layout whose flag is false must be
                // present. Example: style design with Title (false) and Blank (true); a
                // presentation design holding only Title passes, one holding Title and an extra
                // Custom fails, one holding only Blank fails.
                foreach (KeyValuePair<string, Dictionary<string, bool>> d in designs)
                {
                    // - More layouts in PPTX than template
                    if (d.Value.Count == 0)
                        return false;

                    // Indexing style.Designs by d.Key cannot miss here, because the earlier test
                    // returned false for any unknown design name.
                    if (d.Value.Any(cl => !style.Designs[d.Key].CustomLayouts.ContainsKey(cl.Key)))
                        return false;

                    // - More missing layouts in PPTX than template
                    if (style.Designs[d.Key].CustomLayouts.Any(cl => !cl.Value && !d.Value.ContainsKey(cl.Key)))
                        return false;

                    // We do not check individual placeholders on layouts. It is therefore possible to modify placeholders on layouts without falling into the fix invalid master dialog.
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and execution falls through to the final true, so a failure
                // during the check never blocks a save.
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (dss != null)
                    Marshal.ReleaseComObject(dss);

                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }

            return true;
        }

        /// <summary>
        /// Rebuilds a presentation on a fresh copy of the template. The template is opened untitled
        /// and without a window, its layouts are preserved, its slides removed, and all slides of
        /// the saved file inserted; their foreign designs and layouts arrive after the template's
        /// own. Tags and sections are copied, every non-template layout that the style doesn't
        /// accept is marked, and slides are marked or reset. Only if every step finished is the
        /// original saved as a timestamped backup and the rebuilt copy saved over the original
        /// path; otherwise the copy is closed unsaved.
        /// </summary>
        public static void FixInvalidMaster(Presentation pptx, Template template)
        {
            if (template == null || template.Style == null || template.Style.Designs == null)
                return;

            Style style = template.Style;

            Presentations psps = null;
            Slides slds = null;
            Tags tags = null;
            SectionProperties sctns = null;
            string path = null;
            Presentation newPptx = null;
            PageSetup ps = null;
            Slides newSlds = null;
            SlideRange sldl = null;
            Microsoft.Office.Interop.PowerPoint.Designs dss = null;
            Tags newTags = null;
            SectionProperties newSctns = null;
            Progress progress = null;
            bool completed = false;

            try
            {
                progress = new Progress(false)
                {
                    Heading = resources.GetString("FixInvalidMaster_Progress_Heading"),
                    Title = resources.GetString("FixInvalidMaster_Progress_Title"),
                    Info = resources.GetString("FixInvalidMaster_Progress_Copy")
                };
                progress.SetPercentage(0);

                psps = PowerPointHelpers.PptApp.Presentations;
                // The arguments are ReadOnly false, Untitled true, WithWindow false, so the
                // template file itself stays untouched and the copy needs SaveAs.
                newPptx = psps.Open(template.Path, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                ps = newPptx.PageSetup;
                dss = newPptx.Designs;

                telteZo.Modules.Presentation.Presentation.OnAfterNewPresentation(newPptx, pptx);

                int countBefore = dss.Count;
                // lytsBefore[i - 1] keeps the layout count of template design i before any slides
                // are inserted; later loops use it and countBefore to tell template layouts from
                // those brought in by the slides.
                List<int> lytsBefore = new List<int>();
                foreach (Microsoft.Office.Interop.PowerPoint.Design ds in dss)
                {
                    Master msr = ds.SlideMaster;
                    CustomLayouts lays = msr.CustomLayouts;

                    lytsBefore.Add(lays.Count);

                    foreach (dynamic lay in lays)
                    {
                        try
                        {
                            // Marks every template layout as preserved so it stays in the copy
                            // even when no slide uses it after the template's own slides are
                            // deleted.
                            lay.Preserved = MsoTriState.msoTrue;
                        }
                        catch
                        {
                            // Ignore.
                        }
                        finally
                        {
                            Marshal.ReleaseComObject(lay);
                        }
                    }
                    Marshal.ReleaseComObject(lays);
                    Marshal.ReleaseComObject(msr);
                    Marshal.ReleaseComObject(ds);
                }

                newSlds = newPptx.Slides;
                sldl = newSlds.Range();
                // Deletes the template's sample slides so the copy ends up with only the user's
                // slides.
                sldl.Delete();

                progress.SetPercentage(5);

                slds = pptx.Slides;

                // InsertFromFile reads the file on disk, not the open window, which is why the
                // rebuild runs after the save. Arguments 0, 1 and -1 insert at the start, from the
                // first slide through the last; an empty presentation inserts nothing.
                if (slds.Count > 0)
                    newSlds.InsertFromFile(pptx.FullName, 0, 1, -1);

                progress.SetPercentage(50);

                // Captured before the finally block, which saves the backup and the rebuilt copy
                // relative to this path.
                path = pptx.FullName;

                try
                {
                    tags = pptx.Tags;
                    newTags = newPptx.Tags;
                    for (int i = 1; i <= tags.Count; i++)
                    {
                        string name = tags.Name(i);
                        string value = tags.Value(i);
                        // Every other tag is copied; the grace timestamp is dropped so the new
                        // file starts without one, and the style tag is rewritten with the
                        // template's style Id.
                        if (name != INVALID_MASTER_TAG && name != STYLE_TAG)
                            newTags.Add(name, value);
                    }
                    newTags.Add(STYLE_TAG, style.Id);
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }

                try
                {
                    sctns = pptx.SectionProperties;
                    newSctns = newPptx.SectionProperties;
                    for (int i = 1; i <= sctns.Count; i++)
                    {
                        string name = sctns.Name(i);
                        int sectionFirstSlide = sctns.FirstSlide(i);
                        // Sections are recreated by first-slide index. This works because
                        // InsertFromFile kept the slide order; example: a section starting at
                        // slide 4 in the original starts at slide 4 in the copy.
                        newSctns.AddBeforeSlide(sectionFirstSlide, name);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }

                int countLayouts = 0;
                for (int i = 1; i <= dss.Count; i++)
                {
                    Microsoft.Office.Interop.PowerPoint.Design ds = dss[i];
                    Master msr = ds.SlideMaster;
                    CustomLayouts lays = msr.CustomLayouts;
                    // Template designs skip their original layouts and only check ones added by
                    // the insert; designs past countBefore came with the slides and are checked
                    // from layout 1. Example: template designs with 11 and 5 layouts; after the
                    // insert design 1 has 13, so layouts 12 and 13 are checked, and an imported
                    // design 3 is checked in full.
                    for (int j = (i > countBefore ? 1 : lytsBefore[i - 1] + 1); j <= lays.Count; j++)
                    {
                        dynamic lay = lays[j];
                        
                        bool valid = false;
                        Design d;
                        if (style.Designs.TryGetValue(ds.Name, out d))
                            valid = d.CustomLayouts.TryGetValue(lay.Name, out valid) && valid;

                        if (!valid)
                        {
                            countLayouts++;

                            Shapes shps = lay.Shapes;
                            CreateLayoutHintBox(shps, ps);
                            Marshal.ReleaseComObject(shps);
                        }

                        Marshal.ReleaseComObject(lay);
                    }
                    Marshal.ReleaseComObject(lays);
                    Marshal.ReleaseComObject(msr);
                    Marshal.ReleaseComObject(ds);
                }

                // Example: three layouts marked gives the tag "3", which keeps
                // RemoveInvalidLayouts and the command-bar handler active for this file.
                if (countLayouts > 0)
                    newTags.Add(INVALID_LAYOUTS_TAG, countLayouts.ToString());

                // Fix individual slides.
                bool firstSlide = true;
                // The first slide gets the larger instruction box in addition to any slide marker,
                // so the user sees what happened on opening.
                foreach (Slide sld in newSlds)
                {
                    Shapes shps = sld.Shapes;

                    if (firstSlide)
                    {
                        firstSlide = false;
                        CreateFirstSlideHintBox(shps, ps);
                    }

                    dynamic l = sld.CustomLayout;
                    Microsoft.Office.Interop.PowerPoint.Design d = sld.Design;
                    bool valid = false;
                    Design dsn;
                    if (style.Designs.TryGetValue(d.Name, out dsn))
                        valid = dsn.CustomLayouts.TryGetValue(l.Name, out valid) && valid;

                    if (!valid)
                    {
                        // Objects that aren't a CustomLayout get -1, which never exceeds a layout
                        // count, so only the design index decides for them.
                        int index = l is CustomLayout ? l.Index : -1;
                        // Slides on an imported design, or on a layout added past the template's
                        // original count, get a red bar; other invalid slides keep their layout,
                        // and only when the fixInvalidMasterResetLayout setting is on is that same
                        // layout assigned to the slide again, with failures ignored.
                        if (d.Index > countBefore || index > lytsBefore[d.Index - 1])
                            CreateSlideHintBox(shps, ps);
                        else if (Settings.Read("fixInvalidMasterResetLayout", false))
                        {
                            try
                            {
                                sld.CustomLayout = l;
                            }
                            catch
                            {
                                // Ignore.
                            }
                        }
                    }
                    Marshal.ReleaseComObject(d);
                    Marshal.ReleaseComObject(l);
                    Marshal.ReleaseComObject(shps);
                    Marshal.ReleaseComObject(sld);
                }

                progress.SetPercentage(100);
                // Set only after every step succeeded; the finally block uses it to choose between
                // saving the copy over the original and discarding it.
                completed = true;
            }
            catch (Exception ex)
            {
                UiHelpers.ReportError(ex, EventLogEntryType.Warning);
            }
            finally
            {
                if (progress != null && progress.Visible)
                    progress.Close();

                if (sctns != null)
                    Marshal.ReleaseComObject(sctns);

                if (tags != null)
                    Marshal.ReleaseComObject(tags);

                if (slds != null)
                    Marshal.ReleaseComObject(slds);

                if (newSctns != null)
                    Marshal.ReleaseComObject(newSctns);

                if (newTags != null)
                    Marshal.ReleaseComObject(newTags);

                if (dss != null)
                    Marshal.ReleaseComObject(dss);

                if (sldl != null)
                    Marshal.ReleaseComObject(sldl);

                if (newSlds != null)
                    Marshal.ReleaseComObject(newSlds);

                if (ps != null)
                    Marshal.ReleaseComObject(ps);

                // Example: Deck.pptx is first saved as Deck_backup_ plus a yyyy-MM-dd_HH-mm-ss
                // timestamp, with the .pptx extension kept, which also moves the open original to
                // that name; the copy is then given a window and saved to the original path.
                // SavingFromCode stays true around both saves so the save handlers ignore them,
                // and the inner finally resets it even when a save throws.
                if (newPptx != null && completed)
                {
                    try
                    {
                        // Save a backup of the previous presentation.
                        PowerPointHelpers.SavingFromCode = true;
                        pptx.SaveAs(Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_backup_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) + Path.GetExtension(path)), PpSaveAsFileType.ppSaveAsDefault);
                        PowerPointHelpers.SavingFromCode = false;

                        // Make sure the last saved presentation has a visible window before saving.
                        newPptx.NewWindow();

                        // Save the new master.
                        PowerPointHelpers.SavingFromCode = true;
                        // Saving over the original path replaces the user's file with the rebuilt one.
                        // This happens only when every step of the rebuild completed.
                        newPptx.SaveAs(path, PpSaveAsFileType.ppSaveAsDefault);
                        PowerPointHelpers.SavingFromCode = false;
                    }
                    finally
                    {
                        PowerPointHelpers.SavingFromCode = false;
                    }

                    Marshal.ReleaseComObject(newPptx);
                }
                else if (newPptx != null)
                {
                    // An incomplete rebuild closes the copy without saving, leaving the original
                    // file as it was written by the user's save.
                    newPptx.Close();
                    Marshal.ReleaseComObject(newPptx);
                }

                if (psps != null)
                    Marshal.ReleaseComObject(psps);
            }
        }

        /// <summary>
        /// Adds a full-width bar 40 points high at the top of a layout, named rendavoInvalidLayout
        /// so RemoveInvalidLayouts and the command-bar handler can find it. Fill and text colors
        /// are written as BGR hex strings converted with base 16; text is centered, bold 12-point,
        /// with no extra paragraph spacing. Every sub-object is released after use.
        /// </summary>
        private static void CreateLayoutHintBox(Shapes shps, PageSetup ps)
        {
            Shape shp = shps.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, ps.SlideWidth, 40);
            shp.Name = "rendavoInvalidLayout";
            FillFormat fill = shp.Fill;
            fill.Solid();
            ColorFormat fillColor = fill.ForeColor;
            fillColor.RGB = Convert.ToInt32("0069EC", 16); // BGR
            LineFormat line = shp.Line;
            line.Visible = MsoTriState.msoFalse;

            TextFrame2 textFrame = shp.TextFrame2;
            textFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
            textFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;

            TextRange2 textRange = textFrame.TextRange;
            textRange.Text = resources.GetString("FixInvalidMaster_InvalidLayout_Master");
            Font2 font = textRange.Font;
            font.Size = 12;
            font.Name = "Segoe UI";
            font.Bold = MsoTriState.msoTrue;
            Microsoft.Office.Core.FillFormat fontFill = font.Fill;
            Microsoft.Office.Core.ColorFormat fontColor = fontFill.ForeColor;
            fontColor.RGB = Convert.ToInt32("000000", 16); // BGR

            Microsoft.Office.Core.ParagraphFormat2 paragraph = textRange.ParagraphFormat;
            paragraph.Alignment = MsoParagraphAlignment.msoAlignCenter;
            paragraph.LineRuleAfter = MsoTriState.msoFalse;
            paragraph.LineRuleBefore = MsoTriState.msoFalse;
            paragraph.LineRuleWithin = MsoTriState.msoTrue;
            paragraph.SpaceAfter = 0;
            paragraph.SpaceBefore = 0;
            paragraph.SpaceWithin = 1;

            Marshal.ReleaseComObject(paragraph);

            Marshal.ReleaseComObject(fontColor);
            Marshal.ReleaseComObject(fontFill);
            Marshal.ReleaseComObject(font);
            Marshal.ReleaseComObject(textRange);
            Marshal.ReleaseComObject(textFrame);

            Marshal.ReleaseComObject(line);
            Marshal.ReleaseComObject(fillColor);
            Marshal.ReleaseComObject(fill);
            Marshal.ReleaseComObject(shp);
        }

        /// <summary>
        /// Same 40-point top bar and the same rendavoInvalidLayout name as the layout version, but
        /// placed on a slide with its own fill, white text and the slide-level message.
        /// </summary>
        private static void CreateSlideHintBox(Shapes shps, PageSetup ps)
        {
            Shape shp = shps.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, ps.SlideWidth, 40);
            shp.Name = "rendavoInvalidLayout";
            FillFormat fill = shp.Fill;
            fill.Solid();
            ColorFormat fillColor = fill.ForeColor;
            fillColor.RGB = Convert.ToInt32("262AC0", 16); // BGR
            LineFormat line = shp.Line;
            line.Visible = MsoTriState.msoFalse;

            TextFrame2 textFrame = shp.TextFrame2;
            textFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
            textFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;

            TextRange2 textRange = textFrame.TextRange;
            textRange.Text = resources.GetString("FixInvalidMaster_InvalidLayout");
            Font2 font = textRange.Font;
            font.Size = 12;
            font.Name = "Segoe UI";
            font.Bold = MsoTriState.msoTrue;
            Microsoft.Office.Core.FillFormat fontFill = font.Fill;
            Microsoft.Office.Core.ColorFormat fontColor = fontFill.ForeColor;
            fontColor.RGB = Convert.ToInt32("FFFFFF", 16); // BGR

            Microsoft.Office.Core.ParagraphFormat2 paragraph = textRange.ParagraphFormat;
            paragraph.Alignment = MsoParagraphAlignment.msoAlignCenter;
            paragraph.LineRuleAfter = MsoTriState.msoFalse;
            paragraph.LineRuleBefore = MsoTriState.msoFalse;
            paragraph.LineRuleWithin = MsoTriState.msoTrue;
            paragraph.SpaceAfter = 0;
            paragraph.SpaceBefore = 0;
            paragraph.SpaceWithin = 1;

            Marshal.ReleaseComObject(paragraph);

            Marshal.ReleaseComObject(fontColor);
            Marshal.ReleaseComObject(fontFill);
            Marshal.ReleaseComObject(font);
            Marshal.ReleaseComObject(textRange);
            Marshal.ReleaseComObject(textFrame);

            Marshal.ReleaseComObject(line);
            Marshal.ReleaseComObject(fillColor);
            Marshal.ReleaseComObject(fill);
            Marshal.ReleaseComObject(shp);
        }

        /// <summary>
        /// Adds the instruction box across the full width and vertically centered: top is half the
        /// slide height minus 40 with an initial height of 80. Example: a 540-point slide gives top
        /// 230, before AutoSize grows the shape to fit the text. It is named
        /// rendavoFixInvalidMaster, so the marker searches never match it; deleteMasters switches
        /// to the text for the design deletion flow.
        /// </summary>
        private static void CreateFirstSlideHintBox(Shapes shps, PageSetup ps, bool deleteMasters = false)
        {
            Shape shp = shps.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, ps.SlideHeight / 2 - 40, ps.SlideWidth, 80);
            shp.Name = "rendavoFixInvalidMaster";
            FillFormat fill = shp.Fill;
            fill.Solid();
            ColorFormat fillColor = fill.ForeColor;
            fillColor.RGB = Convert.ToInt32("262AC0", 16); // BGR
            LineFormat line = shp.Line;
            line.Visible = MsoTriState.msoFalse;

            TextFrame2 textFrame = shp.TextFrame2;
            textFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
            textFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            textFrame.AutoSize = MsoAutoSize.msoAutoSizeShapeToFitText;
            textFrame.MarginLeft = 10;
            textFrame.MarginRight = 10;
            textFrame.MarginTop = 10;
            textFrame.MarginBottom = 10;

            TextRange2 textRange = textFrame.TextRange;
            textRange.Text = deleteMasters ? resources.GetString("DeleteMasters_Instructions") : resources.GetString("FixInvalidMaster_Instructions");
            Font2 font = textRange.Font;
            font.Size = 12;
            font.Name = "Segoe UI";
            font.Bold = MsoTriState.msoTrue;
            Microsoft.Office.Core.FillFormat fontFill = font.Fill;
            Microsoft.Office.Core.ColorFormat fontColor = fontFill.ForeColor;
            fontColor.RGB = Convert.ToInt32("FFFFFF", 16); // BGR

            Microsoft.Office.Core.ParagraphFormat2 paragraph = textRange.ParagraphFormat;
            paragraph.Alignment = MsoParagraphAlignment.msoAlignLeft;
            paragraph.LineRuleAfter = MsoTriState.msoFalse;
            paragraph.LineRuleBefore = MsoTriState.msoFalse;
            paragraph.LineRuleWithin = MsoTriState.msoTrue;
            paragraph.SpaceAfter = 3;
            paragraph.SpaceBefore = 0;
            paragraph.SpaceWithin = 1;

            Marshal.ReleaseComObject(paragraph);

            Marshal.ReleaseComObject(fontColor);
            Marshal.ReleaseComObject(fontFill);
            Marshal.ReleaseComObject(font);
            Marshal.ReleaseComObject(textRange);
            Marshal.ReleaseComObject(textFrame);

            Marshal.ReleaseComObject(line);
            Marshal.ReleaseComObject(fillColor);
            Marshal.ReleaseComObject(fill);
            Marshal.ReleaseComObject(shp);
        }

        /// <summary>
        /// Deletes the designs at the given one-based indexes from the active presentation. It
        /// first saves a timestamped copy next to the file and opens that copy, so the state before
        /// deletion stays available. Remaining layouts past each design's recorded count get marker
        /// bars, the first slide gets the instruction box, and slides on designs or layouts beyond
        /// the recorded counts get slide bars. The active file is then saved in place with
        /// SavingFromCode set. Nothing happens for an empty list, an incomplete download or no
        /// active presentation.
        /// </summary>
        public static void DeleteMasters(List<int> indices)
        {
            if (!PartialDownloadHelpers.IsFullyDownloaded(null, false))
                return;

            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            if (indices.Count == 0)
                return;

            Presentations psps = null;
            Presentation newPptx = null;
            Presentation pptx = null;
            Microsoft.Office.Interop.PowerPoint.Designs dss = null;
            Tags tags = null;
            Slides slds = null;
            PageSetup ps = null;

            try
            {
                psps = PowerPointHelpers.PptApp.Presentations;
                pptx = PowerPointHelpers.PptApp.ActivePresentation;

                // Create backup.
                string path = pptx.FullName;
                string backupPath = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_backup_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) + Path.GetExtension(path));
                // SaveCopyAs writes the backup without changing the active presentation's own
                // path, unlike the SaveAs used in FixInvalidMaster.
                PowerPointHelpers.SaveCopyAs(pptx, backupPath, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed, MsoTriState.msoFalse);

                // Open the backup.
                newPptx = psps.Open(backupPath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

                dss = pptx.Designs;
                tags = pptx.Tags;
                slds = pptx.Slides;
                ps = pptx.PageSetup;

                int countBefore = dss.Count;
                // Records each design's layout count before deletion so the later loops can tell
                // which layouts and slides lie beyond those counts.
                List<int> lytsBefore = new List<int>();
                foreach (Microsoft.Office.Interop.PowerPoint.Design ds in dss)
                {
                    Master msr = ds.SlideMaster;
                    CustomLayouts lays = msr.CustomLayouts;
                    lytsBefore.Add(lays.Count);
                    Marshal.ReleaseComObject(lays);
                    Marshal.ReleaseComObject(msr);
                    Marshal.ReleaseComObject(ds);
                }

                // Deletes from the highest index down so earlier deletions don't renumber designs
                // still to be visited, and RemoveAt keeps lytsBefore aligned with the remaining
                // designs. Example: four designs and indices {1, 3} deletes 3 then 1, turning
                // counts [a, b, c, d] into [b, d]. Indexes that match no design are ignored, and a
                // duplicate index has no extra effect.
                for (int i = dss.Count; i > 0; i--)
                {
                    if (indices.Contains(i))
                    {
                        Microsoft.Office.Interop.PowerPoint.Design ds = dss[i];
                        ds.Delete();
                        lytsBefore.RemoveAt(i - 1);
                        Marshal.ReleaseComObject(ds);
                    }
                }

                int countLayouts = 0;
                for (int i = 1; i <= dss.Count; i++)
                {
                    Microsoft.Office.Interop.PowerPoint.Design ds = dss[i];
                    Master msr = ds.SlideMaster;
                    CustomLayouts lays = msr.CustomLayouts;
                    for (int j = (lytsBefore[i - 1] + 1); j <= lays.Count; j++)
                    {
                        countLayouts++;
                        dynamic lay = lays[j];

                        Shapes shps = lay.Shapes;
                        CreateLayoutHintBox(shps, ps);
                        Marshal.ReleaseComObject(shps);

                        Marshal.ReleaseComObject(lay);
                    }
                    Marshal.ReleaseComObject(lays);
                    Marshal.ReleaseComObject(msr);
                    Marshal.ReleaseComObject(ds);
                }

                if (countLayouts > 0)
                    tags.Add(INVALID_LAYOUTS_TAG, countLayouts.ToString());

                // Fix individual slides.
                bool firstSlide = true;
                foreach (Slide sld in slds)
                {
                    Shapes shps = sld.Shapes;

                    if (firstSlide)
                    {
                        firstSlide = false;
                        CreateFirstSlideHintBox(shps, ps, true);
                    }

                    dynamic l = sld.CustomLayout;
                    int index = l is CustomLayout ? l.Index : -1;
                    Microsoft.Office.Interop.PowerPoint.Design d = sld.Design;

                    // Same test as in FixInvalidMaster, using d.Index - 1 into the shrunken
                    // lytsBefore and the design count recorded before deletion.
                    if (d.Index > countBefore || index > lytsBefore[d.Index - 1])
                        CreateSlideHintBox(shps, ps);
                    else if (Settings.Read("fixInvalidMasterResetLayout", false))
                    {
                        // It still throws an error if the layout belongs to a design that has been deleted ("The specified Custom Layout could not be found").
                        try
                        {
                            sld.CustomLayout = l;
                        }
                        catch
                        {
                            // Ignore.
                        }
                    }

                    Marshal.ReleaseComObject(d);
                    Marshal.ReleaseComObject(l);
                    Marshal.ReleaseComObject(shps);
                    Marshal.ReleaseComObject(sld);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (ps != null)
                    Marshal.ReleaseComObject(ps);

                if (slds != null)
                    Marshal.ReleaseComObject(slds);

                if (tags != null)
                    Marshal.ReleaseComObject(tags);

                if (dss != null)
                    Marshal.ReleaseComObject(dss);

                // Shows the backup copy in its own window once the work is done.
                if (newPptx != null)
                { 
                    // Show the backup in a window.
                    newPptx.NewWindow();

                    Marshal.ReleaseComObject(newPptx);
                }

                // Saves the active presentation with SavingFromCode set so the save handlers skip
                // it, then activates its first window.
                if (pptx != null)
                {
                    DocumentWindow newWindow = null;

                    try
                    {
                        PowerPointHelpers.SavingFromCode = true;
                        pptx.Save();
                        PowerPointHelpers.SavingFromCode = false;

                        // Activate window to prevent the slide size dialog from appearing.
                        newWindow = pptx.Windows[1];
                        newWindow.Activate();
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        PowerPointHelpers.SavingFromCode = false;

                        if (newWindow != null)
                            Marshal.ReleaseComObject(newWindow);

                        Marshal.ReleaseComObject(pptx);
                    }
                }

                if (psps != null)
                    Marshal.ReleaseComObject(psps);
            }
        }

        /// <summary>
        /// Moves every slide whose layout has the same name as the given layout onto the first
        /// CustomLayout found in cls, then deletes the given layout. Matching is by name, so slides
        /// on another layout with that name move too. If cls holds no CustomLayout, nothing
        /// changes; any error stops the method silently.
        /// </summary>
        private static void DeleteLayout(Slides slds, CustomLayouts cls, object layout)
        {
            try
            {
                dynamic lt = layout;
                string name = lt.Name;

                CustomLayout replace = null;
                // Non-CustomLayout items are released as they are skipped; the first match is kept
                // and released after the slides have been moved.
                for (int i = 1; i <= cls.Count; i++)
                {
                    object l = cls[i];
                    if (l is CustomLayout)
                    {
                        replace = l as CustomLayout;
                        break;
                    }
                    else
                        Marshal.ReleaseComObject(l);
                }

                // Replace layout on all slides.
                if (replace != null)
                {
                    foreach (Slide sld in slds)
                    {
                        dynamic l = sld.CustomLayout;
                        if (name == l.Name)
                            sld.CustomLayout = replace;
                        Marshal.ReleaseComObject(l);
                        Marshal.ReleaseComObject(sld);
                    }

                    Marshal.ReleaseComObject(replace);

                    // Delete invalid layout.
                    lt.Delete();
                }
            }
            catch
            {
                // Ignore.
            }
        }

        #endregion
        #region Styling Helpers

        /// <summary>
        /// Loads the customization style definitions with user set to false; a missing file yields
        /// null and LoadStyles does nothing.
        /// </summary>
        private static void LoadCustomizationStyles()
        {
            SafeXmlDocument xDoc = FileHelpers.LoadXmlDocument(Paths.Customization + STYLES_XML);
            LoadStyles(xDoc, false);
        }

        /// <summary>
        /// The order matters: styles must be loaded before LoadTemplates can resolve each
        /// template's styleId, LinkStyles needs both, and ValidateAndSortStyles relies on the
        /// linked templates when it drops styles that have none.
        /// </summary>
        private static void LoadUserStyles()
        {
            SafeXmlDocument xDoc = FileHelpers.LoadXmlDocument(Paths.User + "Templates.xml");
            LoadStyles(xDoc, true);
            LoadTemplates(xDoc);
            LinkStyles();
            ValidateAndSortStyles();
        }

        private static void LoadTemplates(SafeXmlDocument xDoc)
        {
            if (xDoc != null)
            {
                foreach (XmlElement xTemplate in xDoc.SelectNodes("/rendavo/templates/template").OfType<XmlElement>())
                {
                    try
                    {
                        // FirstOrDefault over key-value pairs returns a default pair whose Value
                        // is null when no Id matches, so templates of unknown styles are skipped;
                        // other errors are logged per template.
                        Style style = StyleManager.Styles.FirstOrDefault(s => s.Key == xTemplate.GetAttribute("styleId")).Value;
                        if (style != null)
                        {
                            Template template = new Template(style, xTemplate, true);
                            templates.Add(template);
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Reads each style element into the three dictionaries. User styles are sorted by their
        /// name attribute, while customization styles keep document order. An Arabic style is added
        /// only when an Arabic input language is installed; the single | evaluates both sides,
        /// which changes nothing here. Duplicate Ids keep the first style, and elements whose Style
        /// constructor throws are skipped silently.
        /// </summary>
        private static void LoadStyles(SafeXmlDocument xDoc, bool user)
        {
            if (xDoc != null)
            {
                IEnumerable<XmlElement> nodes = xDoc.SelectNodes("/rendavo/styles/style").OfType<XmlElement>();
                if (user)
                    nodes = nodes.OrderBy(x => x.GetAttribute("name"));

                bool arabicSupported = OsHelpers.IsArabicInputLanguageInstalled();

                foreach (XmlElement xStyle in nodes)
                {
                    try
                    {
                        Style style = new Style(xStyle, user);
                        if (!style.Arabic | arabicSupported)
                        {
                            if (!Styles.ContainsKey(style.Id))
                                Styles.Add(style.Id, style);

                            if (style.Generic && !genericStyles.ContainsKey(style.Id))
                                genericStyles.Add(style.Id, style);

                            // A style lands in the selectable set only when it is neither
                            // TemplateOnly nor Hidden, even though it still goes into Styles.
                            if (!style.TemplateOnly && !style.Hidden && !selectableStyles.ContainsKey(style.Id))
                                selectableStyles.Add(style.Id, style);
                        }
                    }
                    catch
                    {
                        // Ignore.
                    }
                }
            }
        }

        /// <summary>
        /// Resolves each ParentId first against Id and then against OldId, so packages that name a
        /// parent by its older identifier still link. Then each style gets the templates whose
        /// Style.Id equals its own Id.
        /// </summary>
        private static void LinkStyles()
        {
            foreach (Style style in Styles.Values)
            {
                // Link current style with parent style.
                if (!string.IsNullOrWhiteSpace(style.ParentId))
                {
                    style.ParentStyle = Styles.Values.FirstOrDefault(s => s.Id == style.ParentId);
                    if (style.ParentStyle == null)
                        style.ParentStyle = Styles.Values.FirstOrDefault(s => s.OldId == style.ParentId);
                }
                
                // Link current style with template files.
                style.Templates.AddRange(Templates.Where(t => t.Style.Id == style.Id));
            }
        }

        /// <summary>
        /// Replaces each dictionary with a filtered copy built by ValidateStyles, so any reference
        /// taken before this call keeps the unfiltered set.
        /// </summary>
        private static void ValidateAndSortStyles()
        {
            genericStyles = ValidateStyles(genericStyles);
            styles = ValidateStyles(styles);
            selectableStyles = ValidateStyles(selectableStyles);
        }

        /// <summary>
        /// Keeps a style only when its path exists and it is either hidden or has at least one
        /// template. Example: a visible style with no template file is dropped, while a hidden one
        /// without templates is kept.
        /// </summary>
        private static Dictionary<string, Style> ValidateStyles(Dictionary<string, Style> styles)
        {
            return styles.Where(kvp => kvp.Value.PathExists && (kvp.Value.Hidden || kvp.Value.Templates.Count > 0)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        /// <summary>
        /// Resolves the style of the active presentation; returns null when there is none or when
        /// the lookup throws.
        /// </summary>
        public static Style GetStyle(bool hidden = false)
        {
            Presentation pptx = null;
            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;
                return GetStyle(pptx, hidden);
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }

            return null;
        }

        /// <summary>
        /// Walks up from any PowerPoint object to its presentation and falls back to the active
        /// presentation when none is found.
        /// </summary>
        public static Style GetStyle(dynamic obj, bool hidden = false)
        {
            Presentation pptx = null;

            try
            {
                pptx = PowerPointHelpers.FindAncestor<Presentation>(obj);

                if (pptx == null)
                    pptx = PowerPointHelpers.PptApp.ActivePresentation;

                return GetStyle(pptx, hidden);
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }

            return null;
        }

        /// <summary>
        /// Reads both tags, then looks up STYLE_TAG by Id and STYLE_TAG_OLD by OldId. The style's
        /// Hidden flag must equal hidden exactly, so the default finds only visible styles and true
        /// finds only hidden ones. A presentation whose tags cannot be read gives null.
        /// </summary>
        public static Style GetStyle(Presentation pptx, bool hidden = false)
        {
            Tags tags = null;
            string tag = null;
            string oldTag = null;

            try
            {
                tags = pptx.Tags;
                tag = tags[STYLE_TAG];
                oldTag = tags[STYLE_TAG_OLD];
            }
            catch
            {
                // Ignore.
                return null;
            }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }

            if (!string.IsNullOrWhiteSpace(tag))
            {
                Style style = Styles.Values.FirstOrDefault(s => s.Id == tag && s.Hidden == hidden);
                if (style != null)
                    return style;
            }

            if (!string.IsNullOrWhiteSpace(oldTag))
            {
                Style style = Styles.Values.FirstOrDefault(s => s.OldId == oldTag && s.Hidden == hidden);
                if (style != null)
                    return style;
            }

            return null;
        }

        public static Style GetStyle(DocumentWindow wnd)
        {
            Presentation pptx = null;

            try
            {
                pptx = wnd.Presentation;
                return GetStyle(pptx);
            }
            catch
            {
                // Ignore.
                return null;
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }
        }

        /// <summary>
        /// Returns the layout Id of the slide in the active window according to its style, or an
        /// empty string for a null window, a presentation without a style or any error.
        /// </summary>
        public static string GetLayoutId(DocumentWindow wnd)
        {
            if (wnd == null)
                return "";

            View v = null;
            Slide sld = null;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                v = wnd.View;
                sld = v.Slide;
                Style style = GetStyle(wnd);
                if (style != null)
                    return style.GetLayoutId(sld);
                else
                    return "";
            }
            catch
            {
                return "";
            }
            finally
            {
                if (sld != null)
                    Marshal.ReleaseComObject(sld);

                if (v != null)
                    Marshal.ReleaseComObject(v);
            }
        }

        /// <summary>
        /// Resolves the style through the slide's parent presentation and never prompts; without a
        /// style the result is an empty string.
        /// </summary>
        public static string GetLayoutId(Slide sld)
        {
            Presentation pptx = null;

            try
            {
                pptx = sld.Parent;
                Style style = GetStyle(pptx);
                if (style != null)
                    return style.GetLayoutId(sld);
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }

            return "";
        }

        /// <summary>
        /// Like the window overload but may prompt: when select is true and the active presentation
        /// has no style, SelectStyle runs and its choice is tagged on the presentation before the
        /// Id is read.
        /// </summary>
        public static string GetLayoutId(bool select = true)
        {
            DocumentWindow wnd = null;
            View v = null;
            Slide sld = null;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                v = wnd.View;
                sld = v.Slide;
                Style style = GetStyle();
                if (style == null && select)
                    style = SelectStyle();
                if (style != null)
                    return style.GetLayoutId(sld);
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (sld != null)
                    Marshal.ReleaseComObject(sld);

                if (v != null)
                    Marshal.ReleaseComObject(v);

                if (wnd != null)
                    Marshal.ReleaseComObject(wnd);
            }

            return "";
        }

        /// <summary>
        /// Unlike GetLayoutId(Slide), this overload always opens SelectStyle when the slide's
        /// presentation has no style.
        /// </summary>
        public static Layout GetLayout(Slide sld)
        {
            Presentation pptx = null;

            try
            {
                pptx = sld.Parent;
                Style style = GetStyle(pptx);
                if (style == null)
                    style = SelectStyle();
                if (style != null)
                    return style.GetLayout(sld);
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }

            return null;
        }

        public static Layout GetLayout(bool select = true)
        {
            DocumentWindow wnd = null;
            View v = null;
            Slide sld = null;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                v = wnd.View;
                sld = v.Slide;
                Style style = GetStyle();
                if (style == null && select)
                    style = SelectStyle();
                if (style != null)
                    return style.GetLayout(sld);
            }
            catch
            {
                return null;
            }
            finally
            {
                if (sld != null)
                    Marshal.ReleaseComObject(sld);

                if (v != null)
                    Marshal.ReleaseComObject(v);

                if (wnd != null)
                    Marshal.ReleaseComObject(wnd);
            }

            return null;
        }

        /// <summary>
        /// Deletes both the current and the older style tag, after which GetStyle returns null for
        /// this presentation.
        /// </summary>
        public static void RemoveStyle()
        {
            if (!PowerPointHelpers.HasActivePresentation(false, true))
                return;

            Presentation pptx = PowerPointHelpers.PptApp.ActivePresentation;
            Tags tags = pptx.Tags;
            tags.Delete(STYLE_TAG); // New value.
            tags.Delete(STYLE_TAG_OLD); // Old value.
            Marshal.ReleaseComObject(tags);
            Marshal.ReleaseComObject(pptx);
        }

        /// <summary>
        /// Writes the style Id under STYLE_TAG on the active presentation; failures are logged and
        /// the presentation wrapper is released either way.
        /// </summary>
        public static void SetStyle(Style style)
        {
            if (!PowerPointHelpers.HasActivePresentation(false, true))
                return;

            Presentation pptx = PowerPointHelpers.PptApp.ActivePresentation;
            Tags tags = null;
            try
            {
                tags = pptx.Tags;
                tags.Add(STYLE_TAG, style.Id);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }
            Marshal.ReleaseComObject(pptx);
        }

        /// <summary>
        /// Reloads styles through Initialize, then picks one. When exactly one selectable style
        /// exists and the active presentation has no hidden style, it is applied without asking;
        /// otherwise the dialog's focused node supplies the style. Either way the ribbon and the
        /// color bar are invalidated so they show the new style. Cancelling returns null and leaves
        /// the tags alone.
        /// </summary>
        public static Style SelectStyle()
        {
            Initialize();

            if (SelectableStyles.Count() == 1 && GetStyle(true) == null)
            {
                Style style = SelectableStyles.First().Value;
                SetStyle(style);
                RibbonManager.Invalidate();
                TaskPaneManager.InvalidateCurrentColorBar();
                return style;
            }

            using (SelectStyleForm form = new SelectStyleForm())
            {
                PowerPointHelpers.CenterForm(form);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Style style = (Style)form.StylesTree.FocusedNode.Tag;
                    SetStyle(style);
                    RibbonManager.Invalidate();
                    TaskPaneManager.InvalidateCurrentColorBar();
                    return style;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the active presentation's visible style, prompting only when it has none.
        /// </summary>
        public static Style GetOrSelectStyle()
        {
            return StyleManager.GetStyle() ?? StyleManager.SelectStyle();
        }

        /// <summary>
        /// Tests whether path resolves to a location under baseFolder. The base is made absolute
        /// and given exactly one trailing backslash, so a sibling such as Styles2 does not pass for
        /// Styles. Example: base C:\U\Styles and path C:\U\Styles\..\x resolve to C:\U\x, which
        /// fails. An empty base means the current directory, and comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd('\\', '/') + @"\";
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lets the user pick packages, reads every entry named Style.xml in each zip, validates
        /// it, and merges it into the user Templates.xml. A Style.xml at the package root replaces
        /// an existing style's templates and extracts the other entries into the templates folder;
        /// one inside a folder is extracted under the user Styles folder, with fonts checked and
        /// the style element fixed. The XML is saved after each imported style, and Initialize runs
        /// once at the end if anything succeeded. Returns the number of styles imported.
        /// </summary>
        public static int ImportStyle()
        {
            List<string> addedStyles = new List<string>();
            int successful = 0;
            int found = 0;
            using (OpenFileDialog form = new OpenFileDialog())
            {
                form.CheckFileExists = true;
                form.Filter = resources.GetString("ImportStyle_Filter");
                form.Title = resources.GetString("ImportStyle_Title");
                form.Multiselect = true;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Starts from the existing user file, or an empty rendavo root, and makes sure
                    // both the styles and templates containers exist before anything is appended.
                    SafeXmlDocument xDoc = FileHelpers.LoadXmlDocument(Paths.User + "Templates.xml");
                    if (xDoc == null)
                    {
                        xDoc = new SafeXmlDocument();
                        XmlElement xDocMain;
                        xDocMain = (XmlElement)xDoc.CreateElement("rendavo");
                        xDoc.AppendChild(xDocMain);
                    }

                    XmlElement xStyles = (XmlElement)xDoc.SelectSingleNode("/rendavo/styles");
                    if (xStyles == null)
                    {
                        xStyles = xDoc.CreateElement("styles");
                        xDoc.DocumentElement.AppendChild(xStyles);
                    }
                    XmlElement xTemplates = (XmlElement)xDoc.SelectSingleNode("/rendavo/templates");
                    if (xTemplates == null)
                    {
                        xTemplates = xDoc.CreateElement("templates");
                        xDoc.DocumentElement.AppendChild(xTemplates);
                    }

                    Progress p = null;

                    try
                    {
                        int countPackages = form.FileNames.Length;
                        // Each package gets an integer share of 100 progress points. Example:
                        // three packages give 33 each, so the bar ends at 99.
                        int barIncrement = 100 / countPackages;
                        p = new Progress(false);
                        p.Heading = Resources.Styles.StyleManager.ImportStyle_Progress_Heading;
                        p.Info = string.Format(Resources.Styles.StyleManager.ImportStyle_Progress_Info, 0, countPackages);
                        p.Title = Resources.Styles.StyleManager.ImportStyle_Progress_Title;
                        p.StartPosition = FormStartPosition.Manual;

                        PowerPointHelpers.CenterForm(p);
                        p.Show();
                        System.Windows.Forms.Application.DoEvents();

                        for (int n = 0; n < countPackages; n++)
                        {
                            string path = form.FileNames[n];

                            p.Info = string.Format(Resources.Styles.StyleManager.ImportStyle_Progress_Info, n, countPackages);
                            p.SetPercentage(n, countPackages);

                            // Only files whose extension is exactly ".rendavo" are opened,
                            // matched case-sensitively. Any other selected file is reported as an
                            // invalid package.
                            if (path.EndsWith(".rendavo", StringComparison.Ordinal) && File.Exists(path))
                            {
                                int styles = 0;
                                int duplicates = 0;
                                int invalids = 0;

                                try
                                {
                                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                                    // Opening a file that is not a valid zip throws, which the
                                    // outer catch reports as an invalid package before moving to
                                    // the next file.
                                    using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Read))
                                    {
                                        // Each entry named exactly Style.xml, in any folder, is
                                        // one style. Example: a share of 33 and two such entries
                                        // give 16 points per style. A package with no Style.xml
                                        // divides by zero here, which the outer catch reports as
                                        // an invalid zip.
                                        List<ZipArchiveEntry> entries = zip.Entries.Where(e => e.Name == "Style.xml").ToList();
                                        int barIncrementFile = barIncrement / entries.Count;
                                        foreach (ZipArchiveEntry entry in entries)
                                        {
                                            found++;
                                            SafeXmlDocument xDocPackage = null;
                                            try
                                            {
                                                xDocPackage = new SafeXmlDocument();
                                                using (var md5styleXml = entry.Open())
                                                { 
                                                    xDocPackage.Load(md5styleXml);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                UiHelpers.LogError(ex);
                                                UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_InvalidStyle"), entry.FullName), FormLocation.Center, false);
                                                invalids++;
                                                p.Increment(barIncrementFile);
                                                continue;
                                            }

                                            // An Id that is blank or resolves outside the user
                                            // Styles folder, such as one containing a
                                            // parent-folder step, is rejected as invalid before
                                            // any file is touched.
                                            XmlElement xStylePackage = (XmlElement)xDocPackage.SelectSingleNode("/rendavo/styles/style");
                                            string styleId = xStylePackage.GetAttribute("id");
                                            string styleName = xStylePackage.GetAttribute("name");
                                            string styleParentId = xStylePackage.GetAttribute("parentId");

                                            if (string.IsNullOrWhiteSpace(styleId) || !IsInsideFolder(Path.Combine(Paths.User, "Styles"), Path.Combine(Paths.User, "Styles", styleId)))
                                            {
                                                UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_InvalidStyle"), entry.FullName), FormLocation.Center, false);
                                                invalids++;
                                                p.Increment(barIncrementFile);
                                                continue;
                                            }

                                            styles++;

                                            //
                                            // First check if style exists with same id.
                                            //

                                            Style existingStyle;

                                            // A style whose parent is not loaded is refused and
                                            // counted with the duplicates.
                                            if (!string.IsNullOrWhiteSpace(styleParentId) && !Styles.TryGetValue(styleParentId, out existingStyle))
                                            {
                                                UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_MissingParentStyle"), styleName), FormLocation.Center, false);
                                                duplicates++;
                                                p.Increment(barIncrementFile);
                                                continue;
                                            }

                                            // An existing user style is replaced only after the
                                            // user confirms; a customization style with the same
                                            // Id is never overwritten.
                                            if (Styles.TryGetValue(styleId, out existingStyle))
                                            {
                                                //
                                                // Match found.
                                                //
                                                if (existingStyle.User)
                                                {
                                                    if (UiHelpers.AskQuestion(string.Format(resources.GetString("ImportStyle_ExistingUserStyle"), styleName), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.Center, MessageBoxIcon.Question) == DialogResult.No)
                                                    {
                                                        duplicates++;
                                                        p.Increment(barIncrementFile);
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_ExistingCustomizationStyle"), styleName), FormLocation.Center, false);
                                                    duplicates++;
                                                    p.Increment(barIncrementFile);
                                                    continue;
                                                }
                                            }

                                            //
                                            // Unpack styles.
                                            //
                                            string styleFolder = Path.GetDirectoryName(entry.FullName);
                                            // styleFolder is the zip directory holding Style.xml
                                            // and is empty when Style.xml sits at the package
                                            // root; target is the style's own folder under the
                                            // user Styles folder.
                                            string target = Path.Combine(Paths.User, "Styles", styleId);
                                            try
                                            {
                                                // Delete template folder.
                                                if (Directory.Exists(target))
                                                {
                                                    // The existing folder is removed so files left from
                                                    // an earlier version of the style do not mix with
                                                    // the new ones; a failure is only logged.
                                                    FileHelpers.DeleteDirectory(target);

                                                    // Fixes: "The process cannot access the file Custom_16_9_default.pptx because it is being used by another process."
                                                    Thread.Sleep(500);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                UiHelpers.LogError(ex);
                                            }

                                            try
                                            {
                                                // Root-level package: an existing style loses its
                                                // template files and template elements, then its
                                                // element is replaced by the packaged one; a new
                                                // style's element is appended. The packaged template
                                                // elements are appended and every other entry is
                                                // extracted into the templates folder under its
                                                // relative path.
                                                if (string.IsNullOrWhiteSpace(styleFolder))
                                                {
                                                    //
                                                    // If Style.xml is at root level of the package, extract its files to the templates folder to update the style.
                                                    //

                                                    //
                                                    // Delete templates from existing style.
                                                    //
                                                    if (existingStyle != null)
                                                    {
                                                        foreach (Template t in existingStyle.Templates)
                                                        {
                                                            // Delete template files.
                                                            try
                                                            {
                                                                File.Delete(t.Path);
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                UiHelpers.LogError(ex);
                                                            }
                                                            
                                                            // Delete template element.
                                                            XmlElement xTemplate = xDoc.SelectNodes("/rendavo/templates/template").OfType<XmlElement>().FirstOrDefault(x => x.GetAttribute("id") == Convert.ToString(t.Id));
                                                            if (xTemplate != null)
                                                                xTemplate.ParentNode.RemoveChild(xTemplate);
                                                        }

                                                        //
                                                        // Update style.
                                                        //
                                                        XmlElement xStyle = xDoc.SelectNodes("/rendavo/styles/style").OfType<XmlElement>().FirstOrDefault(x => x.GetAttribute("id") == existingStyle.Id);
                                                        if (xStyle != null)
                                                            xStyle.ParentNode.ReplaceChild(xDoc.ImportNode(xStylePackage, true), xStyle);
                                                    }
                                                    else
                                                        xStyles.AppendChild(xDoc.ImportNode(xStylePackage, true));

                                                    // Add templates from package.
                                                    foreach (XmlElement xTemplate in xDocPackage.SelectNodes("/rendavo/templates/template"))
                                                    {
                                                        xTemplates.AppendChild(xDoc.ImportNode(xTemplate, true));
                                                    }

                                                    foreach (ZipArchiveEntry entryZip in zip.Entries)
                                                    {
                                                        // Only the Style.xml at the package root is skipped;
                                                        // entries whose target falls outside the templates
                                                        // folder are not extracted.
                                                        if (!entryZip.FullName.Equals("Style.xml", StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            string templateFile = Path.Combine(Paths.Templates, entryZip.FullName).Replace("/", @"\");
                                                            if (IsInsideFolder(Paths.Templates, templateFile))
                                                                entryZip.ExtractToFileLongPath(templateFile, true);
                                                        }
                                                    }

                                                    p.Increment(barIncrementFile);
                                                }
                                                else
                                                {
                                                    //
                                                    // Extract all files from the style folder in the package.
                                                    //
                                                    List<ZipArchiveEntry> entriesStyle = zip.Entries.Where(e => styleFolder.Length > 0 && !e.FullName.EndsWith("/", StringComparison.OrdinalIgnoreCase) && !e.FullName.EndsWith(@"\", StringComparison.OrdinalIgnoreCase) && e.FullName.StartsWith(styleFolder, StringComparison.Ordinal)).ToList();
                                                    for (int i = 0; i < entriesStyle.Count; i++ )
                                                    {
                                                        ZipArchiveEntry entryZip = entriesStyle[i];
                                                        string styleFile = Path.Combine(target, entryZip.FullName.Substring(styleFolder.Length + 1)).Replace("/", @"\");
                                                        if (!IsInsideFolder(target, styleFile))
                                                            continue;
                                                        Directory.CreateDirectory(Path.GetDirectoryName(styleFile));
                                                        entryZip.ExtractToFileLongPath(styleFile, true);

                                                        // Spreads this style's progress share over its
                                                        // files. Example: a share of 16 with 4 files adds 4
                                                        // per file; with 40 files, one point is added at
                                                        // every second file, since 40 / 16 is 2.
                                                        if (entriesStyle.Count < barIncrementFile)
                                                            p.Increment(barIncrementFile / entriesStyle.Count);
                                                        else if (barIncrementFile > 0)
                                                        {
                                                            if (i % (entriesStyle.Count / barIncrementFile) == 0)
                                                                p.Increment(1);
                                                        }
                                                    }

                                                    // Install fonts if found.
                                                    string fontsFolder = Path.Combine(target, "Fonts");
                                                    if (Directory.Exists(fontsFolder))
                                                    {
                                                        bool fontInstallerRequired = false;
                                                        List<string> systemFonts = new List<string>();
                                                        using (var installed = new InstalledFontCollection())
                                                        {
                                                            foreach (FontFamily ff in installed.Families)
                                                            {
                                                                systemFonts.Add(ff.Name);
                                                                ff.Dispose();
                                                            }
                                                        }
                                                        foreach (string fontFile in Directory.EnumerateFiles(fontsFolder))
                                                        { 
                                                            if ((fontFile.ToLower().EndsWith(".ttf", StringComparison.Ordinal)) || (fontFile.ToLower().EndsWith(".otf", StringComparison.Ordinal)))
                                                            {
                                                                bool found2 = false;
                                                                using (var packagefonts = new PrivateFontCollection())
                                                                {
                                                                    try
                                                                    {
                                                                        packagefonts.AddFontFile(fontFile);
                                                                    }
                                                                    catch 
                                                                    { 
                                                                        fontInstallerRequired = true; 
                                                                    }
                                                                    foreach (FontFamily ff in packagefonts.Families)
                                                                    {
                                                                        string familyname = ff.Name;
                                                                        ff.Dispose();

                                                                        if (systemFonts.Contains(familyname))
                                                                            found2 = true;

                                                                        if (!found2) { fontInstallerRequired = true; break; }
                                                                    }
                                                                    RemoveFontResourceEx(fontFile, 0x10, IntPtr.Zero);
                                                                }
                                                                if (fontInstallerRequired) break;
                                                            }
                                                        }
                                                        if (fontInstallerRequired)
                                                        {
                                                            try
                                                            {
                                                                Process fontInstaller = new Process();
                                                                fontInstaller.StartInfo.FileName = Path.Combine(Paths.Program, "tordeNex.exe");
                                                                fontInstaller.StartInfo.Arguments = "\"" + fontsFolder + "\"";
                                                                fontInstaller.Start();
                                                                // The import blocks until the draviren exits,
                                                                // so the style is registered only after its fonts
                                                                // are handled.
                                                                fontInstaller.WaitForExit();
                                                            }
                                                            catch (Win32Exception)
                                                            {
                                                                UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_FontsNotInstalled"), styleName), FormLocation.Center, false);
                                                            }
                                                        }
                                                    }

                                                    // Delete styles in source xml document if they exist already.
                                                    foreach (XmlElement xStyleDelete in xDoc.SelectNodes("/rendavo/styles/style").OfType<XmlElement>().Where(x => x.GetAttribute("id") == styleId).ToList())
                                                    {
                                                        if (xStyleDelete != null)
                                                            xStyleDelete.ParentNode.RemoveChild(xStyleDelete);
                                                    }

                                                    {
                                                        // Add style.
                                                        XmlElement xStyle = (XmlElement)xDoc.ImportNode(xStylePackage, true);
                                                        // FixStyle fills in designs and slide size from the
                                                        // template file when the package omits them.
                                                        FixStyle(xStyle);
                                                        xStyles.AppendChild(xStyle);
                                                    }
                                                }

                                                // Saving after each style keeps earlier imports even
                                                // if a later entry fails; the catch below reports
                                                // the failure for this style only.
                                                xDoc.Save(Paths.User + "Templates.xml");
                                                addedStyles.Add(styleName);
                                                successful++;
                                            }
                                            catch (Exception ex)
                                            {
                                                UiHelpers.LogError(ex);
                                                UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_ExtractFailed"), styleName, target), FormLocation.Center, false);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    UiHelpers.LogError(ex);
                                    UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_InvalidZip"), Path.GetFileName(path)), FormLocation.Center, false);
                                    continue;
                                }
                                finally
                                {
                                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                                }

                                if (styles == invalids)
                                    UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_InvalidPackage"), Path.GetFileName(path)), FormLocation.Center, false);
                            }
                            else
                                UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_InvalidPackage"), Path.GetFileName(path)), FormLocation.Center, false);
                        }
                    }
                    finally
                    {
                        if (p != null)
                            p.Close();
                    }

                    // Styles are reloaded once after all packages, and the summary lists the
                    // imported names against the number of Style.xml entries found.
                    if (successful > 0)
                    {
                        Initialize();
                        UiHelpers.ShowInformation(string.Format(resources.GetString("ImportStyle_Completed"), successful, found, string.Join("\r\n", addedStyles)), FormLocation.Center, false);
                    }
                }
            }

            return successful;
        }

        /// <summary>
        /// Applies the size filter to the active presentation; returns an empty list when there is
        /// none or on any error.
        /// </summary>
        public static List<Style> GetSelectableStylesByActivePresentation(bool forceSize = false)
        {
            Presentation pptx = null;

            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;
                return GetSelectableStylesByPresentation(pptx, forceSize);
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }

            return new List<Style>();
        }

        /// <summary>
        /// Orders selectable styles with customization styles (User false) before user styles, then
        /// keeps those with no stored size or a size within one point of the presentation's.
        /// Example: a 720 by 540 deck drops a 960 by 540 style. If nothing matches and forceSize is
        /// false, the unfiltered list is returned.
        /// </summary>
        public static List<Style> GetSelectableStylesByPresentation(Presentation pptx, bool forceSize = false)
        {
            List<Style> styles = SelectableStyles.Values.OrderBy(s => s.User).ToList();

            PageSetup ps = null;
            try
            {
                ps = pptx.PageSetup;
                List<Style> filtered = styles.Where(s => s.SlideWidth == 0 || s.SlideHeight == 0 || (Math.Abs(s.SlideWidth - ps.SlideWidth) < 1 && Math.Abs(s.SlideHeight - ps.SlideHeight) < 1)).ToList();
                if (forceSize || filtered.Count > 0)
                    styles = filtered;
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (ps != null)
                    Marshal.ReleaseComObject(ps);
            }

            return styles;
        }

        /// <summary>
        /// Runs FixStyle on every top-level style element, those without parentId, in the user
        /// Templates.xml, saves the file and reloads through Initialize.
        /// </summary>
        public static void FixStylePackages()
        {
            // Only fixes style on user template file, not external ones opened through either folder browsing or file association.
            SafeXmlDocument xDoc = FileHelpers.LoadXmlDocument(Paths.User + "Templates.xml");
            if (xDoc != null)
            {
                foreach (XmlElement xStyle in xDoc.SelectNodes("/rendavo/styles/style[not(@parentId)]"))
                {
                    FixStyle(xStyle);
                }
                xDoc.Save(Paths.User + "Templates.xml");
            }
            StyleManager.Initialize();
        }

        /// <summary>
        /// Fills in a style element's designs and slide size when either is missing. It opens the
        /// file named by the style's template child under the user Styles folder for that Id,
        /// untitled and without a window, and records each design name with its layout names. Width
        /// and height are written with the invariant culture. Nothing happens without a template
        /// child, an Id or the file; errors are logged and the presentation is always closed.
        /// </summary>
        public static void FixStyle(XmlElement xStyle)
        {
            XmlElement xDesigns = xStyle.SelectSingleNode("designs") as XmlElement;
            if (xDesigns == null || !xStyle.HasAttribute("slideWidth") || !xStyle.HasAttribute("slideHeight"))
            {
                XmlElement xTemplate = xStyle.SelectSingleNode("template") as XmlElement;
                if (xTemplate != null)
                {
                    string styleId = xStyle.GetAttribute("id");
                    if (!string.IsNullOrWhiteSpace(styleId))
                    {
                        string file = xTemplate.GetAttribute("file");
                        string path = Path.Combine(Paths.User, "Styles", styleId, file);
                        if (File.Exists(path))
                        {
                            Presentations psps = null;
                            Presentation pptx = null;
                            Microsoft.Office.Interop.PowerPoint.Designs dss = null;
                            PageSetup pageSetup = null;

                            try
                            {
                                psps = PowerPointHelpers.PptApp.Presentations;
                                pptx = psps.Open(path, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                                dss = pptx.Designs;
                                pageSetup = pptx.PageSetup;

                                // Any old designs element is removed first, so the rebuilt one
                                // fully replaces it instead of adding to it.
                                if (xDesigns != null)
                                    xDesigns.ParentNode.RemoveChild(xDesigns);

                                xDesigns = xStyle.OwnerDocument.CreateElement("designs");

                                foreach (Microsoft.Office.Interop.PowerPoint.Design ds in dss)
                                {
                                    Master msr = null;
                                    CustomLayouts lays = null;

                                    try
                                    {
                                        XmlElement xDesign = xStyle.OwnerDocument.CreateElement("design");
                                        xDesign.SetAttribute("name", ds.Name);
                                        xDesigns.AppendChild(xDesign);

                                        msr = ds.SlideMaster;
                                        lays = msr.CustomLayouts;
                                        foreach (object lay in lays)
                                        {
                                            try
                                            {
                                                string name = null;

                                                // Items in CustomLayouts are cast to CustomLayout or
                                                // Master and named from whichever matches; items of
                                                // any other type add no element.
                                                CustomLayout customLayout = lay as CustomLayout;
                                                if (customLayout != null)
                                                    name = customLayout.Name;

                                                Master master = lay as Master;
                                                if (master != null)
                                                    name = master.Name;

                                                if (name != null)
                                                {
                                                    XmlElement xLayout = xStyle.OwnerDocument.CreateElement("customlayout");
                                                    xLayout.SetAttribute("name", name);
                                                    xDesign.AppendChild(xLayout);
                                                }
                                            }
                                            finally
                                            {
                                                Marshal.ReleaseComObject(lay);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (lays != null)
                                            Marshal.ReleaseComObject(lays);

                                        if (msr != null)
                                            Marshal.ReleaseComObject(msr);

                                        Marshal.ReleaseComObject(ds);
                                    }
                                }

                                xStyle.SetAttribute("slideWidth", pageSetup.SlideWidth.ToString(CultureInfo.InvariantCulture));
                                xStyle.SetAttribute("slideHeight", pageSetup.SlideHeight.ToString(CultureInfo.InvariantCulture));

                                // The new designs element is attached once, after the slide size,
                                // and only if it is not already in the document.
                                if (xDesigns.ParentNode == null)
                                    xStyle.AppendChild(xDesigns);
                            }
                            catch (Exception ex)
                            {
                                UiHelpers.LogError(ex);
                            }
                            finally
                            {
                                if (pageSetup != null)
                                    Marshal.ReleaseComObject(pageSetup);

                                if (dss != null)
                                    Marshal.ReleaseComObject(dss);

                                if (pptx != null)
                                {
                                    pptx.Close();
                                    Marshal.ReleaseComObject(pptx);
                                }

                                if (psps != null)
                                    Marshal.ReleaseComObject(psps);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
