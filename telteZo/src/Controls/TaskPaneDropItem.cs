/*
 * Builds a menu item for a task pane drop-down that shows a module-supplied tooltip on hover and
 * offers a right-click menu for assigning, removing and managing its keyboard shortcut. The item's
 * Module, Id and Tag together form the key for every shortcut call, so the tooltip, the assign
 * action and the remove action all refer to the same command. The right-click menu is built once
 * in the constructor, owned by the item, and disposed with it. Tooltips are created on hover and
 * disposed on any press or when the pointer leaves.
 */
using System;
using System.Windows.Forms;
using telteZo.Helpers;
using telteZo.Core;
using telteZo.Modules;
using telteZo.Shortcuts;
using TaskPaneButton_Text = telteZo.Resources.Controls.TaskPaneButton;

namespace telteZo.Controls
{
    public class TaskPaneDropItem : ToolStripMenuItem
    {
        #region Private Fields

        /// <summary>
        /// The item's own shortcut menu; it is separate from the drop-down the item sits in.
        /// </summary>
        private ContextMenuStrip contextMenuStrip;

        #endregion

        #region Properties

        public Module Module { get; private set; }

        public string Id { get; private set; }

        /// <summary>
        /// Null until the first hover that yields a title or text; after that it holds the most
        /// recently created tooltip.
        /// </summary>
        public ExtendedToolTip ExtendedToolTip { get; private set; }

        public string ToolTipText { get; set; }

        public string ToolTipTitle { get; set; }

        /// <summary>
        /// Looked up on every read, so it follows assignments and removals made elsewhere; a Tag
        /// that is not a string is passed as null.
        /// </summary>
        public telteZo.Shortcuts.Shortcut Shortcut => Globals.ShortcutManager.GetShortcut(Module.Name, Id, Tag as string);

        #endregion

        #region Constructor

        public TaskPaneDropItem(Module module, string id, string tag)
        {
            Module = module;
            Id = id;
            // Stored as a string so that the handlers can read it back with "as string" as part of
            // the shortcut key.
            Tag = tag;

            MouseDown += TaskPaneDropItem_MouseDown;
            MouseLeave += TaskPaneDropItem_MouseLeave;
            MouseHover += TaskPaneDropItem_MouseHover;

            contextMenuStrip = new ContextMenuStrip();
            contextMenuStrip.Renderer = new TaskPaneToolStripRenderer();
            // Opens to the left, matching the task pane button's own menu.
            contextMenuStrip.DefaultDropDownDirection = ToolStripDropDownDirection.Left;
            contextMenuStrip.Items.Add(TaskPaneButton_Text.AssignShortcut_Label, TaskPaneButton_Text.AssignShortcut_Image).Click += AssignShortcut_Click;
            contextMenuStrip.Items.Add(TaskPaneButton_Text.RemoveShortcut_Label, TaskPaneButton_Text.RemoveShortcut_Image).Click += RemoveShortcut_Click;
            contextMenuStrip.Items.Add(new ToolStripSeparator());
            contextMenuStrip.Items.Add(TaskPaneButton_Text.ManageShortcuts_Label, TaskPaneButton_Text.ManageShortcuts_Image).Click += ManageShortcuts_Click;
        }

        #endregion

        #region Control Event Handlers

        private void ManageShortcuts_Click(object sender, EventArgs e)
        {
            // The dialog is modal, so it is disposed only after the user closes it.
            var form = new ShortcutsForm();
            PowerPointHelpers.CenterForm(form);
            form.ShowDialog();
            form.Dispose();
        }

        private void AssignShortcut_Click(object sender, EventArgs e) => 
            Globals.ShortcutManager.AssignShortcut(Module, Id, Tag as string);

        private void RemoveShortcut_Click(object sender, EventArgs e)
        {
            // RemoveShortcut reports success or failure, and either way the user sees a message
            // near the cursor naming the command's label.
            if (Globals.ShortcutManager.RemoveShortcut(Module.Name, Id, Tag as string))
            {
                UiHelpers.ShowInformation(string.Format(TaskPaneButton_Text.RemoveShortcut_Success, Module.GetLabel(Id)), FormLocation.NearCursor);
            }
            else
            {
                UiHelpers.ShowInformation(string.Format(TaskPaneButton_Text.RemoveShortcut_Error, Module.GetLabel(Id)), FormLocation.NearCursor);
            }
        }

        #endregion

        #region Event Handlers

        private void TaskPaneDropItem_MouseDown(object sender, MouseEventArgs e)
        {
            // Any press dismisses the tooltip so that it cannot cover the menu or the result of
            // the click.
            ExtendedToolTip?.Dispose();

            if (e.Button == MouseButtons.Right)
            {
                // The drop-down is closed first so the shortcut menu does not appear on top of it.
                var dropMenu = this.Parent as ContextMenuStrip;
                dropMenu?.Close();
                // Shown at the cursor since an item inside a drop-down has no fixed anchor
                // control.
                contextMenuStrip.Show(Cursor.Position);
            }
        }

        private void TaskPaneDropItem_MouseLeave(object sender, EventArgs e)
        {
            ExtendedToolTip?.Dispose();
        }

        /// <summary>
        /// Unlike the button, there is no Id check here; Module must be set, which the only
        /// constructor requires.
        /// </summary>
        private void TaskPaneDropItem_MouseHover(object sender, EventArgs e)
        {
            string tag = Tag as string;
            string title = Module.GetToolTipTitle(Id, tag, this);
            string text = Module.GetToolTipText(Id, tag, this);

            if (title != null || text != null)
            {
                // Shortcut is read twice here, and each read is a separate lookup.
                ExtendedToolTip = Shortcut != null
                    ? new ExtendedToolTip(title, Shortcut.Text, text)
                    : new ExtendedToolTip(title, text);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The menu is disposed only on explicit disposal, not on the finalizer path.
            if (disposing)
                contextMenuStrip.Dispose();
            base.Dispose(disposing);
        }
    }
}
