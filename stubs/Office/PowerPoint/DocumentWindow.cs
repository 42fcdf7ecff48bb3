// Stand-in for Microsoft.Office.Interop.PowerPoint.DocumentWindow: one editing window with its view and selection.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DocumentWindow
    {
        internal DocumentWindow(Presentation pres)
        {
            Presentation = pres;
            HWND = Application.NewHwnd();
            View = new View(this);
            Selection = new Selection(this);
            Panes = new Panes(this);
        }

        public Presentation Presentation { get; }
        public Application Application => Presentation.Application;
        public dynamic Parent => Application;
        /// <summary>The window handle; the host sets it to the window it shows this one in.</summary>
        public int HWND { get; set; }
        public View View { get; }
        public Selection Selection { get; }
        public Panes Panes { get; }
        /// <summary>In normal view the active one of the three panes; in other views the one pane of that view.</summary>
        public Pane ActivePane => ViewType == PpViewType.ppViewNormal ? Panes.Item(Panes.ActiveIndex) : new Pane(Panes, ViewType);
        public PpViewType ViewType { get; set; } = PpViewType.ppViewNormal;
        public string Caption => Presentation.Name;
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; } = 720;
        public float Height { get; set; } = 540;
        public int SplitHorizontal { get; set; } = 15;
        public int SplitVertical { get; set; } = 80;
        public PpWindowState WindowState { get; set; } = PpWindowState.ppWindowNormal;
        public MsoTriState Active => Application.activeWindow == this ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        /// <summary>Screen pixel of the slide's top-left corner; the host sets it when it lays out the slide.</summary>
        public int SlideScreenLeft { get; set; }
        public int SlideScreenTop { get; set; }

        public int PointsToScreenPixelsX(float Points) => SlideScreenLeft + (int)Math.Round(Points * View.Zoom / 100f * 96f / 72f);

        public int PointsToScreenPixelsY(float Points) => SlideScreenTop + (int)Math.Round(Points * View.Zoom / 100f * 96f / 72f);

        public dynamic RangeFromPoint(int X, int Y)
        {
            var slide = View.Slide as Slide;
            if (slide == null)
                return null;
            float scale = View.Zoom / 100f * 96f / 72f;
            float px = (X - SlideScreenLeft) / scale, py = (Y - SlideScreenTop) / scale;
            for (int i = slide.Shapes.Count; i >= 1; i--)
            {
                var s = slide.Shapes.Item(i);
                if (px >= s.Left && px <= s.Left + s.Width && py >= s.Top && py <= s.Top + s.Height)
                    return s;
            }
            return null;
        }

        public void FitToPage() => View.ZoomToFit = MsoTriState.msoTrue;

        public void Activate() => Application.Activate(this);

        public void Close()
        {
            Presentation.Windows.Items.Remove(this);
            Application.RemoveWindow(this);
            if (Presentation.Windows.Count == 0)
                Presentation.Close();
        }
    }
}
