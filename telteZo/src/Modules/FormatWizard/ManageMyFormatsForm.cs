using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.FormatWizard
{
    /// <summary>
    /// Renames, orders, deletes, exports and imports the presets of MyFormats.xml. Groups carry
    /// their id string as Tag, presets their XmlElement; presets without a group are top nodes.
    /// A node's check box marks it for export.
    /// </summary>
    public partial class ManageMyFormatsForm : XtraForm
    {
        private static Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Modules.FormatWizard.ManageMyFormatsForm));

        private SafeXmlDocument xMyFormats;

        public ManageMyFormatsForm(SafeXmlDocument xMyFormats)
        {
            InitializeComponent();

            Logo.Image = UiHelpers.GetLogo(this.Handle, false);

            this.xMyFormats = xMyFormats;

            PopulateTree();

            this.Text = resources.GetString("Form_Text");

            Heading.Text = resources.GetString("Heading_Text");

            // The three buttons have no caption of their own, so their tooltip is shown as well.
            ExportButton.Text = ExportButton.ToolTip = resources.GetString("ExportButton_ToolTip");
            ImportButton.Text = ImportButton.ToolTip = resources.GetString("ImportButton_ToolTip");
            AddGroupButton.Text = AddGroupButton.ToolTip = resources.GetString("AddGroupButton_ToolTip");

            SortButton.ToolTip = resources.GetString("SortButton_ToolTip");
            DeleteButton.ToolTip = resources.GetString("DeleteButton_ToolTip");

            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // Buttons are sized to their localized captions; OK and Close get 10 extra pixels.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            AddGroupButton.Width = AddGroupButton.CalcBestSize().Width;

            ExportButton.Width = ExportButton.CalcBestSize().Width;
            ImportButton.Width = ImportButton.CalcBestSize().Width;
        }

        private static bool IsGroup(TreeListNode node)
        {
            return node.Tag is string;
        }

        /// <summary>
        /// Loads groups and ungrouped presets in file order. Nameless groups and presets without a
        /// name or an id are skipped. Groups with no expanded attribute open expanded.
        /// </summary>
        private void PopulateTree()
        {
            ElementList.BeginUnboundLoad();

            foreach (XmlElement xExisting in xMyFormats.SelectNodes("/rendavo/group | /rendavo/preset"))
            {
                string name = xExisting.GetAttributeInCurrentCulture("name");

                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                if (xExisting.Name == "preset")
                {
                    if (xExisting.HasAttribute("id"))
                    {
                        AppendNode(name, null, xExisting);
                    }
                    continue;
                }

                TreeListNode tlnGroup = AppendNode(name, null, xExisting.GetAttribute("id"));

                foreach (XmlElement xExistingPreset in xExisting.SelectNodes("preset"))
                {
                    string presetName = xExistingPreset.GetAttributeInCurrentCulture("name");

                    if (!string.IsNullOrEmpty(presetName) && xExistingPreset.HasAttribute("id"))
                    {
                        AppendNode(presetName, tlnGroup, xExistingPreset);
                    }
                }

                tlnGroup.Expanded = !xExisting.HasAttribute("expanded") || FileHelpers.ParseBool(xExisting.GetAttribute("expanded"));
            }

            ElementList.EndUnboundLoad();
        }

        /// <summary>
        /// Appends a node, marked for export.
        /// </summary>
        private TreeListNode AppendNode(string name, TreeListNode parentNode, object tag)
        {
            TreeListNode node = ElementList.AppendNode(new object[] { name }, parentNode, tag);
            node.Checked = true;
            return node;
        }

        /// <summary>
        /// Every preset node: the ungrouped ones and those in groups.
        /// </summary>
        private IEnumerable<TreeListNode> PresetNodes()
        {
            foreach (TreeListNode tln in ElementList.Nodes)
            {
                if (!IsGroup(tln))
                {
                    yield return tln;
                }
                else
                {
                    foreach (TreeListNode tlnPreset in tln.Nodes)
                    {
                        yield return tlnPreset;
                    }
                }
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            Save(FormatWizard.MyFormatsXmlPath);

            this.Close();
        }

        /// <summary>
        /// Rebuilds the whole document from the tree, so the tree order, names and expanded state
        /// become the saved state. With export set, only checked presets are written, and groups
        /// left with no presets are dropped. Returns false after reporting any error.
        /// </summary>
        private bool Save(string xmlPath, bool export = false)
        {
            try
            {
                xMyFormats = new SafeXmlDocument();

                XmlElement xRoot = xMyFormats.CreateElement("rendavo");
                xMyFormats.AppendChild(xRoot);

                foreach (TreeListNode tln in ElementList.Nodes)
                {
                    if (!IsGroup(tln))
                    {
                        if (!export || tln.Checked)
                        {
                            xRoot.AppendChild(ImportPreset(tln));
                        }
                        continue;
                    }

                    XmlElement xGroup = xMyFormats.CreateElement("group");
                    xGroup.SetAttributeInCurrentCulture("name", tln.GetValue(element).ToString());
                    xGroup.SetAttribute("id", tln.Tag.ToString());
                    xGroup.SetAttribute("expanded", tln.Expanded ? "1" : "0");

                    foreach (TreeListNode tlnPreset in tln.Nodes)
                    {
                        if (!export || tlnPreset.Checked)
                        {
                            xGroup.AppendChild(ImportPreset(tlnPreset));
                        }
                    }

                    // An empty group is still kept in a normal save, so groups the user created
                    // but has not filled yet survive.
                    if (!export || xGroup.ChildNodes.Count > 0)
                    {
                        xRoot.AppendChild(xGroup);
                    }
                }

                xMyFormats.Save(xmlPath);
            }
            catch (Exception ex)
            {
                UiHelpers.ReportError(ex, EventLogEntryType.Warning);

                return false;
            }

            return true;
        }

        /// <summary>
        /// A deep copy of the node's preset in the new document, under the node's current name.
        /// </summary>
        private XmlElement ImportPreset(TreeListNode tlnPreset)
        {
            XmlElement xPreset = (XmlElement)xMyFormats.ImportNode((XmlElement)tlnPreset.Tag, true);
            xPreset.SetAttributeInCurrentCulture("name", tlnPreset.GetValue(element).ToString());
            return xPreset;
        }

        /// <summary>
        /// The nearest group before (step -1) or after (step 1) the given top node, or null.
        /// </summary>
        private TreeListNode NeighbourGroup(TreeListNode node, int step)
        {
            for (int i = ElementList.GetNodeIndex(node) + step; i >= 0 && i < ElementList.Nodes.Count; i += step)
            {
                if (IsGroup(ElementList.Nodes[i]))
                {
                    return ElementList.Nodes[i];
                }
            }
            return null;
        }

        private void MoveUpButton_Click(object sender, EventArgs e)
        {
            TreeListNode focusedNode = ElementList.FocusedNode;

            if (focusedNode == null)
            {
                return;
            }

            int newIndex = ElementList.GetNodeIndex(focusedNode) - 1;

            // While sorting is on, the index within a group has no visible effect, so a preset
            // moves to the previous group instead. It also does so when it is already first in its
            // group. A preset in the first group stays where it is.
            if ((SortButton.Checked && focusedNode.ParentNode != null)
                || (focusedNode.ParentNode != null && newIndex < 0))
            {
                TreeListNode previousGroup = NeighbourGroup(focusedNode.ParentNode, -1);

                if (previousGroup != null)
                {
                    ElementList.MoveNode(focusedNode, previousGroup);
                }
            }
            else if (newIndex >= 0)
            {
                ElementList.SetNodeIndex(focusedNode, newIndex);
            }
        }

        private void MoveDownButton_Click(object sender, EventArgs e)
        {
            TreeListNode focusedNode = ElementList.FocusedNode;

            if (focusedNode == null)
            {
                return;
            }

            int newIndex = ElementList.GetNodeIndex(focusedNode) + 1;

            // Mirror of MoveUp: sorted or already last in its group moves the preset to the next
            // group, where it is put first.
            if ((SortButton.Checked && focusedNode.ParentNode != null)
                || (focusedNode.ParentNode != null && newIndex > focusedNode.ParentNode.Nodes.Count - 1))
            {
                TreeListNode nextGroup = NeighbourGroup(focusedNode.ParentNode, 1);

                if (nextGroup != null)
                {
                    ElementList.MoveNode(focusedNode, nextGroup);
                    ElementList.SetNodeIndex(focusedNode, 0);
                }
            }
            else if (newIndex < focusedNode.OwnerCollection.Count)
            {
                ElementList.SetNodeIndex(focusedNode, newIndex);
            }
        }

        /// <summary>
        /// Adds an unnamed group at the end with a new id and opens its name editor at once. If
        /// the name is left empty, HiddenEditor deletes the new group.
        /// </summary>
        private void AddGroupButton_Click(object sender, EventArgs e)
        {
            TreeListNode newNode = AppendNode("", null, Guid.NewGuid().ToString());
            newNode.Expanded = true;

            ElementList.FocusedNode = newNode;
            ElementList.FocusedColumn = element;
            ElementList.ShowEditor();
        }

        /// <summary>
        /// Checking or clearing a group does the same to all its presets.
        /// </summary>
        private void ElementList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (IsGroup(e.Node))
            {
                foreach (TreeListNode childNode in e.Node.Nodes)
                {
                    childNode.Checked = e.Node.Checked;
                }
            }
        }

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
        /// Names are trimmed, and an empty or all-blank name is rejected with a message.
        /// </summary>
        private void ElementList_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (ElementList.FocusedColumn == element)
            {
                string name = e.Value.ToString().Trim();

                if (name.Length == 0)
                {
                    e.Valid = false;
                    e.ErrorText = resources.GetString("NameEmpty");
                }

                e.Value = name;
            }
        }

        /// <summary>
        /// Any node whose name is empty when its editor closes is removed. This is what discards a
        /// new group the user did not name.
        /// </summary>
        private void ElementList_HiddenEditor(object sender, EventArgs e)
        {
            if (ElementList.FocusedNode == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(ElementList.FocusedNode[element].ToString()))
            {
                ElementList.BeginUnboundLoad();
                ElementList.DeleteNode(ElementList.FocusedNode);
                ElementList.EndUnboundLoad();
            }
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            var saveFileDialog = new SaveFileDialog();

            saveFileDialog.CheckPathExists = true;
            saveFileDialog.ValidateNames = true;
            saveFileDialog.DefaultExt = "xml";
            // Suggested name from the user name and a timestamp, for example
            // MyFormats_jdoe_240131093000.xml.
            saveFileDialog.FileName = String.Format("MyFormats_{0}_{1}.xml",
                Environment.UserName,
                System.DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture)
                );
            saveFileDialog.Filter = "My Formats (*.xml)|*.xml";
            saveFileDialog.Title = resources.GetString("ExportDialogTitle");

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (Save(saveFileDialog.FileName, true))
                {
                    UiHelpers.ShowInformation(resources.GetString("ExportSuccessful"), FormLocation.NearCursor, false);
                    // Opens Explorer with the exported file selected.
                    Process.Start("explorer.exe", "/select, " + saveFileDialog.FileName);
                }
            }

            saveFileDialog.Dispose();
        }

        /// <summary>
        /// Merges the groups and presets of a chosen file into the tree and then saves to the main
        /// file straight away. Groups are matched by id; an unknown id adds a new group at the end.
        /// A preset whose id is already in the tree replaces it, or is kept as a copy under a new
        /// id, as the user answers.
        /// </summary>
        private void ImportButton_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();

            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.DefaultExt = "xml";
            openFileDialog.Filter = "My Formats (*.xml)|*.xml";
            openFileDialog.Multiselect = false;
            openFileDialog.ShowReadOnly = false;
            openFileDialog.Title = resources.GetString("ImportDialogTitle");

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // A null result means the file could not be loaded.
                SafeXmlDocument xDoc = FileHelpers.LoadXmlDocument(openFileDialog.FileName);

                if (xDoc != null)
                {
                    int presetCount = 0;

                    bool applyToAll = false;
                    bool replace = false;

                    void Import(XmlElement xImportPreset, TreeListNode parentNode)
                    {
                        string presetName = xImportPreset.GetAttributeInCurrentCulture("name");

                        if (string.IsNullOrEmpty(presetName) || !xImportPreset.HasAttribute("id"))
                        {
                            return;
                        }

                        presetCount++;

                        string presetId = xImportPreset.GetAttribute("id");
                        TreeListNode existingPresetNode = PresetNodes().FirstOrDefault(n => ((XmlElement)n.Tag).GetAttribute("id").Equals(presetId));

                        if (existingPresetNode != null)
                        {
                            // Once "apply to all" is ticked, the last answer is reused for every
                            // later duplicate in this import without asking again.
                            if (!applyToAll)
                            {
                                replace = UiHelpers.ShowMessageBoxWithCheck(
                                    string.Format(resources.GetString("ImportReplaceElement"), presetName),
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button2,
                                    resources.GetString("Import_ApplyToAll"),
                                    ref applyToAll
                                    ) == DialogResult.Yes;
                            }

                            if (replace)
                            {
                                existingPresetNode.Tag = xImportPreset;
                                existingPresetNode.SetValue(element, presetName);
                                return;
                            }

                            // Keeping both needs a fresh id, so the copy can be told apart from
                            // the existing preset on later imports.
                            xImportPreset.SetAttribute("id", Guid.NewGuid().ToString());
                        }

                        AppendNode(presetName, parentNode, xImportPreset);
                    }

                    foreach (XmlElement xImport in xDoc.SelectNodes("/rendavo/group | /rendavo/preset"))
                    {
                        if (xImport.Name == "preset")
                        {
                            Import(xImport, null);
                            continue;
                        }

                        string groupName = xImport.GetAttributeInCurrentCulture("name");

                        if (!string.IsNullOrEmpty(groupName) && xImport.HasAttribute("id"))
                        {
                            string groupId = xImport.GetAttribute("id");

                            TreeListNode parentNode = ElementList.Nodes.Cast<TreeListNode>().FirstOrDefault(n => IsGroup(n) && n.Tag.ToString().Equals(groupId))
                                ?? AppendNode(groupName, null, groupId);

                            foreach (XmlElement xImportPreset in xImport.SelectNodes("preset"))
                            {
                                Import(xImportPreset, parentNode);
                            }
                        }
                    }

                    UiHelpers.ShowInformation(String.Format(
                        resources.GetString("ImportSuccessful"),
                        presetCount
                        ), FormLocation.NearCursor, false);

                    Save(FormatWizard.MyFormatsXmlPath);
                }
                else
                {
                    UiHelpers.ShowError(resources.GetString("ImportFailed"), FormLocation.NearCursor);
                }
            }

            openFileDialog.Dispose();
        }

        /// <summary>
        /// Deletes the focused group with its presets, or the focused preset, after confirmation.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            TreeListNode focusedNode = ElementList.FocusedNode;

            if (focusedNode == null)
            {
                return;
            }

            DialogResult result = UiHelpers.AskQuestion(
                String.Format(resources.GetString(IsGroup(focusedNode) ? "DeleteGroup" : "DeleteElement"), focusedNode[element]),
                MessageBoxButtons.YesNo,
                MessageBoxDefaultButton.Button2,
                FormLocation.NearCursor,
                MessageBoxIcon.Question
                );

            if (result == DialogResult.Yes)
            {
                ElementList.BeginUnboundLoad();
                ElementList.DeleteNode(focusedNode);
                ElementList.EndUnboundLoad();
            }
        }
    }
}
