using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Core;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules;

namespace telteZo
{
    /// <summary>
    /// The add-in's task pane, one per document window: the groups of UI.xml with the buttons of
    /// their modules while the licence is valid or a trial runs, else the activation entry.
    /// </summary>
    [System.Runtime.InteropServices.Guid("EE000002-3B34-41A2-8EF5-A4FF4E95EBF5")]
    [System.Runtime.InteropServices.ProgId("telteZo.TaskPane")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class TaskPane : UserControl
    {
        private const int TASK_PANE_WIDTH = 250;

        private readonly FlickerFreeFlowLayoutPanel panel;

        public CustomTaskPane CustomTaskPane { get; set; }

        public int WindowHandle { get; set; }

        /// <summary>
        /// The 250 width is scaled by UiHelpers.Zoom for the pane's window.
        /// </summary>
        public int TaskPaneWidth => UiHelpers.Zoom(TASK_PANE_WIDTH, WindowHandle);

        public Dictionary<string, Module> Modules { get; } = new Dictionary<string, Module>();

        public ColorBar ColorBar { get; }

        public TaskPane()
        {
            panel = new FlickerFreeFlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true
            };
            ColorBar = new ColorBar { Dock = DockStyle.Bottom };
            // The fill panel is added before the docked bar. WinForms docks the later-added
            // ColorBar first, so the panel fills what is left above it.
            Controls.Add(panel);
            Controls.Add(ColorBar);
            Build();
        }

        /// <summary>
        /// Lays the pane out anew, e.g. after an activation or a change of language.
        /// </summary>
        public void Rebuild()
        {
            // Modules are disposed before the controls they created.
            panel.SuspendLayout();
            DisposeModules();
            // The list copy is needed because disposing a control removes it from panel.Controls
            // during the loop.
            foreach (Control control in panel.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }
            Build();
            panel.ResumeLayout();
            Ribbon.RibbonManager.Invalidate();
        }

        public void InvalidateColorBar()
        {
            ColorBar.LoadPalette();
        }

        public void ResetTaskPaneWidth()
        {
            CustomTaskPane.Width = TaskPaneWidth;
        }

        public void DisposeModules()
        {
            foreach (var module in Modules.Values)
            {
                module.Dispose();
            }
            Modules.Clear();
        }

        private void Build()
        {
            // Without a licence only the activation button is built and no module is created.
            if (!AddIn.Licensed)
            {
                var activation = new Button { Text = Resources.Ribbon.RibbonManager.ee_1003_Label, AutoSize = true };
                activation.Click += (sender, e) => AddIn.ShowActivation();
                panel.Controls.Add(activation);
                return;
            }

            foreach (var group in UiLayout.Groups)
            {
                var name = group.GetAttribute("module");
                // The heading reads "<module>_Label" from the module's resources and falls back to
                // the raw module name. This call also creates the module.
                var heading = new TaskPaneGroupHeading { Text = GetModule(name).ResourceManager?.GetString(name + "_Label") ?? name, Width = TaskPaneWidth };
                var buttons = new FlickerFreeFlowLayoutPanel { AutoSize = true, Margin = Padding.Empty };
                foreach (XmlElement element in group.ChildNodes.OfType<XmlElement>())
                {
                    var control = CreateControl(element);
                    // At 100% scaling with a margin of 3 on each side, a labelled button is 250 -
                    // 6 = 244 wide.
                    if (control is TaskPaneButton button && button.ShowLabel)
                    {
                        // A labelled button takes a row of its own.
                        button.Width = TaskPaneWidth - button.Margin.Horizontal;
                    }
                    // An element of unknown kind yields null and is skipped.
                    if (control != null)
                    {
                        buttons.Controls.Add(control);
                    }
                }
                panel.Controls.AddRange(new Control[] { heading, buttons, new TaskPaneDivider { Width = TaskPaneWidth } });
            }
        }

        /// <summary>
        /// One module per name per pane, created on first use and shared by every group and item
        /// that names it.
        /// </summary>
        private Module GetModule(string name)
        {
            if (!Modules.TryGetValue(name, out var module))
            {
                module = UiLayout.CreateModule(name, this);
                Modules.Add(name, module);
            }
            return module;
        }

        private Control CreateControl(XmlElement element)
        {
            var module = GetModule(UiLayout.GetModuleName(element));
            var id = element.GetAttribute("id");
            var tag = element.GetAttribute("tag");
            // Labels and images are on unless the attribute is exactly "0"; a missing attribute
            // means on.
            var showLabel = element.GetAttribute("showLabel") != "0";
            var showImage = element.GetAttribute("showImage") != "0";
            switch (element.LocalName)
            {
                case "button":
                case "toggleButton":
                    return module.CreateButton(id, showLabel, showImage, "", "", "", tag);
                case "dropButton":
                    var dropButton = module.CreateDropButton(id, showLabel, showImage, true, "", "", "", tag);
                    AddItems(element, dropButton.DropMenu);
                    return dropButton;
                case "splitButton":
                    var splitButton = module.CreateSplitButton(id, showLabel, showImage, "", "", "", tag);
                    AddItems(element, splitButton.DropMenu);
                    return splitButton;
                case "textEdit":
                    return module.CreateTextEdit(id);
                default:
                    return null;
            }
        }

        private void AddItems(XmlElement element, ToolStripDropDown menu)
        {
            foreach (XmlElement item in element.SelectNodes("item"))
            {
                var module = GetModule(UiLayout.GetModuleName(item));
                menu.Items.Add(module.CreateDropItem(item.GetAttribute("id"), "", "", "", item.GetAttribute("tag")));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Modules are disposed along with the pane.
                DisposeModules();
            }
            base.Dispose(disposing);
        }
    }
}
