// Stand-in for PowerPoint's main window: menus, the add-in's ribbon, slide and shape lists, the slide pane, docked task panes
// and a log of what each command changed. It raises the Application events as PowerPoint does.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Win32;

namespace PowerPoint
{
    public class HostForm : Form
    {
        private readonly ListBox slideList = new ListBox { Dock = DockStyle.Left, Width = 170, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
        private readonly ListBox shapeList = new ListBox { Dock = DockStyle.Right, Width = 260, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false, HorizontalScrollbar = true };
        private readonly SlideCanvas canvas = new SlideCanvas();
        private readonly Panel paneArea = new Panel { Dock = DockStyle.Right, Width = 0 };
        private readonly TextBox log = new TextBox { Dock = DockStyle.Bottom, Height = 130, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new System.Drawing.Font(FontFamily.GenericMonospace, 8.5f) };
        private readonly ToolStripMenuItem windowMenu = new ToolStripMenuItem("&Window");
        private readonly Dictionary<DocumentWindow, Panel> panes = new Dictionary<DocumentWindow, Panel>();
        private AddInLoader loader;
        private BuiltInCommands commands;
        private RibbonView ribbon;
        private bool updating;
        // What the views show; a change the add-in made outside a command (task pane, dialog, timer) is found on the next tick.
        private Dictionary<string, string> shown;
        private readonly Timer watch = new Timer { Interval = 250 };

        public Microsoft.Office.Interop.PowerPoint.Application App { get; private set; }

        public HostForm()
        {
            Text = "PowerPoint (stand-in)";
            Size = new Size(1280, 860);
            KeyPreview = true;
            var menu = new MenuStrip();
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&New", null, (s, e) => Run("New", () => App.Presentations.Add()));
            file.DropDownItems.Add("&Open...", null, (s, e) => Run("Open", commands.Open));
            file.DropDownItems.Add("&Save", null, (s, e) => Run("Save", () => commands.Save(false)));
            file.DropDownItems.Add("Save &As...", null, (s, e) => Run("Save As", () => commands.Save(true)));
            file.DropDownItems.Add("&Close", null, (s, e) => Run("Close", () => App.ActivePresentation.Close()));
            file.DropDownItems.Add("E&xit", null, (s, e) => Close());
            var show = new ToolStripMenuItem("Slide &Show");
            show.DropDownItems.Add("From &Beginning", null, (s, e) => Run("Slide show", () => commands.SlideShow(false)));
            var slides = new ToolStripMenuItem("S&lides");
            slides.DropDownItems.Add("&New Slide", null, (s, e) => Run("New Slide", () => App.ActivePresentation.Slides.AddSlide(App.ActivePresentation.Slides.Count + 1, App.ActivePresentation.SlideMaster.CustomLayouts.Item(2))));
            slides.DropDownItems.Add("New &Rectangle", null, (s, e) => Run("New Rectangle", () => ((Slide)App.ActiveWindow.View.Slide).Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 100, 200, 100).Select()));
            slides.DropDownItems.Add("New &Text Box", null, (s, e) => Run("New Text Box", () =>
            {
                var box = ((Slide)App.ActiveWindow.View.Slide).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 250, 300, 40);
                box.TextFrame.TextRange.Text = "Text";
                box.Select();
            }));
            slides.DropDownItems.Add("&Delete Selection", null, (s, e) => Run("Delete", () => App.ActiveWindow.Selection.ShapeRange.Delete()));
            menu.Items.AddRange(new ToolStripItem[] { file, slides, show, windowMenu });
            MainMenuStrip = menu;

            var middle = new Panel { Dock = DockStyle.Fill };
            middle.Controls.Add(canvas);
            middle.Controls.Add(shapeList);
            middle.Controls.Add(paneArea);
            middle.Controls.Add(slideList);
            Controls.Add(middle);
            Controls.Add(log);
            ribbon = null;
            Controls.Add(menu);

            slideList.SelectedIndexChanged += (s, e) => SlidesChosen();
            shapeList.SelectedIndexChanged += (s, e) => ShapesChosen();
        }

        /// <summary>Creates the Application, connects the add-in as PowerPoint does and opens a presentation.</summary>
        public void Start(string assemblyPath, string progId, string fileName)
        {
            App = new Microsoft.Office.Interop.PowerPoint.Application();
            App.HWND = (int)Handle;
            Win32Stub.RegisterWindow(Handle, "PPTFrameClass", Text);
            commands = BuiltInCommands.Register(App, this);
            canvas.Guides = () => commands.GuidesShown;
            // The host's handlers come first, so a window has its handle before the add-in sees it.
            App.WindowActivate += (pres, wnd) => ShowWindow(wnd);
            App.WindowSelectionChange += sel => { if (!updating) BeginInvoke((Action)RefreshViews); };

            loader = new AddInLoader(App);
            ribbon = new RibbonView(loader, () => App.Windows.Count > 0 ? (object)App.ActiveWindow : null, Run);
            Controls.Add(ribbon);
            Controls.SetChildIndex(ribbon, 1);
            try
            {
                loader.Load(assemblyPath, progId);
                Run("OnConnection", loader.Connect);
                ribbon.Load(loader.GetCustomUI());
                Run("OnAddInsUpdate", loader.AddInsUpdate);
                Run("CTPFactoryAvailable", () => loader.FactoryAvailable(new TaskPaneFactory(this, loader)));
                Run("OnStartupComplete", loader.StartupComplete);
            }
            catch (Exception ex)
            {
                Log("add-in not loaded: " + ex);
            }
            Run(fileName == null ? "New" : "Open " + fileName, () =>
            {
                if (fileName != null && File.Exists(fileName))
                    App.Presentations.Open(fileName);
                else
                {
                    var pres = App.Presentations.Add();
                    pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts.Item(1));
                }
            });
            watch.Tick += (s, e) => { if (!updating) LogChanges("Add-in", shown, true); };
            watch.Start();
        }

        public void Log(string line)
        {
            log.AppendText(line.Replace("\n", Environment.NewLine) + Environment.NewLine);
        }

        /// <summary>Runs a host or add-in action and logs the changes it made to the presentations.</summary>
        /// <param name="quiet">Logs nothing when nothing changed.</param>
        public void Run(string what, Action action, bool quiet = false)
        {
            if (action == null)
            {
                Log(what);
                return;
            }
            var before = App == null ? new Dictionary<string, string>() : ChangeLog.Snapshot(App);
            try
            {
                updating = true;
                action();
            }
            catch (Exception ex)
            {
                Log(what + " failed: " + (ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).Message);
            }
            finally
            {
                updating = false;
            }
            LogChanges(what, before, quiet);
        }

        /// <summary>Logs the changes made since before and refreshes the views.</summary>
        private void LogChanges(string what, Dictionary<string, string> before, bool quiet)
        {
            shown = ChangeLog.Snapshot(App);
            var changes = ChangeLog.Compare(before, shown).ToList();
            if (quiet && changes.Count == 0)
                return;
            Log(what + (changes.Count == 0 ? ": no change" : ":"));
            foreach (var c in changes)
                Log("   " + c);
            RefreshViews();
        }

        private DocumentWindow Active => App.Windows.Count > 0 ? App.ActiveWindow : null;

        /// <summary>The pane area of a window; its handle is the window's HWND.</summary>
        private Panel PaneOf(DocumentWindow wnd)
        {
            if (!panes.TryGetValue(wnd, out var panel))
            {
                panel = new Panel { Dock = DockStyle.Fill, Visible = false };
                paneArea.Controls.Add(panel);
                panes[wnd] = panel;
                wnd.HWND = (int)panel.Handle;
            }
            return panel;
        }

        private void ShowWindow(DocumentWindow wnd)
        {
            if (wnd == null)
                return;
            var mine = PaneOf(wnd);
            foreach (var p in panes.Values)
                p.Visible = p == mine;
            canvas.Window = wnd;
            Text = wnd.Presentation.Name + " - PowerPoint (stand-in)";
            LayoutPanes();
        }

        /// <summary>Docks a task pane's control in its window's pane area and follows its Visible and Width.</summary>
        public void Dock(DocumentWindow wnd, CustomTaskPane ctp)
        {
            var area = PaneOf(wnd);
            var frame = new Panel { Dock = DockStyle.Top, Visible = false };
            var title = new Label { Text = ctp.Title, Dock = DockStyle.Top, Height = 20, BackColor = Color.Gainsboro, TextAlign = ContentAlignment.MiddleLeft };
            var content = (Control)ctp.ContentControl;
            content.Dock = DockStyle.Fill;
            frame.Controls.Add(content);
            frame.Controls.Add(title);
            frame.Dock = DockStyle.Fill;
            area.Controls.Add(frame);
            ctp.Changed += (s, e) =>
            {
                if (ctp.Deleted)
                {
                    area.Controls.Remove(frame);
                    frame.Dispose();
                }
                else
                    frame.Visible = ctp.Visible;
                LayoutPanes();
            };
            frame.Tag = ctp;
            LayoutPanes();
        }

        private void LayoutPanes()
        {
            var wnd = Active;
            int width = 0;
            if (wnd != null && panes.TryGetValue(wnd, out var area))
                foreach (Control frame in area.Controls)
                    if (frame.Tag is CustomTaskPane ctp && ctp.Visible)
                        width = Math.Max(width, ctp.Width);
            paneArea.Width = width;
        }

        private void RefreshViews()
        {
            var wnd = Active;
            updating = true;
            try
            {
                windowMenu.DropDownItems.Clear();
                foreach (DocumentWindow w in App.Windows)
                {
                    var item = new ToolStripMenuItem(w.Presentation.Name, null, (s, e) => Run("Activate", () => w.Activate())) { Checked = w == wnd };
                    windowMenu.DropDownItems.Add(item);
                }
                slideList.Items.Clear();
                shapeList.Items.Clear();
                if (wnd == null)
                {
                    canvas.Window = null;
                    canvas.Invalidate();
                    return;
                }
                canvas.Window = wnd;
                var pres = wnd.Presentation;
                Slide current = null;
                try
                {
                    current = pres.Slides.Count > 0 ? (Slide)wnd.View.Slide : null;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                foreach (Slide s in pres.Slides)
                {
                    slideList.Items.Add(s.SlideIndex + ": " + s.Name + " (" + s.Shapes.Count + ")");
                    if (s == current)
                        slideList.SetSelected(slideList.Items.Count - 1, true);
                }
                if (current != null)
                {
                    var sel = wnd.Selection;
                    var chosen = sel.Type == PpSelectionType.ppSelectionShapes || sel.Type == PpSelectionType.ppSelectionText ? sel.ShapeRange.ToList() : new List<Shape>();
                    foreach (Shape s in current.Shapes)
                    {
                        string text = s.HasTextFrame == MsoTriState.msoTrue ? s.TextFrame.TextRange.Text.Replace("\r", "¶") : "";
                        shapeList.Items.Add(string.Format("{0} {1} [{2}] {3}", s.Id, s.Name, s.Type.ToString().Replace("mso", ""), text));
                        if (chosen.Contains(s))
                            shapeList.SetSelected(shapeList.Items.Count - 1, true);
                    }
                }
                canvas.Invalidate();
                LayoutPanes();
            }
            finally
            {
                updating = false;
            }
        }

        private void SlidesChosen()
        {
            var wnd = Active;
            if (updating || wnd == null || slideList.SelectedIndices.Count == 0)
                return;
            var indices = slideList.SelectedIndices.Cast<int>().Select(i => (object)(i + 1)).ToArray();
            if (indices.Length == 1)
                Run("Go to slide", () => wnd.View.GotoSlide((int)indices[0]));
            else
                Run("Select slides", () => wnd.Presentation.Slides.Range(indices).Select());
        }

        private void ShapesChosen()
        {
            var wnd = Active;
            if (updating || wnd == null)
                return;
            var slide = (Slide)wnd.View.Slide;
            var indices = shapeList.SelectedIndices.Cast<int>().Select(i => (object)(i + 1)).ToArray();
            Run("Select shapes", () =>
            {
                if (indices.Length == 0)
                    wnd.Selection.Unselect();
                else
                    slide.Shapes.Range(indices).Select();
            });
        }

        /// <summary>Key presses go to the keyboard hooks first; a key a hook ate goes no further.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool eaten = false;
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.Menu)
                eaten = Win32Stub.KeyEvent((int)e.KeyCode, true);
            else
                Run("Key " + e.KeyData, () => eaten = Win32Stub.KeyEvent((int)e.KeyCode, true), true);
            if (eaten)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (Win32Stub.KeyEvent((int)e.KeyCode, false))
                e.Handled = true;
            base.OnKeyUp(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (App != null)
            {
                foreach (var pres in App.Presentations.ToList())
                    Run("Close " + pres.Name, pres.Close);
                if (loader?.AddIn != null)
                    Run("Shutdown", loader.Shutdown);
            }
            base.OnFormClosing(e);
        }
    }
}
