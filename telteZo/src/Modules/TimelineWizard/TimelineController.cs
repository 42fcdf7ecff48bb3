/*
 * Declares the option sets of the timeline wizard: row and column kinds, drag handles, date and
 * label formats, period granularity, shape styles, text placement and weekend handling. Some enums
 * are numbered from 1 and some from 0, so only those with a 0 member, such as AddOrReplace,
 * UseDate and WeekendType, have a named default. WeekendDays is the only bit-flag enum here.
 */
using DevExpress.Charts.Native;
using DevExpress.Export.Xl;
using DevExpress.Utils;
using DevExpress.Utils.DragDrop;
using DevExpress.Utils.Extensions;
using DevExpress.Utils.UI.Touch;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.TextEditController.Helpers;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid.Events;
using telteZo.Modules.SmartElements.Controls;
using telteZo.Properties;
using telteZo.Shortcuts;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Diagnostics;
using System.Dynamic;
using System.Globalization;
using System.Runtime.CompilerServices;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.TimelineWizard
{
    public enum AddOrReplace
    {
        /// <summary>
        /// No is 0, so an unassigned AddOrReplace reads as No.
        /// </summary>
        No,
        Add,
        Replace,
    }

    /// <summary>
    /// Separate from the smart elements BorderType: values 1 to 6 agree, but here 7 is UserDefined
    /// rather than Bord.
    /// </summary>
    public enum BorderType
    {
        Top = 1,
        Bottom,
        Left,
        Right,
        InnerHorizontal,
        InnerVertical,
        UserDefined
    }

    public enum CalendarWeekType
    {
        European,
        MiddleEast,
        NorthAmerican
    }

    public enum ColumnType
    {
        Activity = 1,
        Calendar = 2,
        Responsible = 3,
        Comment = 4
    }

    public enum DestRect
    {
        Top = 1,
        Left = 2,
        Right = 3,
        Bottom = 4,
        CenterLeft = 5,
        CenterCenter = 6,
        CenterRight = 7,
        TopLeft = 8,
        TopCenter = 9,
        TopRight = 10,
        BottomLeft = 11,
        BottomCenter = 12,
        BottomRight = 13,
        TextRect = 14
    }

    public enum DragType
    {
        /// <summary>
        /// None is 1, not 0, so a comparison with None is false for default(DragType).
        /// </summary>
        None = 1,
        Left,
        Right,
        Up,
        Down,
        NWSELeftTop,
        NWSERightBottom,
        NESWRightTop,
        NESWLeftBottom,

        /// <summary>
        /// Move continues the implicit count and is 10; the blank line above does not affect
        /// numbering.
        /// </summary>
        Move
    }

    public enum FormatDate
    {
        Start,
        StartEnd,
        StartEndDays,
        StartEndWorkingDays,
        StartEnd2Lines,
        Days,
        WorkingDays
    }

    public enum FormatType
    {
        Auto,
        TextLong,
        TextMedium,
        TextShort,
        NumericLong,
        NumericShort
    }

    public enum MilestonePosition
    {
        Right = 1,
        Center = 2,
        /// <summary>
        /// Left has no explicit value and follows Center = 2, so it is 3.
        /// </summary>
        Left
    }

    public enum NebenObject
    {
        Item = 1,
        Shade,
        Calendar
    }

    public enum ObjectType
    {
        Separator = 1,
        Weekend,
        Holiday,
        RowBorder,
        ColumnBorder,
        TimelineBorder,
        Item,
        IntervalShade,
        CalendarBorder,
        CalendarPeriod,
        Heading,
        PeriodShade
    }

    public enum OverlapType
    {
        Optimal,
        Cascade,
        Full,
    }

    public enum PeriodType
    {
        Years = 1,
        Quarters,
        Periods,
        Months,
        Weeks,
        Days,
    }

    /// <summary>
    /// Years to Days carry the same numbers as PeriodType (1 to 6), so a cast maps them; Auto (0)
    /// and None (7) have no PeriodType counterpart.
    /// </summary>
    public enum SeparatorsType
    {
        Auto,
        Years,
        Quarters,
        Periods,
        Months,
        Weeks,
        Days,
        None,
    }

    public enum ShapeType
    {
        BarSolid = 1,
        BarDashed,
        ArrowSolid,
        ArrowDashed,
        Milestone1,
        Milestone1Line,
        Milestone2,
        Milestone2Line,
        ChevronSolid,
        ChevronDashed,
        Brace,
        LineGlobal,
    }

    public enum TextAlignment
    {
        Left = 1,
        Center = 2,
        Right = 3,
    }

    public enum TextPosition
    {
        Left = 1,
        Center = 2,
        Right = 3,
        Top = 4,
        Bottom = 5,
    }

    public enum UseDate
    {
        /// <summary>
        /// Hide is 0, so default(UseDate) is Hide.
        /// </summary>
        Hide = 0,
        Before = 1,
        After = 2,
        Above = 3,
        Below = 4
    }

    /// <summary>
    /// Each day owns one bit, so days combine: Saturday | Sunday is 32 + 64 = 96, and (value &amp;
    /// Friday) != 0 tests one day.
    /// </summary>
    [Flags()]
    public enum WeekendDays
    {
        Monday = 1,         // 0b000001,
        Tuesday = 1 << 1,   // 0b000010,
        Wednesday = 1 << 2, // 0b000100,
        Thursday = 1 << 3,  // 0b001000,
        Friday = 1 << 4,    // 0b010000,
        Saturday = 1 << 5,  // 0b100000,
        Sunday = 1 << 6     // 0b1000000
    }

    public enum WeekendFormatType
    {
        Hidden,
        Normal,
        Shaded
    }

    public enum WeekendType
    {
        /// <summary>
        /// Plain values counted from 0, with SaturdaySunday as the default; these numbers do not
        /// match the WeekendDays bits.
        /// </summary>
        SaturdaySunday,
        FridaySaturday,
        ThursdayFriday,
        FridaySunday,
        Friday,
        Saturday,
        Sunday
    }
}
