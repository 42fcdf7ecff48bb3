/*
 * Declares a bit-flag scope; All is -1 with every bit set, so All.HasFlag(x) is true for any
 * member, and HasFlag(None) is true for any value because None is 0.
 */
using System;
using System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using DevExpress.XtraEditors;
using DevExpress.Utils.Menu;
using telteZo.Properties;
using Office = Microsoft.Office.Core;
using DevExpress.Charts.Model;

namespace telteZo.Modules.MasterWizard
{
    [Flags()]
    public enum SearchAndReplaceScope
    {
        None = 0,
        SlideMaster = 1,
        TitleMaster = 2,
        CustomLayouts = 4,
        Slides = 8,
        All = -1,
    }
}
