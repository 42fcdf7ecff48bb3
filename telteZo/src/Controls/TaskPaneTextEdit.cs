/*
 * Provides a DevExpress text editor for the task pane that asks its Module for a tool tip title
 * and text when the cursor hovers over the inner mask box. It shows an ExtendedToolTip when either
 * value is non-null. A mouse press or leaving the control disposes the current tip.
 */
using System;
using System.Windows.Forms;
using telteZo.Modules;
using telteZo.Helpers;
using DevExpress.XtraEditors;

namespace telteZo.Controls
{
    public class TaskPaneTextEdit : TextEdit
    {
        private Module module;
        private ExtendedToolTip toolTip;

        public Module Module
        {
            get
            {
                return module;
            }
        }
        public ExtendedToolTip ExtendedToolTip
        {
            get
            {
                return toolTip;
            }
        }
        public string Id { get; set; }

        public TaskPaneTextEdit(Module module, string id, string tag = null)
        {
            this.module = module;
            Id = id;

            Tag = tag;
            // Both sides are 22 scaled minus 2, so with the 1-pixel margin on each side the
            // control occupies the scaled 22.
            Width = UiHelpers.Zoom(22, Handle) - 2;
            Height = UiHelpers.Zoom(22, Handle) - 2;
            Margin = new Padding(1, 1, 1, 1);

            MouseDown += TaskPaneTextEdit_MouseDown;
            MouseLeave += TaskPaneTextEdit_MouseLeave;
            // Hover is hooked on MaskBox, the inner edit box.
            MaskBox.MouseHover += TaskPaneTextEdit_MouseHover;
        }

        private void TaskPaneTextEdit_MouseDown(object sender, MouseEventArgs e)
        {
            if (toolTip != null) toolTip.Dispose();
        }

        private void TaskPaneTextEdit_MouseLeave(object sender, EventArgs e)
        {
            if (toolTip != null) toolTip.Dispose();
        }

        private void TaskPaneTextEdit_MouseHover(object sender, EventArgs e)
        {
            // A Tag that is not a string is passed as null.
            string tag = Tag as string;

            string title = module.GetToolTipTitle(Id, tag, this);
            string description = module.GetToolTipText(Id, tag, this);

            // When both values are null, no tip is created and the field keeps its previous
            // reference.
            if (title != null || description != null) toolTip = new ExtendedToolTip(title, description);
        }
    }
}
