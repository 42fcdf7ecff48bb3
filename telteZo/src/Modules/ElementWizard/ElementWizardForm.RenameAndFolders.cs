/*
 * These are the element-management actions of the wizard form. They delete an element's files both
 * on the sync server and locally, rename tree folders or checked gallery items, create folders in
 * the ElementWizard, MyElements and TeamElements collections, limit tree multi-selection, and
 * start a zip import. Rename and folder creation branch on the ItemType of the focused tree node,
 * change the matching XML, and then persist it. ElementWizard XML is uploaded by
 * TrySaveElementWizardSync, MyElements XML is written to disk by SaveMyElements, and TeamElements
 * changes are saved through their location. TeamElements failures are mapped from exception type
 * to a warning, and some of those cases resynchronise the location.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements;
using telteZo.Modules.ElementWizard.TeamElements.Exceptions;
using telteZo.Resources;
using telteZo.Styles;
using telteZo.Sync;
using talraNex;
using talraNex.Exceptions;
using Alphaleonis.Win32.Filesystem;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using ListViewItem = System.Windows.Forms.ListViewItem;

namespace telteZo.Modules.ElementWizard
{
	public partial class ElementWizardForm : XtraForm
	{
		#region Private Methods

		/// <summary>
		/// Picks the file names from the element's attributes. With no "file" attribute, the
		/// element is a slide named by its id: id "abc" gives "abc.pptx" plus "Thumbs/abc.png".
		/// With a supported image file such as "logo.jpg", it gives that file plus
		/// "Thumbs/logo.png". Each remote delete has its own try, so a server failure is only
		/// logged and the local delete still runs.
		/// </summary>
		private void RemoveElement(XmlElement xElement)
		{
			var elementId = xElement.GetAttribute("id");
			var file = xElement.GetAttribute("file");
			// The parent's "common" attribute chooses the local folder through ElementWizardPath,
			// while the remote path is built from style.Folder alone.
			var common = telteZo.Helpers.FileHelpers.ParseBool(((XmlElement)xElement.ParentNode).GetAttribute("common"));
			if (string.IsNullOrWhiteSpace(file) && !string.IsNullOrWhiteSpace(elementId))
			{
				var pptxFile = elementId + ".pptx";
				var thumbFile = elementId + ".png";
				try
				{
					syncClient.DeleteFile(SyncManager.CombinePath(style.Folder, "ElementWizard", pptxFile));
				}
				catch (Exception ex)
				{
					telteZo.Helpers.UiHelpers.LogError(ex);
				}
				// Local path is plain concatenation, so ElementWizardPath is expected to end with
				// a separator.
				TryDelete(ElementWizard.ElementWizardPath(style, common) + pptxFile);
				try
				{
					syncClient.DeleteFile(SyncManager.CombinePath(style.Folder, "ElementWizard", "Thumbs", thumbFile));
				}
				catch (Exception ex)
				{
					telteZo.Helpers.UiHelpers.LogError(ex);
				}
				TryDelete(ElementWizard.ElementWizardThumbsPath(style, common) + thumbFile);
			}
			else if (ElementWizard.IsSupportedImage(file) && !string.IsNullOrWhiteSpace(elementId))
			{
				// The thumbnail keeps the image's base name but always uses the .png extension.
				var imageThumbFile = Path.GetFileNameWithoutExtension(file) + ".png";
				try
				{
					syncClient.DeleteFile(SyncManager.CombinePath(style.Folder, "ElementWizard", file));
				}
				catch (Exception ex)
				{
					telteZo.Helpers.UiHelpers.LogError(ex);
				}
				TryDelete(ElementWizard.ElementWizardPath(style, common) + file);
				try
				{
					syncClient.DeleteFile(SyncManager.CombinePath(style.Folder, "ElementWizard", "Thumbs", imageThumbFile));
				}
				catch (Exception ex)
				{
					telteZo.Helpers.UiHelpers.LogError(ex);
				}
				TryDelete(ElementWizard.ElementWizardThumbsPath(style, common) + imageThumbFile);
			}
			// The node is removed even when neither branch matched, for example when the id is
			// blank. This method does not save the XML document.
			xElement.ParentNode.RemoveChild(xElement);
			return;
		}

		/// <summary>
		/// Swallows and logs any delete error and reports it as false. RemoveElement ignores that
		/// result.
		/// </summary>
		private bool TryDelete(string path)
		{
			try
			{
				Alphaleonis.Win32.Filesystem.File.Delete(path);
				return true;
			}
			catch (Exception ex)
			{
				telteZo.Helpers.UiHelpers.LogError(ex);
				return false;
			}
		}

		/// <summary>
		/// Decides whether an action targets the tree or the gallery and moves focus to match. A
		/// focused gallery counts only if it has checked items; otherwise focus passes to the tree.
		/// Without focus on either, the last focused control decides, and the tree also wins
		/// whenever no gallery item is checked.
		/// </summary>
		private Selection CheckSelection()
		{
			if (ElementsGalleryControl.ContainsFocus)
			{
				if (ElementsGalleryControl.Gallery.GetCheckedItems().Count > 0)
					return Selection.Gallery;
				else
				{
					ElementsTree.Focus();
					return Selection.Tree;
				}
			}
			if (ElementsTree.ContainsFocus)
				return Selection.Tree;
			if (lastFocusedControl == ElementsTree || ElementsGalleryControl.Gallery.GetCheckedItemsCount() == 0)
			{
				ElementsTree.Focus();
				return Selection.Tree;
			}
			else
			{
				ElementsGalleryControl.Focus();
				return Selection.Gallery;
			}
		}

		private void RenameButton_Click(object sender, EventArgs e)
		{
			Rename();
		}

		/// <summary>
		/// BeginSort is paired with EndSort in the finally block, so every early return still
		/// resumes sorting of the tree.
		/// </summary>
		private void Rename()
		{
			try
			{
				ElementsTree.BeginSort();
				Selection selection = CheckSelection();
				if (selection == Selection.None) return;
				// For the gallery, the prompt is prefilled with the culture-specific name of the
				// last checked item. Any others checked still receive the same new name.
				var oldName = selection == Selection.Tree ? ElementsTree.FocusedNode.GetDisplayText(itemColumn) : (((GalleryItem)ElementsGalleryControl.Gallery.GetCheckedItems().Last()).Tag as XmlElement).GetAttributeInCurrentCulture("name");
				using (var input = new TextInput(Resources.GetString("Rename_Prompt"), Resources.GetString("Rename_Caption"), oldName))
				{
					input.StartPosition = FormStartPosition.CenterParent;
					input.ShowDialog(this);
					// Input is trimmed before use, so surrounding spaces never reach a folder or
					// item name.
					var newName = input.Input.Trim();
					if (input.DialogResult == DialogResult.OK)
					{
						using (new telteZo.Helpers.WaitCursor(this))
						{
							if (selection == Selection.Tree)
							{
								var node = ElementsTree.FocusedNode;
								var item = node[itemColumn] as ElementWizardTreeItem;
								if (item != null)
								{
									// TeamElements folders are renamed on the remote location. The
									// name check runs first, so forbidden characters raise
									// InvalidFolderNameException into the same catch and its
									// warning. Any failure returns before the save switch below.
									if (item.ItemType == ItemType.TeamElements)
									{
										try
										{
											IsValidFolderName(newName);
											item.TeamElementsLocation.RenameFolder(item.Xml, newName);
										}
										catch (Exception ex)
										{
											UiHelpers.LogError(ex);
											if (ex is LockedException)
												UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
											else if (ex is ConnectionException)
												UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), item.TeamElementsLocation.Provider.Location), FormLocation.NearCursor);
											else if (ex is FolderNotFoundException)
											{
												UiHelpers.ShowWarning(Resources.GetString("TeamElements_SourceFolderNotFound_Warning"), FormLocation.NearCursor);
												// A missing source folder or an existing target
												// means the local view is stale, so the location is
												// resynchronised after the warning.
												SyncTeamElementsLocation(item.TeamElementsLocation);
											}
											else if (ex is FolderExistsException)
											{
												UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderExists_Warning"), FormLocation.NearCursor);
												SyncTeamElementsLocation(item.TeamElementsLocation);
											}
											else if (ex is ForbiddenException)
												UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
											else if (ex is InvalidFolderNameException)
												UiHelpers.ShowWarning(Resources.GetString("TeamElements_InvalidFolderName_Warning"), FormLocation.NearCursor);
											else if (ex is NameReservedException)
												UiHelpers.ShowWarning(Resources.GetString("TeamElements_NameReserved_Warning"), FormLocation.NearCursor);
											else
												UiHelpers.ShowError(string.Format(Resources.GetString("Rename_Error"), item.ToString()), FormLocation.NearCursor);
											return;
										}
									}
									else
									{
										// Local folders only change the tree item's name.
										// RefreshNode redraws the node, and the XML is persisted
										// by the save switch below.
										item.Name = newName;
										ElementsTree.RefreshNode(node);
									}
								}
							}
							else
							{
								// All checked gallery items get the new name inside the collection
								// of the focused tree node.
								var item = GetItem();
								var failedItems = new List<GalleryItem>();
								var renamedElements = new List<XmlElement>();
								foreach (GalleryItem i in ElementsGalleryControl.Gallery.GetCheckedItems())
								{
									var xElement = i.Tag as XmlElement;
									if (xElement != null)
									{
										if (item.ItemType == ItemType.TeamElements)
										{
											try
											{
												// Skips the remote call when the plain "name"
												// attribute already equals the new name. The element
												// is still counted as renamed.
												if (xElement.GetAttribute("name") != newName)
													item.TeamElementsLocation.RenameItem(xElement, newName);
												renamedElements.Add(xElement);
											}
											catch (Exception ex)
											{
												UiHelpers.LogError(ex);
												if (ex is LockedException)
													UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
												else if (ex is ConnectionException)
													UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), item.TeamElementsLocation.Provider.Location), FormLocation.NearCursor);
												else if (ex is talraNex.Exceptions.FileNotFoundException)
												{
													UiHelpers.ShowWarning(Resources.GetString("TeamElements_FileNotFound_Warning"), FormLocation.NearCursor);
													SyncTeamElementsLocation(item.TeamElementsLocation);
												}
												else if (ex is ForbiddenException)
													UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
												else if (ex is BusyException)
													UiHelpers.ShowWarning(Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor);
												else if (ex is talraNex.Exceptions.FolderNotFoundException)
												{
													UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
													SyncTeamElementsLocation(item.TeamElementsLocation);
												}
												else
												{
													// Unclassified errors collect the item and move on
													// to the next one. Each recognised error above
													// instead returns at once, abandoning the remaining
													// items and the save.
													UiHelpers.LogError("Could not rename " + xElement.OuterXml + " to " + newName);
													failedItems.Add(i);
													continue;
												}
												return;
											}
										}
										else
											xElement.SetAttributeInCurrentCulture("name", newName);
										// Runs for team and local renames alike. The caption is
										// shortened with an ellipsis to fit the thumbnail width.
										i.Caption = UiHelpers.TrimEllipsis(newName, ElementsGalleryControl.Gallery.Appearance.ItemCaptionAppearance.Normal.Font, i.Image.Width);
									}
								}
								// renamedElements is filled only in the TeamElements branch. Only
								// then is the gallery rebuilt, and the renamed items are
								// re-checked by matching their XML tags; the last one found is
								// scrolled into view.
								if (renamedElements.Count > 0)
								{
									UpdateGallery(item.Xml);
									GalleryItem itemToBeVisible = null;
									foreach (var i in ElementsGalleryControl.Gallery.GetAllItems())
									{
										if (renamedElements.Contains(i.Tag as XmlElement))
										{
											i.Checked = true;
											itemToBeVisible = i;
										}
									}
									if (itemToBeVisible != null)
										itemToBeVisible.MakeVisible();
								}
								if (failedItems.Count > 0)
									UiHelpers.ShowError(string.Format(Resources.GetString("Rename_GalleryItems_Error"), string.Join(Environment.NewLine, failedItems.Select(i => string.IsNullOrWhiteSpace(i.Caption) ? Resources.GetString("Unnamed") : i.Caption))), FormLocation.NearCursor);
							}
							// Persists according to the focused node's collection. This covers
							// both the tree and the gallery path.
							switch (GetItemType())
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
						}
					}
				}
			}
			finally
			{
				ElementsTree.EndSort();
			}
		}

		private ElementWizardTreeItem GetItem()
		{
			return ElementsTree.FocusedNode[itemColumn] as ElementWizardTreeItem;
		}

		/// <summary>
		/// Returns None when the focused node holds no ElementWizardTreeItem.
		/// </summary>
		private ItemType GetItemType()
		{
			ElementWizardTreeItem item = GetItem();
			if (item == null)
				return ItemType.None;
			return item.ItemType;
		}

		/// <summary>
		/// The TeamElements test is made first; otherwise the XML tag name decides: "element" means
		/// MyElements and "item" means ElementWizard.
		/// </summary>
		private ItemType GetItemType(XmlElement xItem)
		{
			if (telteZo.Modules.ElementWizard.TeamElements.TeamElementsCore.IsTeamElements(xItem))
				return ItemType.TeamElements;
			else if (xItem.Name == "element")
				return ItemType.MyElements;
			else if (xItem.Name == "item")
				return ItemType.ElementWizard;
			else
				return ItemType.None;
		}

		/// <summary>
		/// Saves only when the focused item belongs to a location whose TeamElements XML has been
		/// loaded.
		/// </summary>
		private void SaveTeamElements()
		{
			var item = ElementsTree.FocusedNode[itemColumn] as ElementWizardTreeItem;
			if (item != null)
			{
				var location = item.TeamElementsLocation;
				if (location != null)
					if (location.TeamElementsXml != null)
						location.Save();
			}
		}

		private void SaveMyElements()
		{
			if (xmlMyElements == null)
				return;
			xmlMyElements.Save(ElementWizard.MyElementsXmlPath);
		}

		private void CreateFolderButton_Click(object sender, EventArgs e)
		{
			switch (GetItemType())
			{
				case ItemType.ElementWizard:
					CreateElementWizardFolder();
					break;
				case ItemType.MyElements:
					CreateMyElementsFolder();
					break;
				case ItemType.TeamElements:
					CreateTeamElementsFolder();
					break;
			}
			// Focus returns to the tree whichever branch ran, including none.
			ElementsTree.Focus();
		}

		/// <summary>
		/// Adds a "menu" element with a culture-specific name and a new GUID id. It goes under the
		/// focused node's XML, or under the document root when that node has no XML. The tree node
		/// is appended only if the upload succeeds.
		/// </summary>
		private void CreateElementWizardFolder()
		{
			TextInput form = new TextInput(Resources.GetString("CreateFolder_Prompt"), Resources.GetString("CreateFolder_Caption"), Resources.GetString("CreateFolder_DefaultName"), false, null);
			form.StartPosition = FormStartPosition.CenterParent;
			form.ShowDialog(this);
			if (form.DialogResult == DialogResult.OK)
			{
				TreeListNode nParent = this.ElementsTree.FocusedNode;
				ElementWizardTreeItem itemParent = nParent[itemColumn] as ElementWizardTreeItem;
				XmlElement xParent = (itemParent != null && itemParent.Xml != null) ? itemParent.Xml : xmlElementWizard.DocumentElement;
				XmlElement xNew = xmlElementWizard.CreateElement("menu");
				xNew.SetAttributeInCurrentCulture("name", form.Input);
				xNew.SetAttribute("id", Guid.NewGuid().ToString());
				xParent.AppendChild(xNew);
				if (TrySaveElementWizardSync())
				{
					TreeListNode nNew = ElementsTree.AppendNode(new Object[] { new ElementWizardTreeItem(xNew, ItemType.ElementWizard) }, nParent);
					ElementsTree.Selection.Clear();
					ElementsTree.FocusedNode = nNew;
				}
			}
			form.Dispose();
		}

		/// <summary>
		/// Resets the admin-mode timeout, then uploads the indented XML as UTF-8 to its relative
		/// path and reads back the server's modification time. A busy server returns false after a
		/// warning. Any other error asks Retry/Cancel: Retry repeats the upload and Cancel returns
		/// false.
		/// </summary>
		private bool TrySaveElementWizardSync()
		{
			SyncManager.ResetAdminModeTimeout();

			string remote = xmlElementWizard.RelativePath;
			DateTime remoteTimeLastModified = DateTime.MinValue;
			while (true)
			{			
				try
				{
					syncClient.UploadString(remote, xmlElementWizard.OuterXmlIndented(), false, true, Encoding.UTF8);
					remoteTimeLastModified = syncClient.GetTimeLastModifiedUtc(remote);
				}
				catch (talraNex.Exceptions.BusyException ex)
				{
					UiHelpers.LogError(ex);
					UiHelpers.ShowWarning(telteZo.Resources.Sync.SyncManager.Sync_Busy_Warning, FormLocation.NearCursor);
					return false;
				}
				catch (Exception ex)
				{
					UiHelpers.LogError(ex);
					if (UiHelpers.AskQuestion(Resources.GetString("TrySaveElementWizardSync_Error"), MessageBoxButtons.RetryCancel, MessageBoxDefaultButton.Button1, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Cancel)
						return false;
					continue;
				}
				break;
			}
			// After a successful upload, the file is saved locally. Its last-write time is set to
			// the server's UTC time so both copies carry the same timestamp.
			xmlElementWizard.Save();
			File.SetLastWriteTimeUtc(xmlElementWizard.Path, remoteTimeLastModified);
			return true;			
		}

		/// <summary>
		/// Adds a "group" element under the MyElements root node's XML, or under the document root.
		/// The file is saved before the tree node is appended and focused.
		/// </summary>
		private void CreateMyElementsFolder()
		{
			using (TextInput form = new TextInput(Resources.GetString("CreateFolder_Prompt"), Resources.GetString("CreateFolder_Caption"), Resources.GetString("CreateFolder_DefaultName"), false, null))
			{
				form.StartPosition = FormStartPosition.CenterParent;
				form.ShowDialog(this);
				if (form.DialogResult == DialogResult.OK)
				{
					TreeListNode nParent = nMyElements;
					ElementWizardTreeItem itemParent = nParent[itemColumn] as ElementWizardTreeItem;
					XmlElement xParent = (itemParent != null && itemParent.Xml != null) ? itemParent.Xml : xmlMyElements.DocumentElement;
					XmlElement xNew = xmlMyElements.CreateElement("group");
					xNew.SetAttributeInCurrentCulture("name", form.Input);
					xNew.SetAttribute("id", Guid.NewGuid().ToString());
					xParent.AppendChild(xNew);
					SaveMyElements();
					TreeListNode newNode = ElementsTree.AppendNode(new object[] { new ElementWizardTreeItem(xNew, ItemType.MyElements) }, nParent);
					ElementsTree.Selection.Clear();
					ElementsTree.FocusedNode = newNode;
				}
			}
		}

		/// <summary>
		/// Returns the new folder's XML element, or null on cancel, duplicate name or failure.
		/// addingSlides only changes the prompt text.
		/// </summary>
		private XmlElement CreateTeamElementsFolder(bool addingSlides = false)
		{
			XmlElement xNew = null;
			using (TextInput createFolderForm = new TextInput(addingSlides ? Resources.GetString("AddSelection_CreateFolder_Prompt") : Resources.GetString("CreateFolder_Prompt"), Resources.GetString("CreateFolder_Caption"), Resources.GetString("CreateFolder_DefaultName"), false, null))
			{
				createFolderForm.StartPosition = FormStartPosition.CenterParent;
				createFolderForm.ShowDialog(this);
				if (createFolderForm.DialogResult == DialogResult.OK)
				{
					TreeListNode itemNode = ElementsTree.FocusedNode;
					ElementWizardTreeItem item = itemNode[itemColumn] as ElementWizardTreeItem;
					// A level-1 node is the location itself, so new folders go under its document
					// root; deeper nodes use their own XML.
					XmlElement xParent = (itemNode.Level == 1 ? item.TeamElementsLocation.TeamElementsXml.DocumentElement : item.Xml);
					try
					{
						IsValidFolderName(createFolderForm.Input);
						// Duplicate check compares the first column's text of each child node with
						// the input. The match is exact and case-sensitive.
						foreach (var itemParent in itemNode.Nodes)
						{
							if(((TreeListNode)itemParent).GetValue(0).ToString() == createFolderForm.Input)
							{
								UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_FolderNameExists_Warning"), createFolderForm.Input), FormLocation.NearCursor);
								return null;
							}
						}
						xNew = item.TeamElementsLocation.CreateFolder(xParent, createFolderForm.Input);
						// The location is saved straight after creation, before the tree gets the
						// new node.
						item.TeamElementsLocation.Save();
						TreeListNode newNode = ElementsTree.AppendNode(new object[] { new ElementWizardTreeItem(xNew, ItemType.TeamElements, item.TeamElementsLocation) }, itemNode);
						ElementsTree.Selection.Clear();
						ElementsTree.FocusedNode = newNode;
					}
					catch (Exception ex)
					{
						UiHelpers.LogError(ex);
						if (ex is LockedException)
							UiHelpers.ShowWarning(Resources.GetString("TeamElements_Locked_Warning"), FormLocation.NearCursor);
						else if (ex is ConnectionException)
							UiHelpers.ShowWarning(string.Format(Resources.GetString("TeamElements_Offline_Warning"), item.TeamElementsLocation.Provider.Location), FormLocation.NearCursor);
						else if (ex is FolderExistsException)
						{
							UiHelpers.ShowWarning(string.Format(Resources.GetString("CreateTeamElementsFolder_FolderExists_Warning"), createFolderForm.Input), FormLocation.NearCursor);
							SyncTeamElementsLocation(item.TeamElementsLocation);
						}
						else if (ex is FolderNotFoundException)
						{
							UiHelpers.ShowWarning(Resources.GetString("TeamElements_TargetFolderNotFound_Warning"), FormLocation.NearCursor);
							SyncTeamElementsLocation(item.TeamElementsLocation);
						}
						else if (ex is ForbiddenException)
							UiHelpers.ShowWarning(Resources.GetString("TeamElements_UnauthorizedWrite_Warning"), FormLocation.NearCursor);
						else if(ex is BusyException)
							UiHelpers.ShowWarning(Resources.GetString("TeamElements_Busy_Warning"), FormLocation.NearCursor);
						else if (ex is InvalidFolderNameException)
							UiHelpers.ShowWarning(Resources.GetString("TeamElements_InvalidFolderName_Warning"), FormLocation.NearCursor);
						else if (ex is NameReservedException)
							UiHelpers.ShowWarning(Resources.GetString("TeamElements_NameReserved_Warning"), FormLocation.NearCursor);
						else
							UiHelpers.ShowError(string.Format(Resources.GetString("CreateTeamElementsFolder_Error"), createFolderForm.Input), FormLocation.NearCursor);
					}
				}
			}
			return xNew;
		}

		/// <summary>
		/// Signals an invalid name by throwing InvalidFolderNameException rather than returning a
		/// value. It rejects the characters &lt; &gt; : " / | ? * and backslash. An empty name
		/// passes.
		/// </summary>
		private void IsValidFolderName(string name)
		{
			if (name.Contains('<') || name.Contains('>') || name.Contains(':') || name.Contains('"') || name.Contains('/') || name.Contains('|') || name.Contains('?') || name.Contains('*') || name.Contains('\\'))
				throw new InvalidFolderNameException();
		}

		private void ElementsTree_SelectionChanged(object sender, EventArgs e)
		{
			// When more than one node is selected, a node stays selected only if it is a
			// MyElements item, not at level 0, and a sibling of the focused node. Example:
			// selecting two MyElements folders under one parent plus an ElementWizard folder
			// leaves just the two siblings.
			if (ElementsTree.Selection.Count > 1)
			{
				ElementsTree.NodesIterator.DoOperation(delegate(TreeListNode n)
				{
					n.Selected = n.Selected && ((ElementWizardTreeItem)n[this.itemColumn]).IsMyElements && n.ParentNode == ElementsTree.FocusedNode.ParentNode && n.Level > 0;
				});
			}
		}

		private void ImportButton_Click(object sender, EventArgs e)
		{
			var item = ElementsTree.FocusedNode[itemColumn] as ElementWizardTreeItem;
			if (item != null)
				Import(item.IsTeamElements);
		}

		/// <summary>
		/// For MyElements, the local directory is created first and the import stops if that fails.
		/// TeamElements skip this step.
		/// </summary>
		private void Import(bool teamElements = false)
		{
			if (!teamElements && !Paths.CreateDirectory(ElementWizard.MyElementsPath))
				return;
			string zipPath = null;
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.CheckFileExists = true;
				dialog.CheckPathExists = true;
				dialog.DefaultExt = "zip";
				dialog.Filter = string.Format("{0} (*.zip)|*.zip", Resources.GetString("Import_DialogFilter"));
				dialog.Multiselect = false;
				dialog.ShowReadOnly = false;
				dialog.Title = Resources.GetString("Import_DialogTitle");
				if (dialog.ShowDialog() == DialogResult.OK)
					zipPath = dialog.FileName;
			}
			// A cancelled dialog leaves zipPath null, so nothing is imported. Otherwise the
			// overload that takes the zip path does the work.
			if(zipPath != null)
				Import(zipPath, teamElements);
		}

		#endregion
	}
}
