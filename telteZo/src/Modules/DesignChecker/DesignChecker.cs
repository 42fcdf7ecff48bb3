/*
 * Keeps one check task pane and one CheckInstance for each PowerPoint document window, in two
 * static dictionaries keyed by window handle, and uses application events to show, hide and
 * dispose them. ShowDesignChecker finds or creates the pane for the active window, binds that
 * window's CheckInstance through LoadInstance, and can start a check over a range. When a slide
 * show starts without a window deactivation just before it, the active pane is hidden, and it is
 * shown again on the next window activation. Execute sends command ids either to the checker or to
 * bulk actions that clear alt texts, animations, unused designs or speaker notes after the user
 * confirms. CleanUp deletes the panes and disposes the instances that are still tracked.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Styles;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.DesignChecker
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    using Design = Microsoft.Office.Interop.PowerPoint.Design;
    /// <summary>
    /// All state is static, so every instance of the module shares the same panes, instances and
    /// slide show flags.
    /// </summary>
    public class DesignChecker : Module
    {
        /// <summary>
        /// Maps a document window handle to its check task pane. CreateTaskPane adds entries, and
        /// PresentationCloseFinal removes them.
        /// </summary>
        static ConcurrentDictionary<int, CustomTaskPane> dict;
        /// <summary>
        /// Maps a window handle to its CheckInstance. LoadInstance reuses an existing entry, so a
        /// window keeps the same instance while its pane is hidden and shown again.
        /// </summary>
        static ConcurrentDictionary<int, CheckInstance> checkInstances;
        /// <summary>
        /// Set true on window deactivation and cleared on activation, slide show begin and slide
        /// show end. SlideShowBegin hides the pane only while this is false.
        /// </summary>
        private static bool slideShow;
        /// <summary>
        /// Set when SlideShowBegin hides a visible pane. The next WindowActivate shows the current
        /// pane again and clears the flag.
        /// </summary>
        private static bool showAfterReadingView;
        /// <summary>
        /// Handle of the last non-preview document window that was activated. SlideShowBegin uses
        /// it because its own argument is a slide show window, not a document window.
        /// </summary>
        private static int activeHwnd;

        public DesignChecker()
        {
            // The null-coalescing keeps dictionaries that an earlier instance created, so
            // constructing the module again does not drop tracked panes.
            dict = dict ?? new ConcurrentDictionary<int, CustomTaskPane>();
            checkInstances = checkInstances ?? new ConcurrentDictionary<int, CheckInstance>();
            PptApp.PresentationBeforeClose += PptApp_PresentationBeforeClose;
            PptApp.PresentationCloseFinal += PptApp_PresentationCloseFinal;
            PptApp.WindowActivate += PptApp_WindowActivate;
            PptApp.WindowDeactivate += PptApp_WindowDeactivate;
            PptApp.SlideShowBegin += PptApp_SlideShowBegin;
            PptApp.SlideShowEnd += PptApp_SlideShowEnd;
        }

        /// <summary>
        /// Offers a full check before closing, but only when the setting is on, the presentation's
        /// style has a Check.xml, and no window of the presentation has a CheckInstance yet.
        /// </summary>
        private static void PptApp_PresentationBeforeClose(Presentation Pres, ref bool Cancel)
        {
            if (PowerPointHelpers.IsPreviewMode(Pres)) return;
            if (!PowerPointHelpers.IsPresentationVisible(Pres)) return;
            if (!Core.Settings.Read("checkBeforeClosing", false)) return;
            var style = StyleManager.GetStyle(Pres, false);
            if (style == null) return;
            if (FileHelpers.LoadXmlDocumentInStyle(style, "Check.xml") == null) return;

            DocumentWindows wnds = null;
            try
            {
                wnds = Pres.Windows;
                foreach (DocumentWindow wnd in wnds)
                {
                    try
                    {
                        // Returning here leaves the handler without asking. The finally blocks
                        // still release the current window and the window collection.
                        if (checkInstances.ContainsKey(wnd.HWND)) return;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(wnd);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (wnds != null) Marshal.ReleaseComObject(wnds);
            }

            if (UiHelpers.AskQuestion(global::telteZo.Resources.Modules.DesignChecker.DesignChecker.PresentationBeforeClose_AskToCheck, MessageBoxButtons.YesNo,
                MessageBoxDefaultButton.Button1, FormLocation.Center, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Cancelling the close keeps the presentation open so the check can run on it.
                Cancel = true;
                ShowDesignChecker(CheckRange.CompletePresentation);
            }
        }

        private static void PptApp_SlideShowEnd(Presentation Pres)
        {
            if (PowerPointHelpers.IsPreviewMode(Pres)) return;
            slideShow = false;
        }

        private static void PptApp_WindowDeactivate(Presentation Pres, DocumentWindow wnd)
        {
            if (PowerPointHelpers.IsPreviewMode(wnd)) return;
            // A deactivation marks that the next SlideShowBegin should leave the pane as it is.
            slideShow = true;
        }

        private static void PptApp_SlideShowBegin(SlideShowWindow wnd)
        {
            if (PowerPointHelpers.IsPreviewMode(wnd)) return;

            // Only a slide show that starts while the flag is false hides the pane. Either way the
            // flag is reset at the end of the method.
            if (!slideShow)
            {
                // Looks up the pane by the last activated window's handle. If there is no entry
                // for that handle, nothing is hidden.
                if (dict.TryGetValue(activeHwnd, out CustomTaskPane ctp))
                {
                    try
                    {
                        if (ctp.Visible)
                        {
                            ctp.Visible = false;
                            // Remembers that the pane was hidden here, so WindowActivate can show
                            // it again.
                            showAfterReadingView = true;
                        }
                    }
                    catch (Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                }
            }

            slideShow = false;
        }

        private static void PptApp_WindowActivate(Presentation pres, DocumentWindow wnd)
        {
            try
            {
                if (PowerPointHelpers.IsPreviewMode(wnd)) return;
                // Recorded before the restore below, so a later SlideShowBegin targets this
                // window.
                activeHwnd = wnd.HWND;
                slideShow = false;
                if (showAfterReadingView)
                {
                    // Finds the pane through the application's active window, which is expected to
                    // be the one just activated.
                    var ctp = GetCurrentTaskPane();
                    if (ctp != null)
                    {
                        try
                        {
                            ctp.Visible = true;
                        }
                        catch (Exception e)
                        {
                            UiHelpers.LogError(e);
                        }
                    }
                    // Cleared even when no pane was found, so the restore is tried at most once
                    // per hide.
                    showAfterReadingView = false;
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }
        }

        /// <summary>
        /// Reads the active window's handle, releases the COM window right away, and returns the
        /// pane stored for that handle. Returns null when there is no active window or no pane for
        /// it.
        /// </summary>
        public static CustomTaskPane GetCurrentTaskPane()
        {
            if (PowerPointHelpers.HasActiveWindow(false, true))
            {
                DocumentWindow wnd = PowerPointHelpers.PptApp.ActiveWindow;
                var hwnd = wnd.HWND;
                Marshal.ReleaseComObject(wnd);
                if (dict.TryGetValue(hwnd, out CustomTaskPane ctp))
                {
                    return ctp;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the pane for the window, sets its width to 300 passed through UiHelpers.Zoom for
        /// that window, and binds and shows it through LoadInstance before storing it.
        /// </summary>
        public static CustomTaskPane CreateTaskPane(DocumentWindow wnd)
        {
            var hwnd = wnd.HWND;
            var ctp = TaskPaneManager.Factory.CreateCTP("telteZo.CheckTaskPane", "EE", wnd);
            ctp.Width = UiHelpers.Zoom(300, hwnd);
            LoadInstance(ctp, hwnd);

            // If the handle already has an entry, only a warning is reported. The new pane is
            // still returned but is not tracked, so CleanUp and PresentationCloseFinal will not
            // delete it.
            if (!dict.TryAdd(hwnd, ctp))
            {
                UiHelpers.ReportError("Could not add check task pane for " + hwnd.ToString() + " to dictionary.",
                    EventLogEntryType.Warning);
            }

            return ctp;
        }

        /// <summary>
        /// For each window of the closing presentation, removes and deletes its pane, removes and
        /// disposes its CheckInstance, and releases the COM objects.
        /// </summary>
        static void PptApp_PresentationCloseFinal(Presentation pres)
        {
            if (PowerPointHelpers.IsPreviewMode(pres)) return;

            DocumentWindows wnds = null;
            try
            {
                // If reading Windows throws, wnds stays null and the cleanup is skipped.
                wnds = pres.Windows;
            }
            catch
            {
            }

            if (wnds != null)
            {
                try
                {
                    foreach (DocumentWindow wnd in wnds)
                    {
                        if (dict.TryRemove(wnd.HWND, out CustomTaskPane ctp))
                        {
                            // Delete and release are wrapped separately, so a failing Delete still
                            // lets the release run.
                            try { ctp.Delete(); } catch { }
                            try { Marshal.ReleaseComObject(ctp); } catch { }
                        }

                        if (checkInstances.TryRemove(wnd.HWND, out CheckInstance ci))
                        {
                            ci.Dispose();
                        }

                        Marshal.ReleaseComObject(wnd);
                    }
                }
                catch
                {
                }

                try { Marshal.ReleaseComObject(wnds); } catch { }
            }
        }

        /// <summary>
        /// Needs an active window and a Check.xml in the current style, and otherwise shows a
        /// not-configured message. Then it makes sure the window's pane exists and is visible, and
        /// checks the given range unless that range is None.
        /// </summary>
        public static void ShowDesignChecker(CheckRange checkRange)
        {
            if (!PowerPointHelpers.HasActiveWindow(true, false)) return;

            if (FileHelpers.LoadXmlDocumentInCurrentStyle("Check.xml") == null)
            {
                UiHelpers.ShowInformation(global::telteZo.Resources.Modules.DesignChecker.DesignChecker.ShowDesignChecker_NotConfigured,
                    FormLocation.NearCursor, false);
                return;
            }

            DocumentWindow wnd = PowerPointHelpers.PptApp.ActiveWindow;
            CustomTaskPane ctp = GetCurrentTaskPane();
            // With no pane, CreateTaskPane builds, binds and shows one.
            if (ctp == null)
            {
                ctp = CreateTaskPane(wnd);
            }
            else if (!ctp.Visible)
            {
                LoadInstance(ctp, wnd.HWND);
            }

            // Released only after its HWND has been used above.
            Marshal.ReleaseComObject(wnd);

            // CheckRange.None only opens the pane. Any other value calls Check on the pane's
            // content control, which must be a CheckTaskPane or the cast throws.
            if (checkRange != CheckRange.None)
            {
                CheckTaskPane stp = ((CheckTaskPane)ctp.ContentControl);
                stp.Check(checkRange);
            }
        }

        /// <summary>
        /// Binds the window's CheckInstance to the pane content, creating and storing a new one on
        /// the first call for that handle, and then makes the pane visible.
        /// </summary>
        private static void LoadInstance(CustomTaskPane ctp, int hwnd)
        {
            CheckTaskPane stp = ((CheckTaskPane)ctp.ContentControl);
            if (!checkInstances.TryGetValue(hwnd, out CheckInstance instance))
            {
                instance = new CheckInstance(stp, hwnd);
                // If adding fails, the error is logged and the new instance is still loaded into
                // the pane, but it is not stored.
                if (!checkInstances.TryAdd(hwnd, instance))
                {
                    UiHelpers.LogError("Could not add check instance for " + hwnd.ToString() + " to dictionary.");
                }
            }

            stp.LoadInstance(instance);
            if (!ctp.Visible)
            {
                ctp.Visible = true;
            }
        }

        /// <summary>
        /// Does nothing unless HasActiveWindow passes. Unknown ids fall through the switch and are
        /// ignored.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            if (!PowerPointHelpers.HasActiveWindow(true, true)) return;

            switch (id)
            {
                case "RemoveAllSpeechNotes":
                    RemoveAllSpeechNotes();
                    break;
                case "RemoveAllAnimations":
                    RemoveAllAnimations();
                    break;
                case "RemoveUnusedDesigns":
                    RemoveUnusedDesigns();
                    break;
                case "RemoveAllAltTexts":
                    RemoveAllAltTexts();
                    break;
                case "ShowDesignChecker":
                    ShowDesignChecker(CheckRange.None);
                    break;
                case "CheckCurrentSlide":
                    ShowDesignChecker(CheckRange.CurrentSlide);
                    break;
                case "CheckSelectedSlides":
                    ShowDesignChecker(CheckRange.SelectedSlides);
                    break;
                case "CheckCompletePresentation":
                    ShowDesignChecker(CheckRange.CompletePresentation);
                    break;
            }
        }

        /// <summary>
        /// After a Yes, clears Title and AlternativeText on every shape of every slide, and on the
        /// items of group shapes one level down. It counts titles in i and alt texts in j. For
        /// example, one shape with a title and an alt text plus one with only an alt text gives i =
        /// 1 and j = 2.
        /// </summary>
        private void RemoveAllAltTexts()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true)) return;

            if (UiHelpers.AskQuestion(ResourceManager.GetString("RemoveAllAltTexts_Confirm"), MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
                Slides slides = pres.Slides;
                int i = 0;
                int j = 0;
                foreach (Slide slide in slides)
                {
                    Shapes shapes = slide.Shapes;
                    foreach (Shape shape in shapes)
                    {
                        string title = "";
                        // Reading Title can throw. The title then stays empty, and that shape is
                        // not counted or changed for its title.
                        try
                        {
                            title = shape.Title;
                        }
                        catch
                        {
                        }

                        if (title.Length > 0)
                        {
                            shape.Title = "";
                            i++;
                        }

                        if (shape.AlternativeText.Length > 0)
                        {
                            shape.AlternativeText = "";
                            j++;
                        }

                        if (shape.Type == MsoShapeType.msoGroup)
                        {
                            var groupItems = PowerPointHelpers.GetGroupItems(shape);
                            foreach (Shape grpItem in groupItems)
                            {
                                string gTitle = "";
                                try
                                {
                                    gTitle = grpItem.Title;
                                }
                                catch
                                {
                                }

                                if (gTitle.Length > 0)
                                {
                                    grpItem.Title = "";
                                    i++;
                                }

                                if (grpItem.AlternativeText.Length > 0)
                                {
                                    grpItem.AlternativeText = "";
                                    j++;
                                }

                                Marshal.ReleaseComObject(grpItem);
                            }
                        }

                        Marshal.ReleaseComObject(shape);
                    }

                    Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(slide);
                }

                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(pres);

                // The success message gets both counts. When both are zero, the none-found message
                // is shown instead.
                if (i + j > 0)
                {
                    UiHelpers.ShowInformation(
                        string.Format(ResourceManager.GetString("RemoveAllAltTexts_Success"), i, j),
                        FormLocation.NearCursor, false);
                }
                else
                {
                    UiHelpers.ShowInformation(ResourceManager.GetString("RemoveAllAltTexts_NoAltTextsFound"),
                        FormLocation.NearCursor, false);
                }
            }
        }

        /// <summary>
        /// Gets the list of unused designs first, so the confirmation can show how many will go. An
        /// empty list only shows an information message.
        /// </summary>
        private void RemoveUnusedDesigns()
        {
            List<Design> unusedDesigns = PowerPointHelpers.GetUnusedDesigns();

            if (unusedDesigns.Count > 0)
            {
                if (UiHelpers.AskQuestion(
                        string.Format(ResourceManager.GetString("RemoveUnusedDesigns_Confirm"), unusedDesigns.Count),
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    PowerPointHelpers.RemoveDesigns(unusedDesigns);
                }
            }
            else
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("RemoveUnusedDesigns_NoUnusedDesignsFound"),
                    FormLocation.NearCursor, false);
            }
        }

        /// <summary>
        /// After the user confirms, turns off each slide's transition and deletes every effect in
        /// each slide's main sequence. count adds one per changed transition and one per deleted
        /// effect, so two slides with a transition and three effects each give 8.
        /// </summary>
        private void RemoveAllAnimations()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true)) return;

            // Only an explicit No stops here. Any other dialog result goes on to remove the
            // animations.
            if (UiHelpers.AskQuestion(ResourceManager.GetString("RemoveAllAnimations_Confirm"), MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
            Slides slides = pres.Slides;

            int count = 0;
            foreach (Slide slide in slides)
            {
                if (slide.SlideShowTransition.EntryEffect != PpEntryEffect.ppEffectNone)
                {
                    slide.SlideShowTransition.EntryEffect = PpEntryEffect.ppEffectNone;
                    count++;
                }

                TimeLine timeline = slide.TimeLine;
                Sequence sequence = timeline.MainSequence;
                // Deletes from the last index down to 1, because sequence indices are 1-based and
                // shift after each delete. With three effects this deletes items 3, 2 and 1.
                for (int i = sequence.Count; i > 0; i--)
                {
                    Effect effect = sequence[i];
                    effect.Delete();
                    Marshal.ReleaseComObject(effect);
                    count++;
                }

                Marshal.ReleaseComObject(sequence);
                Marshal.ReleaseComObject(timeline);
                Marshal.ReleaseComObject(slide);
            }

            Marshal.ReleaseComObject(slides);
            Marshal.ReleaseComObject(pres);
            UiHelpers.ShowInformation(string.Format(ResourceManager.GetString("RemoveAllAnimations_Success"), count),
                FormLocation.NearCursor, false);
        }

        /// <summary>
        /// After the user confirms, clears the notes of the active presentation through
        /// RemoveSpeechNotes and reports how many slides had notes.
        /// </summary>
        private void RemoveAllSpeechNotes()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true)) return;

            if (UiHelpers.AskQuestion(ResourceManager.GetString("RemoveAllSpeechNotes_Confirm"),
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;

            int i = RemoveSpeechNotes(pres);

            Marshal.ReleaseComObject(pres);
            UiHelpers.ShowInformation(
                string.Format(ResourceManager.GetString("RemoveAllSpeechNotes_Success"), i),
                FormLocation.NearCursor, false);
        }

        /// <summary>
        /// Goes through each slide's notes page placeholders and empties the text of each body
        /// placeholder. It returns how many of those had non-empty text before, so already empty
        /// placeholders are set again but not counted.
        /// </summary>
        public static int RemoveSpeechNotes(Presentation pptx)
        {
            int i = 0;
            Slides slides = null;
            try
            {
                slides = pptx.Slides;
                foreach (Slide slide in slides)
                {
                    SlideRange ns = null;
                    Shapes shapes = null;
                    Placeholders placeholders = null;
                    try
                    {
                        ns = slide.NotesPage;
                        shapes = ns.Shapes;
                        placeholders = shapes.Placeholders;

                        // Every placeholder is released in its own finally, including those that
                        // are not body placeholders.
                        foreach (Shape placeholder in placeholders)
                        {
                            PlaceholderFormat plcHldr = null;
                            TextFrame textFrame = null;
                            TextRange textRange = null;
                            try
                            {
                                plcHldr = placeholder.PlaceholderFormat;

                                if (plcHldr.Type == PpPlaceholderType.ppPlaceholderBody)
                                {
                                    textFrame = placeholder.TextFrame;
                                    textRange = textFrame.TextRange;
                                    if (textRange.Text != "") i++;
                                    textRange.Text = "";
                                }
                            }
                            finally
                            {
                                if (textRange != null) Marshal.ReleaseComObject(textRange);
                                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
                                if (plcHldr != null) Marshal.ReleaseComObject(plcHldr);
                                Marshal.ReleaseComObject(placeholder);
                            }
                        }
                    }
                    finally
                    {
                        if (placeholders != null) Marshal.ReleaseComObject(placeholders);
                        if (ns != null) Marshal.ReleaseComObject(ns);
                        if (shapes != null) Marshal.ReleaseComObject(shapes);
                        Marshal.ReleaseComObject(slide);
                    }
                }
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
            }
            return i;
        }

        /// <summary>
        /// Deletes and releases every tracked pane, then disposes every tracked CheckInstance,
        /// logging each failure and going on with the rest. The dictionaries keep their entries.
        /// </summary>
        public static void CleanUp()
        {
            foreach (var ctp in dict.Values)
            {
                try
                {
                    ctp.Delete();
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
                finally
                {
                    // Released in finally, so a pane whose Delete failed is still released.
                    Marshal.ReleaseComObject(ctp);
                }
            }
            foreach (var ci in checkInstances.Values)
            {
                try
                {
                    ci.Dispose();
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
            }
        }
    }
}
