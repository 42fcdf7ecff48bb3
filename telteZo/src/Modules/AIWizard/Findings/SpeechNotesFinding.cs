/*
 * Specializes a text-range finding for speaker notes: placing the overlay first switches the
 * active window to the notes page view, then frames the range there.
 */
using telteZo.Helpers;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AIWizard.Findings
{
    public class SpeechNotesFinding : TextRangeFinding
    {
        public SpeechNotesFinding(int slideIndex, Model.OfficeTextRange tr)
            : base(slideIndex, tr)
        {

        }

        public override void UpdateHighlight(Highlight highlight)
        {
            PPT.DocumentWindow wnd = null;

            try
            {
                wnd = PptApp.ActiveWindow;
                if (wnd.ViewType != PPT.PpViewType.ppViewNotesPage)
                {
                    wnd.ViewType = PPT.PpViewType.ppViewNotesPage;
                }
                // Runs after the view switch, so the range's bounds are read while the notes page
                // is displayed.
                highlight.Update(TextRange);
            }
            finally
            {
                if (wnd != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(wnd);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

    }
}
