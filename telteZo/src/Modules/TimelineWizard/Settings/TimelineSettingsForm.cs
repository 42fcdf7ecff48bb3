/*
 * Copies the values edited in the timeline settings dialog into the timeline's settings and column
 * objects, then redraws only as much of the timeline as the changes need. OkButton_Click first
 * compares the edited holiday list with the original holiday XML and rewrites the calendar's
 * holiday nodes if anything differs. It then rejects a selection with no calendar rows and calls
 * SaveSettings. SaveSettings compares each control with the stored value before overwriting it,
 * which sets the shared change flags and the moveProject offset. OkButton_Click reads those fields
 * to choose between a full update, a row update and a calendar-only update. The start-date handler
 * keeps the end date and day count consistent while the user edits.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using telteZo.Helpers;
using telteZo.Properties;
using telteZo.Styles;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Timers;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.TimelineWizard.Settings
{
    public partial class TimelineSettingsForm : XtraForm
    {
        //
        // Save user input
        //
        private void SaveSettings()
        {
            // These flags are fields that persist between calls, and each step below only ORs into
            // them, so they must start false or a value left from an earlier save would force a
            // needless redraw.
            sollUpdateAll = false;
            sollUpdateVert = false;
            sollUpdateSeparators = false;
            sollUpdateCalendar = false;
            sollCleanColumns = false;
            sollUpdateElements = false;
            sollUpdateRtl = false;

            // This must run before settings.Start is overwritten below, because the offset is
            // measured from the old start. For example, an old start of Mar 1 and a new start of
            // Mar 11 give 10, and an earlier new start gives a negative shift. The cast drops any
            // fractional day, and 0 means no shift.
            if (settings.Start != (DateTime)StartEdit.EditValue && MoveProjectButton.Checked == true)
                moveProject = (int)((DateTime)StartEdit.EditValue - settings.Start).TotalDays;
            else
                moveProject = 0;

            // Dates
            sollUpdateAll = sollUpdateAll || settings.Start != (DateTime)StartEdit.EditValue;
            // Every setting follows the same pattern: compare it with the control first, then
            // assign it. Reversing the two lines would make every comparison equal, and no change
            // would ever be detected.
            settings.Start = (DateTime)StartEdit.EditValue;

            sollUpdateAll = sollUpdateAll || settings.End != (DateTime)EndEdit.EditValue;
            settings.End = (DateTime)EndEdit.EditValue;

            // Columns
            sollUpdateAll = sollUpdateAll || activityColumn.Visible != ActivityCheckEdit.Checked;
            // Cleaning is requested only when a column goes from visible to hidden. Turning a
            // column on sets only the full-update flag.
            sollCleanColumns = sollCleanColumns || (activityColumn.Visible != ActivityCheckEdit.Checked && !ActivityCheckEdit.Checked);
            activityColumn.Visible = ActivityCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || activityColumn.FontSize != Convert.ToSingle(ActivityFontEdit.EditValue);
            activityColumn.FontSize = Convert.ToSingle(ActivityFontEdit.EditValue);

            // Both sides use the trimmed text, so adding only leading or trailing spaces to a
            // label does not count as a change.
            sollUpdateAll = sollUpdateAll || activityColumn.UserLabel != ActivityLabelEdit.Text.Trim();
            activityColumn.UserLabel = ActivityLabelEdit.Text.Trim();

            // This line only contributes to the flag. Nothing is assigned from the label here.
            sollUpdateAll = sollUpdateAll || ActivityLabel.Text != activityLabelTextInput;

            // RTL has its own flag because OkButton_Click resets the columns for it before it
            // promotes the change to a full update.
            sollUpdateRtl = sollUpdateRtl || settings.Rtl != RtlEdit.Checked;
            settings.Rtl = RtlEdit.Checked;

            // The alignment is read once into a local, so the comparison and the assignment use
            // the same value.
            TextAlignment alignmentActivity = ActivityTextAlignment();
            sollUpdateAll = sollUpdateAll || activityColumn.TextAlignment != alignmentActivity;
            activityColumn.TextAlignment = alignmentActivity;

            sollUpdateAll = sollUpdateAll || responsibleColumn.Visible != ResponsibleCheckEdit.Checked;
            sollCleanColumns = sollCleanColumns || (responsibleColumn.Visible != ResponsibleCheckEdit.Checked && !ResponsibleCheckEdit.Checked);
            responsibleColumn.Visible = ResponsibleCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || responsibleColumn.FontSize != Convert.ToSingle(ResponsibleFontEdit.EditValue);
            responsibleColumn.FontSize = Convert.ToSingle(ResponsibleFontEdit.EditValue);

            sollUpdateAll = sollUpdateAll || responsibleColumn.UserLabel != ResponsibleLabelEdit.Text.Trim();
            responsibleColumn.UserLabel = ResponsibleLabelEdit.Text.Trim();

            sollUpdateAll = sollUpdateAll || ResponsibleLabel.Text != responsibleLabelTextInput;

            TextAlignment alignmentResponsible = ResponsibleTextAlignment();
            sollUpdateAll = sollUpdateAll || responsibleColumn.TextAlignment != alignmentResponsible;
            responsibleColumn.TextAlignment = alignmentResponsible;

            sollUpdateAll = sollUpdateAll || commentColumn.Visible != CommentCheckEdit.Checked;
            sollCleanColumns = sollCleanColumns || (commentColumn.Visible != CommentCheckEdit.Checked && !CommentCheckEdit.Checked);
            commentColumn.Visible = CommentCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || commentColumn.FontSize != Convert.ToSingle(CommentFontEdit.EditValue);
            commentColumn.FontSize = Convert.ToSingle(CommentFontEdit.EditValue);

            sollUpdateAll = sollUpdateAll || commentColumn.UserLabel != CommentLabelEdit.Text.Trim();
            commentColumn.UserLabel = CommentLabelEdit.Text.Trim();

            sollUpdateAll = sollUpdateAll || CommentLabel.Text != commentLabelTextInput;

            TextAlignment alignmentComment = CommentTextAlignment();
            sollUpdateAll = sollUpdateAll || commentColumn.TextAlignment != alignmentComment;
            commentColumn.TextAlignment = alignmentComment;

            // Calendar
            sollUpdateCalendar = sollUpdateCalendar || settings.CultureInfo.Name != ((CultureItem)CultureEdit.EditValue).CultureInfo.Name;
            settings.CultureInfo = ((CultureItem)CultureEdit.EditValue).CultureInfo;

            sollUpdateAll = sollUpdateAll || settings.HeadingsFontSize != Convert.ToSingle(HeadingsFontEdit.EditValue);
            settings.HeadingsFontSize = Convert.ToSingle(HeadingsFontEdit.EditValue);

            // OkButton_Click refuses to save when all six of these visibility boxes are cleared,
            // so at least one row stays visible.
            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Years].Visible != YearsFormatCheckEdit.Checked;
            settings.Calendar.Rows[PeriodType.Years].Visible = YearsFormatCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Quarters].Visible != QuartersFormatCheckEdit.Checked;
            settings.Calendar.Rows[PeriodType.Quarters].Visible = QuartersFormatCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Periods].Visible != PeriodsFormatCheckEdit.Checked;
            settings.Calendar.Rows[PeriodType.Periods].Visible = PeriodsFormatCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Months].Visible != MonthsFormatCheckEdit.Checked;
            settings.Calendar.Rows[PeriodType.Months].Visible = MonthsFormatCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Weeks].Visible != WeeksFormatCheckEdit.Checked;
            settings.Calendar.Rows[PeriodType.Weeks].Visible = WeeksFormatCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Days].Visible != DaysFormatCheckEdit.Checked;
            settings.Calendar.Rows[PeriodType.Days].Visible = DaysFormatCheckEdit.Checked;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Years].Format != ((YearsFormatItem)YearsFormatEdit.EditValue).FormatType;
            settings.Calendar.Rows[PeriodType.Years].Format = ((YearsFormatItem)YearsFormatEdit.EditValue).FormatType;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Quarters].Format != ((QuartersFormatItem)QuartersFormatEdit.EditValue).FormatType;
            settings.Calendar.Rows[PeriodType.Quarters].Format = ((QuartersFormatItem)QuartersFormatEdit.EditValue).FormatType;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Periods].Format != ((PeriodsFormatItem)PeriodsFormatEdit.EditValue).FormatType;
            settings.Calendar.Rows[PeriodType.Periods].Format = ((PeriodsFormatItem)PeriodsFormatEdit.EditValue).FormatType;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Months].Format != ((MonthsFormatItem)MonthsFormatEdit.EditValue).FormatType;
            settings.Calendar.Rows[PeriodType.Months].Format = ((MonthsFormatItem)MonthsFormatEdit.EditValue).FormatType;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Weeks].Format != ((WeeksFormatItem)WeeksFormatEdit.EditValue).FormatType;
            settings.Calendar.Rows[PeriodType.Weeks].Format = ((WeeksFormatItem)WeeksFormatEdit.EditValue).FormatType;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Days].Format != ((DaysFormatItem)DaysFormatEdit.EditValue).FormatType;
            settings.Calendar.Rows[PeriodType.Days].Format = ((DaysFormatItem)DaysFormatEdit.EditValue).FormatType;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Years].FontSize != Convert.ToSingle(YearsFontEdit.EditValue);
            settings.Calendar.Rows[PeriodType.Years].FontSize = Convert.ToSingle(YearsFontEdit.EditValue);

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Quarters].FontSize != Convert.ToSingle(QuartersFontEdit.EditValue);
            settings.Calendar.Rows[PeriodType.Quarters].FontSize = Convert.ToSingle(QuartersFontEdit.EditValue);

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Periods].FontSize != Convert.ToSingle(PeriodsFontEdit.EditValue);
            settings.Calendar.Rows[PeriodType.Periods].FontSize = Convert.ToSingle(PeriodsFontEdit.EditValue);

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Months].FontSize != Convert.ToSingle(MonthsFontEdit.EditValue);
            settings.Calendar.Rows[PeriodType.Months].FontSize = Convert.ToSingle(MonthsFontEdit.EditValue);

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Weeks].FontSize != Convert.ToSingle(WeeksFontEdit.EditValue);
            settings.Calendar.Rows[PeriodType.Weeks].FontSize = Convert.ToSingle(WeeksFontEdit.EditValue);

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Days].FontSize != Convert.ToSingle(DaysFontEdit.EditValue);
            settings.Calendar.Rows[PeriodType.Days].FontSize = Convert.ToSingle(DaysFontEdit.EditValue);

            // Only the years, quarters, periods and weeks rows take a prefix here. The text is
            // stored untrimmed, unlike the column labels.
            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Years].Prefix != YearsPrefixEdit.Text;
            settings.Calendar.Rows[PeriodType.Years].Prefix = YearsPrefixEdit.Text;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Quarters].Prefix != QuartersPrefixEdit.Text;
            settings.Calendar.Rows[PeriodType.Quarters].Prefix = QuartersPrefixEdit.Text;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Periods].Prefix != PeriodsPrefixEdit.Text;
            settings.Calendar.Rows[PeriodType.Periods].Prefix = PeriodsPrefixEdit.Text;

            sollUpdateAll = sollUpdateAll || settings.Calendar.Rows[PeriodType.Weeks].Prefix != WeeksPrefixEdit.Text;
            settings.Calendar.Rows[PeriodType.Weeks].Prefix = WeeksPrefixEdit.Text;

            // The "as" cast leaves the week type and its flag untouched when no item is selected.
            // The same applies to the separators and alternate-period pickers below.
            CalendarWeekItem calendarWeekItem = CalendarWeekEdit.EditValue as CalendarWeekItem;
            if (calendarWeekItem != null)
            {
                sollUpdateCalendar = sollUpdateCalendar || settings.Calendar.CalendarWeekType != calendarWeekItem.CalendarWeekType;
                settings.Calendar.CalendarWeekType = calendarWeekItem.CalendarWeekType;
            }

            SeparatorsItem separatorItem = SeparatorsEdit.EditValue as SeparatorsItem;
            if (separatorItem != null)
            {
                // A separators change sets both the separators flag and the calendar flag. In
                // OkButton_Click, that combination leads to a full update.
                sollUpdateSeparators = sollUpdateSeparators || settings.Calendar.SeparatorsType != separatorItem.SeparatorsType;
                sollUpdateCalendar = sollUpdateCalendar || settings.Calendar.SeparatorsType != separatorItem.SeparatorsType;
                settings.Calendar.SeparatorsType = separatorItem.SeparatorsType;
            }

            sollUpdateSeparators = sollUpdateSeparators || settings.ShadeAlternatePeriods != ShadeAltPeriods.Checked;
            sollUpdateCalendar = sollUpdateCalendar || settings.ShadeAlternatePeriods != ShadeAltPeriods.Checked;
            settings.ShadeAlternatePeriods = ShadeAltPeriods.Checked;

            SeparatorsItem altPeriodsItem = AltPeriodsEdit.EditValue as SeparatorsItem;
            if (altPeriodsItem != null)
            {
                sollUpdateSeparators = sollUpdateSeparators || settings.AlternatePeriods != altPeriodsItem.SeparatorsType;
                sollUpdateCalendar = sollUpdateCalendar || settings.AlternatePeriods != altPeriodsItem.SeparatorsType;
                settings.AlternatePeriods = altPeriodsItem.SeparatorsType;
            }

            // Old and new weekend formats are compared before the assignment below overwrites the
            // old one. If a separators update is already pending, a move to or from Hidden also
            // forces a full update.
            sollUpdateSeparators = sollUpdateSeparators || settings.Calendar.WeekendFormatType != ((WeekendFormatItem)WeekendFormatEdit.EditValue).WeekendFormatType;
            if (sollUpdateSeparators == true)
                sollUpdateAll = sollUpdateAll || ((WeekendFormatItem)WeekendFormatEdit.EditValue).WeekendFormatType == WeekendFormatType.Hidden || settings.Calendar.WeekendFormatType == WeekendFormatType.Hidden;
            settings.Calendar.WeekendFormatType = ((WeekendFormatItem)WeekendFormatEdit.EditValue).WeekendFormatType;
            // Showing or hiding holidays only affects separators. It is checked after the Hidden
            // test, so on its own it cannot trigger that full update.
            sollUpdateSeparators = sollUpdateSeparators || settings.Calendar.HolidaysShow != ShowHolidays.Checked;
            settings.Calendar.HolidaysShow = ShowHolidays.Checked;

            // WeekendDays
            WeekendDays days = (WeekendDays)0;
            // Item i of the checked list maps to bit i of the mask. For example, if items 5 and 6
            // are checked, the mask is 32 + 64 = 96. Each bit is added at most once, so addition
            // gives the same result as OR.
            for (int i = 0; i < WeekendDaysEdit.Properties.Items.Count; i++)
                if (WeekendDaysEdit.Properties.Items[i].CheckState == CheckState.Checked)
                    days = (WeekendDays)((int)days + (1 << i));
            sollUpdateAll = sollUpdateAll || settings.Calendar.WeekendDays != days;
            settings.Calendar.WeekendDays = days;

            // Calendar Start
            sollUpdateCalendar = sollUpdateCalendar || settings.Calendar.StartMonth != ((MonthItem)StartMonthEdit.EditValue).Month;
            // The fiscal start month and the previous-year option only need the calendar redrawn,
            // not a full update.
            settings.Calendar.StartMonth = ((MonthItem)StartMonthEdit.EditValue).Month;

            sollUpdateCalendar = sollUpdateCalendar || settings.Calendar.StartMonthLastYear != StartMonthLastYearEdit.Checked;
            settings.Calendar.StartMonthLastYear = StartMonthLastYearEdit.Checked;

            // Misc
            sollUpdateAll = sollUpdateAll || settings.Distribute != DistributeEdit.Checked;
            settings.Distribute = DistributeEdit.Checked;

            sollUpdateAll = sollUpdateAll || settings.Calendar.OverlapType != ((OverlapTypeItem)OverlapTypeEdit.EditValue).OverlapType;
            settings.Calendar.OverlapType = ((OverlapTypeItem)OverlapTypeEdit.EditValue).OverlapType;
           
            sollUpdateAll = sollUpdateAll || settings.LabelDate != ((DatePositionInLabelItem)DatePosEdit.EditValue).UseDate;
            settings.LabelDate = ((DatePositionInLabelItem)DatePosEdit.EditValue).UseDate;

            sollUpdateAll = sollUpdateAll || settings.LabelDateFormat != ((DateFormatInLabelItem)DateFormatEdit.EditValue).FormatDate;
            settings.LabelDateFormat = ((DateFormatInLabelItem)DateFormatEdit.EditValue).FormatDate;

            // Index 0 of the size list stores a raw value of 0. A failed parse also leaves 0,
            // because TryParse zeroes its out value. The change test compares against the raw
            // property, which holds that stored value.
            float newRawElementSize = 0;
            if (ElementSizeEdit.SelectedIndex != 0)
                float.TryParse(ElementSizeEdit.EditValue.ToString(), out newRawElementSize);
            sollUpdateElements = sollUpdateElements || settings.ElementSizeRaw != newRawElementSize;
            settings.ElementSize = newRawElementSize;

            float newRawLabelFontSize = 0;
            if (LabelFontSizeEdit.SelectedIndex != 0)
                float.TryParse(LabelFontSizeEdit.EditValue.ToString(), out newRawLabelFontSize);
            sollUpdateElements = sollUpdateElements || settings.LabelFontSizeRaw != newRawLabelFontSize;
            settings.LabelFontSize = newRawLabelFontSize;

            float newRawMilestoneSize = 0;
            if (MilestoneSizeEdit.SelectedIndex != 0)
                float.TryParse(MilestoneSizeEdit.EditValue.ToString(), out newRawMilestoneSize);
            sollUpdateElements = sollUpdateElements || settings.MilestoneSizeRaw != newRawMilestoneSize;
            settings.MilestoneSize = newRawMilestoneSize;

            // The overlap is parsed twice with the same helper: once for the comparison and once
            // for the assignment.
            sollUpdateAll = sollUpdateAll || settings.Calendar.Overlap != FileHelpers.ParseInt(OverlapEdit.EditValue.ToString());
            settings.Calendar.Overlap = FileHelpers.ParseInt(OverlapEdit.EditValue.ToString());
          
            // Row shading and row borders only set the vertical flag. That flag leads to a
            // row-only update unless the calendar also changed.
            sollUpdateVert = sollUpdateVert || settings.ShadeAlternateRows != CheckRowShades.Checked;
            settings.ShadeAlternateRows = CheckRowShades.Checked;

            sollUpdateVert = sollUpdateVert || settings.ShowRowBorders != CheckRowBorders.Checked;
            settings.ShowRowBorders = CheckRowBorders.Checked;

            // Layout
            sollUpdateAll = sollUpdateAll || ResetLayoutCheck.Checked || timeline.Layout.Id != ((TimelineLayout)LayoutEdit.EditValue).Id;

            // Manual Holidays
            if (settings.Calendar.LastUpdateHolidays != lastUpdateHolidays)
            {
                // These fields are copied only when the form's holiday timestamp differs from the
                // stored one. They set no change flag.
                settings.Calendar.Country = lastUpdateCountry;
                settings.Calendar.Region = lastUpdateRegion;
                settings.Calendar.LastUpdateHolidays = lastUpdateHolidays;
                settings.Calendar.LastUpdateYears = lastUpdateYears;
            }
        }

        //
        // Update Days
        //
        private void UpdateDays()
        {
            DateTime start = (DateTime)StartEdit.EditValue;
            DateTime end = (DateTime)EndEdit.EditValue;
            // The day count is inclusive. A start of Jan 1 and an end of Jan 10 give 9 + 1 = 10,
            // and any fractional part of the difference is truncated.
            DaysEdit.EditValue = (int)(end - start).TotalDays + 1;
        }

        //
        // UI Events
        //
        private void OkButton_Click(object sender, EventArgs e)
        {
            // The first flag means the set of holiday dates changed. The second means any date or
            // name changed and the XML must be rewritten.
            bool holidaysUpdateLists = false;
            bool holidaysUpdateValues = false;

            // Rows still carrying DateTime.MinValue are placeholders and are skipped. Sorting by
            // date makes the rewritten XML appear in date order.
            List<HolidayItem> newHolidays = holidayItems.Where(i => i.Date != DateTime.MinValue).OrderBy(i => i.Date).ToList<HolidayItem>();
            XmlNodeList inHolidaysData = inHolidays.SelectNodes("holiday");

            // With equal counts, each original node is looked up by date, and then by date and
            // name. Any is used, so this checks that a match exists rather than pairing items one
            // to one.
            if (newHolidays.Count == inHolidaysData.Count)
                foreach (XmlElement childElement in inHolidaysData)
                {
                    // A missing name attribute is compared as a single space.
                    string holiday = childElement.HasAttribute("name") ? childElement.GetAttribute("name") : " ";
                    DateTime date = childElement.GetAttribute("date").ToDateTime();

                    // A missing date means the date set changed, so both flags are set and the
                    // remaining nodes are not checked.
                    if (newHolidays.Any(i => i.Date == date) == false)
                    {
                        holidaysUpdateLists = true;
                        holidaysUpdateValues = true;
                        break;
                    }
                    else
                        if (newHolidays.Any(i => i.Date == date && i.Holiday == holiday) == false)
                            holidaysUpdateValues = true;
                }
            else
            {
                holidaysUpdateValues = true;
                holidaysUpdateLists = true;
            }

            if (holidaysUpdateValues == true)
            {
                XmlNodeList holidaysCalendar = settings.Calendar.Holidays.SelectNodes("holiday");
                // Nodes are removed from the end, so the indexes of nodes not yet removed stay
                // valid while the list shrinks.
                for (int node = holidaysCalendar.Count - 1; node >= 0; node--)
                    holidaysCalendar[node].ParentNode.RemoveChild(holidaysCalendar[node]);
                // New elements must come from the document that owns the holidays node, or they
                // could not be appended to it.
                XmlDocument doc = settings.Calendar.Holidays.OwnerDocument;

                foreach (HolidayItem item in newHolidays)
                {
                    XmlElement holiday = doc.CreateElement("holiday");
                    holiday.SetAttribute("date", FileHelpers.ToString(item.Date));
                    holiday.SetAttribute("name", item.Holiday);
                    // The manual attribute is written only for manual entries. Automatic ones
                    // carry just a date and a name.
                    if (item.Manual == true) holiday.SetAttribute("manual", "1");
                    settings.Calendar.Holidays.AppendChild(holiday);
                }
            }

            // This check runs after the holiday XML may already have been rewritten. Returning
            // here keeps the dialog open without calling SaveSettings.
            if (YearsFormatCheckEdit.Checked == false && QuartersFormatCheckEdit.Checked == false && PeriodsFormatCheckEdit.Checked == false &&
                MonthsFormatCheckEdit.Checked == false && WeeksFormatCheckEdit.Checked == false && DaysFormatCheckEdit.Checked == false)
            {
                UiHelpers.ShowInformation(resources.GetString("Periods_InvalidSelection"), FormLocation.NearCursor, false);
                return;
            }

            SaveSettings();
            // Added or removed holiday dates force a separators redraw. A change to a name alone
            // does not.
            if (holidaysUpdateLists == true) sollUpdateSeparators = true;

            // When no flag is set there is nothing to redraw. SaveSettings has already written
            // back values identical to the stored ones.
            if (sollUpdateAll == false && sollUpdateVert == false && sollUpdateSeparators == false && sollUpdateCalendar == false && sollUpdateElements == false && sollUpdateRtl == false)
            {
                Close();
                return;
            }

            // Element-size and RTL changes have no partial redraw path, so they are promoted to a
            // full update.
            if (sollUpdateElements == true) sollUpdateAll = true;
            if (sollUpdateRtl == true) sollUpdateAll = true;

            // Column reset, text cleaning and the project shift all happen before any redraw
            // below, so the redraw sees their final state.
            if (sollUpdateRtl == true) timeline.ResetColumnsToRtl();
            if (sollCleanColumns == true) timeline.CleanColumnsTexts();
            if (moveProject != 0) timeline.MoveProject(moveProject);

            // A full update also covers a row or separators change combined with a calendar
            // change. Each partial path alone handles only one kind of change.
            if (sollUpdateAll == true || ((sollUpdateVert == true || sollUpdateSeparators == true) && sollUpdateCalendar == true))
            {
                TimelineLayout newLayout = (TimelineLayout)LayoutEdit.EditValue;

                // Resetting the layout also applies the style returned by StyleManager, but only
                // if one exists and its Id differs from the timeline's. KeepStyle is then cleared.
                if (ResetLayoutCheck.Checked)
                {
                    timeline.ResetLayout(newLayout.Id);
                    Style style = StyleManager.GetStyle(false);
                    if (style != null && style.Id != timeline.StyleId)
                    {
                        timeline.Style = style;
                        timeline.KeepStyle = false;
                    }
                }
                else if (newLayout.Id != timeline.Layout.Id)
                    timeline.ChangeLayout(newLayout.Id);

                timeline.Update();
            }
            else if (sollUpdateVert == true || sollUpdateSeparators == true)
            {
                // Both calls run when both flags are set, each passing a different flag
                // combination to UpdateRows.
                if (sollUpdateVert == true) timeline.UpdateRows(true, false, true);
                if (sollUpdateSeparators == true) timeline.UpdateRows(false, true, true);
            }
            else if (sollUpdateCalendar == true)
            {
                // On the calendar-only path, the old calendar period and border shapes are removed
                // before the calendar is redrawn.
                timeline.CleanShapes(ObjectType.CalendarPeriod);
                timeline.CleanShapes(ObjectType.CalendarBorder);

                timeline.Calendar.Update();
                timeline.Calendar.UpdateBorders();

                timeline.UpdateRows(true, true, true);
            }

            Close();
        }

        /// <summary>
        /// Closing here skips SaveSettings and the holiday rewrite, so no setting is changed.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ActivityCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // The label, font and bottom alignment controls follow the column's checkbox, so a
            // hidden column's options cannot be edited.
            ActivityLabelEdit.Enabled = ActivityCheckEdit.Checked;
            ActivityFontEdit.Enabled = ActivityCheckEdit.Checked;

            ActivityAlignmentBottomLeft.Enabled = ActivityCheckEdit.Checked;
            ActivityAlignmentBottomCenter.Enabled = ActivityCheckEdit.Checked;
            ActivityAlignmentBottomRight.Enabled = ActivityCheckEdit.Checked;
        }

        private void ResponsibleCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            ResponsibleLabelEdit.Enabled = ResponsibleCheckEdit.Checked;
            ResponsibleFontEdit.Enabled = ResponsibleCheckEdit.Checked;

            ResponsibleAlignmentBottomLeft.Enabled = ResponsibleCheckEdit.Checked;
            ResponsibleAlignmentBottomCenter.Enabled = ResponsibleCheckEdit.Checked;
            ResponsibleAlignmentBottomRight.Enabled = ResponsibleCheckEdit.Checked;
        }

        private void CommentCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            CommentLabelEdit.Enabled = CommentCheckEdit.Checked;
            CommentFontEdit.Enabled = CommentCheckEdit.Checked;

            CommentAlignmentBottomLeft.Enabled = CommentCheckEdit.Checked;
            CommentAlignmentBottomCenter.Enabled = CommentCheckEdit.Checked;
            CommentAlignmentBottomRight.Enabled = CommentCheckEdit.Checked;
        }

        private void StartEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Without the move option, the end date stays fixed and only the day count is
            // recomputed. With it, the end date is shifted to keep the day span. For example, with
            // 10 days and a new start of Mar 1, the end becomes Mar 1 + 9 = Mar 10. No shift
            // happens while the start still equals the saved one.
            if (MoveProjectButton.Checked == false)
                UpdateDays();
            else
                if (settings.Start != (DateTime)StartEdit.EditValue)
                {
                    DateTime start = (DateTime)StartEdit.EditValue;
                    EndEdit.EditValue = start.AddDays(Convert.ToInt32(DaysEdit.EditValue) - 1);
                }
        }
    }
}
