/*
 * Supports the element browser form: it cuts scale-specific thumbnails out of a strip image,
 * reacts to the scaling, search and sort events of the element tree, manages team element
 * locations and their synchronisation, supplies tooltips for root nodes, adjusts the add-selection
 * panel and releases images on disposal. Team element actions go through TeamElementsCore and then
 * either resync the location or rebuild the tree with PopulateTree. Rebuilding recreates the tree
 * nodes, so focus is restored by matching the location Id. Scaling and search choices are written
 * to Settings before the view is refreshed.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;

#endregion

namespace telteZo.Modules.ElementWizard
{
    /// <summary>
    /// Przeglądarka elementów na prawy panel
    /// </summary>
    public partial class ElementWizardForm : XtraForm
    {
        /// <summary>
        /// Returns a new bitmap in each branch and leaves temp untouched. When the image carries
        /// EXIF tag 270 (image description), its ASCII value lists entries "scale:WxH" separated by
        /// '|', and the image is a strip of slices laid out left to right in that order. Example:
        /// with "100:120x90|150:180x135" and currentScaling 150, the first entry moves the offset
        /// to 120 and the second clones the rectangle (120, 0, 180, 135).
        /// </summary>
        private Bitmap GetThumb(Bitmap temp, int currentScaling)
        {
            // Pierwszym krokiem jest sprawdzenie czy miniatura posiada tag property item 270 przechowujący retrakcję
            Bitmap result = null;
            if (temp.PropertyItems.Any(i => i.Id == 270))
            {
                // Wczytujemy wszystkie retrakcję
                int currentOffset = 0;
                PropertyItem pi = temp.GetPropertyItem(270);
                // Each part is read with int.Parse, so an entry without ':' or 'x', or with
                // non-numeric text, throws instead of being skipped.
                List<string> scales = Encoding.ASCII.GetString(pi.Value).Split('|').ToList();
                for (int i = 0; i < scales.Count; i++)
                {
                    string[] data = scales[i].Split(':');
                    int thisScale = int.Parse(data[0]);
                    int[] size = data[1].Split('x').Select(s => int.Parse(s)).ToArray();
                    // An exact scale match is cut straight from the strip without resampling, and
                    // the loop ends there.
                    if (thisScale == currentScaling)
                    {
                        result = temp.Clone(new Rectangle(currentOffset, 0, size[0], size[1]), temp.PixelFormat);
                        break;
                    }
                    else if (i == (scales.Count - 1))
                    {
                        // Odczytujemy wielkość elementu z miniatury która jest obrazem w skali 1: 1 i przeliczamy
                        var width = size[0] * currentScaling / thisScale;
                        // If no entry matches, the last listed slice is cut from the strip and
                        // rescaled to the requested scaling. With integer
                        // math, 120x90 at scale 100 becomes 96x72 at scale 80. A result of zero
                        // width or height makes the Bitmap constructor throw.
                        var height = size[1] * currentScaling / thisScale;
                        result = new Bitmap(width, height);
                        using (Graphics g = Graphics.FromImage(result))
                        {
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g.DrawImage(temp, new Rectangle(0, 0, width, height), new Rectangle(currentOffset, 0, size[0], size[1]), GraphicsUnit.Pixel);
                            g.Flush();
                        }
                    }
                    // The offset advances by each slice's width, so the next entry's slice starts
                    // where this one ends.
                    currentOffset += size[0];
                }
            }
            else
            {
                // Without the tag, the whole image is copied as it is, whatever scaling was
                // requested.
                result = new Bitmap(temp);
            }
            return result;
        }

        #region Private Methods

        /// <summary>
        /// Metoda wywoływana przy zmianie skali, wymusza ponowne wyświetlenie przeglądarki z nowa zawartością
        /// </summary>
        /// <param name="sender">Obiekt wywołujący zdarzenie</param>
        /// <param name="e">Argumenty zdarzenia</param>
        private void ScalingTrackBar_EditValueChanged(object sender, EventArgs e)
        {
            // The label shows the computed CurrentScaling, but the setting stores only the
            // trackbar's offset from scalingTrackBarDefault, so a stored 0 means the default
            // position.
            ScalingLabel.Text = CurrentScaling + "%";
            UpdateGallery();
            Settings.Write("ElementWizardScaling", this.ScalingTrackBar.Value - scalingTrackBarDefault);
        }

        /// <summary>
        /// Czyszczenie filtra po frazie
        /// </summary>
        /// <param name="sender">Obiekt obsługujący zdarzenie</param>
        /// <param name="e">Argumenty zdarzenia</param>
        private void ClearFilterButton_Click(object sender, EventArgs e)
        {
            SearchEdit.Text = null;
        }

        private void SearchRangeEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is saved first, and the results are then recomputed with the new range.
            Settings.Write("ElementWizardSearchRange", SearchRangeEdit.SelectedIndex);
            UpdateSearchResults();
        }

        private void SearchModeEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode is persisted the same way as the range before the results are refreshed.
            Settings.Write("ElementWizardSearchMode", SearchModeEdit.SelectedIndex);
            UpdateSearchResults();
        }

        /// <summary>
        /// Comparison used by the tree when sorting. Root-level pairs stay equal, and the
        /// add-location node goes first. ElementWizard-type items keep their current positions
        /// unless sortFolders is set. Other item pairs compare by text, and any other case compares
        /// equal.
        /// </summary>
        private void ElementsTree_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Node1.ParentNode == null)
            {
                e.Result = 0;
                return;
            }
            // The add-location results of -1 and 1 ignore SortOrder, unlike the text comparison
            // below.
            if (e.Node1 == nTeamElementsAddLocation)
            {
                e.Result = -1;
                return;
            }
            if (e.Node2 == nTeamElementsAddLocation)
            {
                e.Result = 1;
                return;
            }

            // Only the first value's type is checked here; comparing the nodes' indexes keeps
            // their current order instead of sorting them.
            if (!sortFolders && e.NodeValue1 is ElementWizardTreeItem e1 && e1.ItemType == ItemType.ElementWizard)
            {
                e.Result = ElementsTree.GetNodeIndex(e.Node1).CompareTo(ElementsTree.GetNodeIndex(e.Node2));
                return;
            }

            if (e.NodeValue1 is ElementWizardTreeItem firstItem)
            {
                if (e.NodeValue2 is ElementWizardTreeItem secondItem)
                {
                    // string.CompareTo is culture-aware, and negating it flips the order for
                    // descending sort: "A" against "B" gives -1 ascending and 1 descending.
                    var result = firstItem.ToString().CompareTo(secondItem.ToString());
                    e.Result = e.SortOrder == SortOrder.Ascending ? result : -result;
                    return;
                }
            }

            e.Result = 0;
        }

        #region Team Elements

        /// <summary>
        /// focusedNode lets a caller restore the previous focus when TeamElementsCore returns no
        /// location.
        /// </summary>
        private void AddTeamElementsLocation(TreeListNode focusedNode = null)
        {
            TeamElementsLocation location = TeamElementsCore.AddTeamElementsLocation(this);
            if (location != null)
            {
                // The new node wraps the location's XML with ItemType.TeamElements, so later
                // handlers can reach the location through the tree item.
                nTeamElements.Nodes.Add(new object[] { new ElementWizardTreeItem(location.Xml, ItemType.TeamElements, location) });
                SyncTeamElementsLocation(location);
                // LastSyncSuccess is nullable, and auto-start is enabled only on an explicit true;
                // SyncTeamElementsLocation sets it to false on any failure.
                if (location.LastSyncSuccess == true) TeamElementsCore.SetTeamsyncAutoStart();
            }
            else if (focusedNode != null)
            {
                ElementsTree.FocusedNode = focusedNode;
                ElementsTree.SelectNode(ElementsTree.FocusedNode);
            }
        }

        private void AddTeamElementsButton_Click(object sender, EventArgs e)
        {
            AddTeamElementsLocation();
        }

        private void EditTeamElementsButton_Click(object sender, EventArgs e)
        {
            var item = GetItem();
            if (item is null) return;
            var location = item.TeamElementsLocation;
            if (location is null) return;
            // On true the location is resynchronised; on false the tree is rebuilt with
            // PopulateTree instead.
            if (TeamElementsCore.EditTeamElementsLocation(location))
            {
                SyncTeamElementsLocation(item.TeamElementsLocation);
            }
            else
            {
                PopulateTree(null);
            }
        }

        private void RemoveTeamElementsButton_Click(object sender, EventArgs e)
        {
            var item = GetItem();
            if (item is null) return;
            var location = item.TeamElementsLocation;
            if (location is null) return;
            // A locked location is refused before any confirmation. The dialog defaults to No
            // (Button2), so only an explicit Yes removes it.
            if (location.IsLocked())
            {
                UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"));
                return;
            }
            if (UiHelpers.AskQuestion(string.Format(Resources.GetString("RemoveTeamElements_Confirm"), location.Name),
                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, icon: MessageBoxIcon.Warning) != DialogResult.Yes) return;
            TeamElementsCore.RemoveTeamElementsLocation(location);
            // The node taken out of the tree is the focused one, and this happens only after
            // TeamElementsCore has removed the location.
            ElementsTree.FocusedNode.Remove();
        }

        private void SyncTeamElementsButton_Click(object sender, EventArgs e)
        {
            var item = GetItem();
            if (item is null) return;
            // The confirmation shows the name attribute of the item's XML rather than the
            // location's Name property.
            var location = item.Xml;
            if (UiHelpers.AskQuestion(string.Format(Resources.GetString("SyncTeamElements_Confirm"), location.GetAttribute("name")),
                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, icon: MessageBoxIcon.Question) != DialogResult.Yes) return;
            SyncTeamElementsLocation(item.TeamElementsLocation);
        }

        private void SyncTeamElementsLocation(TeamElementsLocation location)
        {
            using (var progress = new Progress(true)
            {
                Title = Resources.GetString("TeamElements_SyncProgress_Title"),
                Heading = string.Format(Resources.GetString("TeamElements_SyncProgress_Heading"), location.Name),
                Info = Resources.GetString("TeamElements_SyncProgress_Info")
            })
            {
                try
                {
                    // The sync runs with Sync(false) while the modal progress dialog is shown. A
                    // non-null value returned by ShowDialog is thrown through Throw, so failures
                    // inside the sync land in the catch below.
                    progress.ShowDialog(this, () =>
                    {
                        location.Sync(false);
                    })?.Throw();
                    PopulateTree(null);
                    // Rebuilding replaced the nodes, so the location's node is found again by Id;
                    // if none matches, focus falls back to the Team Elements root.
                    var node = nTeamElements.Nodes.FirstOrDefault(n => ((ElementWizardTreeItem)n[itemColumn]).TeamElementsLocation?.Id == location.Id) ?? nTeamElements;
                    ElementsTree.FocusedNode = node;
                    ElementsTree.SelectNode(node);
                    UiHelpers.ShowInformation(Resources.GetString("TeamElements_Sync_Success"));
                }
                catch (Exception ex)
                {
                    // Every exception from the try block, including one from rebuilding the tree,
                    // is logged and marks the sync as failed. A warning chosen by the exception's
                    // type is then shown, and types not listed get the generic error.
                    UiHelpers.LogError(ex);
                    location.LastSyncSuccess = false;
                    if (ex is LockedException)
                    {
                        UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"));
                    }
                    else if (ex is talraNex.Exceptions.ConnectionException)
                    {
                        UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), location.Provider.Location));
                    }
                    else if (ex is talraNex.Exceptions.FileNotFoundException)
                    {
                        UiHelpers.ShowWarning(Resources.GetString("TeamElements_FileNotFound_Warning"));
                    }
                    else if (ex is talraNex.Exceptions.BusyException)
                    {
                        UiHelpers.ShowWarning(Resources.GetString("TeamElements_Busy_Warning"));
                    }
                    else
                    {
                        UiHelpers.ShowError(Resources.GetString("TeamElements_Sync_Error"));
                    }

                }
            }
        }


        #endregion

        #region Tooltips

        private void ElementsTreeToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e == null) return;
            TreeList tree = e.SelectedControl as TreeList;
            if (tree == null) return;
            TreeListHitInfo hit = tree.CalcHitInfo(e.ControlMousePosition);
            // Only cells of root-level nodes get a hint; any other hit leaves e.Info unset, so no
            // tooltip appears.
            if (hit.HitInfoType != HitInfoType.Cell || hit.Node.Level != 0)
            {
                return;
            }
            var toolTipTitle = hit.Node.GetValue(0).ToString();
            string toolTip = "";
            // Roots are recognised by their displayed text, so only the exact captions "Team
            // Elements" and "My Elements" produce a tooltip, each with its own resource text and
            // image.
            if (toolTipTitle == "Team Elements")
            {
                toolTip = Resources.GetString("TeamElements_ToolTip");
                object info = new TreeListCellToolTipInfo(hit.Node, hit.Column, null);
                e.Info = new ToolTipControlInfo(info, toolTip);
                e.Info.ToolTipImage = telteZo.Resources.Modules.ElementWizard.ElementWizardForm.TeamElements;
            }
            else if (toolTipTitle == "My Elements")
            {
                toolTip = Resources.GetString("MyElements_ToolTip");
                object info = new TreeListCellToolTipInfo(hit.Node, hit.Column, null);
                e.Info = new ToolTipControlInfo(info, toolTip);
                e.Info.ToolTipImage = telteZo.Resources.Modules.ElementWizard.ElementWizardForm.MyElements;
            }
            else
            {
                return;
            }
            e.Info.Title = toolTipTitle;
            // With HideHintOnMouseMove off, the hint stays open while the pointer moves within the
            // cell.
            e.Info.HideHintOnMouseMove = false;
        }

        #endregion

        #region Add selection

        private void AddSelection_SlideRadio_CheckedChanged(object sender, EventArgs e)
        {
            // The header/footer option is visible only when the slide radio is checked and the
            // headerFooter flag allows it.
            AddSelection_HeaderFooterLabel.Visible = AddSelection_SlideRadio.Checked ? headerFooter : false;
            AddSelection_HeaderFooterEdit.Visible = AddSelection_SlideRadio.Checked ? headerFooter : false;
            // The name fields follow addSelectionType, not the checked radio. For shapes or slide,
            // the name is prefilled with firstSlideTitle, or with the default slide name when that
            // title is null, empty or whitespace.
            if (addSelectionType == SelectionType.Shapes || addSelectionType == SelectionType.Slide)
            {
                AddSelection_NameLabel.Visible = true;
                AddSelection_NameEdit.Visible = true;
                AddSelection_NameEdit.Text = string.IsNullOrWhiteSpace(firstSlideTitle) ? Resources.GetString("AddSelection_DefaultSlideName") : firstSlideTitle;
                AddSelection_NameEdit.Focus();
            }
            else
            {
                AddSelection_NameLabel.Visible = false;
                AddSelection_NameEdit.Visible = false;
            }
        }

        private void AddSelection_ShapeRadio_CheckedChanged(object sender, EventArgs e)
        {
            // The dark background option belongs to the shape choice only. Checking shape also
            // replaces any name typed earlier with the default shape name.
            AddSelection_DarkBackgroundCheck.Visible = AddSelection_ShapeRadio.Checked;
            if (AddSelection_ShapeRadio.Checked)
            {
                AddSelection_NameEdit.Text = Resources.GetString("AddSelection_DefaultShapeName");
                AddSelection_NameEdit.Focus();
            }
        }

        private void AddSelection_FlowLayoutPanel_Layout(object sender, LayoutEventArgs e)
        {
            foreach (Control radio in AddSelection_FlowLayoutPanel.Controls)
            {
                // Each child is stretched to the panel's width minus its horizontal margins, so in
                // the flow layout every radio fills its own row and they stack vertically.
                radio.Width = AddSelection_FlowLayoutPanel.Width - radio.Margin.Left - radio.Margin.Right;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Images are released only on an explicit dispose while the designer container exists.
            if (disposing && components != null)
            {
                // If any Dispose call throws, the rest of this block is skipped and the error is
                // logged, but components and the base form are still disposed.
                try
                {
                    foreach (IDisposable image in this.SelectImages.Images)
                    {
                        image.Dispose();
                    }
                    // Clearing the list after disposing each image keeps disposed images out of
                    // it.
                    this.SelectImages.Clear();

                    foreach (Bitmap cached in thumbsCache.Values)
                    {
                        cached.Dispose();
                    }
                    // Cached thumbnail bitmaps are disposed one by one, and the cache is then
                    // emptied so no disposed bitmap stays reachable through it.
                    thumbsCache.Clear();

                    // The button images are disposed explicitly along with the other images.
                    this.AddTeamElementsButton.Image.Dispose();
                    this.SyncTeamElementsButton.Image.Dispose();
                    this.EditTeamElementsButton.Image.Dispose();
                    this.RemoveTeamElementsButton.Image.Dispose();

                    this.CreateFolderButton.Image.Dispose();
                    this.AddSelectionButton.Image.Dispose();
                    this.AddPresentationButton.Image.Dispose();
                    this.AddPicturesButton.Image.Dispose();
                    this.RenameButton.Image.Dispose();
                    this.RemoveButton.Image.Dispose();
                    this.ExportButton.Image.Dispose();
                    this.ImportButton.Image.Dispose();
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion
    }
}
