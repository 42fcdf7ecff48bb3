/*
 * Event handlers and helpers for the timeline settings form. They keep the start, end and
 * day-count date edits consistent, sync the calendar header font with the per-row font sizes, draw
 * connector lines on the calendar tab, and switch controls on or off as check boxes change. They
 * also run the holidays grid and its country and region pickers. State is shared through the
 * fields settings, timeline, holidayItems and lastUpdateHolidays, and through two flags that stop
 * the font handlers from triggering each other. In move-project mode the day count is fixed, so
 * changing the end date shifts the start date.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using System.Linq;
using telteZo.Helpers;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;

namespace telteZo.Modules.TimelineWizard.Settings
{
    public partial class TimelineSettingsForm
    {
        #region DATE EDITS

        /// <summary>
        /// Outside move-project mode, changing the end date only recalculates the day count. In
        /// move-project mode the span stays fixed and the start moves instead. The count is
        /// inclusive: with end Jan 10 and 5 days, start = Jan 10 − 4 = Jan 6.
        /// </summary>
        private void EndEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (!MoveProjectButton.Checked)
            {
                UpdateDays();
                return;
            }

            // Comparing with the saved end means that restoring settings.End, as
            // MoveProjectButton_Click does, leaves the start where it is.
            if (settings.End != (DateTime)EndEdit.EditValue)
                StartEdit.EditValue = ((DateTime)EndEdit.EditValue).AddDays(-(Convert.ToInt32(DaysEdit.EditValue) - 1));
        }

        /// <summary>
        /// The day count includes both ends, so the end is start + (days − 1): start Jan 1 with 3
        /// days gives end Jan 3, and 1 day gives end = start. This edit is enabled only in
        /// move-project mode. There the resulting end change recomputes the start as end − (days −
        /// 1), which is the same start, so the two values stay stable.
        /// </summary>
        private void DaysEdit_EditValueChanged(object sender, EventArgs e)
        {
            DateTime startDate = (DateTime)StartEdit.EditValue;
            EndEdit.EditValue = startDate.AddDays(Convert.ToInt32(DaysEdit.EditValue) - 1);
        }

        private void EndEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            DateTime startDate = (DateTime)StartEdit.EditValue;

            // Setting e.Cancel in the Changing event rejects the value before it is committed. An
            // end equal to the start is allowed, because the test is strict. In move-project mode
            // any value is accepted, since the start follows the end.
            if ((DateTime)e.NewValue < startDate && !MoveProjectButton.Checked)
            {
                UiHelpers.ShowInformation("The end date must be after the start date.", FormLocation.NearCursor, false);
                e.Cancel = true;
            }
        }

        private void StartEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            DateTime startDate = (DateTime)e.NewValue;
            DateTime endDate = (DateTime)EndEdit.EditValue;

            // Same rule seen from the start side: a start equal to the end is allowed, and in
            // move-project mode nothing is rejected.
            if (startDate > endDate && !MoveProjectButton.Checked)
            {
                UiHelpers.ShowInformation("The start date must be before the end date.", FormLocation.NearCursor, false);
                e.Cancel = true;
            }
        }

        private void LanguageEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the month and day formats and the column labels are rebuilt here, because these
            // are the lists that depend on the selected language.
            PopulateMonthsFormatEdit();
            PopulateDaysFormatEdit();
            PopulateColumnLabels();
        }

        private void RtlEdit_CheckedChanged(object sender, EventArgs e)
        {
            // For each of the activity, responsible and comment labels, the bottom-left and
            // bottom-right choices are swapped. The else-if stops a value that was just switched
            // from switching straight back in the same call. A center choice is left as it is.
            if (ActivityAlignmentBottomLeft.Checked)
                ActivityAlignmentBottomRight.Checked = true;
            else if (ActivityAlignmentBottomRight.Checked)
                ActivityAlignmentBottomLeft.Checked = true;
            if (ResponsibleAlignmentBottomLeft.Checked)
                ResponsibleAlignmentBottomRight.Checked = true;
            else if (ResponsibleAlignmentBottomRight.Checked)
                ResponsibleAlignmentBottomLeft.Checked = true;
            if (CommentAlignmentBottomLeft.Checked)
                CommentAlignmentBottomRight.Checked = true;
            else if (CommentAlignmentBottomRight.Checked)
                CommentAlignmentBottomLeft.Checked = true;
        }

        #endregion

        #region COMBOBOXES

        private void LayoutEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            TimelineLayout layout = (TimelineLayout)LayoutEdit.EditValue;
            // The reset box is cleared on every selection, so a reset chosen for one layout does
            // not carry over to another.
            ResetLayoutCheck.Checked = false;
            // The reset option is offered only when the selected layout is the one the timeline
            // already uses and that layout is not external.
            ResetLayoutCheck.Visible = layout.Id == timeline.Layout.Id && !layout.External;
        }

        private void OverlapTypeEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The overlap amount can only be edited when the overlap type is not Full.
            OverlapEdit.Enabled = ((OverlapTypeItem)OverlapTypeEdit.EditValue).OverlapType != OverlapType.Full;
        }

        #endregion

        #region TIMELINE AND TITLE TAB

        /// <summary>
        /// Each prefix edit rebuilds only the format list of its own row, through the matching
        /// Populate method.
        /// </summary>
        private void YearPrefixEdit_EditValueChanged(object sender, EventArgs e)
        {
            PopulateYearsFormatEdit();
        }

        private void QuarterPrefixEdit_EditValueChanged(object sender, EventArgs e)
        {
            PopulateQuartersFormatEdit();
        }

        private void PeriodsPrefixEdit_EditValueChanged(object sender, EventArgs e)
        {
            PopulatePeriodsFormatEdit();
        }

        private void WeekPrefixEdit_EditValueChanged(object sender, EventArgs e)
        {
            PopulateWeeksFormatEdit();
        }

        #endregion

        #region CALENDAR TAB

        private void CalendarFontEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While the row handler is writing the combined value back, this handler does nothing.
            // Without this guard, that write would copy the combined text such as "8+" into every
            // row.
            if (rowFontSizeChanging)
                return;

            // This flag makes RowsFontEdit_SelectedIndexChanged return early while the six row
            // edits below are being set, so the cascade does not overwrite the calendar value.
            calendarFontSizeChanging = true;

            YearsFontEdit.EditValue = CalendarFontEdit.EditValue;
            QuartersFontEdit.EditValue = CalendarFontEdit.EditValue;
            PeriodsFontEdit.EditValue = CalendarFontEdit.EditValue;
            MonthsFontEdit.EditValue = CalendarFontEdit.EditValue;
            WeeksFontEdit.EditValue = CalendarFontEdit.EditValue;
            DaysFontEdit.EditValue = CalendarFontEdit.EditValue;

            calendarFontSizeChanging = false;
        }

        private void RowsFontEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (calendarFontSizeChanging)
                return;

            rowFontSizeChanging = true;

            // Convert.ToSingle parses each row edit's current value. A value that is not numeric
            // throws here.
            float[] sizes = {
                Convert.ToSingle(YearsFontEdit.EditValue),
                Convert.ToSingle(QuartersFontEdit.EditValue),
                Convert.ToSingle(MonthsFontEdit.EditValue),
                Convert.ToSingle(WeeksFontEdit.EditValue),
                Convert.ToSingle(DaysFontEdit.EditValue)
            };

            float minSize = sizes.Min();
            float maxSize = sizes.Max();

            // When the sizes differ, the smallest one is shown with a "+" mark. For example, rows
            // at 8, 8, 10, 8, 8 give "8+", and all rows at 9 give "9".
            string plusAdd = minSize == maxSize ? "" : "+";

            CalendarFontEdit.EditValue = minSize + plusAdd;

            rowFontSizeChanging = false;
        }

        private void CalendarTab_Paint(object sender, PaintEventArgs e)
        {
            // The edit positions are relative to CalendarFormatPanel. Each anchor point is shifted
            // by the panel's location so it can be drawn in the tab's own coordinates.
            Point basePnt = CalendarFormatPanel.Location;
            // The header anchor is the right edge of the calendar font edit. Each row anchor is
            // the left edge of its edit. All anchors sit at the vertical middle of their edit.
            Point headerTextPnt = new Point(CalendarFontEdit.Right, CalendarFontEdit.Top + (CalendarFontEdit.Height / 2));
            Point yearsTextPnt = new Point(YearsFontEdit.Left, YearsFontEdit.Top + (YearsFontEdit.Height / 2));
            Point quartersTextPnt = new Point(QuartersFontEdit.Left, QuartersFontEdit.Top + (QuartersFontEdit.Height / 2));
            Point periodsTextPnt = new Point(PeriodsFontEdit.Left, PeriodsFontEdit.Top + (PeriodsFontEdit.Height / 2));
            Point monthsTextPnt = new Point(MonthsFontEdit.Left, MonthsFontEdit.Top + (MonthsFontEdit.Height / 2));
            Point weeksTextPnt = new Point(WeeksFontEdit.Left, WeeksFontEdit.Top + (WeeksFontEdit.Height / 2));
            Point daysTextPnt = new Point(DaysFontEdit.Left, DaysFontEdit.Top + (DaysFontEdit.Height / 2));

            headerTextPnt.Offset(basePnt.X, basePnt.Y);
            yearsTextPnt.Offset(basePnt.X, basePnt.Y);
            quartersTextPnt.Offset(basePnt.X, basePnt.Y);
            periodsTextPnt.Offset(basePnt.X, basePnt.Y);
            monthsTextPnt.Offset(basePnt.X, basePnt.Y);
            weeksTextPnt.Offset(basePnt.X, basePnt.Y);
            daysTextPnt.Offset(basePnt.X, basePnt.Y);

            using (Pen grayPen = new Pen(Color.FromArgb(185, 185, 185)))
            {
                // The drawing is a bracket shape. A short line runs from the header to an x
                // halfway toward the rows, then a vertical trunk runs from the years row down to
                // the days row. After that, one horizontal branch runs from the midpoint to each
                // row edit.
                e.Graphics.DrawLine(grayPen, headerTextPnt.X, headerTextPnt.Y, (headerTextPnt.X + yearsTextPnt.X) / 2, headerTextPnt.Y);
                e.Graphics.DrawLine(grayPen, (headerTextPnt.X + yearsTextPnt.X) / 2, yearsTextPnt.Y, (headerTextPnt.X + yearsTextPnt.X) / 2, daysTextPnt.Y);
                e.Graphics.DrawLine(grayPen, (headerTextPnt.X + yearsTextPnt.X) / 2, yearsTextPnt.Y, yearsTextPnt.X, yearsTextPnt.Y);
                e.Graphics.DrawLine(grayPen, (headerTextPnt.X + quartersTextPnt.X) / 2, quartersTextPnt.Y, quartersTextPnt.X, quartersTextPnt.Y);
                e.Graphics.DrawLine(grayPen, (headerTextPnt.X + periodsTextPnt.X) / 2, periodsTextPnt.Y, periodsTextPnt.X, periodsTextPnt.Y);
                e.Graphics.DrawLine(grayPen, (headerTextPnt.X + monthsTextPnt.X) / 2, monthsTextPnt.Y, monthsTextPnt.X, monthsTextPnt.Y);
                e.Graphics.DrawLine(grayPen, (headerTextPnt.X + weeksTextPnt.X) / 2, weeksTextPnt.Y, weeksTextPnt.X, weeksTextPnt.Y);
                e.Graphics.DrawLine(grayPen, (headerTextPnt.X + daysTextPnt.X) / 2, daysTextPnt.Y, daysTextPnt.X, daysTextPnt.Y);
            }
        }

        #endregion

        #region ACTIVITIES TAB

        private void MoveProjectButton_Click(object sender, EventArgs e)
        {
            // The day count and auto-timeframe controls are available only while the whole project
            // is being moved.
            AutoTimeframeButton.Enabled = MoveProjectButton.Checked;
            DaysEdit.Enabled = MoveProjectButton.Checked;
            DaysLabel.Enabled = MoveProjectButton.Checked;

            // Switching mode puts the saved start and end back in the edits, so any date changes
            // made in the previous mode are dropped. The day count is then recalculated.
            StartEdit.EditValue = settings.Start;
            EndEdit.EditValue = settings.End;

            UpdateDays();
        }

        private void AutoTimeframeButton_Click(object sender, EventArgs e)
        {
            // The sentinels are chosen so that any real date replaces them: start begins at the
            // maximum and end at the minimum.
            DateTime start = DateTime.MaxValue;
            DateTime end = DateTime.MinValue;

            // Items whose Start is DateTime.MinValue are treated as undated and skipped. A
            // timespan item extends the end with its End date. Any other item extends it with its
            // Start date. Example: a span from Mar 1 to Mar 20 and a milestone on Apr 5 give a
            // range of Mar 1 to Apr 5.
            foreach (TimelineItem item in timeline.Items.Where(i => i.Start != DateTime.MinValue))
            {
                if (item.Start < start)
                    start = item.Start;

                if (item.Timespan)
                {
                    if (item.End > end)
                        end = item.End;
                }
                else
                {
                    if (item.Start > end)
                        end = item.Start;
                }
            }

            // Shades with a real start widen the range in the same way, always using their End
            // date.
            foreach (TimelineShade shade in timeline.Shades.Where(i => i.Start != DateTime.MinValue))
            {
                if (shade.Start < start)
                    start = shade.Start;

                if (shade.End > end)
                    end = shade.End;
            }

            // If nothing was dated, the start is still a sentinel, so it falls back to today's
            // date.
            if (start == DateTime.MaxValue || start == DateTime.MinValue)
                start = DateTime.Now.Date;

            // With no usable end, the range becomes 90 days from the start.
            if (end == DateTime.MaxValue || end == DateTime.MinValue)
                end = start.AddDays(90);

            StartEdit.EditValue = start;
            EndEdit.EditValue = end;
        }

        private void HeightEdit_EditValueChanged(object sender, EventArgs e)
        {
            // An empty size, "0" or "A" all mean automatic sizing. The edit is then set to the
            // localized "Automatic" text and repainted, so the user sees the word and not the raw
            // input.
            if (ElementSizeEdit.Text == "" || ElementSizeEdit.Text == "0" || ElementSizeEdit.Text == "A")
            {
                ElementSizeEdit.EditValue = resources.GetString("Automatic");
                ElementSizeEdit.Refresh();
            }
        }

        private void HeightEdit_EditLabelFontSize(object sender, EventArgs e)
        {
            // Same automatic rule, applied to the label font size edit.
            if (LabelFontSizeEdit.Text == "" || LabelFontSizeEdit.Text == "0" || LabelFontSizeEdit.Text == "A")
            {
                LabelFontSizeEdit.EditValue = resources.GetString("Automatic");
                LabelFontSizeEdit.Refresh();
            }
        }

        private void MilestoneHeightEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Same automatic rule, applied to the milestone size edit.
            if (MilestoneSizeEdit.Text == "" || MilestoneSizeEdit.Text == "0" || MilestoneSizeEdit.Text == "A")
            {
                MilestoneSizeEdit.EditValue = resources.GetString("Automatic");
                MilestoneSizeEdit.Refresh();
            }
        }

        #endregion  

        #region SHADES TAB

        private void ColumnShades_CheckedChanged(object sender, EventArgs e)
        {
            // The alternate-periods edit is shown only while the alternate-period shading option
            // is checked.
            AltPeriodsEdit.Visible = ShadeAltPeriods.Checked;
        }

        #endregion

        #region FORMAT TAB

        private void YearsFormatCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Each row's check box enables that row's format, prefix and font edits. The months
            // and days rows have no prefix edit, so only two controls are toggled for them.
            YearsFormatEdit.Enabled = YearsFormatCheckEdit.Checked;
            YearsPrefixEdit.Enabled = YearsFormatCheckEdit.Checked;
            YearsFontEdit.Enabled = YearsFormatCheckEdit.Checked;
        }

        private void QuartersFormatCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            QuartersFormatEdit.Enabled = QuartersFormatCheckEdit.Checked;
            QuartersPrefixEdit.Enabled = QuartersFormatCheckEdit.Checked;
            QuartersFontEdit.Enabled = QuartersFormatCheckEdit.Checked;
        }

        private void PeriodsFormatCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            PeriodsFormatEdit.Enabled = PeriodsFormatCheckEdit.Checked;
            PeriodsPrefixEdit.Enabled = PeriodsFormatCheckEdit.Checked;
            PeriodsFontEdit.Enabled = PeriodsFormatCheckEdit.Checked;
        }

        private void MonthsFormatCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            MonthsFormatEdit.Enabled = MonthsFormatCheckEdit.Checked;
            MonthsFontEdit.Enabled = MonthsFormatCheckEdit.Checked;
        }

        private void WeeksFormatCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            WeeksFormatEdit.Enabled = WeeksFormatCheckEdit.Checked;
            WeeksPrefixEdit.Enabled = WeeksFormatCheckEdit.Checked;
            WeeksFontEdit.Enabled = WeeksFormatCheckEdit.Checked;
        }

        private void DaysFormatCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            DaysFormatEdit.Enabled = DaysFormatCheckEdit.Checked;
            DaysFontEdit.Enabled = DaysFormatCheckEdit.Checked;
        }

        #endregion

        #region TEXT FORMAT TAB

        /// <summary>
        /// The checked alignment option is turned into a TextAlignment. Right is the fallback
        /// whenever neither left nor center is checked, and that includes the case where nothing is
        /// checked.
        /// </summary>
        private TextAlignment ActivityTextAlignment()
        {
            if (ActivityAlignmentBottomLeft.Checked)
                return TextAlignment.Left;

            if (ActivityAlignmentBottomCenter.Checked)
                return TextAlignment.Center;

            return TextAlignment.Right;
        }

        /// <summary>
        /// Same mapping, for the responsible-person text.
        /// </summary>
        private TextAlignment ResponsibleTextAlignment()
        {
            if (ResponsibleAlignmentBottomLeft.Checked)
                return TextAlignment.Left;

            if (ResponsibleAlignmentBottomCenter.Checked)
                return TextAlignment.Center;

            return TextAlignment.Right;
        }

        /// <summary>
        /// Same mapping, for the comment text.
        /// </summary>
        private TextAlignment CommentTextAlignment()
        {
            if (CommentAlignmentBottomLeft.Checked)
                return TextAlignment.Left;

            if (CommentAlignmentBottomCenter.Checked)
                return TextAlignment.Center;

            return TextAlignment.Right;
        }

        #endregion

        #region HOLIDAYS TAB

        private void DeleteItems()
        {
            // The delete works on the selected rows, or on the focused row when none are selected.
            int[] rowHandles = GetSelectedIndices();

            if (rowHandles.Length == 0)
               return;

            // Button2 makes No the default answer, so pressing Enter does not delete anything.
            if (UiHelpers.AskQuestion(resources.GetString("DeleteHoliday_Confirm"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // Handles are processed from last to first. Rows whose object is not a HolidayItem are
            // skipped.
            for (int i = rowHandles.Length - 1; i >= 0; i--)
            {
                var row = HolidaysGridView.GetRow(rowHandles[i]);

                if (row is HolidayItem item)
                    holidayItems.Remove(item);
            }

            // Focus moves to the row just above the first deleted one, with 0 as the lowest value.
            // A first handle of 3 gives focus 2, and a handle of 0 stays at 0.
            HolidaysGridView.FocusedRowHandle = Math.Max(rowHandles[0] - 1, 0);
        }

        private void ClearHolidayItems()
        {
            // The loop runs backwards so that Remove does not shift items that have not been
            // visited yet. Manual entries are kept, and only the loaded (non-manual) holidays are
            // removed.
            for (int i = holidayItems.Count - 1; i >= 0; i--)
            {
                HolidayItem item = holidayItems[i];

                if (item == null)
                    continue;

                if (!item.Manual)
                    holidayItems.Remove(item);
            }
        }

        private int[] GetSelectedIndices()
        {
            int[] rowHandles = HolidaysGridView.GetSelectedRows();

            // A negative focused handle, as DevExpress uses for special rows such as the new-item
            // row, is not used as a fallback. In that case the result stays empty.
            if (rowHandles.Length == 0 && HolidaysGridView.FocusedRowHandle >= 0)
                rowHandles = new int[] { HolidaysGridView.FocusedRowHandle };

            return rowHandles;
        }

        private void HolidayControlsEnable()
        {
            bool serverError = false;

            // The country list is loaded only when holidays are shown. A false return from
            // PopulateCountry is treated as a server error.
            if (ShowHolidays.Checked)
                serverError = !PopulateCountry();
            
            UpdateHolidayInfoAndWarning(serverError);

            // The add and delete buttons and the grid depend only on ShowHolidays. Manual holidays
            // can therefore still be edited when the country list failed to load.
            AddHolidayButton.Enabled = ShowHolidays.Checked;
            DeleteHolidayButton.Enabled = ShowHolidays.Checked;
            HolidaysGridControl.Enabled = ShowHolidays.Checked;

            CountryEdit.Enabled = ShowHolidays.Checked && !serverError;
            // The region picker also needs more than the blank first entry that
            // CountryEdit_SelectedIndexChanged always adds.
            RegionEdit.Enabled = ShowHolidays.Checked && !serverError && RegionEdit.Properties.Items.Count > 1;
            LoadButton.Enabled = ShowHolidays.Checked && !serverError;

            CountryLabel.Enabled = ShowHolidays.Checked && !serverError;
            RegionLabel.Enabled = ShowHolidays.Checked && !serverError;
        }

        private void UpdateHolidayInfoAndWarning(bool serverError = false)
        { 
            // There are three display states. A server error shows only the warning, with the
            // error text. Holidays that were loaded before show the info text plus a no-warranty
            // warning. Otherwise both are hidden.
            if (serverError)
            {
                HolidayInfo.Visible = false;
                HolidayWarning.Visible = true;
                HolidayWarning.Text = resources.GetString("PopulateCountry_Error");
                return;
            }

            if (lastUpdateHolidays != DateTime.MinValue)
            {
                HolidayInfo.Visible = true;
                HolidayWarning.Visible = true;
                HolidayWarning.Text = resources.GetString("NoWarrantyWarning_Text");
                return;
            }

            HolidayInfo.Visible = false;
            HolidayWarning.Visible = false;
        }

        private string GetCountryRegionUpdateText(DateTime dateTime, string years)
        {
            string updateDate = FileHelpers.ToString(dateTime);
            string countryName = ((CountryItem)CountryEdit.SelectedItem).Name;
            // The region is included only while the region picker is enabled. An empty region name
            // then drops the " / " separator.
            string regionName = RegionEdit.Enabled ? ((RegionItem)RegionEdit.SelectedItem).Name : "";

            string countryRegion = countryName;

            if (!string.IsNullOrEmpty(regionName))
                countryRegion += " / " + regionName;

            // The resource template receives the country and region text, the update date and the
            // years, as arguments 0, 1 and 2.
            return string.Format(resources.GetString("CountryRegionUpdate_Text"), countryRegion, updateDate, years);
        }

        private void Tabs_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // The page is matched by its control name, so renaming the tab would stop this
            // refresh.
            if (e.Page.Name == "HolidaysTab")
                HolidayControlsEnable();
        }

        private void ShowHolidays_CheckedChanged(object sender, EventArgs e)
        {
            HolidayControlsEnable();
        }

        private void HolidaysGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // An unset date (DateTime.MinValue) is shown in pink, except on the new-item row.
            if (e.RowHandle != GridControl.NewItemRowHandle && e.Column == DateColumn)
            {
                object value = e.CellValue;

                if (value is DateTime cell && cell == DateTime.MinValue)
                {
                    e.Appearance.BackColor = Color.LightPink;
                    return;
                }
            }

            // User-entered holidays are highlighted in yellow only when loaded holidays are also
            // present, so the two kinds can be told apart. When every entry is manual, nothing is
            // highlighted.
            if (holidayItems.Any(i => !i.Manual))
            {
                if (e.Column == DateColumn)
                {
                    // The row's item is found by parsing the cell's display text back into a date
                    // and matching it in holidayItems.
                    DateTime dt = FileHelpers.ToDateTime(HolidaysGridView.GetRowCellDisplayText(e.RowHandle, e.Column));

                    if (dt != DateTime.MinValue)
                    {
                        if (holidayItems.First(i => i.Date == dt).Manual)
                            e.Appearance.BackColor = Color.LightYellow;
                    }
                }
                else if (e.Column == HolidayColumn)
                {
                    // For the name column, only non-empty cells are checked. The lookup uses the
                    // same row's date cell.
                    if (!String.IsNullOrEmpty(HolidaysGridView.GetRowCellDisplayText(e.RowHandle, e.Column)))
                    {
                        string val = HolidaysGridView.GetRowCellDisplayText(e.RowHandle, HolidaysGridView.Columns.ColumnByFieldName("Date"));

                        if (holidayItems.First(i => i.Date == FileHelpers.ToDateTime(val)).Manual)
                            e.Appearance.BackColor = Color.LightYellow;
                    }
                }
            }
        }

        private void HolidaysGridView_KeyUp(object sender, KeyEventArgs e)
        {
            // The Delete key uses the same confirmed delete path as the delete button.
            if (e.KeyCode == Keys.Delete)
                DeleteItems();
        }

        private void HolidaysGridView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            if (HolidaysGridView.GetRow(e.RowHandle) is HolidayItem item)
            {
                // Each new row gets its own "holiday" element from a new document. It is marked
                // Manual so that ClearHolidayItems keeps it.
                var xmlDoc = new SafeXmlDocument();
                item.XmlElement = xmlDoc.CreateElement("holiday");

                item.Manual = true;
            }
        }

        private void HolidaysGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (e == null) 
                return;

            // Only edits in the date column are checked. A date that already exists in
            // holidayItems is rejected with a warning, so no two entries can share a date.
            if (HolidaysGridView.FocusedColumn == DateColumn)
            {
                object value = e.Value;

                if (value is DateTime date)
                {
                    if (holidayItems.Count(i => i.Date == date) > 0)
                    {
                        e.Valid = false;
                        e.ErrorText = resources.GetString("HolidayExisting_Warning");
                    }
                }
            }
        }

        private void AddItemButton_Click(object sender, EventArgs e)
        {
            // Focus first moves to the grid, then to the new-item row in the date column. The
            // editor and its calendar popup are then opened, so the user can pick a date straight
            // away. The cast expects the date column to use a DateEdit editor.
            HolidaysGridControl.Focus();

            HolidaysGridView.FocusedRowHandle = GridControl.NewItemRowHandle;
            HolidaysGridView.MakeRowVisible(GridControl.NewItemRowHandle);
            HolidaysGridView.FocusedColumn = DateColumn;
            HolidaysGridView.ShowEditor();
            ((DateEdit)HolidaysGridView.ActiveEditor).ShowPopup();
        }

        private void DeleteItemButton_Click(object sender, EventArgs e)
        {
            DeleteItems();
        }

        private void HolidaysGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Editing a date or a name marks that row's item as Manual. ClearHolidayItems then
            // keeps it, and the grid highlights it. The item is found by the row's displayed date.
            if (e.Column.FieldName == "Date")
            {
                DateTime dt = FileHelpers.ToDateTime(HolidaysGridView.GetRowCellDisplayText(e.RowHandle, e.Column));

                if (dt != DateTime.MinValue)
                    holidayItems.First(i => i.Date == dt).Manual = true;
            }
            else if (e.Column == HolidayColumn)
            {
                if (!String.IsNullOrEmpty(HolidaysGridView.GetRowCellDisplayText(e.RowHandle, e.Column)))
                {
                    string val = HolidaysGridView.GetRowCellDisplayText(e.RowHandle, HolidaysGridView.Columns.ColumnByFieldName("Date"));

                    holidayItems.First(i => i.Date == FileHelpers.ToDateTime(val)).Manual = true;
                }
            }
        }

        private void CountryEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The region list is rebuilt with a blank RegionItem first, followed by the selected
            // country's regions.
            RegionEdit.Properties.Items.Clear();

            RegionEdit.Properties.Items.Add(new RegionItem());
            RegionEdit.Properties.Items.AddRange(((CountryItem)CountryEdit.SelectedItem).RegionItems);

            // The picker is enabled only when the country has at least one region. The blank entry
            // is then selected.
            RegionEdit.Enabled = RegionEdit.Properties.Items.Count > 1;

            if (RegionEdit.Enabled)
                RegionEdit.SelectedIndex = 0;
        }

        #endregion
    }
}
