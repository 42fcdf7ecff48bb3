/*
 * Base for a finding tied to a slide: each instance records its slide index and takes a sequential
 * Id from a counter shared by all subclasses. Highlight() builds overlay windows whose constructor
 * calls back into the subclass's UpdateHighlight to position them. Subclasses call
 * ActivateSlidePane first, so the slide pane is active before any bounds are read.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using telteZo.Helpers;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AIWizard.Findings
{
    public abstract class Finding
    {
        /// <summary>
        /// Read once when the type initializes, so it holds whatever PowerPointHelpers.PptApp was
        /// at that moment.
        /// </summary>
        public static PPT.Application PptApp = PowerPointHelpers.PptApp;

        public int SlideIndex { get; set; } = -1;

        public static int idCounter;

        public int Id { get; set; } = -1;

        public Finding(int slideIndex)
        {
            SlideIndex = slideIndex;
            // Post-increment, so the first finding gets Id 0 and the next 1, counted across every
            // subclass.
            Id = idCounter++;
        }

        public virtual List<Highlight> Highlight()
        {
            List<Highlight> highlights = new List<Highlight>();
            Highlight newHighlight = new Highlight(this) { Visible = true };
            highlights.Add(newHighlight);
            return highlights;
        }

        public void ActivateSlidePane()
        {
            if (SlideIndex == -1)
                return;

             PPT.DocumentWindow wnd = null;
             PPT.Pane pane = null;
             PPT.Panes panes = null;
             PPT.Pane slidePane = null;

            try
            {
                wnd = PptApp.ActiveWindow;
                if (wnd.ViewType != PPT.PpViewType.ppViewNormal)
                {
                    wnd.ViewType = PPT.PpViewType.ppViewNormal;
                }

                pane = wnd.ActivePane;
                if (pane.ViewType != PPT.PpViewType.ppViewSlide)
                {
                    panes = wnd.Panes;
                    // Panes is a one-based COM collection; this takes its second entry as the
                    // slide pane.
                    slidePane = panes[2];
                    if (slidePane.Active != MsoTriState.msoTrue)
                    {
                        slidePane.Activate();
                    }
                }
            }
            finally
            {
                // Each release has its own try so that a failure on one still lets the others run.
                if (panes != null) { try { Marshal.ReleaseComObject(panes); } catch { } }
                if (slidePane != null) { try { Marshal.ReleaseComObject(slidePane); } catch { } }
                if (pane != null) { try { Marshal.ReleaseComObject(pane); } catch { } }
                if (wnd != null) { try { Marshal.ReleaseComObject(wnd); } catch { } }
            }
        }

        public abstract void UpdateHighlight(Highlight highlight);
        public virtual void Dispose() { }
    }
}
