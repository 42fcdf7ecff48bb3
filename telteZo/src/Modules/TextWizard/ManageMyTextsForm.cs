/*
 * Edits the user's stored texts as a two-level tree: named groups at level 0 holding snippets at
 * level 1, plus a details panel for the focused snippet's text and optional font settings. The
 * constructor fills the tree from the document passed in. Group nodes carry their id string as Tag
 * and snippet nodes carry their XmlElement; SaveSnippet writes the details panel back into that
 * element whenever focus leaves a snippet. Save builds a new document from the tree's current
 * order and names, writing every snippet on OK or import and only checked snippets on export. Move
 * buttons, drag and drop and the sort toggle reorder nodes, and import merges another file by
 * matching group and snippet ids.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.ColorGallery;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.TextWizard
{
    public partial class ManageMyTextsForm : XtraForm
    {
        /// <summary>
        /// Shared by all instances; every caption, tooltip, dialog title and message in the form is
        /// read from it by key.
        /// </summary>
        private static Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Modules.TextWizard.ManageMyTextsForm));

        /// <summary>
        /// Starts as the document given to the constructor and is replaced by a new document on
        /// each Save. Snippet node Tags keep pointing at the elements they were loaded or imported
        /// from, and Save copies those elements into the new document.
        /// </summary>
        private SafeXmlDocument xMyTexts;
        /// <summary>
        /// Collects the id attribute of each snippet removed through DeleteButton, including the
        /// snippets of a deleted group, for the lifetime of this form.
        /// </summary>
        private List<string> deletedElements = new List<string>();

        /// <summary>
        /// Expects a document whose root is rendavo, with set children that hold snippet elements,
        /// as PopulateTree reads it.
        /// </summary>
        public ManageMyTextsForm(SafeXmlDocument xMyTexts)
        {
            InitializeComponent();

            Logo.Image = UiHelpers.GetLogo(this.Handle, false);

            this.xMyTexts = xMyTexts;

            PopulateTree();

            this.Text = resources.GetString("ManageMyTextsForm_FormTitle");

            Heading.Text = resources.GetString("ManageMyTextsForm_Heading");

            ExportButton.Text = resources.GetString("ExportButton_Text");
            ImportButton.Text = resources.GetString("ImportButton_Text");

            SortButton.ToolTip = resources.GetString("SortButton_ToolTip");
            MoveUpButton.ToolTip = resources.GetString("MoveUpButton_ToolTip");
            MoveDownButton.ToolTip = resources.GetString("MoveDownButton_ToolTip");

            ExportCheck.Caption = resources.GetString("ExportCheck_Caption");

            AddGroupButton.Text = resources.GetString("AddGroupButton_Text");

            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            TextLabel.Text = resources.GetString("TextLabel_Text");

            Bold.Text = resources.GetString("Bold_Text");
            Italic.Text = resources.GetString("Italic_Text");
            Underline.Text = resources.GetString("Underline_Text");

            // Widths are set only after the localized captions, because CalcBestSize measures the
            // current text. OK and Close get 10 extra pixels, and ButtonPanel flows right to left,
            // so they stay against the right edge.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            AddGroupButton.Width = AddGroupButton.CalcBestSize().Width;

            ExportButton.Width = ExportButton.CalcBestSize().Width;
            ImportButton.Width = ImportButton.CalcBestSize().Width;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // The bit is ORed into the base class style so the other bits set by the base form
                // are kept. The dialog still closes through CloseButton, which is also the
                // CancelButton for Escape.
                CreateParams createParams = base.CreateParams;
                // CS_NOCLOSE: disables the window's close button
                createParams.ClassStyle = createParams.ClassStyle | 0x200;
                return createParams;
            }
        }

        /// <summary>
        /// BeginUnboundLoad and EndUnboundLoad wrap the fill so the tree refreshes once. Each
        /// node's values are the name, a true Export check and the delete image. A group without a
        /// name is skipped along with all its snippets, and a snippet needs both a name and an id.
        /// </summary>
        private void PopulateTree()
        {
            ElementList.BeginUnboundLoad();

            foreach (XmlElement xExistingSet in xMyTexts.SelectNodes("/rendavo/set"))
            {
                string setName = xExistingSet.GetAttributeInCurrentCulture("name");

                if (!string.IsNullOrEmpty(setName))
                {
                    // Parent -1 makes the node top level. The group's Tag is its id string, which
                    // Save writes back and ImportButton_Click compares as text.
                    TreeListNode tlnSet = ElementList.AppendNode(
                        new object[] { setName, true, deleteImage },
                        -1,
                        xExistingSet.GetAttribute("id")
                        );

                    foreach (XmlElement xExistingSnippet in xExistingSet.SelectNodes("snippet"))
                    {
                        string snippetName = xExistingSnippet.GetAttributeInCurrentCulture("name");

                        if (!string.IsNullOrEmpty(snippetName) && xExistingSnippet.HasAttribute("id"))
                        {
                            // The snippet's Tag is the live XmlElement itself, so SaveSnippet
                            // later changes that element in place.
                            ElementList.AppendNode(
                                new object[] { snippetName, true, deleteImage },
                                tlnSet,
                                xExistingSnippet
                                );
                        }
                    }

                    // A missing expanded attribute leaves the group open; Save always writes the
                    // attribute as 1 or 0.
                    if (xExistingSet.HasAttribute("expanded"))
                    {
                        tlnSet.Expanded = FileHelpers.ParseBool(xExistingSet.GetAttribute("expanded"));
                    }
                    else
                    {
                        tlnSet.Expanded = true;
                    }
                }
            }

            ElementList.EndUnboundLoad();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The details panel is written back only on a focus change, so the focused snippet's
            // edits must be saved here or they would be lost.
            SaveSnippet(ElementList.FocusedNode);

            Save(TextWizard.MyTextsXmlPath);

            this.Close();
        }

        /// <summary>
        /// Rebuilds everything from the tree, so order, names, moves between groups and deletions
        /// come from the nodes, not from the old document. With export true, only snippets whose
        /// Export cell is checked are written, and groups left with no snippets are dropped. Any
        /// exception is reported as a warning and gives false.
        /// </summary>
        private bool Save(string xmlPath, bool export = false)
        {
            try
            {
                xMyTexts = new SafeXmlDocument();

                XmlElement xRoot = xMyTexts.CreateElement("rendavo");
                xMyTexts.AppendChild(xRoot);

                foreach (TreeListNode tlnSet in ElementList.Nodes)
                {
                    XmlElement xMyTextsSet = xMyTexts.CreateElement("set");
                    // Names come from the tree cell, so a rename done in the editor reaches the
                    // file.
                    xMyTextsSet.SetAttributeInCurrentCulture("name", tlnSet.GetValue(element).ToString());
                    xMyTextsSet.SetAttribute("id", tlnSet.Tag.ToString());
                    xMyTextsSet.SetAttribute("expanded", tlnSet.Expanded ? "1" : "0");

                    foreach (TreeListNode tlnSnippet in tlnSet.Nodes)
                    {
                        if (!export || (bool)tlnSnippet.GetValue(ExportCheck))
                        {
                            XmlElement xMyTextsSnippet = (XmlElement)tlnSnippet.Tag;
                            // The Tag element belongs to another document, either the previous one
                            // or an imported file, so a deep copy is made in the new document. The
                            // Tag itself keeps pointing at the original element.
                            xMyTextsSnippet = (XmlElement)xMyTextsSet.OwnerDocument.ImportNode(xMyTextsSnippet, true);

                            xMyTextsSnippet.SetAttributeInCurrentCulture("name", tlnSnippet.GetValue(element).ToString());

                            xMyTextsSet.AppendChild(xMyTextsSnippet);
                        }
                    }

                    // Attributes are not child nodes, so the count reflects only the snippets
                    // appended above.
                    if (!export || xMyTextsSet.ChildNodes.Count > 0)
                    {
                        xRoot.AppendChild(xMyTextsSet);
                    }
                }

                xMyTexts.Save(xmlPath);
            }
            catch (Exception ex)
            {
                UiHelpers.ReportError(ex, EventLogEntryType.Warning);
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Performs the move itself. When the parents differ, a snippet dropped on a group (a
        /// shallower target) goes into that group, and otherwise it goes into the target's parent
        /// group. The dragged node then takes the target's index among its siblings. For example, a
        /// snippet from group A dropped on the third snippet of group B joins B at index 2.
        /// </summary>
        private void ElementList_DragDrop(object sender, DragEventArgs e)
        {
            TreeList tl = sender as TreeList;
            Point tlClientPoint = tl.PointToClient(new Point(e.X, e.Y));
            TreeListNode dragNode, targetNode;

            dragNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            targetNode = tl.CalcHitInfo(tlClientPoint).Node;

            // Two groups both have a null parent, so dropping a group on a group only reorders
            // them through the index step below.
            if (dragNode.ParentNode != targetNode.ParentNode)
            {
                if (targetNode.Level < dragNode.Level)
                {
                    tl.MoveNode(dragNode, targetNode);
                }
                else
                {
                    tl.MoveNode(dragNode, targetNode.ParentNode);
                }
            }

            tl.SetNodeIndex(dragNode, tl.GetNodeIndex(targetNode));

            // This has to be the last line, because otherwise HiddenEditor
            // event fires before valid drag+drop operation has occurred
            e.Effect = DragDropEffects.None;

        }

        /// <summary>
        /// The effect is recomputed on each drag movement, so the cursor shows whether a drop here
        /// is allowed.
        /// </summary>
        private void ElementList_DragOver(object sender, DragEventArgs e)
        {
            TreeListNode dragNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;

            e.Effect = GetDragDropEffect(sender as TreeList, dragNode);
        }

        private void ElementList_CalcNodeDragImageIndex(object sender, CalcNodeDragImageIndexEventArgs e)
        {
            TreeList tl = sender as TreeList;

            // The focused node stands in for the dragged node here. -1 shows no drag image when
            // the drop would be refused.
            if (GetDragDropEffect(tl, tl.FocusedNode) == DragDropEffects.None)
            {
                e.ImageIndex = -1;
            }
            else
            {
                e.ImageIndex = 1;
            }
        }

        /// <summary>
        /// Reads the current mouse position instead of event coordinates, so DragOver and
        /// CalcNodeDragImageIndex can both use it. A move is allowed for any node dropped on
        /// another node of the same level, such as group on group or snippet on a snippet in any
        /// group, and for a snippet dropped on a group that has no snippets. A drop on itself, on
        /// empty space, a snippet on a non-empty group, or a group on a snippet gives None.
        /// </summary>
        private DragDropEffects GetDragDropEffect(TreeList tl, TreeListNode dragNode)
        {
            Point tlClientPoint = tl.PointToClient(Control.MousePosition);
            TreeListNode targetNode = tl.CalcHitInfo(tlClientPoint).Node;

            if (dragNode != null && targetNode != null && dragNode != targetNode)
            {
                if (targetNode.Level == dragNode.Level)
                {
                    return DragDropEffects.Move;
                }
                else if (targetNode.Level < dragNode.Level
                    && targetNode.Nodes.Count == 0)
                {
                    return DragDropEffects.Move;
                }
            }

            return DragDropEffects.None;
        }

        /// <summary>
        /// Moves the focused node one place up among its siblings. A snippet that is already first
        /// in its group, or any snippet while sorting is on, moves into the previous group instead,
        /// and it stays put when it is in the first group. Example: the top snippet of group 3
        /// becomes a child of group 2.
        /// </summary>
        private void MoveUpButton_Click(object sender, EventArgs e)
        {
            TreeListNode focusedNode = ElementList.FocusedNode;

            if (focusedNode == null)
            {
                return;
            }

            int newIndex = ElementList.GetNodeIndex(focusedNode) - 1;

            // While sorted, a snippet's position inside a group follows its name, so only a move
            // to another group changes anything.
            if ((SortButton.Checked && focusedNode.ParentNode != null)
                || (focusedNode.ParentNode != null && newIndex < 0))
            {
                int parentIndex = ElementList.GetNodeIndex(focusedNode.ParentNode);

                if (parentIndex > 0)
                {
                    ElementList.MoveNode(focusedNode, ElementList.Nodes[parentIndex - 1]);
                }
            }
            else
            {
                // Groups, and snippets with room above them, just change index within their parent
                // here.
                ElementList.SetNodeIndex(focusedNode, newIndex);
            }
        }

        /// <summary>
        /// Mirrors MoveUpButton_Click. A snippet that is already last in its group, or any snippet
        /// while sorted, moves to the next group and is set to index 0 there. The last group has no
        /// next group, so its snippet stays where it is.
        /// </summary>
        private void MoveDownButton_Click(object sender, EventArgs e)
        {
            TreeListNode focusedNode = ElementList.FocusedNode;

            if (focusedNode == null)
            {
                return;
            }

            int newIndex = ElementList.GetNodeIndex(focusedNode) + 1;

            if ((SortButton.Checked && focusedNode.ParentNode != null)
                || (focusedNode.ParentNode != null && newIndex > focusedNode.ParentNode.Nodes.Count - 1))
            {
                int parentIndex = ElementList.GetNodeIndex(focusedNode.ParentNode);

                if (parentIndex < ElementList.Nodes.Count - 1)
                {
                    ElementList.MoveNode(focusedNode, ElementList.Nodes[parentIndex + 1]);
                    ElementList.SetNodeIndex(focusedNode, 0);
                }
            }
            else
            {
                ElementList.SetNodeIndex(focusedNode, newIndex);
            }
        }

        /// <summary>
        /// Appends an empty top-level group with a new GUID as id and opens the name editor on it.
        /// If the name is left blank, ElementList_ValidatingEditor refuses it and
        /// ElementList_HiddenEditor then deletes the node, so an abandoned group does not stay in
        /// the tree.
        /// </summary>
        private void AddGroupButton_Click(object sender, EventArgs e)
        {
            TreeListNode newNode = ElementList.AppendNode(
                new object[] { "", true, deleteImage },
                -1
                );

            newNode.Tag = Guid.NewGuid().ToString();
            newNode.Expanded = true;

            newNode.Selected = true;

            ElementList.FocusedColumn = element;
            ElementList.ShowEditor();
            ElementList.ActiveEditor.EditValue = " ";
            ElementList.ActiveEditor.EditValue = "";
        }

        /// <summary>
        /// Checking or unchecking Export on a group copies the value to all of its snippets. On a
        /// snippet it affects only that node, since a snippet has no children. The group's own
        /// check is never recomputed from its snippets.
        /// </summary>
        private void ElementList_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column == ExportCheck)
            {
                ElementList.BeginUnboundLoad();
                foreach (TreeListNode childNode in ElementList.FocusedNode.Nodes)
                {
                    childNode.SetValue(ExportCheck, e.Value);
                }
                // The focused node itself also gets the value here, so it matches its children at
                // once.
                ElementList.FocusedNode.SetValue(ExportCheck, e.Value);
                ElementList.EndUnboundLoad();
            }
        }

        /// <summary>
        /// A click inside the Export column header toggles every node. The new value is the inverse
        /// of the first group's value: if that group is checked, all groups and snippets become
        /// unchecked, whatever their mixed states were.
        /// </summary>
        private void ElementList_MouseUp(object sender, MouseEventArgs e)
        {
            Point eLocation = new Point(e.X, e.Y);
            TreeListHitInfo hi = ElementList.CalcHitInfo(eLocation);

            // Checking the count first guards the Nodes[0] read below.
            if (hi.Column == ExportCheck && ElementList.Nodes.Count > 0)
            {
                if (ElementList.ViewInfo.ColumnsInfo[hi.Column].Bounds.Contains(eLocation))
                {
                    ElementList.BeginUnboundLoad();
                    bool newCheckValue = !(bool)ElementList.Nodes[0].GetValue(ExportCheck);
                    foreach (TreeListNode parentNode in ElementList.Nodes)
                    {
                        parentNode.SetValue(ExportCheck, newCheckValue);
                        foreach (TreeListNode childNode in parentNode.Nodes)
                        {
                            childNode.SetValue(ExportCheck, newCheckValue);
                        }
                    }
                    ElementList.EndUnboundLoad();
                }
            }
        }

        /// <summary>
        /// Columns[0] is the name column, the first one the designer adds. Turning sorting off
        /// calls ClearSorting. The move buttons also read SortButton.Checked to decide how to move
        /// a snippet.
        /// </summary>
        private void SortButton_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckButton).Checked)
            {
                ElementList.Columns[0].SortOrder = SortOrder.Ascending;
            }
            else
            {
                ElementList.ClearSorting();
            }
        }

        /// <summary>
        /// The old node's edits are written back before the panel is refilled. In the other order,
        /// the new node's values would be stored into the old one. A group (level 0) or no focus
        /// clears and disables the panel.
        /// </summary>
        private void ElementList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            SaveSnippet(e.OldNode);

            if (e.Node != null && e.Node.Level == 1)
            {
                PopulateDetails(e.Node);
            }
            else
            {
                DisableDetails();
            }
        }

        /// <summary>
        /// Writes the details panel into the snippet's XmlElement. The memo becomes its inner text,
        /// and each font attribute is written only while its Save checkbox is ticked and removed
        /// otherwise. Groups, and nodes without an XmlElement Tag, are ignored.
        /// </summary>
        private void SaveSnippet(TreeListNode node)
        {
            if (node == null || node.Level != 1)
            {
                return;
            }

            XmlElement xMyTextsSnippet = node.Tag as XmlElement;

            if (xMyTextsSnippet == null)
            {
                return;
            }

            xMyTextsSnippet.InnerText = TextMemo.Text;

            if (SaveFontName.Checked)
            {
                xMyTextsSnippet.SetAttribute("fontName", FontName.Text);
            }
            else
            {
                xMyTextsSnippet.RemoveAttribute("fontName");
            }

            float fontSize;

            // The size is parsed in the current culture, the form the combo shows, and stored in
            // invariant form. For example, "10,5" under a comma-decimal culture becomes
            // fontSize="10.5". An empty or unparsable entry removes the attribute.
            if (SaveFontSize.Checked && FontSize.EditValue != null && float.TryParse(FontSize.EditValue.ToString(), out fontSize))
            {
                xMyTextsSnippet.SetAttribute("fontSize",
                    fontSize.ToString(CultureInfo.InvariantCulture)
                    );
            }
            else
            {
                xMyTextsSnippet.RemoveAttribute("fontSize");
            }

            // One checkbox governs all three decoration flags, each stored as 1 or 0.
            if (SaveFontDecoration.Checked)
            {
                xMyTextsSnippet.SetAttribute("fontBold", Bold.Checked ? "1" : "0");
                xMyTextsSnippet.SetAttribute("fontItalic", Italic.Checked ? "1" : "0");
                xMyTextsSnippet.SetAttribute("fontUnderline", Underline.Checked ? "1" : "0");
            }
            else
            {
                xMyTextsSnippet.RemoveAttribute("fontBold");
                xMyTextsSnippet.RemoveAttribute("fontItalic");
                xMyTextsSnippet.RemoveAttribute("fontUnderline");
            }
        }

        /// <summary>
        /// Loads a snippet into the details panel. Each font editor is enabled only when its
        /// attribute exists, and the Save checkboxes are then ticked to match. Their CheckedChanged
        /// handlers therefore leave the editors enabled exactly as set here.
        /// </summary>
        private void PopulateDetails(TreeListNode node)
        {
            XmlElement xMyTextsSnippet = (XmlElement)node.Tag;

            // Enabling the text memo must be the 1st to enable
            TextMemo.Enabled = true;

            // Enabling the fonts before filling in the text is important so the memo
            // can be formatted if the fonts are available on the system
            FontName.Enabled = xMyTextsSnippet.HasAttribute("fontName");
            FontSize.Enabled = xMyTextsSnippet.HasAttribute("fontSize");
            Bold.Enabled = xMyTextsSnippet.HasAttribute("fontBold");
            Italic.Enabled = xMyTextsSnippet.HasAttribute("fontItalic");
            Underline.Enabled = xMyTextsSnippet.HasAttribute("fontUnderline");

            TextMemo.Text = xMyTextsSnippet.InnerText;

            if (FontName.Enabled)
            {
                FontName.EditValue = xMyTextsSnippet.GetAttribute("fontName");
            }
            else
            {
                FontName.EditValue = null;
            }

            if (FontSize.Enabled)
            {
                // FileHelpers.ParseFloat reads the stored value, and ToString formats it in the
                // current culture, matching the combo items added in ManageMyTextsForm_Shown.
                FontSize.EditValue = FileHelpers.ParseFloat(xMyTextsSnippet.GetAttribute("fontSize")).ToString();
            }
            else
            {
                FontSize.EditValue = null;
            }

            // When an attribute is missing, the button keeps its previous checked state. That
            // state is not stored unless SaveFontDecoration is ticked below.
            if (Bold.Enabled)
            {
                Bold.Checked = FileHelpers.ParseBool(xMyTextsSnippet.GetAttribute("fontBold"));
            }

            if (Italic.Enabled)
            {
                Italic.Checked = FileHelpers.ParseBool(xMyTextsSnippet.GetAttribute("fontItalic"));
            }

            if (Underline.Enabled)
            {
                Underline.Checked = FileHelpers.ParseBool(xMyTextsSnippet.GetAttribute("fontUnderline"));
            }

            // Checkboxes are enabled after the previous if statements because previously we've been
            // checking to see if the attributes exist (which is used to set the checkbox). If we
            // were unable to find the attribute, the control would therefore be disabled, but we need
            // the checkbox to be enabled to allow the user to save it.
            SaveFontName.Enabled = true;
            SaveFontSize.Enabled = true;
            SaveFontDecoration.Enabled = true;

            SaveFontName.Checked = FontName.Enabled;
            SaveFontSize.Checked = FontSize.Enabled;
            // Decoration follows Bold alone. A snippet with fontItalic but no fontBold gets this
            // box unchecked, which disables all three buttons and drops the decoration attributes
            // on its next save.
            SaveFontDecoration.Checked = Bold.Enabled;
        }

        /// <summary>
        /// Clears the values before disabling the controls. Unticking the Save checkboxes at the
        /// end also fires their handlers, which disable the editors again.
        /// </summary>
        private void DisableDetails()
        {
            TextMemo.Text = string.Empty;
            FontName.EditValue = null;
            FontSize.EditValue = null;
            FontSize.Text = null;
            Bold.Checked = false;
            Italic.Checked = false;
            Underline.Checked = false;

            TextMemo.Enabled = false;
            FontName.Enabled = false;
            FontSize.Enabled = false;
            Bold.Enabled = false;
            Italic.Enabled = false;
            Underline.Enabled = false;
            SaveFontName.Enabled = false;
            SaveFontSize.Enabled = false;
            SaveFontDecoration.Enabled = false;

            SaveFontName.Checked = false;
            SaveFontSize.Checked = false;
            SaveFontDecoration.Checked = false;
        }

        /// <summary>
        /// Only the name column is checked. The value is trimmed and stored trimmed, so "
        /// Greetings " becomes "Greetings". A blank or whitespace-only name is refused with the
        /// localized NameEmpty message.
        /// </summary>
        private void ElementList_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (ElementList.FocusedColumn == element)
            {
                string name = e.Value.ToString().Trim();

                if (name.Length == 0)
                {
                    e.Valid = false;
                    e.ErrorText = resources.GetString("ManageMyTextsForm_NameEmpty");
                }

                e.Value = name;
            }
        }

        private void ElementList_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // Set for any value refused by ElementList_ValidatingEditor.
            e.ExceptionMode = ExceptionMode.Ignore;
        }

        /// <summary>
        /// Runs after the cell editor closes. A focused node whose name is still empty is deleted,
        /// which removes a group added by AddGroupButton_Click that never got a name.
        /// </summary>
        private void ElementList_HiddenEditor(object sender, EventArgs e)
        {
            if (ElementList.FocusedNode == null)
            {
                return;
            }

            if (ElementList.FocusedColumn == element && String.IsNullOrEmpty(ElementList.FocusedNode[element].ToString()))
            {
                ElementList.BeginUnboundLoad();
                ElementList.DeleteNode(ElementList.FocusedNode);
                ElementList.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Suggests a file name built from the user name and a yyMMddHHmmss timestamp. It writes
        /// only the snippets checked for export, shows a success message and opens Explorer with
        /// the file selected. The dialog is disposed whether or not a file was chosen.
        /// </summary>
        private void ExportButton_Click(object sender, EventArgs e)
        {
            var saveFileDialog = new SaveFileDialog();

            saveFileDialog.CheckPathExists = true;
            saveFileDialog.ValidateNames = true;
            saveFileDialog.DefaultExt = "xml";
            saveFileDialog.FileName = String.Format("MyTexts_{0}_{1}.xml",
                Environment.UserName,
                System.DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture)
                );
            saveFileDialog.Filter = "Northwind Tools - My Texts (*.xml)|*.xml";
            saveFileDialog.Title = resources.GetString("ManageMyTextsForm_ExportDialogTitle");

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Save(saveFileDialog.FileName, true);
                UiHelpers.ShowInformation(resources.GetString("ManageMyTextsForm_ExportSuccessful"), FormLocation.NearCursor, false);
                Process.Start("explorer.exe", "/select, " + saveFileDialog.FileName);
            }

            saveFileDialog.Dispose();
        }

        /// <summary>
        /// Merges another file into the tree, then saves the whole tree to the main path right
        /// away, so imported texts are kept even if the form is then closed with Close.
        /// </summary>
        private void ImportButton_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();

            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.DefaultExt = "xml";
            openFileDialog.Filter = "Northwind Tools - My Texts (*.xml)|*.xml";
            openFileDialog.Multiselect = false;
            openFileDialog.ShowReadOnly = false;
            openFileDialog.Title = resources.GetString("ManageMyTextsForm_ImportDialogTitle");

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // A null document means loading failed, and the ImportFailed error is shown
                // instead.
                SafeXmlDocument xDoc = FileHelpers.LoadXmlDocument(openFileDialog.FileName);

                if (xDoc != null)
                {
                    // Counts every imported snippet that has a name and an id, whether it was
                    // added, replaced or copied; the success message shows this number.
                    int snippetCount = 0;

                    // The dialog's check box sets applyToAll through ref. Once it is ticked, the
                    // last replace answer is reused for every later duplicate.
                    bool applyToAll = false;
                    bool replace = false;

                    foreach (XmlElement xImportSet in xDoc.SelectNodes("/rendavo/set"))
                    {
                        string setName = xImportSet.GetAttributeInCurrentCulture("name");

                        if (!string.IsNullOrEmpty(setName) && xImportSet.HasAttribute("id"))
                        {
                            string setId = xImportSet.GetAttribute("id");

                            TreeListNode parentNode = null;

                            // Groups match by id only. A match keeps the existing group's name,
                            // and an unmatched group is appended with the imported name and id.
                            foreach (TreeListNode tlnSet in ElementList.Nodes)
                            {
                                if (tlnSet.Tag.ToString().Equals(setId))
                                {
                                    parentNode = tlnSet;
                                    break;
                                }
                            }

                            if (parentNode == null)
                            {
                                parentNode = ElementList.AppendNode(
                                    new object[] { setName, true, deleteImage },
                                    -1,
                                    setId
                                    );
                            }

                            foreach (XmlElement xImportSnippet in xImportSet.SelectNodes("snippet"))
                            {
                                string snippetName = xImportSnippet.GetAttributeInCurrentCulture("name");

                                if (!string.IsNullOrEmpty(snippetName) && xImportSnippet.HasAttribute("id"))
                                {
                                    string snippetId = xImportSnippet.GetAttribute("id");

                                    snippetCount++;

                                    TreeListNode existingSnippetNode = null;

                                    // The search for a duplicate covers snippets in every group,
                                    // not only the matched one, so a replaced snippet stays in the
                                    // group where it already is.
                                    foreach (TreeListNode tnlSet in ElementList.Nodes)
                                    {
                                        foreach (TreeListNode tnlSnippet in tnlSet.Nodes)
                                        {
                                            if (((XmlElement)tnlSnippet.Tag).GetAttribute("id").Equals(snippetId))
                                            {
                                                existingSnippetNode = tnlSnippet;
                                                break;
                                            }
                                        }

                                        if (existingSnippetNode != null)
                                        {
                                            break;
                                        }
                                    }

                                    if (existingSnippetNode != null)
                                    {
                                        if (!applyToAll)
                                        {
                                            replace = UiHelpers.ShowMessageBoxWithCheck(
                                                string.Format(resources.GetString("ManageMyTextsForm_ImportReplaceElement"), snippetName),
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question,
                                                MessageBoxDefaultButton.Button2,
                                                resources.GetString("Import_ApplyToAll"),
                                                ref applyToAll
                                                ) == DialogResult.Yes;
                                        }

                                        // Replace keeps the existing node, but its element and
                                        // shown name are taken from the imported snippet.
                                        if (replace)
                                        {
                                            existingSnippetNode.Tag = xImportSnippet;
                                            existingSnippetNode.SetValue(element, snippetName);

                                            // The panel is refilled so it shows the replaced
                                            // content instead of the old element's.
                                            if (ElementList.FocusedNode == existingSnippetNode)
                                            {
                                                PopulateDetails(existingSnippetNode);
                                            }
                                        }
                                        else
                                        {
                                            // Declining keeps both snippets. The imported one gets
                                            // a new GUID id so the two ids no longer clash, and it
                                            // goes into the matched or new group.
                                            xImportSnippet.SetAttribute("id", Guid.NewGuid().ToString());

                                            ElementList.AppendNode(
                                                new object[] { snippetName, true, deleteImage },
                                                parentNode,
                                                xImportSnippet
                                                );
                                        }
                                    }
                                    else
                                    {
                                        ElementList.AppendNode(
                                            new object[] { snippetName, true, deleteImage },
                                            parentNode,
                                            xImportSnippet
                                            );
                                    }
                                }
                            }
                        }
                    }

                    UiHelpers.ShowInformation(String.Format(
                        resources.GetString("ManageMyTextsForm_ImportSuccessful"),
                        snippetCount
                        ), FormLocation.NearCursor, false);

                    Save(TextWizard.MyTextsXmlPath);
                }
                else
                {
                    UiHelpers.ShowError(resources.GetString("ManageMyTextsForm_ImportFailed"), FormLocation.NearCursor);
                }
            }

            openFileDialog.Dispose();
        }

        /// <summary>
        /// Adds one extra font name to the FontName list and keeps the list sorted, then fills the
        /// size combo. Each size is formatted in the current culture, so 10.5 shows as "10,5" under
        /// a comma-decimal culture, the same form SaveSnippet parses back.
        /// </summary>
        private void ManageMyTextsForm_Shown(object sender, EventArgs e)
        {
            FontName.Properties.Items.Add("Aptos");
            FontName.Properties.Sorted = true;

            double[] commonFontSizes = { 8, 9, 10, 10.5, 11, 12, 14, 16, 18, 20, 24, 28, 32, 36, 40, 44, 48, 54, 60, 66, 72, 80, 88, 96};
            foreach (double commonFontSize in commonFontSizes)
            {
                FontSize.Properties.Items.Add(commonFontSize.ToString());
            }
        }

        /// <summary>
        /// Each Save checkbox enables or disables the editors it governs, so only values that
        /// SaveSnippet will store can be edited.
        /// </summary>
        private void SaveFontName_CheckedChanged(object sender, EventArgs e)
        {
            FontName.Enabled = SaveFontName.Checked;
        }

        private void SaveFontSize_CheckedChanged(object sender, EventArgs e)
        {
            FontSize.Enabled = SaveFontSize.Checked;
        }

        private void SaveFontDecoration_CheckedChanged(object sender, EventArgs e)
        {
            Bold.Enabled = SaveFontDecoration.Checked;
            Italic.Enabled = SaveFontDecoration.Checked;
            Underline.Enabled = SaveFontDecoration.Checked;
        }

        /// <summary>
        /// Asks before any deletion, with No as the default button. Deleting a group removes its
        /// snippets from the last index down, so the indexes still to be visited stay valid, and
        /// records each snippet's id in deletedElements before removing the group itself.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            TreeListNode focusedNode = ElementList.FocusedNode;

            if (focusedNode == null)
            {
                return;
            }

            if (focusedNode.Level == 0)
            {
                DialogResult result = UiHelpers.AskQuestion(
                String.Format(resources.GetString("ManageMyTextsForm_DeleteGroup"), focusedNode[element]),
                MessageBoxButtons.YesNo,
                MessageBoxDefaultButton.Button2,
                FormLocation.NearCursor,
                MessageBoxIcon.Question
                );

                if (result == DialogResult.Yes)
                {
                    ElementList.BeginUnboundLoad();

                    for (int iChild = focusedNode.Nodes.Count - 1; iChild >= 0; iChild--)
                    {
                        TreeListNode childNode = focusedNode.Nodes[iChild];
                        deletedElements.Add(((XmlElement)childNode.Tag).GetAttribute("id"));
                        ElementList.DeleteNode(childNode);
                    }

                    ElementList.DeleteNode(focusedNode);

                    ElementList.EndUnboundLoad();
                }
            }
            else if (focusedNode.Level == 1)
            {
                DialogResult result = UiHelpers.AskQuestion(
                    String.Format(resources.GetString("ManageMyTextsForm_DeleteElement"), focusedNode[element]),
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2,
                    FormLocation.NearCursor,
                    MessageBoxIcon.Question
                    );

                if (result == DialogResult.Yes)
                {
                    // The id is read from the Tag before the node is deleted.
                    deletedElements.Add(((XmlElement)focusedNode.Tag).GetAttribute("id"));
                    ElementList.BeginUnboundLoad();
                    ElementList.DeleteNode(focusedNode);
                    ElementList.EndUnboundLoad();
                }
            }
        }
    }
}
