/*
 * Base class for task-pane feature modules: it builds buttons, drop buttons, split buttons, drop
 * items and text edits, and routes their clicks and Return key presses into ExecuteAll. Most
 * created controls are kept in a per-module dictionary so FindControl can look them up later by id
 * and tag. ExecuteAll wraps the subclass's Execute in a fixed sequence: undo fix, usage tracking,
 * optional clipboard preservation, focus reset, and then the shared static Executed event. Labels,
 * tooltips and images come from ResourceManager using keys built from the id, so it must be
 * assigned before those lookups run. The constructor records each concrete module type and its
 * assembly in shared Globals collections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Usage;
using Drawing = System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules
{
    using Forms = System.Windows.Forms;
    public abstract class Module : IDisposable
    {
        /// <summary>
        /// Keys are the id alone, or "id|tag" when the tag is non-empty. Dictionary.Add throws on a
        /// duplicate key, so creating two controls with the same id and tag on one module fails.
        /// Drop items are never stored here, and text edits are stored by id alone.
        /// </summary>
        private readonly Dictionary<string, Control> controls = new Dictionary<string, Control>();

        /// <summary>
        /// Static, so one subscriber sees commands from every module. It is raised at the end of
        /// each ExecuteAll with the module as sender.
        /// </summary>
        public static event EventHandler<Command> Executed;

        public bool Disposed { get; protected set; }

        public TaskPane TaskPane { get; set; }

        public string Name
        {
            get
            {
                // Name of the most derived module class, prefixed by its assembly when it comes from an extension
                var moduleType = GetType();
                var typeName = moduleType.Name;
                var assemblyName = moduleType.Assembly.GetName().Name;
                // For example, class Align in assembly telteZo yields "Align", while the same
                // class in assembly Ext yields "Ext.Align".
                if (assemblyName == "telteZo")
                    return typeName;
                return string.Join(".", new[] { assemblyName, typeName });
            }
        }

        public Microsoft.Office.Interop.PowerPoint.Application PptApp => PowerPointHelpers.PptApp;

        public CustomizableResourceManager ResourceManager { get; set; }

        /// <summary>
        /// Runs for every instance but registers a type only on its first construction. The
        /// assembly is keyed by its simple name and added only when that assembly object is not
        /// already a value in the map.
        /// </summary>
        public Module()
        {
            var ceeInheritModuleType = GetType();
            if (!Globals.AllTypes.Contains(ceeInheritModuleType))
            {
                Globals.AllTypes.Add(ceeInheritModuleType);

                var moduleAssembly = ceeInheritModuleType.Assembly;
                if (!Globals.AllAssemblies.ContainsValue(moduleAssembly))
                {
                    var assemblyName = moduleAssembly.GetName().Name;
                    Globals.AllAssemblies.Add(assemblyName, moduleAssembly);
                }
            }
        }

        public Control FindControl(string id, string tag = null)
        {
            // Builds the same key as the Create methods, so a null or empty tag gives the same
            // key: FindControl("A") and FindControl("A", "") both look up "A". Returns null when
            // nothing matches.
            var key = id + (string.IsNullOrEmpty(tag) ? "" : "|" + tag);
            controls.TryGetValue(key, out var result);
            return result;
        }

        /// <summary>
        /// label must not be null because its Length is read when showLabel is set. An empty label
        /// falls back to the resource label.
        /// </summary>
        public virtual TaskPaneButton CreateButton(string id, bool showLabel, bool showImage, string label, string toolTipTitle, string toolTipText, string tag)
        {
            TaskPaneButton result = new TaskPaneButton(this, id, showLabel, showImage, tag);
            result.Click += Button_Click;

            if (showImage)
            {
                result.Image = GetImage(id, tag, result);
                // Falls back to an image named after the runtime class name, without the assembly
                // prefix that Name adds.
                if (result.Image == null)
                    result.Image = GetImage(GetType().Name);
            }

            if (showLabel)
            {
                if (label.Length > 0)
                    result.Text = label;
                else
                    result.Text = GetLabel(id, tag, result);
            }

            // Stored directly on the control; GetToolTipTitle and GetToolTipText return these
            // values first when they are non-empty.
            result.ToolTipTitle = toolTipTitle;
            result.ToolTipText = toolTipText;
            var key = id + (string.IsNullOrEmpty(tag) ? "" : "|" + tag);
            controls.Add(key, result);

            return result;
        }

        /// <summary>
        /// Same as CreateButton, except there is no fallback to the class-name image when the id
        /// has none.
        /// </summary>
        public virtual TaskPaneDropButton CreateDropButton(string id, bool showLabel, bool showImage, bool showArrow, string label, string toolTipTitle, string toolTipText, string tag)
        {
            TaskPaneDropButton result = new TaskPaneDropButton(this, id, showLabel, showImage, showArrow, tag);
            result.Click += Button_Click;

            if (showImage)
                result.Image = GetImage(id, tag, result);

            if (showLabel)
            {
                if (label.Length > 0)
                    result.Text = label;
                else
                    result.Text = GetLabel(id, tag, result);
            }

            result.ToolTipTitle = toolTipTitle;
            result.ToolTipText = toolTipText;
            var key = id + (string.IsNullOrEmpty(tag) ? "" : "|" + tag);
            controls.Add(key, result);

            return result;
        }

        /// <summary>
        /// Same steps as CreateDropButton; split buttons also get no class-name image fallback.
        /// </summary>
        public virtual TaskPaneSplitButton CreateSplitButton(string id, bool showLabel, bool showImage, string label, string toolTipTitle, string toolTipText, string tag)
        {
            TaskPaneSplitButton result = new TaskPaneSplitButton(this, id, showLabel, showImage, tag);
            result.Click += Button_Click;

            if (showImage)
                result.Image = GetImage(id, tag, result);

            if (showLabel)
            {
                if (label.Length > 0)
                    result.Text = label;
                else
                    result.Text = GetLabel(id, tag, result);
            }

            result.ToolTipTitle = toolTipTitle;
            result.ToolTipText = toolTipText;
            var key = id + (string.IsNullOrEmpty(tag) ? "" : "|" + tag);
            controls.Add(key, result);

            return result;
        }

        /// <summary>
        /// The item is not added to the controls map, so FindControl never returns it. Its image is
        /// looked up even when it ends up null.
        /// </summary>
        public virtual ToolStripItem CreateDropItem(string id, string label, string toolTipTitle, string toolTipText, string tag)
        {
            TaskPaneDropItem result = new TaskPaneDropItem(this, id, tag);
            result.Text = label.Length > 0 ? label : GetLabel(id, tag, result);
            result.Image = GetImage(id, tag, result);
            result.Click += Item_Click;
            result.ToolTipTitle = toolTipTitle;
            result.ToolTipText = toolTipText;
            return result;
        }

        public virtual TaskPaneTextEdit CreateTextEdit(string id)
        {
            TaskPaneTextEdit result = new TaskPaneTextEdit(this, id);
            result.KeyDown += TextEdit_KeyDown;
            // Keyed by id only, so a button with the same id and an empty tag collides here.
            controls.Add(id, result);
            return result;
        }

        private void TextEdit_KeyDown(object sender, Forms.KeyEventArgs e)
        {
            TaskPaneTextEdit control = ((TaskPaneTextEdit)sender);
            // Runs the command with the box as sender and a null tag, then clears the text.
            // Execute must therefore read control.Text before it returns.
            if (e.KeyCode == Forms.Keys.Return)
            {
                ExecuteAll(control.Id, control);
                control.Text = string.Empty;
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            TaskPaneButton control = (TaskPaneButton)sender;
            // A Tag that is not a string reaches Execute as null.
            ExecuteAll(control.Id, control, control.Tag as string);
        }

        private void Item_Click(object sender, EventArgs e)
        {
            // Senders of any other type are ignored silently.
            if (sender is TaskPaneDropItem control)
                ExecuteAll(control.Id, control, control.Tag as string);
        }

        public virtual void ExecuteAll(string id, object sender, string tag = null)
        {
            // The steps run in a fixed order. If Execute throws, the focus reset and the Executed
            // event are both skipped.
            PowerPointHelpers.UndoFix();
            UsageTracker.Track(Name, id, tag);
            // Subclasses opt in per id, and Execute then runs inside
            // ClipboardHelpers.PreserveClipboard.
            if (RestoreClipboard(id))
            {
                ClipboardHelpers.PreserveClipboard(() =>
                {
                    Execute(id, sender, tag);
                });
            }
            else
            {
                Execute(id, sender, tag);
            }
            // Defaults to resetting focus. An override of ResetFocus can set the flag to false so
            // focus stays where Execute left it.
            bool resetFocus = true;
            ResetFocus(id, ref resetFocus);
            if (resetFocus)
                PowerPointHelpers.ResetFocus();
            OnExecuted(this, id, tag);
        }

        public virtual void Execute(string id, object sender, string tag) { }

        public static void OnExecuted(Module module, string id, string tag)
        {
            // The Command carries the module's Name, which has the assembly prefix for modules
            // from an extension, together with the id and tag.
            Executed?.Invoke(module, new Command(module.Name, id, tag));
        }

        public virtual bool RestoreClipboard(string id)
        {
            return false;
        }

        public virtual void ResetFocus(string id, ref bool reset)
        {

        }

        #region Dynamically fill controls from resources

        public virtual string GetLabel(string id, string tag = null, object control = null)
        {
            // For example, id "Align" reads the resource "Align_Label". The tag and control are
            // ignored here but are passed so overrides can use them.
            return ResourceManager.GetString(id + "_Label");
        }
        public virtual string GetToolTipTitle(string id, string tag = null, object control = null)
        {
            if (control is TaskPaneButton taskPaneButton && !String.IsNullOrEmpty(taskPaneButton.ToolTipTitle))
                return taskPaneButton.ToolTipTitle;
            if (control is TaskPaneDropItem taskPaneDropItem && !String.IsNullOrEmpty(taskPaneDropItem.ToolTipTitle))
                return taskPaneDropItem.ToolTipTitle;
            // Order of lookup: the control's own non-empty title, then the resource
            // "id_ToolTipTitle", then the label.
            return ResourceManager.GetString(id + "_ToolTipTitle") ?? GetLabel(id, tag, control);
        }
        public virtual string GetToolTipText(string id, string tag = null, object control = null)
        {
            if (control is TaskPaneButton taskPaneButton && !String.IsNullOrEmpty(taskPaneButton.ToolTipText))
                return taskPaneButton.ToolTipText;
            if (control is TaskPaneDropItem taskPaneDropItem && !String.IsNullOrEmpty(taskPaneDropItem.ToolTipText))
                return taskPaneDropItem.ToolTipText;
            // Unlike the title, the tooltip text has no label fallback, so it can be null.
            return ResourceManager.GetString(id + "_ToolTipText");
        }
        public virtual List<Control> GetControls(string id)
        {
            return null;
        }
        public virtual Drawing.Bitmap GetImage(string id, string tag = null, object control = null)
        {
            // Prefers a zoom-specific bitmap. With id "Align" at ZoomPercent 150 it tries
            // "Align_Image_150", then "Align_Image". A resource that is not a Bitmap counts as
            // missing.
            var result = ResourceManager.GetObject($"{id}_Image_{UiHelpers.ZoomPercent}") as Drawing.Bitmap;
            if (result == null)
                result = ResourceManager.GetObject($"{id}_Image") as Drawing.Bitmap;
            return result;
        }
        public virtual Drawing.Bitmap GetImageLarge(string id, string tag = null, object control = null)
        {
            var result = ResourceManager.GetObject($"{id}_ImageLarge_{UiHelpers.ZoomPercent}") as Drawing.Bitmap;
            if (result == null)
                result = ResourceManager.GetObject($"{id}_ImageLarge") as Drawing.Bitmap;
            // The large-image chain ends by calling GetImage, so a module that ships only small
            // images still shows something.
            if (result == null)
                result = GetImage(id, tag, control);
            return result;
        }
        /// <summary>
        /// The defaults show every control as visible, enabled and unpressed until a subclass
        /// overrides these.
        /// </summary>
        public virtual bool GetVisible(string id, string tag = null, object control = null)
        {
            return true;
        }
        public virtual bool GetEnabled(string id, string tag = null, object control = null)
        {
            return true;
        }
        public virtual bool GetPressed(string id, string tag = null, object control = null)
        {
            return false;
        }
        public virtual void Checked(string id, bool pressed, string tag = null, object control = null)
        {

        }
        public virtual string GetContent(string id, string tag = null, object control = null)
        {
            return null;
        }
        public virtual int GetItemCount(string id, string tag = null, object control = null)
        {
            return 0;
        }
        public virtual string GetItemLabel(string id, int index, string tag = null, object control = null)
        {
            return null;
        }
        public virtual int GetSelectedItemIndex(string id, string tag = null, object control = null)
        {
            return 0;
        }
        public virtual void OnActionSelected(string id, string selectedId, int selectedIndex, string tag = null, object control = null)
        {

        }
        public virtual void OnActionToggle(string id, bool pressed, string tag = null, object control = null)
        {

        }

        #endregion
        /// <summary>
        /// Does nothing here and does not set Disposed. Subclasses that hold resources override it.
        /// </summary>
        public virtual void Dispose()
        {
            
        }
    }
}
