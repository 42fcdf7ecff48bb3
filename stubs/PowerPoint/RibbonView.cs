// Stand-in for PowerPoint's ribbon: shows the add-in's custom UI XML as tabs of buttons and menus whose callbacks
// (onAction, getLabel, getEnabled, getVisible, getPressed, getImage, getContent, ...) reach the add-in by name; the onAction of a
// repurposed built-in command (customUI commands) runs before that command, which it may cancel. The tabs of a contextual tab
// set show, and their controls are queried, only while its object is selected (the chart tools: a chart).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace PowerPoint
{
    public class RibbonView : TabControl
    {
        private readonly AddInLoader loader;
        private readonly Func<object> context;
        private readonly Action<string, Action, bool> run;
        private readonly List<KeyValuePair<XElement, Control>> shown = new List<KeyValuePair<XElement, Control>>();
        private readonly Dictionary<TabPage, XElement> contextual = new Dictionary<TabPage, XElement>();

        /// <param name="run">Runs a callback for the host, which notes what it changed.</param>
        public RibbonView(AddInLoader loader, Func<object> context, Action<string, Action, bool> run)
        {
            this.loader = loader;
            this.context = context;
            this.run = run;
            Dock = DockStyle.Top;
            Height = 120;
            loader.App.WindowSelectionChange += sel => { if (IsHandleCreated) BeginInvoke((Action)ShowContextualTabs); };
        }

        private static string A(XElement e, string name) => (string)e.Attribute(name);

        private RibbonControl ControlOf(XElement e) => new RibbonControl(A(e, "id") ?? A(e, "idMso") ?? A(e, "idQ"), A(e, "tag"), context());

        private T Get<T>(XElement e, string callback, T fallback, params object[] more)
        {
            string name = A(e, callback);
            if (name == null)
                return fallback;
            try
            {
                var r = loader.Invoke(name, new object[] { ControlOf(e) }.Concat(more).ToArray());
                return r is T t ? t : fallback;
            }
            catch (Exception ex)
            {
                run("error in " + name + ": " + (ex.InnerException ?? ex).Message, null, false);
                return fallback;
            }
        }

        private string Label(XElement e)
        {
            // a split button is labelled by the button it holds
            var main = e.Name.LocalName == "splitButton" ? e.Elements().FirstOrDefault(x => x.Name.LocalName == "button" || x.Name.LocalName == "toggleButton") : null;
            if (main != null)
                return Label(main);
            return Get(e, "getLabel", A(e, "label") ?? A(e, "id") ?? A(e, "idMso") ?? "");
        }

        private bool Flag(XElement e, string attr, string callback, bool fallback)
        {
            bool value = A(e, attr) != null ? bool.Parse(A(e, attr)) : fallback;
            return Get(e, callback, value);
        }

        public void Load(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;
            var root = XElement.Parse(xml);
            TabPages.Clear();
            shown.Clear();
            contextual.Clear();
            foreach (var tab in root.Descendants().Where(x => x.Name.LocalName == "tab"))
            {
                var page = new TabPage(Label(tab)) { Tag = A(tab, "id") ?? A(tab, "idMso") };
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (var group in tab.Elements().Where(x => x.Name.LocalName == "group"))
                {
                    var box = new GroupBox { Text = Label(group), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(3, 3, 3, 0) };
                    var inner = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = true, Height = 80, MaximumSize = new Size(0, 80) };
                    AddControls(group, inner);
                    box.Controls.Add(inner);
                    flow.Controls.Add(box);
                    Track(group, box);
                }
                page.Controls.Add(flow);
                if (tab.Parent.Name.LocalName == "tabSet")
                    contextual.Add(page, tab.Parent);
                else
                    TabPages.Add(page);
            }
            var commands = root.Descendants().Where(x => x.Name.LocalName == "command" && A(x, "onAction") != null).ToDictionary(x => A(x, "idMso"));
            loader.App.CommandBars.Repurposed = id => commands.TryGetValue(id, out var command) && Cancelled(command);
            string onLoad = A(root, "onLoad");
            if (onLoad != null)
                run("onLoad", () => loader.Invoke(onLoad, new RibbonUI(this)), false);
            Refresh(null);
        }

        /// <summary>A repurposed built-in command: its onAction gets the control and cancelDefault, which it may set.</summary>
        private bool Cancelled(XElement command)
        {
            var args = new object[] { ControlOf(command), false };
            loader.Invoke(A(command, "onAction"), args);
            return (bool)args[1];
        }

        /// <summary>Whether the object of a contextual tab set is selected: for the chart tools, one chart.</summary>
        private bool Selected(XElement tabSet)
        {
            var sel = (context() as Microsoft.Office.Interop.PowerPoint.DocumentWindow)?.Selection;
            return A(tabSet, "idMso") == "TabSetChartTools" && sel?.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionShapes
                && sel.ShapeRange.Count == 1 && sel.ShapeRange.HasChart == Microsoft.Office.Core.MsoTriState.msoTrue;
        }

        /// <summary>After a selection change: a contextual tab shows while its object is selected; its controls are queried as it appears.</summary>
        private void ShowContextualTabs()
        {
            foreach (var pair in contextual)
                if (!Selected(pair.Value))
                    TabPages.Remove(pair.Key);
                else if (!TabPages.Contains(pair.Key))
                {
                    TabPages.Add(pair.Key);
                    Refresh(null);
                }
        }

        private void Track(XElement e, Control c) => shown.Add(new KeyValuePair<XElement, Control>(e, c));

        private void AddControls(XElement parent, Control into)
        {
            foreach (var e in parent.Elements())
            {
                Control c = null;
                switch (e.Name.LocalName)
                {
                    case "button":
                    case "control":
                        c = new Button { AutoSize = true };
                        c.Click += (s, a) => Act(e);
                        break;
                    case "toggleButton":
                    case "checkBox":
                        var cb = new CheckBox { AutoSize = true, Appearance = e.Name.LocalName == "toggleButton" ? System.Windows.Forms.Appearance.Button : System.Windows.Forms.Appearance.Normal };
                        cb.Click += (s, a) => Act(e, cb.Checked);
                        c = cb;
                        break;
                    case "menu":
                    case "splitButton":
                    case "dynamicMenu":
                    case "gallery":
                    case "dropDown":
                    case "comboBox":
                        var mb = new Button { AutoSize = true };
                        mb.Click += (s, a) => ShowMenu(e, mb);
                        c = mb;
                        break;
                    case "editBox":
                        var tb = new TextBox { Width = 80 };
                        tb.Leave += (s, a) => Act(e, tb.Text);
                        c = tb;
                        break;
                    case "labelControl":
                        c = new Label { AutoSize = true };
                        break;
                    case "box":
                    case "buttonGroup":
                        AddControls(e, into);
                        continue;
                    default:
                        continue;
                }
                into.Controls.Add(c);
                Track(e, c);
            }
        }

        private void Act(XElement e, params object[] more)
        {
            string name = A(e, "onAction") ?? A(e, "onChange");
            if (name != null)
                run(Label(e), () => loader.Invoke(name, new object[] { ControlOf(e) }.Concat(more).ToArray()), false);
            else if (A(e, "idMso") != null && context() is Microsoft.Office.Interop.PowerPoint.DocumentWindow wnd)
                run(Label(e), () => wnd.Application.CommandBars.ExecuteMso(A(e, "idMso")), false);
            Refresh(null);
        }

        private void ShowMenu(XElement e, Control at)
        {
            var menu = new ContextMenuStrip();
            string kind = e.Name.LocalName;
            if (kind == "dynamicMenu")
            {
                string xml = Get<string>(e, "getContent", null);
                if (xml != null)
                    AddItems(XElement.Parse(xml), menu.Items);
            }
            else if (kind == "gallery" || kind == "dropDown" || kind == "comboBox")
            {
                var items = e.Elements().Where(x => x.Name.LocalName == "item").ToList();
                int count = items.Count > 0 ? items.Count : Get(e, "getItemCount", 0);
                for (int i = 0; i < count; i++)
                {
                    int index = i;
                    string id = items.Count > 0 ? A(items[i], "id") : Get(e, "getItemID", "item" + i, i);
                    string label = items.Count > 0 ? A(items[i], "label") ?? id : Get(e, "getItemLabel", id, i);
                    menu.Items.Add(label, null, (s, a) => Act(e, id, index));
                }
                foreach (var b in e.Elements().Where(x => x.Name.LocalName == "button"))
                    menu.Items.Add(Label(b), null, (s, a) => Act(b));
            }
            else if (kind == "splitButton")
                foreach (var part in e.Elements())
                {
                    if (part.Name.LocalName == "menu")
                        AddItems(part, menu.Items);
                    else
                        AddItems(new XElement("split", part), menu.Items);
                }
            else
                AddItems(e, menu.Items);
            menu.Show(at, new Point(0, at.Height));
        }

        private void AddItems(XElement parent, ToolStripItemCollection items)
        {
            foreach (var e in parent.Elements())
            {
                var el = e;
                if (!Flag(e, "visible", "getVisible", true))
                    continue;
                switch (e.Name.LocalName)
                {
                    case "button":
                        items.Add(new ToolStripMenuItem(Label(e), null, (s, a) => Act(el)) { Enabled = Flag(e, "enabled", "getEnabled", true) });
                        break;
                    case "toggleButton":
                    case "checkBox":
                        bool pressed = Get(e, "getPressed", false);
                        items.Add(new ToolStripMenuItem(Label(e), null, (s, a) => Act(el, !pressed)) { Checked = pressed, Enabled = Flag(e, "enabled", "getEnabled", true) });
                        break;
                    case "menu":
                    case "splitButton":
                        var sub = new ToolStripMenuItem(Label(e));
                        AddItems(e, sub.DropDownItems);
                        items.Add(sub);
                        break;
                    case "dynamicMenu":
                        var dyn = new ToolStripMenuItem(Label(e));
                        string xml = Get<string>(e, "getContent", null);
                        if (xml != null)
                            AddItems(XElement.Parse(xml), dyn.DropDownItems);
                        items.Add(dyn);
                        break;
                    case "menuSeparator":
                        items.Add(new ToolStripSeparator());
                        break;
                }
            }
        }

        /// <summary>Calls the get* callbacks again for one control (by id) or all.</summary>
        public void Refresh(string id)
        {
            foreach (var pair in shown)
            {
                var e = pair.Key;
                var c = pair.Value;
                if (id != null && A(e, "id") != id || e.Ancestors().Any(x => x.Name.LocalName == "tabSet" && !Selected(x)))
                    continue;
                if (c is TextBox)
                    c.Text = Get(e, "getText", c.Text);
                else
                    c.Text = e.Name.LocalName == "menu" || e.Name.LocalName == "dynamicMenu" || e.Name.LocalName == "splitButton" ? Label(e) + " ▾" : Label(e);
                c.Enabled = Flag(e, "enabled", "getEnabled", true);
                c.Visible = Flag(e, "visible", "getVisible", true);
                if (c is CheckBox cb)
                    cb.Checked = Get(e, "getPressed", false);
                if (c is ButtonBase b && A(e, "getImage") != null && Get<object>(e, "getImage", null) is Image img)
                {
                    b.Image = new Bitmap(img, 16, 16);
                    b.TextImageRelation = TextImageRelation.ImageBeforeText;
                }
            }
        }

        public void ActivateTab(string id)
        {
            foreach (TabPage p in TabPages)
                if ((string)p.Tag == id)
                    SelectedTab = p;
        }
    }
}
