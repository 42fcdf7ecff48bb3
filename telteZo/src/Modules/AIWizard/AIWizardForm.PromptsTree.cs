/*
 * Implements the prompt library tree of the AI wizard form and sends the chosen prompt to the AI
 * provider. Prompts and folders in the user group are stored as elements of the user XML document,
 * and every add, edit, rename, remove and move changes that XML, saves it, and then updates the
 * tree node to match. Nodes under the predefined group can only be activated, which copies their
 * text into PromptMemo. Running a prompt opens a new result tab, shows a progress splash over the
 * form, and receives streamed tokens through provider callbacks. Those tokens are buffered in
 * ResultText.Tag and rendered in batches.
 */
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Fields;
using DevExpress.XtraRichEdit.Model;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Properties;
using telteZo.Resources.Modules.AIWizard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace telteZo.Modules.AIWizard
{
    public partial class AIWizardForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Creates a prompt element and files it under the folder chosen from the focused node. If
        /// the focused node is under the predefined group, the prompt goes to the user group root.
        /// If it is a prompt, the prompt goes to its parent folder. Otherwise it goes into the
        /// focused folder itself. The XML is saved before the tree node is built, so the tree only
        /// shows what was stored.
        /// </summary>
        private void AddCustomPromptItem(string name, string prompt)
        {
            XmlElement item = userAIWizardXml.CreateElement("prompt");
            item.SetAttributeInCurrentCulture("name", name);
            item.SetAttributeInCurrentCulture("prompt", prompt);
            var currentNode = PromptsTree.FocusedNode;
            var promptItem = currentNode[PromptItemColumn] as PromptTreeItem;

            TreeListNode folderNode;
            // promptItem is reassigned in the first two branches so that the XML parent comes from
            // the target folder and not from the focused node.
            if (currentNode.RootNode == predefinedPromptsGroupNode)
            {
                folderNode = userPromptsGroupNode;
                promptItem = folderNode[PromptItemColumn] as PromptTreeItem;
            }
            else if (promptItem.IsPrompt)
            {
                folderNode = currentNode.ParentNode;
                promptItem = folderNode[PromptItemColumn] as PromptTreeItem;
            }
            else
            {
                folderNode = currentNode;
            }

            // An item without its own element, such as the user group root, falls back to the
            // /rendavo/prompts element of the document.
            XmlElement promptsXmlElement = promptItem?.XmlPromptElement ?? (XmlElement)userAIWizardXml.DocumentElement?.SelectSingleNode("/rendavo/prompts");
            // The new element is appended, so it becomes the last child of the folder in the saved
            // document.
            promptsXmlElement.AppendChild(item);
            userAIWizardXml.Save();

            TreeListNode promptNode = AddPrompt(folderNode, item);
            folderNode.Expanded = true;

            // Clearing the multi-selection before moving focus leaves only the new prompt
            // selected.
            PromptsTree.Selection.Clear();
            PromptsTree.FocusedNode = promptNode;
        }

        private void PromptsEditPromptButton_Click(object sender, EventArgs e)
        {
            PromptsTreeEditPromptItem();
        }

        /// <summary>
        /// Opens the edit dialog filled with the focused prompt's name and text. Nothing changes if
        /// the dialog is cancelled. On OK, the trimmed values are written back to the item, the
        /// node is redrawn, and the user document is saved.
        /// </summary>
        private void PromptsTreeEditPromptItem()
        {
            TreeListNode currentNode = PromptsTree.FocusedNode;

            var promptItem = currentNode[PromptItemColumn] as PromptTreeItem;
            if (promptItem == null)
            {
                return;
            }

            using (EditPromptForm frm = new EditPromptForm(EditPromptForm.EditMode.Change))
            {
                frm.ListEntryText = promptItem.Name;
                frm.PromptText = promptItem.Prompt;

                if (frm.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
                {
                    promptItem.Name = frm.ListEntryText.Trim();
                    promptItem.Prompt = frm.PromptText.Trim();
                    PromptsTree.RefreshNode(currentNode);
                    userAIWizardXml.Save();
                }
            }
        }

        private void PromptsRemoveButton_Click(object sender, EventArgs e)
        {
            PromptsTreeRemoveItem();
        }

        /// <summary>
        /// Deletes the focused folder or prompt from both the XML and the tree. Folders take their
        /// whole subtree with them, so they need confirmation from a warning dialog whose default
        /// button is Cancel. Prompts are removed at once.
        /// </summary>
        private void PromptsTreeRemoveItem()
        {
            TreeListNode currentNode = PromptsTree.FocusedNode;

            var promptItem = currentNode[PromptItemColumn] as PromptTreeItem;

            bool isRemoveConfirmed = false;
            if (promptItem.IsFolder)
            {
                using (telteZo.Forms.Message frm = new telteZo.Forms.Message(resources.GetString("DeletePromptsDialog_Text"), resources.GetString("DeletePromptsDialog_Caption"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, null, false, false))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    if (frm.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
                    {
                        isRemoveConfirmed = true;
                    }
                }
            }
            else
            {
                isRemoveConfirmed = true;
            }

            if (isRemoveConfirmed)
            {
                var xmlNode = promptItem?.XmlPromptElement ?? (XmlElement)userAIWizardXml.DocumentElement?.SelectSingleNode("/rendavo/prompts");
                // The element is detached through its parent, and the file is saved before the
                // tree node is removed, so the tree never shows a node whose data is still on
                // disk.
                xmlNode.ParentNode.RemoveChild(xmlNode);
                userAIWizardXml.Save();

                currentNode.Remove();
            }
        }

        private void PromptsActivateButton_Click(object sender, EventArgs e)
        {
            PromptsTreeActivatePromptItem();
        }

        /// <summary>
        /// Copies the focused prompt's text into PromptMemo, replacing whatever was typed there.
        /// Folders and group roots are ignored.
        /// </summary>
        private void PromptsTreeActivatePromptItem()
        {
            TreeListNode currentNode = PromptsTree.FocusedNode;

            PromptTreeItem promptItem = null;
            // With no focused node, reading the cell throws. The empty catch turns that case into
            // a null item and an early return.
            try
            {
                promptItem = currentNode[PromptItemColumn] as PromptTreeItem;
            }
            catch { }
            if (promptItem == null)
            {
                return;
            }

            if (promptItem.IsPrompt)
            {
                PromptMemo.Text = promptItem.Prompt;
            }
        }

        private void PromptsTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Shows only the actions that apply to the focused node. Editing actions require the node
        /// to sit under the user prompts group. Activate is shown for any prompt, predefined or
        /// not.
        /// </summary>
        private void UpdateButtons()
        {
            TreeListNode currentNode = PromptsTree.FocusedNode;

            PromptTreeItem promptItem = null;
            try
            {
                promptItem = currentNode[PromptItemColumn] as PromptTreeItem;
            }
            catch { }
            // No focused item hides the whole actions panel and disables saving the memo as a
            // prompt.
            if (promptItem == null)
            {
                ActionsPanel.Visible = false;
                AddToPromptsButton.Enabled = false;
                return;
            }

            // True only when the focused node sits under the user prompts group, whatever the
            // variable's name says.
            bool isPredefinedPromptsNode = currentNode.RootNode == userPromptsGroupNode;

            // The layout is suspended while six buttons change visibility, so the panel arranges
            // itself once at ResumeLayout.
            ActionsPanel.SuspendLayout();
            ActionsPanel.Visible = true;

            // For example, a focused user folder shows add folder, rename, add prompt and remove.
            // A user prompt shows edit, remove and activate. A predefined prompt shows only
            // activate.
            PromptsAddFolderButton.Visible = isPredefinedPromptsNode && (promptItem.IsUsersPromptsGroup || promptItem.IsFolder);
            PromptsRenameFolderButton.Visible = isPredefinedPromptsNode && (promptItem.IsFolder);
            PromptsAddPromptButton.Visible = isPredefinedPromptsNode && (promptItem.IsUsersPromptsGroup || promptItem.IsFolder);
            PromptsEditPromptButton.Visible = isPredefinedPromptsNode && (promptItem.IsPrompt);
            PromptsRemoveButton.Visible = isPredefinedPromptsNode && (promptItem.IsFolder || promptItem.IsPrompt);
            PromptsActivatePromptButton.Visible = promptItem.IsPrompt;

            ActionsPanel.ResumeLayout();
            // Adding to prompts needs non-blank memo text. Text that is only whitespace counts as
            // empty.
            AddToPromptsButton.Enabled = PromptMemo.Text.Trim().Length > 0;
        }

        /// <summary>
        /// Implements slow-click rename. After a delay of one double-click interval, the method
        /// checks whether PromptsTree_DoubleClick fired meanwhile. If it did, the flag is consumed
        /// and this click is dropped. Otherwise a second single click on the same user folder or
        /// prompt opens the in-place editor.
        /// </summary>
        private async void PromptsTree_Click(object sender, EventArgs e)
        {
            await Task.Delay(SystemInformation.DoubleClickTime);

            if (doubleClickOccurred)
            {
                doubleClickOccurred = false;
                return;
            }

            this.InvokeIfRequired(new MethodInvoker(() =>
            {
                // The hit test uses the current cursor position, not the position at click time,
                // because the handler runs after the delay.
                TreeListNode hitTreeListNode = PromptsTree.CalcHitInfo(PromptsTree.PointToClient(Cursor.Position)).Node;

                if (hitTreeListNode != null)
                {
                    if (hitTreeListNode.Level > 0)
                    {
                        if (hitTreeListNode.RootNode == userPromptsGroupNode)
                        {
                            if (hitTreeListNode == lastTreeClickNode)
                            {
                                if (PromptsTree.ActiveEditor == null)
                                {
                                    var promptItem = hitTreeListNode[PromptItemColumn] as PromptTreeItem;
                                    if (promptItem != null)
                                    {
                                        if (promptItem.IsFolder || promptItem.IsPrompt)
                                        {
                                            // For example, with a 500 ms double-click time, clicks
                                            // 300 ms apart on one node do not open the editor,
                                            // while clicks 800 ms apart do.
                                            if ((DateTime.Now - lastTreeClick).TotalMilliseconds > SystemInformation.DoubleClickTime)
                                            {
                                                // Editing is enabled only here and turned off again
                                                // in PromptsTree_HiddenEditor, so ordinary clicks
                                                // never start an edit.
                                                PromptsTree.OptionsBehavior.Editable = true;
                                                PromptsTree.ShowEditor();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The clicked node and time are recorded on every click, including ones that hit
                // nothing, so the next click is compared against this one.
                lastTreeClickNode = hitTreeListNode;
                lastTreeClick = DateTime.Now;
            }));
        }

        /// <summary>
        /// Blocks editing of root nodes. For other nodes, keeps the node's PromptTreeItem so
        /// PromptsTree_HiddenEditor can restore it after the editor has written plain text into the
        /// cell.
        /// </summary>
        private void PromptsTree_ShowingEditor(object sender, CancelEventArgs e)
        {
            currentPromptTreeItem = null;

            TreeListNode currentNode = PromptsTree.FocusedNode;
            if (currentNode == null || currentNode.Level == 0)
            {
                e.Cancel = true;
                return;
            }

            var promptItem = currentNode[PromptItemColumn] as PromptTreeItem;
            if (promptItem != null)
            {
                currentPromptTreeItem = promptItem;
            }
        }

        /// <summary>
        /// Finishes an in-place rename. The editor leaves the typed string in the cell. That string
        /// is read, the saved PromptTreeItem is put back into the cell, and the name is updated
        /// only when the text is not blank.
        /// </summary>
        private void PromptsTree_HiddenEditor(object sender, EventArgs e)
        {
            try
            {
                PromptsTree.OptionsBehavior.Editable = false;
                // Resetting lastTreeClickNode means the next click on the same node counts as a
                // first click and does not reopen the editor.
                lastTreeClickNode = null;
                TreeListNode currentNode = PromptsTree.FocusedNode;
                var newPromptTreeItem = currentNode[PromptItemColumn] as string;
                currentNode[PromptItemColumn] = currentPromptTreeItem;
                // For example, renaming a folder to "   " restores the item with its old name and
                // skips the save.
                if (string.IsNullOrWhiteSpace(newPromptTreeItem))
                {
                    return;
                }

                currentPromptTreeItem.Name = newPromptTreeItem;
                userAIWizardXml.Save();
            }
            finally
            {
                // The stored item is cleared in every path, so a later edit cannot reuse a stale
                // reference.
                currentPromptTreeItem = null;
            }
        }

        /// <summary>
        /// Sets the flag that the delayed PromptsTree_Click checks, so a double-click activates the
        /// prompt without also starting a rename.
        /// </summary>
        private void PromptsTree_DoubleClick(object sender, EventArgs e)
        {
            doubleClickOccurred = true;

            PromptsTreeActivatePromptItem();
        }

        /// <summary>
        /// Builds the context menu each time from the right-clicked node. The node and column are
        /// focused first, so the shared PromptsTreeEditPromptItem, PromptsTreeRemoveItem and
        /// related methods act on the clicked row.
        /// </summary>
        private void PromptsTree_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            var tree = (DevExpress.XtraTreeList.TreeList)sender;

            var hi = tree.CalcHitInfo(e.Location);
            if (!hi.InRowCell || hi.Node == null)
            {
                return;
            }

            tree.FocusedNode = hi.Node;
            tree.FocusedColumn = hi.Column;

            var promptItem = hi.Node[PromptItemColumn] as PromptTreeItem;
            bool isUsersPromptsNode = hi.Node.RootNode == userPromptsGroupNode;

            PromptsPopupMenu.BeginUpdate();
            try
            {
                PromptsPopupMenu.ClearLinks();

                if (isUsersPromptsNode && promptItem.IsFolder)
                {
                    PromptsPopupMenu.AddItem(PromptsRenameFolderPopupButton);
                }

                if (isUsersPromptsNode && promptItem.IsPrompt)
                {
                    PromptsPopupMenu.AddItem(PromptsEditPromptPopupButton);
                }

                if (isUsersPromptsNode)
                {
                    if (promptItem.IsFolder || promptItem.IsPrompt)
                    {
                        PromptsPopupMenu.AddItem(PromptsRemovePopupButton);
                    }
                }

                // Activate, and then add folder, start a new separator group only when items come
                // before them. For example, a predefined prompt gets a single Activate item with
                // no separator line.
                BarItemLink link;
                if (promptItem.IsPrompt)
                {
                    link = PromptsPopupMenu.AddItem(PromptsActivatePromptPopupButton);
                    if (PromptsPopupMenu.ItemLinks.Count > 1)
                    {
                        link.BeginGroup = true;
                    }
                }

                if (isUsersPromptsNode)
                {
                    if (promptItem.IsUsersPromptsGroup || promptItem.IsFolder)
                    {
                        link = PromptsPopupMenu.AddItem(PromptsAddFolderPopupButton);
                        if (PromptsPopupMenu.ItemLinks.Count > 1)
                        {
                            link.BeginGroup = true;
                        }
                    }
                }

                if (isUsersPromptsNode)
                {
                    if (promptItem.IsUsersPromptsGroup || promptItem.IsFolder)
                    {
                        PromptsPopupMenu.AddItem(PromptsAddPromptPopupButton);
                    }
                }
            }
            finally
            {
                PromptsPopupMenu.EndUpdate();
            }

            // An empty menu, such as for the predefined group root, is not shown at all.
            if (PromptsPopupMenu.ItemLinks.Count > 0)
            {
                PromptsPopupMenu.ShowPopup(tree.PointToScreen(e.Location));
            }
        }

        private void PromptsAddFolderPopupButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            PromptsTreeAddFolderItem();
        }

        private void PromptsRenameFolderPopupButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            PromptsTreeRenameFolderItem();
        }

        private void PromptsAddPromptPopupButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            PromptsTreeAddPromptItem();
        }

        private void PromptsEditPromptPopupButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            PromptsTreeEditPromptItem();
        }

        private void PromptsRemovePopoupButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            PromptsTreeRemoveItem();
        }

        private void PromptsActivatePromptPopupButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            PromptsTreeActivatePromptItem();
        }

        /// <summary>
        /// Remembers the hit info from mouse-down, because the drag start point and node come from
        /// this press and not from later moves.
        /// </summary>
        private void PromptsTree_MouseDown(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hi = PromptsTree.CalcHitInfo(e.Location);
            if (hi.Node != null)
            {
                treeDragItemHitInfo = hi;
            }
            else
            {
                treeDragItemHitInfo = null;
            }
        }

        /// <summary>
        /// Starts dragging a user folder or prompt once the left button is held with no modifier
        /// keys and the mouse has left the system drag rectangle. Root nodes never start a drag.
        /// </summary>
        private void PromptsTree_MouseMove(object sender, MouseEventArgs e)
        {
            var tree = (DevExpress.XtraTreeList.TreeList)sender;
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (Control.ModifierKeys != Keys.None)
            {
                return;
            }

            if (treeDragItemHitInfo == null)
            {
                return;
            }

            if (treeDragItemHitInfo.Node == null)
            {
                return;
            }

            if (treeDragItemHitInfo.Node.Level == 0)
            {
                return;
            }

            Size dragSize = SystemInformation.DragSize;

            // The rectangle is centred on the press point. With a 4x4 drag size and a press at
            // (100,50), it covers x 98 to 101 and y 48 to 51, so moving to x 102 starts the drag.
            Rectangle dragRect = new Rectangle(new Point(treeDragItemHitInfo.MousePoint.X - dragSize.Width / 2, treeDragItemHitInfo.MousePoint.Y - dragSize.Height / 2), dragSize);
            if (dragRect.Contains(e.Location))
            {
                return;
            }            

            var promptItem = treeDragItemHitInfo.Node[PromptItemColumn] as PromptTreeItem;
            if (treeDragItemHitInfo.Node.RootNode == userPromptsGroupNode && promptItem != null)
            {
                if (promptItem.IsFolder || promptItem.IsPrompt)
                {
                    // The TreeListNode itself is the drag data. PromptsTree_DragOver and
                    // PromptsTree_DragDrop read it back by that type.
                    tree.DoDragDrop(treeDragItemHitInfo.Node, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Accepts the drag only when it enters over a user folder or prompt row. Other targets are
        /// refused until PromptsTree_DragOver decides again.
        /// </summary>
        private void PromptsTree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            var tree = (DevExpress.XtraTreeList.TreeList)sender;
            var hi = tree.CalcHitInfo(tree.PointToClient(new Point(e.X, e.Y)));

            if (!hi.InRowCell || hi.Node == null)
            {
                return;
            }

            var promptItem = hi.Node[PromptItemColumn] as PromptTreeItem;
            if (hi.Node.RootNode == userPromptsGroupNode)
            {
                if (promptItem.IsFolder || promptItem.IsPrompt)
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Decides, at each mouse position, whether a drop is allowed. The target must be a user
        /// folder, prompt or the user group root. The dragged node must be a user folder or prompt.
        /// A folder cannot be dropped into its own subtree. When allowed, the insert arrow is
        /// updated for the target type.
        /// </summary>
        private void PromptsTree_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            var tree = (DevExpress.XtraTreeList.TreeList)sender;
            var hi = tree.CalcHitInfo(tree.PointToClient(new Point(e.X, e.Y)));

            var dragTargetNode = hi.Node;
            if (!hi.InRowCell || dragTargetNode == null)
            {
                return;
            }

            var targetPromptItem = dragTargetNode[PromptItemColumn] as PromptTreeItem;
            if (dragTargetNode.RootNode != userPromptsGroupNode || !(targetPromptItem.IsFolder || targetPromptItem.IsUsersPromptsGroup || targetPromptItem.IsPrompt))
            {
                return;
            }

            var draggedNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            if (draggedNode == null)
            {
                return;
            }

            var draggedPromptItem = draggedNode[PromptItemColumn] as PromptTreeItem;
            if (draggedPromptItem == null)
            {
                return;
            }

            if (draggedNode.RootNode != userPromptsGroupNode || !(draggedPromptItem.IsFolder || draggedPromptItem.IsPrompt))
            {
                return;
            }

            // Without this check, a folder could be moved under one of its own children, which
            // would cut its subtree off from the tree.
            if (IsAncestor(draggedNode, dragTargetNode))
            {
                return;
            }

            UpdateNodeDragImage(e, targetPromptItem.PromptTreeItemType);
            e.Effect = DragDropEffects.Move;
        }

        // Method to check if a node is an ancestor of another node
        bool IsAncestor(TreeListNode ancestor, TreeListNode descendant)
        {
            if (ancestor == null || descendant == null)
                return false;

            if (ancestor == descendant.ParentNode)
                return true;

            return IsAncestor(ancestor, descendant.ParentNode);
        }

        /// <summary>
        /// Moves a dragged user item after the user confirms. The insert position comes from where
        /// the cursor sits within the target row. The XML element is detached and reinserted first,
        /// then the tree node is moved to the matching place, and the document is saved.
        /// </summary>
        private void PromptsTree_DragDrop(object sender, DragEventArgs e)
        {
            TreeListNode dragTargetNode = PromptsTree.CalcHitInfo(PromptsTree.PointToClient(new Point(e.X, e.Y))).Node;
            if (dragTargetNode == null)
            {
                return;
            }

            var targetPromptItem = dragTargetNode[PromptItemColumn] as PromptTreeItem;
            if (targetPromptItem == null)
            {
                return;
            }

            var draggedNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            if (draggedNode == null)
            {
                return;
            }

            var draggedPromptItem = draggedNode[PromptItemColumn] as PromptTreeItem;
            if (draggedPromptItem == null)
            {
                return;
            }

            var draggedXmlElement = draggedPromptItem.XmlPromptElement;
            if (draggedXmlElement == null)
            {
                return;
            }

            // The user group root has no element of its own, so its drops go into the
            // /rendavo/prompts element. Dropping an item on itself ends here.
            var dragTargetXmlElement = targetPromptItem.XmlPromptElement ?? (XmlElement)userAIWizardXml.DocumentElement?.SelectSingleNode("/rendavo/prompts");
            if (dragTargetXmlElement == null || dragTargetXmlElement == draggedXmlElement)
            {
                return;
            }

            if (DialogResult.No == UiHelpers.AskQuestion(string.Format(resources.GetString("DragDropTreeItemDialog_Prompt"), draggedPromptItem.Name), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question))
            {
                return;
            }

            using (var waitCursor = new WaitCursor(this))
            {
                ItemInsertPosition insertPositionHint = GetNodeDragInsertPosition(e.X, e.Y, targetPromptItem.PromptTreeItemType);
                draggedXmlElement.ParentNode.RemoveChild(draggedXmlElement);
                if (insertPositionHint == ItemInsertPosition.AsChild)
                {
                    // PrependChild makes the moved element the first child of the target folder in
                    // the XML.
                    dragTargetXmlElement.PrependChild(draggedXmlElement);
                    PromptsTree.MoveNode(draggedNode, dragTargetNode, true);
                }
                else if (insertPositionHint == ItemInsertPosition.Before)
                {
                    dragTargetXmlElement.ParentNode.InsertBefore(draggedXmlElement, dragTargetXmlElement);
                    // Before and After insert into the target's parent at the target's index, or
                    // one past it, in both the XML and the tree.
                    PromptsTree.MoveNode(draggedNode, dragTargetNode.ParentNode, true, PromptsTree.GetNodeIndex(dragTargetNode));
                }
                else if (insertPositionHint == ItemInsertPosition.After)
                {
                    dragTargetXmlElement.ParentNode.InsertAfter(draggedXmlElement, dragTargetXmlElement);
                    PromptsTree.MoveNode(draggedNode, dragTargetNode.ParentNode, true, PromptsTree.GetNodeIndex(dragTargetNode) + 1);
                }
                
                userAIWizardXml.Save();
            }
        }

        /// <summary>
        /// Shows the tree's drag arrow for the current insert position. It writes the position
        /// value into the non-public imageIndex field of the view's dragInfo by reflection, then
        /// calls the non-public InvalidateDragArrow to repaint it. The cast relies on the
        /// ItemInsertPosition values matching the arrow images.
        /// </summary>
        private void UpdateNodeDragImage(DragEventArgs e, PromptTreeItemType promptTreeItemType)
        {
            ItemInsertPosition insertPositionHint = GetNodeDragInsertPosition(e.X, e.Y, promptTreeItemType);
            PromptsTree.ViewInfo.GetType().GetField("dragInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PromptsTree.ViewInfo).GetType().GetField("imageIndex", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(PromptsTree.ViewInfo.GetType().GetField("dragInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PromptsTree.ViewInfo), (int)insertPositionHint);
            PromptsTree.GetType().GetMethod("InvalidateDragArrow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(PromptsTree, new object[] { });
        }

        /// <summary>
        /// Splits the row under the cursor into thirds: the top third means Before, the middle
        /// third AsChild, and the rest After. For example, with a 30-pixel row starting at y 100, y
        /// 105 gives Before, y 115 gives AsChild and y 125 gives After. Integer division makes the
        /// thirds uneven, so a 20-pixel row uses 6, 8 and 6 pixels.
        /// </summary>
        private ItemInsertPosition GetNodeDragInsertPosition(int x, int y, PromptTreeItemType promptTreeItemType)
        {
            System.Drawing.Point pt = PromptsTree.PointToClient(new Point(x, y));
            var rowInfo = PromptsTree.ViewInfo.GetRowInfoByPoint(pt);
            ItemInsertPosition result;
            var partition = rowInfo.Bounds.Height / 3;
            if (pt.Y < rowInfo.Bounds.Top + partition)
            {
                result = ItemInsertPosition.Before;
            }
            else if (pt.Y >= rowInfo.Bounds.Top + partition && pt.Y < rowInfo.Bounds.Bottom - partition)
            {
                result = ItemInsertPosition.AsChild;
            }
            else
            {
                result = ItemInsertPosition.After;
            }

            //prompt cannot be dropped as child
            if (promptTreeItemType == PromptTreeItemType.Prompt && result == ItemInsertPosition.AsChild)
            {
                // A prompt target turns AsChild into After. A group root target always gets
                // AsChild, because items are never placed beside the root.
                result = ItemInsertPosition.After;
            }
            else if (promptTreeItemType == PromptTreeItemType.UsersPromptsGroup)
            {
                result = ItemInsertPosition.AsChild;
            }

            return result;
        }

        /// <summary>
        /// Sets -1 in place of the tree's own choice of drag image. UpdateNodeDragImage sets the
        /// arrow instead.
        /// </summary>
        private void PromptsTree_CalcNodeDragImageIndex(object sender, DevExpress.XtraTreeList.CalcNodeDragImageIndexEventArgs e)
        {
            e.ImageIndex = -1;
        }

        /// <summary>
        /// Runs the current prompt with a fresh cancellation source, which the progress form also
        /// receives. A progress splash and an overlay over HorizontalSplit are shown for the whole
        /// call. Cancellation is only logged, while other failures are logged and shown. Both the
        /// splash and the overlay are closed in the finally block on every path.
        /// </summary>
        private async void ProcessPromptButton_Click(object sender, EventArgs e)
        {
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                AIChatProgressForm.CancellationTokenSource = cancellationTokenSource;

                // The splash is centred for a width of 530 at y 125. For example, with Left 200
                // and Width 1000, it is placed at x 435.
                Point location = new System.Drawing.Point(Left + (Width - 530) / 2, 125);
                SplashScreenManager.ShowForm(this, typeof(AIChatProgressForm), true, true, true, SplashFormStartPosition.Manual, location, ParentFormState.Unlocked);

                // Any overlay left from an earlier run is closed first, so only one overlay handle
                // is open at a time.
                if (overlayHandle != null)
                {
                    SplashScreenManager.CloseOverlayForm(overlayHandle);
                    overlayHandle = null;
                }
                overlayHandle = SplashScreenManager.ShowOverlayForm(HorizontalSplit, null, null, null, null, 1, null, new AIWizardForm.CustomOverlayPainter());

                await ProcessPromptAsync(cancellationTokenSource.Token);
            }
            catch (OperationCanceledException ex)
            {
                UiHelpers.LogError("User stopped chat completion process");
                UiHelpers.LogError(ex);
            }
            catch (Exception ex)
            {
                // The error is reported through BeginInvoke, so the message box opens after this
                // handler has finished its finally cleanup.
                BeginInvoke(new Action(() =>
                {
                    UiHelpers.LogError("Chat completion call failed!");
                    UiHelpers.LogError(ex);
                    UiHelpers.ShowError("Chat completion call failed!" + Environment.NewLine + ex.Message, FormLocation.NearCursor);
                }));
            }
            finally
            {
                SplashScreenManager.CloseForm();

                if (overlayHandle != null)
                {
                    SplashScreenManager.CloseOverlayForm(overlayHandle);
                    overlayHandle = null;
                }
            }
        }

        /// <summary>
        /// Builds a request from the visible options and the memo text, opens an empty result tab,
        /// waits for the provider's answer, and then replaces the streamed text with the final
        /// result. Options whose panels are hidden fall back to a temperature of 1 and empty
        /// reasoning and verbosity.
        /// </summary>
        private async Task ProcessPromptAsync(CancellationToken cancellationToken)
        {
            // The editor stores temperature times ten. For example, a value of 7 sends 0.7.
            float temperature = TemperaturePanel.Visible ? TemperatureEdit.Value / 10f : 1f;
            string reasoningEffort = ReasoningEffortPanel.Visible ? ReasoningEffortLookUp.EditValue?.ToString() ?? string.Empty : string.Empty;
            string verbosity = VerbosityPanel.Visible ? VerbosityLookUp.EditValue?.ToString() ?? string.Empty : string.Empty;
            string transformActionMaterial = SourceText.Visible ? (string)SourceText.Tag : "";
            // The source text's leading and trailing whitespace is kept, so the answer can be
            // wrapped in the same whitespace. For example, source " Hello\n" and answer "Hi" give
            // " Hi\n".
            string trailingWhiteSpaces = Helpers.GetTrailingWhiteSpaces(transformActionMaterial);
            string startingWhiteSpaces = Helpers.GetStartingWhiteSpaces(transformActionMaterial);
            // The source material is passed in the list argument of the request, even when it is
            // empty because SourceText is hidden.
            List<string> imagesBase64 = new List<string>() { transformActionMaterial };

            cancellationToken.ThrowIfCancellationRequested();
            var request = new AIWizardRequest(PromptMemo.Text, imagesBase64, temperature, 1, reasoningEffort, verbosity);
            // The tab and its call values must exist before AskAsync starts, because streamed
            // tokens are appended to ResultText.Tag through aiProvider_OnTokenReceived.
            AddResult(PromptMemo.Text, request, "");

            string result = Helpers.AddTrailingWhiteSpaces(Helpers.AddStartingWhiteSpaces((await aiProvider.AskAsync(request, cancellationToken)).FirstOrDefault(), startingWhiteSpaces), trailingWhiteSpaces);

            ReplaceResult(result);

            // Accepting is enabled only after a full answer. The flag then asks for a warning
            // before the scope changes.
            AcceptButton.Enabled = true;
            isScopeChangeWarningRequired = true;
        }

        /// <summary>
        /// Token callbacks may arrive off the UI thread. In that case the method re-posts itself
        /// through BeginInvoke, so AppendResult always runs on the form's thread.
        /// </summary>
        private void aiProvider_OnTokenReceived(string token)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(aiProvider_OnTokenReceived), token);
                return;
            }

            AppendResult(token);
        }

        /// <summary>
        /// Updates the progress splash text while the provider retries. Attempt 0 with a delay of 0
        /// restores the normal in-progress text. Any other pair shows the delayed message with the
        /// attempt and wait values filled in. Nothing happens once the splash is closed.
        /// </summary>
        private void aiProvider_OnIncrementalRetry(int attempt, int retryAfter)
        {
            if (SplashScreenManager.Default == null)
            {
                return;
            }

            var resources = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Modules.AIWizard.AIChatProgressForm));
            if (attempt == 0 && retryAfter == 0)
            {
                SplashScreenManager.Default.SetWaitFormCaption(resources.GetString("ChatInProgress_Text"));
                SplashScreenManager.Default.SetWaitFormDescription(resources.GetString("ChatInProgressDescription_Text"));
                // DoEvents lets the splash repaint the new text at once.
                Application.DoEvents();
                return;
            }

            SplashScreenManager.Default.SetWaitFormCaption(resources.GetString("ChatProcessingDelayedText_Text"));
            SplashScreenManager.Default.SetWaitFormDescription(string.Format(resources.GetString("ChatProcessingDelayedDescription_Text"), attempt, retryAfter));
            Application.DoEvents();
        }

        /// <summary>
        /// Starts a new result tab with an empty result and resets the token counter used for
        /// batched rendering. The call settings, including model and capability flags from the
        /// current client, are stored in ResultText.Tag, where AppendResult accumulates the
        /// streamed text.
        /// </summary>
        private void AddResult(string userPrompt, AIWizardRequest aiWizardRequest, string result)
        {
            tokenCount = 0;
            AddResultTab();

            ResultTextLabel.Text = userPrompt;
            
            var callValues = new AIWizardCallValues
            {
                UserPrompt = userPrompt,
                ModelDeploymentName = aiProvider.CurrentWizardClient.WizardSettings.ModelDeploymentName,
                ReasoningEffort = aiWizardRequest.ResoningEffort,
                SupportsReasoning = aiProvider.CurrentWizardClient.WizardSettings.SupportsReasoning,
                Verbosity = aiWizardRequest.Verbosity,
                SupportsVerbosity = aiProvider.CurrentWizardClient.WizardSettings.SupportsVerbosity,
                Temperature = aiWizardRequest.Temperature.ToString(),
                SupportsTemperature = aiProvider.CurrentWizardClient.WizardSettings.SupportsTemperature,
                Result = result
            };

            ResultText.HtmlText = result;
            ResultText.Tag = callValues;
            // The vertical scrollbar is hidden while the text is rendered in batches.
            ResultText.Options.VerticalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
        }

        /// <summary>
        /// Adds one streamed token to the text held in ResultText.Tag. The visible HTML is rebuilt
        /// only on every tenth token. For example, tokens 1 to 9 are only buffered, and the tenth
        /// renders all ten and scrolls. Tokens after the last multiple of ten stay only in the Tag
        /// until the next render.
        /// </summary>
        private void AppendResult(string result)
        {
            var callValues = (AIWizardCallValues)ResultText.Tag;
            callValues.Result += result;
            ResultText.Tag = callValues;

            tokenCount++;
            if (tokenCount % 10 == 0)
            {
                ResultText.HtmlText = callValues.Result;

                DocumentPosition end = ResultText?.Document?.Range?.End;
                if (end != null)
                {
                    // The caret is moved to the end of the document, and the scroll is posted so
                    // it runs after the new HTML has been laid out. This keeps the newest text
                    // near the bottom of the view.
                    ResultText.Document.CaretPosition = end;
                    ResultText.BeginInvoke(new Action(() =>
                    {
                        ResultText.ScrollToCaret(relativeVerticalPosition: 0.95f);
                    }));
                }
            }

            // DoEvents runs on every token, so the form keeps painting and responding while the
            // answer streams in.
            Application.DoEvents();
        }
    }
}
