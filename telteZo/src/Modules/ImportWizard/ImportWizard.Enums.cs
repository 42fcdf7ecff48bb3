/*
 * Declares horizontal and vertical alignment choices and a list of size modes; every member starts
 * at 1, so a zero value, as default() gives, matches no named member.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Utils.Menu;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using telteZo.Properties;
using telteZo.Shortcuts;
using System.Resources;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraSplashScreen;

namespace telteZo.Modules.ImportWizard
{
    public enum HorizontalAlignment
    {
        Left = 1,
        Center = 2,
        Right = 3
    }

    public enum SizeMode
    {
        Original = 1,
        Fill = 2,
        Zoom = 3,
        ZoomToWidth = 4,
        ZoomToHeight = 5,
        Shrink = 6,
        ShrinkToWidth = 7,
        ShrinkToHeight = 8,
        Grow = 9,
        GrowToWidth = 10,
        GrowToHeight = 11,
        /// <summary>
        /// After Original and Fill, the modes come in groups of three, plain, to width, to height,
        /// running from 3 to 14.
        /// </summary>
        Relative = 12,
        RelativeToWidth = 13,
        RelativeToHeight = 14
    }

    public enum VerticalAlignment
    {
        Top = 1,
        Middle = 2,
        Bottom = 3
    }
}
