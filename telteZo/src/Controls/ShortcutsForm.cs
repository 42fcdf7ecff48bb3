using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Shortcuts;
using Shortcut = telteZo.Shortcuts.Shortcut;

namespace telteZo.Controls
{
    /// <summary>
    /// Lists the add-in's commands and the host commands that have shortcuts, lets the user assign
    /// or remove combinations, and saves the list on OK.
    /// </summary>
    public partial class ShortcutsForm : XtraForm
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Controls.ShortcutsForm));

        private readonly BindingList<ShortcutItem> items = new BindingList<ShortcutItem>();

        public ShortcutsForm()
        {
            InitializeComponent();
            Logo.Image = UiHelpers.GetLogo(Handle, false);

            Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            LabelColumn.Caption = resources.GetString("LabelColumn_Caption");
            KeysColumn.Caption = resources.GetString("KeysColumn_Caption");
            AssignButton.Text = resources.GetString("AssignButton_Text");
            RemoveButton.Text = resources.GetString("RemoveButton_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // This must run after the localized texts are set, since the best size is measured
            // from the current text. The extra 10 pixels keep the text off the button edges.
            AssignButton.Width = AssignButton.CalcBestSize().Width + 10;
            RemoveButton.Width = RemoveButton.CalcBestSize().Width + 10;
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            PopulateItems();
            PopulateTree();
        }

        /// <summary>
        /// One item per add-in command under "EE", then every stored shortcut that no command
        /// stands for (host commands under "PPT"), so saving keeps them.
        /// </summary>
        private void PopulateItems()
        {
            var manager = Globals.ShortcutManager;

            items.Add(new ShortcutItem("EE", null, 0, resources.GetString("EE_Label")));
            items.Add(new ShortcutItem("PPT", null, 0, resources.GetString("PPT_Label")));

            // A null command list gives an empty "EE" group. Commands without a label sort and
            // display by ClassIdTag.
            foreach (var command in (Globals.AllCommands ?? Enumerable.Empty<Command>()).OrderBy(c => c.Label ?? c.ClassIdTag))
            {
                var shortcut = manager.GetShortcut(command.Class, command.Id, command.Tag ?? "");
                var item = new ShortcutItem(command.ClassIdTag, "EE", 0, command.Label ?? command.ClassIdTag, shortcut);
                // Duplicates are skipped by ShortcutItem equality. The first item added wins, so a
                // command's own item takes precedence over the matching stored shortcut from the
                // loop below.
                if (!items.Contains(item))
                    items.Add(item);
            }

            foreach (var shortcut in manager.Shortcuts)
            {
                var item = new ShortcutItem(shortcut.Command, shortcut.Type == ShortcutType.PPT ? "PPT" : "EE", 0, shortcut.Label, shortcut);
                if (!items.Contains(item))
                    items.Add(item);
            }
        }

        private void PopulateTree()
        {
            // The nodes are rebuilt below, so focus is kept as the item and restored by equality
            // against the new nodes.
            var focused = ShortcutsTree.FocusedNode?.Tag as ShortcutItem;

            ShortcutsTree.BeginUnboundLoad();
            ShortcutsTree.ClearNodes();

            // Only items whose ParentID matches a root ID ("EE" or "PPT") get a node. Any other
            // item stays in the list and is still saved, but it is never shown.
            foreach (var root in items.Where(i => i.ParentID == null))
            {
                TreeListNode rootNode = ShortcutsTree.AppendNode(new object[] { root.Label, "" }, -1, root);
                foreach (var item in items.Where(i => i.ParentID == root.ID))
                {
                    TreeListNode node = ShortcutsTree.AppendNode(new object[] { item.Label, item.Keys }, rootNode, item);
                    if (item.Equals(focused))
                        ShortcutsTree.FocusedNode = node;
                }
                rootNode.Expanded = true;
            }

            ShortcutsTree.EndUnboundLoad();
            UpdateEnabledState();
        }

        private ShortcutItem FocusedItem
        {
            get
            {
                var item = ShortcutsTree.FocusedNode?.Tag as ShortcutItem;
                // Root nodes count as no selection, which disables both buttons and makes Assign
                // and double-click do nothing on them.
                return item != null && item.ParentID != null ? item : null;
            }
        }

        private void UpdateEnabledState()
        {
            AssignButton.Enabled = FocusedItem != null;
            RemoveButton.Enabled = FocusedItem?.Shortcut != null && !FocusedItem.Shortcut.Empty;
        }

        private void AssignButton_Click(object sender, EventArgs e)
        {
            var item = FocusedItem;
            if (item == null)
                return;

            using (var form = new AssignShortcutItemForm(item, items))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog(this);
            }

            // The tree is rebuilt whatever the dialog result, so any keys changed in the shared
            // list are shown.
            PopulateTree();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            var item = FocusedItem;
            if (item == null)
                return;

            // An empty lookup shortcut keeps the item's command but no keys.
            item.Shortcut = new Shortcut(item.ID);
            PopulateTree();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            var manager = Globals.ShortcutManager;
            // Root items and items without keys are left out. A removed shortcut is therefore
            // dropped from the saved list, while stored host shortcuts come through as their own
            // items.
            manager.Shortcuts = items.Where(i => i.ParentID != null && i.Shortcut != null && !i.Shortcut.Empty)
                                     .Select(i => i.Shortcut)
                                     .ToList();
            manager.SaveShortcuts();
            Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ShortcutsTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            UpdateEnabledState();
        }

        private void ShortcutsTree_DoubleClick(object sender, EventArgs e)
        {
            AssignButton_Click(sender, e);
        }
    }
}
