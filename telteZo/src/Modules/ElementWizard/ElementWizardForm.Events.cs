/*
 * Handles the element wizard form's events: dragging gallery items and tree nodes into the
 * elements tree, starting tree drags, opening the rename editor on a slow second click, reordering
 * gallery items, keeping window state, showing the admin mode countdown and building gallery
 * thumbnails. A tree drag starts in MouseDown, which records the hit node in treeDragItemHitInfo,
 * and continues in MouseMove, which starts DoDragDrop once the pointer leaves the system drag
 * rectangle. DragOver then decides whether a drop is allowed and draws the arrow, and DragDrop
 * changes the backing XML (and the tree nodes) before saving the store that owns the drop item.
 * Thumbnails are resolved from each item's XML into a thumbnail path and an element path, then
 * loaded, adjusted and kept in thumbsCache under a key that includes the scale and image settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;
using telteZo.Resources.Modules.ElementWizard;
using telteZo.Sync;
using talraNex;
using talraNex.Exceptions;
using talraNex.SharePoint;
using File = Alphaleonis.Win32.Filesystem.File;

namespace telteZo.Modules.ElementWizard
{
    public partial class ElementWizardForm : XtraForm
    {
        #region Drag & Drop

        /// <summary>
        /// Applies a drop onto the elements tree at the screen point in e. Two payloads are read: a
        /// list of gallery items or a single tree node. The gallery list is tested first, so it
        /// wins if both are present. Each path asks for confirmation, changes the XML, and then
        /// saves through SaveMyElements, SaveTeamElements or TrySaveElementWizardSync depending on
        /// the store the drop item belongs to.
        /// </summary>
        private void ElementsTree_DragDrop(object sender, DragEventArgs e)
        {
            // Determine drop target node (if any)
            TreeListNode dropNode = ElementsTree.CalcHitInfo(ElementsTree.PointToClient(new Point(e.X, e.Y))).Node;

            // Drops on empty space or on a top-level node (level 0) are ignored, so every target
            // is a folder below a root.
            if (dropNode != null && dropNode.Level > 0)
            {
                // Check data format
                if (dropNode[itemColumn] is ElementWizardTreeItem dropItem)
                {
                    // Get dragged items from DragEventArgs
                    List<GalleryItem> draggedGalleryItems = e.Data.GetData(typeof(List<GalleryItem>)) as List<GalleryItem>;
                    // Both reads return null when the data carries the other format, which is how
                    // the two branches below tell the payloads apart.
                    TreeListNode draggedNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;

                    // dragged items are gallery items
                    if (draggedGalleryItems is { Count: > 0 })
                    {
                        // The default button is Button2 (No), so pressing Enter declines. The
                        // message is formatted with the item count and the drop folder's name,
                        // e.g. 3 and the folder caption.
                        if (UiHelpers.AskQuestion(
                                string.Format(Resources.GetString("DragDropGalleryItems_Confirm"),
                                    draggedGalleryItems.Count, dropItem.Name),
                                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor,
                                MessageBoxIcon.Question) == DialogResult.No)
                        {
                            // Declining returns before any XML is touched or saved.
                            return;
                        }

                        // Collect failures in case a move fails
                        var failures = new List<GalleryItem>();

                        // The wait cursor is disposed at the end of the block, so it is reset even
                        // when the loop below ends early with break.
                        using (var _ = new WaitCursor(this))
                        {
                            // Process one by one
                            foreach (GalleryItem draggedGalleryItem in draggedGalleryItems)
                            {
                                // Verify item is valid XML
                                if (draggedGalleryItem?.Tag is XmlElement draggedElement)
                                {
                                    // Team Elements, the item is moved by its location
                                    if (dropItem.IsTeamElements)
                                    {
                                        try
                                        {
                                            // MoveItem is given the item's own XML and the drop
                                            // folder's XML. On any classified exception below, the
                                            // loop ends with break, so the gallery refresh and the
                                            // save still run for items already moved in this
                                            // batch.
                                            dropItem.TeamElementsLocation.MoveItem(draggedElement, dropItem.Xml);
                                        }
                                        catch (Exception exception)
                                        {
                                            // Every exception is logged first. Classified
                                            // exceptions then show their own warning and stop the
                                            // loop. Unclassified ones are collected in failures,
                                            // and the loop moves on to the next item.
                                            UiHelpers.LogError(exception);
                                            // Lock, connection, permission and busy errors only
                                            // warn. Missing source file, missing target folder and
                                            // name conflicts also synchronize the drop item's
                                            // location.
                                            if (exception is LockedException)
                                            {
                                                // Team Elements source has an up-to-date lock by another user
                                                // Prevent any changes and notify user who created lock
                                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"),
                                                    FormLocation.NearCursor);
                                            }
                                            else if (exception is ConnectionException)
                                            {
                                                // Could not save to Team Elements location
                                                // (i.e. network connection down)
                                                UiHelpers.ShowWarning(string.Format(
                                                    Resources.GetString("TeamElements_Offline_Warning"),
                                                    dropItem.TeamElementsLocation.Provider.Location),
                                                    FormLocation.NearCursor);
                                            }
                                            else if (exception is talraNex.Exceptions.FileNotFoundException)
                                            {
                                                // Source file was not found - might have been deleted
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_SourceFileNotFound_Warning"), FormLocation.NearCursor);
                                                // SyncTeamElementsLocation runs after the warning,
                                                // and the loop still ends with the break below.
                                                SyncTeamElementsLocation(dropItem.TeamElementsLocation);
                                            }
                                            else if (exception is talraNex.Exceptions.FolderNotFoundException)
                                            {
                                                // Target folder was not found - might have been deleted
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
                                                // Same handling as a missing source file, but with
                                                // the target folder warning.
                                                SyncTeamElementsLocation(dropItem.TeamElementsLocation);
                                            }
                                            else if (exception is FileExistsException)
                                            {
                                                // Item could not be moved due to file name conflict in target folder
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_TargetFileExists_Warning"), FormLocation.NearCursor);
                                                // A name clash in the target folder also
                                                // synchronizes the location before processing stops.
                                                SyncTeamElementsLocation(dropItem.TeamElementsLocation);
                                            }
                                            else if (exception is ForbiddenException)
                                            {
                                                // User is not permitted to modify Team Elements on this location
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                                            }
                                            else if (exception is BusyException)
                                            {
                                                // Team Elements location is busy
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_Busy_Warning"), FormLocation.NearCursor);
                                            }
                                            else
                                            {
                                                // Some other error has occurred, see exception for details
                                                UiHelpers.LogError("Could not move " + draggedElement.OuterXml +
                                                                   " to " + dropItem.Name);
                                                // The failed item is remembered for the combined
                                                // warning after the loop. continue skips the break,
                                                // so the remaining dragged items are still
                                                // attempted.
                                                failures.Add(draggedGalleryItem);
                                                continue;
                                            }

                                            // Every classified error has already shown its own
                                            // warning. Processing stops here, and the later
                                            // refresh and save still run.
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Move between locations all local (i.e. not Team Elements involved)
                                        draggedElement.ParentNode.RemoveChild(draggedElement);
                                        // The local move detaches the element from its current
                                        // parent and appends it as the last child of the drop
                                        // folder's XML. DragOver only allows this when the gallery
                                        // element's kind matches the drop store: "element" for My
                                        // Elements and "item" for Element Wizard.
                                        dropItem.Xml.AppendChild(draggedElement);
                                    }
                                }
                            }

                            // Update gallery to reflect changes made to XML
                            UpdateGallery();

                            // Saving happens after the gallery refresh and also after an early
                            // break, so items moved before an error are persisted. The save target
                            // is chosen by the drop item's store, not the source of the dragged
                            // items.
                            if (dropItem.IsMyElements)
                            {
                                // My Elements, save changes to XML
                                SaveMyElements();
                            }
                            else if (dropItem.IsTeamElements)
                            {
                                // Team Elements, save changes to XML
                                SaveTeamElements();
                            }
                            else if (dropItem.IsElementWizard)
                            {
                                // Element Wizard, save changes to local XML and try to save remote
                                TrySaveElementWizardSync();
                            }
                        }

                        // The failure warning is shown after the wait cursor is released and after
                        // the save. It lists one caption per line, and a blank caption is replaced
                        // by the "Unnamed" resource text.
                        if (failures.Count > 0)
                        {
                            UiHelpers.ShowWarning(string.Format(
                                Resources.GetString("ElementsTree_DragDrop_GalleryItems_Error"),
                                string.Join(Environment.NewLine,
                                    failures.Select(i =>
                                        string.IsNullOrWhiteSpace(i.Caption)
                                            ? Resources.GetString("Unnamed")
                                            : i.Caption))), FormLocation.NearCursor);
                        }
                    }

                    // Dragged items are tree nodes
                    else if (draggedNode != null)
                    {
                        // Check data format
                        if (draggedNode[itemColumn] is ElementWizardTreeItem item && item.Xml != null)
                        {
                            // Team Elements folder that should be moved to a different drop location
                            XmlElement movedTeamElementsFolder = item.Xml;

                            // Team Elements, item dropped on root node
                            XmlElement teamElementsTargetFolder =
                                dropItem.IsTeamElements && dropNode.Level == 1
                                    ? dropItem.TeamElementsLocation.TeamElementsXml.DocumentElement
                                    : dropItem.Xml;

                            // A drop on a level-1 Team Elements node (a location root) targets
                            // that location's document element instead of the node's own XML. The
                            // cast to object forces a reference comparison, so dropping a folder
                            // onto itself does nothing. No question is asked for an invalid
                            // target.
                            if (teamElementsTargetFolder != null && (object) movedTeamElementsFolder != teamElementsTargetFolder)
                            {
                                // Valid drop location
                                if (UiHelpers.AskQuestion(string.Format(Resources.GetString("DragDropTreeItem_Confirm"), item.Name),
                                        MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor,
                                        MessageBoxIcon.Question) == DialogResult.No)
                                {
                                    // Declining returns before any XML, node or store change.
                                    return;
                                }

                                // The wait cursor covers the move and the save, and it is released
                                // on the early return in the catch block as well.
                                using (var _ = new WaitCursor(this))
                                {
                                    // Team Element element folder moved to a different location
                                    if (dropItem.IsTeamElements)
                                    {
                                        try
                                        {
                                            // The remote folder is moved first. The tree node is
                                            // moved only if MoveFolder returns normally, so on
                                            // failure the tree keeps showing the old position.
                                            dropItem.TeamElementsLocation.MoveFolder(movedTeamElementsFolder,
                                                teamElementsTargetFolder);
                                            ElementsTree.MoveNode(draggedNode, dropNode);
                                        }
                                        catch (Exception exception)
                                        {
                                            // The exception is logged before it is classified.
                                            // Every branch below ends at the return, so nothing is
                                            // saved after a failed folder move.
                                            UiHelpers.LogError(exception);
                                            if (exception is LockedException)
                                            {
                                                // Team Elements source has an up-to-date lock by another user
                                                // Prevent any changes and notify user who created lock
                                                UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"),
                                                    FormLocation.NearCursor);
                                            }
                                            else if (exception is ConnectionException)
                                            {
                                                // Could not save to Team Elements location
                                                // (i.e. network connection down)
                                                UiHelpers.ShowWarning(string.Format(
                                                    Resources.GetString("TeamElements_Offline_Warning"),
                                                    dropItem.TeamElementsLocation.Provider.Location),
                                                    FormLocation.NearCursor);
                                            }
                                            else if (exception is talraNex.Exceptions.FolderNotFoundException)
                                            {
                                                // Source folder was not found - might have been deleted
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_SourceFolderNotFound_Warning"), FormLocation.NearCursor);
                                                // A missing source folder synchronizes the location
                                                // after the warning.
                                                SyncTeamElementsLocation(dropItem.TeamElementsLocation);
                                            }
                                            else if (exception is talraNex.Exceptions.FolderExistsException)
                                            {
                                                // Target folder already exists
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_TargetFolderExists_Warning"), FormLocation.NearCursor);
                                                // A folder with the same name already in the target
                                                // also synchronizes the location.
                                                SyncTeamElementsLocation(dropItem.TeamElementsLocation);
                                            }
                                            else if (exception is ForbiddenException)
                                            {
                                                // User is not permitted to modify Team Elements on this location
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
                                            }
                                            else if (exception is BusyException)
                                            {
                                                // Team Elements location is busy
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_Busy_Warning"), FormLocation.NearCursor);
                                            }
                                            else if (exception is talraNex.Exceptions.NameReservedException)
                                            {
                                                // Folder name is reserved
                                                UiHelpers.ShowWarning(Resources.GetString(
                                                    "TeamElements_NameReserved_Warning"), FormLocation.NearCursor);
                                            }
                                            else
                                            {
                                                // Some other error has occurred, see exception for details
                                                UiHelpers.ShowError(string.Format(
                                                    Resources.GetString("ElementsTree_DragDrop_TreeItem_Error")),
                                                    FormLocation.NearCursor);
                                            }

                                            // Unlike the gallery path, a failed folder move leaves
                                            // the method at once and skips the save below.
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Move locations locally (i.e. not all Team Elements involved)
                                        var dropItemDragImageIndex =
                                            GetNodeDragImageIndex(e.X, e.Y, dropItem.IsMyElements);

                                        // Remove from current position
                                        movedTeamElementsFolder.ParentNode.RemoveChild(movedTeamElementsFolder);

                                        // The zone is computed again from the drop point, using
                                        // the same rules as the arrow drawn in DragOver. For My
                                        // Elements the middle zone is never returned, so My
                                        // Elements folders are only placed above or below a
                                        // sibling, never nested. Index 0 nests the folder as the
                                        // last child of the target, in the XML and in the tree.
                                        if (dropItemDragImageIndex == 0)
                                        {
                                            // Move element as new child of the new tree node element
                                            teamElementsTargetFolder.AppendChild(movedTeamElementsFolder);
                                            ElementsTree.MoveNode(draggedNode, dropNode);
                                        }
                                        else if (dropItemDragImageIndex == 1)
                                        {
                                            // Move element before the new tree node element
                                            teamElementsTargetFolder.ParentNode.InsertBefore(movedTeamElementsFolder,
                                                teamElementsTargetFolder);
                                            // The node is first moved under the drop node's
                                            // parent, and then its index is set. Because the
                                            // dragged node leaves its old slot, a node that sat
                                            // before the drop node uses the drop index minus one.
                                            // For example, with siblings A,B,C,D and A dropped
                                            // above C: A is at 0 and C at 2, so A is set to 1,
                                            // giving B,A,C,D.
                                            ElementsTree.MoveNode(draggedNode, dropNode.ParentNode);
                                            if (draggedNode.ParentNode == dropNode.ParentNode &&
                                                ElementsTree.GetNodeIndex(draggedNode) <
                                                ElementsTree.GetNodeIndex(dropNode))
                                            {
                                                ElementsTree.SetNodeIndex(draggedNode,
                                                    ElementsTree.GetNodeIndex(dropNode) - 1);
                                            }
                                            else
                                            {
                                                // If the dragged node comes after the drop node, it
                                                // takes the drop node's index. For example, D
                                                // dropped above B: D is set to 1, giving A,D,B,C.
                                                ElementsTree.SetNodeIndex(draggedNode,
                                                    ElementsTree.GetNodeIndex(dropNode));
                                            }
                                        }
                                        else
                                        {
                                            // Move as a new sibling after the new tree node element
                                            teamElementsTargetFolder.ParentNode.InsertAfter(movedTeamElementsFolder,
                                                teamElementsTargetFolder);
                                            // Placing a node below follows the same rule, shifted
                                            // by one. A dropped below C: A is at 0 and C at 2, so
                                            // A is set to 2, giving B,C,A,D.
                                            ElementsTree.MoveNode(draggedNode, dropNode.ParentNode);
                                            if (draggedNode.ParentNode == dropNode.ParentNode &&
                                                ElementsTree.GetNodeIndex(draggedNode) <
                                                ElementsTree.GetNodeIndex(dropNode))
                                            {
                                                ElementsTree.SetNodeIndex(draggedNode,
                                                    ElementsTree.GetNodeIndex(dropNode));
                                            }
                                            else
                                            {
                                                // D dropped below B: B is at 1, so D is set to 2,
                                                // giving A,B,D,C.
                                                ElementsTree.SetNodeIndex(draggedNode,
                                                    ElementsTree.GetNodeIndex(dropNode) + 1);
                                            }
                                        }
                                    }

                                    // The XML has already been changed in place, so the save
                                    // matching the drop item's store writes the new order.
                                    if (dropItem.IsMyElements)
                                    {
                                        // My Elements, save changes to XML
                                        SaveMyElements();
                                    }
                                    else if (dropItem.IsElementWizard)
                                    {
                                        // Element Wizard, save changes to local XML and try to save remote
                                        TrySaveElementWizardSync();
                                    }
                                    else if (dropItem.IsTeamElements)
                                    {
                                        // Team Elements, save changes to XML
                                        SaveTeamElements();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the allowed drop effect while dragging over the tree, and draws the arrow through
        /// UpdateNodeDragImage. The effect starts as None, so every case not matched below refuses
        /// the drop.
        /// </summary>
        private void ElementsTree_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            // Determine drop target node (if any)
            TreeListNode dropNode = ElementsTree.CalcHitInfo(ElementsTree.PointToClient(new Point(e.X, e.Y))).Node;

            // Top-level nodes and empty space never accept a drop, matching the checks in
            // DragDrop.
            if (dropNode != null && dropNode.Level > 0)
            {
                // Check data format
                if (dropNode[itemColumn] is ElementWizardTreeItem dropItem)
                {
                    // Dragged item is a tree node
                    TreeListNode draggedNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
                    // A node may not be dropped onto one of its own descendants. IsAncestor is
                    // false for the node itself, so self-drops are handled by the checks further
                    // down.
                    if (IsAncestor(draggedNode, dropNode))
                    {
                        return;
                    }

                    // Dragged items are gallery items
                    List<GalleryItem> draggedGalleryItems = e.Data.GetData(typeof(List<GalleryItem>)) as List<GalleryItem>;
                    // The payload kind is decided from the first gallery item only, and the rest
                    // of the list is treated the same way. Team Elements is tested first, then the
                    // element names "element" (My Elements) and "item" (Element Wizard). Anything
                    // else stays None.
                    ItemType draggedItemsType = ItemType.None;
                    if (draggedGalleryItems is { Count: > 0 } && draggedGalleryItems[0] != null)
                    {
                        if (draggedGalleryItems[0].Tag is XmlElement draggedGalleryElement)
                        {
                            if (TeamElementsCore.IsTeamElements(draggedGalleryElement))
                            {
                                draggedItemsType = ItemType.TeamElements;
                            }
                            else if (string.Equals(draggedGalleryElement.Name, "element", StringComparison.Ordinal))
                            {
                                draggedItemsType = ItemType.MyElements;
                            }
                            else if (string.Equals(draggedGalleryElement.Name, "item", StringComparison.Ordinal))
                            {
                                draggedItemsType = ItemType.ElementWizard;
                            }
                        }
                    }

                    // Null for gallery drags, and for nodes whose item column holds no tree item.
                    ElementWizardTreeItem draggedItem = draggedNode?[itemColumn] as ElementWizardTreeItem;

                    // Drop item is in My Elements tree
                    if (dropItem.IsMyElements && draggedItemsType == ItemType.MyElements)
                    {
                        // My Elements accepts only gallery elements named "element". The gallery
                        // flag makes the arrow index 0.
                        e.Effect = DragDropEffects.Move;
                        UpdateNodeDragImage(e, true, true);
                    }

                    // Drop item is in Team Elements tree
                    else if (dropItem.IsTeamElements)
                    {
                        // Team Elements gallery items should be moved to a different folder of the same location
                        if (draggedItemsType == ItemType.TeamElements &&
                            dropNode.Level > 1 &&
                            !Equals(((XmlElement) draggedGalleryItems[0].Tag).ParentNode, dropItem.Xml) &&
                            ((XmlElement) draggedGalleryItems[0].Tag).OwnerDocument ==
                            dropItem.TeamElementsLocation.TeamElementsXml)
                        {
                            // Could be moved to different drop location
                            e.Effect = DragDropEffects.Move;
                            // Allowed only into a folder below the location root (level above 1),
                            // not into the folder that already holds the item, and only when the
                            // item belongs to the same XML document as the drop location.
                            UpdateNodeDragImage(e, false, true);
                        }

                        // Tree item should be moved to a different drop location
                        else if (dropNode.Level > 0 &&
                                 draggedNode is { Level: > 1 } &&
                                 !Equals(draggedNode.ParentNode, dropNode) &&
                                 !Equals(draggedNode, dropNode) &&
                                 draggedItem != null &&
                                 draggedItem.IsTeamElements &&
                                 dropItem.TeamElementsLocation == draggedItem.TeamElementsLocation)
                        {
                            // Could be moved to different drop location
                            e.Effect = DragDropEffects.Move;
                            // The dragged node must be below its location root, must not be
                            // dropped onto its current parent or onto itself, and must belong to
                            // the same Team Elements location as the drop item.
                            UpdateNodeDragImage(e, false, true);
                        }
                    }

                    // Drop item is in Element Wizard and we are administrator
                    else if (dropItem.IsElementWizard && adminMode)
                    {
                        // Element Wizard gallery items or Element Wizard tree items can be moved
                        if (draggedItemsType == ItemType.ElementWizard ||
                            (!sortFolders && draggedItem != null && draggedItem.IsElementWizard))
                        {
                            // Element Wizard accepts drops only in admin mode. Tree nodes are also
                            // refused while sortFolders is set.
                            e.Effect = DragDropEffects.Move;
                            // Only gallery payloads pass gallery true, so tree nodes get the
                            // three-zone above, inside or below arrow.
                            UpdateNodeDragImage(e, false, draggedItemsType == ItemType.ElementWizard);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up from descendant through its ParentNode chain, and returns true once a parent
        /// equals ancestor. It returns false when either argument is null or the root is passed.
        /// For A &gt; B &gt; C, IsAncestor(A, C) checks C's parent B, then recurses with B, whose
        /// parent is A. A node is never its own ancestor.
        /// </summary>
        private bool IsAncestor(TreeListNode ancestor, TreeListNode descendant)
        {
            if (ancestor != null && descendant != null)
            {
                if (descendant.ParentNode == ancestor)
                {
                    return true;
                }

                return IsAncestor(ancestor, descendant.ParentNode);
            }

            return false;
        }

        private void UpdateNodeDragImage(DragEventArgs e, bool myElements, bool gallery = false)
        {
            // The index is 0 (inside), 1 (above) or 2 (below), computed the same way DragDrop
            // recomputes it.
            var dropItemDragImageIndex = GetNodeDragImageIndex(e.X, e.Y, myElements, gallery);

            // Trick treeview to erase last shown drag arrow by setting an unused index
            var dragInfo = ElementsTree.ViewInfo.GetType().GetField("dragInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ElementsTree.ViewInfo) as DragScrollInfo;
            // ElementsTree_CalcNodeDragImageIndex clears the control's own image to -1, so this
            // reflection write on the non-public dragInfo and imageIndex fields is what shows the
            // arrow. It depends on those private member names in the tree control.
            dragInfo.GetType().GetField("imageIndex", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dragInfo, dropItemDragImageIndex);
            // The non-public InvalidateDragArrow method is invoked so the arrow is repainted with
            // the new index.
            ElementsTree.GetType().GetMethod("InvalidateDragArrow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ElementsTree, new object[] { });
        }

        /// <summary>
        /// Determines the drag arrow above, below, or next to the drop item
        /// </summary>
        /// <param name="x">Screen x coordinate of the mouse</param>
        /// <param name="y">Screen y coordinate of the mouse</param>
        /// <param name="myElements">Drop item is in My Elements (no drop next to item)</param>
        /// <param name="gallery">Dragged items are gallery items</param>
        /// <returns>0: next to item, 1: above item, 2: below item</returns>
        private int GetNodeDragImageIndex(int x, int y, bool myElements, bool gallery = false)
        {
            // Gallery payloads always mean "into the folder", whatever the pointer position.
            if (gallery)
            {
                return 0;
            }

            Point mousePoint = ElementsTree.PointToClient(new Point(x, y));
            RowInfo dropItemRowInfo = ElementsTree.ViewInfo.GetRowInfoByPoint(mousePoint);
            // The row is split into thirds by integer division. For a 30-pixel row the offset is
            // 10: the top 10 pixels return 1, the next 10 return 0, and the rest return 2. When
            // myElements is set, the middle band falls through to 2.
            int offset = dropItemRowInfo.Bounds.Height / 3;
            if (mousePoint.Y < dropItemRowInfo.Bounds.Top + offset)
            {
                // Upper 1/3
                return 1;
            }

            // Nesting (0) is offered only outside My Elements and only in the middle band.
            if (!myElements && mousePoint.Y >= dropItemRowInfo.Bounds.Top + offset && mousePoint.Y < dropItemRowInfo.Bounds.Bottom - offset)
            {
                // Middle 1/3
                return 0;
            }

            // Lower 1/3
            return 2;
        }

        #endregion

        /// <summary>
        /// Clears the control's built-in drag image. The arrow is drawn instead by
        /// UpdateNodeDragImage.
        /// </summary>
        private void ElementsTree_CalcNodeDragImageIndex(object sender, CalcNodeDragImageIndexEventArgs e)
        {
            // Remove default drag image
            e.ImageIndex = -1;
        }

        private void ElementsTree_Enter(object sender, EventArgs e)
        {
            // Remember last focused control, because TreeView cannot be accessed by keyboard shortcuts
            lastFocusedControl = ElementsTree;
        }

        /// <summary>
        /// A click on the add-location node adds a Team Elements location using lastFocusedNode. A
        /// second single click on the same non-root node opens the inline editor, if no editor is
        /// active and more time than the system double-click time has passed since the previous
        /// click. For example, with a 500 ms double-click time, two clicks 300 ms apart do nothing
        /// here, while a click 800 ms after the first starts editing.
        /// </summary>
        private void ElementsTree_Click(object sender, EventArgs e)
        {
            var nodeUnderMouse = ElementsTree.CalcHitInfo(ElementsTree.PointToClient(Cursor.Position)).Node;

            // Click on "Add"-Node
            if (nodeUnderMouse != null && nodeUnderMouse == nTeamElementsAddLocation)
            {
                // ... in this case add new location
                AddTeamElementsLocation(lastFocusedNode);
            }

            // Single click similar to label edit
            else if (nodeUnderMouse != null && nodeUnderMouse.Level > 0 &&
                nodeUnderMouse == lastTreeClickNode && ElementsTree.ActiveEditor == null)
            {
                // Editing is allowed for My Elements and Team Elements items, and for Element
                // Wizard items only in admin mode.
                if (nodeUnderMouse[itemColumn] is ElementWizardTreeItem item && 
                    (item.IsMyElements || item.IsTeamElements || item.IsElementWizard && adminMode)
                    && (DateTime.Now - lastTreeClick).TotalMilliseconds > SystemInformation.DoubleClickTime)
                {
                    // The tree is made editable before ShowEditor, because the editor only opens
                    // on an editable tree.
                    ElementsTree.OptionsBehavior.Editable = true;
                    ElementsTree.ShowEditor();
                }
            }

            // The time and node are recorded on every click, including clicks on empty space,
            // which store null and so reset the rename sequence.
            lastTreeClick = DateTime.Now;
            lastTreeClickNode = nodeUnderMouse;
        }

        private void ElementsTree_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only with the left button, no modifier keys and a node recorded by
            // MouseDown that is not a root (level 0).
            if (e.Button != MouseButtons.Left || ModifierKeys != Keys.None ||
                treeDragItemHitInfo?.Node == null || treeDragItemHitInfo.Node.Level == 0)
            {
                return;
            }

            // Dragging - check only left mouse button, no modifier keys across entire application
            Size dragSize = SystemInformation.DragSize;
            // The rectangle is the system drag size centred on the mouse-down point. For a 4x4
            // drag size, the pointer must move more than about 2 pixels from that point.
            Rectangle dragRect = new Rectangle(treeDragItemHitInfo.MousePoint.X - dragSize.Width / 2,
                                               treeDragItemHitInfo.MousePoint.Y - dragSize.Height / 2,
                                               dragSize.Width,
                                               dragSize.Height);

            // Until mouse has travelled the dragSize rectangle, do not drag
            if (dragRect.Contains(e.Location))
            {
                return;
            }

            // Determine drag source item
            if (treeDragItemHitInfo.Node[itemColumn] is ElementWizardTreeItem item &&
                (item.IsMyElements || item.IsTeamElements ||
                 item.IsElementWizard && adminMode && !sortFolders))
            {
                // The node itself is the drag data, which DragOver and DragDrop read back as a
                // TreeListNode. Element Wizard nodes are draggable only in admin mode without
                // sortFolders, matching DragOver.
                ElementsTree.DoDragDrop(treeDragItemHitInfo.Node, DragDropEffects.Move);
            }
        }

        private void ElementsTree_MouseDown(object sender, MouseEventArgs e)
        {
            // Every press on a node is recorded, including root nodes, and MouseMove filters those
            // out. A press on empty space clears the record, so an older node cannot be dragged
            // later.
            TreeListHitInfo hit = ElementsTree.CalcHitInfo(e.Location);
            if (hit.Node != null)
            {
                // Valid node clicked, prepare for drag
                treeDragItemHitInfo = hit;
            }
            else
            {
                // Invalidate drag start
                treeDragItemHitInfo = null;
            }
        }

        /// <summary>
        /// Reorders gallery items in the XML when they are dropped onto another gallery item. Each
        /// moved element is detached and inserted before the drop item's element under that
        /// element's parent, then one store is saved.
        /// </summary>
        private void ElementsGalleryControl_ItemsMoved(object sender, Controls.ItemsMovedEventArgs e)
        {
            // Items do not need to be moved in this gallery but will generate lots of checks instead
            if (e.DropItem == null || e.Items == null || e.Items.Count == 0)
            {
                // Nothing is moved or saved when the drop target or the item list is missing or
                // empty.
                return;
            }

            bool myElementsUpdated = false;
            if (e.DropItem.Tag is XmlElement dropElement && dropElement.ParentNode is XmlElement parentElement)
            {
                foreach (GalleryItem item in e.Items)
                {
                    if (item == null)
                    {
                        // A null entry ends the handler at once, before any save.
                        return;
                    }
                    if (item.Tag is XmlElement element)
                    {
                        if (string.Equals(element.Name, "element", StringComparison.Ordinal))
                        {
                            // Moving any "element" element marks the batch as My Elements, so only
                            // SaveMyElements runs. Otherwise TrySaveElementWizardSync runs.
                            myElementsUpdated = true;
                        }

                        if (element.ParentNode is XmlElement oldParentElement)
                        {
                            // Remove from XML and append to same parent
                            oldParentElement.RemoveChild(element);
                            // Each element is inserted directly before the drop element, so the
                            // batch keeps its order. Moving A then B before D gives ..., A, B, D.
                            parentElement.InsertBefore(element, dropElement);
                        }
                    }
                }
            }

            // Save to correct location
            if (myElementsUpdated)
            {
                SaveMyElements();
                return;
            }

            TrySaveElementWizardSync();
        }

        #region Window events

        /// <summary>
        /// Only in the normal mode configuration, stores whether the window is maximized and the
        /// splitter position. The position is divided by the accumulated scale factor so it is
        /// stored unscaled. For example, 300 pixels at a factor of 1.5 is saved as 200.
        /// </summary>
        private void ElementWizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (activeMode == normalModeConfig)
            {
                // Store window state when not in import mode
                Settings.Write("ElementWizardMaximized", WindowState == FormWindowState.Maximized);
                Settings.Write("ElementWizardSplitterPosition", (int)Math.Round(TreeGallerySplit.SplitterPosition / currentScaleFactor));
            }
        }

        /// <summary>
        /// Removes the event handlers this form attached to the SharePoint REST client and to
        /// SyncManager, and releases the Team Elements mutex through TeamElementsCore.
        /// </summary>
        private void ElementWizardForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (syncClient is SharePointClient spClient)
            {
                spClient.RestClient.IncrementalRetry -= RestClient_IncrementalRetry;
            }
            SyncManager.AdminModeStopped -= SyncManager_AdminModeStopped;

            TeamElementsCore.ReleaseMutex();
        }

        private void AdminModeTimer_Tick(object sender, EventArgs e)
        {
            // While admin mode is on and its timeout has not passed, the caption shows the
            // remaining time as hh:mm:ss, e.g. "00:01:30" for 90 seconds left.
            if (SyncManager.AdminMode && SyncManager.AdminModeTimeout >= DateTime.Now)
            {
                // Update remaining seconds
                TimeSpan remaining = SyncManager.AdminModeTimeout - DateTime.Now;
                Text = $"{Resources.GetString("Form_Text_AdminMode")} - {remaining.ToString("hh\\:mm\\:ss", System.Globalization.CultureInfo.InvariantCulture)}";
            }
            else
            {
                // When admin mode has ended or timed out, the timer stops and the normal caption
                // is restored.
                AdminModeTimer.Enabled = false;
                Text = Resources.GetString("Form_Text");
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // The width factors of successive scalings are multiplied together, e.g. 1.25 then 1.2
            // gives 1.5. FormClosing uses this product to unscale the splitter position.
            currentScaleFactor *= factor.Width;
        }

        #endregion

        private void ElementsGalleryControl_Enter(object sender, EventArgs e)
        {
            // Remember last focused control, because Gallery cannot be accessed by keyboard shortcuts
            lastFocusedControl = ElementsGalleryControl;
        }

        #region Gallery Events

        /// <summary>
        /// Supplies a gallery thumbnail. The item's XML is first turned into a thumbnail path and
        /// an element path according to its kind (My Elements, Team Elements or Element Wizard).
        /// That path is then mapped to a sentinel image, a cached bitmap, or a bitmap loaded from
        /// disk and adjusted. "weblink" and "pending" are sentinel values for thumbsPath, not file
        /// names.
        /// </summary>
        private void ElementsGalleryControl_Gallery_GetThumbnailImage(object sender,
            GalleryThumbnailImageEventArgs e)
        {
            // Set thumbnail that was not initialized
            if (e.Item?.Tag is not XmlElement element)
            {
                // Items without an XML tag leave the thumbnail unset.
                return;
            }

            // Determine thumbnail and element paths
            var thumbsPath = "";
            var elementPath = "";
            var isWebLink = false;

            // My Elements
            if (string.Equals(element.Name, "element", StringComparison.Ordinal))
            {
                // With both "file" and "thumb" attributes, the paths are those attributes under
                // MyElementsPath. Otherwise they are built from the id, as id.png and id.pptx.
                if (element.HasAttribute("file") && element.HasAttribute("thumb"))
                {
                    thumbsPath = ElementWizard.MyElementsPath + element.GetAttribute("thumb");
                    elementPath = ElementWizard.MyElementsPath + element.GetAttribute("file");
                }
                else
                {
                    thumbsPath = ElementWizard.MyElementsPath + element.GetAttribute("id") + ".png";
                    elementPath = ElementWizard.MyElementsPath + element.GetAttribute("id") + ".pptx";
                }
            }
            else if (TeamElementsCore.IsTeamElements(element))
            {
                // Items marked pending get the pending sentinel and no element path, so no file
                // check happens.
                if (element.HasAttribute("pending"))
                {
                    elementPath = "";
                    thumbsPath = "pending";
                }
                else
                {
                    elementPath = TeamElementsCore.GetFullPath(element);
                    thumbsPath = TeamElementsCore.GetThumbPath(elementPath);
                }
            }
            else
            {
                // Element Wizard
                var parent = (XmlElement)element.ParentNode;
                // "common" is read from the parent folder and defaults to false when it is missing
                // or unparsable.
                var common = FileHelpers.ParseBool(parent.GetAttribute("common"), false);
                var id = element.GetAttribute("id");
                var filename = element.GetAttribute("file");
                // The slide index comes from a "slideNo" attribute if there is one. Otherwise it
                // is the first entry, in key order, returned by XmlHelpers.GetIndexedAttributes
                // for "slideNo". It stays 0 if nothing parses.
                var index = 0;
                if (element.HasAttribute("slideNo"))
                {
                    index = FileHelpers.ParseInt(element.GetAttribute("slideNo"), 0);
                }
                else
                {
                    SortedDictionary<int, string> sortedIndices = XmlHelpers.GetIndexedAttributes(element, "slideNo");
                    if (sortedIndices.Count > 0)
                    {
                        index = FileHelpers.ParseInt(sortedIndices.First().Value, 0);
                    }
                }

                isWebLink = filename.StartsWith("http://", StringComparison.Ordinal) ||
                            filename.StartsWith("https://", StringComparison.Ordinal);
                // Without a "thumb" attribute the default becomes the "weblink" sentinel, so such
                // items show the link icon when this default is used.
                var defaultThumbsPath = element.HasAttribute("thumb")
                    ? ElementWizard.GetThumbsPath(style, element.GetAttribute("thumb"), common, true)
                    : "weblink";
                // The branches are tested in order. A UNC path (after environment expansion) is
                // used as given with the default thumbnail. Next comes an empty file name with an
                // id, then a web link, then an image with an id from a source other than
                // "ElementWizard", then any other image, and finally all remaining files.
                if (Environment.ExpandEnvironmentVariables(filename).StartsWith("\\\\"))
                {
                    thumbsPath = defaultThumbsPath;
                    elementPath = Environment.ExpandEnvironmentVariables(filename);
                }
                else if (string.IsNullOrWhiteSpace(filename) && !string.IsNullOrWhiteSpace(id))
                {
                    // Use file name calculated from ID
                    thumbsPath = $"{ElementWizard.ElementWizardThumbsPath(style, common, true)}{id}.png";
                    // Both paths are derived from the id under the style's Element Wizard folders,
                    // e.g. id "x1" gives x1.png and x1.pptx.
                    elementPath = $"{ElementWizard.ElementWizardPath(style, common)}{id}.pptx";
                }
                else if (isWebLink)
                {
                    // No thumbnail, just a link
                    thumbsPath = defaultThumbsPath;
                    // A web link has no element path. The file check later is bypassed because
                    // isWebLink is set.
                    elementPath = "";
                }
                else if (ElementWizard.IsSupportedImage(filename) && !string.IsNullOrWhiteSpace(id) && !string.Equals(parent.GetAttribute("source"), "ElementWizard", StringComparison.Ordinal))
                {
                    // Create from ID
                    thumbsPath = $"{ElementWizard.ElementWizardThumbsPath(style, common, true)}{id}.png";
                    // The thumbnail comes from the id, while the element path keeps the image file
                    // name.
                    elementPath = ElementWizard.ElementWizardPath(style, common) + filename;
                }
                else if (ElementWizard.IsSupportedImage(filename))
                {
                    elementPath = $"{ElementWizard.GetElementsPath(style, filename, common)}";
                    // A template with a "{0}" folder between the directory and the name is passed
                    // to GetThumbsOrThumbs2. For C:\E\logo.jpg the template is C:\E\{0}\logo.png.
                    thumbsPath = ElementWizard.GetThumbsOrThumbs2(Alphaleonis.Win32.Filesystem.Path.Combine(Alphaleonis.Win32.Filesystem.Path
                        .GetDirectoryName(elementPath), "{0}", Alphaleonis.Win32.Filesystem.Path.GetFileNameWithoutExtension(elementPath)) + ".png", true);
                }
                else
                {
                    elementPath = $"{ElementWizard.GetElementsPath(style, filename, common)}";
                    // Other files get their thumbnail path from the element path and the slide
                    // index.
                    thumbsPath = ElementWizard.GetThumbsPath(elementPath, index, true);
                }
            }

            // Load file as thumb
            // Adjust size to fit current DPI scaling.
            var scale = CurrentScaling;

            // Invert, brightness and contrast are read through XmlHelpers.GetAttributeRecursive,
            // with defaults of false, 0 and 0.
            var invert = FileHelpers.ParseBool(XmlHelpers.GetAttributeRecursive(element, "invert"), false);
            var brightness =
                FileHelpers.ParseFloat(XmlHelpers.GetAttributeRecursive(element, "brightness"), 0f);
            var contrast = FileHelpers.ParseFloat(XmlHelpers.GetAttributeRecursive(element, "contrast"), 0f);
            // The key joins the path, scale and adjustments, so the same file at another scale or
            // with other settings is cached separately.
            var cacheKey = string.Join("_", thumbsPath, scale, invert, brightness, contrast);
            Bitmap thumb = null;
            // The sentinels are checked before the cache. The web link image is used unscaled, and
            // the pending image is scaled on every call and never cached.
            if (thumbsPath == "weblink")
            {
                // Use web link icon
                thumb = (Bitmap) telteZo.Resources.Modules.ElementWizard.ElementWizard.WebLinkImage;
            }
            else if (thumbsPath == "pending")
            {
                using Bitmap pendingBmp = (Bitmap) telteZo.Resources.Modules.ElementWizard.ElementWizard.PendingImage;
                thumb = GetThumb(pendingBmp, scale);
            }
            else if (thumbsCache.ContainsKey(cacheKey))
            {
                // Use cache
                thumb = thumbsCache[cacheKey];
            }
            else if (File.Exists(thumbsPath))
            {
                // Use file
                if (isWebLink || File.Exists(elementPath))
                {
                    try
                    {
                        using Stream thumbsFileStream = File.OpenRead(thumbsPath);
                        using var thumbsImage = new Bitmap(thumbsFileStream);
                        // The adjustments are applied in place to the scaled copy before it is
                        // cached, so cached bitmaps already include them.
                        thumb = GetThumb(thumbsImage, scale);
                        if (invert)
                        {
                            ImageHelpers.Invert(thumb);
                        }

                        if (!brightness.Equals(0f))
                        {
                            ImageHelpers.AdjustBrightness(thumb, brightness);
                        }

                        if (!contrast.Equals(0f))
                        {
                            ImageHelpers.AdjustContrast(thumb, contrast);
                        }

                        // If TryAdd fails, the failure is only logged and the new bitmap is still
                        // returned.
                        if (!thumbsCache.TryAdd(cacheKey, thumb))
                        {
                            UiHelpers.LogError("Thumb " + thumbsPath + " not added to cache");
                        }
                    }
                    catch (Exception exception)
                    {
                        // On failure, thumb keeps whatever it held when the exception was thrown,
                        // which may be null.
                        UiHelpers.LogError(string.Format("Could not load {0}.", thumbsPath));
                        UiHelpers.LogError(exception);
                    }
                }
            }

            // Null is assigned when no branch produced an image.
            e.ThumbnailImage = thumb;
        }

        #endregion
    }
}
