/*
 * Adds a command to PowerPoint that copies the active presentation, or just some of its slides,
 * into a new PPTX and/or PDF and sends the result to a file, an email or the clipboard. Execute
 * checks the active presentation and shows SaveOptionsForm again until Extract returns a
 * presentation or the user cancels. Extract saves a copy, reopens it without a window, deletes
 * slides outside the chosen range, strips content as the options say and saves it, protecting the
 * PDF with PDFsharp if asked. While it runs, SetRegistry puts the chosen last-author name into the
 * Office UserInfo key in HKCU, and ResetRegistry restores the old values in a finally block. Apart
 * from this, the constructor hooks PresentationBeforeSave so that user saves get default document
 * properties. COM objects fetched along the way are freed with Marshal.ReleaseComObject so
 * PowerPoint can let go of them.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraEditors;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.AgendaWizard;
using telteZo.Modules.DesignChecker;
using telteZo.Modules.IntelligentElements;
using telteZo.Modules.Navigator;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Security;
using System.Windows.Forms;

namespace telteZo.Modules.ExtractSlides
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    using Settings = telteZo.Core.Settings;
    using Layout = telteZo.Styles.Layout;
    /// <summary>
    /// Module subclass; the module framework calls the Execute and ResetFocus overrides with a
    /// command id.
    /// </summary>
    public class ExtractSlides : Module
    {
        public ExtractSlides()
        {
            // The handler stays attached for the lifetime of the instance, because nothing here
            // unsubscribes it.
            PptApp.PresentationBeforeSave += PptApp_PresentationBeforeSave;
        }

        /// <summary>
        /// Runs before a presentation is saved and only fills document properties. It never sets
        /// Cancel, so the save always goes ahead.
        /// </summary>
        private void PptApp_PresentationBeforeSave(Presentation Pres, ref bool Cancel)
        {
            DocumentProperties props = null;
            try
            {
                // Casting Visible to int and comparing with 0 tests for msoFalse, so saves made
                // while PowerPoint has no visible window are skipped, as are presentations the
                // helper reports as SharePoint or permission read-only.
                if ((int)PowerPointHelpers.PptApp.Visible == 0 || PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres))
                {
                    return;
                }

                // Only acts for the presentation this module's task pane belongs to, so saves of
                // other open presentations are left untouched.
                if (!TaskPaneManager.TaskPaneBelongsToPresentation(TaskPane, Pres))
                {
                    return;
                }

                // Needs the auto-apply setting to be on. Within that, each default is written only
                // when IsPolicy reports its key.
                if (Settings.Read("saveDefaultAutoApplyBeforeSave", false))
                {
                    // Assigned to the outer variable so the finally block can release it even if a
                    // later SetProperty throws.
                    props = Pres.BuiltInDocumentProperties;

                    if (Settings.IsPolicy("saveDefaultCompany"))
                    {
                        SetProperty(props, "Company", Settings.Read("saveDefaultCompany", "", false));
                    }

                    if (Settings.IsPolicy("saveDefaultManager"))
                    {
                        SetProperty(props, "Manager", Settings.Read("saveDefaultManager", "", false));
                    }

                    if (Settings.IsPolicy("saveDefaultAuthor"))
                    {
                        SetProperty(props, "Author", Settings.Read("saveDefaultAuthor", "", false));
                    }

                    if (Settings.IsPolicy("saveDefaultHyperlinkBase"))
                    {
                        // "Hyperlink base" is the built-in property name as PowerPoint exposes it;
                        // the strings passed to SetProperty must match those names exactly.
                        SetProperty(props, "Hyperlink base", Settings.Read("saveDefaultHyperlinkBase", "", false));
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged and not rethrown, so a property problem never blocks the
                // user's save.
                UiHelpers.LogError(exc);
            }
            finally
            {
                // Errors while releasing are swallowed so cleanup cannot throw out of the save
                // event.
                if (props != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(props);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Commands whose id starts with "Email" keep focus by clearing reset; every other id
        /// leaves the caller's value unchanged.
        /// </summary>
        public override void ResetFocus(string id, ref bool reset)
        {
            if (id.StartsWith("Email", StringComparison.Ordinal))
            {
                reset = false;
            }
        }

        /// <summary>
        /// Entry point for the extract commands. Each guard below returns without a message. Ids
        /// containing "SelectedSlides" also need a slide selection.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            if (!PowerPointHelpers.HasActivePresentation())
            {
                return;
            }

            if (!PartialDownloadHelpers.IsFullyDownloaded())
            {
                return;
            }

            if (PowerPointHelpers.IsPermissionReadOnly())
            {
                return;
            }

            // HasSlideSelection(1, int.MaxValue) asks for at least one selected slide with no
            // upper limit.
            if (id.Contains("SelectedSlides"))
            {
                if (!PowerPointHelpers.HasSlideSelection(1, int.MaxValue))
                {
                    return;
                }
            }

            // Declared before the try so the finally block can release whatever was acquired
            // before a return or exception.
            Presentation actPres = null;
            Slides slides = null;
            Presentation extract = null;

            try
            {
                actPres = PowerPointHelpers.PptApp.ActivePresentation;
                slides = actPres.Slides;

                // An empty presentation shows a notice and returns; the finally block still
                // releases actPres and slides.
                if (slides.Count == 0)
                {
                    UiHelpers.ShowInformation(ResourceManager.GetString("NoSlidesWarning"), FormLocation.NearCursor);
                    return;
                }

                // Checks the slide master only for presentations that have been saved (non-blank
                // Path) and only when a style is configured and CheckMaster fails.
                if (Settings.Read("fixInvalidMasterUponSaving", false))
                {
                    Tags tags = null;
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(actPres.Path))
                        {
                            Style style = StyleManager.GetStyle(false);
                            if (style != null && !StyleManager.CheckMaster(actPres, style, false))
                            {
                                tags = actPres.Tags;
                                InvalidMasterForm invalidMasterForm = new InvalidMasterForm(style);
                                invalidMasterForm.ShowDialog();
                                // Result 0 runs FixInvalidMaster and ends the command. NoSave
                                // removes the timestamp tag and ends it. KeepSaving stamps the
                                // current time in round-trip "o" format (for example
                                // 2000-01-31T09:05:00.0000000+01:00) and falls through to
                                // extraction.
                                switch (invalidMasterForm.Result)
                                {
                                    case 0:
                                        StyleManager.FixInvalidMaster(actPres, invalidMasterForm.Template);
                                        return;

                                    case InvalidMasterResult.NoSave:
                                        tags.Delete("RENDAVO_INVALID_MASTER_TIMESTAMP");
                                        return;

                                    case InvalidMasterResult.KeepSaving:
                                        tags.Add("RENDAVO_INVALID_MASTER_TIMESTAMP", DateTime.Now.ToString("o"));
                                        break;
                                }
                                invalidMasterForm.Dispose();
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (tags != null)
                        {
                            Marshal.ReleaseComObject(tags);
                        }
                    }
                }

                // The form gets the command id and the active presentation.
                SaveOptionsForm options = new SaveOptionsForm(id, actPres);

                // Invoked from the task pane, the dialog sits next to the pane; from elsewhere it
                // is centered.
                if (sender is TaskPaneButton)
                {
                    PowerPointHelpers.GlueFormToTaskPane(options);
                }
                else
                {
                    PowerPointHelpers.CenterForm(options);
                }

                // Stays null if the user cancels the first dialog; it is set only once the dialog
                // returns OK.
                string targetPath = null;
                do
                {
                    if (options.ShowDialog() != DialogResult.OK)
                    {
                        break;
                    }

                    // A File destination writes into the folder the user chose. Email and
                    // Clipboard write into a new transient folder, so the user never picks a
                    // location for them. CombinePathOrUrl joins the folder and the file name,
                    // which lets the location also be a URL.
                    targetPath = FileHelpers.CombinePathOrUrl(new string[]
                    {
                    options.Destination == Destination.File ? options.LocationEdit.Text : Paths.CreateTransientFolder(),
                    options.FileNameEdit.Text
                    });

                    // Extract returns null when the save fails or the range is empty, and the loop
                    // then shows the dialog again. For example, a target file locked open lets the
                    // user pick another name instead of aborting.
                    extract = Extract(actPres, options, targetPath);
                }
                while (extract == null);

                if (extract != null)
                {
                    // Export PDF if desired
                    string pdfPath = null;
                    // Export runs only for the combined format. ProtectedPdf and plain Pdf were
                    // already written by Extract.
                    if (options.Format == Format.PptxAndPdf)
                    {
                        // Swaps a trailing ".pptx" for ".pdf" without regard to case, so
                        // "C:\out\Deck.PPTX" becomes "C:\out\Deck.pdf".
                        string possiblePdfPath = Regex.Replace(targetPath, ".pptx$", ".pdf", RegexOptions.IgnoreCase);
                        // An existing PDF is overwritten only after the user answers Yes; the
                        // default button is No.
                        if (!File.Exists(possiblePdfPath) || UiHelpers.AskQuestion(ResourceManager.GetString("Extract_PdfExistingWarning"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            pdfPath = possiblePdfPath;
                            try
                            {
                                // Both flags are set around the export and cleared in finally, so
                                // they cannot stay on if the export throws.
                                PowerPointHelpers.SavingFromCode = true;
                                IntelligentElements.IntelligentElements.DisableEvents = true;
                                // Argument order follows ExportAsFixedFormat: PDF, print intent,
                                // no slide frames, slides output, hidden slides not printed, whole
                                // range, no document properties, IRM settings kept, structure tags
                                // on, missing fonts as bitmaps, not PDF/A.
                                extract.ExportAsFixedFormat(pdfPath, PpFixedFormatType.ppFixedFormatTypePDF, PpFixedFormatIntent.ppFixedFormatIntentPrint, MsoTriState.msoFalse, PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType.ppPrintOutputSlides, MsoTriState.msoFalse, null, PpPrintRangeType.ppPrintAll, "", false, true, true, true, false, Type.Missing);
                            }
                            finally
                            {
                                IntelligentElements.IntelligentElements.DisableEvents = false;
                                PowerPointHelpers.SavingFromCode = false;
                            }
                        }
                    }

                    // Process extracted presentation
                    switch (options.Destination)
                    {
                        // The extract is closed first so its file is complete and unlocked before
                        // it is attached.
                        case Destination.Email:
                            extract.Close();
                            // The PDF is added only if it was both requested and actually written.
                            List<string> paths = new List<string>
                            {
                                targetPath
                            };
                            if (!string.IsNullOrWhiteSpace(pdfPath) && File.Exists(pdfPath))
                            {
                                paths.Add(pdfPath);
                            }

                            // When the total exceeds the size limit, no email is created and the
                            // files stay in the transient folder.
                            if (CheckAttachmentSize(paths))
                            {
                                MailHelpers.CreateEmail("", Path.GetFileNameWithoutExtension(targetPath), "");
                                MailHelpers.ShowDragAttachments(paths);
                            }
                            break;

                        case Destination.File:
                            // The Pptx flag is set for both Pptx and PptxAndPdf.
                            if (options.Format.HasFlag(Format.Pptx))
                            {
                                if (extract.FullName != actPres.FullName)
                                {
                                    // Extract opened the copy without a window, so NewWindow makes
                                    // it visible. The check skips this when the copy is the active
                                    // presentation itself.
                                    extract.NewWindow();
                                }

                                // An active presentation that was never saved (empty Path) is
                                // closed once a complete extract replaces it.
                                if (actPres.Path == "" && options.IsComplete)
                                {
                                    actPres.Close();
                                }

                                ShowPdf(pdfPath);
                            }
                            else
                            {
                                // PDF-only output: the reopened intermediate PPTX is closed and
                                // the PDF at targetPath is opened.
                                extract.Close();
                                ShowPdf(targetPath);
                            }
                            break;

                        // The files go on the clipboard as a file drop list, so they can be pasted
                        // as files, for example in Explorer.
                        case Destination.Clipboard:
                            extract.Close();
                            StringCollection files = new StringCollection();
                            files.Add(targetPath);
                            if (!string.IsNullOrWhiteSpace(pdfPath) && File.Exists(pdfPath))
                            {
                                files.Add(pdfPath);
                            }

                            Clipboard.SetFileDropList(files);
                            break;
                    }
                }

                options.Dispose();
            }
            finally
            {
                // Released in reverse order of acquisition. This runs on every exit path,
                // including the early returns above.
                if (extract != null)
                {
                    Marshal.ReleaseComObject(extract);
                }
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }
                if (actPres != null)
                {
                    Marshal.ReleaseComObject(actPres);
                }
            }
        }

        /// <summary>
        /// Opens the file with the shell's default handler. A null or blank path (no PDF exported)
        /// is ignored, and https URLs are passed on without an existence check.
        /// </summary>
        private void ShowPdf(string targetPath)
        {
            if (string.IsNullOrWhiteSpace(targetPath))
            {
                return;
            }

            if (targetPath.StartsWith("https://", StringComparison.Ordinal) || File.Exists(targetPath))
            {
                Process.Start(targetPath);
            }
        }

        /// <summary>
        /// Returns true when the combined attachment size is allowed. The limit is read in bytes,
        /// and zero or negative disables the check.
        /// </summary>
        private bool CheckAttachmentSize(List<string> targetPaths)
        {
            long sizeLimit = Settings.Read("emailSizeLimit", 0);
            if (sizeLimit <= 0)
            {
                return true;
            }

            try
            {
                // Summed as long so several large files cannot overflow.
                long attachmentSize = 0;

                foreach (string path in targetPaths)
                {
                    FileInfo fInfo = new FileInfo(path);
                    attachmentSize += fInfo.Length;
                }

                if (attachmentSize <= sizeLimit)
                {
                    return true;
                }
                else
                {
                    // Shown in whole megabytes. For example, a limit of 10485760 bytes with 6 MB +
                    // 5 MB of files fails and reports 10. Math.Round on decimal rounds halves to
                    // even, so 2.5 MB would show as 2.
                    decimal sizeLimitMb = Math.Round((decimal)sizeLimit / (1024 * 1024), 0);
                    UiHelpers.ShowInformation(string.Format(ResourceManager.GetString("CheckAttachmentSize_Info"), sizeLimitMb));
                    return false;
                }
            }
            catch
            {
                // If a file size cannot be read, the email is allowed rather than blocked.
                return true;
            }
        }

        /// <summary>
        /// Produces the reduced presentation and saves it. It returns the open extract, or null
        /// after an empty range or a failed save, which makes Execute show the dialog again. The
        /// hidden-shapes warning is off while this runs and is set back on at both the empty-range
        /// return and the normal end.
        /// </summary>
        private Presentation Extract(Presentation actPres, SaveOptionsForm options, string targetPath)
        {
            Presentation extract = null;
            // Turned off while slides and shapes are being edited in the copy.
            Navigator.Navigator.ShowHiddenShapesWarning = false;

            Format format = options.Format;
            Range range = options.Range;
            bool visibleSlides = options.VisibleSlides;
            List<Layout> filterByLayout = options.FilterByLayout;
            // Trimmed here; SetRegistry turns a blank value into a single space.
            string lastAuthor = options.LastAuthorEdit.Text.Trim();
            string userName = null;
            object useLocal = null;
            RegistryValueKind useLocalValueKind = RegistryValueKind.Unknown;
            // The old registry values come back through the ref arguments so ResetRegistry in the
            // finally block can restore them after the saves below.
            SetRegistry(lastAuthor, ref userName, ref useLocal, ref useLocalValueKind);

            SlideRange selectedSlides = null;
            try
            {
                // SlideID values survive SaveCopyAs, so they identify the same slides in the
                // reopened copy. Indexes would shift as slides are deleted.
                Collection<int> slideIds = new Collection<int>();
                Collection<int> hiddenShapeIds = new Collection<int>();

                if (range == Range.SelectedSlides)
                {
                    selectedSlides = PowerPointHelpers.GetSelectedSlideRange(visibleSlides, filterByLayout);
                }
                else
                {
                    selectedSlides = PowerPointHelpers.GetSlideRange(actPres, visibleSlides, filterByLayout);
                }

                // A null range (nothing matched the selection, visibility or layout filter) shows
                // a notice, restores the warning flag and returns null.
                if (selectedSlides == null)
                {
                    UiHelpers.ShowInformation(ResourceManager.GetString("Extract_EmptySelectionInfo"), FormLocation.NearCursor);
                    Navigator.Navigator.ShowHiddenShapesWarning = true;
                    return null;
                }

                // Each slide is released right after its ID and tag are recorded.
                foreach (Slide slide in selectedSlides)
                {
                    // Tags
                    Tags tags = null;
                    try
                    {
                        tags = slide.Tags;
                    }
                    catch (Exception exc)
                    {
                        UiHelpers.LogError(exc);
                    }
                    if (tags != null)
                    {
                        // Slides tagged with rendavo_hiddenShapes are remembered, so hidden objects
                        // are removed from those slides only.
                        if (tags["rendavo_hiddenShapes"].Equals("1"))
                        {
                            hiddenShapeIds.Add(slide.SlideID);
                        }

                        Marshal.ReleaseComObject(tags);
                    }

                    // A slide whose tags could not be read is still kept; it just cannot have
                    // hidden objects removed.
                    slideIds.Add(slide.SlideID);
                    Marshal.ReleaseComObject(slide);
                }

                string saveFilePath;
                // Formats with Pptx save the copy straight to the target. A PDF-only output first
                // saves an intermediate PPTX in a transient folder, and the PDF is written later
                // from that copy.
                if (format.HasFlag(Format.Pptx))
                {
                    saveFilePath = TrySaveCopyAs(actPres, targetPath, PpSaveAsFileType.ppSaveAsDefault);
                }
                else
                {
                    // Takes the target's base name, so a target of "C:\out\Deck.pdf" gives
                    // "<transient folder>\Deck.pptx".
                    string tempFileName = Path.GetFileNameWithoutExtension(targetPath) + ".pptx";
                    saveFilePath = TrySaveCopyAs(actPres, FileHelpers.CombinePathOrUrl(new string[]
                    {
                        Paths.CreateTransientFolder(),
                        tempFileName
                    }), PpSaveAsFileType.ppSaveAsDefault);
                }

                if (saveFilePath != null)
                {
                    Presentations presentations = PowerPointHelpers.PptApp.Presentations;
                    try
                    {
                        // When the target is the active presentation's own file, TrySaveCopyAs
                        // saved nothing, and the active presentation itself is edited.
                        if (actPres.FullName == saveFilePath)
                        {
                            extract = actPres;
                        }
                        else
                        {
                            // The arguments are ReadOnly, Untitled and WithWindow, all false, so
                            // the copy opens editable and without a visible window.
                            extract = presentations.Open(saveFilePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                        }
                    }
                    catch (Exception exc)
                    {
                        UiHelpers.LogError(exc);
                    }
                    Marshal.ReleaseComObject(presentations);

                    if (extract != null)
                    {
                        // The form's properties go into the copy before any slides are removed.
                        UpdateProperties(extract, options);

                        Slides slides = extract.Slides;
                        // Walks backwards so a deletion never shifts slides not yet visited. With
                        // 5 slides, deleting slide 2 at i=2 leaves only slide 1 to visit.
                        for (int i = slides.Count; i > 0; i--)
                        {
                            Slide slide = slides[i];
                            int slideId = slide.SlideID;
                            if (!slideIds.Contains(slideId))
                            {
                                slide.Delete();
                            }
                            else
                            {
                                // Applies to every format except plain Pptx. When hidden slides
                                // were included in the range, they are unhidden so they appear in
                                // the PDF.
                                if (!visibleSlides && format != Format.Pptx)
                                {
                                    SlideShowTransition transition = slide.SlideShowTransition;
                                    if (transition.Hidden == MsoTriState.msoTrue)
                                    {
                                        transition.Hidden = MsoTriState.msoFalse;
                                    }
                                    Marshal.ReleaseComObject(transition);
                                }

                                // Map-wizard data-sheet shapes are made invisible in any output
                                // that includes a PDF. Only top-level shapes and the items
                                // GetGroupItems returns are checked.
                                if (format != Format.Pptx)
                                {
                                    // Hide Data Sheet shapes
                                    Shapes shapes = slide.Shapes;
                                    foreach (Shape shape in shapes)
                                    {
                                        if (shape.Type == MsoShapeType.msoGroup)
                                        {
                                            foreach (Shape groupItem in PowerPointHelpers.GetGroupItems(shape))
                                            {
                                                if (groupItem.Name.StartsWith("rendavoMapWizardDataSheet", StringComparison.Ordinal))
                                                {
                                                    groupItem.Visible = MsoTriState.msoFalse;
                                                }
                                                Marshal.ReleaseComObject(groupItem);
                                            }
                                        }
                                        else
                                        {
                                            if (shape.Name.StartsWith("rendavoMapWizardDataSheet", StringComparison.Ordinal))
                                            {
                                                shape.Visible = MsoTriState.msoFalse;
                                            }
                                        }
                                        Marshal.ReleaseComObject(shape);
                                    }
                                    Marshal.ReleaseComObject(shapes);
                                }

                                // Delete hidden object
                                if (format.HasFlag(Format.Pptx) && options.DeleteHiddenObjects && hiddenShapeIds.Contains(slideId))
                                {
                                    // Needs three things: a Pptx format, the DeleteHiddenObjects
                                    // option, and a tag on the slide recorded above. The slide tag
                                    // is removed so the copy no longer carries the marker.
                                    Tags tags = slide.Tags;
                                    tags.Delete("rendavo_hiddenShapes");
                                    Marshal.ReleaseComObject(tags);

                                    Shapes shapes = slide.Shapes;
                                    // Walks backwards because shapes are deleted during the loop.
                                    for (int shapeIndex = shapes.Count; shapeIndex > 0; shapeIndex--)
                                    {
                                        Shape shape = shapes[shapeIndex];
                                        Tags shapeTags = shape.Tags;
                                        // A shape is deleted only if it is tagged and still
                                        // invisible, so a tagged shape the user has shown again is
                                        // kept. For a group that is not itself deleted, its items
                                        // are checked the same way.
                                        if (shapeTags["rendavo_hiddenShape"] == "1" && shape.Visible == MsoTriState.msoFalse)
                                        {
                                            shape.Delete();
                                        }
                                        else if (shape.Type == MsoShapeType.msoGroup)
                                        {
                                            foreach (Shape groupItem in PowerPointHelpers.GetGroupItems(shape))
                                            {
                                                Tags groupTags = groupItem.Tags;
                                                if (groupTags["rendavo_hiddenShape"] == "1" && groupItem.Visible == MsoTriState.msoFalse)
                                                {
                                                    groupItem.Delete();
                                                }
                                                Marshal.ReleaseComObject(groupItem);
                                                Marshal.ReleaseComObject(groupTags);
                                            }
                                        }
                                        Marshal.ReleaseComObject(shapeTags);
                                        Marshal.ReleaseComObject(shape);
                                    }
                                    Marshal.ReleaseComObject(shapes);
                                }

                                // Delete Shape Alt Texts
                                if (options.DeleteAlternativeTexts)
                                {
                                    // Alt text and title are cleared on every top-level shape and
                                    // on each group item.
                                    foreach (Shape shape in slide.Shapes)
                                    {
                                        DeleteAlternativeTexts(shape);
                                        if (shape.Type == MsoShapeType.msoGroup)
                                        {
                                            foreach (Shape groupItem in PowerPointHelpers.GetGroupItems(shape))
                                            {
                                                DeleteAlternativeTexts(groupItem);
                                                Marshal.ReleaseComObject(groupItem);
                                            }
                                        }
                                        Marshal.ReleaseComObject(shape);
                                    }
                                }
                            }

                            Marshal.ReleaseComObject(slide);
                        }
                        Marshal.ReleaseComObject(slides);

                        // These cleanups apply only to outputs that keep a PPTX.
                        if (format.HasFlag(Format.Pptx))
                        {
                            if (options.DeleteSpeakerNotes)
                            {
                                DesignChecker.DesignChecker.RemoveSpeechNotes(extract);
                            }

                            if (options.DeleteSections != DeleteSections.None)
                            {
                                SectionProperties sectionProperties = extract.SectionProperties;
                                // Walks backwards because deleting changes section indexes. With
                                // All every section is removed; otherwise only sections left empty
                                // after slide deletion go. For example, sections A(2 slides),
                                // B(0), C(3) lose only B.
                                for (int i = sectionProperties.Count; i > 0; i--)
                                {
                                    if (options.DeleteSections == DeleteSections.All || sectionProperties.SlidesCount(i) == 0)
                                    {
                                        // The false argument deletes the section but not its
                                        // slides.
                                        sectionProperties.Delete(i, false);
                                    }
                                }
                                Marshal.ReleaseComObject(sectionProperties);
                            }

                            if (options.DeleteAgenda)
                            {
                                AgendaWizardHelpers.CleanAgendas(extract);
                            }
                        }

                        // Save extracted presentation
                        try
                        {
                            // Intelligent-element events are suppressed during the save and turned
                            // back on in finally.
                            IntelligentElements.IntelligentElements.DisableEvents = true;

                            // PDF-only: the reopened intermediate copy is saved as PDF at the real
                            // target.
                            if (!format.HasFlag(Format.Pptx))
                            {
                                string pdfFilePath = TrySaveCopyAs(extract, targetPath, PpSaveAsFileType.ppSaveAsPDF);
                                if (pdfFilePath == null)
                                {
                                    // If the PDF save fails, the copy is closed and null is
                                    // returned, so Execute shows the dialog again.
                                    extract.Close();
                                    Marshal.ReleaseComObject(extract);
                                    extract = null;
                                }
                                else if (format == Format.ProtectedPdf)
                                {
                                    // Cancelling this dialog leaves the PDF written but
                                    // unprotected.
                                    ProtectPdfForm protectForm = new ProtectPdfForm();
                                    PowerPointHelpers.GlueFormToTaskPane(protectForm);
                                    if (protectForm.ShowDialog() == DialogResult.OK)
                                    {
                                        string userPassword = protectForm.UserPasswordEdit.Text.Trim();
                                        string ownerPassword = protectForm.OwnerPasswordEdit.Text.Trim();
                                        bool accessibilityExtraContent = protectForm.AccessibilityExtractContentCheck.Checked;
                                        bool annotations = protectForm.AnnotationsCheck.Checked;
                                        bool assembleDocument = protectForm.AssembleDocumentCheck.Checked;
                                        bool extractContent = protectForm.ExtractContentCheck.Checked;
                                        bool fullQualityPrint = protectForm.PrintingHighRadio.Checked;
                                        bool modifyDocument = protectForm.ModifyDocumentCheck.Checked;
                                        // Printing is allowed when either printing radio is
                                        // checked; full-quality printing only with the high
                                        // option.
                                        bool print = protectForm.PrintingLowRadio.Checked || protectForm.PrintingHighRadio.Checked;

                                        try
                                        {
                                            ProtectPdf(targetPath, userPassword, ownerPassword, accessibilityExtraContent, annotations, assembleDocument, extractContent, fullQualityPrint, modifyDocument, print);
                                        }
                                        catch (Exception exc)
                                        {
                                            UiHelpers.LogError(exc);
                                            UiHelpers.ShowError(ResourceManager.GetString("Extract_ProtectPdfError"));
                                        }
                                    }
                                    protectForm.Dispose();
                                }
                            }
                            else
                            {
                                try
                                {
                                    // The reopened copy already lives at targetPath, so a plain
                                    // Save writes the result there.
                                    PowerPointHelpers.SavingFromCode = true;
                                    extract.Save();
                                }
                                catch (Exception exc)
                                {
                                    UiHelpers.LogError(exc);
                                    // On failure the copy is closed unless it is the user's active
                                    // presentation, then released and nulled so Execute shows the
                                    // dialog again.
                                    if (extract.FullName != actPres.FullName)
                                    {
                                        extract.Close();
                                    }
                                    Marshal.ReleaseComObject(extract);
                                    extract = null;
                                }
                                finally
                                {
                                    PowerPointHelpers.SavingFromCode = false;
                                }
                            }
                        }
                        finally
                        {
                            IntelligentElements.IntelligentElements.DisableEvents = false;
                        }
                    }
                }
            }
            finally
            {
                if (selectedSlides != null)
                {
                    Marshal.ReleaseComObject(selectedSlides);
                }
                // Runs on every exit, including exceptions, so the user's Office name does not
                // stay replaced.
                ResetRegistry(userName, useLocal, useLocalValueKind);
            }

            // Also reached after failed saves, when extract is null.
            Navigator.Navigator.ShowHiddenShapesWarning = true;
            return extract;
        }

        /// <summary>
        /// Temporarily writes the Office UserInfo values in HKCU. The previous UserName and
        /// UseLocal, and UseLocal's value kind, go out through the ref arguments. If the key does
        /// not exist, nothing changes and those stay null and Unknown.
        /// </summary>
        private void SetRegistry(string lastAuthor, ref string userName, ref object useLocal, ref RegistryValueKind useLocalValueKind)
        {
            if (string.IsNullOrWhiteSpace(lastAuthor))
            {
                // A blank author is written as a single space.
                lastAuthor = " ";
            }

            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office\\Common\\UserInfo", true);
                if (key != null)
                {
                    // Captured before overwriting; null means the value did not exist.
                    userName = (string)key.GetValue("UserName");
                    key.SetValue("UserName", lastAuthor, RegistryValueKind.String);
                    useLocal = key.GetValue("UseLocal");
                    if (useLocal != null)
                    {
                        useLocalValueKind = key.GetValueKind("UseLocal");
                    }
                    // UseLocal is forced to DWORD 1 while the saves run. Its old kind was recorded
                    // above so it is restored with the same type.
                    key.SetValue("UseLocal", 1, RegistryValueKind.DWord);
                }
            }
            catch (Exception exc)
            {
                UiHelpers.LogError(exc);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
        }
        /// <summary>
        /// Puts back what SetRegistry saw. A value that was null then did not exist, so it is
        /// deleted, and the false argument means a missing value does not throw.
        /// </summary>
        private void ResetRegistry(string userName, object useLocal, RegistryValueKind useLocalValueKind)
        {
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office\\Common\\UserInfo", true);
                if (key != null)
                {
                    if (userName != null)
                    {
                        key.SetValue("UserName", userName, RegistryValueKind.String);
                    }
                    else
                    {
                        key.DeleteValue("UserName", false);
                    }
                    if (useLocal != null)
                    {
                        key.SetValue("UseLocal", useLocal, useLocalValueKind);
                    }
                    else
                    {
                        key.DeleteValue("UseLocal", false);
                    }
                }
            }
            catch (Exception exc)
            {
                UiHelpers.LogError(exc);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        /// <summary>
        /// Writes happen only when there is text to clear; shapes that already have empty alt text
        /// and title are left alone.
        /// </summary>
        private void DeleteAlternativeTexts(Shape shp)
        {
            if (shp.AlternativeText.Length > 0)
            {
                shp.AlternativeText = "";
            }

            if (shp.Title.Length > 0)
            {
                shp.Title = "";
            }
        }

        /// <summary>
        /// Writes the form's fields into the copy's built-in properties. An empty field is written
        /// as an empty string, so it clears that property.
        /// </summary>
        private void UpdateProperties(Presentation extract, SaveOptionsForm options)
        {
            DocumentProperties props = extract.BuiltInDocumentProperties;
            SetProperty(props, "Title", options.TitleEdit.Text);
            SetProperty(props, "Subject", options.SubjectEdit.Text);
            SetProperty(props, "Author", options.AuthorEdit.Text);
            SetProperty(props, "Keywords", options.KeywordsEdit.Text);
            SetProperty(props, "Comments", options.CommentsEdit.Text);
            SetProperty(props, "Category", options.CategoryEdit.Text);
            SetProperty(props, "Manager", options.ManagerEdit.Text);
            SetProperty(props, "Company", options.CompanyEdit.Text);
            SetProperty(props, "Hyperlink base", options.HyperlinkBaseEdit.Text);
            SetProperty(props, "Content status", options.ContentStatusEdit.Text);

            // Revision number is written only when the editor holds a value, using its string
            // form.
            if (options.RevisionNumberEdit.EditValue != null)
            {
                SetProperty(props, "Revision number", options.RevisionNumberEdit.EditValue.ToString());
            }

            // Creation date needs both the date and the time editors. It combines the date part of
            // one with the hour, minute and second of the other. Any failure is ignored and the
            // copy keeps its date.
            if (options.CreationDatePropertyDateEdit.EditValue != null && options.CreationDatePropertyTimeEdit.EditValue != null)
            {
                try
                {
                    DateTime date = options.CreationDatePropertyDateEdit.DateTime;
                    DateTime time = options.CreationDatePropertyTimeEdit.Time;
                    props["Creation date"].Value = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
                }
                catch
                {
                }
            }
            Marshal.ReleaseComObject(props);
        }

        /// <summary>
        /// Each property is set separately, so a bad name or a rejected value is logged and the
        /// others still apply; a null value throws inside the try and is logged too.
        /// </summary>
        private void SetProperty(DocumentProperties props, string name, string value)
        {
            try
            {
                props[name].Value = value.Trim();
            }
            catch (Exception exc)
            {
                UiHelpers.LogError(exc);
            }
        }

        /// <summary>
        /// Saves a copy of ppt to extractPath. It returns that path on success and null after
        /// showing a warning.
        /// </summary>
        private string TrySaveCopyAs(Presentation ppt, string extractPath, PpSaveAsFileType fileType)
        {
            // SaveCopyAs onto the presentation's own open file is skipped; the path is returned as
            // if saved, and the caller treats that as editing the original.
            if (ppt.FullName == extractPath)
            {
                return extractPath;
            }

            try
            {
                // Creates the target folder first so saving into a new transient or user folder
                // works.
                CreateFolder(extractPath);
                PowerPointHelpers.SaveCopyAs(ppt, extractPath, fileType);
                return extractPath;
            }
            catch (Exception exc)
            {
                UiHelpers.LogError(exc);
                // Tells apart a target already open in PowerPoint from any other failure so the
                // user gets the right message.
                if (PowerPointHelpers.IsOpen(extractPath))
                {
                    UiHelpers.ShowWarning(string.Format(ResourceManager.GetString("TrySave_FileOpen"), Path.GetFileName(extractPath)));
                }
                else
                {
                    UiHelpers.ShowWarning(string.Format(ResourceManager.GetString("TrySave_Error"), extractPath));
                }
                return null;
            }
        }

        /// <summary>
        /// Creates the parent folder of path.
        /// </summary>
        private void CreateFolder(string path)
        {
            try
            {
                // NotSupportedException is swallowed and the save is still attempted.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            catch (NotSupportedException)
            {
            }
            catch
            {
                // Any other failure is retried once after one second; if the retry also fails, the
                // exception goes to TrySaveCopyAs's catch.
                Thread.Sleep(1000);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
        }

        /// <summary>
        /// Opens the PDF at path with PDFsharp, applies passwords and permissions, and writes it
        /// back. A local path is overwritten; an http(s) path is uploaded. Errors are logged and
        /// shown, not rethrown.
        /// </summary>
        private void ProtectPdf(
            string path,
            string userPassword = "",
            string ownerPassword = "",
            bool accessibilityExtraContent = false,
            bool annotations = false,
            bool assembleDocument = false,
            bool extractContent = false,
            bool fullQualityPrint = false,
            bool modifyDocument = false,
            bool print = false)
        {
            try
            {
                // Opened with no password, so this works only on the unprotected PDF just
                // exported.
                PdfSharp.Pdf.PdfDocument doc = PdfReader.Open(path);
                PdfSecuritySettings secSettings = doc.SecuritySettings;
                if (userPassword != "")
                {
                    secSettings.UserPassword = userPassword;
                }

                if (ownerPassword != "")
                {
                    secSettings.OwnerPassword = ownerPassword;
                }
                else
                {
                    // With no owner password given, a random one is generated: 10 characters with
                    // at least 5 non-alphanumeric. This keeps the permissions below in force,
                    // since nobody knows it.
                    secSettings.OwnerPassword = Membership.GeneratePassword(10, 5);
                }

                // PDFsharp 6 has no separate accessibility-extraction permission (PDF 2.0 always grants it): accessibilityExtraContent is not written.
                secSettings.PermitAnnotations = annotations;
                secSettings.PermitAssembleDocument = assembleDocument;
                secSettings.PermitExtractContent = extractContent;
                // Form filling is always denied, whatever the dialog shows.
                secSettings.PermitFormsFill = false;
                secSettings.PermitFullQualityPrint = fullQualityPrint;
                secSettings.PermitModifyDocument = modifyDocument;
                secSettings.PermitPrint = print;

                // Paths starting with "http" are uploaded with PUT using the current Windows
                // credentials. The response is closed so the connection is released.
                if (path.StartsWith("http", StringComparison.Ordinal))
                {
                    System.Net.WebRequest request = System.Net.WebRequest.Create(new Uri(path));
                    request.Method = "PUT";
                    request.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    using (System.IO.Stream stream = request.GetRequestStream())
                    {
                        doc.Save(stream);
                    }
                    request.GetResponse().Close();
                }
                else
                {
                    // Overwrites the unprotected PDF in place.
                    doc.Save(path);
                }
            }
            catch (System.Net.WebException exc)
            {
                // Network failures get their own message; every other error falls through to the
                // general one.
                UiHelpers.LogError(exc);
                UiHelpers.ShowError(ResourceManager.GetString("ProtectPdf_WebError"));
            }
            catch (Exception exc)
            {
                UiHelpers.LogError(exc);
                UiHelpers.ShowError(ResourceManager.GetString("ProtectPdf_Error"));
            }
        }
    }
}
