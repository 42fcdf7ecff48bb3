/*
 * Adds new gallery items to three element libraries and decides how checked gallery items can be
 * pasted, all as part of ElementWizardForm. AddShapeRangeOrSlide turns a PowerPoint selection or
 * slide into a .pptx and a .png thumbnail, records them as an XML node, stores the files locally
 * or uploads them, then saves the library. AddPicturesButton_Click lets the user pick image files
 * and hands them to the routine for the library type of the current tree item. Gallery check and
 * double-click handlers call UpdatePasteMode, which shows and checks the paste-mode radios that
 * every checked item agrees on.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraWizard;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;
using telteZo.Resources;
using telteZo.Resources.Sync;
using telteZo.Styles;
using telteZo.Sync;
using talraNex;
using talraNex.Exceptions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.ElementWizard
{
  public partial class ElementWizardForm : XtraForm
  {
    /// <summary>
    /// Returns true once the item is stored and its library saved, and false when an upload fails
    /// or SetTags fails; on success the new XML node is added to xNewElements. Pass shprng as null
    /// to store the whole slide instead of a selection.
    /// </summary>
    private bool AddShapeRangeOrSlide(
      ShapeRange shprng,
      Slide sld,
      string name,
      string temp,
      PageSetup srcPs,
      ElementWizardForm.ElementWizardTreeItem item,
      XmlElement xMenu,
      ElementWizardForm.ItemType itemType,
      List<XmlElement> xNewElements,
      string tags)
    {
      // A style is passed to the slide thumbnail only for ElementWizard items; the other libraries
      // render it without one.
      Style styleForThumbnail = itemType == ItemType.ElementWizard ? this.style : (Style) null;
      // One GUID names both files, so the .pptx and its thumbnail stay paired by id.
      string itemId = Guid.NewGuid().ToString();
      string sourceFileName = Path.Combine(new string[2]
      {
        temp,
        itemId + ".pptx"
      });
      // Team Elements thumbnails carry a "_thumb" suffix, and their XML uses a "file" attribute
      // rather than an "id" one.
      string sourcePath = Path.Combine(new string[2]
      {
        temp,
        itemId + (itemType == ItemType.TeamElements ? "_thumb" : "") + ".png"
      });
      string fullText;
      if (shprng != null)
      {
        // Selections are drawn on gray or white, as set by the dark-background check box; whole
        // slides go through the overload that takes a style.
        PowerPointHelpers.CreateThumbnail(sld, shprng, srcPs, sourcePath, this.AddSelection_DarkBackgroundCheck.Checked ? Color.Gray : Color.White, (string) null);
        fullText = PowerPointHelpers.GetFullText(shprng);
      }
      else
      {
        PowerPointHelpers.CreateThumbnail(sld, srcPs, sourcePath, styleForThumbnail);
        fullText = PowerPointHelpers.GetFullText(sld);
      }
      // Any header/footer choice above index 0 asks ExtractSlide to keep headers and footers in
      // the extracted file.
      PowerPointHelpers.ExtractSlide(sld, sourceFileName, shprng, this.AddSelection_HeaderFooterEdit.SelectedIndex > 0);
      try
      {
        // Gives the thumbnail the same write time as the .pptx so both look equally current; a
        // failure here is only reported as a warning and the item is still added.
        Alphaleonis.Win32.Filesystem.File.SetLastWriteTimeUtc(sourcePath, Alphaleonis.Win32.Filesystem.File.GetLastWriteTimeUtc(sourceFileName));
      }
      catch (Exception ex)
      {
        UiHelpers.ReportError(ex, EventLogEntryType.Warning);
      }
      // The node must come from the document it will be inserted into: "element" in the My
      // Elements XML, "item" in the Team Elements location's XML or in the Element Wizard XML.
      XmlElement child = itemType == ItemType.MyElements ? this.xmlMyElements.CreateElement("element") : (itemType == ItemType.TeamElements ? item.TeamElementsLocation.TeamElementsXml.CreateElement("item") : this.xmlElementWizard.CreateElement("item"));
      if (itemType == ItemType.TeamElements)
      {
        // Vertical-tab characters in the name become spaces so the stored name stays on one line.
        child.SetAttribute("name", name.Replace('\u000B', ' '));
        child.SetAttribute("file", itemId + ".pptx");
      }
      else
      {
        XmlHelpers.SetAttributeInCurrentCulture(child, "name", name.Replace('\u000B', ' '));
        child.SetAttribute("id", itemId);
      }
      // Selections are marked with pasteMode "0", which UpdatePasteMode parses as the enum's zero
      // value; slides get no pasteMode and are marked thumbMode "1" instead.
      if (shprng != null)
        child.SetAttribute("pasteMode", "0");
      else
        child.SetAttribute("thumbMode", "1");
      if (!string.IsNullOrWhiteSpace(fullText))
        child.InnerText = fullText;
      // Index 1 of the header/footer choice switches on footer, slide number and date together.
      if (this.AddSelection_HeaderFooterEdit.SelectedIndex == 1)
      {
        child.SetAttribute("showFooter", "1");
        child.SetAttribute("showSlideNumber", "1");
        child.SetAttribute("showDateAndTime", "1");
      }
      // The node is attached before any upload, so each failure path below must remove it again.
      if (itemType == ItemType.TeamElements)
        item.TeamElementsLocation.InsertItem(child, xMenu);
      else
        xMenu.AppendChild((XmlNode) child);
      // Shared Element Wizard items are uploaded only when sync is above zero; otherwise they are
      // only copied into the local folders further down.
      if (itemType == ItemType.ElementWizard && this.sync > 0)
      {
        string sourceRemotePath = telteZo.Sync.SyncManager.CombinePath(this.style.Folder, "ElementWizard", Path.GetFileName(sourceFileName));
        string thumbRemotePath = telteZo.Sync.SyncManager.CombinePath(this.style.Folder, "ElementWizard", "Thumbs", Path.GetFileName(sourcePath));
        try
        {
          this.syncClient.UploadFile(sourceFileName, sourceRemotePath, false, false, TimestampSync.Local);
          this.syncClient.UploadFile(sourcePath, thumbRemotePath, false, false, TimestampSync.Local);
        }
        catch (Exception ex)
        {
          UiHelpers.LogError(ex);
          try
          {
            // Removal errors are swallowed so the user still gets the warning for the upload
            // failure.
            xMenu.RemoveChild((XmlNode) child);
          }
          catch
          {
          }
          // Connection, permission and busy errors each get their own sync warning; anything else
          // shows a generic upload error.
          if (ex is ConnectionException)
            UiHelpers.ShowWarning(telteZo.Resources.Sync.SyncManager.Sync_Offline_Warning, FormLocation.NearCursor);
          else if (ex is ForbiddenException)
            UiHelpers.ShowWarning(telteZo.Resources.Sync.SyncManager.Sync_UnauthorizedWrite_Warning, FormLocation.NearCursor);
          else if (ex is BusyException)
            UiHelpers.ShowWarning(telteZo.Resources.Sync.SyncManager.Sync_Busy_Warning, FormLocation.NearCursor);
          else
            UiHelpers.ShowError(ElementWizardForm.Resources.GetString("UploadItem_Error"), FormLocation.NearCursor);
          return false;
        }
      }
      if (itemType == ItemType.TeamElements)
      {
        try
        {
          // UploadItem gets no thumbnail path here, unlike the picture import that passes one.
          item.TeamElementsLocation.UploadItem(child, sourceFileName, (string) null);
        }
        catch (Exception ex)
        {
          UiHelpers.LogError(ex);
          try
          {
            xMenu.RemoveChild((XmlNode) child);
          }
          catch
          {
          }
          if (ex is ConnectionException)
            UiHelpers.ShowWarning(string.Format(ElementWizardForm.Resources.GetString("TeamElements_Offline_Warning"), item.TeamElementsLocation.Provider.Location), FormLocation.NearCursor);
          else if (ex is LockedException)
            UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
          else if (ex is talraNex.Exceptions.FolderNotFoundException)
          {
            UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
            // A missing target folder or file means the local view of the location is out of date,
            // so the location is synced again after the warning.
            this.SyncTeamElementsLocation(item.TeamElementsLocation);
          }
          else if (ex is ForbiddenException)
            UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
          else if (ex is BusyException)
            UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor);
          else if (ex is talraNex.Exceptions.FileNotFoundException)
          {
            UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_FileNotFound_Warning"), FormLocation.NearCursor);
            this.SyncTeamElementsLocation(item.TeamElementsLocation);
          }
          else
            UiHelpers.ShowError(ElementWizardForm.Resources.GetString("UploadItem_Error"), FormLocation.NearCursor);
          return false;
        }
      }
      else
      {
        // Without sync, and for My Elements, the files are copied into local folders and overwrite
        // any file of the same name; My Elements keeps thumbnails beside the .pptx files in one
        // folder.
        string destDirName = itemType == ItemType.ElementWizard ? ElementWizard.ElementWizardPath(this.style, false) : ElementWizard.MyElementsPath;
        Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(destDirName);
        Alphaleonis.Win32.Filesystem.File.Copy(sourceFileName, Alphaleonis.Win32.Filesystem.Path.Combine(new string[2]
        {
          destDirName,
          Alphaleonis.Win32.Filesystem.Path.GetFileName(sourceFileName)
        }), true);
        string thumbDestDirName = itemType == ItemType.ElementWizard ? ElementWizard.ElementWizardThumbsPath(this.style, false, false) : ElementWizard.MyElementsPath;
        Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(thumbDestDirName);
        Alphaleonis.Win32.Filesystem.File.Copy(sourcePath, Alphaleonis.Win32.Filesystem.Path.Combine(new string[2]
        {
          thumbDestDirName,
          Alphaleonis.Win32.Filesystem.Path.GetFileName(sourcePath)
        }), true);
      }
      // Tags are set after the files are in place; if SetTags fails, the method returns false
      // without saving the library.
      if (!this.SetTags(child, tags))
        return false;
      // Each library has its own save routine; the Element Wizard one also handles sync.
      switch (itemType)
      {
        case ItemType.ElementWizard:
          this.TrySaveElementWizardSync();
          break;
        case ItemType.MyElements:
          this.SaveMyElements();
          break;
        case ItemType.TeamElements:
          this.SaveTeamElements();
          break;
      }
      xNewElements.Add(child);
      return true;
    }

    /// <summary>
    /// With no items checked, the tag value controls are hidden as well.
    /// </summary>
    private void ElementsGallery_ItemCheckedChanged(
      object sender,
      GalleryItemEventArgs e)
    {
      if (this.ElementsGalleryControl.Gallery.GetCheckedItems().Count == 0)
      {
        this.TagValuesLabel.Visible = false;
        this.TagValuesEdit.Visible = false;
      }
      // In slide-conversion mode the paste choice does not apply, so all four radios stay hidden.
      if (this.convertSlide)
      {
        this.PasteElementRadio.Visible = false;
        this.InsertSlideRadio.Visible = false;
        this.ReplaceInMasterRadio.Visible = false;
        this.SlideBackgroundRadio.Visible = false;
      }
      else
      {
        // UpdatePasteMode returns false when the checked items disagree on paste modes; the item
        // just checked is then unchecked again, and the radios keep the state of the earlier
        // selection because UpdatePasteMode returns before changing them.
        if (this.UpdatePasteMode(this.ElementsGalleryControl.Gallery.GetCheckedItems()))
          return;
        if (e.Item.Checked)
          e.Item.Checked = false;
      }
    }

    /// <summary>
    /// Double-clicking inserts that one item and closes the form, but only if Insert reports
    /// success.
    /// </summary>
    private void ElementsGallery_ItemDoubleClick(
      object sender,
      GalleryItemClickEventArgs e)
    {
      // Does nothing when the active mode makes the gallery read-only or when the item has no XML
      // node.
      if (e.Item == null || this.activeMode.MakeGalleryReadOnly)
        return;
      XmlElement tag = e.Item.Tag as XmlElement;
      if (tag == null)
        return;
      // Paste modes are worked out for this item alone, whatever else is checked, so Insert sees
      // radios that match it.
      this.UpdatePasteMode(new List<GalleryItem>()
      {
        e.Item
      });
      if (!this.Insert(new List<XmlElement>()
      {
        tag
      }))
        return;
      this.Close();
    }

    /// <summary>
    /// Returns false when the items allow different sets of paste modes, or when none of them
    /// yields any mode; in those cases the radios are left unchanged.
    /// </summary>
    private bool UpdatePasteMode(List<GalleryItem> items)
    {
      // An empty selection hides every radio and counts as consistent.
      if (items.Count == 0)
      {
        this.InsertSlideRadio.Visible = false;
        this.PasteElementRadio.Visible = false;
        this.ReplaceInMasterRadio.Visible = false;
        this.SlideBackgroundRadio.Visible = false;
        return true;
      }
      // Stays null until the first item with an XML node is seen, and that item's modes become the
      // reference the others must match.
      List<PasteMode> pasteModeList = (List<PasteMode>) null;
      foreach (GalleryItem galleryItem in items)
      {
        if (galleryItem.Tag is XmlElement tag)
        {
          List<PasteMode> itemPasteModes = new List<PasteMode>();
          string pasteModeText = tag.GetAttribute("pasteMode");
          // An item without a pasteMode attribute allows both inserting the slide and pasting the
          // element.
          if (string.IsNullOrWhiteSpace(pasteModeText))
          {
            itemPasteModes.Add(PasteMode.InsertSlide);
            itemPasteModes.Add(PasteMode.PasteElement);
          }
          else
          {
            // The attribute may list several modes separated by '|'; Both expands to InsertSlide
            // and PasteElement, duplicates are dropped and unparsable parts are ignored.
            foreach (string s in pasteModeText.Split('|'))
            {
              PasteMode result;
              if (Enum.TryParse<PasteMode>(s, out result))
              {
                if (result == PasteMode.Both)
                {
                  if (!itemPasteModes.Contains(PasteMode.InsertSlide))
                    itemPasteModes.Add(PasteMode.InsertSlide);
                  if (!itemPasteModes.Contains(PasteMode.PasteElement))
                    itemPasteModes.Add(PasteMode.PasteElement);
                }
                else if (!itemPasteModes.Contains(result))
                  itemPasteModes.Add(result);
              }
            }
          }
          // Order does not matter: "Both" and "InsertSlide|PasteElement" match, but "InsertSlide"
          // against "Both" does not, so the method returns false.
          if (pasteModeList == null)
          {
            pasteModeList = new List<PasteMode>();
            pasteModeList.AddRange((IEnumerable<PasteMode>) itemPasteModes);
          }
          else if (pasteModeList.Count != itemPasteModes.Count || !new HashSet<PasteMode>((IEnumerable<PasteMode>) pasteModeList).SetEquals((IEnumerable<PasteMode>) itemPasteModes))
            return false;
        }
      }
      // Gallery items without an XML node are skipped, so a selection of only such items ends here
      // with false.
      if (pasteModeList == null || pasteModeList.Count == 0)
        return false;
      this.PasteElementRadio.Visible = pasteModeList.Contains(PasteMode.PasteElement);
      this.InsertSlideRadio.Visible = pasteModeList.Contains(PasteMode.InsertSlide);
      this.ReplaceInMasterRadio.Visible = pasteModeList.Contains(PasteMode.ReplaceInMaster);
      this.SlideBackgroundRadio.Visible = pasteModeList.Contains(PasteMode.SlideBackground);
      // The flag is set only while the radios are changed from code below and cleared once the
      // selection is settled.
      this.updatingPasteMode = true;
      IEnumerable<CheckEdit> radios = (IEnumerable<CheckEdit>) new List<CheckEdit>()
      {
        this.PasteElementRadio,
        this.InsertSlideRadio,
        this.ReplaceInMasterRadio,
        this.SlideBackgroundRadio
      };
      // All is used here as a loop: each assignment lambda yields true, so every radio is enabled.
      radios.All<CheckEdit>((Func<CheckEdit, bool>) (r => r.Enabled = true));
      radios.All<CheckEdit>((Func<CheckEdit, bool>) (r => r.Checked = false));
      // With exactly one mode available, that radio is checked and every radio is disabled;
      // otherwise the mode used last is kept if it is offered, and failing that, the first mode in
      // the list is checked.
      if (radios.Count<CheckEdit>((Func<CheckEdit, bool>) (r => r.Visible)) == 1)
      {
        foreach (CheckEdit checkEdit in radios)
        {
          if (checkEdit.Visible)
            checkEdit.Checked = true;
          checkEdit.Enabled = false;
        }
      }
      else if (this.PasteElementRadio.Visible && this.currentPasteMode == PasteMode.PasteElement)
        this.PasteElementRadio.Checked = true;
      else if (this.InsertSlideRadio.Visible && this.currentPasteMode == PasteMode.InsertSlide)
        this.InsertSlideRadio.Checked = true;
      else if (this.ReplaceInMasterRadio.Visible && this.currentPasteMode == PasteMode.ReplaceInMaster)
        this.ReplaceInMasterRadio.Checked = true;
      else if (this.SlideBackgroundRadio.Visible && this.currentPasteMode == PasteMode.SlideBackground)
        this.SlideBackgroundRadio.Checked = true;
      else if (pasteModeList[0] == PasteMode.InsertSlide)
        this.InsertSlideRadio.Checked = true;
      else if (pasteModeList[0] == PasteMode.PasteElement)
        this.PasteElementRadio.Checked = true;
      else if (pasteModeList[0] == PasteMode.ReplaceInMaster)
        this.ReplaceInMasterRadio.Checked = true;
      else if (pasteModeList[0] == PasteMode.SlideBackground)
        this.SlideBackgroundRadio.Checked = true;
      this.updatingPasteMode = false;
      // A lone InsertSlide or PasteElement is shown beside its counterpart, which is made visible
      // but disabled, so the user still sees which of the two applies.
      if (this.InsertSlideRadio.Visible && !this.InsertSlideRadio.Enabled)
      {
        this.PasteElementRadio.Visible = true;
        this.PasteElementRadio.Enabled = false;
      }
      else if (this.PasteElementRadio.Visible && !this.PasteElementRadio.Enabled)
      {
        this.InsertSlideRadio.Visible = true;
        this.InsertSlideRadio.Enabled = false;
      }
      return true;
    }

    /// <summary>
    /// Imports picture files into the library of the focused tree node; nothing happens without a
    /// focused node that has XML.
    /// </summary>
    private void AddPicturesButton_Click(object sender, EventArgs e)
    {
      TreeListNode focusedNode = this.ElementsTree.FocusedNode;
      if (focusedNode == null)
        return;
      // The tree node stores its ElementWizardTreeItem in the item column.
      ElementWizardForm.ElementWizardTreeItem wizardTreeItem = focusedNode[(object) this.itemColumn] as ElementWizardForm.ElementWizardTreeItem;
      if (wizardTreeItem == null || wizardTreeItem.Xml == null)
        return;
      Microsoft.Office.Core.FileDialog fileDialog = (Microsoft.Office.Core.FileDialog) null;
      FileDialogSelectedItems dialogSelectedItems = (FileDialogSelectedItems) null;
      bool focusGallery = false;
      try
      {
        // The file dialog comes from the PowerPoint application object, which is why it and its
        // selected items are COM objects released in the finally block.
        fileDialog = PowerPointHelpers.PptApp[MsoFileDialogType.msoFileDialogOpen];
        fileDialog.Filters.Clear();
        fileDialog.Filters.Add(ElementWizardForm.Resources.GetString("AddPictures_DialogFilterDescription"), "*.png; *.jpg; *.jpeg; *.gif; *.bmp; *.tif; *.wmf; *.emf; *.svg", (object) 1);
        fileDialog.Title = ElementWizardForm.Resources.GetString("AddPictures_DialogTitle");
        // Office's FileDialog.Show returns -1 when the user confirms and 0 on cancel.
        if (fileDialog.Show() == -1)
        {
          // The progress scope wraps the whole import, because the import routines update
          // ProgressBar as they go.
          using (new ElementWizardForm.ElementWizardFormProgress(this))
          {
            dialogSelectedItems = fileDialog.SelectedItems;
            List<Exception> exceptions = new List<Exception>();
            XmlElement[] xmlElementArray = (XmlElement[]) null;
            // Each library type has its own import routine; all of them collect per-file errors in
            // exceptions instead of throwing.
            switch (this.GetItemType())
            {
              case ItemType.ElementWizard:
                xmlElementArray = this.AddPictures(wizardTreeItem, dialogSelectedItems, exceptions).ToArray();
                break;
              case ItemType.MyElements:
                xmlElementArray = this.AddPicturesToMyElements(wizardTreeItem, dialogSelectedItems, exceptions).ToArray();
                break;
              case ItemType.TeamElements:
                xmlElementArray = this.AddPicturesToTeamElements(wizardTreeItem, dialogSelectedItems, exceptions).ToArray();
                break;
            }
            if (xmlElementArray != null)
            {
              // The gallery is rebuilt from the tree item's XML, then the new items are checked
              // and the last of them is scrolled into view.
              this.UpdateGallery(wizardTreeItem.Xml);
              GalleryItem itemToMakeVisible = (GalleryItem) null;
              foreach (GalleryItem allItem in this.ElementsGalleryControl.Gallery.GetAllItems())
              {
                if (((IEnumerable<XmlElement>) xmlElementArray).Contains<XmlElement>(allItem.Tag as XmlElement))
                {
                  allItem.Checked = true;
                  itemToMakeVisible = allItem;
                }
              }
              if (itemToMakeVisible != null)
                itemToMakeVisible.MakeVisible();
            }
            focusGallery = true;
            // All collected per-file errors are reported together as one warning.
            if (exceptions.Count > 0)
              UiHelpers.ReportError((Exception) new AggregateException((IEnumerable<Exception>) exceptions), EventLogEntryType.Warning);
          }
        }
      }
      finally
      {
        // COM objects are released even if the import throws.
        if (dialogSelectedItems != null)
          Marshal.ReleaseComObject((object) dialogSelectedItems);
        if (fileDialog != null)
          Marshal.ReleaseComObject((object) fileDialog);
        // The gallery gets focus only after a confirmed import has run; cancelling or an exception
        // returns focus to the tree.
        if (focusGallery)
          this.ElementsGalleryControl.Focus();
        else
          this.ElementsTree.Focus();
      }
    }

    /// <summary>
    /// Returns the nodes that were inserted and uploaded. Indexing starts at 1 because the COM
    /// selected-items collection is 1-based.
    /// </summary>
    private List<XmlElement> AddPicturesToTeamElements(
      ElementWizardForm.ElementWizardTreeItem item,
      FileDialogSelectedItems items,
      List<Exception> exceptions)
    {
      List<XmlElement> xmlElementList = new List<XmlElement>();
      List<string> failedPaths = new List<string>();
      for (int Index = 1; Index <= items.Count; ++Index)
      {
        string path = items.Item(Index);
        // Files that are not supported images are skipped without any message.
        if (ElementWizard.IsSupportedImage(path))
        {
          string itemId = Guid.NewGuid().ToString();
          // The thumbnail is only a temporary upload source; the finally block deletes it on every
          // path.
          string thumbnailPath = Path.Combine(Paths.Temp, itemId + "_thumb.png");
          try
          {
            using (Image thumbnailImage = ElementWizard.CreatePictureThumbnail(path))
            {
              thumbnailImage?.Save(thumbnailPath, ImageFormat.Png);
            }
            XmlElement child = item.TeamElementsLocation.TeamElementsXml.CreateElement("item");
            child.SetAttribute("name", Path.GetFileNameWithoutExtension(path));
            child.SetAttribute("file", itemId + Path.GetExtension(path));
            try
            {
              // Title and keywords from the file's metadata override the file-name based name and
              // set tags; any error while reading them is ignored.
              ElementWizardForm.MetaData metaData = new ElementWizardForm.MetaData(path);
              if (!string.IsNullOrWhiteSpace(metaData.Title))
                child.SetAttribute("name", metaData.Title);
              if (!string.IsNullOrWhiteSpace(metaData.Keywords))
                XmlHelpers.SetAttributeInCurrentCulture(child, "tags", metaData.Keywords);
            }
            catch
            {
            }
            try
            {
              // Insert and upload run as one unit: if either throws, the node is removed again.
              item.TeamElementsLocation.InsertItem(child, item.Xml);
              item.TeamElementsLocation.UploadItem(child, path, thumbnailPath);
              xmlElementList.Add(child);
            }
            catch (Exception ex)
            {
              UiHelpers.LogError(ex);
              try
              {
                item.Xml.RemoveChild((XmlNode) child);
              }
              catch
              {
              }
              // Locked, offline, missing folder, forbidden, busy and missing file errors each show
              // a warning and return at once, which skips the remaining files and the
              // SaveTeamElements call below.
              if (ex is LockedException)
              {
                UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
                return xmlElementList;
              }
              if (ex is ConnectionException)
              {
                UiHelpers.ShowWarning(string.Format(ElementWizardForm.Resources.GetString("TeamElements_Offline_Warning"), item.TeamElementsLocation.Provider.Location), FormLocation.NearCursor);
                return xmlElementList;
              }
              if (ex is talraNex.Exceptions.FolderNotFoundException)
              {
                UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
                this.SyncTeamElementsLocation(item.TeamElementsLocation);
                return xmlElementList;
              }
              if (ex is ForbiddenException)
              {
                UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                return xmlElementList;
              }
              if (ex is BusyException)
              {
                UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor);
                return xmlElementList;
              }
              if (ex is talraNex.Exceptions.FileNotFoundException)
              {
                UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_FileNotFound_Warning"), FormLocation.NearCursor);
                this.SyncTeamElementsLocation(item.TeamElementsLocation);
                return xmlElementList;
              }
              // Any other error marks only this file as failed, and the loop goes on with the next
              // one.
              failedPaths.Add(path);
            }
            // Progress is the share of processed paths: 3 of 4 files gives 75. DoEvents keeps the
            // form repainting during the loop.
            this.ProgressBar.EditValue = (object) (int) ((double) Index * 100.0 / (double) items.Count);
            this.Refresh();
            System.Windows.Forms.Application.DoEvents();
            continue;
          }
          catch (Exception ex)
          {
            // Errors outside the upload step, such as creating the thumbnail, are added to
            // exceptions, and the loop moves on without updating progress.
            UiHelpers.LogError(ex);
            exceptions.Add(ex);
            continue;
          }
          finally
          {
            if (Alphaleonis.Win32.Filesystem.File.Exists(thumbnailPath))
              Alphaleonis.Win32.Filesystem.File.Delete(thumbnailPath);
          }
        }
      }
      // The location's XML is saved once after the loop, not per file.
      this.SaveTeamElements();
      // At most ten failed paths are listed; with 12 failures the message shows ten paths followed
      // by a line with "...".
      if (failedPaths.Count > 0)
        UiHelpers.ShowWarning(string.Format(ElementWizardForm.Resources.GetString("AddPicturesToTeamElements_Error"), (object) string.Join(Environment.NewLine, (IEnumerable<string>) failedPaths.Take<string>(10)), failedPaths.Count > 10 ? (object) "\r\n..." : (object) ""), FormLocation.NearCursor);
      return xmlElementList;
    }

    /// <summary>
    /// Copies each supported picture into the My Elements folder under a new GUID name and returns
    /// the nodes added to the tree item's XML.
    /// </summary>
    private List<XmlElement> AddPicturesToMyElements(
      ElementWizardForm.ElementWizardTreeItem item,
      FileDialogSelectedItems items,
      List<Exception> exceptions)
    {
      List<XmlElement> xmlElementList = new List<XmlElement>();
      // The folder is created once up front because both the copy and the thumbnail write into it.
      Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(ElementWizard.MyElementsPath);
      for (int Index = 1; Index <= items.Count; ++Index)
      {
        string path = items.Item(Index);
        if (ElementWizard.IsSupportedImage(path))
        {
          string itemId = Guid.NewGuid().ToString();
          // Only the extension of the source file is kept: "logo.PNG" becomes "<guid>.PNG", with
          // the thumbnail at "<guid>_thumb.png".
          string destFileName = Path.Combine(new string[2]
          {
            ElementWizard.MyElementsPath,
            itemId + Path.GetExtension(path)
          });
          string thumbnailPath = Path.Combine(new string[2]
          {
            ElementWizard.MyElementsPath,
            itemId + "_thumb.png"
          });
          try
          {
            // Copies without overwrite; a fresh GUID name means no existing file is expected.
            Alphaleonis.Win32.Filesystem.File.Copy(path, destFileName);
            using (Image thumbnailImage = ElementWizard.CreatePictureThumbnail(path))
            {
              // No thumbnail file is written when CreatePictureThumbnail returns null, though the
              // node still names one.
              if (thumbnailImage != null) using (var stream = System.IO.File.Create(thumbnailPath)) thumbnailImage.Save(stream, ImageFormat.Png); // GDI+ under Mono takes no Windows path
            }
            XmlElement child = this.xmlMyElements.CreateElement("element");
            child.SetAttribute("name", Path.GetFileNameWithoutExtension(path));
            child.SetAttribute("id", itemId);
            child.SetAttribute("file", Path.GetFileName(destFileName));
            child.SetAttribute("thumb", Path.GetFileName(thumbnailPath));
            // The node is attached before reading metadata, so a metadata failure still leaves the
            // picture in the library.
            item.Xml.AppendChild((XmlNode) child);
            xmlElementList.Add(child);
            try
            {
              ElementWizardForm.MetaData metaData = new ElementWizardForm.MetaData(path);
              if (!string.IsNullOrWhiteSpace(metaData.Title))
                child.SetAttribute("name", metaData.Title);
              if (!string.IsNullOrWhiteSpace(metaData.Keywords))
                XmlHelpers.SetAttributeInCurrentCulture(child, "tags", metaData.Keywords);
            }
            catch
            {
            }
            this.ProgressBar.EditValue = (object) (int) ((double) Index * 100.0 / (double) items.Count);
            this.Refresh();
            System.Windows.Forms.Application.DoEvents();
          }
          catch (Exception ex)
          {
            UiHelpers.LogError(ex);
            exceptions.Add(ex);
          }
        }
      }
      // The My Elements XML is saved once, after all files are handled, including when some of
      // them failed.
      this.SaveMyElements();
      return xmlElementList;
    }
  }
}
