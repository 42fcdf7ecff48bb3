/*
 * Declares ThemeFont; None is 0, so it is what default(ThemeFont) yields.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.Fonts
{
    public enum ThemeFont
    {
        None = 0,
        Auto = 1,
        Body = 2,
        Headings = 3
    }
}
