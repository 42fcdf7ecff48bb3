/*
 * Imports slides from PowerPoint into one of three element libraries, chosen by GetItemType:
 * ElementWizard menus, MyElements groups or TeamElements folders. AddPresentation lets the user
 * pick .pptx files in PowerPoint's own open dialog and opens each one without a window. For every
 * slide it adds an XML entry under a new group, writes the slide to a temporary .pptx and a PNG
 * thumbnail, uploads them where the library needs it, and copies both into a local folder. After
 * all files are processed it saves the library and rebuilds the tree. AddSelection takes the
 * current PowerPoint selection instead, passes each slide or shape range to AddShapeRangeOrSlide,
 * and then checks the new items in the gallery. Both methods release the COM objects they hold in
 * finally blocks and delete their temporary folders.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;
using telteZo.Styles;
using telteZo.Sync;
using talraNex;
using talraNex.Exceptions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = System.Windows.Forms.Application;
using FileDialog = Microsoft.Office.Core.FileDialog;
using RichEditDocumentServer = DevExpress.XtraRichEdit.RichEditDocumentServer;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.ElementWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class ElementWizardForm : XtraForm
    {
        /// <summary>
        /// Does nothing unless the dialog is confirmed and the focused tree node carries an
        /// ElementWizardTreeItem. Most failures only skip the current file or slide. The return
        /// statements inside the loops leave the whole method without reaching the save and tree
        /// rebuild below, while the finally blocks still close the presentation and release COM
        /// objects.
        /// </summary>
        private void AddPresentation()
        {
            // Declared outside the try so the outer finally can release both COM objects even if
            // the dialog or a later step throws.
            FileDialog fileDialog = null;
            FileDialogSelectedItems items = null;
            try
            {
                // The dialog comes from the PowerPoint application object, so its filters and
                // selected items are Office COM objects rather than WinForms types.
                fileDialog = PowerPointHelpers.PptApp[MsoFileDialogType.msoFileDialogOpen];
                fileDialog.Filters.Clear();
                // Clears any filters left from an earlier use so that only the single .pptx filter
                // applies; the third argument is that filter's position.
                fileDialog.Filters.Add(Resources.GetString("AddPresentation_DialogFilterDescription"), "*.pptx", 1);
                fileDialog.Title = Resources.GetString("AddPresentation_DialogTitle");
                // Office FileDialog.Show returns -1 when the user presses the action button and 0
                // on cancel, so any other result skips all work.
                if (fileDialog.Show() == -1)
                {
                    // The progress wrapper lives for the whole import and is disposed after the
                    // save and tree refresh.
                    using (new ElementWizardFormProgress(this))
                    {
                        // Assigned here rather than when used so the outer finally releases the
                        // collection even if processing throws.
                        items = fileDialog.SelectedItems;

                        ItemType itemType = GetItemType();
                        var node = ElementsTree.FocusedNode;
                        // The pattern match also supplies the item that TeamElements folder
                        // creation, uploads and the ElementWizard parent lookup depend on; a node
                        // without one ends the method quietly.
                        if (node[this.itemColumn] is ElementWizardTreeItem item)
                        {
                            // The node's Id is kept because PopulateTree rebuilds the nodes, and
                            // the same Id is looked up again afterwards to restore focus.
                            int nodeID = node.Id;
                            // Only ElementWizard thumbnails are rendered with the form's style;
                            // the other libraries pass null to CreateThumbnail.
                            Style effStyle = itemType == ItemType.ElementWizard ? style : null;

                            // Enumerating FileDialogSelectedItems yields each chosen path as a
                            // string, one file at a time.
                            foreach (string path in items)
                            {
                                // Progress restarts at zero for every file and climbs per slide
                                // inside the slide loop.
                                ProgressBar.EditValue = 0;
                                // These four COM references are released in reverse order in the
                                // finally at the end of each file iteration, including when a
                                // continue skips the rest.
                                Presentations presentations = null;
                                Presentation presentation = null;
                                Slides slides = null;
                                PageSetup pageSetup = null;
                                try
                                {
                                    presentations = PowerPointHelpers.PptApp.Presentations;

                                    try
                                    {
                                        // A file for which IsIRM returns true is never opened;
                                        // presentation stays null and the file is skipped with no
                                        // group created.
                                        if (!PowerPointHelpers.IsIRM(path, true))
                                        {
                                            // DoEvents before and after the blocking COM call
                                            // keeps the form's message loop responsive while
                                            // PowerPoint loads the file.
                                            Application.DoEvents();
                                            // The three flags pass msoFalse for ReadOnly, Untitled
                                            // and WithWindow, so the deck opens as itself and
                                            // stays invisible to the user.
                                            presentation = presentations.Open(path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                                            Application.DoEvents();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The warning appears only when IsVBAOff(false) returns
                                        // false; in either case presentation stays null and this
                                        // file is skipped.
                                        if (!(PowerPointHelpers.IsVBAOff(false)))
                                        {
                                            UiHelpers.LogError(ex);
                                            UiHelpers.ShowWarning(string.Format(Resources.GetString("AddPresentation_ErrorOpening"), Path.GetFileName(path)), FormLocation.NearCursor);
                                        }
                                    }
                                    if (presentation != null)
                                    {
                                        // The continue still runs the finally below, so a partly
                                        // downloaded presentation is closed and released before
                                        // the next file.
                                        if (!PartialDownloadHelpers.IsFullyDownloaded(presentation, false))
                                        {
                                            UiHelpers.ShowWarning(string.Format(Resources.GetString("AddPresentation_NotFullyDownloaded"), Path.GetFileName(path)), FormLocation.NearCursor);
                                            continue;
                                        }

                                        // Becomes the parent node for every slide entry of this
                                        // file; for TeamElements it remains null if folder
                                        // creation gives up.
                                        XmlElement group = null;
                                        string fileName = Path.GetFileNameWithoutExtension(path);
                                        if (itemType == ItemType.TeamElements)
                                        {
                                            // A level 1 node targets the root of the TeamElements
                                            // document, while deeper nodes put the new folder
                                            // inside the item's own XML node.
                                            var target = (node.Level == 1 ? item.TeamElementsLocation.TeamElementsXml.DocumentElement : item.Xml);
                                            int counter = 0;
                                            // Retries with a numbered suffix only on
                                            // FolderExistsException. For example, if "Deck" exists
                                            // the next try is "Deck (1)", then "Deck (2)". Every
                                            // other error either breaks with group still null or
                                            // returns from the method.
                                            while (group == null)
                                            {
                                                try
                                                {
                                                    string name = fileName;
                                                    if (counter > 0)
                                                    {
                                                        name += string.Format(" ({0})", counter);
                                                    }
                                                    group = item.TeamElementsLocation.CreateFolder(target, name);
                                                }
                                                catch (Exception ex)
                                                {
                                                    UiHelpers.LogError(ex);
                                                    if (ex is LockedException)
                                                    {
                                                        UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
                                                        // Breaking leaves group null, so the check below
                                                        // skips this file and moves on to the next one.
                                                        break;
                                                    }
                                                    else if (ex is ConnectionException)
                                                    {
                                                        UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), item.TeamElementsLocation.Provider.Location), FormLocation.NearCursor);
                                                        break;
                                                    }
                                                    else if (ex is FolderNotFoundException)
                                                    {
                                                        UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
                                                        // The location is resynchronised because the target
                                                        // folder was missing, and the method then exits
                                                        // without saving or rebuilding the tree.
                                                        SyncTeamElementsLocation(item.TeamElementsLocation);
                                                        return;
                                                    }
                                                    else if (ex is ForbiddenException)
                                                    {
                                                        UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                                                        return;
                                                    }
                                                    else if (ex is FolderExistsException)
                                                    {
                                                        counter++;
                                                    }
                                                    else if (ex is BusyException)
                                                    {
                                                        UiHelpers.ShowWarning(Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor);
                                                        return;
                                                    }
                                                    else if (ex is NameReservedException)
                                                    {
                                                        UiHelpers.ShowWarning(Resources.GetString("TeamElements_NameReserved_Warning"), FormLocation.NearCursor);
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        UiHelpers.ShowError(string.Format(Resources.GetString("CreateTeamElementsFolder_Error"), fileName), FormLocation.NearCursor);
                                                        break;
                                                    }
                                                }
                                            }
                                            // Null here means the retry loop broke on an error, so
                                            // this file gets no entries and the next file is
                                            // tried.
                                            if (group == null)
                                            {
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            // The node is created by the document it will join, as
                                            // XmlNode.AppendChild requires; ElementWizard uses
                                            // "menu" and MyElements uses "group".
                                            group = (itemType == ItemType.ElementWizard) ? xmlElementWizard.CreateElement("menu") : xmlMyElements.CreateElement("group");
                                            group.SetAttribute("name", fileName);
                                            // A fresh GUID gives every imported group its own id
                                            // even when several files share a name.
                                            group.SetAttribute("id", Guid.NewGuid().ToString());
                                            if (itemType == ItemType.ElementWizard)
                                            {
                                                // Falls back to the ElementWizard document root when
                                                // the focused item has no XML node of its own.
                                                var xml = item == null || item.Xml == null ? xmlElementWizard.DocumentElement : item.Xml;
                                                xml.AppendChild(group);
                                            }
                                            else
                                            {
                                                // MyElements groups always go to the document root,
                                                // whatever node is focused.
                                                xmlMyElements.DocumentElement.AppendChild(group);
                                            }
                                        }

                                        slides = presentation.Slides;
                                        pageSetup = presentation.PageSetup;
                                        int count = slides.Count;
                                        // The width of the slide count is used for zero-padding
                                        // TeamElements names; for 12 slides digits is 2 and the
                                        // third slide becomes "03: ...".
                                        int digits = count.ToString().Length;
                                        // PowerPoint's Slides collection is 1-based, so the loop
                                        // runs from 1 to Count inclusive.
                                        for (int i = 1; i <= count; i++)
                                        {
                                            Slide slide = null;
                                            Shapes shapes = null;
                                            try
                                            {
                                                slide = slides[i];
                                                shapes = slide.Shapes;
                                                string id = Guid.NewGuid().ToString();
                                                // The default resource name, filled in with the
                                                // slide number, is kept when the slide has no title
                                                // placeholder or the title is blank.
                                                string name = string.Format(Resources.GetString("AddPresentation_DefaultName"), slide.SlideNumber);

                                                if (shapes.HasTitle == MsoTriState.msoTrue)
                                                {
                                                    var title = shapes.Title;
                                                    var textFrame = title.TextFrame2;
                                                    var textRange = textFrame.TextRange;
                                                    // A whitespace-only title keeps the default name;
                                                    // otherwise the untrimmed title text is used.
                                                    if (textRange.Text.Trim().Length > 0)
                                                    {
                                                        name = textRange.Text;
                                                    }
                                                    // Releases the intermediate COM objects in the
                                                    // reverse order they were obtained, so the title
                                                    // chain is not held for the rest of the import.
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(title);
                                                }
                                                if (itemType == ItemType.TeamElements)
                                                {
                                                    // Prefixes the zero-padded position; for example
                                                    // slide 7 of 120 with the title "Intro" becomes
                                                    // "007: Intro".
                                                    name = i.ToString("D" + digits.ToString()) + ": " + name;
                                                }

                                                // Each library uses its own element name and owning
                                                // document: "element" in MyElements, "item" in the
                                                // TeamElements document, and "item" in the
                                                // ElementWizard document.
                                                var element = (itemType == ItemType.MyElements) ? xmlMyElements.CreateElement("element") : (itemType == ItemType.TeamElements) ? item.TeamElementsLocation.TeamElementsXml.CreateElement("item") : xmlElementWizard.CreateElement("item");
                                                // PowerPoint uses a vertical tab for soft line
                                                // breaks inside a title, so each one is turned into
                                                // a space to keep the name on one line.
                                                element.SetAttribute("name", name.Replace('\v', ' '));
                                                element.SetAttribute("thumbMode", "1");
                                                if (itemType == ItemType.TeamElements)
                                                {
                                                    // TeamElements entries point to the slide file by
                                                    // name, while the other libraries store the bare
                                                    // GUID; both derive from the same id used for the
                                                    // temporary file names below.
                                                    element.SetAttribute("file", id + ".pptx");
                                                }
                                                else
                                                {
                                                    element.SetAttribute("id", id);
                                                }
                                                // The slide's full text becomes the element's
                                                // content alongside its name.
                                                element.InnerText = PowerPointHelpers.GetFullText(slide);

                                                // The entry is appended before any files are
                                                // produced, so it remains in the XML even if
                                                // extraction, upload or the local copy below fails.
                                                group.AppendChild(element);

                                                // Each slide gets its own randomly named temporary
                                                // folder under the app's temp path; the finally
                                                // below deletes it whatever happens.
                                                var temp = Path.Combine(Core.Paths.Temp, Path.GetRandomFileName());
                                                try
                                                {
                                                    Directory.CreateDirectory(temp);
                                                    string shapesPath = Path.Combine(temp, id + ".pptx");
                                                    // TeamElements thumbnails carry a "_thumb" suffix;
                                                    // for the other libraries the thumbnail shares the
                                                    // slide file's base name, "<id>.png".
                                                    string thumbPath = Path.Combine(temp, id + (itemType == ItemType.TeamElements ? "_thumb" : "") + ".png");

                                                    PowerPointHelpers.ExtractSlide(slide, shapesPath, null, false);
                                                    PowerPointHelpers.CreateThumbnail(slide, pageSetup, thumbPath, effStyle);

                                                    try
                                                    {
                                                        // Copies the slide file's last write time onto the
                                                        // thumbnail so both files carry the same timestamp;
                                                        // a failure is only reported and the slide
                                                        // continues.
                                                        File.SetLastWriteTimeUtc(thumbPath, File.GetLastWriteTimeUtc(shapesPath));
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        UiHelpers.ReportError(ex);
                                                    }

                                                    // ElementWizard items are uploaded only while sync
                                                    // is positive, to the style's ElementWizard folder
                                                    // and its Thumbs subfolder on the server.
                                                    if (itemType == ItemType.ElementWizard && sync > 0)
                                                    {
                                                        string serverElementWizardPath = SyncManager.CombinePath(style.Folder, "ElementWizard", Path.GetFileName(shapesPath));
                                                        string serverThumbsPath = SyncManager.CombinePath(style.Folder, "ElementWizard", "Thumbs", Path.GetFileName(thumbPath));
                                                        try
                                                        {
                                                            syncClient.UploadFile(shapesPath, serverElementWizardPath);
                                                            syncClient.UploadFile(thumbPath, serverThumbsPath);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            UiHelpers.LogError(ex);
                                                            if (ex is ConnectionException)
                                                            {
                                                                UiHelpers.ShowWarning(telteZo.Resources.Sync.SyncManager.Sync_Offline_Warning, FormLocation.NearCursor);
                                                            }
                                                            else if (ex is ForbiddenException)
                                                            {
                                                                UiHelpers.ShowWarning(telteZo.Resources.Sync.SyncManager.Sync_UnauthorizedWrite_Warning, FormLocation.NearCursor);
                                                            }
                                                            else
                                                            {
                                                                UiHelpers.ShowError(Resources.GetString("UploadItem_Error"), FormLocation.NearCursor);
                                                            }
                                                            // Any upload failure ends the whole import here,
                                                            // skipping the remaining slides, the remaining files
                                                            // and the save; the finally blocks still delete the
                                                            // temp folder and close the presentation.
                                                            return;
                                                        }
                                                    }

                                                    if (itemType == ItemType.TeamElements)
                                                    {
                                                        try
                                                        {
                                                            // Only the slide file is handed over together with
                                                            // the new element; the third argument is null.
                                                            item.TeamElementsLocation.UploadItem(element, shapesPath, null);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            UiHelpers.LogError(ex);
                                                            if (ex is LockedException)
                                                            {
                                                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
                                                            }
                                                            else if (ex is ConnectionException)
                                                            {
                                                                UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), item.TeamElementsLocation.Provider.Location), FormLocation.NearCursor);
                                                            }
                                                            else if (ex is FolderNotFoundException)
                                                            {
                                                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
                                                                // A missing target folder triggers a resync of the
                                                                // location after the warning, as the file-not-found
                                                                // case below does.
                                                                SyncTeamElementsLocation(item.TeamElementsLocation);
                                                            }
                                                            else if (ex is ForbiddenException)
                                                            {
                                                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                                                            }
                                                            else if (ex is BusyException)
                                                            {
                                                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor);
                                                            }
                                                            else if (ex is FileNotFoundException)
                                                            {
                                                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_FileNotFound_Warning"), FormLocation.NearCursor);
                                                                SyncTeamElementsLocation(item.TeamElementsLocation);
                                                            }
                                                            else
                                                            {
                                                                UiHelpers.ShowError(Resources.GetString("UploadItem_Error"), FormLocation.NearCursor);
                                                            }
                                                            // As with the sync upload, a TeamElements upload
                                                            // failure leaves the method entirely after the
                                                            // matching warning.
                                                            return;
                                                        }
                                                    }

                                                    // Every library except ElementWizard, TeamElements
                                                    // included, copies into MyElementsPath.
                                                    // ElementWizard uses the path for the current style.
                                                    string localMyElementsPath = (itemType == ItemType.ElementWizard) ? ElementWizard.ElementWizardPath(style, false) : ElementWizard.MyElementsPath;
                                                    Directory.CreateDirectory(localMyElementsPath);
                                                    // Overwrite is allowed, although the GUID-based name
                                                    // makes a clash unlikely.
                                                    File.Copy(shapesPath, Path.Combine(localMyElementsPath, Path.GetFileName(shapesPath)), true);

                                                    // For MyElements and TeamElements the thumbnail
                                                    // lands in the same folder as the slide file;
                                                    // ElementWizard keeps thumbnails in a separate style
                                                    // folder.
                                                    string localThumbsPath = (itemType == ItemType.ElementWizard) ? ElementWizard.ElementWizardThumbsPath(style, false, false) : ElementWizard.MyElementsPath;
                                                    Directory.CreateDirectory(localThumbsPath);
                                                    File.Copy(thumbPath, Path.Combine(localThumbsPath, Path.GetFileName(thumbPath)), true);
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Any other failure in this slide's file work is
                                                    // logged and shown, and the loop moves on to the
                                                    // next slide.
                                                    UiHelpers.LogError(ex);
                                                    UiHelpers.ShowWarning(Resources.GetString("AddPresentation_UnexpectedError"), FormLocation.NearCursor);
                                                }
                                                finally
                                                {
                                                    try
                                                    {
                                                        // Cleanup errors are swallowed so they cannot
                                                        // replace the outcome of the slide itself.
                                                        Directory.Delete(temp, true, true);
                                                    }
                                                    catch { }
                                                }
                                                // Percent done for this file, truncated; for example
                                                // slide 3 of 8 gives 300 / 8 = 37.5, shown as 37.
                                                ProgressBar.EditValue = (int)((i * 100) / (double)count);
                                                Refresh();
                                                // Refresh and DoEvents repaint the progress bar
                                                // between slides, since the COM work blocks the UI
                                                // thread.
                                                Application.DoEvents();
                                            }
                                            finally
                                            {
                                                // Runs after every slide, including on continue or
                                                // return, so no Slide or Shapes reference outlives
                                                // its iteration.
                                                if (shapes != null)
                                                {
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                                                }
                                                if (slide != null)
                                                {
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                                                }
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    if (pageSetup != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pageSetup);
                                    }
                                    if (slides != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);
                                    }
                                    if (presentation != null)
                                    {
                                        // Close errors are ignored so the COM reference is still
                                        // released and the next file can proceed.
                                        try
                                        {
                                            Application.DoEvents();
                                            presentation.Close();
                                            Application.DoEvents();
                                        }
                                        catch { }
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                                    }
                                    if (presentations != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(presentations);
                                    }
                                }
                            }

                            // The chosen library is saved once, after all files, so one import
                            // produces a single save.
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

                            // The tree is rebuilt from the updated XML, which replaces the old
                            // nodes.
                            PopulateTree();

                            // FindNodeByID can return null if no node with the saved Id exists
                            // after the rebuild; the expansion is skipped in that case.
                            ElementsTree.FocusedNode = ElementsTree.FindNodeByID(nodeID);
                            if (ElementsTree.FocusedNode != null)
                            {
                                ElementsTree.FocusedNode.Expand();
                            }
                        }
                    }
                }
            }
            finally
            {
                if (items != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(items);
                }
                if (fileDialog != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fileDialog);
                }
                // Focus goes back to the tree in every case, including cancel and early return.
                ElementsTree.Focus();
            }
        }

        /// <summary>
        /// Resets the close button's result to None before entering add mode; AddSelection later
        /// reads CloseButton.DialogResult and closes the form only when it is Cancel.
        /// </summary>
        private void AddSelectionButton_Click(object sender, EventArgs e)
        {
            addModeConfig.CloseButtonDialogResult = DialogResult.None;
            SwitchMode(addModeConfig);
        }

        /// <summary>
        /// Runs a chain of guards in order, each of which returns before any temp folder is
        /// created: full download, the required view, write permission, and a focused item with an
        /// XML node. It then adds the current slide, shape range or slide range according to
        /// addSelectionType.
        /// </summary>
        private void AddSelection()
        {
            using (var h = new WaitCursor(this))
            {
                if (!PartialDownloadHelpers.IsFullyDownloaded(null, false))
                {
                    return;
                }

                // The flag pattern is passed to IsView as it stands; a false result ends the
                // method before any COM selection is read.
                if (!PowerPointHelpers.IsView(false, true, false, false, false, true, false, true, false, true, true))
                {
                    return;
                }

                if (PowerPointHelpers.IsPermissionReadOnly(true))
                {
                    return;
                }

                var elementWizardTreeItem = GetItem();
                if (elementWizardTreeItem == null)
                {
                    return;
                }
                var xml = elementWizardTreeItem.Xml;
                if (xml == null)
                {
                    return;
                }

                // The path is chosen before the try, but the folder is created inside it; the
                // finally deletes it even on the early return for a null folder.
                string temp = Path.Combine(Core.Paths.Temp, Path.GetRandomFileName());

                DocumentWindow documentWindow = null;
                Microsoft.Office.Interop.PowerPoint.Selection selection = null;
                SlideRange slideRange = null;
                Slide slide = null;
                Presentation presentation = null;
                PageSetup pageSetup = null;
                ShapeRange shapeRange = null;

                try
                {
                    // Obtained in a fixed order and released in the finally in roughly reverse
                    // order; a failure on any get still releases whatever was obtained before it.
                    documentWindow = PowerPointHelpers.PptApp.ActiveWindow;
                    selection = documentWindow.Selection;
                    slideRange = selection.SlideRange;
                    presentation = PowerPointHelpers.PptApp.ActivePresentation;
                    pageSetup = presentation.PageSetup;

                    // Gathers the XML elements that AddShapeRangeOrSlide creates, so they can be
                    // checked in the gallery afterwards.
                    List<XmlElement> targets = new List<XmlElement>();

                    ItemType itemType = GetItemType();
                    // The name typed by the user applies to single slide or shape additions; in
                    // Slides mode each slide's own title replaces it.
                    string name = AddSelection_NameEdit.Text;

                    Directory.CreateDirectory(temp);

                    // A shape selection is stored as the whole slide when the slide radio button
                    // is checked; either way only the first slide of the range is used.
                    if (addSelectionType == SelectionType.Slide || (addSelectionType == SelectionType.Shapes && AddSelection_SlideRadio.Checked))
                    {
                        slide = slideRange[1];
                        AddShapeRangeOrSlide(null, slide, name, temp, pageSetup, elementWizardTreeItem, xml, itemType, targets, AddSelection_TagsEdit.Text);
                    }
                    else if (addSelectionType == SelectionType.Shapes)
                    {
                        slide = slideRange[1];
                        shapeRange = selection.ShapeRange;
                        AddShapeRangeOrSlide(shapeRange, slide, name, temp, pageSetup, elementWizardTreeItem, xml, itemType, targets, AddSelection_TagsEdit.Text);
                    }
                    else if (addSelectionType == SelectionType.Slides)
                    {
                        // Multiple slides for TeamElements go into a newly created folder, which
                        // replaces the focused item's node as the parent; null means creation
                        // failed and the method ends.
                        if (itemType == ItemType.TeamElements)
                        {
                            xml = CreateTeamElementsFolder(true);
                        }
                        if (xml == null)
                        {
                            return;
                        }

                        int count = slideRange.Count;
                        int digits = count.ToString().Length;
                        for (int i = 1; i <= count; i++)
                        {
                            try
                            {
                                slide = slideRange[i];
                                // Each slide is named from GetSlideTitle, and for TeamElements it
                                // also gets the zero-padded position prefix used in
                                // AddPresentation.
                                name = GetSlideTitle(slide);
                                if (itemType == ItemType.TeamElements)
                                {
                                    name = i.ToString("D" + digits.ToString()) + ": " + name;
                                }

                                bool success = AddShapeRangeOrSlide(null, slide, name, temp, pageSetup, elementWizardTreeItem, xml, itemType, targets, AddSelection_TagsEdit.Text);
                                // Stops at the first slide that fails; the slides already added
                                // stay in the library.
                                if (!success)
                                {
                                    break;
                                }
                            }
                            finally
                            {
                                // Each slide is released and nulled here so the outer finally does
                                // not release the same reference a second time.
                                if (slide != null)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                                    slide = null;
                                }
                            }
                        }
                    }

                    // A Cancel result on the close button means the form should close once the
                    // addition is done, instead of returning to normal mode.
                    if (CloseButton.DialogResult == DialogResult.Cancel)
                    {
                        Close();
                        return;
                    }

                    SwitchMode(normalModeConfig);
                    // The gallery is refilled before the new elements are matched, so their
                    // gallery items exist when they are searched.
                    UpdateGallery();

                    GalleryItem focus = null;
                    foreach (var x in targets)
                    {
                        var y = GetItem();
                        if (y != null && y.Xml != null)
                        {
                            // Finds the node at the same child position as each new element in the
                            // currently focused item's XML, then the gallery item whose Tag is
                            // that exact node.
                            var z = (XmlElement)y.Xml.ChildNodes[x.GetIndex()];
                            focus = ElementsGalleryControl.Gallery.GetAllItems().FirstOrDefault(g => object.ReferenceEquals(g.Tag, z));
                            if (focus != null)
                            {
                                // Every matched item is checked, but focus holds only the last
                                // lookup, which becomes null if the last target has no gallery
                                // item.
                                ElementsGalleryControl.Gallery.SetItemCheck(focus, true, false);
                            }
                        }
                    }
                    ElementsGalleryControl.Focus();
                    focus?.MakeVisible();
                    if (targets.Count == 1)
                    {
                        // Tags are shown only when exactly one element was added.
                        ShowTags(targets[0]);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                    UiHelpers.ShowWarning(Resources.GetString("AddSelection_UnexpectedError"), FormLocation.NearCursor);
                }
                finally
                {
                    // Releases each COM object that was obtained, in roughly the reverse order of
                    // acquisition, whether the method succeeded, failed or returned early.
                    if (shapeRange != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeRange);
                    }
                    if (slide != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                    }
                    if (slideRange != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(slideRange);
                    }
                    if (selection != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
                    }
                    if (documentWindow != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(documentWindow);
                    }
                    if (pageSetup != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pageSetup);
                    }
                    if (presentation != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                    }

                    try
                    {
                        // Temp folder removal is best effort; errors are swallowed so they cannot
                        // mask the result of the addition.
                        Directory.Delete(temp, true, true);
                    }
                    catch { }
                }
            }
        }
    }
}
