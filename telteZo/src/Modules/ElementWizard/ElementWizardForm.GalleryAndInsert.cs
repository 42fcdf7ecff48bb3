/*
 * Builds and drives the element picker. Recursive walkers turn menu, group and team-location XML
 * into tree nodes that carry ElementWizardTreeItem values. Focusing a node refills the gallery
 * with that node's item and element descendants, or with the three search finding lists when there
 * is search text, and UpdateButtons then shows only the actions that fit the focused node and the
 * active mode. The OK button passes the checked gallery items' XML to Insert, which drops pending
 * items, checks team element files, picks a paste mode, and then pastes, replaces in the master or
 * converts. Convert pastes a slide, then copies title, notes and matching shape text between the
 * first selected slide and the slide before it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Alphaleonis.Win32.Filesystem;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Controls;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Modules.MasterWizard;
using telteZo.Resources;
using telteZo.Shortcuts;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Svg;

namespace telteZo.Modules.ElementWizard {
	public partial class ElementWizardForm : XtraForm {

		/// <summary>
		/// Walks the menu children of xElement depth first and adds one node for each visible menu.
		/// In convert mode only menus with a true convert attribute are kept, and a skipped menu
		/// drops its whole subtree because recursion happens only for added nodes. Focus goes to a
		/// tagged menu only while the focused node is null or at root level, so the first tagged
		/// menu reached wins. Because children are added before the tag check, a tagged descendant
		/// wins over its tagged ancestor.
		/// </summary>
		private void AddElementWizardXml(TreeListNode nParent, XmlElement xElement, List<string> tags) {
			foreach (XmlElement xChild in xElement.SelectNodes("menu")) {
				if (this.convertSlide && !FileHelpers.ParseBool(xChild.GetAttribute("convert"), false)) {
					continue;
				}
				if (FileHelpers.ParseBool(xChild.GetAttribute("hidden"), false)) {
					continue;
				}
				// Children are added before the expand and focus handling so that ExpandAll and
				// Collapse below act on a complete subtree.
				TreeListNode nMenu = nParent.Nodes.Add(new ElementWizardTreeItem(xChild, ItemType.ElementWizard));
				this.AddElementWizardXml(nMenu, xChild, tags);
				string expanded = xChild.GetAttribute("expanded");
				if (tags != null && tags.Contains(xChild.GetAttribute("id"))) {
					if (nMenu.TreeList.FocusedNode?.ParentNode == null) {
						nMenu.TreeList.FocusedNode = nMenu;
					}
					// A tagged menu with no expanded attribute is opened fully, then any
					// descendant marked expanded="0" is folded again, so tagging reveals the path
					// without overriding explicit collapses.
					if (expanded == "") {
						nMenu.ExpandAll();
						this.CollapseIfRequired(nMenu);
					}
				}
				// Explicit values still apply afterwards: "0" collapses, "1" opens one level and
				// "2" opens the whole subtree. Any other value leaves the node as it is.
				switch (expanded) {
					case "0": nMenu.Collapse(); break;
					case "1": nMenu.Expand(); break;
					case "2": nMenu.ExpandAll(); break;
				}
			}
		}

		/// <summary>
		/// Recurses through every descendant, including those under nodes it has just collapsed, so
		/// nested expanded="0" settings are honoured at all depths.
		/// </summary>
		private void CollapseIfRequired(TreeListNode nMenu) {
			if (nMenu[this.itemColumn] is ElementWizardTreeItem itemMenu && itemMenu.Xml.GetAttribute("expanded") == "0") {
				nMenu.Collapse();
			}
			foreach (TreeListNode nSubMenu in nMenu.Nodes) {
				this.CollapseIfRequired(nSubMenu);
			}
		}

		/// <summary>
		/// Only group elements become nodes, and unlike the element wizard menus they are not
		/// filtered for hidden or convert here.
		/// </summary>
		private void AddMyElementsXml(TreeListNode nParent, XmlElement xElement) {
			foreach(XmlElement xGroup in xElement.SelectNodes("group")) {
				TreeListNode nGroup = nParent.Nodes.Add(new ElementWizardTreeItem(xGroup, ItemType.MyElements));
				this.AddMyElementsXml(nGroup, xGroup);
			}
		}

		/// <summary>
		/// Every node in the subtree carries the same teamElementsLocation, which UpdateGallery
		/// uses at level 1 to read the whole location's XML.
		/// </summary>
		private void AddTeamElementsXml(TreeListNode nParent, TeamElementsLocation teamElementsLocation, XmlElement xElement) {
			foreach(XmlElement xChild in xElement.SelectNodes("menu")) {
				TreeListNode nChild = nParent.Nodes.Add(new ElementWizardTreeItem(xChild, ItemType.TeamElements, teamElementsLocation));
				this.AddTeamElementsXml(nChild, teamElementsLocation, xChild);
			}
		}
		private void CloseButton_Click(object sender, EventArgs e) {
			// A button without a dialog result acts as a back button: it returns to normal mode
			// and keeps the form open.
			if (CloseButton.DialogResult==DialogResult.None) {
				this.SwitchMode(normalModeConfig);
				return;
			}
			this.Close();
		}

		private void OkButton_Click(object sender, EventArgs e) {
			if (this.activeMode == this.normalModeConfig) {
				List<GalleryItem> gItems = this.ElementsGalleryControl.Gallery.GetCheckedItems();
				// Convert, slide background and replace-in-master each work on a single element,
				// so several checked items are refused with a message and nothing is inserted.
				if(gItems.Count>1) {
					if (this.convertSlide) {
						UiHelpers.ShowInformation(ElementWizardForm.Resources.GetString("Insert_ConvertSlideInvalidSelection"), FormLocation.NearCursor, false);
						return;
					}
					if (this.SlideBackgroundRadio.Visible && this.SlideBackgroundRadio.Checked) {
						UiHelpers.ShowInformation(ElementWizardForm.Resources.GetString("Insert_SlideBackgroundInvalidSelection"), FormLocation.NearCursor, false);
						return;
					}
					if (this.ReplaceInMasterRadio.Visible && this.ReplaceInMasterRadio.Checked) {
						UiHelpers.ShowInformation(ElementWizardForm.Resources.GetString("Insert_ReplaceInMasterInvalidSelection"), FormLocation.NearCursor, false);
						return;
					}
				}
				// The form closes only when Insert reports success; a refused or aborted insert
				// leaves it open for another choice.
				List<XmlElement> elements = gItems.Select(i => i.Tag as XmlElement).ToList();
				if (this.Insert(elements)) {
					this.Close();
				}
			} else if (this.activeMode == this.addModeConfig) {
				this.AddSelection();
			}
		}

		private void ElementsTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
			// With search text and a search range other than index 0, the search results are
			// refreshed for the new node. Otherwise range 0 clears the search box before the
			// gallery is rebuilt from the node.
			if (!String.IsNullOrWhiteSpace(this.SearchEdit.Text) && this.SearchRangeEdit.SelectedIndex!=0) {
				this.UpdateSearchResults();
			} else {
				if (this.SearchRangeEdit.SelectedIndex == 0) {
					this.SearchEdit.Text = null;
				}
				this.UpdateGallery();
			}
			// Stores the node that lost focus, not the new one.
			this.lastFocusedNode = e.OldNode;
		}

		/// <summary>
		/// Rebuilds the gallery between BeginUpdate and EndUpdate. The finally block always ends
		/// the update, refreshes the buttons and resets paste mode with an empty selection, even if
		/// loading throws.
		/// </summary>
		private void UpdateGallery() {
			try {
                // Drag-drop sorting is switched off first and turned back on below only for
                // editable sources.
                this.ElementsGalleryControl.AllowDragDropSort = false;
                this.ElementsGalleryControl.Gallery.BeginUpdate();
				this.ElementsGalleryControl.Gallery.Groups.Clear();
				// Thumbnail size is 160 by 90 after DPI zoom, scaled by CurrentScaling percent
				// with integer division. For example, if Zoom returned 160 and 90 and
				// CurrentScaling were 125, the size would be 200 by 112, since 11250 / 100 is
				// truncated.
				this.ElementsGalleryControl.Gallery.ImageSize = new Size(UiHelpers.Zoom(160, this.Handle) * this.CurrentScaling / 100, UiHelpers.Zoom(90, this.Handle) * this.CurrentScaling / 100);
				this.ElementsGalleryControl.Gallery.MaxItemWidth = this.ElementsGalleryControl.Gallery.ImageSize.Width;
				this.ElementsGalleryControl.Gallery.ScrollYPosition = 0;

				if (TagValuesLabel.Visible) {
					TagValuesLabel.Visible = false;
				}
				if (TagValuesEdit.Visible) {
					TagValuesEdit.Visible = false;
				}

				using (new WaitCursor(this)) {
					if (!String.IsNullOrWhiteSpace(this.SearchEdit.Text)) {
						// The element wizard findings open a fresh group and the other two lists
						// append into that group, so all matches appear together.
						this.UpdateGallery(this.elementWizardFindings);
						this.UpdateGallery(this.myElementsFindings, true);
						this.UpdateGallery(this.teamElementsFindings, true);
					} else {
						TreeListNode nMenu = ElementsTree.FocusedNode;
						ElementWizardTreeItem itemMenu = nMenu?[this.itemColumn] as ElementWizardTreeItem;
						if (itemMenu?.Xml != null) {
							// Drag sorting is allowed only when the mode permits edits and the
							// node is a My Elements node or, in admin mode, an element wizard
							// node.
							if (!this.activeMode.MakeGalleryReadOnly) {
								if (itemMenu.IsMyElements || (itemMenu.IsElementWizard && this.adminMode)) {
									this.ElementsGalleryControl.AllowDragDropSort = true;
								}
							}
							List<XmlElement> children;
							// Folder-only mode shows direct item and element children, and
							// otherwise all descendants are shown. A level-1 team elements node
							// reads the whole XML of its location rather than its own node.
							if (this.elementWizardCurrentFolderOnly) {
								children = itemMenu.Xml.SelectNodes("item|element").OfType<XmlElement>().ToList();
							} else if (itemMenu.IsTeamElements && nMenu.Level==1) {
								children = itemMenu.TeamElementsLocation.TeamElementsXml.SelectNodes(".//item|.//element").OfType<XmlElement>().ToList(); ;
							} else {
								children = itemMenu.Xml.SelectNodes(".//item|.//element").OfType<XmlElement>().ToList();
							}
							this.UpdateGallery(children);
						}
					}
				}
			} finally {
				this.UpdateButtons();
				this.ElementsGalleryControl.Gallery.EndUpdate();
				this.UpdatePasteMode(new List<GalleryItem>());
			}
		}

		private void UpdateButtons() {
			TreeListNode nMenu = this.ElementsTree.FocusedNode;
			// No actions are offered in convert mode or when no node is focused.
			if (this.convertSlide || nMenu == null) {
				this.ActionsPanel.Visible = false;
				return;
			}

			ElementWizardTreeItem itemMenu = null;
			try {
				// The column read is guarded, so any exception leaves itemMenu null and hides the
				// panel.
				itemMenu = nMenu[this.itemColumn] as ElementWizardTreeItem;
			} catch { }
			if (itemMenu==null) {
				this.ActionsPanel.Visible = false;
				return;
			}

			bool isMyElements = itemMenu.IsMyElements;
			// The team elements add-location node is not treated as team content, so none of the
			// team editing buttons apply to it.
			bool isTeamElements = itemMenu.IsTeamElements && nMenu != this.nTeamElementsAddLocation;
			bool isCustomization = isTeamElements && itemMenu.TeamElementsLocation != null ? itemMenu.TeamElementsLocation.IsCustomization : false;
			// When the gallery has focus on a team node, remove and rename can act on gallery
			// items even at folder level.
			bool controlHasFocus = isTeamElements && this.ElementsGalleryControl.ContainsFocus;
			bool isElementWizard = itemMenu.IsElementWizard && this.adminMode;
			// Editable nodes are any My Elements node, team nodes below the root, and element
			// wizard nodes in admin mode. Folder-or-root means level 0, or level 1 under team
			// elements, where adding selections or pictures is not offered.
			bool isEditable = isMyElements || (isTeamElements && nMenu.Level > 0) || isElementWizard;
			bool isFolderOrRoot = (isTeamElements && nMenu.Level == 1) || nMenu.Level == 0;

			this.ActionsPanel.SuspendLayout();
			this.ActionsPanel.Visible = true;
		
			this.CreateFolderButton.Visible = isEditable;
			this.AddSelectionButton.Visible = this.activeMode.AddSelectionButtonVisible && !isFolderOrRoot && isEditable;
			this.AddPresentationButton.Visible = this.activeMode.AddPresentationButtonVisible && isEditable;
			this.AddPicturesButton.Visible = this.activeMode.AddPicturesButtonVisible && !isFolderOrRoot && isEditable;
			// && binds tighter than ||, so this reads as (not folder and editable) or gallery
			// focus. For example, a level-1 team folder with the gallery focused still shows
			// Remove.
			this.RemoveButton.Visible = !isFolderOrRoot && isEditable || controlHasFocus;
			this.RenameButton.Visible = !isFolderOrRoot && isEditable || controlHasFocus;
            this.ExportButton.Visible = this.activeMode.ExportButtonVisible && isMyElements;
            this.ImportButton.Visible = this.activeMode.ImportButtonVisible && (isMyElements || (isTeamElements && nMenu.Level > 0));
			this.AddTeamElementsButton.Visible = this.activeMode.AddTeamElementsButtonVisible && isTeamElements && nMenu.Level <= 1;
			// Editing and removing a location apply only to a level-1 team node that is not a
			// customization location, and only while the gallery is not focused.
			this.EditTeamElementsButton.Visible = this.activeMode.EditTeamElementsButtonVisible && isTeamElements && nMenu.Level == 1 && !isCustomization && !controlHasFocus;
			this.RemoveTeamElementsButton.Visible = this.activeMode.RemoveTeamElementsButtonVisible && isTeamElements && nMenu.Level == 1 && !isCustomization && !controlHasFocus;
			this.SyncTeamElementsButton.Visible = this.activeMode.SyncTeamElementsButtonVisible && isTeamElements && (nMenu.Level == 1) && !controlHasFocus;

			this.ActionsPanel.ResumeLayout();

			// Outside add mode OK is always enabled; in add mode it needs an editable non-folder
			// node or gallery focus.
			this.OkButton.Enabled = this.activeMode != this.addModeConfig || !isFolderOrRoot && isEditable || controlHasFocus;
		}

		/// <summary>
		/// Clears the existing groups, then fills the gallery with every element and item
		/// descendant of xMenu.
		/// </summary>
		private void UpdateGallery(XmlElement xMenu) {
			this.ElementsGalleryControl.Gallery.Groups.Clear();
			List<XmlElement> children = xMenu.SelectNodes(".//element|.//item").OfType<XmlElement>().ToList();
			this.UpdateGallery(children);
		}

		/// <summary>
		/// A null or empty list adds nothing, not even an empty group. With append, items join the
		/// first existing group; otherwise a new group is added after any existing ones.
		/// </summary>
		private void UpdateGallery(List<XmlElement> xChildren, bool append = false) {
			if (xChildren != null && xChildren.Count > 0) {
				GalleryItemGroup mainGroup = null;
				if(append && this.ElementsGalleryControl.Gallery.Groups.Count>0) {
					mainGroup = this.ElementsGalleryControl.Gallery.Groups[0];
				}
				if (mainGroup == null) {
					mainGroup = new GalleryItemGroup();
					this.ElementsGalleryControl.Gallery.Groups.Add(mainGroup);
				}
				foreach (XmlElement xChild in xChildren) {
					// Uses the same convert and hidden filters as the menu tree, so a convert-mode
					// gallery lists only convertible items.
					if (this.convertSlide && !FileHelpers.ParseBool(xChild.GetAttribute("convert"), false)) {
						continue;
					}
					if (FileHelpers.ParseBool(xChild.GetAttribute("hidden"), false)) {
						continue;
					}
					string name = XmlHelpers.GetAttributeInCurrentCulture(xChild, "name");
					string description = XmlHelpers.GetAttributeInCurrentCulture(xChild, "description");
					string hint = XmlHelpers.GetAttributeInCurrentCulture(xChild, "hint");
					GalleryItem gItem = new GalleryItem(null, name, description);
					// The XML element is kept in Tag, and OkButton_Click reads it back to build
					// the insert list.
					gItem.Tag = xChild;
					// Pending items are listed but disabled, and Insert drops them again in case
					// they are checked.
					if (xChild.HasAttribute("pending")) {
						gItem.Enabled = false;
					}
					// The tooltip has the name as its title, then the description and an italic
					// hint, each added only when it has non-blank text.
					SuperToolTip gItemTip = new SuperToolTip();
					gItemTip.Items.AddTitle(name);
					if (!String.IsNullOrWhiteSpace(description)) {
						gItemTip.Items.Add(description);
					}
					if (!String.IsNullOrWhiteSpace(hint)) {
						ToolTipItem hintItem = gItemTip.Items.Add(hint);
						hintItem.Font = new System.Drawing.Font(hintItem.Font, FontStyle.Italic);
					}
					gItem.SuperTip = gItemTip;
					mainGroup.Items.Add(gItem);
				}
			}
		}

		/// <summary>
		/// Returns true when the elements were converted or handed on for pasting. Returns false
		/// when nothing was left, an insert was already running, or team element files were
		/// missing. The inserting flag blocks reentrant calls and is always cleared in the finally
		/// block.
		/// </summary>
		bool Insert(List<XmlElement> xElements) {
			// Remove pending elements
			for (int j = xElements.Count - 1; j >= 0; j--) {
				// Walking backwards keeps the indexes valid while removing.
				if (xElements[j].HasAttribute("pending")) { xElements.RemoveAt(j); }
			}
			if (this.inserting || xElements == null || xElements.Count == 0) {
				return false;
			}
			this.inserting = true;
			try {
				// Check for erroneous team elements references (and sync if necessary)
				if (this.CheckTeamElementItems(xElements)) { return false; }

				// Convert slide
				if (this.convertSlide) {
					// Convert mode returns straight after converting, with no paste mode or layout
					// checks.
					this.Convert(xElements);
					return true;
				}

				// Determine paste mode
				bool shiftDown = ShortcutManager.ShiftDown;
				bool ctrlDown = ShortcutManager.CtrlDown;
				// Shift forces paste element and Ctrl forces insert slide, each only when that
				// radio is visible and enabled. Otherwise the first visible checked radio decides,
				// and InsertSlide is the default when none applies.
				PasteMode pasteMode = PasteMode.InsertSlide;
				if (this.PasteElementRadio.Visible && this.PasteElementRadio.Enabled && shiftDown) {
					pasteMode = PasteMode.PasteElement;
				} else if (this.InsertSlideRadio.Visible && this.InsertSlideRadio.Enabled && ctrlDown) {
					pasteMode = PasteMode.InsertSlide;
				} else if (this.PasteElementRadio.Visible && this.PasteElementRadio.Checked) {
					pasteMode = PasteMode.PasteElement;
				} else if (this.InsertSlideRadio.Visible && this.InsertSlideRadio.Checked) {
					pasteMode = PasteMode.InsertSlide;
				} else if (this.ReplaceInMasterRadio.Visible && this.ReplaceInMasterRadio.Checked) {
					pasteMode = PasteMode.ReplaceInMaster;
				} else if (this.SlideBackgroundRadio.Visible && this.SlideBackgroundRadio.Checked) {
					pasteMode = PasteMode.SlideBackground;
				}

				// Remove layout-incompatible elements
				int items = xElements.Count;
				int mismatches = 0;
				// Only in insert-slide mode, an element whose trimmed layoutId differs from the
				// current layout id is removed; a blank id on either side counts as a match.
				// Walking backwards keeps the indexes valid.
				for (int i = xElements.Count - 1; i >= 0; i--) {
					XmlElement xItem = xElements[i];
					if (pasteMode == PasteMode.InsertSlide && xItem.HasAttribute("layoutId")) {
						string itemLayoutId = xItem.GetAttribute("layoutId").Trim();
						string currentLayoutId = StyleManager.GetLayoutId().Trim();
						if (!String.IsNullOrEmpty(itemLayoutId) && !String.IsNullOrEmpty(currentLayoutId) && itemLayoutId != currentLayoutId) {
							xElements.RemoveAt(i);
							mismatches++;
						}
					} 
				}
				// The message depends on the result: one item that mismatched, all items
				// mismatched, or a count. For example, 2 of 5 removed passes 2, 5 and the layout
				// name, and "???" is shown when no current layout is found.
				if (mismatches > 0) {
					Layout currentLayout = StyleManager.GetLayout();
					string currentLayoutName = currentLayout != null ? currentLayout.Name : "???";
					if (items == 1 && mismatches == 1) {
						UiHelpers.ShowInformation(String.Format(Resources.GetString("Insert_LayoutIdMismatch_Single"), currentLayoutName), FormLocation.NearCursor, false);
					} else if (items == mismatches) {
						UiHelpers.ShowInformation(String.Format(Resources.GetString("Insert_LayoutIdMismatch_All"), currentLayoutName), FormLocation.NearCursor, false);
					} else {
						UiHelpers.ShowInformation(String.Format(Resources.GetString("Insert_LayoutIdMismatch"), mismatches, items, currentLayoutName), FormLocation.NearCursor, false);
					}
				}

				// Insert or paste elements
				if (pasteMode == PasteMode.ReplaceInMaster) {
					// Replacing in the master uses only the first element; OkButton_Click refuses
					// several checked items in this mode.
					MasterWizard.MasterWizard.InsertItem(xElements.First());
				} else {
					ElementWizard.PasteElements(xElements, pasteMode);
				}
				return true;
			} finally {
				this.inserting = false;
			}
		}

		/// <summary>
		/// Returns true if any team element points to a file that does not exist. Each such element
		/// shows its own warning and syncs its own location, so several missing files from one
		/// location repeat the warning and the sync.
		/// </summary>
		private bool CheckTeamElementItems(List<XmlElement> xElements) {
			bool isNotFound = false; 
			foreach (XmlElement xElement in xElements) {
				if (GetItemType(xElement) == ItemType.TeamElements && !File.Exists(TeamElementsCore.GetFullPath(xElement))) {
					UiHelpers.ShowWarning(ElementWizardForm.Resources.GetString("TeamElements_FileNotFound_Warning"), FormLocation.NearCursor);
					isNotFound = true;
					this.SyncTeamElementsLocation(TeamElementsCore.GetTeamElementsLocation(xElement));
				}
			}
			return isNotFound;
		}

		private void Convert(List<XmlElement> xElements) {
			// A new slide is inserted first, and the steps below then read the first selected
			// slide and the slide just before it.
			ElementWizard.PasteElements(xElements, PasteMode.InsertSlide);

			Microsoft.Office.Interop.PowerPoint.Presentation pptPresentation = null;
			Microsoft.Office.Interop.PowerPoint.Slides pptSlides = null;
			Microsoft.Office.Interop.PowerPoint.DocumentWindow pptWindow = null;
			Microsoft.Office.Interop.PowerPoint.Selection pptSelection = null;
			Microsoft.Office.Interop.PowerPoint.SlideRange pptSelectionSlideRange = null;
			Microsoft.Office.Interop.PowerPoint.Slide pptPasted = null;
			Microsoft.Office.Interop.PowerPoint.Slide pptPastedBase = null;
			Microsoft.Office.Interop.PowerPoint.Shapes pptBaseShapes = null;
			Microsoft.Office.Interop.PowerPoint.Shapes pptTargetShapes = null;
			Microsoft.Office.Interop.PowerPoint.Shape pptBaseTitle = null;
			Microsoft.Office.Interop.PowerPoint.Shape pptTargetTitle = null;
			try {

				pptPresentation = PowerPointHelpers.PptApp.ActivePresentation;
				pptSlides = pptPresentation.Slides;
				pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
				pptSelection = pptWindow.Selection;
				pptSelectionSlideRange = pptSelection.SlideRange;
				pptPastedBase = pptSelectionSlideRange[1] as Microsoft.Office.Interop.PowerPoint.Slide;
				// SlideIndex is 1-based, so the slide before the first selected one is at index
				// minus 1; for example, selected slide 5 gives slide 4.
				pptPasted = pptSlides[pptPastedBase.SlideIndex - 1] as Microsoft.Office.Interop.PowerPoint.Slide;
				pptTargetShapes = pptPastedBase.Shapes as Microsoft.Office.Interop.PowerPoint.Shapes;
				pptBaseShapes = pptPasted.Shapes as Microsoft.Office.Interop.PowerPoint.Shapes;

				// Copy title text, if possible
				if (pptBaseShapes.HasTitle == MsoTriState.msoTrue && pptTargetShapes.HasTitle == MsoTriState.msoTrue) {
					// Titles are copied only when both slides have a title placeholder, and
					// CopyText gets the earlier slide's title first.
					pptBaseTitle = pptBaseShapes.Title;
					pptTargetTitle = pptTargetShapes.Title;
					this.CopyText(pptBaseTitle, pptTargetTitle);
				}

				// Copy notes text, if possible
				PowerPointHelpers.CopyNotesPage(pptPasted, pptPastedBase);

				// Copy all header and content shapes
				Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape> targetHeaderShapes = new Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape>();
				Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape> targetContentShapes = new Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape>();
				List<Microsoft.Office.Interop.PowerPoint.Shape> baseMainShape = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
				Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape> baseHeaderShapes = new Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape>();
				Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape> baseContentShapes = new Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape>();
				List<Microsoft.Office.Interop.PowerPoint.Shape> targetMainShape = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
				// The earlier slide's non-title placeholders become candidates for proximity
				// matching. Shapes named rendavoHeader or rendavoContent plus a number are keyed
				// by that number, and all other shapes are released at once. A second shape with
				// an already used number is released and ignored.
				foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in PowerPointHelpers.GetAllShapes(pptBaseShapes)) {
					Match targetMatch = Regex.Match(shp.Name, @"^rendavo(Header|Content)(\d+)$");
					if (shp.Type == MsoShapeType.msoPlaceholder && shp != pptBaseTitle) {
						// Main placeholder, not title, store for later use as possible source
						baseMainShape.Add(shp);
					} else if (targetMatch.Success) {
						int targetIndex = Int32.Parse(targetMatch.Groups[2].Value);
						string labelKind = targetMatch.Groups[1].Value;
						if (labelKind == "Header" && !targetHeaderShapes.ContainsKey(targetIndex)) {
							targetHeaderShapes.Add(targetIndex, shp); // add to collection
						} else if (labelKind == "Content" && !targetContentShapes.ContainsKey(targetIndex)) {
							targetContentShapes.Add(targetIndex, shp); // add to collection
						} else {
							Marshal.ReleaseComObject(shp);
						}
					} else {
						Marshal.ReleaseComObject(shp);
					}
				}
				// The first selected slide's shapes are sorted the same way into the opposite set
				// of collections, so each key pairs one shape from each slide.
				foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in PowerPointHelpers.GetAllShapes(pptTargetShapes)) {
					Match targetMatch = Regex.Match(shp.Name, @"^rendavo(Header|Content)(\d+)$");
					if (shp.Type == MsoShapeType.msoPlaceholder && shp != pptTargetTitle) {
						// Main placeholder, not title, store for later use as target
						targetMainShape.Add(shp);
					} else if (targetMatch.Success) {
						int baseIndex = Int32.Parse(targetMatch.Groups[2].Value);
						string labelKind = targetMatch.Groups[1].Value;
						if (labelKind == "Header" && !baseHeaderShapes.ContainsKey(baseIndex)) {
							baseHeaderShapes.Add(baseIndex, shp); // add to collection
						} else if (labelKind == "Content" && !baseContentShapes.ContainsKey(baseIndex)) {
							baseContentShapes.Add(baseIndex, shp); // add to collection
						} else {
							Marshal.ReleaseComObject(shp);
						}
					} else {
						Marshal.ReleaseComObject(shp);
					}
				}

				// Match main placeholders by proximity
				if (baseMainShape.Count > 0) {
					foreach (Microsoft.Office.Interop.PowerPoint.Shape dstShp in targetMainShape) {
						// Picks the candidate whose centre is nearest by squared distance. For
						// example, candidate centres (100, 50) and (400, 50) against a target
						// centred at (120, 60) give 500 and 78500, so the first is used. The used
						// candidate is removed so no source fills two targets; once candidates run
						// out, FirstOrDefault yields null and the target is left unchanged.
						Microsoft.Office.Interop.PowerPoint.Shape srcShp = baseMainShape.OrderBy(s => Math.Pow((s.Left+s.Width/2) - (dstShp.Left+dstShp.Width/2),2) + Math.Pow((s.Top + s.Height / 2) - (dstShp.Top + dstShp.Height / 2), 2)).FirstOrDefault() as Microsoft.Office.Interop.PowerPoint.Shape;
						if (srcShp != null) {
							this.CopyText(srcShp, dstShp);
							baseMainShape.Remove(srcShp);
							Marshal.ReleaseComObject(srcShp);
						}
						Marshal.ReleaseComObject(dstShp);
					}
					// Candidates left unmatched are released here.
					foreach (Microsoft.Office.Interop.PowerPoint.Shape srcShp in baseMainShape) {
						Marshal.ReleaseComObject(srcShp);
					}
				}

				// Iterate over each individual header and try to copy the source matching counterpart if found
				foreach (KeyValuePair<int, Microsoft.Office.Interop.PowerPoint.Shape> item in baseHeaderShapes) {
					// Header and content shapes pair only by equal number, so a number present on
					// one slide alone is not copied. The earlier slide's shape is passed to
					// CopyText first.
					if (targetHeaderShapes.ContainsKey(item.Key)) {
						this.CopyText(targetHeaderShapes[item.Key], item.Value);
					}
				}

				// Iterate over each individual content and try to copy the source matching counterpart if found
				foreach (KeyValuePair<int, Microsoft.Office.Interop.PowerPoint.Shape> item in baseContentShapes) {
					if (targetContentShapes.ContainsKey(item.Key)) {
						this.CopyText(targetContentShapes[item.Key], item.Value);
					}
				}

				// Clean-up, release dictionary COM objects
				foreach (KeyValuePair<int, Microsoft.Office.Interop.PowerPoint.Shape> item in targetHeaderShapes.Union(targetContentShapes).Union(baseHeaderShapes).Union(baseContentShapes)) {
					// The union over the four dictionaries releases each keyed shape once.
					Marshal.ReleaseComObject(item.Value);
				}
			} catch (Exception ex) {
				// Failures are reported as warnings and not rethrown, so Insert still returns true
				// and the form closes.
				UiHelpers.ReportError(ex, EventLogEntryType.Warning);
			} finally {
				// References are released in reverse order of acquisition, each only if it was
				// obtained before any failure.
				if (pptTargetTitle!=null) { Marshal.ReleaseComObject(pptTargetTitle); }
				if (pptBaseTitle != null) { Marshal.ReleaseComObject(pptBaseTitle); }
				if (pptTargetShapes != null) { Marshal.ReleaseComObject(pptTargetShapes); }
				if (pptBaseShapes != null) { Marshal.ReleaseComObject(pptBaseShapes); }
				if (pptPastedBase != null) { Marshal.ReleaseComObject(pptPastedBase); }
				if (pptPasted != null) { Marshal.ReleaseComObject(pptPasted); }
				if (pptSelectionSlideRange != null) { Marshal.ReleaseComObject(pptSelectionSlideRange); }
				if (pptSelection != null) { Marshal.ReleaseComObject(pptSelection); }
				if (pptWindow != null) { Marshal.ReleaseComObject(pptWindow); }
				if (pptSlides != null) { Marshal.ReleaseComObject(pptSlides); }
				if (pptPresentation != null) { Marshal.ReleaseComObject(pptPresentation); }
			}
		}
	}
}
