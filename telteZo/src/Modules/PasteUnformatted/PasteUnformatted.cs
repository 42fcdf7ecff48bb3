/*
 * Replaces the current PowerPoint text selection with the clipboard's Unicode text, so no
 * clipboard formatting is carried over. Execute returns early unless a text selection exists,
 * deletes any selected characters, inserts the plain string in their place and moves the selection
 * past it, then releases the COM objects it took from the active window.
 */
using telteZo.Helpers;
using System;
using System.Windows.Forms;

namespace telteZo.Modules.PasteUnformatted
{
    public class PasteUnformatted : Module
    {
        public override void Execute(string id, object sender, string tag)
        {
            // Try to fetch a text selection
            if (!PowerPointHelpers.HasTextSelection(true, 0, int.MaxValue))
            {
                return;
            }

            Microsoft.Office.Interop.PowerPoint.DocumentWindow activeDocumentWindow = PowerPointHelpers.PptApp.ActiveWindow;
            Microsoft.Office.Interop.PowerPoint.Selection selection = activeDocumentWindow.Selection;
            if (selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionText)
            {
                // Grab clipboard contents as plain text
                string clipText = Clipboard.GetText(TextDataFormat.UnicodeText);

                // An empty clipboard string leaves the slide text and the selection unchanged.
                if (!clipText.Equals(string.Empty))
                {
                    Microsoft.Office.Interop.PowerPoint.TextRange selectedTextRange = selection.TextRange;
                    //  if there is actually a selection text range..
                    if (selectedTextRange.Length > 0)
                    {
                        //  delete it first
                        selectedTextRange.Delete();
                    }
                    //  insert the clipboard text..
                    selectedTextRange.InsertAfter(clipText).Characters(clipText.Length + 1,-1).Select();
                    //  release COM object..
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedTextRange);
                }
            }
            //  release COM objects..
            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            // Both objects are released whichever branch ran, since both were fetched before the
            // selection type check.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(activeDocumentWindow);
        }
    }
}
