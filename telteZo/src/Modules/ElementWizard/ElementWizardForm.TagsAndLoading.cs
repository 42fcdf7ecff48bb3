/*
 * Part of the element wizard form: it imports picture files, edits and shows item tags, and sets
 * up the window when it opens. Pictures are uploaded to the sync server, copied locally with a
 * thumbnail, and added to the wizard XML. Tags are normalized by FormatTags and saved according to
 * the item type. The load handlers restore saved layout and build the tree. The handle-created
 * handler defines the normal and add mode settings, which depend on the window handle for scaling.
 */
using DevExpress.XtraBars.Ribbon;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using System.Xml;
using IO = Alphaleonis.Win32.Filesystem;
using System.Drawing.Imaging;
using System.Linq;
using telteZo.Controls;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Helpers;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using System.Text;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraSplashScreen;
using DevExpress.Utils;
using telteZo.Sync;
using talraNex;
using talraNex.Exceptions;
using telteZo.Resources.Sync;
using telteZo.Modules.ElementWizard.TeamElements;
using DevExpress.XtraTreeList.Nodes;
using System.Text.RegularExpressions;
using System.Windows.Forms.VisualStyles;

namespace telteZo.Modules.ElementWizard
{
    public partial class ElementWizardForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Imports the selected files as picture items under the given tree item and returns the
        /// XML elements it created. Each supported file gets one new GUID, used for the stored
        /// image name, its thumbnail name and the id attribute. Unsupported files are skipped.
        /// </summary>
        private List<XmlElement> AddPictures(ElementWizardTreeItem item, FileDialogSelectedItems items, List<Exception> exceptions)
        {
            List<XmlElement> createdElements = new List<XmlElement>();
            // Created up front so that saving thumbnails into this folder later in the loop can
            // succeed.
            IO.Directory.CreateDirectory(ElementWizard.ElementWizardThumbsPath(style, false, false)); // sometimes thumbs directory doesn't exist
            // Office dialog selection collections are 1-based, so the index runs from 1 to Count
            // inclusive.
            for (int i = 1; i <= items.Count; i++)
            {
                string imageFilePath = items.Item(i);

                if (ElementWizard.IsSupportedImage(imageFilePath))
                {
                    string newFileGuid = Guid.NewGuid().ToString();
                    try
                    {
                        // write image to file
                        string extension = IO.Path.GetExtension(imageFilePath);
                        string remoteElementWizardImagePath = telteZo.Sync.SyncManager.CombinePath(new string[] { style.Folder, "ElementWizard", newFileGuid + extension });
                        // Upload happens before the local copy. If the upload fails, the exception
                        // is caught below before any local file or XML element exists for this
                        // picture.
                        syncClient.UploadFile(imageFilePath, remoteElementWizardImagePath, false, false, TimestampSync.None);
                        DateTime lastModifiedUtcElementWizard = syncClient.GetTimeLastModifiedUtc(remoteElementWizardImagePath);

                        string localElementWizardImagePath = ElementWizard.ElementWizardPath(style, false) + newFileGuid + extension;
                        IO.File.Copy(imageFilePath, localElementWizardImagePath);
                        // Gives the local copy the same last-modified time that the server reports
                        // for the uploaded file, so both sides carry one timestamp.
                        IO.File.SetLastWriteTimeUtc(localElementWizardImagePath, lastModifiedUtcElementWizard);

                        // generate thumb image and save as .png
                        using (Image thumbImage = ElementWizard.CreatePictureThumbnail(imageFilePath))
                        {
                            // A null thumbnail means the picture has no thumb. The item is still
                            // added to the XML.
                            if (thumbImage != null)
                            {
                                string remoteThumbImagePath = telteZo.Sync.SyncManager.CombinePath(new string[] { style.Folder, "ElementWizard", "Thumbs", newFileGuid + ".png" });
                                syncClient.UploadImage(remoteThumbImagePath, thumbImage, ImageFormat.Png, false, false);
                                DateTime lastModifiedUtcElementWizardThumbs = syncClient.GetTimeLastModifiedUtc(remoteThumbImagePath);

                                string localThumbImagePath = ElementWizard.ElementWizardThumbsPath(style, false, false) + newFileGuid + ".png";
                                thumbImage.Save(localThumbImagePath, ImageFormat.Png);
                                // As with the image, the local thumb takes the server's timestamp.
                                IO.File.SetLastWriteTimeUtc(localThumbImagePath, lastModifiedUtcElementWizardThumbs);
                            }
                        }

                        // add element to xml
                        XmlElement xElement = xmlElementWizard.CreateElement("item");
                        // Defaults the display name to the file name without extension, for
                        // example "Logo" for "Logo.png". Title metadata below can replace it.
                        xElement.SetAttribute("name", IO.Path.GetFileNameWithoutExtension(imageFilePath));
                        xElement.SetAttribute("id", newFileGuid);
                        xElement.SetAttribute("file", newFileGuid + extension);
                        item.Xml.AppendChild(xElement);
                        createdElements.Add(xElement);

                        // Reading metadata is best effort. Any failure is swallowed and the
                        // element keeps its file-name defaults.
                        try
                        {
                            // check image file for exist meta data
                            MetaData meta = new MetaData(imageFilePath);
                            if (!String.IsNullOrWhiteSpace(meta.Title))
                                xElement.SetAttribute("name", meta.Title);
                            if (!String.IsNullOrWhiteSpace(meta.Keywords))
                                Helpers.XmlHelpers.SetAttributeInCurrentCulture(xElement, "tags", meta.Keywords);
                        }
                        catch { }

                        // Progress is a percentage of all selected files, including skipped ones.
                        // For example, the 3rd of 4 files gives 3 * 100 / 4 = 75. Progress only
                        // advances after a supported file is fully processed.
                        ProgressBar.EditValue = (int)((double)i * 100 / items.Count);
                        this.Refresh();
                        // Lets the form repaint and handle input while the import loop runs on the
                        // UI thread.
                        System.Windows.Forms.Application.DoEvents();
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                        // Offline, forbidden and missing-file errors are reported to the user
                        // directly. Any other error is added to the caller's exceptions list
                        // instead.
                        if (ex is ConnectionException)
                        {
                            UiHelpers.ShowWarning(telteZo.Resources.Sync.SyncManager.Sync_Offline_Warning, FormLocation.NearCursor);
                        }
                        else if (ex is ForbiddenException)
                        {
                            UiHelpers.ShowWarning(telteZo.Resources.Sync.SyncManager.Sync_UnauthorizedWrite_Warning, FormLocation.NearCursor);
                        }
                        else if (ex is FileNotFoundException fileNotFoundException)
                        {
                            UiHelpers.ShowWarning(string.Format(telteZo.Resources.Sync.SyncManager.Sync_FileNotFound_Warning, fileNotFoundException.Path), FormLocation.NearCursor);
                        }
                        else
                        {
                            exceptions.Add(ex);
                        }
                        // The first failure stops the import. It returns the elements created so
                        // far, which stay appended to item.Xml, and skips the remaining files and
                        // the final sync save.
                        return createdElements;
                    }
                }
            }
            // Saved once, after all files are processed, rather than once per picture.
            TrySaveElementWizardSync();
            return createdElements;
        }

        /// <summary>
        /// Normalizes the tag text and stores it on the element, then saves through the store that
        /// owns the element's item type. Returns false for a null element or when a team-location
        /// update fails. Otherwise it returns true, including for item types the switch does not
        /// handle, which are left unchanged.
        /// </summary>
        private bool SetTags(XmlElement xElement, string tags)
        {
            if (xElement == null)
            {
                return false;
            }
            
            ItemType type = GetItemType(xElement);
            switch (type)
            {
                case ItemType.ElementWizard:
                    // Tags are stored per UI culture, so editing them in one language leaves the
                    // other cultures' values untouched.
                    Helpers.XmlHelpers.SetAttributeInCurrentCulture(xElement, "tags", FormatTags(tags));
                    TrySaveElementWizardSync();
                    break;
                case ItemType.MyElements:
                    Helpers.XmlHelpers.SetAttributeInCurrentCulture(xElement, "tags", FormatTags(tags));
                    SaveMyElements();
                    break;
                case ItemType.TeamElements:
                    // Team items are written through their location object, which can fail
                    // remotely. Local element wizard and My Elements items are written directly
                    // instead.
                    TeamElementsLocation location = TeamElementsCore.GetTeamElementsLocation(xElement);
                    try
                    {
                        location.UpdateItemTags(xElement, FormatTags(tags));
                        location.Save();
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                        if (ex is Modules.ElementWizard.TeamElements.Exceptions.LockedException)
                        {
                            UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
                        }
                        else if (ex is ConnectionException)
                        {
                            UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), location.Provider.Location), FormLocation.NearCursor);
                        }
                        else if (ex is FileNotFoundException)
                        {
                            UiHelpers.ShowWarning(Resources.GetString("TeamElements_FileNotFound_Warning"), FormLocation.NearCursor);
                            // A missing file or folder means the local view of the location is out
                            // of date, so the location is resynchronized after the warning.
                            SyncTeamElementsLocation(location);
                        }
                        else if (ex is ForbiddenException)
                        {
                            UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                        }
                        else if (ex is BusyException)
                        {
                            UiHelpers.ShowWarning(Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor);
                        }
                        else if (ex is FolderNotFoundException)
                        {
                            UiHelpers.ShowWarning(Resources.GetString("TeamElements_FolderNotFound_Warning"), FormLocation.NearCursor);
                            SyncTeamElementsLocation(location);
                        }
                        else
                        {
                            UiHelpers.LogError("Could not update item tags for " + xElement.OuterXml + " to '" + tags + "'");
                            // On an unexpected error the editor is reset to the tags still stored
                            // on the element, so the rejected text is not shown as if it had been
                            // saved.
                            TagValuesEdit.Text = xElement.GetAttribute("tags");
                            UiHelpers.ShowError(Resources.GetString("UpdateTags_Error"), FormLocation.NearCursor);
                        }
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// The editor's Tag holds the element set by ShowTags. When ShowTags cleared it, SetTags
        /// receives null and does nothing.
        /// </summary>
        private void TagValuesEdit_Validated(object sender, EventArgs e)
        {
            XmlElement xElement = TagValuesEdit.Tag as XmlElement;
            SetTags(xElement, TagValuesEdit.Text);
        }
        /// <summary>
        /// Collapses any run of commas, semicolons and spaces between two tags into "; ", then
        /// strips separators from both ends. Example: "red, green  blue" becomes "red; green;
        /// blue", and ", red," becomes "red".
        /// </summary>
        private string FormatTags(string tags)
        {
            return Regex.Replace(tags, "([^,;])([,; ]+)([^,;])", "$1; $3").Trim(' ', ';', ',');
        }

        private void ElementsGallery_ItemClick(object sender, GalleryItemClickEventArgs e)
        {
            XmlElement xElement = e.Item.Tag as XmlElement;
            // Called even when the clicked item carries no XmlElement. ShowTags then clears or
            // hides the tag display.
            ShowTags(xElement);
        }

        private void ShowTags(XmlElement xElement)
        {
            // Tags are shown only when exactly one gallery item is checked. With zero or several
            // checked items, the display is cleared.
            bool showTags = ElementsGalleryControl.Gallery.GetCheckedItems().Count == 1;
            // Tags are editable in admin mode, for "element" items and for team items. For
            // anything else they are shown read-only in the label. Outside admin mode, a null
            // xElement takes the read-only branch.
            if (adminMode || (xElement != null && (xElement.Name == "element" || TeamElementsCore.IsTeamElements(xElement))))
            {
                TagValuesLabel.Visible = false;
                TagValuesEdit.Visible = showTags;
                if (showTags && xElement != null)
                {
                    TagValuesEdit.Text = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xElement, "tags");
                    TagValuesEdit.Tag = xElement;
                }
                else
                {
                    TagValuesEdit.Text = "";
                    TagValuesEdit.Tag = null;
                }
            }
            else
            {
                TagValuesLabel.Visible = true;
                if (showTags && xElement != null)
                {
                    TagValuesLabel.Text = Helpers.XmlHelpers.GetAttributeInCurrentCulture(xElement, "tags");
                }
                else
                {
                    TagValuesLabel.Text = "";
                }
            }
        }

        private void TagsPanel_Layout(object sender, LayoutEventArgs e)
        {
            // The label and the editor take turns occupying the same space to the right of
            // TagsLabel, so both get the same width.
            TagValuesLabel.Width = TagsPanel.Width - TagsLabel.Width - TagsLabel.Margin.Right;
            TagValuesEdit.Width = TagsPanel.Width - TagsLabel.Width - TagsLabel.Margin.Right;
        }

        private void ElementWizardForm_Load(object sender, EventArgs e)
        {
            // Saved maximized state and splitter position apply only in normal mode. Add mode uses
            // the fixed layout from its config.
            if (activeMode == normalModeConfig)
            {
                if (Settings.Read("ElementWizardMaximized", false))
                    this.WindowState = FormWindowState.Maximized;
                // The stored splitter position is multiplied by the current scale factor and
                // rounded. For example, 300 at factor 1.5 gives 450.
                TreeGallerySplit.SplitterPosition = (int)Math.Round(Settings.Read("ElementWizardSplitterPosition", 0) * currentScaleFactor, 0);
            }

            // Team element locations are refreshed before the tree is built, so PopulateTree sees
            // the current set.
            TeamElementsCore.UpdateTeamElementsLocations();
            PopulateTree(tag);
        }

        private void ElementWizardForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // Focus errors are ignored because they only affect where the cursor starts.
                SearchEdit.Focus();
            }
            catch { }
        }

        private void ElementWizardForm_HandleCreated(object sender, EventArgs e)
        {
            // Maps the window's zoom to a default trackbar step of 1 to 5, with the zoom capped at
            // 200. For example, a zoom of 150 gives (50 / 25) + 1 = 3. Integer division means 110
            // gives 1.
            int zoom = Math.Min(UiHelpers.Zoom(100, this.Handle), 200);
            scalingTrackBarDefault = ((zoom - 100) / 25) + 1;
            // The saved setting is an offset from that default, and the result is clamped to 1..5.
            // For example, default 3 with offset +3 gives 5.
            ScalingTrackBar.Value = Math.Min(Math.Max(scalingTrackBarDefault + Settings.Read("ElementWizardScaling", 0), 1), 5);

            string disclaimerText = Settings.ReadInCurrentCulture("elementWizardDisclaimer", "", false);
            if (!String.IsNullOrEmpty(disclaimerText))
            {
                DisclaimerLabel.Text = disclaimerText;
                DisclaimerLabel.Visible = true;
                // The form grows by the label's height, so showing the disclaimer does not shrink
                // the rest of the layout.
                ClientSize = new Size(ClientSize.Width, ClientSize.Height +  DisclaimerLabel.Height);
            }

            #region Normal Mode
            
            // Normal mode records the form's current size, position, trackbar and splitter values.
            // This handler runs before Load, so these are the values from before any maximize or
            // splitter restore there.
            normalModeConfig.FormText = convertSlide ? Resources.GetString("Form_Text_Convert") : Resources.GetString("Form_Text");
            normalModeConfig.OkButtonText = convertSlide ? Resources.GetString("OkButton_Text_Convert") : Resources.GetString("OkButton_Text");
            normalModeConfig.CloseButtonText = Resources.GetString("CloseButton_Text");
            normalModeConfig.FormSize = this.Size;
            normalModeConfig.FormPosition = new Point(this.Left, this.Top);
            normalModeConfig.WindowState = FormWindowState.Maximized;
            normalModeConfig.ScalingTrackBarValue = ScalingTrackBar.Value;
            normalModeConfig.SplitPanelSplitterPosition = TreeGallerySplit.SplitterPosition;
            normalModeConfig.SplitPanel1MinSize = TreeGallerySplit.Panel1.MinSize;
            normalModeConfig.SplitPanel2BottomPadding = TreeGallerySplit.Panel2.Padding.Bottom;
            normalModeConfig.ControlBoxVisible = true;
            normalModeConfig.TagsPanelVisible = true;
            normalModeConfig.SearchEditVisible = true;
            normalModeConfig.AddSelection_HeadingLabelVisible = false;
            normalModeConfig.AddSelection_PanelVisible = false;
            normalModeConfig.AddSelectionButtonVisible = true;
            normalModeConfig.AddPresentationButtonVisible = true;
            normalModeConfig.AddPicturesButtonVisible = true;
            normalModeConfig.ExportButtonVisible = true;
            normalModeConfig.ImportButtonVisible = true;
            normalModeConfig.AddTeamElementsButtonVisible = true;
            normalModeConfig.EditTeamElementsButtonVisible = true;
            normalModeConfig.RemoveTeamElementsButtonVisible = true;
            normalModeConfig.SyncTeamElementsButtonVisible = true;
            normalModeConfig.ScalingTrackbarVisible = true;
            normalModeConfig.DisclaimerLabelVisible = DisclaimerLabel.Visible;
            normalModeConfig.CloseButtonDialogResult = DialogResult.Cancel;

            normalModeConfig.PopulateTreeWithEditableOnly = false;
            normalModeConfig.MakeGalleryReadOnly = false;
            normalModeConfig.GalleryAllowDragDropSort = true;

            #endregion Normal Mode

            #region Add mode

            addModeConfig.FormText = Resources.GetString("Form_Text_Add");
            addModeConfig.OkButtonText = Resources.GetString("OkButton_Text_Add");
            addModeConfig.CloseButtonText = Resources.GetString("CloseButton_Text");
            addModeConfig.CloseButtonText = Resources.GetString("CloseButton_Text_Add");
            // Add mode sizes go through UiHelpers.Zoom with this window's handle, which is why
            // this setup runs once the handle exists.
            addModeConfig.FormSize = new Size(UiHelpers.Zoom(800, this.Handle), UiHelpers.Zoom(600, this.Handle));
            addModeConfig.WindowState = FormWindowState.Normal;
            addModeConfig.ScalingTrackBarValue = 1;
            addModeConfig.SplitPanelSplitterPosition = UiHelpers.Zoom(340, this.Handle);
            addModeConfig.SplitPanel1MinSize = UiHelpers.Zoom(340, this.Handle);
            addModeConfig.SplitPanel2BottomPadding = UiHelpers.Zoom(0, this.Handle);
            addModeConfig.ControlBoxVisible = false;
            addModeConfig.TagsPanelVisible = false;
            addModeConfig.SearchEditVisible = false;
            addModeConfig.AddSelection_HeadingLabelVisible = true;
            addModeConfig.AddSelection_PanelVisible = true;
            addModeConfig.AddSelectionButtonVisible = false;
            addModeConfig.AddPresentationButtonVisible = false;
            addModeConfig.AddPicturesButtonVisible = false;
            addModeConfig.ExportButtonVisible = false;
            addModeConfig.ImportButtonVisible = false;
            addModeConfig.AddTeamElementsButtonVisible = false;
            addModeConfig.EditTeamElementsButtonVisible = false;
            addModeConfig.RemoveTeamElementsButtonVisible = false;
            addModeConfig.SyncTeamElementsButtonVisible = false;
            addModeConfig.ScalingTrackbarVisible = false;
            addModeConfig.DisclaimerLabelVisible = false;
            addModeConfig.CloseButtonDialogResult = DialogResult.Cancel;

            // In add mode the tree lists only editable targets, and the gallery cannot be edited
            // or reordered.
            addModeConfig.PopulateTreeWithEditableOnly = true;
            addModeConfig.MakeGalleryReadOnly = true;
            addModeConfig.GalleryAllowDragDropSort = false;

            PrepareAddModeControls();

            #endregion Add mode

            // The form starts in normal mode as built, so a switch is needed only for another
            // mode. In that case the window is also attached to PowerPoint's task pane.
            if (activeMode != normalModeConfig)
            {
                SwitchMode(activeMode);

                // Glue window to PowerPoint
                PowerPointHelpers.GlueFormToTaskPane(this);
            }
        }

        /// <summary>
        /// Returns the text of the slide's title placeholder when it exists and is not blank.
        /// Otherwise it returns a localized label built from the slide number.
        /// </summary>
        private string GetSlideTitle(Slide sld)
        {
            Microsoft.Office.Interop.PowerPoint.Shapes shapes = null;
            Microsoft.Office.Interop.PowerPoint.Shape shape = null;
            Microsoft.Office.Interop.PowerPoint.TextFrame2 textFrame = null;
            Microsoft.Office.Core.TextRange2 textRange = null;
            try
            {
                shapes = sld.Shapes;
                if (shapes.HasTitle == MsoTriState.msoTrue)
                {
                    shape = shapes.Title;
                    textFrame = shape.TextFrame2;
                    textRange = textFrame.TextRange;

                    if (!String.IsNullOrWhiteSpace(textRange.Text))
                        return textRange.Text;
                }
            }
            finally
            {
                // Each COM wrapper obtained above is released in reverse order of acquisition.
                // Because this runs in finally, it also happens on the early return of the title
                // text.
                if (textRange != null)
                    Marshal.ReleaseComObject(textRange);
                if (textFrame != null)
                    Marshal.ReleaseComObject(textFrame);
                if (shape != null)
                    Marshal.ReleaseComObject(shape);
                if (shapes != null)
                    Marshal.ReleaseComObject(shapes);
            }

            // Used when the slide has no title placeholder or its title text is blank or
            // whitespace.
            return string.Format(Resources.GetString("AddSelection_Slide"), sld.SlideNumber);
        }
    }
}
