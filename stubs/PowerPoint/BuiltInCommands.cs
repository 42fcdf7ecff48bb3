// Stand-in for PowerPoint's built-in commands, which an add-in runs by idMso (CommandBars.ExecuteMso) and the host's menus run:
// clipboard, grouping, distribution, undo, opening and saving in the stand-in's file format, exit, the slide show, guides and views.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Win32;

namespace PowerPoint
{
    public class BuiltInCommands
    {
        private readonly Microsoft.Office.Interop.PowerPoint.Application app;
        private readonly Form owner;
        private ShapeRange ungrouped;

        /// <summary>Registers the commands with the Application's command bars; owner is PowerPoint's main window (null: none).</summary>
        public static BuiltInCommands Register(Microsoft.Office.Interop.PowerPoint.Application app, Form owner) => new BuiltInCommands(app, owner);

        private BuiltInCommands(Microsoft.Office.Interop.PowerPoint.Application app, Form owner)
        {
            this.app = app;
            this.owner = owner;
            var commands = app.CommandBars.Commands;
            commands["Copy"] = () => app.ActiveWindow.Selection.ShapeRange.Copy();
            commands["Cut"] = () => app.ActiveWindow.Selection.ShapeRange.Cut();
            commands["Paste"] = () => app.ActiveWindow.View.Paste();
            commands["ObjectsGroup"] = () => app.ActiveWindow.Selection.ShapeRange.Group().Select();
            commands["ObjectsUngroup"] = () =>
            {
                ungrouped = app.ActiveWindow.Selection.ShapeRange.Ungroup();
                ungrouped.Select();
                app.CommandBars.Disabled.Remove("ObjectsRegroup");
            };
            // Regroups the shapes last ungrouped.
            commands["ObjectsRegroup"] = () => ungrouped.Regroup().Select();
            app.CommandBars.Disabled.Add("ObjectsRegroup");
            commands["AlignDistributeHorizontally"] = () => Distribute(true);
            commands["AlignDistributeVertically"] = () => Distribute(false);
            commands["Undo"] = app.Undo;
            commands["FileOpen"] = Open;
            commands["FileSave"] = commands["Save"] = () => Save(false);
            // The program closes once the command that asked for it has returned.
            commands["FileExit"] = () => owner.BeginInvoke((Action)owner.Close);
            commands["SlideShowFromBeginning"] = () => SlideShow(false);
            commands["SlideShowFromCurrent"] = () => SlideShow(true);
            commands["GuidesShowHide"] = () =>
            {
                GuidesShown = !GuidesShown;
                owner?.Refresh();
            };
            // The normal view, with the slide thumbnails.
            commands["ViewThumbnailViewPowerPoint"] = () => app.ActiveWindow.ViewType = PpViewType.ppViewNormal;
        }

        /// <summary>Whether the slide pane shows the guides (through the middle of the slide).</summary>
        public bool GuidesShown { get; private set; }

        /// <summary>Spaces the selected shapes evenly between the outer two, which stay where they are.</summary>
        private void Distribute(bool horizontally)
        {
            Func<Shape, float> start = s => horizontally ? s.Left : s.Top, size = s => horizontally ? s.Width : s.Height;
            var shapes = app.ActiveWindow.Selection.ShapeRange.OrderBy(start).ToList();
            float pos = start(shapes[0]), gap = (start(shapes.Last()) + size(shapes.Last()) - pos - shapes.Sum(size)) / Math.Max(1, shapes.Count - 1);
            foreach (var s in shapes)
            {
                if (horizontally)
                    s.Left = pos;
                else
                    s.Top = pos;
                pos += size(s) + gap;
            }
        }

        public void Open()
        {
            using (var dlg = new OpenFileDialog { Filter = "Stand-in presentations (*.pptx.xml)|*.xml|All files|*.*" })
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                    app.Presentations.Open(dlg.FileName);
        }

        /// <summary>Saves the active presentation; with ask, or when it was never saved, under a name the user chooses.</summary>
        public void Save(bool ask)
        {
            var pres = app.ActivePresentation;
            if (ask || string.IsNullOrEmpty(pres.Path))
            {
                using (var dlg = new SaveFileDialog { Filter = "Stand-in presentations (*.pptx.xml)|*.xml", FileName = pres.Name + ".pptx.xml" })
                    if (dlg.ShowDialog(owner) == DialogResult.OK)
                        pres.SaveAs(dlg.FileName);
            }
            else
                pres.Save();
        }

        /// <summary>
        /// Shows the slides full screen from the first or the current slide; the document window is deactivated meanwhile and
        /// active again when the show ends, as in PowerPoint. Keys go to the keyboard hooks first; a key a hook ate goes no further.
        /// </summary>
        public void SlideShow(bool fromCurrent)
        {
            var wnd = app.ActiveWindow;
            var pres = wnd.Presentation;
            int start = fromCurrent && pres.Slides.Count > 0 ? ((Slide)wnd.View.Slide).SlideIndex : 1;
            var view = pres.SlideShowSettings.Run().View;
            using (var form = new Form { Text = "Slide Show", WindowState = FormWindowState.Maximized, FormBorderStyle = FormBorderStyle.None, BackColor = Color.Black, KeyPreview = true })
            {
                var show = new SlideCanvas { Window = wnd, Show = view, BackColor = Color.Black };
                form.Controls.Add(show);
                form.KeyDown += (s, e) =>
                {
                    if (Win32Stub.KeyEvent((int)e.KeyCode, true))
                        show.Invalidate();
                    else if (e.KeyCode == Keys.Escape || view.CurrentShowPosition >= pres.Slides.Count && e.KeyCode != Keys.Left)
                        form.Close();
                    else
                    {
                        view.GotoSlide(Math.Max(1, view.CurrentShowPosition + (e.KeyCode == Keys.Left ? -1 : 1)));
                        show.Invalidate();
                    }
                };
                form.KeyUp += (s, e) => Win32Stub.KeyEvent((int)e.KeyCode, false);
                if (start > 1)
                    view.GotoSlide(start);
                // The show ended otherwise (the add-in ended it): its window closes.
                EApplication_SlideShowEndEventHandler ended = p => form.Close();
                app.SlideShowEnd += ended;
                form.ShowDialog(owner);
                app.SlideShowEnd -= ended;
            }
            view.Exit();
        }
    }
}
