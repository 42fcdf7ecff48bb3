/*
 * Inserts a list of XML element descriptions into the active PowerPoint presentation, one at a
 * time and from the last to the first. For each element it works out a source path from the
 * element and its parent group, then does one of three things: sets an image as the slide
 * background, pastes an image, or opens a source presentation without a window and copies one of
 * its slides onto the selected slides, the slide in view, or a new slide. The COM objects taken
 * from PowerPoint are held in locals and released in a finally block, so early returns still
 * release them. Elements missing from network shares are collected and reported together after
 * cleanup.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Styles;
using telteZo.Usage;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using telteZo.Helpers;
using System.Windows.Forms;
using System.Xml;
using Alphaleonis.Win32.Filesystem;

using Path = System.IO.Path;
using Microsoft.CSharp.RuntimeBinder;
using Office = Microsoft.Office.Core;
using System.Runtime.InteropServices;

namespace telteZo.Modules.ElementWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class ElementWizard : Module
    {
        #region Paste Elements

        /// <summary>
        /// Each item in xElements must have an XmlElement parent (its group), because the parent is
        /// cast and read for shared attributes. The mode decides which slides are targeted and
        /// whether images become backgrounds. If the presentation has no slides, or the active pane
        /// cannot take a paste, the method shows a message and returns without pasting anything.
        /// </summary>
        public static void PasteElements(List<XmlElement> xElements, PasteMode mode)
        {
            // Every COM reference is declared before the try block, so the finally block can
            // release whichever ones were actually obtained. A reference that is still null was
            // never acquired.
            Presentation presentation = null;
            Slides slides = null;
            DocumentWindow window = null;
            Pane pane = null;
            Panes panes = null;
            Pane slidePane = null;
            Presentation windowPresentation = null;
            Microsoft.Office.Interop.PowerPoint.View view = null;
            dynamic viewSlide = null;
            Selection selection = null;
            SlideRange slideRange = null;
            // This holds the path of a temporary copy used for long or team paths. The finally
            // block deletes the file it names.
            string tempPath = null;

            // This stays null unless more than one element is pasted and the progress setting is
            // on. Later code uses the null check to choose between the progress form and the wait
            // cursor.
            var progress = (Progress)null;

            // This collects the display names of elements whose files are on UNC paths but do not
            // exist. The list is shown in one message after the finally block.
            List<string> missingElementsNames = new List<string>();

            // Selected slides
            List<Slide> targetPasteSlides = new List<Slide>();

            try
            {
                // Keeping the source language can be turned on globally here. It can also be
                // turned on per element through its keepLanguage attribute; either one is enough
                // to skip the language change.
                var keepLanguage = Settings.Read("ElementWizardKeepLanguage", false);

                // A single element, or the progress setting being off, gets a wait cursor instead
                // of a progress form.
                if (xElements.Count > 1 && Settings.Read("ElementWizardShowProgress", true))
                {
                    progress = new telteZo.Forms.Progress(false)
                    {
                        Heading = telteZo.Resources.Modules.ElementWizard.ElementWizard.Progress_Heading,
                        Info = string.Format(telteZo.Resources.Modules.ElementWizard.ElementWizard.Progress_Info, 0, xElements.Count),
                        Title = telteZo.Resources.Modules.ElementWizard.ElementWizard.Progress_Title
                    };

                    progress.Show();
                    // DoEvents lets the new form paint before the long paste loop blocks the UI
                    // thread.
                    System.Windows.Forms.Application.DoEvents();
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;
                }

                presentation = PowerPointHelpers.PptApp.ActivePresentation;
                slides = presentation.Slides;

                // The empty-slides check comes before any window or pane is touched, so nothing is
                // pasted into an empty deck.
                if (slides.Count == 0)
                {
                    UiHelpers.ShowInformation(telteZo.Resources.Modules.ElementWizard.ElementWizard.PasteElements_NoSlides, FormLocation.NearCursor);
                    return; // finally deletes instances!
                }

                window = PowerPointHelpers.PptApp.ActiveWindow;

                if (mode == PasteMode.PasteOnSelectedSlides)
                {
                    // Only this mode reads the selection. The slides it yields become the paste
                    // targets.
                    selection = window.Selection;

                    // Reading SlideRange can throw, depending on what is selected. Any exception
                    // leaves slideRange null, and the slide in view is used as the target further
                    // down.
                    try { slideRange = selection.SlideRange; }
                    catch { }

                    if (slideRange != null)
                    {
                        foreach (Slide slide in slideRange.OfType<Slide>())
                        {
                            targetPasteSlides.Add(slide);
                        }
                    }
                }

                // Master replacement and background modes do not paste into the active pane, so
                // they skip the view-type check.
                if (mode != PasteMode.ReplaceInMaster && mode != PasteMode.SlideBackground)
                {
                    pane = window.ActivePane;
                    // Slide, master, sorter and title-master panes are accepted as they are.
                    // Outline and thumbnail panes are redirected to the slide pane, but only when
                    // the window is in Normal view. Any other view type shows a hint and ends the
                    // method.
                    switch (pane.ViewType)
                    {
                        case PpViewType.ppViewSlide:
                            break;
                        case PpViewType.ppViewSlideMaster:
                            break;
                        case PpViewType.ppViewSlideSorter:
                            break;
                        case PpViewType.ppViewTitleMaster:
                            break;
                        case PpViewType.ppViewOutline:
                        case PpViewType.ppViewThumbnails:
                        case PpViewType.ppViewMasterThumbnails:

                            if (window.ViewType == PpViewType.ppViewNormal)
                            {
                                panes = window.Panes;
                                // Index 2 of the Normal view's panes is taken as the slide pane.
                                // It is activated so that later pastes and the view's slide refer
                                // to it.
                                slidePane = panes[2];
                                slidePane.Activate();
                            }
                            else
                            {
                                UiHelpers.ShowInformation(telteZo.Resources.Modules.ElementWizard.ElementWizard.PasteElements_GoToNormalView, FormLocation.NearCursor);
                                return; // finally deletes instances!
                            }

                            break;

                        default:
                            UiHelpers.ShowInformation(telteZo.Resources.Modules.ElementWizard.ElementWizard.PasteElements_GoToNormalView, FormLocation.NearCursor);
                            return; // finally deletes instances!                            
                    }
                }


                // Its DefaultLanguageID is applied to the source shapes below, and it is passed to
                // UpdatePastedContent as the destination presentation.
                windowPresentation = window.Presentation;

                view = window.View;
                // This holds the slide shown in the view, which is a master
                // instead of a Slide in master views. It is released in the finally block, so
                // other code must not release it separately.
                viewSlide = view.Slide;

                // When nothing usable was selected, the slide in view becomes the only target.
                // That makes it both a target slide and viewSlide, which the release logic in the
                // finally block takes into account.
                if (mode == PasteMode.PasteOnSelectedSlides && targetPasteSlides.Count == 0)
                {
                    targetPasteSlides.Add(viewSlide);
                }

                // This counter is used only for the progress text. It counts up from 1, even
                // though the elements are handled in reverse order.
                int _count = 0;

                // The explicit type argument selects Enumerable.Reverse, which returns a reversed
                // sequence, instead of List.Reverse, which would reverse xElements in place. The
                // first element in the list is therefore inserted last.
                foreach (var xElement in xElements.Reverse<XmlElement>())
                {
                    if (progress != null)
                    {
                        progress.Info = string.Format(telteZo.Resources.Modules.ElementWizard.ElementWizard.Progress_Info, ++_count, xElements.Count);
                        progress.SetPercentage(_count, xElements.Count);
                    }

                    // AutoStyle skips an element only when both layout ids are non-empty and
                    // differ. For example, element "A" with active layout "B" is skipped. An
                    // element with an empty layoutId, or with no attribute, is always pasted.
                    if (mode == PasteMode.AutoStyle)
                    {
                        if (xElement.HasAttribute("layoutId"))
                        {
                            string layoutIdOfElement = xElement.GetAttribute("layoutId").Trim();
                            string layoutIdForActiveSlide = telteZo.Styles.StyleManager.GetLayoutId().Trim();

                            if (!string.IsNullOrEmpty(layoutIdOfElement) && !string.IsNullOrEmpty(layoutIdForActiveSlide) && layoutIdOfElement != layoutIdForActiveSlide)
                            {
                                continue;
                            }
                        }
                    }

                    // This is true only in PasteElement mode. Master views force it to true
                    // further down, so that shapes go onto the master instead of a new slide.
                    bool isUserElement = mode == PasteMode.PasteElement;
                    // Elements named "element" are the user's own elements. Their files are looked
                    // up under MyElementsPath and they are tracked with kind "M".
                    bool isCommonUserElement = xElement.LocalName == "element";
                    bool isTeamElement = false;

                    string file = xElement.GetAttribute("file");
                    string slideNo = xElement.GetAttribute("slideNo");
                    string id = xElement.GetAttribute("id");

                    string deleteTags = xElement.GetAttribute("deleteTags");

                    // The cast throws if the parent is not an XmlElement. The group supplies the
                    // common flag and a default zOrder.
                    var xGroup = (XmlElement)xElement.ParentNode;

                    bool isCommon = FileHelpers.ParseBool(xGroup.GetAttribute("common"), false);

                    var style = StyleManager.GetStyle();

                    // The element's zOrder overrides the group's, and Int32.MaxValue is the
                    // fallback when neither is parsed. For example, a group zOrder of 3 with none
                    // on the element gives 3.
                    int zOrder = FileHelpers.ParseInt(xGroup.GetAttribute("zOrder"), Int32.MaxValue);
                    zOrder = FileHelpers.ParseInt(xElement.GetAttribute("zOrder"), zOrder);

                    // The usage key joins kind, style id, file-or-id and slide number with
                    // semicolons. For example, a style element with file a.pptx and slide 2 gives
                    // "S;<style id>;a.pptx;2", while a common element with id x and no slide gives
                    // "C;;x;".
                    string actionParam = string.Join(";",
                        isCommonUserElement ? "M" : isCommon ? "C" : "S",
                        isCommon || isCommonUserElement ? "" : style.Id,
                        string.IsNullOrWhiteSpace(file) ? id : file,
                        slideNo);

                    UsageTracker.Track("ElementWizard", "PasteElement", actionParam);

                    // The branches below are tested in order, and the first match sets fullPath
                    // and slideNoIndex. Only the final branch reads slideNo strictly.
                    string fullPath;
                    int slideNoIndex;

                    if (isCommonUserElement)
                    {
                        // User Element

                        if (xElement.HasAttribute("file"))
                        {
                            // The paths are joined by plain concatenation, not Path.Combine, so
                            // any separator has to be part of MyElementsPath already.
                            fullPath = MyElementsPath + xElement.GetAttribute("file");
                        }
                        else
                        {
                            fullPath = MyElementsPath + xElement.GetAttribute("id") + ".pptx";
                        }

                        // A user element file carries its content on slide 1, so the slideNo
                        // attribute is ignored here.
                        slideNoIndex = 1;
                    }
                    else if (TeamElementsCore.IsTeamElements(xElement))
                    {
                        isTeamElement = true;
                        fullPath = TeamElementsCore.GetFullPath(xElement);
                        slideNoIndex = 1;  // Teams Elements uses file paths to PowerPoint documents
                    }
                    else if (Environment.ExpandEnvironmentVariables(file).StartsWith("\\\\"))
                    {
                        // user provided file path on a network share
                        fullPath = Environment.ExpandEnvironmentVariables(file);
                        // Environment variables are expanded before the UNC check, so a value such
                        // as "%SHARE%\x.pptx" counts as a network path if it expands to one
                        // starting with two backslashes.
                        slideNoIndex = FileHelpers.ParseInt(slideNo, 1);
                    }
                    else if (string.IsNullOrWhiteSpace(file) && !string.IsNullOrWhiteSpace(id))
                    {
                        // An element with an id but no file maps to id + ".pptx" in the style's or
                        // common element folder.
                        fullPath = ElementWizardPath(style, isCommon) + id + ".pptx";
                        slideNoIndex = 1;
                    }
                    else if (IsSupportedImage(file))
                    {
                        fullPath = GetElementsPath(style, file, isCommon);
                        slideNoIndex = 1;
                    }
                    else
                    {
                        // Web links are handed to the shell through Process.Start to open outside
                        // PowerPoint. Nothing is pasted for them.
                        if (file.StartsWith("http://", StringComparison.Ordinal) || file.StartsWith("https://", StringComparison.Ordinal))
                        {
                            System.Diagnostics.Process.Start(file);
                            continue;
                        }

                        // Here slideNo must be a whole number. int.Parse throws otherwise, which
                        // ends the whole paste through the finally block.
                        slideNoIndex = int.Parse(slideNo);
                        fullPath = GetElementsPath(style, file, isCommon);
                    }


                    // A missing file on a UNC path is collected for one summary message. A missing
                    // local file is reported as a warning right away. In both cases only that
                    // element is skipped.
                    if (File.Exists(fullPath) == false)
                    {
                        if (fullPath.StartsWith("\\\\"))
                        {
                            // Report missing on shared drive
                            string elementName = telteZo.Helpers.XmlHelpers.GetAttributeInCurrentCulture(xElement, "name");
                            missingElementsNames.Add(string.IsNullOrWhiteSpace(elementName) ? telteZo.Resources.Modules.ElementWizard.ElementWizard.PasteElements_Untitled : elementName);
                        }
                        else
                        {
                            UiHelpers.ReportError($"File '{fullPath}' not found.", System.Diagnostics.EventLogEntryType.Warning);
                        }

                        continue;
                    }

                    // IMAGES & BACKGROUND IMAGES

                    bool imageType = IsSupportedImage(fullPath);

                    // Background mode accepts image files only. Presentation files are reported
                    // and skipped, and nothing is pasted for them.
                    if (mode == PasteMode.SlideBackground)
                    {
                        if (imageType)
                        {
                            SetSlideBackground(fullPath, xElement);
                        }
                        else
                        {
                            UiHelpers.ReportError($"File '{fullPath}' cannot be set as slide background.", System.Diagnostics.EventLogEntryType.Warning);
                        }

                        continue;
                    }

                    if (imageType)
                    {
                        // The resize factor falls back to 0 when no resize attribute is found or
                        // parsed. PasteImage receives it together with ImageMode.Undefined.
                        float resizeValue = FileHelpers.ParseFloat(XmlHelpers.GetAttributeRecursive(xElement, "resize"), 0f);

                        PasteImage(fullPath, isUserElement, resizeValue, ImageMode.Undefined);
                        continue;
                    }


                    // PPT / PPTX

                    Microsoft.Office.Interop.PowerPoint.Presentations presentations = PowerPointHelpers.PptApp.Presentations;
                    Microsoft.Office.Interop.PowerPoint.Presentation sourcePresentation = null;

                    try
                    {
                        // Paths longer than 259 characters go past the classic Windows MAX_PATH of
                        // 260, which counts the terminator. These, and team elements outside
                        // Paths.User, are copied to a temp file first. File here is the
                        // Alphaleonis class imported above.
                        if (fullPath.Length > 259 || (isTeamElement && !fullPath.StartsWith(Paths.User, StringComparison.OrdinalIgnoreCase)))
                        {
                            tempPath = Path.GetTempFileName();
                            File.Copy(fullPath, tempPath, true);
                            // The arguments are, in order: not read-only, opened as untitled, and
                            // without a window. The file is therefore opened invisibly, and the
                            // user's deck stays the active one.
                            sourcePresentation = presentations.Open(tempPath, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                        }
                        else
                        {
                            sourcePresentation = presentations.Open(fullPath, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                        }
                    }
                    catch (Exception openException)
                    {
                        // When VBA is disabled, the element is skipped with no message.
                        if (PowerPointHelpers.IsVBAOff(false))
                        {
                            // VBA is set to disabled
                            continue;
                        }

                        // If the path could be removed from PowerPoint's disabled items, opening
                        // is tried once more with fullPath. Otherwise the first exception is
                        // reported.
                        if (PowerPointHelpers.DeleteFromDisabledItems(fullPath))
                        {
                            try
                            {
                                sourcePresentation = presentations.Open(fullPath, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                            }
                            catch (Exception retryException)
                            {
                                UiHelpers.ReportError($"The template '{fullPath}' could not be opened.\r\n{retryException.ToString()}", System.Diagnostics.EventLogEntryType.Warning);

                                continue;
                            }
                        }
                        else
                        {
                            UiHelpers.ReportError($"The template '{fullPath}' could not be opened or removed from disabled items.\r\n{openException.ToString()}", System.Diagnostics.EventLogEntryType.Warning);

                            continue;
                        }
                    }

                    if (sourcePresentation != null)
                    {
                        Slides sourceSlides = sourcePresentation.Slides;
                        if (sourceSlides.Count > 0)
                        {
                            Slide sourceSlide = null;
                            // An out-of-range slide number leaves sourceSlide null, and the element is
                            // then skipped.
                            try { sourceSlide = sourceSlides[slideNoIndex]; }
                            catch { }

                            if (sourceSlide != null)
                            {
                                // Unless the language is kept, the text in the source slide's
                                // shapes is switched to the destination presentation's default
                                // language before copying.
                                if (!(keepLanguage || FileHelpers.ParseBool(xElement.GetAttribute("keepLanguage"), false)))
                                {
                                    Shapes shapes = sourceSlide.Shapes;

                                    telteZo.Modules.SetLanguage.SetLanguage.Iterate(shapes, (int)windowPresentation.DefaultLanguageID);
                                    Marshal.ReleaseComObject(shapes);
                                }

                                if (mode == PasteMode.PasteOnSelectedSlides)
                                {
                                    foreach (Slide pasteSlide in targetPasteSlides)
                                    {
                                        Shapes shapesOfSlide = pasteSlide.Shapes;
                                        // The shape count is taken before pasting and passed on as
                                        // lastShapeIndex. The Shapes wrapper is released right
                                        // away, because only the number is needed.
                                        int lastShapeIndex = shapesOfSlide.Count;
                                        Marshal.ReleaseComObject(shapesOfSlide);

                                        bool handled = false;
                                        // If TryPasteOnCurrentSlide sets handled, it has done the
                                        // whole paste itself, and UpdatePastedContent is skipped
                                        // for that slide.
                                        TryPasteOnCurrentSlide(view, sourceSlide, pasteSlide, zOrder, ref handled);

                                        if (handled == false)
                                        {
                                            UpdatePastedContent(xElement, sourcePresentation, windowPresentation, sourceSlides, sourceSlide, pasteSlide, style, isCommonUserElement | isTeamElement, false, lastShapeIndex, deleteTags);
                                        }
                                    }
                                }
                                else
                                {
                                    // When viewSlide is not a Slide, the view shows a master.
                                    // Forcing isUserElement means shapes are pasted onto the
                                    // master rather than onto a new slide.
                                    bool pasteAsMaster = !(viewSlide is Slide); // viewSlide references either slide master or a group of slide masters selected

                                    if (pasteAsMaster)
                                    {
                                        isUserElement = true;
                                    }

                                    bool insertAsNewSlide = false;
                                    dynamic targetSlideOrNew = null;
                                    int lastShapeIndex = 0;

                                    if (isUserElement)
                                    {
                                        Shapes shapesOfSlide = ((dynamic) viewSlide).Shapes;
                                        int shapeCount = shapesOfSlide.Count;
                                        Marshal.ReleaseComObject(shapesOfSlide);

                                        // Here the ref flag means the element could not go onto
                                        // the slide in view. When it stays false, the view slide
                                        // becomes the target and its earlier shape count is used
                                        // as lastShapeIndex.
                                        TryPasteOnCurrentSlide(view, sourceSlide, viewSlide, zOrder, ref insertAsNewSlide);
                                        if (insertAsNewSlide == false)
                                        {
                                            targetSlideOrNew = viewSlide;
                                            lastShapeIndex = shapeCount;
                                        }
                                    }

                                    bool cannnotInsertInMaster = false;
                                    // Non-user elements always get a new slide, and user elements
                                    // get one only when flagged. The non-short-circuit | on two
                                    // bools gives the same result as ||.
                                    bool pasteAsNewSlide = !isUserElement | insertAsNewSlide;

                                    if (pasteAsNewSlide)
                                    {
                                        // Only real slides can have a new slide inserted after
                                        // them. In a master view, the flag leads to a warning
                                        // after UpdatePastedContent has run.
                                        if (viewSlide is Slide)
                                        {
                                            targetSlideOrNew = InsertAsNewSlide(xElement, window, slides, fullPath, sourceSlide, viewSlide, style, isCommonUserElement | isTeamElement);
                                        }
                                        else
                                        {
                                            cannnotInsertInMaster = true;
                                        }
                                    }

                                    UpdatePastedContent(xElement, sourcePresentation, windowPresentation, sourceSlides, sourceSlide, targetSlideOrNew, style, isCommonUserElement | isTeamElement, pasteAsNewSlide, lastShapeIndex, deleteTags);

                                    if (cannnotInsertInMaster)
                                    {
                                        UiHelpers.ShowWarning(telteZo.Resources.Modules.ElementWizard.ElementWizard.CannotInsertInMaster, FormLocation.NearCursor);
                                    }
                                    else if (insertAsNewSlide & isUserElement && !Settings.Read("noInsertedAsNewSlideInfo", false))
                                    {
                                        bool admitted = false;
                                        UiHelpers.ShowMessageBoxWithCheck(telteZo.Resources.Modules.ElementWizard.ElementWizard.NoInsertedAsNewSlideInfo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, telteZo.Resources.Modules.ElementWizard.ElementWizard.NoInsertedAsNewSlideInfo_CheckLabel, ref admitted);
                                        if (admitted)
                                        {
                                            Settings.Write("noInsertedAsNewSlideInfo", true);
                                        }
                                    }


                                    // A newly inserted slide is released here. viewSlide itself is
                                    // excluded because the finally block releases it.
                                    if (targetSlideOrNew != null && targetSlideOrNew != viewSlide)
                                    {
                                        Marshal.ReleaseComObject(targetSlideOrNew);
                                    }
                                }

                                Marshal.ReleaseComObject(sourceSlide);
                            }
                        }

                        // The source is closed before its wrappers are released, and each
                        // element's source presentation is closed before the next element is
                        // opened.
                        sourcePresentation.Close();

                        Marshal.ReleaseComObject(sourceSlides);
                        Marshal.ReleaseComObject(sourcePresentation);
                    }
                    else
                    {
                        // This branch runs when the source presentation reference is null after
                        // the open attempts.
                        UiHelpers.ShowInformation(telteZo.Resources.Modules.ElementWizard.ElementWizard.ElementNotSupportedInCurrentStyle_Error, FormLocation.NearCursor);
                    }

                    Marshal.ReleaseComObject(presentations);
                }
            }
            finally
            {
                // The cursor is reset only if the wait cursor was set earlier, so a progress-form
                // run leaves the cursor alone.
                if (Cursor.Current == Cursors.WaitCursor)
                {
                    Cursor.Current = Cursors.Default;
                }

                // A target slide that is the same object as viewSlide (added when the selection
                // was empty) is skipped here, because it is released further down.
                foreach (Slide targetPasteSlide in targetPasteSlides)
                {
                    if (targetPasteSlide != viewSlide)
                    {
                        Marshal.ReleaseComObject(targetPasteSlide);
                    }
                }

                if (progress != null)
                {
                    progress.Close();
                }

                // References are released roughly in reverse order of acquisition: selection
                // pieces first, then view objects, panes, the window, slides and presentation.
                if (slideRange != null)
                {
                    Marshal.ReleaseComObject(slideRange);
                }

                if (selection != null)
                {
                    Marshal.ReleaseComObject(selection);
                }
                if (viewSlide != null)
                {
                    Marshal.ReleaseComObject(viewSlide);
                }
                if (view != null)
                {
                    Marshal.ReleaseComObject(view);
                }
                if (windowPresentation != null)
                {
                    Marshal.ReleaseComObject(windowPresentation);
                }
                if (slidePane != null)
                {
                    Marshal.ReleaseComObject(slidePane);
                }
                if (panes != null)
                {
                    Marshal.ReleaseComObject(panes);
                }
                if (pane != null)
                {
                    Marshal.ReleaseComObject(pane);
                }
                if (window != null)
                {
                    Marshal.ReleaseComObject(window);
                }
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }
                if (presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
                // Failure to delete the temp copy is only logged, and the method carries on.
                if (tempPath != null)
                {
                    try { File.Delete(tempPath); }
                    catch (Exception deleteException) { UiHelpers.LogError("Could not delete temp copy: " + tempPath); UiHelpers.LogError(deleteException); }
                }
            }

            // This runs after cleanup, and only when the try block finished without an exception.
            // Early returns leave the list empty, so no message appears in those cases.
            if (missingElementsNames.Count > 0)
            {
                UiHelpers.ShowInformation(string.Format(telteZo.Resources.Modules.ElementWizard.ElementWizard.PasteElements_Offline, string.Join(Environment.NewLine, missingElementsNames)), FormLocation.NearCursor);
            }
        }
        #endregion
    }
}
