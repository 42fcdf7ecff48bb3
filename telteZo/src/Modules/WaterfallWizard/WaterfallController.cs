/*
 * Declares the option sets of the waterfall chart wizard: axes and their titles, chart
 * orientation, label kinds and number formats, legend placement, gridlines, tick marks and the
 * entries of general label menus. Almost every enum starts at 1, and several include a No member;
 * Gridlines and ScaleLabel are the ones with a 0 member. FormatLabel, FormatLabelPercent and
 * ScaleLabel use explicit values with gaps, so their numbers cannot be inferred from position.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Documents;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using DevExpress.Ribbon;
using DevExpress.Utils.Menu;
using DevExpress.XtraLayout;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Services;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit.Layout;
using DevExpress.Utils.UI.Touch;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.Utils.DragDrop;
using DevExpress.Utils.Extensions;
using DevExpress.XtraRichEdit.Services.Implementation;
using DevExpress.XtraSpellChecker;
using DevExpress.Charts.Native;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Office = Microsoft.Office.Core;
using telteZo.Properties;
using PPT = Microsoft.Office.Interop.PowerPoint;
using Forms = System.Windows.Forms;
using static System.Net.WebRequestMethods;
using Microsoft.Web.WebView2.WinForms;
using talraNex;
using telteZo.Modules.SmartElements.Controls;
using DevExpress.XtraRichEdit.Model;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.Utils.Win.Hook;
using DevExpress.PivotGrid.Criteria;
using NamedPipeWrapper;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using DevExpress.XtraPrintingLinks;
using System.Windows.Controls;
using System.Management;
using Office2 = Microsoft.Office.Interop.Word;

namespace telteZo.Modules.WaterfallWizard
{
    public enum AxisPosition
    {
        Low = 1,
        High
    }

    public enum AxisTitlePosition
    {
        Left = 1,
        Bottom,
        LeftTop,
        LeftBottom,
        BottomLeft,
        BottomRight,
        /// <summary>
        /// No is 7, after the six placements, rather than 0.
        /// </summary>
        No
    }

    public enum AxisType
    {
        Category = 1,
        Values
    }

    public enum ChartBuild
    {
        Up = 1,
        Down,
    }

    public enum ChartPointPosition
    {
        Top = 1,
        Bottom,
        TopM,
        BottomM,
    }

    public enum ChartType
    {
        Column = 1,
        Bar,
    }

    /// <summary>
    /// Same members and values as the timeline wizard's DragType: None = 1 through Move = 10.
    /// </summary>
    public enum DragType
    {
        None = 1,
        Left,
        Right,
        Up,
        Down,
        NWSELeftTop,
        NWSERightBottom,
        NESWRightTop,
        NESWLeftBottom,

        Move
    }

    public enum FormatLabel
    {
        EnF0 = 1,
        EnF1 = 2,
        EnF2 = 3,
        EnF3 = 4,

        /// <summary>
        /// The De group restarts at 5, so each DeFn is its EnFn plus 4 (EnF2 = 3, DeF2 = 7).
        /// </summary>
        DeF0 = 5,
        DeF1 = 6,
        DeF2 = 7,
        DeF3 = 8,
    }

    public enum FormatLabelPercent
    {
        EnF0 = 1,
        EnF1 = 2,
        EnF2 = 3,

        /// <summary>
        /// No member takes 4, which keeps DeF0 to DeF2 at 5 to 7, the same numbers as in
        /// FormatLabel.
        /// </summary>
        DeF0 = 5,
        DeF1 = 6,
        DeF2 = 7,
    }

    /// <summary>
    /// No is 0, so default(Gridlines) is No; Major and Minor are plain values, not flags.
    /// </summary>
    public enum Gridlines
    {
        No = 0,
        Major = 1,
        Minor = 2
    }

    public enum LabelType
    {
        ChartPoint = 1,
        LegendSerie,
        ChartTotal,
        AxisCategory,
        AxisValue,
        AxisTitle,
        AxisLabel,
        DiffArrow,
        DiffArrowCagr,
        LineValue,
        Legend,
        No
    }

    public enum LabelsGeneralMenu
    {
        AutoPosition = 1,
        FormatAll,
        DeleteAll,
        AddAll
    }

    public enum LayoutDiffArrow
    {
        No = 1,
        Level,
        Total,
        Cagr,
        LineValue
    }

    public enum LegendPosition
    {
        Top = 1,
        Left,
        Right,
        Bottom,

        LeftTop,
        LeftBottom,

        RightTop,
        RightBottom,

        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        No
    }

    public enum PlusLabel
    {
        Abs = 1,
        Proc,
        AbsProc,
        ProcAbs,
        AbsProcWrap,
        ProcAbsWrap,
    }

    public enum ScaleLabel
    {
        /// <summary>
        /// eP values equal their suffix (eP3 = 3, eP12 = 12), with 7, 10 and 11 unused.
        /// </summary>
        eP0 = 0,
        eP1 = 1,
        eP2 = 2,
        eP3 = 3,
        eP4 = 4,
        eP5 = 5,
        eP6 = 6,
        eP8 = 8,
        eP9 = 9,
        eP12 = 12,

        /// <summary>
        /// Each eM value is 13 plus its suffix: eM1 = 14, eM3 = 16, eM6 = 19.
        /// </summary>
        eM1 = 14,
        eM2 = 15,
        eM3 = 16,
        eM6 = 19,
    }

    public enum SelectionProperty
    {
        Bold = 1,
        Italic,
        Underline,
        Superscript,
        Subscript,
        FontSize,
        Plus,
    }

    public enum TextPosition
    {
        Left = 1,
        Center = 2,
        Right = 3,
        Top = 4,
        Bottom = 5,
        /// <summary>
        /// Left through Bottom carry the same numbers as the timeline wizard's TextPosition; No = 6
        /// is added here.
        /// </summary>
        No = 6
    }

    public enum TickMark
    {
        Major = 1,
        Minor
    }

    public enum TickMarkMenu
    {
        /// <summary>
        /// None is 1, so 0 is not a named TickMarkMenu.
        /// </summary>
        None = 1,
        Inside,
        Outside,
        Cross
    }

    public enum TotalLabelsGeneralMenu
    {
        FormatAll = 1,
        DeleteAll,
        AddAll
    }

}
