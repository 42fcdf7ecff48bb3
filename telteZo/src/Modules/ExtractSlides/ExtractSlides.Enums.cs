/*
 * Declares three enums whose members all start at 1, so default() yields an unnamed 0 for each.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using telteZo.Properties;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting.Drawing;

namespace telteZo.Modules.ExtractSlides
{
    [Flags]
    public enum Format
    {
        Pptx = 1,
        Pdf = 2,
        /// <summary>
        /// PptxAndPdf is Pptx | Pdf (1 | 2 = 3), so HasFlag(Pdf) is true for it, while ProtectedPdf
        /// has its own bit (4).
        /// </summary>
        PptxAndPdf = 3,
        ProtectedPdf = 4
    }

    public enum Destination
    {
        File = 1,
        Clipboard = 2,
        Email = 3
    }

    public enum Range
    {
        CompletePresentation = 1,
        SelectedSlides = 2
    }

}
