/*
 * Declares the small option sets used by smart elements: actions, border sides, check marks, drag
 * directions, redraw scope, selection and sort choices, plus SumAreas as bit flags. Most enums
 * here start at 1 and leave 0 unnamed; CheckType starts at 0.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Forms = System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils.UI.Touch;
using telteZo.Properties;
using telteZo.Shortcuts;
using Office = Microsoft.Office.Core;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils.Menu;
using System.Windows.Media.Effects;
using DevExpress.XtraGrid;
using telteZo.Modules.SmartElements.Controls;
using PPT = Microsoft.Office.Interop.PowerPoint;
using SmartElements = telteZo.Modules.SmartElements;
using System.Drawing.Printing;
using DevExpress.Utils.Diagnostics;
using static System.Net.WebRequestMethods;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using System.Windows.Media.TextFormatting;

namespace telteZo.Modules.SmartElements.Elements
{
    public enum Act
    {
        Transpose = 1,
        /// <summary>
        /// Reverse is 2, counting on from Transpose = 1; the same implicit numbering runs through
        /// the enums below.
        /// </summary>
        Reverse,
    }

    public enum BorderType
    {
        Top = 1,
        Bottom,
        Left,
        Right,
        InnerHorizontal,
        InnerVertical,
        /// <summary>
        /// Bord (7), RowColumn (8) and ColumnRow (9) follow the four outer and two inner sides in
        /// sequence.
        /// </summary>
        Bord,
        RowColumn,
        ColumnRow
    }

    public enum CheckType
    {
        Check,
        Cross,
        Empty
    }

    public enum DragType
    {
        Down = 1,
        Up,
        Right,
        Left
    }

    public enum Redraw
    {
        InStyle = 1,
        Borders,
        All,
    }

    public enum SelectOption
    {
        SelectedRows = 1,
        SelectedColumns,
        Selected,
        All
    }

    public enum SortOption
    {
        Selected = 1,
        All
    }

    [Flags]
    public enum SumAreas
    {
        /// <summary>
        /// SumAreas values combine: Vertical | Horizontal is 0x03, and None (0) means no bit is
        /// set.
        /// </summary>
        None = 0x00,
        Vertical = 0x01,
        Horizontal = 0x02,
        HorizontalRtl = 0x04
    }
}
