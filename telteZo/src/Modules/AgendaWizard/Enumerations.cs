/*
 * Enumerations for the agenda wizard: slide kinds and filters as bit flags, duration hiding,
 * sizing, links, element and field kinds, time formats, indents, insert modes, indicators,
 * headings and link handling.
 */
using System;

namespace telteZo.Modules.AgendaWizard
{
    /// <summary>
    /// These are bit flags, so a test such as (type &amp; SlideType.Single) != 0 matches both
    /// Single and SingleAndSeparating.
    /// </summary>
    [Flags]
    public enum SlideType
    {
        Single = 1,
        Separating = 2,
        SingleAndSeparating = Single | Separating, // 3
        Backup = 4,
        Any = Single | Separating | Backup // 7
    }
    [Flags]
    public enum Filter
    {
        First = 1,       // 1
        Last = 2,        // 2
        NotFirst = 4,    // 4
        NotLast = 8,     // 8
    }
    /// <summary>
    /// No is zero, so HasFlag(No) is true for every value. Hours | Minutes gives 3.
    /// </summary>
    [Flags]
    public enum HideTotalDuration
    {
        No = 0,          // 0
        Hours = 1,       // 1
        Minutes = 2,     // 2
    }
    public enum SizingModeId
    {
        FitToSlide = 1,
        AutoCollapse = 2
    }

    public enum Link
    {
        None,       // 0
        Single,     // 1
        Backup,     // 2
        Previous,   // 3
        Next,       // 4
        First,      // 5
        Last        // 6
    }

    public enum ElementType
    {
        Unknown = -1,
        TextBox,    // 0
        AutoShape,  // 1
        Line,       // 2
        Picture,    // 3
    }

    public enum TimeFormatId
    {
        TwentyfourHours = 1,
        TwelveHours = 2,
        Minutes = 3
    }
    public enum TwelveHourFormatId
    {
        UpperCase = 1,
        UpperCaseDots = 2,
        LowerCase = 3,
        LowerCaseDots = 4
    }
    public enum IndentType
    {
        Overlap = 1,
        Extend = 2
    }
    public enum AgendaInsertMode
    {
        Before,
        After,
        AsChildren
    }

    /// <summary>
    /// Unknown is -1, so the named fields still start at 0.
    /// </summary>
    public enum Field
    {
        Unknown = -1,
        ItemNo,     // 0
        Topic,      // 1
        Responsible,// 2
        FreeColumn, // 3
        TimeSlot,   // 4
        PageNo      // 5
    }

    public enum IndicatorType
    {
        Topic = 1,
        Progress = 2,
        Breadcrumbs = 3,
        Title = 4
    }

    public enum HeadingsMode
    {
        Off = 0,
        On = 1,
        Both = 2
    }

    public enum LinkMode
    {
        Delete = 0,
        Keep = 1,
        ForceDisplay = 2
    }
}
