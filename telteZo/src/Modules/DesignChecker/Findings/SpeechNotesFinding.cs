/*
 * A text finding located in the speaker notes. It keeps the base text fix, undo and disposal, but
 * its highlight switches the window to the notes page view instead of activating the slide pane.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class SpeechNotesFinding : TextRangeFinding
    {
        public SpeechNotesFinding(Rule rule, PowerPointSlide msld, OfficeTextRange tr, string label, string description)
            : base(rule, msld, tr, label, description)
        {
        }

        /// <summary>
        /// Switches to notes page view only when the window is not already in it. The COM window
        /// reference is released before the highlight is updated.
        /// </summary>
        public override void UpdateHighlight(Highlight highlight)
        {
            PowerPoint.DocumentWindow wnd = Slide.Presentation.Window;
            if (wnd.ViewType != PowerPoint.PpViewType.ppViewNotesPage)
                wnd.ViewType = PowerPoint.PpViewType.ppViewNotesPage;
            Marshal.ReleaseComObject(wnd);
            highlight.Update(TextRange);
        }

        /// <summary>
        /// Only passes disposal on to the base, which disposes the text range.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
