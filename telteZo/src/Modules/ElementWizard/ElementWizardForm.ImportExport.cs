/*
 * Imports and exports element libraries as zip archives that hold a MyElements.xml index plus each
 * element's content and thumbnail files. Import unpacks an archive into an "import" subfolder and
 * either uploads every listed element into a new timestamped folder of a team location, or merges
 * the elements into the form's xmlMyElements document and moves their files into the personal
 * elements folder. Export gathers the groups or gallery items the user selected, writes a matching
 * index, and zips it together with the existing files of each exported element. Import reports
 * progress through ProgressBar and always ends by refreshing the tree and deleting the extracted
 * folder; export does all its work inside the save dialog's FileOk handler.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Controls;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;
using telteZo.Resources;
using talraNex.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Directory = Alphaleonis.Win32.Filesystem.Directory;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace telteZo.Modules.ElementWizard
{
    public partial class ElementWizardForm : XtraForm
    {
        /// <summary>
        /// Extracts the zip into a temporary import folder, reads its MyElements.xml and, when
        /// teamElements is true, uploads into the location of the tree item returned by GetItem();
        /// otherwise merges into the local library and saves it. Whatever path is taken, the
        /// finally block rebuilds the tree and removes the extracted files.
        /// </summary>
        private void Import(string zip, bool teamElements = false)
        {
            // The extraction folder sits under the target library's own path, so team and local
            // imports never share it; the trailing backslash lets file names be appended directly.
            string path = (teamElements ? TeamElementsCore.TeamElementsPath : ElementWizard.MyElementsPath) + @"import\";

            // The progress wrapper stays active for the whole import, including the confirmation
            // dialogs and the cleanup in finally.
            using(new ElementWizardFormProgress(this))
            {
                try
                {
                    // Unzip failures fall through to the outer catch, which logs them and shows
                    // Import_Failed.
                    Zipper.Unzip(zip, path);

                    SafeXmlDocument importProperties = FileHelpers.LoadXmlDocument(path + @"MyElements.xml");
                    // A null index is treated as a failed import rather than an empty one.
                    if(importProperties != null)
                    {
                        // Only elements inside a group with an id, and having an id or both file
                        // and thumb attributes, are counted; this count is used only as the
                        // progress denominator and matches the elements visited by both loops
                        // below.
                        XmlNodeList elements = importProperties.SelectNodes(@"/rendavo/group[@id]/element[@id or (@file and @thumb)]");
                        int elementCount = 0;
                        if(teamElements)
                        {
                            // Yes prefixes each imported name with its position in its group, No
                            // keeps names as they are, and Cancel stops before anything is created
                            // in the team location.
                            DialogResult numberingConfirmAnswer = UiHelpers.AskQuestion(Resources.GetString("Import_KeepSorting"), MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question);
                            // Returning here still runs the finally block, so the extracted files
                            // are deleted and no success message is shown.
                            if(numberingConfirmAnswer == DialogResult.Cancel) return;
                            bool isNumbered = numberingConfirmAnswer == DialogResult.Yes;

                            ElementWizardTreeItem item = GetItem();
                            var teamElementsLocation = item.TeamElementsLocation;
                            // At tree level 1 the new folder goes directly under the team
                            // location's document root; deeper, it goes inside the focused item's
                            // XML node.
                            var parentNode = ElementsTree.FocusedNode.Level == 1 ? teamElementsLocation.TeamElementsXml.DocumentElement : item.Xml;
                            // The timestamp makes each import folder name distinct per second, for
                            // example MyElementsImport_ followed by twelve digits of year, month,
                            // day, hour, minute and second.
                            var folderName = $"MyElementsImport_{DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture)}";
                            XmlElement importTLRootElement;
                            try
                            {
                                importTLRootElement = teamElementsLocation.CreateFolder(parentNode, folderName);
                            }
                            catch(Exception exception)
                            {
                                // Any failure to create the top folder ends the whole import,
                                // after mapping the known team-location exceptions to specific
                                // warnings and anything else to a generic error.
                                UiHelpers.LogError(exception);
                                if(exception is LockedException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
                                else if(exception is ConnectionException) UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), teamElementsLocation.Provider.Location), FormLocation.NearCursor);
                                else if(exception is FolderExistsException) UiHelpers.ShowWarning(string.Format(Resources.GetString("CreateTeamElementsFolder_FolderExists_Warning"), folderName), FormLocation.NearCursor);
                                else if(exception is FolderNotFoundException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
                                else if(exception is ForbiddenException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                                else if(exception is NameReservedException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_NameReserved_Warning"), FormLocation.NearCursor);
                                else UiHelpers.ShowError(string.Format(Resources.GetString("CreateTeamElementsFolder_Error"), folderName), FormLocation.NearCursor);
                                return;
                            }

                            // Each source group becomes its own subfolder of the new import
                            // folder, so the original grouping is kept.
                            foreach(XmlElement group in importProperties.SelectNodes(@"/rendavo/group[@id]"))
                            {
                                // The invariant-culture name is used as the folder name base, not
                                // the user's current culture.
                                string groupNameText = XmlHelpers.GetAttributeInCulture(group, "name", CultureInfo.InvariantCulture);
                                string groupName = groupNameText;
                                XmlElement importTLGroupRootElement = null;
                                try
                                {
                                    // Picks a group name not yet used by a "menu" child of the
                                    // import folder: if "Charts" and "Charts (1)" already exist,
                                    // the first pass renames to "Charts (1)", the next pass to
                                    // "Charts (2)", and the third pass finds no match and exits.
                                    int cnt = 0;
                                    bool groupNameTaken = false;
                                    do
                                    {
                                        foreach(XmlElement xGroup in importTLRootElement.SelectNodes("menu"))
                                        {
                                            groupNameTaken = xGroup.GetAttribute("name") == groupName;
                                            if(groupNameTaken)
                                            {
                                                cnt++;
                                                groupName = string.Format(groupNameText + " ({0})", cnt);
                                                break;
                                            }
                                        }
                                    } while(groupNameTaken);
                                    // The folder is saved immediately so later item uploads target
                                    // a folder that already exists in the location.
                                    importTLGroupRootElement = teamElementsLocation.CreateFolder(importTLRootElement, groupName);
                                    teamElementsLocation.Save();
                                }
                                catch(Exception exception)
                                {
                                        // A failure creating one group folder stops the import;
                                        // groups and items already created stay in the team
                                        // location.
                                        UiHelpers.LogError(exception);
                                        if(exception is LockedException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
                                        else if(exception is ConnectionException) UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), teamElementsLocation.Provider.Location), FormLocation.NearCursor);
                                        else if(exception is FolderExistsException) UiHelpers.ShowWarning(string.Format(Resources.GetString("CreateTeamElementsFolder_FolderExists_Warning"), groupName), FormLocation.NearCursor);
                                        else if(exception is FolderNotFoundException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
                                        else if(exception is ForbiddenException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                                        else if(exception is NameReservedException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_NameReserved_Warning"), FormLocation.NearCursor);
                                        else UiHelpers.ShowError(string.Format(Resources.GetString("CreateTeamElementsFolder_Error"), groupName), FormLocation.NearCursor);
                                        return;
                                }

                                // zeroFill is the digit count of the group's element count, e.g.
                                // 12 elements give 2, so numbering with format "D2" yields "00: "
                                // to "11: ".
                                XmlNodeList groupElements = group.SelectNodes(@"element[@id or (@file and @thumb)]");
                                int zeroFill = groupElements.Count.ToString().Length;
                                for(int idx = 0; idx < groupElements.Count; idx++)
                                {
                                    XmlElement element = (XmlElement)groupElements[idx];
                                    // Elements carrying both file and thumb attributes use
                                    // explicit file names; others are stored as id-named .pptx and
                                    // .png files.
                                    bool isOoxml = element.HasAttribute("file") && element.HasAttribute("thumb");

                                    try
                                    {
                                        string name = XmlHelpers.GetAttributeInCulture(element, "name", CultureInfo.InvariantCulture);
                                        string tags = XmlHelpers.GetAttributeInCulture(element, "tags", CultureInfo.InvariantCulture);
                                        // The archive's id is still needed to locate the extracted
                                        // files, while the uploaded item gets a fresh GUID-based
                                        // name.
                                        string originalFileName = element.GetAttribute("id");
                                        string fileName = Guid.NewGuid().ToString();
                                        // Explicit-file elements keep the extension of their
                                        // original file; id-based elements are always .pptx.
                                        string fileExtension = isOoxml ? Path.GetExtension(element.GetAttribute("file")) : ".pptx";
                                        // The thumbnail suffix differs by scheme, so the extracted
                                        // thumbnail is looked up as id_thumb.png or id.png
                                        // respectively.
                                        string thumbExtension = isOoxml ? "_thumb.png" : ".png";
                                        // The item is created in the team XML document that owns
                                        // parentNode so it can be inserted there.
                                        var newElement = parentNode.OwnerDocument.CreateElement("item");
                                        var name_number = "";
                                        if(isNumbered)
                                        {
                                            name_number = idx.ToString("D" + zeroFill.ToString()) + ": ";
                                        }
                                        // Each U+000B (vertical tab) character in the name is
                                        // replaced by a space before the optional number prefix is
                                        // added.
                                        newElement.SetAttribute("name", name_number + name.Replace((char)(0xb), ' '));
                                        newElement.SetAttribute("file", fileName + fileExtension);
                                        if(isOoxml)
                                        {
                                            // Only explicit-file elements get a thumb attribute on
                                            // the new item.
                                            newElement.SetAttribute("thumb", fileName + "_thumb.png");
                                        }
                                        if(element.HasAttribute("pasteMode"))
                                        {
                                            newElement.SetAttribute("pasteMode", element.GetAttribute("pasteMode"));
                                        }
                                        // Inner text is copied only when it has non-whitespace
                                        // content.
                                        if(!string.IsNullOrWhiteSpace(element.InnerText))
                                        {
                                            newElement.InnerText = element.InnerText;
                                        }
                                        if(!string.IsNullOrWhiteSpace(tags))
                                        {

                                            newElement.SetAttribute("tags", tags);
                                        }

                                        // The item is inserted into the group folder before its
                                        // files are uploaded, and the location is saved after each
                                        // item, so earlier items persist even if a later one
                                        // fails.
                                        teamElementsLocation.InsertItem(newElement, importTLGroupRootElement);

                                        // GetImportFilePath throws for names that resolve outside
                                        // the import folder; that exception is caught just below
                                        // and reported as UploadItem_Error.
                                        teamElementsLocation.UploadItem(newElement, GetImportFilePath(path, originalFileName + fileExtension), GetImportFilePath(path, originalFileName + thumbExtension));
                                        teamElementsLocation.Save();
                                    }
                                    catch(Exception exception)
                                    {
                                        // A failed upload stops all remaining elements and groups;
                                        // the count shown elsewhere is never displayed on this
                                        // path.
                                        UiHelpers.LogError(exception);
                                        if(exception is ConnectionException) UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), teamElementsLocation.Provider.Location), FormLocation.NearCursor);
                                        else if(exception is LockedException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
                                        else if(exception is FolderNotFoundException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
                                        else if(exception is ForbiddenException) UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                                        else UiHelpers.ShowError(Resources.GetString("UploadItem_Error"), FormLocation.NearCursor);
                                        return;
                                    }

                                    elementCount++;

                                    // Progress is a whole-number percentage of all elements in the
                                    // archive, e.g. 3 of 8 gives 37.5, truncated to 37.
                                    ProgressBar.EditValue = (int)(elementCount * 100.0d / elements.Count);
                                    this.Refresh();
                                    // Processing pending messages lets the progress bar repaint
                                    // during the loop on the UI thread.
                                    Application.DoEvents();
                                }
                            }
                        }
                        else
                        {
                            // Once the user ticks apply-to-all, replaceElement keeps its last
                            // answer and is reused for every later id conflict without asking
                            // again.
                            bool applyToAll = false;
                            bool replaceElement = false;

                            foreach(XmlElement group in importProperties.SelectNodes(@"/rendavo/group[@id]"))
                            {
                                string groupId = group.GetAttribute("id");
                                // Names are read in all cultures so a newly created group keeps
                                // every localized name from the archive.
                                Dictionary<CultureInfo, string> groupNames = XmlHelpers.GetAttributeInAllCultures(group, "name");

                                // create new group if it does not exist otherwise use the exisiting one
                                XmlElement currentGroup = xmlMyElements.SelectSingleNode(String.Format("/rendavo/group[@id='{0}']", groupId)) as XmlElement;
                                // Elements are merged into the existing group with the same id; a
                                // group is created only when no such id exists.
                                if(currentGroup == null)
                                {
                                    currentGroup = xmlMyElements.CreateElement("group");
                                    XmlHelpers.SetAttributeInAllCultures(currentGroup, "name", groupNames);
                                    currentGroup.SetAttribute("id", groupId);
                                    xmlMyElements.DocumentElement.AppendChild(currentGroup);
                                }

                                foreach(XmlElement element in group.SelectNodes(@"element[@id or (@file and @thumb)]"))
                                {
                                    Dictionary<CultureInfo, string> elementNames = XmlHelpers.GetAttributeInAllCultures(element, "name");
                                    // The current-culture name is used only in the replace
                                    // question shown to the user.
                                    string preferredName = XmlHelpers.GetAttributeInCurrentCulture(element, "name");
                                    string importID = element.GetAttribute("id");
                                    string image, source;

                                    // Extracted file paths follow the same two naming schemes used
                                    // by ExportElement, so an exported archive resolves back to
                                    // its own files.
                                    if(element.HasAttribute("file") && element.HasAttribute("thumb"))
                                    {
                                        image = GetImportFilePath(path, element.GetAttribute("thumb"));
                                        source = GetImportFilePath(path, element.GetAttribute("file"));
                                    }
                                    else
                                    {
                                        image = GetImportFilePath(path, importID + ".png");
                                        source = GetImportFilePath(path, importID + ".pptx");
                                    }

                                    // The id conflict check searches every group, not only the
                                    // target group, so an element with a matching id elsewhere is
                                    // still found.
                                    XmlElement existingElement = xmlMyElements.SelectNodes("//element[@id]").OfType<XmlElement>().FirstOrDefault(x => x.GetAttribute("id") == importID);

                                    // A deep import copies all attributes and children of the
                                    // archive element into the local document.
                                    XmlElement newElement = (XmlElement)xmlMyElements.ImportNode(element, true);

                                    if(existingElement != null)
                                    {
                                        if(!applyToAll)
                                        {
                                            // The dialog's checkbox sets applyToAll by reference;
                                            // Yes means the existing element is replaced.
                                            replaceElement = UiHelpers.ShowMessageBoxWithCheck(string.Format(Resources.GetString("Import_ReplaceElement"), preferredName), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, Resources.GetString("Import_ApplyToAll"), ref applyToAll) == DialogResult.Yes;
                                        }
                                        if(replaceElement)
                                        {
                                            // Inserting the new node after the old one before
                                            // removing it keeps the replaced element in its
                                            // original position and group.
                                            existingElement.ParentNode.InsertAfter(newElement, existingElement);
                                            existingElement.ParentNode.RemoveChild(existingElement);
                                            // Files keep their archive names and overwrite the
                                            // existing ones, which share those names because the
                                            // ids match.
                                            if(File.Exists(image)) FileHelpers.MoveAndOverwrite(image, ElementWizard.MyElementsPath + Path.GetFileName(image));
                                            if(File.Exists(source)) FileHelpers.MoveAndOverwrite(source, ElementWizard.MyElementsPath + Path.GetFileName(source));
                                        }
                                        else
                                        {
                                            // When not replacing, the imported element gets a new
                                            // GUID id and its files are renamed to match, so both
                                            // copies coexist.
                                            string newID = Guid.NewGuid().ToString();
                                            newElement.SetAttribute("id", newID);
                                            if(element.HasAttribute("file") && element.HasAttribute("thumb"))
                                            {
                                                // For explicit-file elements both attributes are
                                                // rewritten, e.g. new id plus the original extension
                                                // and new id plus _thumb.png.
                                                var newFileNameEnding = newID + Path.GetExtension(element.GetAttribute("file"));
                                                var newThumbNameEnding = newID + "_thumb.png";
                                                newElement.SetAttribute("file", newFileNameEnding);
                                                newElement.SetAttribute("thumb", newThumbNameEnding);
                                                if(File.Exists(image)) FileHelpers.MoveAndOverwrite(image, ElementWizard.MyElementsPath + newThumbNameEnding);
                                                if(File.Exists(source)) FileHelpers.MoveAndOverwrite(source, ElementWizard.MyElementsPath + newFileNameEnding);
                                            }
                                            else
                                            {
                                                if(File.Exists(image)) FileHelpers.MoveAndOverwrite(image, ElementWizard.MyElementsPath + newID + ".png");
                                                if(File.Exists(source)) FileHelpers.MoveAndOverwrite(source, ElementWizard.MyElementsPath + newID + ".pptx");
                                            }
                                            // The renamed copy goes into the group being imported,
                                            // even if the conflicting element lives in another
                                            // group.
                                            currentGroup.AppendChild(newElement);
                                        }
                                    }
                                    else
                                    {
                                        // New ids are appended as they are, with their files moved
                                        // under their archive names.
                                        currentGroup.AppendChild(newElement);
                                        if(File.Exists(image)) FileHelpers.MoveAndOverwrite(image, ElementWizard.MyElementsPath + Path.GetFileName(image));
                                        if(File.Exists(source)) FileHelpers.MoveAndOverwrite(source, ElementWizard.MyElementsPath + Path.GetFileName(source));
                                    }

                                    elementCount++;

                                    ProgressBar.EditValue = (int)(elementCount * 100.0d / elements.Count);
                                    this.Refresh();
                                    Application.DoEvents();
                                }
                            }
                            // The merged document is saved once after all groups; an exception
                            // earlier skips this call and goes to the outer catch.
                            SaveMyElements();
                        }
                        // elementCount counts every processed element, including replaced and
                        // renamed ones.
                        UiHelpers.ShowInformation(string.Format(Resources.GetString("Import_Success"), elementCount), FormLocation.NearCursor, false);
                    }
                    else
                    {
                        UiHelpers.ShowError(Resources.GetString("Import_Failed"), FormLocation.NearCursor);
                    }

                }
                catch(Exception e)
                {
                    UiHelpers.LogError(e);
                    // Any unexpected error, including an outside-folder path from
                    // GetImportFilePath in the local merge, ends here as a generic Import_Failed
                    // message.
                    UiHelpers.ShowError(Resources.GetString("Import_Failed"), FormLocation.NearCursor);
                }
                finally
                {
                    // The tree is rebuilt even after a failure or early return, so it reflects
                    // whatever was actually imported.
                    PopulateTree(null);

                    try
                    {
                        // The trailing backslash is trimmed before the extracted folder is removed
                        // recursively; a delete failure is only logged so it cannot hide the
                        // import's result.
                        Directory.Delete(path.TrimEnd(@"\".ToCharArray()), true, true);
                    }
                    catch(Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                }
            }
        }


        /// <summary>
        /// Resolves both paths to absolute form and throws InvalidDataException when the combined
        /// name leaves the import folder; for example a name of ..\a.png under C:\x\import\
        /// resolves to C:\x\a.png and is rejected. On success it returns the plain concatenation,
        /// not the normalized path.
        /// </summary>
        private static string GetImportFilePath(string importPath, string fileName)
        {
            string basePath = Path.GetFullPath(importPath);
            string fullPath = Path.GetFullPath(importPath + fileName);
            if(!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Element file lies outside the import folder: " + fileName);
            }
            return importPath + fileName;
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Does nothing when CheckSelection reports no selection; otherwise shows a save dialog
        /// whose FileOk handler performs the export.
        /// </summary>
        private void Export()
        {
            Selection selection = CheckSelection();
            if(selection == Selection.None)
            {
                return;
            }

            // The selection kind is passed to the FileOk handler through the dialog's Tag.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                CheckPathExists = true,
                ValidateNames = true,
                DefaultExt = "zip",
                FileName =
                    $"Library_Export_{Environment.UserName}_{DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture)}.{"zip"}",
                Filter = $"{Resources.GetString("Import_DialogFilter")} (*.{"zip"})|*.{"zip"}",
                Title = Resources.GetString("Export_DialogTitle"),
                Tag = selection,
            };

            // The dialog's result is not checked; the export runs only if the user confirms,
            // because that raises FileOk.
            saveFileDialog.FileOk += SaveFileDialog_FileOk;
            saveFileDialog.ShowDialog();
            // The dialog is disposed after ShowDialog returns, by which time the FileOk handler
            // has already finished.
            saveFileDialog.Dispose();
        }

        /// <summary>
        /// Builds a fresh index document, collects the files of every exportable element, zips them
        /// with the index to the chosen path and deletes the temporary export folder.
        /// </summary>
        private void SaveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            SaveFileDialog saveFileDialog = sender as SaveFileDialog;
            var selection = (Selection)saveFileDialog.Tag;

            List<string> files = new List<string>();

            // The export folder only holds the generated index; element files are zipped from the
            // library folder itself.
            Directory.CreateDirectory(ElementWizard.MyElementsPath + "export");

            SafeXmlDocument exportProperties = new SafeXmlDocument();
            XmlElement ee4p = exportProperties.CreateElement("rendavo");
            exportProperties.AppendChild(ee4p);

            // Counts only elements whose files were found, and is the number shown in the success
            // message.
            int amountOfExportedElements = 0;

            if(selection == Selection.Tree)
            {
                foreach(TreeListNode selectedTreeListNode in ElementsTree.Selection)
                {
                    // A tree selection may mix the root item and individual groups; each is
                    // handled separately.
                    ElementWizardTreeItem selectedItem = selectedTreeListNode[itemColumn] as ElementWizardTreeItem;
                    if(selectedItem != null)
                    {
                        List<XmlElement> selectedGroups = new List<XmlElement>();
                        if(selectedItem.Xml == null)
                        {
                            //all groups
                            selectedGroups.AddRange(xmlMyElements.DocumentElement.SelectNodes("group").OfType<XmlElement>());
                        }
                        else
                        {
                            //one group
                            selectedGroups.Add(selectedItem.Xml);
                        }

                        foreach(XmlElement selectedGroup in selectedGroups)
                        {
                            // A shallow import copies the group element with its attributes but
                            // without children, so only exportable elements are added back below.
                            XmlElement newGroup = (XmlElement)exportProperties.ImportNode(selectedGroup, false);
                            ee4p.AppendChild(newGroup);

                            foreach(XmlElement element in selectedGroup.SelectNodes("element"))
                            {
                                // An element is written to the index only when ExportElement found
                                // and listed both of its files.
                                if(ExportElement(element, files, ref amountOfExportedElements)) newGroup.AppendChild(exportProperties.ImportNode(element, true));
                            }
                        }
                    }
                }
            }
            else
            {
                //selection == Selection.Gallery
                ElementWizardTreeItem selectedItem = GetItem();
                // In gallery mode only the checked items of the current group are exported, under
                // a copy of that group.
                if(selectedItem != null)
                {
                    XmlElement newGroup = (XmlElement)exportProperties.ImportNode(selectedItem.Xml, false);
                    ee4p.AppendChild(newGroup);
                    foreach(GalleryItem galleryItem in ElementsGalleryControl.Gallery.GetCheckedItems())
                    {
                        XmlElement selectedElement = galleryItem.Tag as XmlElement;
                        // Gallery items without an XML element in their Tag are skipped.
                        if(selectedElement != null && ExportElement(selectedElement, files, ref amountOfExportedElements)) newGroup.AppendChild(exportProperties.ImportNode(selectedElement, true));
                    }
                }
            }
            // The index must be written and added to the list before zipping, because it is the
            // file Import reads first.
            exportProperties.Save(ElementWizard.MyElementsPath + @"export\MyElements.xml");
            files.Add(ElementWizard.MyElementsPath + @"export\MyElements.xml");

            Zipper.Zip(saveFileDialog.FileName, files);
            
            // The temporary export folder is removed once the archive has been written.
            Directory.Delete(ElementWizard.MyElementsPath + "export", true, true);
            
            UiHelpers.ShowInformation(string.Format(Resources.GetString("Export_Success"), amountOfExportedElements), FormLocation.NearCursor, false);
            try
            {
                // Opens Explorer with the new archive selected; any failure is ignored because the
                // export has already succeeded.
                Process.Start("explorer.exe","/select, " + saveFileDialog.FileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves an element's content and thumbnail paths in the library folder using the same
        /// two naming schemes as Import. Both files are added and elementCount raised only when
        /// both exist; otherwise it returns false and nothing is added.
        /// </summary>
        private bool ExportElement(XmlElement xElement, List<string> files, ref int elementCount)
        {
            string source, image;
            // Explicit file and thumb attributes take precedence; otherwise the id with .pptx and
            // .png is used.
            if(xElement.HasAttribute("file") && xElement.HasAttribute("thumb"))
            {
                source = ElementWizard.MyElementsPath + xElement.GetAttribute("file");
                image = ElementWizard.MyElementsPath + xElement.GetAttribute("thumb");
            }
            else
            {
                string id = xElement.GetAttribute("id");
                source = ElementWizard.MyElementsPath + id + ".pptx";
                image = ElementWizard.MyElementsPath + id + ".png";
            }

            // An element missing either file is left out entirely, so the archive never lists an
            // element without its files.
            if(File.Exists(source) && File.Exists(image))
            {
                files.Add(source);
                files.Add(image);
                elementCount++;
                return true;
            }
            return false;
        }

        private void AddPresentationButton_Click(object sender, EventArgs e)
        {
            AddPresentation();
        }
    }
}
