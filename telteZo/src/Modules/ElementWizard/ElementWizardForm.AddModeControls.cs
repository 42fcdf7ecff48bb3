/// All functions and procedures related to the Element Wizard  
/// No C++ functionality inside this file
/// Refer to ElementWizardCore.cs for core functions

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Resources;
using NamedPipeWrapper;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Menu;
using DevExpress.Utils.Menu;
using talraNex.Exceptions;

namespace telteZo.Modules.ElementWizard
{
    public partial class ElementWizardForm
    {
        /// <summary> Prepares and configures the controls. </summary>
        /// <remarks>
        /// For Add-Mode we need the current selection, therefore this function prepares, AddSelectionGroup, for add-mode too.
        /// </remarks>
        private void PrepareAddModeControls()
        {
            // The type starts as None so that a failed or unrecognised selection leaves the Add
            // button disabled when the switch below runs.
            addSelectionType = SelectionType.None;
            int selectionCount = 0;
            object selection = null;
            // These COM references are declared outside the try block so that the finally block
            // can release them.
            PowerPoint.SlideRange slideRange = null;
            PowerPoint.Slide slide = null;
            try
            {
                // The selection is held as dynamic so that its COM type can be tested with "is"
                // and its Count, Parent and indexer can be used without casting to each PowerPoint
                // interface.
                selection = PowerPointHelpers.TryGetSelection(false);
                dynamic d_selection = selection;

                if (d_selection is PowerPoint.ShapeRange)
                {
                    // For a shape selection, the Parent of the ShapeRange is the slide that holds
                    // the shapes, and the title and header/footer state are read from that one
                    // slide.
                    addSelectionType = SelectionType.Shapes;
                    selectionCount = d_selection.Count;
                    slide = d_selection.Parent;
                    firstSlideTitle = GetSlideTitle(slide);
                    // The single slide is wrapped in an array so that it fits the IEnumerable loop
                    // in GetHeaderFooter.
                    headerFooter = GetHeaderFooter(new PowerPoint.Slide[] { slide });
                }
                else if (d_selection is PowerPoint.SlideRange)
                {
                    selectionCount = d_selection.Count;
                    // A range of three selected slides gives Slides, and a range of exactly one
                    // slide gives Slide.
                    addSelectionType = selectionCount > 1 ? SelectionType.Slides : SelectionType.Slide;
                    // PowerPoint collections are 1-based, so index 1 is the first selected slide,
                    // and that slide supplies the title.
                    slide = d_selection[1];
                    firstSlideTitle = GetSlideTitle(slide);
                    // The whole SlideRange is passed, so the header/footer choices are filled if
                    // any selected slide shows a footer, slide number or date.
                    headerFooter = GetHeaderFooter(d_selection);
                }
            }
            finally
            {
                // The finally block releases the COM references even when reading the selection
                // throws, and any exception still propagates to the caller.
                if (slide != null)
                    Marshal.ReleaseComObject(slide);
                if (slideRange != null)
                    Marshal.ReleaseComObject(slideRange);
                if (selection != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            }

            switch (addSelectionType)
            {
                case SelectionType.None:
                    // Returning here skips the heading caption below, so the add controls keep
                    // their designer state except for the disabled button.
                    AddSelectionButton.Enabled = false;
                    return;
                case SelectionType.Shapes:
                    AddSelection_SlideRadio.Text = Resources.GetString("AddSelection_SlideRadio_AddCurrentSlide");
                    // With four shapes selected, the plural resource is formatted with 4; a single
                    // shape uses the singular text.
                    AddSelection_ShapeRadio.Text = selectionCount > 1 ? String.Format(Resources.GetString("AddSelection_ShapeRadio_AddSelectedShapes"), selectionCount) : Resources.GetString("AddSelection_ShapeRadio_AddSelectedShape");
                    AddSelection_ShapeRadio.Checked = true;
                    // The dark background option is offered only for shape selections; both slide
                    // cases hide it instead.
                    AddSelection_DarkBackgroundCheck.Checked = false;
                    AddSelection_DarkBackgroundCheck.Enabled = true;
                    break;
                case SelectionType.Slide:
                    AddSelection_SlideRadio.Text = Resources.GetString("AddSelection_SlideRadio_AddSelectedSlide");
                    AddSelection_ShapeRadio.Text = Resources.GetString("AddSelection_ShapeRadio_AddSelectedShape");
                    // The shape radio is disabled because no shapes are selected, so only the
                    // slide option remains checkable.
                    AddSelection_ShapeRadio.Enabled = false;
                    AddSelection_SlideRadio.Checked = true;
                    AddSelection_DarkBackgroundCheck.Checked = false;
                    AddSelection_DarkBackgroundCheck.Visible = false;
                    break;
                case SelectionType.Slides:
                    AddSelection_SlideRadio.Text = String.Format(Resources.GetString("AddSelection_SlideRadio_AddSelectedSlides"), selectionCount);
                    AddSelection_ShapeRadio.Text = Resources.GetString("AddSelection_ShapeRadio_AddSelectedShape");
                    AddSelection_ShapeRadio.Enabled = false;
                    AddSelection_SlideRadio.Checked = true;
                    AddSelection_DarkBackgroundCheck.Checked = false;
                    AddSelection_DarkBackgroundCheck.Visible = false;
                    break;
                default:
                    AddSelectionButton.Enabled = false;
                    return;
            }
            // The heading is set only for Shapes, Slide or Slides, because the other cases have
            // already returned.
            AddSelection_HeadingLabel.Text = Resources.GetString("AddSelection_Caption");
        }
        /// <summary>Checks, if at least one slide in sldrng has one header or footer set and fills AddSelection_HeaderFooterEdit accordingly</summary>
        /// <returns>True, if there was at least one instance present in sldrng</returns>
        /// <param name="sldrng">A list or collection of slides.</param>
        private bool GetHeaderFooter(IEnumerable sldrng)
        {
            // Each element is cast to Slide as it is enumerated; the loop stops at the first slide
            // that shows any header or footer element.
            foreach (PowerPoint.Slide slide in sldrng)
            {
                PowerPoint.HeadersFooters headersFooters = null;
                PowerPoint.HeaderFooter footer = null;
                PowerPoint.HeaderFooter sldNumber = null;
                PowerPoint.HeaderFooter datetime = null;
                try
                {
                    // Each intermediate COM object is stored in its own local so that the finally
                    // block can release it.
                    headersFooters = slide.HeadersFooters;
                    footer = headersFooters.Footer;
                    sldNumber = headersFooters.SlideNumber;
                    datetime = headersFooters.DateAndTime;
                    // Only msoTrue counts as visible, and any one of footer, slide number or
                    // date/time is enough to show the choices.
                    if (footer.Visible == Microsoft.Office.Core.MsoTriState.msoTrue ||
                        sldNumber.Visible == Microsoft.Office.Core.MsoTriState.msoTrue ||
                        datetime.Visible == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        // The three options are added in this order, so index 0 selects Keep by
                        // default; returning right away means they are added only once per call.
                        AddSelection_HeaderFooterEdit.Properties.Items.Add(Resources.GetString("AddSelection_HeaderFooterEdit_Keep"));
                        AddSelection_HeaderFooterEdit.Properties.Items.Add(Resources.GetString("AddSelection_HeaderFooterEdit_AutoUpdate"));
                        AddSelection_HeaderFooterEdit.Properties.Items.Add(Resources.GetString("AddSelection_HeaderFooterEdit_Remove"));
                        AddSelection_HeaderFooterEdit.SelectedIndex = 0;
                        return true;
                    }
                }
                finally
                {
                    if (datetime != null)
                        Marshal.ReleaseComObject(datetime);
                    if (sldNumber != null)
                        Marshal.ReleaseComObject(sldNumber);
                    if (footer != null)
                        Marshal.ReleaseComObject(footer);
                    if (headersFooters != null)
                        Marshal.ReleaseComObject(headersFooters);
                    // Each enumerated slide is released after it is checked, including the one
                    // that triggers the early return.
                    Marshal.ReleaseComObject(slide);
                }
            }
            // False is returned for an empty collection or when no slide shows any of the three
            // elements, and the edit is then left untouched.
            return false;
        }
        /// <summary>Focuses the SearchEdit on MouseDown on SearchPromptLabel, to enable clicking on the prompt, too</summary>
        private void SearchPromptLabel_MouseDown(object sender, MouseEventArgs e)
        {
            SearchEdit.Focus();
        }
        /// <summary>Determines and sets the type of item that is going to be renamed</summary>
        /// <remarks>This event is raised, when the user starts renaming an item in the ElementsTree by pressing F2 or clicking it a second time.</remarks>
        private void ElementsTree_ShowingEditor(object sender, CancelEventArgs e)
        {
            // currentItem is cleared first, so a cancelled or ignored edit does not leave the
            // previous item for ElementsTree_HiddenEditor.
            currentItem = null;
            var currentNode = ElementsTree.FocusedNode;
            if (currentNode == null) return;
            // Root-level nodes can never be renamed.
            if (currentNode.Level == 0)
            {
                e.Cancel = true;
                return;
            }
            // The cell in itemColumn holds the ElementWizardTreeItem object, which
            // ElementsTree_HiddenEditor puts back after editing.
            var item = currentNode[itemColumn] as ElementWizardTreeItem;
            if (item == null) return;
            currentItem = item;
            // Built-in Element Wizard items can be renamed only in adminMode; Team Elements items
            // at level 1 are blocked, while deeper team folders stay editable.
            if (item.IsElementWizard && !adminMode) e.Cancel = true;
            if (item.IsTeamElements && currentNode.Level == 1) e.Cancel = true;

        }
        /// <summary>Handles the renaming of some items in the ElementsTree.</summary>
        /// <remarks>
        /// This event is raised when the user renames an item in the ElementWizardTree.
        /// - It sets the name of the renamed item.
        /// - It saves the new name.
        /// </remarks>
        private void ElementsTree_HiddenEditor(object sender, EventArgs e)
        {
            try
            {
                // Sorting is suspended during the rename and resumed in the finally block, so the
                // tree re-sorts once with the new name.
                ElementsTree.BeginSort();
                // Editing is switched off again after every rename.
                ElementsTree.OptionsBehavior.Editable = false;
                lastTreeClickNode = null;
                var editedNode = ElementsTree.FocusedNode;
                // After editing, the cell holds the typed string instead of the item, so the
                // string is read out and currentItem is written back into the cell.
                string name = editedNode[itemColumn] as string;
                editedNode[itemColumn] = currentItem;
                // A blank name leaves the item's name unchanged; the finally block still ends
                // sorting and clears currentItem.
                if (String.IsNullOrWhiteSpace(name)) return;
                // GetItemType selects the save path: the Element Wizard and My Elements rename in
                // memory and then save, while Team Elements rename the folder at its location.
                switch (GetItemType())
                {
                    case ItemType.ElementWizard:
                        currentItem.Name = name;
                        TrySaveElementWizardSync();
                        break;
                    case ItemType.MyElements:
                        currentItem.Name = name;
                        SaveMyElements();
                        break;
                    case ItemType.TeamElements:
                        try
                        {
                            // Validation, folder rename and save share one try block, so an
                            // exception from any of them is logged and turned into a message near
                            // the cursor.
                            IsValidFolderName(name);
                            currentItem.TeamElementsLocation.RenameFolder(currentItem.Xml, name);
                            currentItem.TeamElementsLocation.Save();
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                            
                            // Each known Team Elements exception type maps to its own warning
                            // resource; any other exception falls through to the generic rename
                            // error.
                            if (ex is LockedException) 
                            {
                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
                            }
                            else if (ex is ConnectionException)
                            {
                                // The offline warning is formatted with the provider's Location.
                                UiHelpers.ShowWarning(String.Format(Resources.GetString("TeamElements_Offline_Warning"), currentItem.TeamElementsLocation.Provider.Location), FormLocation.NearCursor);
                            }
                            else if (ex is FolderNotFoundException)
                            {
                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_SourceFolderNotFound_Warning"), FormLocation.NearCursor);
                                // When the source folder is missing, the location is passed to
                                // SyncTeamElementsLocation after the warning.
                                SyncTeamElementsLocation(currentItem.TeamElementsLocation);
                            }
                            else if (ex is FolderExistsException)
                            {
                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderExists_Warning"), FormLocation.NearCursor);
                                // When the target folder already exists, the location is likewise
                                // passed to SyncTeamElementsLocation after the warning.
                                SyncTeamElementsLocation(currentItem.TeamElementsLocation);
                            }
                            else if (ex is ForbiddenException)
                            {
                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                            }
                            else if (ex is InvalidFolderNameException)
                            {
                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_InvalidFolderName_Warning"), FormLocation.NearCursor);
                            }
                            else if (ex is NameReservedException)
                            {
                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_NameReserved_Warning"), FormLocation.NearCursor);
                            }
                            else
                            {
                                // The generic error names the item through its ToString result.
                                UiHelpers.ShowError(String.Format(Resources.GetString("Rename_Error"), currentItem.ToString()), FormLocation.NearCursor);
                            }
                        }
                        break;
                }
            }
            finally
            {
                // EndSort runs even after an early return or an exception, and clearing
                // currentItem means the next edit must pass through ElementsTree_ShowingEditor
                // again.
                ElementsTree.EndSort();
                currentItem = null;
            }
        }        
    }
}
