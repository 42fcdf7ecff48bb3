/*
 * Handles several parts of the element wizard form: copying text between PowerPoint shapes,
 * choosing icons for tree nodes, searching the element stores, saving the paste mode, and removing
 * folders or items. A search begins when the search box changes. The search fills three findings
 * lists, one for the wizard library, one for the user's own elements and one for the team
 * locations, and then calls UpdateGallery, so those fields must be assigned before that call.
 * Remove first works out whether the tree or the gallery holds the selection. It then deletes from
 * the matching store, saves that store, and reports any items that could not be removed.
 */
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Helpers;
using talraNex;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using telteZo.Controls;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Modules.ElementWizard.TeamElements.Providers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using talraNex.Exceptions;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;
using System.Xml;
using telteZo.Modules.ElementWizard;
using telteZo.Resources.Sync;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraBars.WinExplorer;

namespace telteZo.Modules.ElementWizard
{
    public partial class ElementWizardForm : XtraForm
    {
        /// <summary>
        /// Rebuilds the destination shape's text from the source shape's text, copying paragraph
        /// indent levels and run-level bold, italic and underline. It returns without changes when
        /// either shape has no text frame. Errors are logged as warnings rather than thrown. Every
        /// COM wrapper it obtains is released, either inside the loops or in the finally block.
        /// </summary>
        private void CopyText(Shape src, Shape dst)
        {
            if (src.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoFalse || dst.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoFalse)
            {
                return;
            }
            var srcTextFrame = src.TextFrame2;
            var dstTextFrame = dst.TextFrame2;
            var srcTextRange = srcTextFrame.TextRange;
            var dstTextRange = dstTextFrame.TextRange;
            // The destination text is cleared first, so that the paragraphs inserted below start
            // at character 1 and their positions match the source positions used in the run loop.
            dstTextRange.Delete();
            Microsoft.Office.Core.TextRange2 srcParagraphs = null;
            Microsoft.Office.Core.TextRange2 srcRuns = null;
            Microsoft.Office.Core.TextRange2 dstCharacters = null;
            try
            {
                // Passing -1, -1 asks for every paragraph. Indexing starts at 1, as is usual for
                // Office collections.
                srcParagraphs = srcTextRange.Paragraphs[-1, -1];
                for (int paragraphIndex = 1; paragraphIndex <= srcParagraphs.Count; paragraphIndex++)
                {
                    // Each source paragraph's text is appended in order, so the destination ends
                    // up with the same characters in the same positions as the source. Only
                    // IndentLevel is copied at paragraph level; other paragraph formatting is not
                    // copied.
                    var dstParagraphRange = dstTextFrame.TextRange.InsertAfter(srcParagraphs[paragraphIndex, 1].Text);
                    var srcParagraphFormat = srcParagraphs[paragraphIndex, 1].ParagraphFormat;
                    var dstParagraphFormat = dstParagraphRange.ParagraphFormat;
                    dstParagraphFormat.IndentLevel = srcParagraphFormat.IndentLevel;
                    Marshal.ReleaseComObject(dstParagraphFormat);
                    Marshal.ReleaseComObject(srcParagraphFormat);
                    Marshal.ReleaseComObject(dstParagraphRange);
                    Marshal.ReleaseComObject(srcParagraphs[paragraphIndex, 1]);
                    Marshal.ReleaseComObject(dstTextFrame.TextRange);
                }
                // The second pass runs after all the text exists, because it addresses destination
                // characters by each source run's Start and Length. For example, a source run at
                // Start 5 with Length 3 formats destination characters 5 to 7.
                srcRuns = srcTextRange.Runs[-1, -1];
                dstCharacters = dstTextFrame.TextRange;
                foreach (Microsoft.Office.Core.TextRange2 run in srcRuns)
                {
                    var range = dstCharacters.Characters[run.Start, run.Length];
                    var srcFont = run.Font;
                    var dstFont = range.Font;
                    dstFont.Bold = srcFont.Bold;
                    dstFont.Italic = srcFont.Italic;
                    // A run whose underline is reported as mixed has no single style that could be
                    // assigned, so the destination keeps its current underline in that case.
                    if (srcFont.UnderlineStyle != Microsoft.Office.Core.MsoTextUnderlineType.msoUnderlineMixed)
                    {
                        dstFont.UnderlineStyle = srcFont.UnderlineStyle;
                    }
                    Marshal.ReleaseComObject(dstFont);
                    Marshal.ReleaseComObject(srcFont);
                    Marshal.ReleaseComObject(range);
                    Marshal.ReleaseComObject(run);
                }
            }
            catch (Exception ex)
            {
                // A failure partway through leaves whatever text and formatting were already
                // copied. The exception is reported with Warning severity and is not rethrown.
                UiHelpers.ReportError(ex, EventLogEntryType.Warning);
            }
            finally
            {
                if (srcRuns != null) { Marshal.ReleaseComObject(srcRuns); }
                if (srcParagraphs != null) { Marshal.ReleaseComObject(srcParagraphs); }
                if (dstCharacters != null) { Marshal.ReleaseComObject(dstCharacters); }
                if (dstTextRange != null) { Marshal.ReleaseComObject(dstTextRange); }
                if (dstTextFrame != null) { Marshal.ReleaseComObject(dstTextFrame); }
                if (srcTextRange != null) { Marshal.ReleaseComObject(srcTextRange); }
                if (srcTextFrame != null) { Marshal.ReleaseComObject(srcTextFrame); }
            }
        }

        /// <summary>
        /// Chooses the icon index for a tree node. Top-level nodes get 1 to 4 according to which
        /// root they are (search results, wizard, my elements, team elements). The node for adding
        /// a team location gets 9. First-level team locations get 5 to 8 depending on the provider
        /// type. Any other non-root node gets 0. A root with none of the four flags, or a node
        /// without a tree item, keeps the index the event already carried.
        /// </summary>
        private void ElementsTree_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            var item = e.Node[itemColumn] as ElementWizardTreeItem;
            if (item != null)
            {
                if (e.Node.Level == 0)
                {
                    if (item.IsSearchResults) { e.NodeImageIndex = 1; return; }
                    if (item.IsElementWizard) { e.NodeImageIndex = 2; return; }
                    if (item.IsMyElements) { e.NodeImageIndex = 3; return; }
                    if (item.IsTeamElements) { e.NodeImageIndex = 4; return; }
                }
                else
                {
                    // This check comes before the level-1 provider checks, so the add-location
                    // node gets its own icon even though it sits at the same level as the team
                    // locations.
                    if (e.Node == nTeamElementsAddLocation) { e.NodeImageIndex = 9; return; }
                    if (e.Node.Level == 1 && item.TeamElementsLocation?.Provider is OneDriveProvider) { e.NodeImageIndex = 8; return; }
                    if (e.Node.Level == 1 && item.TeamElementsLocation?.Provider is ThirdPartySyncProvider) { e.NodeImageIndex = 7; return; }
                    if (e.Node.Level == 1 && item.TeamElementsLocation?.Provider is NetworkShareProvider) { e.NodeImageIndex = 5; return; }
                    if (e.Node.Level == 1 && item.TeamElementsLocation?.Provider is SharePointProvider) { e.NodeImageIndex = 6; return; }
                    e.NodeImageIndex = 0; return;
                }
            }
        }

        /// <summary>
        /// Reacts to typing in the search box. The clear-filter button is updated first, so it
        /// stays correct even while the box is hidden. When text is present and the first range
        /// option is selected, tree focus and selection are cleared before the search runs. When
        /// the text is cleared, that option puts focus back on the first wizard folder, and other
        /// options just refresh the gallery.
        /// </summary>
        private void SearchEdit_EditValueChanged(object sender, EventArgs e)
        {
            ClearFilterButton.Enabled = !string.IsNullOrWhiteSpace(SearchEdit.Text);
            if (SearchEdit.Visible == false) { return; }
            if (!string.IsNullOrWhiteSpace(SearchEdit.Text))
            {
                if (SearchRangeEdit.SelectedIndex == 0)
                {
                    ElementsTree.FocusedNode = null;
                    ElementsTree.ClearSelection();
                }
                UpdateSearchResults();
            }
            else
            {
                if (SearchRangeEdit.SelectedIndex == 0)
                {
                    // Focus is only restored when nothing is focused. This keeps a node the user
                    // picked in the meantime, and it does nothing when the wizard root does not
                    // exist.
                    if (ElementsTree.FocusedNode == null && nElementWizard != null)
                    {
                        ElementsTree.FocusedNode = nElementWizard.FirstNode;
                    }
                }
                else
                {
                    UpdateGallery();
                }
            }
        }

        /// <summary>
        /// Runs the current search over the three element stores and stores the matches in the
        /// findings fields that UpdateGallery uses afterwards. A disabled search box makes this a
        /// no-op. A blank, too-short or invalid query only refreshes the gallery and leaves the
        /// previous findings unchanged.
        /// </summary>
        private void UpdateSearchResults()
        {
            if (SearchEdit.Enabled == false) { return; }

            ElementsGalleryControl.Gallery.Groups.Clear();
            var search = SearchEdit.Text;
            if (string.IsNullOrWhiteSpace(search))
            {
                UpdateGallery();
                return;
            }
            // The query is trimmed and lowercased once here. FindElements lowercases each
            // element's text too, so matching ignores case.
            search = search.Trim().ToLower();

            // A query needs at least three characters unless it contains a Hangul or CJK
            // character. For example, "ab" is rejected, "abc" is accepted, and a single ideograph
            // is accepted because such scripts carry meaning in one character.
            var textLengthOK = search.Length > 2;
            textLengthOK |= Regex.IsMatch(search, @"\p{IsHangulJamo}|\p{IsHangulSyllables}|\p{IsCJKRadicalsSupplement}|\p{IsCJKSymbolsandPunctuation}|\p{IsEnclosedCJKLettersandMonths}|\p{IsCJKCompatibility}|\p{IsCJKUnifiedIdeographsExtensionA}|\p{IsCJKUnifiedIdeographs}|\p{IsCJKCompatibilityForms}");
            if (!textLengthOK)
            {
                UpdateGallery();
                return;
            }

            // Mode index 2 is the boolean-expression mode. An expression that does not parse is
            // not searched.
            if (SearchModeEdit.SelectedIndex == 2 && !BooleanExpressionHelpers.IsValid(search))
            {
                UpdateGallery();
                return;
            }

            // The range option index is cast straight to SearchRange, so the order of the options
            // must match the enum order. Every range except CurrentFolderOnly also searches
            // subfolders.
            var searchRange = (SearchRange)SearchRangeEdit.SelectedIndex;
            var currentItem = ElementsTree.FocusedNode?[itemColumn] as ElementWizardTreeItem;
            var currentFolder = currentItem?.Xml;
            // With no focused node the folder type is None, so only the Global range can find
            // anything. The folder-scoped branches below all require a matching folder type.
            var currentFolderType = currentItem?.ItemType ?? ItemType.None;
            var recursive = searchRange != SearchRange.CurrentFolderOnly;

            if (xmlElementWizard != null && (searchRange == SearchRange.Global || currentFolderType == ItemType.ElementWizard))
            {
                var context = searchRange == SearchRange.Global ? xmlElementWizard.DocumentElement : currentFolder;
                elementWizardFindings = FindElements(context, search, recursive);
                // Wizard results are de-duplicated with ElementWizardItemComparer. The other two
                // stores keep duplicate matches.
                elementWizardFindings = elementWizardFindings.Distinct(new ElementWizardItemComparer()).ToList();
            }
            else
            {
                elementWizardFindings = new List<XmlElement>();
            }

            // The user's own elements are left out entirely while convertSlide is set.
            if (!convertSlide && (searchRange == SearchRange.Global || currentFolderType == ItemType.MyElements))
            {
                var context = searchRange == SearchRange.Global ? xmlMyElements.DocumentElement : currentFolder;
                myElementsFindings = FindElements(context, search, recursive);
            }
            else
            {
                myElementsFindings = new List<XmlElement>();
            }

            teamElementsFindings = new List<XmlElement>();
            if (nTeamElements != null && (searchRange == SearchRange.Global || currentFolderType == ItemType.TeamElements))
            {
                if (searchRange == SearchRange.Global)
                {
                    // A global team search walks every location node under the team root, skips
                    // the add-location node because it has no location, and searches each
                    // location's own XML document.
                    foreach (var context in nTeamElements.Nodes
                        .Where(n => n != nTeamElementsAddLocation)
                        .Select(n => (n[itemColumn] as ElementWizardTreeItem).TeamElementsLocation.TeamElementsXml.DocumentElement))
                    {
                        teamElementsFindings.AddRange(FindElements(context, search, recursive));
                    }
                }
                else
                {
                    teamElementsFindings.AddRange(FindElements(currentFolder, search, recursive));
                }
            }

            UpdateGallery();
        }

        /// <summary>
        /// Returns the direct item or element children of xElement whose combined text matches the
        /// query, then, when recursive, adds matches from child menus that are not hidden and from
        /// child groups. A null element yields an empty list. The search string must already be
        /// trimmed and lowercased, as UpdateSearchResults does.
        /// </summary>
        private List<XmlElement> FindElements(XmlElement xElement, string search, bool recursive)
        {
            var findings = new List<XmlElement>();
            if (xElement != null)
            {
                foreach (XmlElement xe in xElement.SelectNodes("item|element"))
                {
                    // In convert-slide mode, only elements whose convert attribute parses as true
                    // are candidates. A missing or unparsable attribute counts as false.
                    if (convertSlide == true && FileHelpers.ParseBool(xe.GetAttribute("convert"), false) == false)
                    {
                        continue;
                    }
                    // The searchable text joins the names, descriptions and tags in every culture
                    // with the element's inner text, and lowercases the result. A word can
                    // therefore match in any language version.
                    var names = string.Join("\r\n", XmlHelpers.GetAttributeInAllCultures(xe, "name").Values);
                    var descriptions = string.Join("\r\n", XmlHelpers.GetAttributeInAllCultures(xe, "description").Values);
                    var tags = string.Join("\r\n", XmlHelpers.GetAttributeInAllCultures(xe, "tags").Values);
                    var text = xe.InnerText;
                    var documentBuilder = new StringBuilder();
                    documentBuilder.AppendLine(names);
                    documentBuilder.AppendLine(descriptions);
                    documentBuilder.AppendLine(tags);
                    documentBuilder.AppendLine(text);
                    var document = documentBuilder.ToString().ToLower();

                    // Mode 0 requires every space-separated word, mode 1 any of them, and mode 2
                    // treats the query as a boolean expression. For "red chart", mode 0 needs both
                    // words and mode 1 needs either.
                    var mode = SearchModeEdit.SelectedIndex;
                    if ((mode == 0 && document.ContainsAll(search.Split(' ')))
                        || (mode == 1 && document.ContainsAny(search.Split(' ')))
                        || (mode == 2 && document.ContainsBooleanExpression(search)))
                    {
                        findings.Add(xe);
                    }
                }
                if (recursive)
                {
                    // Menus marked hidden='1' are skipped together with everything beneath them.
                    // Groups are always searched.
                    foreach (XmlElement xeMenu in xElement.SelectNodes("menu[not(@hidden='1')]|group"))
                    {
                        findings.AddRange(FindElements(xeMenu, search, recursive: true));
                    }
                }
            }
            return findings;
        }

        /// <summary>
        /// Stores the paste mode of the radio button that just became checked, reading it from the
        /// button's Tag. Changes made while updatingPasteMode is set, or on disabled buttons, are
        /// ignored. Only the Auto and InsertSlide modes are written to the ElementWizardMode
        /// setting, so other modes last only for the current session.
        /// </summary>
        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            var radio = (CheckEdit)sender;
            if (radio.Checked && radio.Enabled && !updatingPasteMode)
            {
                currentPasteMode = (PasteMode)radio.Tag;
                if (currentPasteMode == PasteMode.Auto || currentPasteMode == PasteMode.InsertSlide)
                {
                    Core.Settings.Write("ElementWizardMode", (int)currentPasteMode);
                }
            }
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            Remove();
        }

        /// <summary>
        /// Removes the selected tree folders or the checked gallery items after the user confirms,
        /// with No as the default answer. The item type is read once and applies to the whole
        /// selection. After the loop, only the store for that type is saved.
        /// </summary>
        private void Remove()
        {
            var selection = CheckSelection();
            if (selection == Selection.None) { return; }

            var itemType = GetItemType();

            if (selection == Selection.Tree)
            {
                var removeFolder = ElementsTree.Selection.Count == 1
                    ? UiHelpers.AskQuestion(string.Format(Resources.GetString("Remove_ConfirmFolder"), ElementsTree.Selection[0].GetDisplayText(itemColumn)), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Warning)
                    :                          UiHelpers.AskQuestion(string.Format(Resources.GetString("Remove_ConfirmFolders"), ElementsTree.Selection.Count), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Warning);
                if (removeFolder == DialogResult.Yes)
                {
                    using (new WaitCursor(this))
                    {
                        var failed = new List<ElementWizardTreeItem>();
                        var notfound = new List<ElementWizardTreeItem>();
                        // Walks the selection from last to first, so that deleting nodes as it
                        // goes does not shift the indexes still to be visited.
                        for (int i = ElementsTree.Selection.Count - 1; i >= 0; i--)
                        {
                            var node = ElementsTree.Selection[i];
                            var item = node[itemColumn] as ElementWizardTreeItem;
                            if (item != null)
                            {
                                switch (itemType)
                                {
                                    case ItemType.ElementWizard:
                                        // The sync connection is checked before each wizard folder
                                        // is removed. If the check fails, the method returns at
                                        // once, which also skips the save step below.
                                        try { syncClient.CheckConnection(false); }
                                        catch (Exception ex) { UiHelpers.LogError(ex); UiHelpers.ShowWarning(SyncManager.Sync_Offline_Warning, FormLocation.NearCursor); return; }
                                        // Each descendant item is removed through RemoveElement
                                        // first. Then the nested menus are detached, and finally
                                        // the folder itself.
                                        foreach (XmlElement xeChild in item.Xml.SelectNodes(".//item"))
                                        {
                                            RemoveElement(xeChild);
                                        }
                                        foreach (XmlElement xeFolder in item.Xml.SelectNodes(".//menu"))
                                        {
                                            xeFolder.ParentNode.RemoveChild(xeFolder);
                                        }
                                        item.Xml.ParentNode.RemoveChild(item.Xml);
                                        break;
                                    case ItemType.MyElements:
                                        // The user's own elements are deleted with their files
                                        // through RemoveMyElement before their groups and the
                                        // folder node are detached from the XML.
                                        foreach (XmlElement xeChild in item.Xml.SelectNodes(".//element"))
                                        {
                                            RemoveMyElement(xeChild);
                                        }
                                        foreach (XmlElement xeGroup in item.Xml.SelectNodes(".//group"))
                                        {
                                            xeGroup.ParentNode.RemoveChild(xeGroup);
                                        }
                                        item.Xml.ParentNode.RemoveChild(item.Xml);
                                        break;
                                    case ItemType.TeamElements:
                                        // Team folders are deleted through their location. Lock,
                                        // connection, busy and permission errors stop the whole
                                        // removal with a warning. Folder-changed and
                                        // folder-not-found errors also resync that location. Any
                                        // other error records the folder as failed, and continue
                                        // keeps its tree node.
                                        try { item.TeamElementsLocation.DeleteFolder(item.Xml); }
                                        catch (Exception ex)
                                        {
                                            UiHelpers.LogError(ex);
                                            if (ex is telteZo.Modules.ElementWizard.TeamElements.Exceptions.LockedException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor); return; }
                                            else if (ex is ConnectionException) { UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), item.TeamElementsLocation.Provider.Location), FormLocation.NearCursor); return; }
                                            else if (ex is telteZo.Modules.ElementWizard.TeamElements.Exceptions.FolderChangedException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_FolderChanged_Warning"), FormLocation.NearCursor); SyncTeamElementsLocation(item.TeamElementsLocation); return; }
                                            else if (ex is FolderNotFoundException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_FolderNotFound_Warning"), FormLocation.NearCursor); SyncTeamElementsLocation(item.TeamElementsLocation); return; }
                                            else if (ex is BusyException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor); return; }
                                            else if (ex is ForbiddenException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor); return; }
                                            else { failed.Add(item); continue; }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                // The tree node is removed only after its data was removed without
                                // an exception, or when the type needs no store change.
                                ElementsTree.DeleteNode(node);
                            }
                        }
                        // The store is saved once, after every selected node has been handled, not
                        // after each removal.
                        switch(itemType)
                        {
                            case ItemType.ElementWizard:
                                TrySaveElementWizardSync();
                                break;
                            case ItemType.MyElements:
                                SaveMyElements();
                                break;
                            case ItemType.TeamElements:
                                SaveTeamElements();
                                break;
                        }
                        if (failed.Count > 0)
                        {
                            UiHelpers.ShowError(string.Format(Resources.GetString("Remove_TreeItems_Error"), string.Join(Environment.NewLine, failed.Select(i => i.ToString()))), FormLocation.NearCursor);
                        }
                        if (notfound.Count > 0)
                        {
                            UiHelpers.ShowWarning(string.Format(Resources.GetString("Remove_TreeItems_NotFound_Warning"), string.Join(Environment.NewLine, notfound.Select(i => i.ToString()))), FormLocation.NearCursor);
                        }
                    }
                }
            }
            else
            {
                // The gallery branch works on checked items, not on tree nodes. Each item's Tag is
                // expected to hold its XML element.
                var items = ElementsGalleryControl.Gallery.GetCheckedItems();
                var removeItem = items.Count == 1
                    ? UiHelpers.AskQuestion(string.Format(Resources.GetString("Remove_ConfirmItem"), items[0].Caption), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question)	
                    : UiHelpers.AskQuestion(string.Format(Resources.GetString("Remove_ConfirmItems"), items.Count), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question);
                if (removeItem == DialogResult.Yes)
                {
                    using (new WaitCursor(this))
                    {
                        // Team items are deleted through the location of the item current in the
                        // tree, so every checked item is assumed to belong to that location.
                        var tl = GetItem()?.TeamElementsLocation;
                        var failed = new List<GalleryItem>();
                        try
                        {
                            // BeginUpdate suspends gallery redraws. The matching EndUpdate sits in
                            // the finally block so that redraws resume even when a warning returns
                            // early.
                            ElementsGalleryControl.Gallery.BeginUpdate();
                            foreach (var item in items)
                            {
                                var xElement = item.Tag as XmlElement;
                                if (xElement != null)
                                {
                                    switch (itemType)
                                    {
                                        case ItemType.ElementWizard:
                                            try { syncClient.CheckConnection(false); }
                                            catch (Exception ex) { UiHelpers.LogError(ex); UiHelpers.ShowWarning(SyncManager.Sync_Offline_Warning, FormLocation.NearCursor); return; }
                                            RemoveElement(xElement);
                                            break;
                                        case ItemType.MyElements:
                                            RemoveMyElement(xElement);
                                            break;
                                        case ItemType.TeamElements:
                                            // The errors are mapped as in the folder case. A
                                            // missing file resyncs the location. Any other error
                                            // logs the element's XML, records the item as failed,
                                            // and keeps it in the gallery.
                                            try { tl.DeleteItem(xElement); }
                                            catch (Exception ex)
                                            {
                                                UiHelpers.LogError(ex);
                                                if (ex is telteZo.Modules.ElementWizard.TeamElements.Exceptions.LockedException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor); return; }
                                                else if (ex is ConnectionException) { UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), tl.Provider.Location), FormLocation.NearCursor); return; }
                                                else if (ex is talraNex.Exceptions.FileNotFoundException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_FileNotFound_Warning"), FormLocation.NearCursor); SyncTeamElementsLocation(tl); return; }
                                                else if (ex is BusyException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor); return; }
                                                else if (ex is ForbiddenException) { UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor); return; }
                                                else { UiHelpers.LogError("Could not delete " + xElement.OuterXml); failed.Add(item); continue; }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // Items are always removed from the first group. An item whose Tag
                                // is not an XML element is dropped from the gallery without any
                                // store change.
                                ElementsGalleryControl.Gallery.Groups[0].Items.Remove(item);
                            }
                        }
                        finally
                        {
                            ElementsGalleryControl.Gallery.EndUpdate();
                        }
                        switch (itemType)
                        {
                            case ItemType.ElementWizard:
                                TrySaveElementWizardSync();
                                break;
                            case ItemType.MyElements:
                                SaveMyElements();
                                break;
                            case ItemType.TeamElements:
                                SaveTeamElements();
                                break;
                        }
                        if (failed.Count > 0)
                        {
                            // Failed items are listed by caption, one per line. Items with a blank
                            // caption are shown with the Unnamed text.
                            UiHelpers.ShowError(string.Format(Resources.GetString("Remove_GalleryItems_Error"), string.Join(Environment.NewLine, failed.Select(i => string.IsNullOrWhiteSpace(i.Caption) ? Resources.GetString("Unnamed") : i.Caption))), FormLocation.NearCursor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes an element's two files from the user's elements folder and then detaches its XML
        /// node. The file paths come from the file and thumb attributes when both are present;
        /// otherwise they are built from the id, so id "abc" gives "abc.png" and "abc.pptx". The
        /// paths are plain string concatenation, so MyElementsPath must end with a directory
        /// separator. Both files go through TryDelete, and the XML node is removed afterwards.
        /// </summary>
        private void RemoveMyElement(XmlElement xElement)
        {
            var id = xElement.GetAttribute("id");
            string pptx, thumb;
            if (xElement.HasAttribute("file") && xElement.HasAttribute("thumb"))
            {
                pptx = ElementWizard.MyElementsPath + xElement.GetAttribute("thumb");
                thumb = ElementWizard.MyElementsPath + xElement.GetAttribute("file");
            }
            else
            {
                pptx = ElementWizard.MyElementsPath + id + ".png";
                thumb = ElementWizard.MyElementsPath + id + ".pptx";
            }
            TryDelete(pptx);
            TryDelete(thumb);
            xElement.ParentNode.RemoveChild(xElement);
        }
    }
}
