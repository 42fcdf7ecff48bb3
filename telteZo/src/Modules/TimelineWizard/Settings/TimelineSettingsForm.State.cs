using DevExpress.XtraEditors;
using telteZo.Helpers;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.TimelineWizard.Settings
{
    // The form's state and the filling of its controls from the timeline's settings.
    public partial class TimelineSettingsForm
    {
        private IContainer components = null;
        private Timeline timeline;
        private TimelineSettings settings;
        private TimelineColumn activityColumn, responsibleColumn, commentColumn;
        private string activityLabelTextInput, responsibleLabelTextInput, commentLabelTextInput;
        private XmlElement inHolidays;
        private BindingList<HolidayItem> holidayItems = new BindingList<HolidayItem>();
        private string selectTab;
        private bool sollUpdateAll, sollUpdateVert, sollUpdateSeparators, sollUpdateCalendar, sollCleanColumns, sollUpdateElements, sollUpdateRtl;
        private bool rowFontSizeChanging, calendarFontSizeChanging;
        private int moveProject;
        private DateTime lastUpdateHolidays;
        private string lastUpdateCountry, lastUpdateRegion, lastUpdateYears;

        private static readonly float[] FontSizes = { 6, 7, 8, 9, 10, 10.5f, 11, 12, 14, 16, 18, 20, 24 };
        private static readonly float[] ObjectSizes = { 4, 6, 8, 10, 12, 14, 16, 18, 20, 24 };

        public TimelineSettingsForm(Timeline timeline, string selectTab)
        {
            InitializeComponent();
            this.timeline = timeline;
            this.settings = timeline.Settings;
            this.selectTab = selectTab;
            activityColumn = timeline.Columns[ColumnType.Activity];
            responsibleColumn = timeline.Columns[ColumnType.Responsible];
            commentColumn = timeline.Columns[ColumnType.Comment];
            // The form works on a deep copy, so edits to inHolidays leave
            // settings.Calendar.Holidays untouched.
            inHolidays = (XmlElement)settings.Calendar.Holidays.Clone();
            lastUpdateHolidays = settings.Calendar.LastUpdateHolidays;
            lastUpdateCountry = settings.Calendar.Country;
            lastUpdateRegion = settings.Calendar.Region;
            lastUpdateYears = settings.Calendar.LastUpdateYears;

            // Basics
            CultureEdit.Properties.Items.AddRange(CultureInfo.GetCultures(CultureTypes.NeutralCultures).Where(c => c.Name != "").Select(c => new CultureItem(c)).OrderBy(c => c).ToArray());
            // The list holds only neutral cultures, so a stored specific culture such as "de-DE"
            // finds no match and the first item in sorted order is chosen.
            CultureEdit.EditValue = CultureEdit.Properties.Items.Cast<CultureItem>().FirstOrDefault(c => c.CultureInfo.Name == settings.CultureInfo.Name) ?? CultureEdit.Properties.Items[0];
            RtlEdit.Checked = settings.Rtl;
            foreach (XmlElement xLayout in timeline.XmlDocument.SelectNodes("/rendavo/layouts/layout"))
                LayoutEdit.Properties.Items.Add(xLayout.GetAttribute("id") == timeline.Layout.Id ? timeline.Layout : new TimelineLayout(xLayout));
            LayoutEdit.EditValue = timeline.Layout;
            DistributeEdit.Checked = settings.Distribute;
            CheckRowBorders.Checked = settings.ShowRowBorders;
            CheckRowShades.Checked = settings.ShadeAlternateRows;
            ShadeAltPeriods.Checked = settings.ShadeAlternatePeriods;
            foreach (SeparatorsType type in new[] { SeparatorsType.Years, SeparatorsType.Quarters, SeparatorsType.Periods, SeparatorsType.Months, SeparatorsType.Weeks, SeparatorsType.Days })
                AltPeriodsEdit.Properties.Items.Add(new SeparatorsItem(type, resources));
            // Only six types are offered here, so EditValue stays null when the stored type is not
            // among them.
            AltPeriodsEdit.EditValue = AltPeriodsEdit.Properties.Items.Cast<SeparatorsItem>().FirstOrDefault(i => i.SeparatorsType == settings.AlternatePeriods);

            // Calendar
            StartEdit.EditValue = settings.Start;
            EndEdit.EditValue = settings.End;
            // Called only after both dates are in place.
            UpdateDays();
            foreach (SeparatorsType type in Enum.GetValues(typeof(SeparatorsType)))
                SeparatorsEdit.Properties.Items.Add(new SeparatorsItem(type, resources));
            SeparatorsEdit.EditValue = SeparatorsEdit.Properties.Items.Cast<SeparatorsItem>().FirstOrDefault(i => i.SeparatorsType == settings.Calendar.SeparatorsType);
            foreach (CalendarWeekType type in Enum.GetValues(typeof(CalendarWeekType)))
                CalendarWeekEdit.Properties.Items.Add(new CalendarWeekItem(type, resources));
            CalendarWeekEdit.EditValue = CalendarWeekEdit.Properties.Items.Cast<CalendarWeekItem>().FirstOrDefault(i => i.CalendarWeekType == settings.Calendar.CalendarWeekType);
            foreach (WeekendFormatType type in Enum.GetValues(typeof(WeekendFormatType)))
                WeekendFormatEdit.Properties.Items.Add(new WeekendFormatItem(type, resources));
            // First throws when nothing matches. The items cover every defined enum value, so only
            // an undefined stored value fails. The same holds for the First calls under Objects.
            WeekendFormatEdit.EditValue = WeekendFormatEdit.Properties.Items.Cast<WeekendFormatItem>().First(i => i.WeekendFormatType == settings.Calendar.WeekendFormatType);
            foreach (WeekendDays day in Enum.GetValues(typeof(WeekendDays)))
            {
                WeekendDaysEdit.Properties.Items.Add(new WeekenDayItem(day));
                // The item just added is the last one; it is checked when its flag is set in the
                // stored WeekendDays mask.
                WeekendDaysEdit.Properties.Items[WeekendDaysEdit.Properties.Items.Count - 1].CheckState = settings.Calendar.WeekendDays.HasFlag(day) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
            }
            for (int month = 1; month <= 12; month++)
                StartMonthEdit.Properties.Items.Add(new MonthItem(month));
            // StartMonth runs 1 to 12 and maps to index 0 to 11; for example, 4 selects Items[3].
            // A value outside that range has no item.
            StartMonthEdit.EditValue = StartMonthEdit.Properties.Items[settings.Calendar.StartMonth - 1];
            StartMonthLastYearEdit.Checked = settings.Calendar.StartMonthLastYear;

            YearsFormatCheckEdit.Checked = settings.Calendar.Rows[PeriodType.Years].Visible;
            QuartersFormatCheckEdit.Checked = settings.Calendar.Rows[PeriodType.Quarters].Visible;
            PeriodsFormatCheckEdit.Checked = settings.Calendar.Rows[PeriodType.Periods].Visible;
            MonthsFormatCheckEdit.Checked = settings.Calendar.Rows[PeriodType.Months].Visible;
            WeeksFormatCheckEdit.Checked = settings.Calendar.Rows[PeriodType.Weeks].Visible;
            DaysFormatCheckEdit.Checked = settings.Calendar.Rows[PeriodType.Days].Visible;
            YearsPrefixEdit.Text = settings.Calendar.Rows[PeriodType.Years].Prefix;
            QuartersPrefixEdit.Text = settings.Calendar.Rows[PeriodType.Quarters].Prefix;
            PeriodsPrefixEdit.Text = settings.Calendar.Rows[PeriodType.Periods].Prefix;
            WeeksPrefixEdit.Text = settings.Calendar.Rows[PeriodType.Weeks].Prefix;
            // Runs after the prefixes and the culture are set, because the format items are built
            // from the prefix text and SelectedCulture.
            PopulateYearsFormatEdit();
            PopulateQuartersFormatEdit();
            PopulatePeriodsFormatEdit();
            PopulateMonthsFormatEdit();
            PopulateWeeksFormatEdit();
            PopulateDaysFormatEdit();
            // The general calendar font edit shows the Days row's size.
            PopulateFontSize(CalendarFontEdit, settings.Calendar.Rows[PeriodType.Days].FontSize);
            PopulateFontSize(YearsFontEdit, settings.Calendar.Rows[PeriodType.Years].FontSize);
            PopulateFontSize(QuartersFontEdit, settings.Calendar.Rows[PeriodType.Quarters].FontSize);
            PopulateFontSize(PeriodsFontEdit, settings.Calendar.Rows[PeriodType.Periods].FontSize);
            PopulateFontSize(MonthsFontEdit, settings.Calendar.Rows[PeriodType.Months].FontSize);
            PopulateFontSize(WeeksFontEdit, settings.Calendar.Rows[PeriodType.Weeks].FontSize);
            PopulateFontSize(DaysFontEdit, settings.Calendar.Rows[PeriodType.Days].FontSize);

            // Holidays
            ShowHolidays.Checked = settings.Calendar.HolidaysShow;
            // Read from the copy, not from settings. The BindingList lets the grid follow rows
            // that are added or removed.
            foreach (XmlElement xHoliday in inHolidays.SelectNodes("holiday"))
                holidayItems.Add(new HolidayItem(xHoliday));
            HolidaysGridControl.DataSource = holidayItems;
            // MinValue means the holidays were never downloaded, so the info text is left as
            // designed.
            if (lastUpdateHolidays != DateTime.MinValue)
                HolidayInfo.Text = GetCountryRegionUpdateText(lastUpdateHolidays, lastUpdateYears);

            // Columns
            ActivityCheckEdit.Checked = activityColumn.Visible;
            ResponsibleCheckEdit.Checked = responsibleColumn.Visible;
            CommentCheckEdit.Checked = commentColumn.Visible;
            ActivityLabelEdit.Text = activityColumn.UserLabel;
            ResponsibleLabelEdit.Text = responsibleColumn.UserLabel;
            CommentLabelEdit.Text = commentColumn.UserLabel;
            PopulateFontSize(ActivityFontEdit, activityColumn.FontSize);
            PopulateFontSize(ResponsibleFontEdit, responsibleColumn.FontSize);
            PopulateFontSize(CommentFontEdit, commentColumn.FontSize);
            PopulateFontSize(HeadingsFontEdit, settings.HeadingsFontSize);
            SetAlignment(activityColumn.TextAlignment, ActivityAlignmentBottomLeft, ActivityAlignmentBottomCenter, ActivityAlignmentBottomRight);
            SetAlignment(responsibleColumn.TextAlignment, ResponsibleAlignmentBottomLeft, ResponsibleAlignmentBottomCenter, ResponsibleAlignmentBottomRight);
            SetAlignment(commentColumn.TextAlignment, CommentAlignmentBottomLeft, CommentAlignmentBottomCenter, CommentAlignmentBottomRight);
            // Runs after the culture is selected; the three texts captured below therefore hold
            // the labels in the stored culture.
            PopulateColumnLabels();
            activityLabelTextInput = ActivityLabel.Text;
            responsibleLabelTextInput = ResponsibleLabel.Text;
            commentLabelTextInput = CommentLabel.Text;

            // Objects
            foreach (OverlapType type in Enum.GetValues(typeof(OverlapType)))
                OverlapTypeEdit.Properties.Items.Add(new OverlapTypeItem(type, resources));
            OverlapTypeEdit.EditValue = OverlapTypeEdit.Properties.Items.Cast<OverlapTypeItem>().First(i => i.OverlapType == settings.Calendar.OverlapType);
            OverlapEdit.EditValue = settings.Calendar.Overlap;
            foreach (UseDate type in Enum.GetValues(typeof(UseDate)))
                DatePosEdit.Properties.Items.Add(new DatePositionInLabelItem(type, resources));
            DatePosEdit.EditValue = DatePosEdit.Properties.Items.Cast<DatePositionInLabelItem>().First(i => i.UseDate == settings.LabelDate);
            foreach (FormatDate type in Enum.GetValues(typeof(FormatDate)))
                DateFormatEdit.Properties.Items.Add(new DateFormatInLabelItem(type, resources));
            DateFormatEdit.EditValue = DateFormatEdit.Properties.Items.Cast<DateFormatInLabelItem>().First(i => i.FormatDate == settings.LabelDateFormat);
            PopulateSize(ElementSizeEdit, settings.ElementSizeRaw);
            PopulateSize(LabelFontSizeEdit, settings.LabelFontSizeRaw);
            PopulateSize(MilestoneSizeEdit, settings.MilestoneSizeRaw);

            // The handlers that the designer part does not wire.
            StartEdit.EditValueChanging += StartEdit_EditValueChanging;
            // These handlers are attached only after every control above is filled, so setting the
            // initial values raises none of them.
            StartEdit.EditValueChanged += StartEdit_EditValueChanged;
            EndEdit.EditValueChanging += EndEdit_EditValueChanging;
            EndEdit.EditValueChanged += EndEdit_EditValueChanged;
            RtlEdit.CheckedChanged += RtlEdit_CheckedChanged;
            OverlapTypeEdit.SelectedIndexChanged += OverlapTypeEdit_SelectedIndexChanged;
            ElementSizeEdit.EditValueChanged += HeightEdit_EditValueChanged;
            LabelFontSizeEdit.EditValueChanged += HeightEdit_EditLabelFontSize;
            MilestoneSizeEdit.EditValueChanged += MilestoneHeightEdit_EditValueChanged;
            CountryEdit.SelectedIndexChanged += CountryEdit_SelectedIndexChanged;
        }

        private void TimelineSettingsForm_Shown(object sender, EventArgs e)
        {
            // "Column" and "Base" are special names; any other value gets "Tab" appended, so
            // "Calendar" becomes "CalendarTab". An unknown name falls back to the Basics tab.
            string name = selectTab == "Column" ? "ColumnsTab" : selectTab == "Base" ? "BasicsTab" : selectTab + "Tab";
            Tabs.SelectedTabPage = Tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().FirstOrDefault(p => p.Name == name) ?? BasicsTab;
        }

        /// <summary>
        /// The font sizes to choose from, the current one added when it is not in the list.
        /// </summary>
        private static void PopulateFontSize(ComboBoxEdit edit, float size)
        {
            edit.Properties.Items.Clear();
            // Clear first so refills do not stack up. Union drops a size that is already listed,
            // and a custom one is sorted in: 13 lands between 12 and 14.
            edit.Properties.Items.AddRange(FontSizes.Union(new[] { size }).OrderBy(s => s).Cast<object>().ToArray());
            edit.EditValue = size;
        }

        /// <summary>
        /// "Automatic" (a stored 0) first, then the sizes; the current one is added when not listed.
        /// </summary>
        private static void PopulateSize(ComboBoxEdit edit, float size)
        {
            // There is no Clear here, so each edit must be filled only once or its entries repeat.
            edit.Properties.Items.Add(resources.GetString("Automatic"));
            // A size of 0 or less means automatic and adds no entry. A size of 13 gives Automatic,
            // 4 … 12, 13, 14 … 24.
            edit.Properties.Items.AddRange(ObjectSizes.Union(size > 0 ? new[] { size } : new float[0]).OrderBy(s => s).Cast<object>().ToArray());
            // The index counts "Automatic" at position 0. The boxed float matches the boxed entry
            // added above.
            edit.SelectedIndex = size > 0 ? edit.Properties.Items.IndexOf(size) : 0;
        }

        /// <summary>
        /// For any other alignment value, none of the three buttons is checked.
        /// </summary>
        private static void SetAlignment(TextAlignment alignment, CheckButton left, CheckButton center, CheckButton right)
        {
            left.Checked = alignment == TextAlignment.Left;
            center.Checked = alignment == TextAlignment.Center;
            right.Checked = alignment == TextAlignment.Right;
        }

        private CultureInfo SelectedCulture => ((CultureItem)CultureEdit.EditValue).CultureInfo;

        private void PopulateYearsFormatEdit()
        {
            PopulateFormat(YearsFormatEdit, settings.Calendar.Rows[PeriodType.Years].Format, new[] { FormatType.Auto, FormatType.NumericLong, FormatType.NumericShort }.Select(t => new YearsFormatItem(t, resources, YearsPrefixEdit.Text)));
        }

        private void PopulateQuartersFormatEdit()
        {
            PopulateFormat(QuartersFormatEdit, settings.Calendar.Rows[PeriodType.Quarters].Format, new[] { FormatType.Auto, FormatType.TextShort, FormatType.NumericShort }.Select(t => new QuartersFormatItem(t, QuartersPrefixEdit.Text)));
        }

        private void PopulatePeriodsFormatEdit()
        {
            PopulateFormat(PeriodsFormatEdit, settings.Calendar.Rows[PeriodType.Periods].Format, new[] { FormatType.Auto, FormatType.NumericLong, FormatType.NumericShort }.Select(t => new PeriodsFormatItem(t, PeriodsPrefixEdit.Text)));
        }

        private void PopulateMonthsFormatEdit()
        {
            PopulateFormat(MonthsFormatEdit, settings.Calendar.Rows[PeriodType.Months].Format, Enum.GetValues(typeof(FormatType)).Cast<FormatType>().Select(t => new MonthsFormatItem(t, SelectedCulture, resources)));
        }

        private void PopulateWeeksFormatEdit()
        {
            PopulateFormat(WeeksFormatEdit, settings.Calendar.Rows[PeriodType.Weeks].Format, new[] { FormatType.Auto, FormatType.NumericLong, FormatType.NumericShort }.Select(t => new WeeksFormatItem(t, resources, WeeksPrefixEdit.Text)));
        }

        private void PopulateDaysFormatEdit()
        {
            PopulateFormat(DaysFormatEdit, settings.Calendar.Rows[PeriodType.Days].Format, Enum.GetValues(typeof(FormatType)).Cast<FormatType>().Select(t => new DaysFormatItem(t, SelectedCulture, resources)));
        }

        /// <summary>
        /// Refills a format list (its samples depend on prefix and culture) and keeps the chosen
        /// format, else the stored one.
        /// </summary>
        private static void PopulateFormat<T>(ComboBoxEdit edit, FormatType stored, System.Collections.Generic.IEnumerable<T> items)
        {
            // On a refill, such as after a prefix or culture change, this keeps the user's current
            // choice. Only the first fill, while EditValue is still null, uses the stored format.
            FormatType selected = edit.EditValue != null ? FormatOf(edit.EditValue) : stored;
            edit.Properties.Items.Clear();
            foreach (T item in items)
                edit.Properties.Items.Add(item);
            // Falls back to the first item when the kept format is not offered. For example, a
            // stored TextShort in the Years list (Auto, NumericLong, NumericShort) selects Auto.
            edit.EditValue = edit.Properties.Items.Cast<object>().FirstOrDefault(i => FormatOf(i) == selected) ?? edit.Properties.Items[0];
        }

        /// <summary>
        /// Every item type must have a public FormatType property; otherwise GetProperty returns
        /// null and this throws.
        /// </summary>
        private static FormatType FormatOf(object item) => (FormatType)item.GetType().GetProperty("FormatType").GetValue(item);

        /// <summary>
        /// The columns' standard labels in the chosen language.
        /// </summary>
        private void PopulateColumnLabels()
        {
            ActivityLabel.Text = activityColumn.Xml.GetAttributeInCulture("label", SelectedCulture);
            ResponsibleLabel.Text = responsibleColumn.Xml.GetAttributeInCulture("label", SelectedCulture);
            CommentLabel.Text = commentColumn.Xml.GetAttributeInCulture("label", SelectedCulture);
        }

        /// <summary>
        /// Loads the countries and their regions from the holiday service; false when it cannot
        /// be reached.
        /// </summary>
        private bool PopulateCountry()
        {
            // The countries are downloaded only once. Later calls return true without contacting
            // the service, even after the culture changes.
            if (CountryEdit.Properties.Items.Count > 0)
                return true;
            try
            {
                SafeXmlDocument xml = new SafeXmlDocument();
                using (WebClientExt client = new WebClientExt())
                {
                    // Decodes the response as UTF-8 so that non-ASCII country and region names
                    // come through intact.
                    client.Encoding = System.Text.Encoding.UTF8;
                    // The countries are requested in the culture chosen on the form.
                    xml.LoadXml(client.DownloadString("http://holidays.example/countries?culture=" + SelectedCulture.Name));
                }
                foreach (XmlElement xCountry in xml.SelectNodes("countries/country"))
                    CountryEdit.Properties.Items.Add(new CountryItem(xCountry));
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return false;
            }
            CountryItem country = CountryEdit.Properties.Items.Cast<CountryItem>().FirstOrDefault(c => c.Code == settings.Calendar.Country);
            if (country != null)
            {
                CountryEdit.SelectedItem = country;
                // RegionEdit keeps its current item when the stored region is not one of the
                // country's regions.
                RegionEdit.SelectedItem = country.RegionItems.FirstOrDefault(r => r.Code == settings.Calendar.Region) ?? RegionEdit.SelectedItem;
            }
            // Also false when the service answered with no countries.
            return CountryEdit.Properties.Items.Count > 0;
        }
    }
}
