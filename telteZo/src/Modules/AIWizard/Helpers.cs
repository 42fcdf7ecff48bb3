/*
 * Connects PowerPoint's live selection and text to a small HTML-like markup for the AI wizard. One
 * path shows a modal dialog when a bare caret sits in text, then widens the selection to the word,
 * paragraph, shape or slide by reading the active window's selection again. A second path turns a
 * TextRange2 into markup (p, nested ul/ol, b/i/u/sub/sup) and later parses edited markup back in:
 * it inserts formatted text after the old text and deletes the original characters last. String
 * extensions split off and restore leading and trailing whitespace around p and body wrappers, and
 * slide tags marking translation source or target are queried and removed. COM objects obtained
 * along the way are released with Marshal.ReleaseComObject in finally blocks.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Holds no state. Each PowerPoint helper reads PowerPointHelpers.PptApp.ActiveWindow when it
    /// runs, so its result depends on the selection and view at the moment of the call, not when
    /// the wizard opened.
    /// </summary>
    public static class Helpers
    {
        // PowerPoint helpers
        public static void ExtendCaretInText(AIWizardExtendSelectionForm.EExtendSelectionMode mode, int parentFormLeft, int parentFormTop, int parentFormWidth, int parentFormHeight, ref bool doNotAskAgainForSelectionExtension)
        {
            // show choice to extend selection if caret is in text
            if (!doNotAskAgainForSelectionExtension && IsSelectionCaretInText())
            {
                // show form
                var frmExtend = new AIWizardExtendSelectionForm(mode);
                // Centres the dialog over the parent rectangle. With parentFormLeft 100,
                // parentFormWidth 800 and a 400-wide dialog, the left edge is 100 + (800 - 400) /
                // 2 = 300. Integer division drops the odd pixel, and a dialog wider than the
                // parent gets a negative offset and starts left of it.
                int displaYLeft = parentFormLeft + ((parentFormWidth - frmExtend.Width) / 2);
                int displaYTop = parentFormTop + ((parentFormHeight - frmExtend.Height) / 2);
                // Without Manual, the form's own start position would override the Location set on
                // the next line.
                frmExtend.StartPosition = FormStartPosition.Manual;
                frmExtend.Location = new Point(displaYLeft, displaYTop);
                // Blocks until the dialog closes. Passing PowerPoint's window as owner keeps the
                // dialog in front of PowerPoint while it is open.
                frmExtend.ShowDialog(PowerPointHelpers.IWin32Window());
                // Cancelling or closing the dialog leaves both the selection and the ref flag
                // untouched.
                if (frmExtend.DialogResult == DialogResult.OK)
                {
                    // handle the user's choice
                    if (mode == AIWizardExtendSelectionForm.EExtendSelectionMode.PresentationLanguage &&
                        frmExtend.DoNotAskAgain)
                    {
                        // The flag only lives in the caller's variable passed by ref, and it is
                        // set only in PresentationLanguage mode; a ticked box in any other mode
                        // has no effect.
                        doNotAskAgainForSelectionExtension = true;
                    }

                    // Each helper below reads the selection again from PowerPoint instead of
                    // getting it from here. StayAsIs and any unlisted result leave the caret where
                    // it is.
                    switch (frmExtend.ExtendSelectionResult)
                    {
                        case AIWizardExtendSelectionForm.EExtendSelectionResult.StayAsIs:
                            break;
                        case AIWizardExtendSelectionForm.EExtendSelectionResult.SelectWord:
                            SelectWordContainingCaret();
                            break;
                        case AIWizardExtendSelectionForm.EExtendSelectionResult.SelectParagraph:
                            SelectParagraphContainingCaret();
                            break;
                        case AIWizardExtendSelectionForm.EExtendSelectionResult.SelectShape:
                            SelectShapeContainingCaret();
                            break;
                        case AIWizardExtendSelectionForm.EExtendSelectionResult.SelectSlide:
                            SelectSlideContainingCaret();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only when the selection type is text and its TextRange2 has zero length,
        /// i.e. a blinking caret with nothing highlighted. Any exception, such as having no active
        /// window, is logged and gives false, so the dialog is not shown.
        /// </summary>
        private static bool IsSelectionCaretInText()
        {
            // returns true if the caret is placed in a text
            // and no letters are selected

            Microsoft.Office.Interop.PowerPoint.DocumentWindow pptWindow = null;
            Microsoft.Office.Interop.PowerPoint.Selection pptSelection = null;
            bool retValue = false;

            try
            {
                // a real selection could contain both text and objects
                pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                pptSelection = pptWindow.Selection;
                // One highlighted character already gives a non-zero length, so the caller skips
                // the dialog and keeps the user's own selection.
                if ((pptSelection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText) &&
                    pptSelection.TextRange2.Text.Length == 0)
                {
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // The selection was taken from the window, so it is released before the window.
                if (pptSelection != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSelection);
                }                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Takes the paragraph that holds the caret and walks its words until one spans the caret's
        /// position, then selects that word. Nothing changes when the caret is not a bare caret in
        /// text, or when no word can be matched.
        /// </summary>
        private static void SelectWordContainingCaret()
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow pptWindow = null;
            Microsoft.Office.Core.TextRange2 parentParagraph = null;
            Microsoft.Office.Core.TextRange2 wordToSelect = null;
            Microsoft.Office.Core.TextRange2 oldSelection = null;

            try
            {
                // Null when the selection is not a zero-length text range or a COM call failed,
                // which skips both the word search and the selection.
                parentParagraph = GetParagraphContainingCaret();
                if (parentParagraph != null)
                {
                    pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                    // A zero-length range, so its Start is the character position the caret stands
                    // before.
                    oldSelection = pptWindow.Selection.TextRange2;
                    // locate the word
                    foreach (Microsoft.Office.Core.TextRange2 aWord in parentParagraph.Words[-1, -1])
                    {
                        // check if the caret (selection start) is located in this nonbreaking-terminated string                    
                        if (aWord.Start <= oldSelection.Start && oldSelection.Start <= (aWord.Start + aWord.Length - 1))
                        {
                            // A word spans positions Start to Start + Length - 1. A word at Start
                            // 5 with Length 4 matches a caret Start of 5 to 8, and a caret at 9 is
                            // tested against the next word.
                            wordToSelect = aWord;
                            break;
                        }
                        else
                        {
                            // Words that don't match are released at once. The matching word is
                            // kept for Select and released in the finally block.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(aWord);
                        }
                    }
                    // the caret might have been at the end of the paragraph (no match)
                    if (wordToSelect == null && oldSelection.Length == 0 &&
                        oldSelection.Start == (parentParagraph.Start + parentParagraph.Length - 1))
                    {
                        // Fallback for a caret whose Start equals the paragraph's last position
                        // (paragraph Start 1, Length 6 gives position 6) when the loop matched
                        // nothing. The last word of the paragraph is taken instead.
                        if (parentParagraph.Words[-1, -1].Count > 0)
                        {
                            // Item is 1-based, so passing Count gets the last word.
                            wordToSelect = parentParagraph.Words[-1, -1].Item(parentParagraph.Words[-1, -1].Count);
                        }
                    }
                }
                // wordToSelect stays null when the paragraph was not found or no word matched, and
                // the selection is then left alone.
                if (wordToSelect != null)
                {
                    // The window's view is aligned with the active pane first, so Select acts in
                    // the pane where the caret was.
                    ActivateSuitableView();
                    wordToSelect.Select();
                }
            }
            finally
            {
                if (oldSelection != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oldSelection);
                }                if (wordToSelect != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wordToSelect);
                }                if (parentParagraph != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(parentParagraph);
                }                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }
        }

        /// <summary>
        /// Widens a bare caret to its whole paragraph. The paragraph range comes back from
        /// GetParagraphContainingCaret, which hands over ownership, so it is released here.
        /// </summary>
        private static void SelectParagraphContainingCaret()
        {
            Microsoft.Office.Core.TextRange2 currentParagraph = null;

            try
            {
                // Null means not a bare caret in text, or an error already logged; nothing is
                // selected in that case.
                currentParagraph = GetParagraphContainingCaret();
                if (currentParagraph != null)
                {
                    ActivateSuitableView();
                    currentParagraph.Select();
                }
            }
            finally
            {
                if (currentParagraph != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(currentParagraph);
                }
            }
        }

        /// <summary>
        /// Returns the paragraph TextRange2 of the caret's shape whose span covers the caret, or
        /// null. The caller owns the returned range and must release it. Intermediate window, pane,
        /// selection, shape and frame objects are released here.
        /// </summary>
        private static Microsoft.Office.Core.TextRange2 GetParagraphContainingCaret()
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow pptWindow = null;
            Microsoft.Office.Interop.PowerPoint.Pane activePane = null;
            Microsoft.Office.Interop.PowerPoint.Selection pptSelection = null;
            Microsoft.Office.Interop.PowerPoint.TextFrame2 shapeTextFrame = null;
            Microsoft.Office.Interop.PowerPoint.Shape caretShape = null;
            Microsoft.Office.Core.TextRange2 selectionTextRange = null;
            Microsoft.Office.Core.TextRange2 allTheParagraphs = null;
            Microsoft.Office.Core.TextRange2 currentParagraph = null;

            try
            {
                pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                activePane = pptWindow.ActivePane;
                pptSelection = pptWindow.Selection;
                // Read before the type check because both the length test and the Start comparison
                // in the loop use it.
                selectionTextRange = pptSelection.TextRange2;
                // find caret paragraph only with caret and in text
                if (pptSelection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText &&
                    selectionTextRange.Length == 0)
                {
                    // Gets either the notes body placeholder, a selected table cell's shape, or
                    // the first selected shape, depending on the active pane.
                    caretShape = GetShapeContainingCaret();
                    shapeTextFrame = caretShape.TextFrame2;
                    allTheParagraphs = shapeTextFrame.TextRange;
                    if (allTheParagraphs != null)
                    {
                        // Asks for every paragraph of the shape's text, with -1 for both start and
                        // length, so the loop can compare each paragraph's span with the caret
                        // position.
                        Microsoft.Office.Core.TextRange2 temp = allTheParagraphs.Paragraphs[-1, -1];
                        foreach (Microsoft.Office.Core.TextRange2 aParagraph in temp)
                        {
                            // check if the caret (selection start) is located in this nonbreaking-terminated string                    
                            if (aParagraph.Start <= selectionTextRange.Start && selectionTextRange.Start <= (aParagraph.Start + aParagraph.Length - 1))
                            {
                                // Same span test as for words. A paragraph's Length includes its
                                // closing paragraph mark, so a caret just before that mark still
                                // falls in this paragraph.
                                currentParagraph = aParagraph;
                                break;
                            }
                            else if(aParagraph != null)
                            {
                                // Paragraphs that don't match are released as the loop goes, and
                                // the match is handed to the caller.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(aParagraph);
                            }
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                    }
                }
                // currentParagraph is not released in the finally block below, since the caller
                // uses it for selection.
                return currentParagraph;
            }
            catch (Exception ex)
            {
                // Any COM or null failure along the way is logged and turned into a null result,
                // which every caller treats as nothing to select.
                UiHelpers.LogError(ex);
                return null;
            }
            finally
            {
                if (shapeTextFrame != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeTextFrame);
                }                if (selectionTextRange != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectionTextRange);
                }                if (caretShape != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(caretShape);
                }                if (pptSelection != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSelection);
                }                if (activePane != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activePane);
                }                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }
        }

        /// <summary>
        /// Widens a bare caret to the shape that holds it, or to the table cell's shape when the
        /// caret is inside a table.
        /// </summary>
        private static void SelectShapeContainingCaret()
        {
            Microsoft.Office.Interop.PowerPoint.Shape caretShape = null;

            try
            {
                caretShape = GetShapeContainingCaret();
                if (caretShape != null)
                {
                    ActivateSuitableView();
                    // msoTrue makes the shape replace the current selection instead of being added
                    // to it.
                    caretShape.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
                }
            }
            finally
            {
                if (caretShape != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(caretShape);
                }
            }
        }

        /// <summary>
        /// Finds the shape whose text holds the caret in one of three ways: the body placeholder of
        /// the notes page when the notes pane is active in slide or normal view, the selected
        /// cell's shape inside a table, or the first shape of the child or top-level shape range.
        /// The caller owns the returned shape; errors are logged and give null.
        /// </summary>
        private static Microsoft.Office.Interop.PowerPoint.Shape GetShapeContainingCaret()
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow pptWindow = null;
            Microsoft.Office.Interop.PowerPoint.Pane activePane = null;
            Microsoft.Office.Interop.PowerPoint.Selection pptSelection = null;
            Microsoft.Office.Interop.PowerPoint.ShapeRange selectedShapeRange = null;
            Microsoft.Office.Interop.PowerPoint.Shape selectedShape = null;
            Microsoft.Office.Interop.PowerPoint.Table tableShape = null;
            Microsoft.Office.Interop.PowerPoint.Columns tableColumns = null;
            Microsoft.Office.Interop.PowerPoint.Rows tableRows = null;
            Microsoft.Office.Interop.PowerPoint.Shape caretShape = null;
            Microsoft.Office.Core.TextRange2 selectionTextRange = null;
            Microsoft.Office.Interop.PowerPoint.SlideRange selectedSlides = null;
            Microsoft.Office.Interop.PowerPoint.SlideRange curSlide = null;
            Microsoft.Office.Interop.PowerPoint.Slide activeSlide = null;
            Microsoft.Office.Interop.PowerPoint.Shapes shapesOnSlide = null;
            int i;
            int j;

            try
            {
                pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                activePane = pptWindow.ActivePane;
                pptSelection = pptWindow.Selection;
                selectionTextRange = pptSelection.TextRange2;
                // find shape containing the caret
                if (activePane.ViewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNotesPage &&
                    (pptWindow.ViewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlide |
                     pptWindow.ViewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNormal))
                {
                    // Notes-pane branch. The caret is in the notes text, so the shape is looked up
                    // on the notes page of the first selected slide.
                    selectedSlides = pptSelection.SlideRange;
                    // SlideRange indexing is 1-based, so [1] is the first selected slide.
                    activeSlide = selectedSlides[1];
                    // NotesPage returns a SlideRange, whose Shapes are the notes page's
                    // placeholders.
                    curSlide = activeSlide.NotesPage;
                    shapesOnSlide = curSlide.Shapes;
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape anynt in shapesOnSlide)
                    {
                        // Only placeholders have a PlaceholderFormat, so the shape type is checked
                        // before the placeholder type is read.
                        if (anynt.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder)
                        {
                            if (anynt.PlaceholderFormat.Type == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody)
                            {
                                // found it!
                                caretShape = anynt;
                                // The first body placeholder is taken as the notes text shape and
                                // returned to the caller.
                                break;
                            }
                        }
                    }
                }
                else // slide view
                {
                    // Slide-pane branch. The selection's shape range holds the text box, the group
                    // or the table frame that has the caret.
                    selectedShapeRange = pptSelection.ShapeRange;
                    selectedShape = pptSelection.ShapeRange[1];
                    // For a table the selection reports the whole table frame, so the cell with
                    // the caret has to be found by its Selected flag.
                    if (selectedShapeRange != null && selectedShapeRange.Count > 0 && selectedShape.HasTable == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        // it's not really selected... treat it as if it were
                        tableShape = selectedShape.Table;
                        tableRows = tableShape.Rows;
                        tableColumns = tableShape.Columns;
                        // Rows and columns are 1-based, hence the inclusive upper bounds.
                        for (i = 1; i <= tableRows.Count; i++)
                        {
                            for (j = 1; j <= tableColumns.Count; j++)
                            {
                                Microsoft.Office.Interop.PowerPoint.Cell ppCell = null;
                                try
                                {
                                    ppCell = tableShape.Cell(i, j);
                                    if (ppCell.Selected)
                                    {
                                        // The cell's own shape carries the text frame that
                                        // GetParagraphContainingCaret reads paragraphs from.
                                        caretShape = ppCell.Shape;
                                        break;
                                    }
                                }
                                finally
                                {
                                    // Each cell is released right after its check, whether it
                                    // matched or not.
                                    if (ppCell != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ppCell);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For text inside a grouped shape the child range holds the member being
                        // edited. Otherwise the top-level range is used.
                        selectedShapeRange = pptSelection.HasChildShapeRange ? pptSelection.ChildShapeRange : pptSelection.ShapeRange;
                        caretShape = selectedShapeRange[1];
                    }                }
                // caretShape is not in the finally block's release list, so the caller owns it.
                return caretShape;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return null;
            }
            finally
            {
                // Releases every intermediate object this method obtained, from the notes branch
                // or the table branch, whichever ran.
                if (selectedSlides != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedSlides);
                }                if (curSlide != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(curSlide);
                }                if (activeSlide != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activeSlide);
                }                if (shapesOnSlide != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapesOnSlide);
                }                if(tableRows != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tableRows);
                }                
                if (tableColumns != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tableColumns);
                }                
                if (tableShape != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tableShape);
                }                
                if (selectedShape != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedShape);
                }                
                if (selectedShapeRange != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedShapeRange);
                }                
                if (selectionTextRange != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectionTextRange);
                }                
                if (pptSelection != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSelection);
                }                
                if (activePane != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activePane);
                }                
                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }
        }

        /// <summary>
        /// Widens a bare caret to its slide by switching the window to slide sorter view and moving
        /// to that slide. Only a zero-length text selection triggers the switch, and the window
        /// stays in slide sorter afterwards.
        /// </summary>
        private static void SelectSlideContainingCaret()
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow pptWindow = null;
            Microsoft.Office.Interop.PowerPoint.View slideNavigationView = null;
            Microsoft.Office.Interop.PowerPoint.Selection pptSelection = null;
            Microsoft.Office.Interop.PowerPoint.SlideRange selectedSlides = null;
            Microsoft.Office.Interop.PowerPoint.Slide activeSlide = null;
            Microsoft.Office.Core.TextRange2 selectionTextRange = null;

            try
            {
                pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                pptSelection = pptWindow.Selection;
                // Read before the caret check because the slide index is needed after the view
                // changes.
                selectedSlides = pptSelection.SlideRange;
                selectionTextRange = pptSelection.TextRange2;
                // find slide containing the caret
                if (pptSelection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText &&
                    selectionTextRange.Length == 0)
                {
                    // The first selected slide is the one being edited.
                    activeSlide = selectedSlides[1];
                    if (activeSlide != null)
                    {
                        // The view switch happens before View is read, so slideNavigationView is
                        // the sorter's view and GotoSlide acts there.
                        pptWindow.ViewType = Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlideSorter;
                        slideNavigationView = pptWindow.View;
                        slideNavigationView.GotoSlide(activeSlide.SlideIndex);
                    }
                }
            }
            finally
            {
                if (selectionTextRange != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectionTextRange);
                }                
                if (activeSlide != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activeSlide);
                }                
                if (selectedSlides != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedSlides);
                }                
                if (pptSelection != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSelection);
                }                
                if (slideNavigationView != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slideNavigationView);
                }                
                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }
        }

        /// <summary>
        /// Makes the window's view agree with the active pane before a Select call. With the slide
        /// pane active, a window in any view other than slide or normal is set to slide view. With
        /// the notes pane active, the window is set to notes page view. Other pane types are left
        /// unchanged.
        /// </summary>
        private static void ActivateSuitableView()
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow pptWindow = null;
            Microsoft.Office.Interop.PowerPoint.Pane activePane = null;

            try
            {
                pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                activePane = pptWindow.ActivePane;
                if (activePane.ViewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlide)
                {
                    // Normal view already shows the slide pane, so only the remaining views are
                    // switched to ppViewSlide.
                    if (pptWindow.ViewType != Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlide &&
                        pptWindow.ViewType != Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNormal)
                    {
                        pptWindow.ViewType = Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlide;
                    }
                }
                else if (activePane.ViewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNotesPage)
                {
                    if (pptWindow.ViewType != Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNotesPage)
                    {
                        pptWindow.ViewType = Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNotesPage;
                    }
                }
            }
            finally
            {
                if (activePane != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activePane);
                }                
                if (pptWindow != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);
                }
            }
        }

        /// <summary>
        /// Removes the translation-language tag from each slide of the given presentation. The tags
        /// object and the slide are released per iteration.
        /// </summary>
        public static void DeleteTranslationTags(Microsoft.Office.Interop.PowerPoint.Presentation pptx)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in pptx.Slides)
            {
                Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                try
                {
                    tags = slide.Tags;
                    // Tags are looked up by name, so only this one tag is removed and other slide
                    // tags stay.
                    tags.Delete("RENDAVO_TRANSLATION_LANGUAGE");
                } 
                finally
                {
                    if(tags != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
                    }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Returns true at the first slide whose translation-language tag value is exactly
        /// "source", and false when no slide has that value.
        /// </summary>
        public static bool ContainsTranslationSourceTags(Microsoft.Office.Interop.PowerPoint.Presentation pptx)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in pptx.Slides)
            {
                Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                try
                {
                    tags = slide.Tags;
                    var tagValue = tags["RENDAVO_TRANSLATION_LANGUAGE"];
                    // A missing or empty tag value never counts as a source slide.
                    if (!string.IsNullOrEmpty(tagValue) && tagValue == "source")
                    {
                        return true;
                    }
                }
                finally
                {
                    if (tags != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
                    }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
            return false;
        }

        /// <summary>
        /// Returns true at the first slide whose translation-language tag holds a non-empty value
        /// other than "source", so any such value marks a translated slide.
        /// </summary>
        public static bool ContainsTranslationTargetTags(Microsoft.Office.Interop.PowerPoint.Presentation pptx)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in pptx.Slides)
            {
                Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                try
                {
                    tags = slide.Tags;
                    var tagValue = tags["RENDAVO_TRANSLATION_LANGUAGE"];
                    if (!string.IsNullOrEmpty(tagValue) && tagValue != "source")
                    {
                        return true;
                    }
                }
                finally
                {
                    if (tags != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
                    }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
            return false;
        }

        /// <summary>
        /// Returns the run of whitespace at the end of the text, ignoring closing body and p tags.
        /// "&lt;p&gt;Hi \t&lt;/p&gt;" becomes "&lt;p&gt;Hi \t", and " \t" is returned. Null or
        /// empty input is returned as it is.
        /// </summary>
        public static string GetTrailingWhiteSpaces(this string sourceText)
        {
            // null or empty? reset!
            if (string.IsNullOrEmpty(sourceText))
            {
                return sourceText;
            }

            // Replace removes every occurrence of these tags, not only those at the end.
            var mytext = sourceText.Replace("</body>", "").Replace("</p>", "");
            var myspacestring = string.Empty;

            // Walks backwards and prepends each whitespace character, so the result keeps the
            // original order; the first non-whitespace character stops the walk.
            for (var i = mytext.Length - 1; i >= 0; i--)
            {
                if (!char.IsWhiteSpace(mytext, i)) break;
                myspacestring = mytext.Substring(i, 1) + myspacestring;
            }

            return myspacestring;
        }

        /// <summary>
        /// Re-attaches whitespace before the final closing tag. "&lt;p&gt;Hi&lt;/p&gt;" with "  "
        /// becomes "&lt;p&gt;Hi  &lt;/p&gt;". Text that already ends in whitespace once its tags
        /// are removed is returned unchanged, so the whitespace is never doubled.
        /// </summary>
        public static string AddTrailingWhiteSpaces(this string sourceText, string trailingWhiteSpaces)
        {
            // null or empty? reset!
            if (string.IsNullOrEmpty(sourceText))
            {
                return sourceText;
            }

            // null or empty new trailing spaces? keep as is!
            if (string.IsNullOrEmpty(trailingWhiteSpaces))
            {
                return sourceText;
            }

            var lastTag = "";
            // If both tags occur, lastTag ends as "</body>" because that check runs second.
            if (sourceText.Contains("</p>")) lastTag = "</p>";
            if (sourceText.Contains("</body>")) lastTag = "</body>";

            var mytext = sourceText.Replace("</body>", "").Replace("</p>", "");

            // last char is whitespace? return as is!
            if (char.IsWhiteSpace(mytext.Last<char>())) return sourceText;

            // Only lastTag is appended after the whitespace; any other removed closing tags are
            // not put back.
            return mytext + trailingWhiteSpaces + lastTag;
        }

        /// <summary>
        /// Mirror of GetTrailingWhiteSpaces for the start: opening body and p tags are removed and
        /// leading whitespace is collected in order. "&lt;p&gt;  Hi&lt;/p&gt;" returns "  ".
        /// </summary>
        public static string GetStartingWhiteSpaces(this string sourceText)
        {
            // null or empty? reset!
            if (string.IsNullOrEmpty(sourceText))
            {
                return sourceText;
            }

            var mytext = sourceText.Replace("<body>", "").Replace("<p>", "");
            var myspacestring = string.Empty;

            // Appends each whitespace character until the first non-whitespace one, so tabs and
            // spaces keep their order.
            for (var i = 0; i < mytext.Length; i++)
            {
                if (!char.IsWhiteSpace(mytext, i)) break;
                myspacestring += mytext.Substring(i, 1);
            }

            return myspacestring;
        }

        /// <summary>
        /// Puts whitespace back after the opening tag. "&lt;p&gt;Hi&lt;/p&gt;" with " " becomes
        /// "&lt;p&gt; Hi&lt;/p&gt;". Input that already starts with whitespace once its tags are
        /// removed is returned unchanged.
        /// </summary>
        public static string AddStartingWhiteSpaces(this string sourceText, string startingWhiteSpaces)
        {
            // null or empty? reset!
            if (string.IsNullOrEmpty(sourceText))
            {
                return sourceText;
            }

            // null or empty new starting spaces? keep as is!
            if (string.IsNullOrEmpty(startingWhiteSpaces))
            {
                return sourceText;
            }

            var startTag = "";
            if (sourceText.Contains("<body>")) startTag = "<body>";
            // If both tags occur, startTag ends as "<p>" because that check runs second.
            if (sourceText.Contains("<p>")) startTag = "<p>";

            var mytext = sourceText.Replace("<body>", "").Replace("<p>", "");

            // first char is whitespace? return as is!
            if (mytext.Length > 0 && char.IsWhiteSpace(mytext.First<char>())) return sourceText;

            // Only startTag is put in front of the whitespace; other removed opening tags are not
            // restored.
            return startTag + startingWhiteSpaces + mytext;
        }

        // AI Wizard helpers
        public static DateTime? ExtractDate(string dateString)
        {
            // Matches the first run of four digits, a dash, two digits, a dash and two digits
            // anywhere in the string. DateTime.Parse then reads that run, and a match that is not
            // a real calendar date throws FormatException. No match returns null.
            string datePattern = @"\d{4}-\d{2}-\d{2}";
            Match match = Regex.Match(dateString, datePattern);

            if (match.Success)
            {
                return DateTime.Parse(match.Value);
            }

            return null;
        }

        /// <summary>
        /// Builds markup for a text range, loads it as XML and moves each nested list into the list
        /// item before it. The result is the full document, body wrapper included.
        /// </summary>
        public static string GetHtmlFromTextRange(Microsoft.Office.Core.TextRange2 tr)
        {
            string html = ExtractHtmlFromTextRange(tr);

            // if TR is empty, insert single zero-width character so all is present in HTML
            if (string.IsNullOrWhiteSpace(html))
            {
                // Whitespace-only markup also triggers this, not just an empty range.
                html = "<p>&#8203;</p>";
            }
            // PreserveWhitespace keeps whitespace-only text between elements in OuterXml, so
            // spacing from the runs survives the load.
            SafeXmlDocument xmlDoc = new SafeXmlDocument { PreserveWhitespace = true };

            // The body wrapper gives LoadXml the single root element it needs. Markup that is not
            // well-formed XML makes LoadXml throw, and nothing here catches it.
            xmlDoc.LoadXml("<body>" + html + "</body>");

            // Every li element at any depth is checked.
            var elements = xmlDoc.SelectNodes("//li");

            foreach (XmlElement node in elements)
            {
                // Consecutive ul and ol siblings right after an li are moved into it, and the
                // first sibling of any other kind stops the loop.
                // <ul><li>A</li><ul><li>B</li></ul><li>C</li></ul> becomes
                // <ul><li>A<ul><li>B</li></ul></li><li>C</li></ul>.
                var next = node.SelectNodes("./following-sibling::*");
                foreach (XmlElement sibling in next)
                {
                    if (sibling.Name == "ul" || sibling.Name == "ol")
                    {
                        // Detaching before AppendChild moves the list node instead of leaving it
                        // in two places.
                        sibling.ParentNode.RemoveChild(sibling);
                        node.AppendChild(sibling);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Walks the paragraphs in order, keeping the previous paragraph's indent level and bullet
        /// type, and a map from indent level to the closing tag of a list still open at that level.
        /// Three unnumbered paragraphs at levels 1, 2 and 1 yield
        /// &lt;ul&gt;&lt;li&gt;B1&lt;/li&gt;&lt;ul&gt;&lt;li&gt;B2&lt;/li&gt;&lt;/ul&gt;&lt;li&gt;B3&lt;/li&gt;&lt;/ul&gt;,
        /// which GetHtmlFromTextRange then nests inside B1. Errors are logged and the markup built
        /// so far is returned.
        /// </summary>
        private static string ExtractHtmlFromTextRange(Microsoft.Office.Core.TextRange2 tr)
        {
            var sb = new StringBuilder();
            // Mixed is only a starting value that no real paragraph matches, so the first bulleted
            // paragraph always opens a list.
            var lastBullet = Microsoft.Office.Core.MsoBulletType.msoBulletMixed;
            var lastIndentLevel = 0;
            var closingTags = new Dictionary<int, string>();
            Microsoft.Office.Core.TextRange2 paragraphs = null;
            try
            {
                // A range within a single paragraph becomes runs only, with no p, li or list
                // wrapper.
                if (IsPartOfParagraph(tr))
                {
                    sb.Append(ExtractHtmlFromRuns(tr));
                }
                else
                {
                    paragraphs = tr.Paragraphs[-1, -1];
                    foreach (Microsoft.Office.Core.TextRange2 paragraph in paragraphs)
                    {
                        Microsoft.Office.Core.ParagraphFormat2 paragraphFormat = null;
                        Microsoft.Office.Core.BulletFormat2 bullet = null;
                        try
                        {
                            paragraphFormat = paragraph.ParagraphFormat;
                            bullet = paragraphFormat.Bullet;

                            // don't close first
                            if (lastIndentLevel > 0)
                            {
                                // Closes the previous paragraph's element before any list closes
                                // or opens. lastIndentLevel is still 0 only before the first
                                // paragraph, and the end-of-loop sweep covers levels 9 down to 1.
                                sb.Append(lastBullet == Microsoft.Office.Core.MsoBulletType.msoBulletNumbered || lastBullet == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered ? "</li>" : "</p>");
                            }

                            // close opened lists based on the level change
                            for (var i = lastIndentLevel; i > paragraphFormat.IndentLevel; i--)
                            {
                                // Closes lists that are deeper than the current paragraph. Going
                                // from level 3 to level 1 closes levels 3 and 2 but leaves level 1
                                // open.
                                if (closingTags.ContainsKey(i))
                                {
                                    sb.Append(closingTags[i]);
                                    closingTags.Remove(i);
                                }
                            }

                            // on the same level
                            if (paragraphFormat.IndentLevel == lastIndentLevel)
                            {
                                // previous is unnumbered, current is not and there's non-closed list
                                if (
                                    lastBullet == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered &&
                                    bullet.Type != Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered &&
                                    closingTags.ContainsKey(paragraphFormat.IndentLevel))
                                {
                                    // At the same level, a change from unnumbered to another
                                    // bullet kind closes the open ul, so a numbered paragraph
                                    // right after it can open an ol.
                                    sb.Append(closingTags[paragraphFormat.IndentLevel]);
                                    closingTags.Remove(paragraphFormat.IndentLevel);
                                }
                                // previous is numbered, current is not and there's non-closed list
                                if (
                                    lastBullet == Microsoft.Office.Core.MsoBulletType.msoBulletNumbered &&
                                    bullet.Type != Microsoft.Office.Core.MsoBulletType.msoBulletNumbered &&
                                    closingTags.ContainsKey(paragraphFormat.IndentLevel))
                                {
                                    // Same rule the other way: a change from numbered to another
                                    // kind closes the open ol at this level.
                                    sb.Append(closingTags[paragraphFormat.IndentLevel]);
                                    closingTags.Remove(paragraphFormat.IndentLevel);
                                }
                            }

                            // open an unnumbered list
                            if (bullet.Type == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered)
                            {
                                // we're going deeper OR are here first time
                                if (paragraphFormat.IndentLevel > lastIndentLevel || lastBullet != Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered)
                                {
                                    // The ContainsKey check stops a second ul from opening at a
                                    // level that still has one open, such as when returning to a
                                    // shallower level.
                                    if (paragraphFormat.IndentLevel >= lastIndentLevel && !closingTags.ContainsKey(paragraphFormat.IndentLevel))
                                    {
                                        sb.Append("<ul>");
                                        closingTags.Add(paragraphFormat.IndentLevel, "</ul>");
                                    }
                                }
                            }

                            // open a numbered list
                            if (bullet.Type == Microsoft.Office.Core.MsoBulletType.msoBulletNumbered)
                            {
                                // we're going deeper OR are here first time
                                if (paragraphFormat.IndentLevel > lastIndentLevel || lastBullet != Microsoft.Office.Core.MsoBulletType.msoBulletNumbered)
                                {
                                    // Same guard for numbered lists, so one ol per level stays
                                    // open until a closing step removes it.
                                    if (paragraphFormat.IndentLevel >= lastIndentLevel && !closingTags.ContainsKey(paragraphFormat.IndentLevel))
                                    {
                                        sb.Append("<ol>");
                                        closingTags.Add(paragraphFormat.IndentLevel, "</ol>");
                                    }
                                }
                            }

                            // Numbered and unnumbered bullets become list items. Any other bullet
                            // type, including none, becomes a plain paragraph.
                            sb.Append(bullet.Type == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered ? "<li>" :
                                bullet.Type == Microsoft.Office.Core.MsoBulletType.msoBulletNumbered ? "<li>" : "<p>");
                            if (string.IsNullOrWhiteSpace(paragraph.Text))
                            {
                                // A non-breaking space keeps an empty paragraph as a visible
                                // element instead of an empty tag.
                                sb.Append("&#160;");
                            }
                            else
                            {
                                sb.Append(ExtractHtmlFromRuns(paragraph));
                            }
                            // These two values drive the close and open decisions for the next
                            // paragraph and for the final closing step.
                            lastIndentLevel = paragraphFormat.IndentLevel;
                            lastBullet = bullet.Type;
                        }
                        finally
                        {
                            if (bullet != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(bullet);
                            }                            if (paragraphFormat != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(paragraphFormat);
                            }
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(paragraph);
                    }

                    // close the what we have opened
                    if (lastIndentLevel > 0)
                    {
                        // Closes the last paragraph's element, using the same rule as at the start
                        // of each iteration.
                        sb.Append(lastBullet == Microsoft.Office.Core.MsoBulletType.msoBulletNumbered || lastBullet == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered ? "</li>" : "</p>");
                    }
                    // close opened lists based on the level change
                    for (var i = 9; i >= 1; i--)
                    {
                        // Walks levels from 9 down to 1, so inner lists close before outer ones.
                        if (closingTags.ContainsKey(i))
                        {
                            sb.Append(closingTags[i]);
                            closingTags.Remove(i);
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
                if (paragraphs != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(paragraphs);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// True only when the range falls in exactly one paragraph and contains no paragraph mark:
        /// a selected word gives true, while a whole paragraph including its "\r" or a span over
        /// two paragraphs gives false. This choice decides whether the converters emit or act on
        /// paragraph and list structure.
        /// </summary>
        private static bool IsPartOfParagraph(Microsoft.Office.Core.TextRange2 tr)
        {
            Microsoft.Office.Core.TextRange2 paragraphs = null;
            try
            {
                paragraphs = tr.Paragraphs[-1, -1];
                if (paragraphs.Count == 1)
                {
                    return !paragraphs.Text.Contains("\r");
                }
            }
            finally
            {
                if (paragraphs != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(paragraphs);
                }
            }

            return false;
        }

        /// <summary>
        /// Writes each run (a stretch of text with uniform formatting) wrapped in b, i, u, sub and
        /// sup in that order and closes them in reverse, so tags always nest: a bold italic "Hi"
        /// becomes &lt;b&gt;&lt;i&gt;Hi&lt;/i&gt;&lt;/b&gt;.
        /// </summary>
        private static string ExtractHtmlFromRuns(Microsoft.Office.Core.TextRange2 tr)
        {
            var sb = new StringBuilder();
            Microsoft.Office.Core.TextRange2 runs = null;
            try
            {
                runs = tr.Runs[-1, -1];
                foreach (Microsoft.Office.Core.TextRange2 run in runs)
                {
                    Microsoft.Office.Core.Font2 font = null;
                    try
                    {
                        font = run.Font;
                        if (font.Bold == Microsoft.Office.Core.MsoTriState.msoTrue) { sb.Append("<b>"); }
                        if (font.Italic == Microsoft.Office.Core.MsoTriState.msoTrue) { sb.Append("<i>"); }
                        // Any underline style other than none, double or dotted for example,
                        // becomes a plain <u>.
                        if (font.UnderlineStyle != Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline) { sb.Append("<u>"); }
                        if (font.Subscript == Microsoft.Office.Core.MsoTriState.msoTrue) { sb.Append("<sub>"); }
                        if (font.Superscript == Microsoft.Office.Core.MsoTriState.msoTrue) { sb.Append("<sup>"); }
                        // Encoding comes first, so a literal "<" in the text turns into an entity,
                        // and the <br/> put in afterwards stays a real tag. Paragraph marks are
                        // dropped because paragraph boundaries are expressed by the enclosing p or
                        // li tags.
                        sb.Append(HttpUtility.HtmlEncode(run.Text)
                            .Replace("\x0B", "<br/>")
                            .Replace("\r", ""));
                        if (font.Superscript == Microsoft.Office.Core.MsoTriState.msoTrue) { sb.Append("</sup>"); }
                        if (font.Subscript == Microsoft.Office.Core.MsoTriState.msoTrue) { sb.Append("</sub>"); }
                        if (font.UnderlineStyle != Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline) { sb.Append("</u>"); }
                        if (font.Italic == Microsoft.Office.Core.MsoTriState.msoTrue) { sb.Append("</i>"); }
                        if (font.Bold == Microsoft.Office.Core.MsoTriState.msoTrue) { sb.Append("</b>"); }
                    }
                    finally
                    {
                        if (font != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
                        }
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(run);
                }
            }
            finally
            {
                if (runs != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(runs);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds markup for one paragraph, framed either by the ► and ◄ markers or by p tags. Run
        /// text is not HTML-encoded here, unlike ExtractHtmlFromRuns. Tabs become "[-_TTT_-]",
        /// which SetParagraphFromHtml turns back into tabs. Errors are logged and the partly built
        /// string is returned.
        /// </summary>
        public static string GetHtmlFromParagraph(Microsoft.Office.Core.TextRange2 paragraph, bool findingsInContext)
        {
            var html = new StringBuilder();
            try
            {
                if (findingsInContext)
                {
                    html.Append("►");
                }
                else
                {
                    html.Append("<p>");
                }

                if (string.IsNullOrWhiteSpace(paragraph.Text))
                {
                    // A whitespace-only paragraph gets this marker in place of any runs.
                    html.Append("[-_LLL_-]"); // little trick
                }
                else
                {
                    Microsoft.Office.Core.TextRange2 runs = null;
                    try
                    {
                        runs = paragraph.Runs[-1, -1];
                        foreach (Microsoft.Office.Core.TextRange2 run in runs)
                        {
                            Microsoft.Office.Core.Font2 font = null;
                            try
                            {
                                font = run.Font;
                                if (font.Bold == Microsoft.Office.Core.MsoTriState.msoTrue) { html.Append("<b>"); }
                                if (font.Italic == Microsoft.Office.Core.MsoTriState.msoTrue) { html.Append("<i>"); }
                                if (font.UnderlineStyle != Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline) { html.Append("<u>"); }
                                if (font.Subscript == Microsoft.Office.Core.MsoTriState.msoTrue) { html.Append("<sub>"); }
                                if (font.Superscript == Microsoft.Office.Core.MsoTriState.msoTrue) { html.Append("<sup>"); }
                                // Line breaks become <br/> tags, paragraph marks are dropped and
                                // tabs become the marker that SetParagraphFromHtml restores.
                                html.Append(run.Text
                                    .Replace("\x0B", "<br/>")
                                    .Replace("\r", "")
                                    .Replace("\t", "[-_TTT_-]"));
                                if (font.Superscript == Microsoft.Office.Core.MsoTriState.msoTrue) { html.Append("</sup>"); }
                                if (font.Subscript == Microsoft.Office.Core.MsoTriState.msoTrue) { html.Append("</sub>"); }
                                if (font.UnderlineStyle != Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline) { html.Append("</u>"); }
                                if (font.Italic == Microsoft.Office.Core.MsoTriState.msoTrue) { html.Append("</i>"); }
                                if (font.Bold == Microsoft.Office.Core.MsoTriState.msoTrue) { html.Append("</b>"); }
                            }
                            finally
                            {
                                if (font != null)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
                                }
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(run);
                        }
                    }
                    finally
                    {
                        if (runs != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(runs);
                        }
                    }
                }

                if (findingsInContext)
                {
                    html.Append("◄");
                }
                else
                {
                    html.Append("</p>");
                }
            }
            catch (Exception ex)
            {
                // Output from a failed call can lack its closing marker or </p>.
                UiHelpers.LogError(ex);
            }
            return html.ToString();
        }
        /// <summary>
        /// Scans the markup character by character: tags switch formatting flags or add paragraph
        /// and list breaks, and text between tags is inserted after the range with the current
        /// flags. List structure is tracked only when the range is not within a single paragraph.
        /// </summary>
        public static void SetTextRangeFromHtml(Microsoft.Office.Core.TextRange2 tr, string html)
        {
            // the original text is deleted at the end
            Microsoft.Office.Core.TextRange2 temp = null;

            try
            {
                // Captured before any insert, so the final delete removes exactly the text that
                // was there when the call started.
                var startingLength = tr.Length;

                // detect <p> not under <li>
                var isParagraph = IsPartOfParagraph(tr);
                // Trimming only in multi-paragraph mode; text inside a single paragraph keeps its
                // leading and trailing spaces.
                if (!isParagraph)
                {
                    html = html.Trim();
                }

                // remove space between tags 
                html = Regex.Replace(html, @"[\r\n]\s*<", "<");

                // remove span tag as it _SOMETIMES_ ruins and moves the text format. neither sure about how and why, so in the meantime cut it off.
                html = Regex.Replace(html, @"</?span>", "");

                // remove styles and classes and the rest from tags - we don't need them and they break the conversion
                html = Regex.Replace(html, @"(<[a-z]+)[^>]*?>", "$1>");

                // Formatting state as flags, not counters: each opening tag turns its flag on and
                // each closing tag turns it off, whatever nesting came before.
                var bold = Microsoft.Office.Core.MsoTriState.msoFalse;
                var italic = Microsoft.Office.Core.MsoTriState.msoFalse;
                Microsoft.Office.Core.MsoTextUnderlineType underline = Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline;
                var sup = Microsoft.Office.Core.MsoTriState.msoFalse;
                var sub = Microsoft.Office.Core.MsoTriState.msoFalse;

                // Stack depth is the list nesting level. InsertLineBreak uses Count as the indent
                // level and the top entry as the bullet type, so <ul> inside <ol> gives level 2
                // unnumbered.
                Stack<Microsoft.Office.Core.MsoBulletType> bulletType = new Stack<Microsoft.Office.Core.MsoBulletType>();
                // Set when a nested list closes inside an outer one. In
                // <ul><li>A<ul><li>B</li></ul></li><li>C</li></ul>, B's </li> already inserted a
                // break, so the outer </li> right after the inner </ul> is skipped instead of
                // adding an empty paragraph.
                var skipOneOpenTag = false;

                // Each branch moves i to the last character of the token it handled, and the loop
                // increment steps past it.
                for (var i = 0; i < html.Length; i++)
                {
                    if (html[i] == '<')
                    {
                        // A '<' with no later '>' ends the scan, and the rest of the markup is not
                        // inserted.
                        var end = html.IndexOf('>', i + 1);
                        if (end == -1)
                        {
                            break;
                        }

                        // Tags are matched as exact strings, which works because attributes were
                        // stripped earlier ("<b class=x>" became "<b>"). Opening <p>, <li> and
                        // unknown tags fall through with no effect.
                        var tag = html.Substring(i, end - i + 1);
                        switch (tag)
                        {
                            case "<b>":
                            case "<strong>":
                                bold = Microsoft.Office.Core.MsoTriState.msoTrue;
                                break;
                            case "</b>":
                            case "</strong>":
                                bold = Microsoft.Office.Core.MsoTriState.msoFalse;
                                break;
                            case "<i>":
                            case "<em>":
                                italic = Microsoft.Office.Core.MsoTriState.msoTrue;
                                break;
                            case "</i>":
                            case "</em>":
                                italic = Microsoft.Office.Core.MsoTriState.msoFalse;
                                break;
                            case "<u>":
                                underline = Microsoft.Office.Core.MsoTextUnderlineType.msoUnderlineSingleLine;
                                break;
                            case "</u>":
                                underline = Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline;
                                break;
                            case "<sup>":
                                sup = Microsoft.Office.Core.MsoTriState.msoTrue;
                                break;
                            case "</sup>":
                                sup = Microsoft.Office.Core.MsoTriState.msoFalse;
                                break;
                            case "<sub>":
                                sub = Microsoft.Office.Core.MsoTriState.msoTrue;
                                break;
                            case "</sub>":
                                sub = Microsoft.Office.Core.MsoTriState.msoFalse;
                                break;
                            // In multi-paragraph mode each </p> ends a paragraph whose bullet is
                            // hidden. Within a single paragraph it is ignored, so no new paragraph
                            // appears.
                            case "</p>":
                                if (!isParagraph)
                                {
                                    InsertLineBreak(tr, bulletType, true);
                                }
                                break;
                            case "<br>":
                            case "<br/>":
                                tr.InsertAfter("\x0B"); // carriage return (\r)=new paragraph, line break(\x0B)=new line in the same paragraph
                                break;
                            case "<ul>":
                                if (!isParagraph)
                                {
                                    // A nested list first ends the current item's line. The
                                    // outermost list opens with no break, because the stack is
                                    // still empty.
                                    if(bulletType.Count > 0) InsertLineBreak(tr, bulletType);
                                    bulletType.Push(Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered);
                                }
                                break;
                            case "</ul>":
                                if (!isParagraph)
                                {
                                    // Leaving a nested list returns later breaks to the outer
                                    // list's level and bullet type through the stack.
                                    bulletType.Pop();
                                    if (bulletType.Count > 0)
                                    {
                                        skipOneOpenTag = true;
                                    }
                                }
                                break;
                            case "<ol>":
                                if (!isParagraph)
                                {
                                    if (bulletType.Count > 0) InsertLineBreak(tr, bulletType);
                                    bulletType.Push(Microsoft.Office.Core.MsoBulletType.msoBulletNumbered);
                                }
                                break;
                            case "</ol>":
                                if (!isParagraph)
                                {
                                    bulletType.Pop();
                                    if (bulletType.Count > 0)
                                    {
                                        skipOneOpenTag = true;
                                    }
                                }
                                break;
                            case "</li>":
                                if (!isParagraph)
                                {
                                    // A normal item end starts a new paragraph at the current list
                                    // level and bullet type.
                                    if (!skipOneOpenTag)
                                    {
                                        InsertLineBreak(tr, bulletType);
                                    }
                                    else
                                    {
                                        skipOneOpenTag = false;
                                    }
                                }
                                break;
                        }

                        // Jumps over the rest of the tag, so its characters are not read as text.
                        i += tag.Length - 1;
                    }
                    else
                    {
                        var start = html.IndexOf('<', i + 1);
                        // Text runs up to the next '<' or to the end of the markup.
                        var text = start > -1 ? html.Substring(i, start - i) : html.Substring(i);
                        Microsoft.Office.Core.Font2 font = null;
                        Microsoft.Office.Core.TextRange2 newTr = null;
                        try
                        {
                            // Entities are decoded only at insertion, so "&lt;" in text never
                            // reaches the tag scanner as "<".
                            newTr = tr.InsertAfter(HttpUtility.HtmlDecode(text));
                            // Formatting is set on the newly inserted range only, so earlier text
                            // keeps its own flags.
                            font = newTr.Font;
                            font.Bold = bold;
                            font.Italic = italic;
                            font.UnderlineStyle = underline;
                            font.Subscript = sub;
                            font.Superscript = sup;
                            // Jumps over the raw (still encoded) text, since it is text.Length,
                            // not the decoded length, that matches the markup.
                            i += text.Length - 1;
                        }
                        finally
                        {
                            if (font != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
                            }                            if (newTr != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(newTr);
                            }
                        }
                    }
                }

                if (startingLength > 0)
                {
                    // delete the original text
                    temp = tr.Characters[1, startingLength];
                    temp.Delete();
                }
            }
            finally
            {
                if (temp != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                }
            }
        }

        /// <summary>
        /// Replaces one paragraph's text with inline markup. Only character formatting and
        /// &lt;br&gt; are handled; no paragraph or list breaks are added. The paragraph mark stays
        /// in place, and all-caps or capitalised source text passes its casing on to the new text.
        /// </summary>
        public static void SetParagraphFromHtml(Microsoft.Office.Core.TextRange2 paragraph, string html)
        {
            Microsoft.Office.Core.TextRange2 temp = null;
            Microsoft.Office.Core.TextRange2 existingText = null;
            Microsoft.Office.Core.TextRange2 allChars = null;
            try
            {
                // Reverses the tab marker written by GetHtmlFromParagraph, before trimming, so a
                // tab at either end survives Trim.
                html = html.Replace("[-_TTT_-]", "\t");

                html = html.Trim();
                // Drops line breaks and whitespace before an encoded "<", so "x\n  &lt;" becomes
                // "x&lt;".
                html = Regex.Replace(html, @"\s*(\r?\n\s*)+&lt;", "&lt;");
                html = Regex.Replace(html, @"</?span>", "");
                // Strips attributes from opening tags: "<b style='x'>" becomes "<b>". Closing tags
                // are untouched because the pattern needs a letter right after '<'.
                html = Regex.Replace(html, @"(<[a-z]+)[^>]*?>", "$1>");

                var bold = Microsoft.Office.Core.MsoTriState.msoFalse;
                var italic = Microsoft.Office.Core.MsoTriState.msoFalse;
                Microsoft.Office.Core.MsoTextUnderlineType underline = Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline;
                var sup = Microsoft.Office.Core.MsoTriState.msoFalse;
                var sub = Microsoft.Office.Core.MsoTriState.msoFalse;

                // check for the end char and leave it out
                allChars = paragraph.Characters[paragraph.Length, 1];
                // When the paragraph ends in its paragraph mark, that mark is left out of the text
                // to replace. "Hi\r" with Length 3 gives existingText as characters 1 to 2.
                if (allChars.Text == "\r")
                {
                    existingText = paragraph.Characters[1, paragraph.Length - 1];
                }
                else
                {
                    existingText = paragraph.Characters[1, paragraph.Length];
                }
                // The number of original characters to delete once the new text is in place.
                var delCnt = existingText.Length;

                var isParagraph = IsPartOfParagraph(paragraph);

                // check if uppercase enforcement is required
                var needsUpperInitial = !isParagraph && 
                    IsFirstNonWhitespaceCharUpper(existingText.Text);

                // All-caps source text, such as "HELLO", makes every inserted chunk upper case.
                // needsUpperInitial, used only outside single-paragraph mode, capitalises just the
                // first chunk when the source starts with a capital letter.
                var needsUpperAll = 
                    !string.IsNullOrWhiteSpace(existingText.Text) &&
                    existingText.Text == existingText.Text.ToUpper();

                // Only the first text chunk can receive the initial capital.
                var applyUpper = true;

                for (var i = 0; i < html.Length; i++)
                {
                    if (html[i] == '<')
                    {
                        var end = html.IndexOf('>', i + 1);
                        if (end == -1)
                        {
                            break;
                        }

                        var tag = html.Substring(i, end - i + 1);
                        switch (tag)
                        {
                            case "<b>":
                            case "<strong>":
                                bold = Microsoft.Office.Core.MsoTriState.msoTrue;
                                break;
                            case "</b>":
                            case "</strong>":
                                bold = Microsoft.Office.Core.MsoTriState.msoFalse;
                                break;
                            case "<i>":
                            case "<em>":
                                italic = Microsoft.Office.Core.MsoTriState.msoTrue;
                                break;
                            case "</i>":
                            case "</em>":
                                italic = Microsoft.Office.Core.MsoTriState.msoFalse;
                                break;
                            case "<u>":
                                underline = Microsoft.Office.Core.MsoTextUnderlineType.msoUnderlineSingleLine;
                                break;
                            case "</u>":
                                underline = Microsoft.Office.Core.MsoTextUnderlineType.msoNoUnderline;
                                break;
                            case "<sup>":
                                sup = Microsoft.Office.Core.MsoTriState.msoTrue;
                                break;
                            case "</sup>":
                                sup = Microsoft.Office.Core.MsoTriState.msoFalse;
                                break;
                            case "<sub>":
                                sub = Microsoft.Office.Core.MsoTriState.msoTrue;
                                break;
                            case "</sub>":
                                sub = Microsoft.Office.Core.MsoTriState.msoFalse;
                                break;
                            case "<br>":
                            case "<br/>":
                                // Inserts a line break that stays within the paragraph, after the
                                // text inserted so far.
                                existingText.InsertAfter("\x0B"); // carriage return (\r)=new paragraph, line break(\x0B)=new line in the same paragraph
                                break;
                        }

                        i += tag.Length - 1;
                    }
                    else
                    {
                        var start = html.IndexOf('<', i + 1);
                        var text = start > -1 ? html.Substring(i, start - i) : html.Substring(i);
                        var decodedText = HttpUtility.HtmlDecode(text);
                        
                        // make sure the translation keeps its casing
                        if (needsUpperAll)
                        {
                            decodedText = decodedText.ToUpper();
                        }
                        else if (applyUpper && needsUpperInitial)
                        {
                            decodedText = CapitalizeFirstNonWhitespace(decodedText);
                        }
                        // Cleared after the first chunk, so text after a formatting tag keeps its
                        // own casing.
                        applyUpper = false;

                        Microsoft.Office.Core.TextRange2 newTr = null;
                        Microsoft.Office.Core.Font2 font = null;

                        try
                        {
                            // decodedText has already been decoded once; decoding again turns an
                            // encoded entity such as "&amp;lt;" into "<".
                            newTr = existingText.InsertAfter(HttpUtility.HtmlDecode(decodedText));
                            font = newTr.Font;
                            font.Bold = bold;
                            font.Italic = italic;
                            font.UnderlineStyle = underline;
                            font.Subscript = sub;
                            font.Superscript = sup;
                            i += text.Length - 1;
                        }
                        finally
                        {
                            if (font != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
                            }                            if (newTr != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(newTr);
                            }
                        }
                    }
                }

                if (delCnt > 0)
                {
                    // delete the original text
                    temp = paragraph.Characters[1, delCnt];
                    temp.Delete();
                }
            }
            finally
            {
                if (allChars != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(allChars);
                }                if (existingText != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(existingText);
                }
                if (temp != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                }
            }
        }

        /// <summary>
        /// Appends a paragraph mark and formats the new paragraph. With noBullet its bullet is
        /// hidden; otherwise, while the stack is not empty, its indent level is the stack depth and
        /// its bullet type the top entry. An empty stack without noBullet gives a plain paragraph
        /// mark.
        /// </summary>
        private static void InsertLineBreak(Microsoft.Office.Core.TextRange2 tr, Stack<Microsoft.Office.Core.MsoBulletType> bulletType, bool noBullet = false)
        {
            var newTr = tr.InsertAfter("\r");
            Microsoft.Office.Core.ParagraphFormat2 paragraphFormat = null;
            Microsoft.Office.Core.BulletFormat2 bullet = null;
            try
            {
                paragraphFormat = newTr.ParagraphFormat;
                bullet = paragraphFormat.Bullet;
                if (noBullet)
                {
                    bullet.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                }
                else if (bulletType.Count > 0)
                {
                    // Depth 1 maps to indent level 1, so an outermost list item sits at the first
                    // level.
                    paragraphFormat.IndentLevel = bulletType.Count;
                    bullet.Type = bulletType.Peek();
                }
            }
            finally
            {
                if (bullet != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(bullet);
                }
                if (paragraphFormat != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(paragraphFormat);
                }
                if (newTr != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(newTr);
                }
            }
        }

        /// <summary>
        /// Checks only the first non-whitespace character: "  Hello" gives true, while "hello" and
        /// "123" give false, since digits are not upper case. Null, empty or whitespace-only input
        /// gives false.
        /// </summary>
        private static bool IsFirstNonWhitespaceCharUpper(string input)
        {
            if (string.IsNullOrWhiteSpace(input)) return false;

            foreach (char c in input)
            {
                if (!char.IsWhiteSpace(c))
                {
                    return char.IsUpper(c);
                }
            }
            return false;
        }
        /// <summary>
        /// Upper-cases only the first non-whitespace character and leaves the rest as is: "  hello
        /// world" becomes "  Hello world" with index 2. Null, empty or whitespace-only input is
        /// returned unchanged.
        /// </summary>
        private static string CapitalizeFirstNonWhitespace(string input)
        {
            if (string.IsNullOrWhiteSpace(input)) return input;

            int index = 0;
            while (index < input.Length && char.IsWhiteSpace(input[index]))
                index++;

            if (index >= input.Length) return input; // all whitespace

            char firstNonWhite = char.ToUpper(input[index]);
            // When the capitalised character is the last one, Substring(index + 1) returns an
            // empty string instead of throwing.
            return input.Substring(0, index) + firstNonWhite + input.Substring(index + 1);
        }
    }
}
