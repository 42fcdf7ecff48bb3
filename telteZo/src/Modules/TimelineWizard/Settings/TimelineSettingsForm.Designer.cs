using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;

namespace telteZo.Modules.TimelineWizard.Settings
{
    public partial class TimelineSettingsForm : XtraForm
    {
        private void InitializeComponent()
        {
            Logo = new PictureBox();
            ButtonPanel = new FlowLayoutPanel();
            CloseButton = new SimpleButton();
            OkButton = new SimpleButton();
            Tabs = new DevExpress.XtraTab.XtraTabControl();
            BasicsTab = new DevExpress.XtraTab.XtraTabPage();
            CulturePanel = new FlowLayoutPanel();
            CultureEdit = new ComboBoxEdit();
            RtlEdit = new CheckEdit();
            ShadeAltPeriodsPanel = new FlowLayoutPanel();
            ShadeAltPeriods = new CheckEdit();
            AltPeriodsEdit = new ComboBoxEdit();
            LayoutPanel = new FlowLayoutPanel();
            LayoutEdit = new Controls.ComboBoxAutoWidth();
            ResetLayoutCheck = new CheckEdit();
            DistributeEdit = new CheckEdit();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            CultureLabel = new DevExpress.XtraEditors.LabelControl();
            CheckRowBorders = new CheckEdit();
            CheckRowShades = new CheckEdit();
            CalendarTab = new DevExpress.XtraTab.XtraTabPage();
            TimeframePanel = new FlowLayoutPanel();
            StartLabel = new DevExpress.XtraEditors.LabelControl();
            StartEdit = new DevExpress.XtraEditors.DateEdit();
            EndLabel = new DevExpress.XtraEditors.LabelControl();
            EndEdit = new DevExpress.XtraEditors.DateEdit();
            MoveProjectButton = new DevExpress.XtraEditors.CheckButton();
            DaysLabel = new DevExpress.XtraEditors.LabelControl();
            DaysEdit = new SpinEdit();
            AutoTimeframeButton = new SimpleButton();
            TimeframeLabel = new DevExpress.XtraEditors.LabelControl();
            CalendarSettingsPanel = new TableLayoutPanel();
            SeparatorsLabel = new DevExpress.XtraEditors.LabelControl();
            SeparatorsEdit = new ComboBoxEdit();
            WeekendsLabel = new DevExpress.XtraEditors.LabelControl();
            WeekendFormatEdit = new ComboBoxEdit();
            WeekendDaysEdit = new CheckedComboBoxEdit();
            CalendarFormatPanel = new TableLayoutPanel();
            CalendarHintLabel = new DevExpress.XtraEditors.LabelControl();
            CalendarWeekPanel = new FlowLayoutPanel();
            CalendarWeekLabel = new DevExpress.XtraEditors.LabelControl();
            CalendarWeekEdit = new ComboBoxEdit();
            WeeksPrefixEdit = new DevExpress.XtraEditors.TextEdit();
            YearsPrefixEdit = new DevExpress.XtraEditors.TextEdit();
            DaysFormatEdit = new ComboBoxEdit();
            WeeksFormatEdit = new ComboBoxEdit();
            MonthsFormatEdit = new ComboBoxEdit();
            YearsFormatEdit = new ComboBoxEdit();
            StartMonthPanel = new FlowLayoutPanel();
            StartMonthLabel = new DevExpress.XtraEditors.LabelControl();
            StartMonthEdit = new ComboBoxEdit();
            StartMonthLastYearEdit = new CheckEdit();
            PrefixLabel = new DevExpress.XtraEditors.LabelControl();
            FormatLabel = new DevExpress.XtraEditors.LabelControl();
            OptionsLabel = new DevExpress.XtraEditors.LabelControl();
            FontSizeLabel = new DevExpress.XtraEditors.LabelControl();
            MonthsFontEdit = new ComboBoxEdit();
            YearsFontEdit = new ComboBoxEdit();
            WeeksFontEdit = new ComboBoxEdit();
            DaysFontEdit = new ComboBoxEdit();
            MonthsFormatCheckEdit = new CheckEdit();
            DaysFormatCheckEdit = new CheckEdit();
            WeeksFormatCheckEdit = new CheckEdit();
            YearsFormatCheckEdit = new CheckEdit();
            QuartersFormatCheckEdit = new CheckEdit();
            QuartersFormatEdit = new ComboBoxEdit();
            QuartersPrefixEdit = new DevExpress.XtraEditors.TextEdit();
            QuartersFontEdit = new ComboBoxEdit();
            PeriodsFormatCheckEdit = new CheckEdit();
            PeriodsFormatEdit = new ComboBoxEdit();
            PeriodsPrefixEdit = new DevExpress.XtraEditors.TextEdit();
            PeriodsFontEdit = new ComboBoxEdit();
            CalendarFontEdit = new ComboBoxEdit();
            HolidaysTab = new DevExpress.XtraTab.XtraTabPage();
            AddHolidayButton = new SimpleButton();
            DeleteHolidayButton = new SimpleButton();
            HolidaysGridControl = new GridControl();
            HolidaysGridView = new GridView();
            DateColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            HolidayDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            HolidayColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            RepositoryItemMemoEdit = new RepositoryItemMemoEdit();
            FlowLayoutPanel = new FlowLayoutPanel();
            CountryLabel = new DevExpress.XtraEditors.LabelControl();
            CountryEdit = new ComboBoxEdit();
            RegionLabel = new DevExpress.XtraEditors.LabelControl();
            RegionEdit = new ComboBoxEdit();
            LoadButton = new SimpleButton();
            ShowHolidays = new CheckEdit();
            HolidayInfo = new DevExpress.XtraEditors.LabelControl();
            HolidayWarning = new DevExpress.XtraEditors.LabelControl();
            ColumnsTab = new DevExpress.XtraTab.XtraTabPage();
            ColumnsPanel = new TableLayoutPanel();
            CommentAlignmentBottomRight = new DevExpress.XtraEditors.CheckButton();
            ResponsibleAlignmentBottomRight = new DevExpress.XtraEditors.CheckButton();
            CommentAlignmentBottomCenter = new DevExpress.XtraEditors.CheckButton();
            ActivityAlignmentBottomRight = new DevExpress.XtraEditors.CheckButton();
            CommentAlignmentBottomLeft = new DevExpress.XtraEditors.CheckButton();
            ResponsibleAlignmentBottomCenter = new DevExpress.XtraEditors.CheckButton();
            ActivityLabelEdit = new DevExpress.XtraEditors.TextEdit();
            ResponsibleAlignmentBottomLeft = new DevExpress.XtraEditors.CheckButton();
            ActivityAlignmentBottomCenter = new DevExpress.XtraEditors.CheckButton();
            CommentLabelEdit = new DevExpress.XtraEditors.TextEdit();
            ActivityAlignmentBottomLeft = new DevExpress.XtraEditors.CheckButton();
            CommentFontEdit = new ComboBoxEdit();
            ResponsibleFontEdit = new ComboBoxEdit();
            ResponsibleLabelEdit = new DevExpress.XtraEditors.TextEdit();
            ActivityFontEdit = new ComboBoxEdit();
            ColumnsFontSizeLabel = new DevExpress.XtraEditors.LabelControl();
            HeadingsFontEdit = new ComboBoxEdit();
            ActivityLabel = new DevExpress.XtraEditors.LabelControl();
            ActivityCheckEdit = new CheckEdit();
            ResponsibleLabel = new DevExpress.XtraEditors.LabelControl();
            ResponsibleCheckEdit = new CheckEdit();
            CommentLabel = new DevExpress.XtraEditors.LabelControl();
            CommentCheckEdit = new CheckEdit();
            UserLabelLabel = new DevExpress.XtraEditors.LabelControl();
            ColumnLabel = new DevExpress.XtraEditors.LabelControl();
            HeadingLabel = new DevExpress.XtraEditors.LabelControl();
            ObjectsTab = new DevExpress.XtraTab.XtraTabPage();
            MilestonesLabel = new DevExpress.XtraEditors.LabelControl();
            MilestoneSizeEdit = new Controls.ComboBoxAutoWidth();
            HeightMilestoneLabel = new DevExpress.XtraEditors.LabelControl();
            BarsLabel = new DevExpress.XtraEditors.LabelControl();
            DateLabelLabel = new DevExpress.XtraEditors.LabelControl();
            OverlapLabel = new DevExpress.XtraEditors.LabelControl();
            OverlapPanel = new FlowLayoutPanel();
            OverlapTypeEdit = new ComboBoxEdit();
            OverlapEdit = new SpinEdit();
            DateFormatPanel = new FlowLayoutPanel();
            DatePosEdit = new Controls.ComboBoxAutoWidth();
            DateFormatEdit = new Controls.ComboBoxAutoWidth();
            LabelLabel = new DevExpress.XtraEditors.LabelControl();
            LabelFontSizeEdit = new Controls.ComboBoxAutoWidth();
            FontSizeLabelLabel = new DevExpress.XtraEditors.LabelControl();
            ElementSizeEdit = new Controls.ComboBoxAutoWidth();
            HeightObjectLabel = new DevExpress.XtraEditors.LabelControl();
            WeekendEdit = new ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)Logo).BeginInit();
            ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Tabs).BeginInit();
            Tabs.SuspendLayout();
            BasicsTab.SuspendLayout();
            CulturePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CultureEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RtlEdit.Properties).BeginInit();
            ShadeAltPeriodsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ShadeAltPeriods.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)AltPeriodsEdit.Properties).BeginInit();
            LayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)LayoutEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ResetLayoutCheck.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DistributeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CheckRowBorders.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CheckRowShades.Properties).BeginInit();
            CalendarTab.SuspendLayout();
            TimeframePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)StartEdit.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)StartEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)EndEdit.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)EndEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DaysEdit.Properties).BeginInit();
            CalendarSettingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)SeparatorsEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)WeekendFormatEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)WeekendDaysEdit.Properties).BeginInit();
            CalendarFormatPanel.SuspendLayout();
            CalendarWeekPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CalendarWeekEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)WeeksPrefixEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YearsPrefixEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DaysFormatEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)WeeksFormatEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MonthsFormatEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YearsFormatEdit.Properties).BeginInit();
            StartMonthPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)StartMonthEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)StartMonthLastYearEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MonthsFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YearsFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)WeeksFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DaysFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MonthsFormatCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DaysFormatCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)WeeksFormatCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YearsFormatCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)QuartersFormatCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)QuartersFormatEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)QuartersPrefixEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)QuartersFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PeriodsFormatCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PeriodsFormatEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PeriodsPrefixEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PeriodsFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CalendarFontEdit.Properties).BeginInit();
            HolidaysTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)HolidaysGridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HolidaysGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HolidayDateEdit).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HolidayDateEdit.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RepositoryItemMemoEdit).BeginInit();
            FlowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CountryEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RegionEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ShowHolidays.Properties).BeginInit();
            ColumnsTab.SuspendLayout();
            ColumnsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ActivityLabelEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CommentLabelEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CommentFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ResponsibleFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ResponsibleLabelEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ActivityFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HeadingsFontEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ActivityCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ResponsibleCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CommentCheckEdit.Properties).BeginInit();
            ObjectsTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MilestoneSizeEdit.Properties).BeginInit();
            OverlapPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)OverlapTypeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)OverlapEdit.Properties).BeginInit();
            DateFormatPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DatePosEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DateFormatEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)LabelFontSizeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ElementSizeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)WeekendEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // Logo
            // 
            Logo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Logo.Image = Resources.Modules.TimelineWizard.TimelineWizard.Logo32x32;
            Logo.Location = new System.Drawing.Point(558, 12);
            Logo.Name = "Logo";
            Logo.Size = new System.Drawing.Size(32, 32);
            Logo.SizeMode = PictureBoxSizeMode.AutoSize;
            Logo.TabIndex = 6;
            Logo.TabStop = false;
            // 
            // ButtonPanel
            // 
            ButtonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            ButtonPanel.Controls.Add(CloseButton);
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            ButtonPanel.Location = new System.Drawing.Point(12, 390);
            ButtonPanel.Margin = new Padding(0, 10, 0, 0);
            ButtonPanel.Name = "ButtonPanel";
            ButtonPanel.Size = new System.Drawing.Size(578, 23);
            ButtonPanel.TabIndex = 10;
            // 
            // CloseButton
            // 
            CloseButton.DialogResult = DialogResult.Cancel;
            CloseButton.Location = new System.Drawing.Point(516, 0);
            CloseButton.Margin = new Padding(10, 0, 0, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new System.Drawing.Size(62, 23);
            CloseButton.TabIndex = 8;
            CloseButton.Text = "&Cancel";
            CloseButton.Click += CloseButton_Click;
            // 
            // OkButton
            // 
            OkButton.Location = new System.Drawing.Point(461, 0);
            OkButton.Margin = new Padding(10, 0, 0, 0);
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(45, 23);
            OkButton.TabIndex = 7;
            OkButton.Text = "&OK";
            OkButton.Click += OkButton_Click;
            // 
            // Tabs
            // 
            Tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            Tabs.Location = new System.Drawing.Point(12, 35);
            Tabs.Name = "Tabs";
            Tabs.SelectedTabPage = BasicsTab;
            Tabs.Size = new System.Drawing.Size(578, 348);
            Tabs.TabIndex = 16;
            Tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { BasicsTab, CalendarTab, HolidaysTab, ColumnsTab, ObjectsTab });
            Tabs.SelectedPageChanged += Tabs_SelectedPageChanged;
            // 
            // BasicsTab
            // 
            BasicsTab.Controls.Add(CulturePanel);
            BasicsTab.Controls.Add(ShadeAltPeriodsPanel);
            BasicsTab.Controls.Add(LayoutPanel);
            BasicsTab.Controls.Add(DistributeEdit);
            BasicsTab.Controls.Add(labelControl1);
            BasicsTab.Controls.Add(CultureLabel);
            BasicsTab.Controls.Add(CheckRowBorders);
            BasicsTab.Controls.Add(CheckRowShades);
            BasicsTab.Margin = new Padding(1);
            BasicsTab.Name = "BasicsTab";
            BasicsTab.Padding = new Padding(10);
            BasicsTab.Size = new System.Drawing.Size(572, 320);
            BasicsTab.Text = "Basics";
            // 
            // CulturePanel
            // 
            CulturePanel.BackColor = System.Drawing.Color.Transparent;
            CulturePanel.Controls.Add(CultureEdit);
            CulturePanel.Controls.Add(RtlEdit);
            CulturePanel.Location = new System.Drawing.Point(13, 29);
            CulturePanel.Margin = new Padding(0, 10, 0, 0);
            CulturePanel.Name = "CulturePanel";
            CulturePanel.Size = new System.Drawing.Size(547, 26);
            CulturePanel.TabIndex = 95;
            // 
            // CultureEdit
            // 
            CultureEdit.EditValue = "";
            CultureEdit.Location = new System.Drawing.Point(0, 3);
            CultureEdit.Margin = new Padding(0, 3, 0, 3);
            CultureEdit.Name = "CultureEdit";
            CultureEdit.Properties.AllowFocused = false;
            CultureEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            CultureEdit.Properties.DropDownRows = 16;
            CultureEdit.Size = new System.Drawing.Size(226, 20);
            CultureEdit.TabIndex = 12;
            CultureEdit.SelectedIndexChanged += LanguageEdit_SelectedIndexChanged;
            // 
            // RtlEdit
            // 
            RtlEdit.Location = new System.Drawing.Point(236, 3);
            RtlEdit.Margin = new Padding(10, 3, 3, 3);
            RtlEdit.Name = "RtlEdit";
            RtlEdit.Properties.Caption = "Right-to-left";
            RtlEdit.Size = new System.Drawing.Size(153, 19);
            RtlEdit.TabIndex = 91;
            // 
            // ShadeAltPeriodsPanel
            // 
            ShadeAltPeriodsPanel.BackColor = System.Drawing.Color.Transparent;
            ShadeAltPeriodsPanel.Controls.Add(ShadeAltPeriods);
            ShadeAltPeriodsPanel.Controls.Add(AltPeriodsEdit);
            ShadeAltPeriodsPanel.Location = new System.Drawing.Point(13, 127);
            ShadeAltPeriodsPanel.Margin = new Padding(0, 3, 0, 0);
            ShadeAltPeriodsPanel.Name = "ShadeAltPeriodsPanel";
            ShadeAltPeriodsPanel.Size = new System.Drawing.Size(547, 24);
            ShadeAltPeriodsPanel.TabIndex = 94;
            // 
            // ShadeAltPeriods
            // 
            ShadeAltPeriods.Location = new System.Drawing.Point(0, 2);
            ShadeAltPeriods.Margin = new Padding(0, 2, 3, 2);
            ShadeAltPeriods.Name = "ShadeAltPeriods";
            ShadeAltPeriods.Properties.Caption = "Shade Alternate Columns";
            ShadeAltPeriods.Size = new System.Drawing.Size(160, 19);
            ShadeAltPeriods.TabIndex = 94;
            ShadeAltPeriods.CheckedChanged += ColumnShades_CheckedChanged;
            // 
            // AltPeriodsEdit
            // 
            AltPeriodsEdit.EditValue = "";
            AltPeriodsEdit.Location = new System.Drawing.Point(173, 2);
            AltPeriodsEdit.Margin = new Padding(10, 2, 3, 2);
            AltPeriodsEdit.Name = "AltPeriodsEdit";
            AltPeriodsEdit.Properties.AllowFocused = false;
            AltPeriodsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            AltPeriodsEdit.Properties.DropDownRows = 8;
            AltPeriodsEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            AltPeriodsEdit.Size = new System.Drawing.Size(93, 20);
            AltPeriodsEdit.TabIndex = 92;
            // 
            // LayoutPanel
            // 
            LayoutPanel.Controls.Add(LayoutEdit);
            LayoutPanel.Controls.Add(ResetLayoutCheck);
            LayoutPanel.Location = new System.Drawing.Point(13, 76);
            LayoutPanel.Name = "LayoutPanel";
            LayoutPanel.Size = new System.Drawing.Size(547, 26);
            LayoutPanel.TabIndex = 90;
            // 
            // LayoutEdit
            // 
            LayoutEdit.EditValue = "";
            LayoutEdit.Location = new System.Drawing.Point(0, 3);
            LayoutEdit.Margin = new Padding(0, 3, 0, 3);
            LayoutEdit.Name = "LayoutEdit";
            LayoutEdit.Properties.AllowFocused = false;
            LayoutEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            LayoutEdit.Properties.Sorted = true;
            LayoutEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            LayoutEdit.Size = new System.Drawing.Size(120, 20);
            LayoutEdit.TabIndex = 18;
            LayoutEdit.SelectedIndexChanged += LayoutEdit_SelectedIndexChanged;
            // 
            // ResetLayoutCheck
            // 
            ResetLayoutCheck.Location = new System.Drawing.Point(130, 3);
            ResetLayoutCheck.Margin = new Padding(10, 3, 3, 3);
            ResetLayoutCheck.Name = "ResetLayoutCheck";
            ResetLayoutCheck.Properties.Caption = "Reset";
            ResetLayoutCheck.Size = new System.Drawing.Size(100, 19);
            ResetLayoutCheck.TabIndex = 17;
            ResetLayoutCheck.Visible = false;
            // 
            // DistributeEdit
            // 
            DistributeEdit.Location = new System.Drawing.Point(13, 173);
            DistributeEdit.Margin = new Padding(0);
            DistributeEdit.Name = "DistributeEdit";
            DistributeEdit.Properties.Caption = "Distribute Rows";
            DistributeEdit.Size = new System.Drawing.Size(216, 19);
            DistributeEdit.TabIndex = 16;
            // 
            // labelControl1
            // 
            labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.Location = new System.Drawing.Point(13, 58);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(39, 13);
            labelControl1.TabIndex = 13;
            labelControl1.Text = "Layout";
            // 
            // CultureLabel
            // 
            CultureLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            CultureLabel.Appearance.Options.UseFont = true;
            CultureLabel.Location = new System.Drawing.Point(13, 13);
            CultureLabel.Name = "CultureLabel";
            CultureLabel.Size = new System.Drawing.Size(55, 13);
            CultureLabel.TabIndex = 11;
            CultureLabel.Text = "Language";
            // 
            // CheckRowBorders
            // 
            CheckRowBorders.EditValue = true;
            CheckRowBorders.Location = new System.Drawing.Point(13, 151);
            CheckRowBorders.Margin = new Padding(0);
            CheckRowBorders.Name = "CheckRowBorders";
            CheckRowBorders.Properties.Caption = "Show Grid Lines";
            CheckRowBorders.Size = new System.Drawing.Size(185, 19);
            CheckRowBorders.TabIndex = 15;
            // 
            // CheckRowShades
            // 
            CheckRowShades.EditValue = true;
            CheckRowShades.Location = new System.Drawing.Point(13, 107);
            CheckRowShades.Margin = new Padding(0);
            CheckRowShades.Name = "CheckRowShades";
            CheckRowShades.Properties.Caption = "Shade Alternate Rows";
            CheckRowShades.Size = new System.Drawing.Size(185, 19);
            CheckRowShades.TabIndex = 14;
            // 
            // CalendarTab
            // 
            CalendarTab.Controls.Add(TimeframePanel);
            CalendarTab.Controls.Add(TimeframeLabel);
            CalendarTab.Controls.Add(CalendarSettingsPanel);
            CalendarTab.Controls.Add(CalendarFormatPanel);
            CalendarTab.Name = "CalendarTab";
            CalendarTab.Padding = new Padding(10);
            CalendarTab.Size = new System.Drawing.Size(572, 320);
            CalendarTab.Text = "Calendar";
            CalendarTab.Paint += CalendarTab_Paint;
            // 
            // TimeframePanel
            // 
            TimeframePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TimeframePanel.Controls.Add(StartLabel);
            TimeframePanel.Controls.Add(StartEdit);
            TimeframePanel.Controls.Add(EndLabel);
            TimeframePanel.Controls.Add(EndEdit);
            TimeframePanel.Controls.Add(MoveProjectButton);
            TimeframePanel.Controls.Add(DaysLabel);
            TimeframePanel.Controls.Add(DaysEdit);
            TimeframePanel.Controls.Add(AutoTimeframeButton);
            TimeframePanel.Location = new System.Drawing.Point(13, 32);
            TimeframePanel.Name = "TimeframePanel";
            TimeframePanel.Size = new System.Drawing.Size(556, 22);
            TimeframePanel.TabIndex = 25;
            // 
            // StartLabel
            // 
            StartLabel.Location = new System.Drawing.Point(0, 3);
            StartLabel.Margin = new Padding(0, 3, 10, 3);
            StartLabel.Name = "StartLabel";
            StartLabel.Size = new System.Drawing.Size(24, 13);
            StartLabel.TabIndex = 21;
            StartLabel.Text = "Start";
            // 
            // StartEdit
            // 
            StartEdit.EditValue = new System.DateTime(2014, 5, 27, 16, 24, 5, 332);
            StartEdit.Location = new System.Drawing.Point(34, 0);
            StartEdit.Margin = new Padding(0);
            StartEdit.Name = "StartEdit";
            StartEdit.Properties.AllowFocused = false;
            StartEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            StartEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            StartEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            StartEdit.Size = new System.Drawing.Size(81, 20);
            StartEdit.TabIndex = 22;
            // 
            // EndLabel
            // 
            EndLabel.Location = new System.Drawing.Point(125, 3);
            EndLabel.Margin = new Padding(10, 3, 10, 3);
            EndLabel.Name = "EndLabel";
            EndLabel.Size = new System.Drawing.Size(18, 13);
            EndLabel.TabIndex = 23;
            EndLabel.Text = "End";
            // 
            // EndEdit
            // 
            EndEdit.EditValue = new System.DateTime(2015, 5, 27, 0, 0, 0, 0);
            EndEdit.Location = new System.Drawing.Point(153, 0);
            EndEdit.Margin = new Padding(0);
            EndEdit.Name = "EndEdit";
            EndEdit.Properties.AllowFocused = false;
            EndEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            EndEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            EndEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            EndEdit.Size = new System.Drawing.Size(81, 20);
            EndEdit.TabIndex = 24;
            // 
            // MoveProjectButton
            // 
            MoveProjectButton.AllowFocus = false;
            MoveProjectButton.ImageOptions.Image = Resources.Modules.TimelineWizard.TimelineSettingsForm.MoveProject;
            MoveProjectButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            MoveProjectButton.Location = new System.Drawing.Point(254, 0);
            MoveProjectButton.Margin = new Padding(20, 0, 10, 0);
            MoveProjectButton.Name = "MoveProjectButton";
            MoveProjectButton.Size = new System.Drawing.Size(20, 20);
            MoveProjectButton.TabIndex = 23;
            MoveProjectButton.TabStop = false;
            MoveProjectButton.Click += MoveProjectButton_Click;
            // 
            // DaysLabel
            // 
            DaysLabel.Location = new System.Drawing.Point(294, 3);
            DaysLabel.Margin = new Padding(10, 3, 10, 3);
            DaysLabel.Name = "DaysLabel";
            DaysLabel.Size = new System.Drawing.Size(24, 13);
            DaysLabel.TabIndex = 28;
            DaysLabel.Text = "Days";
            // 
            // DaysEdit
            // 
            DaysEdit.EditValue = new decimal(new int[] { 1, 0, 0, 0 });
            DaysEdit.Location = new System.Drawing.Point(328, 0);
            DaysEdit.Margin = new Padding(0);
            DaysEdit.Name = "DaysEdit";
            DaysEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            DaysEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            DaysEdit.Properties.IsFloatValue = false;
            DaysEdit.Properties.Mask.EditMask = "N00";
            DaysEdit.Properties.MaxValue = new decimal(new int[] { 99999, 0, 0, 0 });
            DaysEdit.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            DaysEdit.Size = new System.Drawing.Size(53, 20);
            DaysEdit.TabIndex = 26;
            DaysEdit.EditValueChanged += DaysEdit_EditValueChanged;
            // 
            // AutoTimeframeButton
            // 
            AutoTimeframeButton.Location = new System.Drawing.Point(401, 0);
            AutoTimeframeButton.Margin = new Padding(20, 0, 0, 0);
            AutoTimeframeButton.Name = "AutoTimeframeButton";
            AutoTimeframeButton.Size = new System.Drawing.Size(75, 20);
            AutoTimeframeButton.TabIndex = 27;
            AutoTimeframeButton.Text = "Automatic";
            AutoTimeframeButton.Click += AutoTimeframeButton_Click;
            // 
            // TimeframeLabel
            // 
            TimeframeLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            TimeframeLabel.Appearance.Options.UseFont = true;
            TimeframeLabel.Location = new System.Drawing.Point(13, 13);
            TimeframeLabel.Name = "TimeframeLabel";
            TimeframeLabel.Size = new System.Drawing.Size(62, 13);
            TimeframeLabel.TabIndex = 20;
            TimeframeLabel.Text = "Timeframe";
            // 
            // CalendarSettingsPanel
            // 
            CalendarSettingsPanel.ColumnCount = 4;
            CalendarSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            CalendarSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            CalendarSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            CalendarSettingsPanel.Controls.Add(SeparatorsLabel, 0, 0);
            CalendarSettingsPanel.Controls.Add(SeparatorsEdit, 0, 1);
            CalendarSettingsPanel.Controls.Add(WeekendsLabel, 2, 0);
            CalendarSettingsPanel.Controls.Add(WeekendFormatEdit, 2, 1);
            CalendarSettingsPanel.Controls.Add(WeekendDaysEdit, 3, 1);
            CalendarSettingsPanel.Location = new System.Drawing.Point(13, 65);
            CalendarSettingsPanel.Margin = new Padding(0);
            CalendarSettingsPanel.Name = "CalendarSettingsPanel";
            CalendarSettingsPanel.RowCount = 2;
            CalendarSettingsPanel.RowStyles.Add(new RowStyle());
            CalendarSettingsPanel.RowStyles.Add(new RowStyle());
            CalendarSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            CalendarSettingsPanel.Size = new System.Drawing.Size(555, 42);
            CalendarSettingsPanel.TabIndex = 28;
            // 
            // SeparatorsLabel
            // 
            SeparatorsLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            SeparatorsLabel.Appearance.Options.UseFont = true;
            SeparatorsLabel.Location = new System.Drawing.Point(0, 3);
            SeparatorsLabel.Margin = new Padding(0, 3, 3, 3);
            SeparatorsLabel.Name = "SeparatorsLabel";
            SeparatorsLabel.Size = new System.Drawing.Size(66, 13);
            SeparatorsLabel.TabIndex = 42;
            SeparatorsLabel.Text = "Separators:";
            // 
            // SeparatorsEdit
            // 
            SeparatorsEdit.EditValue = "";
            SeparatorsEdit.Location = new System.Drawing.Point(0, 19);
            SeparatorsEdit.Margin = new Padding(0, 0, 3, 3);
            SeparatorsEdit.Name = "SeparatorsEdit";
            SeparatorsEdit.Properties.AllowFocused = false;
            SeparatorsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            SeparatorsEdit.Properties.DropDownRows = 8;
            SeparatorsEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            SeparatorsEdit.Size = new System.Drawing.Size(93, 20);
            SeparatorsEdit.TabIndex = 43;
            // 
            // WeekendsLabel
            // 
            WeekendsLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            WeekendsLabel.Appearance.Options.UseFont = true;
            WeekendsLabel.Location = new System.Drawing.Point(119, 3);
            WeekendsLabel.Name = "WeekendsLabel";
            WeekendsLabel.Size = new System.Drawing.Size(62, 13);
            WeekendsLabel.TabIndex = 44;
            WeekendsLabel.Text = "Weekends:";
            // 
            // WeekendFormatEdit
            // 
            WeekendFormatEdit.EditValue = "";
            WeekendFormatEdit.Location = new System.Drawing.Point(119, 19);
            WeekendFormatEdit.Margin = new Padding(3, 0, 3, 10);
            WeekendFormatEdit.Name = "WeekendFormatEdit";
            WeekendFormatEdit.Properties.AllowFocused = false;
            WeekendFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            WeekendFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            WeekendFormatEdit.Size = new System.Drawing.Size(93, 20);
            WeekendFormatEdit.TabIndex = 45;
            // 
            // WeekendDaysEdit
            // 
            WeekendDaysEdit.Location = new System.Drawing.Point(215, 19);
            WeekendDaysEdit.Margin = new Padding(0);
            WeekendDaysEdit.Name = "WeekendDaysEdit";
            WeekendDaysEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            WeekendDaysEdit.Properties.SelectAllItemVisible = false;
            WeekendDaysEdit.Size = new System.Drawing.Size(100, 20);
            WeekendDaysEdit.TabIndex = 47;
            // 
            // CalendarFormatPanel
            // 
            CalendarFormatPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            CalendarFormatPanel.ColumnCount = 6;
            CalendarFormatPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarFormatPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarFormatPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarFormatPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarFormatPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarFormatPanel.ColumnStyles.Add(new ColumnStyle());
            CalendarFormatPanel.Controls.Add(CalendarHintLabel, 0, 7);
            CalendarFormatPanel.Controls.Add(CalendarWeekPanel, 3, 5);
            CalendarFormatPanel.Controls.Add(WeeksPrefixEdit, 2, 5);
            CalendarFormatPanel.Controls.Add(YearsPrefixEdit, 2, 1);
            CalendarFormatPanel.Controls.Add(DaysFormatEdit, 1, 6);
            CalendarFormatPanel.Controls.Add(WeeksFormatEdit, 1, 5);
            CalendarFormatPanel.Controls.Add(MonthsFormatEdit, 1, 4);
            CalendarFormatPanel.Controls.Add(YearsFormatEdit, 1, 1);
            CalendarFormatPanel.Controls.Add(StartMonthPanel, 3, 1);
            CalendarFormatPanel.Controls.Add(PrefixLabel, 2, 0);
            CalendarFormatPanel.Controls.Add(FormatLabel, 1, 0);
            CalendarFormatPanel.Controls.Add(OptionsLabel, 3, 0);
            CalendarFormatPanel.Controls.Add(FontSizeLabel, 4, 0);
            CalendarFormatPanel.Controls.Add(MonthsFontEdit, 5, 4);
            CalendarFormatPanel.Controls.Add(YearsFontEdit, 5, 1);
            CalendarFormatPanel.Controls.Add(WeeksFontEdit, 5, 5);
            CalendarFormatPanel.Controls.Add(DaysFontEdit, 5, 6);
            CalendarFormatPanel.Controls.Add(MonthsFormatCheckEdit, 0, 4);
            CalendarFormatPanel.Controls.Add(DaysFormatCheckEdit, 0, 6);
            CalendarFormatPanel.Controls.Add(WeeksFormatCheckEdit, 0, 5);
            CalendarFormatPanel.Controls.Add(YearsFormatCheckEdit, 0, 1);
            CalendarFormatPanel.Controls.Add(QuartersFormatCheckEdit, 0, 2);
            CalendarFormatPanel.Controls.Add(QuartersFormatEdit, 1, 2);
            CalendarFormatPanel.Controls.Add(QuartersPrefixEdit, 2, 2);
            CalendarFormatPanel.Controls.Add(QuartersFontEdit, 5, 2);
            CalendarFormatPanel.Controls.Add(PeriodsFormatCheckEdit, 0, 3);
            CalendarFormatPanel.Controls.Add(PeriodsFormatEdit, 1, 3);
            CalendarFormatPanel.Controls.Add(PeriodsPrefixEdit, 2, 3);
            CalendarFormatPanel.Controls.Add(PeriodsFontEdit, 5, 3);
            CalendarFormatPanel.Controls.Add(CalendarFontEdit, 4, 1);
            CalendarFormatPanel.Location = new System.Drawing.Point(13, 119);
            CalendarFormatPanel.Margin = new Padding(0, 20, 0, 0);
            CalendarFormatPanel.Name = "CalendarFormatPanel";
            CalendarFormatPanel.RowCount = 8;
            CalendarFormatPanel.RowStyles.Add(new RowStyle());
            CalendarFormatPanel.RowStyles.Add(new RowStyle());
            CalendarFormatPanel.RowStyles.Add(new RowStyle());
            CalendarFormatPanel.RowStyles.Add(new RowStyle());
            CalendarFormatPanel.RowStyles.Add(new RowStyle());
            CalendarFormatPanel.RowStyles.Add(new RowStyle());
            CalendarFormatPanel.RowStyles.Add(new RowStyle());
            CalendarFormatPanel.RowStyles.Add(new RowStyle());
            CalendarFormatPanel.Size = new System.Drawing.Size(556, 185);
            CalendarFormatPanel.TabIndex = 40;
            // 
            // CalendarHintLabel
            // 
            CalendarHintLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            CalendarHintLabel.Appearance.Options.UseForeColor = true;
            CalendarFormatPanel.SetColumnSpan(CalendarHintLabel, 6);
            CalendarHintLabel.Location = new System.Drawing.Point(0, 160);
            CalendarHintLabel.Margin = new Padding(0, 3, 10, 3);
            CalendarHintLabel.Name = "CalendarHintLabel";
            CalendarHintLabel.Size = new System.Drawing.Size(301, 13);
            CalendarHintLabel.TabIndex = 21;
            CalendarHintLabel.Text = "Important: Days, weeks, etc. will only be visible if space allows";
            // 
            // CalendarWeekPanel
            // 
            CalendarWeekPanel.Controls.Add(CalendarWeekLabel);
            CalendarWeekPanel.Controls.Add(CalendarWeekEdit);
            CalendarWeekPanel.Dock = DockStyle.Fill;
            CalendarWeekPanel.Location = new System.Drawing.Point(246, 111);
            CalendarWeekPanel.Margin = new Padding(0);
            CalendarWeekPanel.Name = "CalendarWeekPanel";
            CalendarWeekPanel.Size = new System.Drawing.Size(186, 23);
            CalendarWeekPanel.TabIndex = 39;
            // 
            // CalendarWeekLabel
            // 
            CalendarWeekLabel.Location = new System.Drawing.Point(3, 3);
            CalendarWeekLabel.Name = "CalendarWeekLabel";
            CalendarWeekLabel.Size = new System.Drawing.Size(73, 13);
            CalendarWeekLabel.TabIndex = 84;
            CalendarWeekLabel.Text = "Calendar Week";
            // 
            // CalendarWeekEdit
            // 
            CalendarWeekEdit.EditValue = "";
            CalendarWeekEdit.Location = new System.Drawing.Point(82, 0);
            CalendarWeekEdit.Margin = new Padding(3, 0, 0, 3);
            CalendarWeekEdit.Name = "CalendarWeekEdit";
            CalendarWeekEdit.Properties.AllowFocused = false;
            CalendarWeekEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            CalendarWeekEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            CalendarWeekEdit.Size = new System.Drawing.Size(96, 20);
            CalendarWeekEdit.TabIndex = 85;
            // 
            // WeeksPrefixEdit
            // 
            WeeksPrefixEdit.EditValue = "";
            WeeksPrefixEdit.Enabled = false;
            WeeksPrefixEdit.Location = new System.Drawing.Point(201, 111);
            WeeksPrefixEdit.Margin = new Padding(3, 0, 3, 3);
            WeeksPrefixEdit.Name = "WeeksPrefixEdit";
            WeeksPrefixEdit.Properties.NullValuePrompt = "e.g. W";
            WeeksPrefixEdit.Properties.NullValuePromptShowForEmptyValue = true;
            WeeksPrefixEdit.Size = new System.Drawing.Size(42, 20);
            WeeksPrefixEdit.TabIndex = 83;
            WeeksPrefixEdit.EditValueChanged += WeekPrefixEdit_EditValueChanged;
            // 
            // YearsPrefixEdit
            // 
            YearsPrefixEdit.EditValue = "";
            YearsPrefixEdit.Enabled = false;
            YearsPrefixEdit.Location = new System.Drawing.Point(201, 19);
            YearsPrefixEdit.Margin = new Padding(3, 0, 3, 3);
            YearsPrefixEdit.Name = "YearsPrefixEdit";
            YearsPrefixEdit.Properties.NullValuePrompt = "e.g. FY";
            YearsPrefixEdit.Properties.NullValuePromptShowForEmptyValue = true;
            YearsPrefixEdit.Size = new System.Drawing.Size(42, 20);
            YearsPrefixEdit.TabIndex = 43;
            YearsPrefixEdit.EditValueChanged += YearPrefixEdit_EditValueChanged;
            // 
            // DaysFormatEdit
            // 
            DaysFormatEdit.EditValue = "";
            DaysFormatEdit.Enabled = false;
            DaysFormatEdit.Location = new System.Drawing.Point(75, 134);
            DaysFormatEdit.Margin = new Padding(3, 0, 3, 3);
            DaysFormatEdit.Name = "DaysFormatEdit";
            DaysFormatEdit.Properties.AllowFocused = false;
            DaysFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DaysFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            DaysFormatEdit.Size = new System.Drawing.Size(120, 20);
            DaysFormatEdit.TabIndex = 92;
            // 
            // WeeksFormatEdit
            // 
            WeeksFormatEdit.EditValue = "";
            WeeksFormatEdit.Enabled = false;
            WeeksFormatEdit.Location = new System.Drawing.Point(75, 111);
            WeeksFormatEdit.Margin = new Padding(3, 0, 3, 3);
            WeeksFormatEdit.Name = "WeeksFormatEdit";
            WeeksFormatEdit.Properties.AllowFocused = false;
            WeeksFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            WeeksFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            WeeksFormatEdit.Size = new System.Drawing.Size(120, 20);
            WeeksFormatEdit.TabIndex = 82;
            // 
            // MonthsFormatEdit
            // 
            MonthsFormatEdit.EditValue = "";
            MonthsFormatEdit.Enabled = false;
            MonthsFormatEdit.Location = new System.Drawing.Point(75, 88);
            MonthsFormatEdit.Margin = new Padding(3, 0, 3, 3);
            MonthsFormatEdit.Name = "MonthsFormatEdit";
            MonthsFormatEdit.Properties.AllowFocused = false;
            MonthsFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            MonthsFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            MonthsFormatEdit.Size = new System.Drawing.Size(120, 20);
            MonthsFormatEdit.TabIndex = 72;
            // 
            // YearsFormatEdit
            // 
            YearsFormatEdit.EditValue = "";
            YearsFormatEdit.Enabled = false;
            YearsFormatEdit.Location = new System.Drawing.Point(75, 19);
            YearsFormatEdit.Margin = new Padding(3, 0, 3, 3);
            YearsFormatEdit.Name = "YearsFormatEdit";
            YearsFormatEdit.Properties.AllowFocused = false;
            YearsFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            YearsFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            YearsFormatEdit.Size = new System.Drawing.Size(120, 20);
            YearsFormatEdit.TabIndex = 42;
            // 
            // StartMonthPanel
            // 
            StartMonthPanel.Controls.Add(StartMonthLabel);
            StartMonthPanel.Controls.Add(StartMonthEdit);
            StartMonthPanel.Controls.Add(StartMonthLastYearEdit);
            StartMonthPanel.Dock = DockStyle.Fill;
            StartMonthPanel.Location = new System.Drawing.Point(246, 19);
            StartMonthPanel.Margin = new Padding(0);
            StartMonthPanel.Name = "StartMonthPanel";
            StartMonthPanel.Size = new System.Drawing.Size(186, 23);
            StartMonthPanel.TabIndex = 16;
            // 
            // StartMonthLabel
            // 
            StartMonthLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            StartMonthLabel.Appearance.Options.UseFont = true;
            StartMonthLabel.Location = new System.Drawing.Point(3, 3);
            StartMonthLabel.Name = "StartMonthLabel";
            StartMonthLabel.Size = new System.Drawing.Size(24, 13);
            StartMonthLabel.TabIndex = 44;
            StartMonthLabel.Text = "Start";
            // 
            // StartMonthEdit
            // 
            StartMonthEdit.EditValue = "";
            StartMonthEdit.Location = new System.Drawing.Point(33, 0);
            StartMonthEdit.Margin = new Padding(3, 0, 3, 3);
            StartMonthEdit.Name = "StartMonthEdit";
            StartMonthEdit.Properties.AllowFocused = false;
            StartMonthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            StartMonthEdit.Properties.DropDownRows = 12;
            StartMonthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            StartMonthEdit.Size = new System.Drawing.Size(50, 20);
            StartMonthEdit.TabIndex = 45;
            // 
            // StartMonthLastYearEdit
            // 
            StartMonthLastYearEdit.Location = new System.Drawing.Point(86, 0);
            StartMonthLastYearEdit.Margin = new Padding(0);
            StartMonthLastYearEdit.Name = "StartMonthLastYearEdit";
            StartMonthLastYearEdit.Properties.Caption = "-1 Year";
            StartMonthLastYearEdit.Size = new System.Drawing.Size(63, 19);
            StartMonthLastYearEdit.TabIndex = 46;
            StartMonthLastYearEdit.CheckedChanged += YearsFormatCheckEdit_CheckedChanged;
            // 
            // PrefixLabel
            // 
            PrefixLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            PrefixLabel.Appearance.Options.UseFont = true;
            PrefixLabel.Location = new System.Drawing.Point(201, 3);
            PrefixLabel.Name = "PrefixLabel";
            PrefixLabel.Size = new System.Drawing.Size(33, 13);
            PrefixLabel.TabIndex = 40;
            PrefixLabel.Text = "Prefix";
            // 
            // FormatLabel
            // 
            FormatLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            FormatLabel.Appearance.Options.UseFont = true;
            FormatLabel.Location = new System.Drawing.Point(75, 3);
            FormatLabel.Name = "FormatLabel";
            FormatLabel.Size = new System.Drawing.Size(41, 13);
            FormatLabel.TabIndex = 40;
            FormatLabel.Text = "Format";
            // 
            // OptionsLabel
            // 
            OptionsLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            OptionsLabel.Appearance.Options.UseFont = true;
            OptionsLabel.Location = new System.Drawing.Point(249, 3);
            OptionsLabel.Name = "OptionsLabel";
            OptionsLabel.Size = new System.Drawing.Size(43, 13);
            OptionsLabel.TabIndex = 100;
            OptionsLabel.Text = "Options";
            // 
            // FontSizeLabel
            // 
            FontSizeLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            FontSizeLabel.Appearance.Options.UseFont = true;
            CalendarFormatPanel.SetColumnSpan(FontSizeLabel, 2);
            FontSizeLabel.Location = new System.Drawing.Point(435, 3);
            FontSizeLabel.Name = "FontSizeLabel";
            FontSizeLabel.Size = new System.Drawing.Size(51, 13);
            FontSizeLabel.TabIndex = 40;
            FontSizeLabel.Text = "Font Size";
            // 
            // MonthsFontEdit
            // 
            MonthsFontEdit.EditValue = "10";
            MonthsFontEdit.Enabled = false;
            MonthsFontEdit.Location = new System.Drawing.Point(490, 88);
            MonthsFontEdit.Margin = new Padding(3, 0, 0, 3);
            MonthsFontEdit.Name = "MonthsFontEdit";
            MonthsFontEdit.Properties.AllowFocused = false;
            MonthsFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            MonthsFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            MonthsFontEdit.Properties.DropDownRows = 9;
            MonthsFontEdit.Properties.EditFormat.FormatString = "##0.#";
            MonthsFontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            MonthsFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            MonthsFontEdit.Size = new System.Drawing.Size(42, 20);
            MonthsFontEdit.TabIndex = 78;
            MonthsFontEdit.SelectedIndexChanged += RowsFontEdit_SelectedIndexChanged;
            // 
            // YearsFontEdit
            // 
            YearsFontEdit.EditValue = "10";
            YearsFontEdit.Enabled = false;
            YearsFontEdit.Location = new System.Drawing.Point(490, 19);
            YearsFontEdit.Margin = new Padding(3, 0, 0, 3);
            YearsFontEdit.Name = "YearsFontEdit";
            YearsFontEdit.Properties.AllowFocused = false;
            YearsFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            YearsFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            YearsFontEdit.Properties.DropDownRows = 9;
            YearsFontEdit.Properties.EditFormat.FormatString = "##0.#";
            YearsFontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            YearsFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            YearsFontEdit.Size = new System.Drawing.Size(42, 20);
            YearsFontEdit.TabIndex = 48;
            YearsFontEdit.SelectedIndexChanged += RowsFontEdit_SelectedIndexChanged;
            // 
            // WeeksFontEdit
            // 
            WeeksFontEdit.EditValue = "10";
            WeeksFontEdit.Enabled = false;
            WeeksFontEdit.Location = new System.Drawing.Point(490, 111);
            WeeksFontEdit.Margin = new Padding(3, 0, 0, 3);
            WeeksFontEdit.Name = "WeeksFontEdit";
            WeeksFontEdit.Properties.AllowFocused = false;
            WeeksFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            WeeksFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            WeeksFontEdit.Properties.DropDownRows = 9;
            WeeksFontEdit.Properties.EditFormat.FormatString = "##0.#";
            WeeksFontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            WeeksFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            WeeksFontEdit.Size = new System.Drawing.Size(42, 20);
            WeeksFontEdit.TabIndex = 88;
            WeeksFontEdit.SelectedIndexChanged += RowsFontEdit_SelectedIndexChanged;
            // 
            // DaysFontEdit
            // 
            DaysFontEdit.EditValue = "10";
            DaysFontEdit.Enabled = false;
            DaysFontEdit.Location = new System.Drawing.Point(490, 134);
            DaysFontEdit.Margin = new Padding(3, 0, 0, 3);
            DaysFontEdit.Name = "DaysFontEdit";
            DaysFontEdit.Properties.AllowFocused = false;
            DaysFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            DaysFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DaysFontEdit.Properties.DropDownRows = 9;
            DaysFontEdit.Properties.EditFormat.FormatString = "##0.#";
            DaysFontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            DaysFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            DaysFontEdit.Size = new System.Drawing.Size(42, 20);
            DaysFontEdit.TabIndex = 98;
            DaysFontEdit.SelectedIndexChanged += RowsFontEdit_SelectedIndexChanged;
            // 
            // MonthsFormatCheckEdit
            // 
            MonthsFormatCheckEdit.Location = new System.Drawing.Point(0, 88);
            MonthsFormatCheckEdit.Margin = new Padding(0);
            MonthsFormatCheckEdit.Name = "MonthsFormatCheckEdit";
            MonthsFormatCheckEdit.Properties.Caption = "Months";
            MonthsFormatCheckEdit.Size = new System.Drawing.Size(72, 19);
            MonthsFormatCheckEdit.TabIndex = 71;
            MonthsFormatCheckEdit.CheckedChanged += MonthsFormatCheckEdit_CheckedChanged;
            // 
            // DaysFormatCheckEdit
            // 
            DaysFormatCheckEdit.Location = new System.Drawing.Point(0, 134);
            DaysFormatCheckEdit.Margin = new Padding(0);
            DaysFormatCheckEdit.Name = "DaysFormatCheckEdit";
            DaysFormatCheckEdit.Properties.Caption = "Days";
            DaysFormatCheckEdit.Size = new System.Drawing.Size(72, 19);
            DaysFormatCheckEdit.TabIndex = 91;
            DaysFormatCheckEdit.CheckedChanged += DaysFormatCheckEdit_CheckedChanged;
            // 
            // WeeksFormatCheckEdit
            // 
            WeeksFormatCheckEdit.Location = new System.Drawing.Point(0, 111);
            WeeksFormatCheckEdit.Margin = new Padding(0);
            WeeksFormatCheckEdit.Name = "WeeksFormatCheckEdit";
            WeeksFormatCheckEdit.Properties.Caption = "Weeks";
            WeeksFormatCheckEdit.Size = new System.Drawing.Size(72, 19);
            WeeksFormatCheckEdit.TabIndex = 81;
            WeeksFormatCheckEdit.CheckedChanged += WeeksFormatCheckEdit_CheckedChanged;
            // 
            // YearsFormatCheckEdit
            // 
            YearsFormatCheckEdit.Location = new System.Drawing.Point(0, 19);
            YearsFormatCheckEdit.Margin = new Padding(0);
            YearsFormatCheckEdit.Name = "YearsFormatCheckEdit";
            YearsFormatCheckEdit.Properties.Caption = "Years";
            YearsFormatCheckEdit.Size = new System.Drawing.Size(72, 19);
            YearsFormatCheckEdit.TabIndex = 41;
            YearsFormatCheckEdit.CheckedChanged += YearsFormatCheckEdit_CheckedChanged;
            // 
            // QuartersFormatCheckEdit
            // 
            QuartersFormatCheckEdit.Location = new System.Drawing.Point(0, 42);
            QuartersFormatCheckEdit.Margin = new Padding(0);
            QuartersFormatCheckEdit.Name = "QuartersFormatCheckEdit";
            QuartersFormatCheckEdit.Properties.Caption = "Quarters";
            QuartersFormatCheckEdit.Size = new System.Drawing.Size(72, 19);
            QuartersFormatCheckEdit.TabIndex = 51;
            QuartersFormatCheckEdit.CheckedChanged += QuartersFormatCheckEdit_CheckedChanged;
            // 
            // QuartersFormatEdit
            // 
            QuartersFormatEdit.EditValue = "";
            QuartersFormatEdit.Enabled = false;
            QuartersFormatEdit.Location = new System.Drawing.Point(75, 42);
            QuartersFormatEdit.Margin = new Padding(3, 0, 3, 3);
            QuartersFormatEdit.Name = "QuartersFormatEdit";
            QuartersFormatEdit.Properties.AllowFocused = false;
            QuartersFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            QuartersFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            QuartersFormatEdit.Size = new System.Drawing.Size(120, 20);
            QuartersFormatEdit.TabIndex = 52;
            // 
            // QuartersPrefixEdit
            // 
            QuartersPrefixEdit.EditValue = "";
            QuartersPrefixEdit.Enabled = false;
            QuartersPrefixEdit.Location = new System.Drawing.Point(201, 42);
            QuartersPrefixEdit.Margin = new Padding(3, 0, 3, 3);
            QuartersPrefixEdit.Name = "QuartersPrefixEdit";
            QuartersPrefixEdit.Properties.NullValuePrompt = "e.g. Q";
            QuartersPrefixEdit.Properties.NullValuePromptShowForEmptyValue = true;
            QuartersPrefixEdit.Size = new System.Drawing.Size(42, 20);
            QuartersPrefixEdit.TabIndex = 53;
            QuartersPrefixEdit.EditValueChanged += QuarterPrefixEdit_EditValueChanged;
            // 
            // QuartersFontEdit
            // 
            QuartersFontEdit.EditValue = "10";
            QuartersFontEdit.Enabled = false;
            QuartersFontEdit.Location = new System.Drawing.Point(490, 42);
            QuartersFontEdit.Margin = new Padding(3, 0, 0, 3);
            QuartersFontEdit.Name = "QuartersFontEdit";
            QuartersFontEdit.Properties.AllowFocused = false;
            QuartersFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            QuartersFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            QuartersFontEdit.Properties.DropDownRows = 9;
            QuartersFontEdit.Properties.EditFormat.FormatString = "##0.#";
            QuartersFontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            QuartersFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            QuartersFontEdit.Size = new System.Drawing.Size(42, 20);
            QuartersFontEdit.TabIndex = 58;
            QuartersFontEdit.SelectedIndexChanged += RowsFontEdit_SelectedIndexChanged;
            // 
            // PeriodsFormatCheckEdit
            // 
            PeriodsFormatCheckEdit.Location = new System.Drawing.Point(0, 65);
            PeriodsFormatCheckEdit.Margin = new Padding(0);
            PeriodsFormatCheckEdit.Name = "PeriodsFormatCheckEdit";
            PeriodsFormatCheckEdit.Properties.Caption = "Periods";
            PeriodsFormatCheckEdit.Size = new System.Drawing.Size(72, 19);
            PeriodsFormatCheckEdit.TabIndex = 61;
            PeriodsFormatCheckEdit.CheckedChanged += PeriodsFormatCheckEdit_CheckedChanged;
            // 
            // PeriodsFormatEdit
            // 
            PeriodsFormatEdit.EditValue = "";
            PeriodsFormatEdit.Enabled = false;
            PeriodsFormatEdit.Location = new System.Drawing.Point(75, 65);
            PeriodsFormatEdit.Margin = new Padding(3, 0, 3, 3);
            PeriodsFormatEdit.Name = "PeriodsFormatEdit";
            PeriodsFormatEdit.Properties.AllowFocused = false;
            PeriodsFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            PeriodsFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            PeriodsFormatEdit.Size = new System.Drawing.Size(120, 20);
            PeriodsFormatEdit.TabIndex = 62;
            // 
            // PeriodsPrefixEdit
            // 
            PeriodsPrefixEdit.EditValue = "";
            PeriodsPrefixEdit.Enabled = false;
            PeriodsPrefixEdit.Location = new System.Drawing.Point(201, 65);
            PeriodsPrefixEdit.Margin = new Padding(3, 0, 3, 3);
            PeriodsPrefixEdit.Name = "PeriodsPrefixEdit";
            PeriodsPrefixEdit.Properties.NullValuePrompt = "e.g. P";
            PeriodsPrefixEdit.Properties.NullValuePromptShowForEmptyValue = true;
            PeriodsPrefixEdit.Size = new System.Drawing.Size(42, 20);
            PeriodsPrefixEdit.TabIndex = 63;
            PeriodsPrefixEdit.EditValueChanged += PeriodsPrefixEdit_EditValueChanged;
            // 
            // PeriodsFontEdit
            // 
            PeriodsFontEdit.EditValue = "10";
            PeriodsFontEdit.Enabled = false;
            PeriodsFontEdit.Location = new System.Drawing.Point(490, 65);
            PeriodsFontEdit.Margin = new Padding(3, 0, 0, 3);
            PeriodsFontEdit.Name = "PeriodsFontEdit";
            PeriodsFontEdit.Properties.AllowFocused = false;
            PeriodsFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            PeriodsFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            PeriodsFontEdit.Properties.DropDownRows = 9;
            PeriodsFontEdit.Properties.EditFormat.FormatString = "##0.#";
            PeriodsFontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            PeriodsFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            PeriodsFontEdit.Size = new System.Drawing.Size(42, 20);
            PeriodsFontEdit.TabIndex = 68;
            PeriodsFontEdit.SelectedIndexChanged += RowsFontEdit_SelectedIndexChanged;
            // 
            // CalendarFontEdit
            // 
            CalendarFontEdit.EditValue = "10";
            CalendarFontEdit.Location = new System.Drawing.Point(435, 19);
            CalendarFontEdit.Margin = new Padding(3, 0, 10, 3);
            CalendarFontEdit.Name = "CalendarFontEdit";
            CalendarFontEdit.Properties.AllowFocused = false;
            CalendarFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            CalendarFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            CalendarFontEdit.Properties.DropDownRows = 9;
            CalendarFontEdit.Properties.EditFormat.FormatString = "##0.#";
            CalendarFontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            CalendarFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            CalendarFontEdit.Size = new System.Drawing.Size(42, 20);
            CalendarFontEdit.TabIndex = 47;
            CalendarFontEdit.SelectedIndexChanged += CalendarFontEdit_SelectedIndexChanged;
            // 
            // HolidaysTab
            // 
            HolidaysTab.Controls.Add(AddHolidayButton);
            HolidaysTab.Controls.Add(DeleteHolidayButton);
            HolidaysTab.Controls.Add(HolidaysGridControl);
            HolidaysTab.Controls.Add(FlowLayoutPanel);
            HolidaysTab.Controls.Add(ShowHolidays);
            HolidaysTab.Controls.Add(HolidayInfo);
            HolidaysTab.Controls.Add(HolidayWarning);
            HolidaysTab.Margin = new Padding(13);
            HolidaysTab.Name = "HolidaysTab";
            HolidaysTab.Padding = new Padding(10);
            HolidaysTab.Size = new System.Drawing.Size(572, 320);
            HolidaysTab.Text = "Holidays";
            // 
            // AddHolidayButton
            // 
            AddHolidayButton.Location = new System.Drawing.Point(13, 73);
            AddHolidayButton.Name = "AddHolidayButton";
            AddHolidayButton.Size = new System.Drawing.Size(80, 20);
            AddHolidayButton.TabIndex = 90;
            AddHolidayButton.Text = "&Add";
            AddHolidayButton.Click += AddItemButton_Click;
            // 
            // DeleteHolidayButton
            // 
            DeleteHolidayButton.Location = new System.Drawing.Point(13, 99);
            DeleteHolidayButton.Name = "DeleteHolidayButton";
            DeleteHolidayButton.Size = new System.Drawing.Size(80, 20);
            DeleteHolidayButton.TabIndex = 89;
            DeleteHolidayButton.Text = "&Delete";
            DeleteHolidayButton.Click += DeleteItemButton_Click;
            // 
            // HolidaysGridControl
            // 
            HolidaysGridControl.AllowDrop = true;
            GridLevelNode node1 = new GridLevelNode();
            node1.RelationName = "Level1";
            HolidaysGridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] { node1 });
            HolidaysGridControl.Location = new System.Drawing.Point(97, 35);
            HolidaysGridControl.MainView = HolidaysGridView;
            HolidaysGridControl.Name = "HolidaysGridControl";
            HolidaysGridControl.RepositoryItems.AddRange(new RepositoryItem[] { HolidayDateEdit, RepositoryItemMemoEdit });
            HolidaysGridControl.Size = new System.Drawing.Size(469, 213);
            HolidaysGridControl.TabIndex = 48;
            HolidaysGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { HolidaysGridView });
            // 
            // HolidaysGridView
            // 
            HolidaysGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { DateColumn, HolidayColumn });
            HolidaysGridView.GridControl = HolidaysGridControl;
            HolidaysGridView.Name = "HolidaysGridView";
            HolidaysGridView.OptionsCustomization.AllowColumnMoving = false;
            HolidaysGridView.OptionsCustomization.AllowFilter = false;
            HolidaysGridView.OptionsCustomization.AllowGroup = false;
            HolidaysGridView.OptionsCustomization.AllowQuickHideColumns = false;
            HolidaysGridView.OptionsDetail.EnableMasterViewMode = false;
            HolidaysGridView.OptionsMenu.EnableColumnMenu = false;
            HolidaysGridView.OptionsMenu.EnableFooterMenu = false;
            HolidaysGridView.OptionsMenu.EnableGroupPanelMenu = false;
            HolidaysGridView.OptionsNavigation.AutoFocusNewRow = true;
            HolidaysGridView.OptionsSelection.MultiSelect = true;
            HolidaysGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            HolidaysGridView.OptionsView.RowAutoHeight = true;
            HolidaysGridView.OptionsView.ShowGroupPanel = false;
            HolidaysGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            HolidaysGridView.RowCellStyle += HolidaysGridView_RowCellStyle;
            HolidaysGridView.InitNewRow += HolidaysGridView_InitNewRow;
            HolidaysGridView.CellValueChanged += HolidaysGridView_CellValueChanged;
            HolidaysGridView.KeyUp += HolidaysGridView_KeyUp;
            HolidaysGridView.ValidatingEditor += HolidaysGridView_ValidatingEditor;
            // 
            // DateColumn
            // 
            DateColumn.Caption = "Date";
            DateColumn.ColumnEdit = HolidayDateEdit;
            DateColumn.FieldName = "Date";
            DateColumn.Name = "DateColumn";
            DateColumn.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;
            DateColumn.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            DateColumn.Visible = true;
            DateColumn.VisibleIndex = 0;
            DateColumn.Width = 149;
            // 
            // HolidayDateEdit
            // 
            HolidayDateEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            HolidayDateEdit.AutoHeight = false;
            HolidayDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            HolidayDateEdit.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            HolidayDateEdit.Name = "HolidayDateEdit";
            HolidayDateEdit.NullDate = new System.DateTime(0L);
            // 
            // HolidayColumn
            // 
            HolidayColumn.Caption = "Holiday";
            HolidayColumn.FieldName = "Holiday";
            HolidayColumn.Name = "HolidayColumn";
            HolidayColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            HolidayColumn.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;
            HolidayColumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
            HolidayColumn.Visible = true;
            HolidayColumn.VisibleIndex = 1;
            HolidayColumn.Width = 383;
            // 
            // RepositoryItemMemoEdit
            // 
            RepositoryItemMemoEdit.Name = "RepositoryItemMemoEdit";
            // 
            // FlowLayoutPanel
            // 
            FlowLayoutPanel.Controls.Add(CountryLabel);
            FlowLayoutPanel.Controls.Add(CountryEdit);
            FlowLayoutPanel.Controls.Add(RegionLabel);
            FlowLayoutPanel.Controls.Add(RegionEdit);
            FlowLayoutPanel.Controls.Add(LoadButton);
            FlowLayoutPanel.Location = new System.Drawing.Point(13, 252);
            FlowLayoutPanel.Name = "FlowLayoutPanel";
            FlowLayoutPanel.Size = new System.Drawing.Size(563, 22);
            FlowLayoutPanel.TabIndex = 87;
            // 
            // CountryLabel
            // 
            CountryLabel.Location = new System.Drawing.Point(0, 3);
            CountryLabel.Margin = new Padding(0, 3, 10, 3);
            CountryLabel.Name = "CountryLabel";
            CountryLabel.Size = new System.Drawing.Size(39, 13);
            CountryLabel.TabIndex = 85;
            CountryLabel.Text = "Country";
            // 
            // CountryEdit
            // 
            CountryEdit.EditValue = "";
            CountryEdit.Location = new System.Drawing.Point(49, 0);
            CountryEdit.Margin = new Padding(0, 0, 3, 3);
            CountryEdit.Name = "CountryEdit";
            CountryEdit.Properties.AllowFocused = false;
            CountryEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            CountryEdit.Properties.DropDownRows = 8;
            CountryEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            CountryEdit.Size = new System.Drawing.Size(150, 20);
            CountryEdit.TabIndex = 49;
            // 
            // RegionLabel
            // 
            RegionLabel.Location = new System.Drawing.Point(205, 3);
            RegionLabel.Margin = new Padding(3, 3, 10, 3);
            RegionLabel.Name = "RegionLabel";
            RegionLabel.Size = new System.Drawing.Size(33, 13);
            RegionLabel.TabIndex = 85;
            RegionLabel.Text = "Region";
            // 
            // RegionEdit
            // 
            RegionEdit.EditValue = "";
            RegionEdit.Location = new System.Drawing.Point(251, 0);
            RegionEdit.Margin = new Padding(3, 0, 3, 0);
            RegionEdit.Name = "RegionEdit";
            RegionEdit.Properties.AllowFocused = false;
            RegionEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            RegionEdit.Properties.DropDownRows = 8;
            RegionEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            RegionEdit.Size = new System.Drawing.Size(150, 20);
            RegionEdit.TabIndex = 49;
            // 
            // LoadButton
            // 
            LoadButton.Location = new System.Drawing.Point(414, 0);
            LoadButton.Margin = new Padding(10, 0, 0, 0);
            LoadButton.Name = "LoadButton";
            LoadButton.Size = new System.Drawing.Size(86, 20);
            LoadButton.TabIndex = 86;
            LoadButton.Text = "&Load Holidays";
            LoadButton.Click += LoadButton_Click;
            // 
            // ShowHolidays
            // 
            ShowHolidays.Location = new System.Drawing.Point(13, 13);
            ShowHolidays.Margin = new Padding(0);
            ShowHolidays.Name = "ShowHolidays";
            ShowHolidays.Properties.Caption = "&Show Holidays";
            ShowHolidays.Size = new System.Drawing.Size(257, 19);
            ShowHolidays.TabIndex = 47;
            ShowHolidays.CheckedChanged += ShowHolidays_CheckedChanged;
            // 
            // HolidayInfo
            // 
            HolidayInfo.Location = new System.Drawing.Point(13, 278);
            HolidayInfo.Margin = new Padding(0, 3, 10, 3);
            HolidayInfo.Name = "HolidayInfo";
            HolidayInfo.Size = new System.Drawing.Size(418, 13);
            HolidayInfo.TabIndex = 85;
            HolidayInfo.Text = "Holidays downloaded for Germany / Baden-Württemberg on 2020-04-01 for 2013-2016";
            // 
            // HolidayWarning
            // 
            HolidayWarning.Appearance.BackColor = System.Drawing.Color.Transparent;
            HolidayWarning.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            HolidayWarning.Appearance.Options.UseBackColor = true;
            HolidayWarning.Appearance.Options.UseForeColor = true;
            HolidayWarning.Appearance.Options.UseTextOptions = true;
            HolidayWarning.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            HolidayWarning.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            HolidayWarning.AutoSizeMode = LabelAutoSizeMode.Vertical;
            HolidayWarning.Location = new System.Drawing.Point(13, 278);
            HolidayWarning.Margin = new Padding(0, 3, 10, 3);
            HolidayWarning.Name = "HolidayWarning";
            HolidayWarning.Size = new System.Drawing.Size(553, 34);
            HolidayWarning.TabIndex = 85;
            HolidayWarning.Text = "Holidays are provided without warranty - please check!";
            // 
            // ColumnsTab
            // 
            ColumnsTab.Controls.Add(ColumnsPanel);
            ColumnsTab.Name = "ColumnsTab";
            ColumnsTab.Padding = new Padding(10);
            ColumnsTab.Size = new System.Drawing.Size(572, 320);
            ColumnsTab.Text = "Columns";
            // 
            // ColumnsPanel
            // 
            ColumnsPanel.ColumnCount = 8;
            ColumnsPanel.ColumnStyles.Add(new ColumnStyle());
            ColumnsPanel.ColumnStyles.Add(new ColumnStyle());
            ColumnsPanel.ColumnStyles.Add(new ColumnStyle());
            ColumnsPanel.ColumnStyles.Add(new ColumnStyle());
            ColumnsPanel.ColumnStyles.Add(new ColumnStyle());
            ColumnsPanel.ColumnStyles.Add(new ColumnStyle());
            ColumnsPanel.ColumnStyles.Add(new ColumnStyle());
            ColumnsPanel.ColumnStyles.Add(new ColumnStyle());
            ColumnsPanel.Controls.Add(CommentAlignmentBottomRight, 6, 4);
            ColumnsPanel.Controls.Add(ResponsibleAlignmentBottomRight, 6, 3);
            ColumnsPanel.Controls.Add(CommentAlignmentBottomCenter, 5, 4);
            ColumnsPanel.Controls.Add(ActivityAlignmentBottomRight, 6, 1);
            ColumnsPanel.Controls.Add(CommentAlignmentBottomLeft, 4, 4);
            ColumnsPanel.Controls.Add(ResponsibleAlignmentBottomCenter, 5, 3);
            ColumnsPanel.Controls.Add(ActivityLabelEdit, 2, 1);
            ColumnsPanel.Controls.Add(ResponsibleAlignmentBottomLeft, 4, 3);
            ColumnsPanel.Controls.Add(ActivityAlignmentBottomCenter, 5, 1);
            ColumnsPanel.Controls.Add(CommentLabelEdit, 2, 4);
            ColumnsPanel.Controls.Add(ActivityAlignmentBottomLeft, 4, 1);
            ColumnsPanel.Controls.Add(CommentFontEdit, 3, 4);
            ColumnsPanel.Controls.Add(ResponsibleFontEdit, 3, 3);
            ColumnsPanel.Controls.Add(ResponsibleLabelEdit, 2, 3);
            ColumnsPanel.Controls.Add(ActivityFontEdit, 3, 1);
            ColumnsPanel.Controls.Add(ColumnsFontSizeLabel, 3, 0);
            ColumnsPanel.Controls.Add(HeadingsFontEdit, 3, 6);
            ColumnsPanel.Controls.Add(ActivityLabel, 1, 1);
            ColumnsPanel.Controls.Add(ActivityCheckEdit, 0, 1);
            ColumnsPanel.Controls.Add(ResponsibleLabel, 1, 3);
            ColumnsPanel.Controls.Add(ResponsibleCheckEdit, 0, 3);
            ColumnsPanel.Controls.Add(CommentLabel, 1, 4);
            ColumnsPanel.Controls.Add(CommentCheckEdit, 0, 4);
            ColumnsPanel.Controls.Add(UserLabelLabel, 2, 0);
            ColumnsPanel.Controls.Add(ColumnLabel, 1, 0);
            ColumnsPanel.Controls.Add(HeadingLabel, 2, 6);
            ColumnsPanel.Location = new System.Drawing.Point(13, 13);
            ColumnsPanel.Name = "ColumnsPanel";
            ColumnsPanel.RowCount = 7;
            ColumnsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            ColumnsPanel.RowStyles.Add(new RowStyle());
            ColumnsPanel.RowStyles.Add(new RowStyle());
            ColumnsPanel.RowStyles.Add(new RowStyle());
            ColumnsPanel.RowStyles.Add(new RowStyle());
            ColumnsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            ColumnsPanel.RowStyles.Add(new RowStyle());
            ColumnsPanel.Size = new System.Drawing.Size(555, 153);
            ColumnsPanel.TabIndex = 60;
            // 
            // CommentAlignmentBottomRight
            // 
            CommentAlignmentBottomRight.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            CommentAlignmentBottomRight.Appearance.Options.UseFont = true;
            CommentAlignmentBottomRight.GroupIndex = 3;
            CommentAlignmentBottomRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            CommentAlignmentBottomRight.Location = new System.Drawing.Point(330, 75);
            CommentAlignmentBottomRight.Name = "CommentAlignmentBottomRight";
            CommentAlignmentBottomRight.Size = new System.Drawing.Size(20, 20);
            CommentAlignmentBottomRight.TabIndex = 63;
            CommentAlignmentBottomRight.TabStop = false;
            // 
            // ResponsibleAlignmentBottomRight
            // 
            ResponsibleAlignmentBottomRight.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            ResponsibleAlignmentBottomRight.Appearance.Options.UseFont = true;
            ResponsibleAlignmentBottomRight.GroupIndex = 2;
            ResponsibleAlignmentBottomRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ResponsibleAlignmentBottomRight.Location = new System.Drawing.Point(330, 49);
            ResponsibleAlignmentBottomRight.Name = "ResponsibleAlignmentBottomRight";
            ResponsibleAlignmentBottomRight.Size = new System.Drawing.Size(20, 20);
            ResponsibleAlignmentBottomRight.TabIndex = 63;
            ResponsibleAlignmentBottomRight.TabStop = false;
            // 
            // CommentAlignmentBottomCenter
            // 
            CommentAlignmentBottomCenter.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            CommentAlignmentBottomCenter.Appearance.Options.UseFont = true;
            CommentAlignmentBottomCenter.GroupIndex = 3;
            CommentAlignmentBottomCenter.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            CommentAlignmentBottomCenter.Location = new System.Drawing.Point(304, 75);
            CommentAlignmentBottomCenter.Name = "CommentAlignmentBottomCenter";
            CommentAlignmentBottomCenter.Size = new System.Drawing.Size(20, 20);
            CommentAlignmentBottomCenter.TabIndex = 62;
            CommentAlignmentBottomCenter.TabStop = false;
            // 
            // ActivityAlignmentBottomRight
            // 
            ActivityAlignmentBottomRight.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            ActivityAlignmentBottomRight.Appearance.Options.UseFont = true;
            ActivityAlignmentBottomRight.GroupIndex = 1;
            ActivityAlignmentBottomRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ActivityAlignmentBottomRight.Location = new System.Drawing.Point(330, 23);
            ActivityAlignmentBottomRight.Name = "ActivityAlignmentBottomRight";
            ActivityAlignmentBottomRight.Size = new System.Drawing.Size(20, 20);
            ActivityAlignmentBottomRight.TabIndex = 63;
            ActivityAlignmentBottomRight.TabStop = false;
            // 
            // CommentAlignmentBottomLeft
            // 
            CommentAlignmentBottomLeft.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            CommentAlignmentBottomLeft.Appearance.Options.UseFont = true;
            CommentAlignmentBottomLeft.GroupIndex = 3;
            CommentAlignmentBottomLeft.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            CommentAlignmentBottomLeft.Location = new System.Drawing.Point(278, 75);
            CommentAlignmentBottomLeft.Name = "CommentAlignmentBottomLeft";
            CommentAlignmentBottomLeft.Size = new System.Drawing.Size(20, 20);
            CommentAlignmentBottomLeft.TabIndex = 61;
            CommentAlignmentBottomLeft.TabStop = false;
            // 
            // ResponsibleAlignmentBottomCenter
            // 
            ResponsibleAlignmentBottomCenter.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            ResponsibleAlignmentBottomCenter.Appearance.Options.UseFont = true;
            ResponsibleAlignmentBottomCenter.GroupIndex = 2;
            ResponsibleAlignmentBottomCenter.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ResponsibleAlignmentBottomCenter.Location = new System.Drawing.Point(304, 49);
            ResponsibleAlignmentBottomCenter.Name = "ResponsibleAlignmentBottomCenter";
            ResponsibleAlignmentBottomCenter.Size = new System.Drawing.Size(20, 20);
            ResponsibleAlignmentBottomCenter.TabIndex = 62;
            ResponsibleAlignmentBottomCenter.TabStop = false;
            // 
            // ActivityLabelEdit
            // 
            ActivityLabelEdit.EditValue = "";
            ActivityLabelEdit.Location = new System.Drawing.Point(92, 23);
            ActivityLabelEdit.Name = "ActivityLabelEdit";
            ActivityLabelEdit.Properties.NullValuePromptShowForEmptyValue = true;
            ActivityLabelEdit.Size = new System.Drawing.Size(123, 20);
            ActivityLabelEdit.TabIndex = 66;
            // 
            // ResponsibleAlignmentBottomLeft
            // 
            ResponsibleAlignmentBottomLeft.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            ResponsibleAlignmentBottomLeft.Appearance.Options.UseFont = true;
            ResponsibleAlignmentBottomLeft.GroupIndex = 2;
            ResponsibleAlignmentBottomLeft.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ResponsibleAlignmentBottomLeft.Location = new System.Drawing.Point(278, 49);
            ResponsibleAlignmentBottomLeft.Name = "ResponsibleAlignmentBottomLeft";
            ResponsibleAlignmentBottomLeft.Size = new System.Drawing.Size(20, 20);
            ResponsibleAlignmentBottomLeft.TabIndex = 61;
            ResponsibleAlignmentBottomLeft.TabStop = false;
            // 
            // ActivityAlignmentBottomCenter
            // 
            ActivityAlignmentBottomCenter.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            ActivityAlignmentBottomCenter.Appearance.Options.UseFont = true;
            ActivityAlignmentBottomCenter.GroupIndex = 1;
            ActivityAlignmentBottomCenter.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ActivityAlignmentBottomCenter.Location = new System.Drawing.Point(304, 23);
            ActivityAlignmentBottomCenter.Name = "ActivityAlignmentBottomCenter";
            ActivityAlignmentBottomCenter.Size = new System.Drawing.Size(20, 20);
            ActivityAlignmentBottomCenter.TabIndex = 62;
            ActivityAlignmentBottomCenter.TabStop = false;
            // 
            // CommentLabelEdit
            // 
            CommentLabelEdit.EditValue = "";
            CommentLabelEdit.Location = new System.Drawing.Point(92, 75);
            CommentLabelEdit.Name = "CommentLabelEdit";
            CommentLabelEdit.Size = new System.Drawing.Size(123, 20);
            CommentLabelEdit.TabIndex = 74;
            // 
            // ActivityAlignmentBottomLeft
            // 
            ActivityAlignmentBottomLeft.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            ActivityAlignmentBottomLeft.Appearance.Options.UseFont = true;
            ActivityAlignmentBottomLeft.GroupIndex = 1;
            ActivityAlignmentBottomLeft.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ActivityAlignmentBottomLeft.Location = new System.Drawing.Point(278, 23);
            ActivityAlignmentBottomLeft.Name = "ActivityAlignmentBottomLeft";
            ActivityAlignmentBottomLeft.Size = new System.Drawing.Size(20, 20);
            ActivityAlignmentBottomLeft.TabIndex = 61;
            ActivityAlignmentBottomLeft.TabStop = false;
            // 
            // CommentFontEdit
            // 
            CommentFontEdit.EditValue = "10";
            CommentFontEdit.Location = new System.Drawing.Point(221, 75);
            CommentFontEdit.Name = "CommentFontEdit";
            CommentFontEdit.Properties.AllowFocused = false;
            CommentFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            CommentFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            CommentFontEdit.Properties.DropDownRows = 9;
            CommentFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            CommentFontEdit.Size = new System.Drawing.Size(42, 20);
            CommentFontEdit.TabIndex = 35;
            // 
            // ResponsibleFontEdit
            // 
            ResponsibleFontEdit.EditValue = "10";
            ResponsibleFontEdit.Location = new System.Drawing.Point(221, 49);
            ResponsibleFontEdit.Name = "ResponsibleFontEdit";
            ResponsibleFontEdit.Properties.AllowFocused = false;
            ResponsibleFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ResponsibleFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ResponsibleFontEdit.Properties.DropDownRows = 9;
            ResponsibleFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ResponsibleFontEdit.Size = new System.Drawing.Size(42, 20);
            ResponsibleFontEdit.TabIndex = 71;
            // 
            // ResponsibleLabelEdit
            // 
            ResponsibleLabelEdit.EditValue = "";
            ResponsibleLabelEdit.Location = new System.Drawing.Point(92, 49);
            ResponsibleLabelEdit.Name = "ResponsibleLabelEdit";
            ResponsibleLabelEdit.Size = new System.Drawing.Size(123, 20);
            ResponsibleLabelEdit.TabIndex = 70;
            // 
            // ActivityFontEdit
            // 
            ActivityFontEdit.EditValue = "10";
            ActivityFontEdit.Location = new System.Drawing.Point(221, 23);
            ActivityFontEdit.Name = "ActivityFontEdit";
            ActivityFontEdit.Properties.AllowFocused = false;
            ActivityFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ActivityFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ActivityFontEdit.Properties.DropDownRows = 9;
            ActivityFontEdit.Properties.EditFormat.FormatString = "##0.#";
            ActivityFontEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            ActivityFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ActivityFontEdit.Size = new System.Drawing.Size(42, 20);
            ActivityFontEdit.TabIndex = 67;
            // 
            // ColumnsFontSizeLabel
            // 
            ColumnsFontSizeLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            ColumnsFontSizeLabel.Appearance.Options.UseFont = true;
            ColumnsFontSizeLabel.Location = new System.Drawing.Point(221, 0);
            ColumnsFontSizeLabel.Margin = new Padding(3, 0, 3, 3);
            ColumnsFontSizeLabel.Name = "ColumnsFontSizeLabel";
            ColumnsFontSizeLabel.Size = new System.Drawing.Size(51, 13);
            ColumnsFontSizeLabel.TabIndex = 63;
            ColumnsFontSizeLabel.Text = "Font Size";
            // 
            // HeadingsFontEdit
            // 
            HeadingsFontEdit.EditValue = "10";
            HeadingsFontEdit.Location = new System.Drawing.Point(221, 111);
            HeadingsFontEdit.Name = "HeadingsFontEdit";
            HeadingsFontEdit.Properties.AllowFocused = false;
            HeadingsFontEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            HeadingsFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            HeadingsFontEdit.Properties.DropDownRows = 9;
            HeadingsFontEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            HeadingsFontEdit.Size = new System.Drawing.Size(42, 20);
            HeadingsFontEdit.TabIndex = 76;
            // 
            // ActivityLabel
            // 
            ActivityLabel.Location = new System.Drawing.Point(22, 26);
            ActivityLabel.Margin = new Padding(3, 6, 10, 3);
            ActivityLabel.Name = "ActivityLabel";
            ActivityLabel.Size = new System.Drawing.Size(36, 13);
            ActivityLabel.TabIndex = 65;
            ActivityLabel.Text = "Activity";
            // 
            // ActivityCheckEdit
            // 
            ActivityCheckEdit.EditValue = true;
            ActivityCheckEdit.Location = new System.Drawing.Point(0, 23);
            ActivityCheckEdit.Margin = new Padding(0, 3, 0, 0);
            ActivityCheckEdit.Name = "ActivityCheckEdit";
            ActivityCheckEdit.Properties.Caption = "";
            ActivityCheckEdit.Size = new System.Drawing.Size(19, 19);
            ActivityCheckEdit.TabIndex = 64;
            ActivityCheckEdit.CheckedChanged += ActivityCheckEdit_CheckedChanged;
            // 
            // ResponsibleLabel
            // 
            ResponsibleLabel.Location = new System.Drawing.Point(22, 52);
            ResponsibleLabel.Margin = new Padding(3, 6, 10, 3);
            ResponsibleLabel.Name = "ResponsibleLabel";
            ResponsibleLabel.Size = new System.Drawing.Size(57, 13);
            ResponsibleLabel.TabIndex = 69;
            ResponsibleLabel.Text = "Responsible";
            // 
            // ResponsibleCheckEdit
            // 
            ResponsibleCheckEdit.EditValue = true;
            ResponsibleCheckEdit.Location = new System.Drawing.Point(0, 49);
            ResponsibleCheckEdit.Margin = new Padding(0, 3, 0, 0);
            ResponsibleCheckEdit.Name = "ResponsibleCheckEdit";
            ResponsibleCheckEdit.Properties.Caption = "";
            ResponsibleCheckEdit.Size = new System.Drawing.Size(19, 19);
            ResponsibleCheckEdit.TabIndex = 68;
            ResponsibleCheckEdit.CheckedChanged += ResponsibleCheckEdit_CheckedChanged;
            // 
            // CommentLabel
            // 
            CommentLabel.Location = new System.Drawing.Point(22, 78);
            CommentLabel.Margin = new Padding(3, 6, 10, 3);
            CommentLabel.Name = "CommentLabel";
            CommentLabel.Size = new System.Drawing.Size(45, 13);
            CommentLabel.TabIndex = 73;
            CommentLabel.Text = "Comment";
            // 
            // CommentCheckEdit
            // 
            CommentCheckEdit.Location = new System.Drawing.Point(0, 75);
            CommentCheckEdit.Margin = new Padding(0, 3, 0, 0);
            CommentCheckEdit.Name = "CommentCheckEdit";
            CommentCheckEdit.Properties.Caption = "";
            CommentCheckEdit.Size = new System.Drawing.Size(19, 19);
            CommentCheckEdit.TabIndex = 72;
            CommentCheckEdit.CheckedChanged += CommentCheckEdit_CheckedChanged;
            // 
            // UserLabelLabel
            // 
            UserLabelLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            UserLabelLabel.Appearance.Options.UseFont = true;
            UserLabelLabel.Location = new System.Drawing.Point(92, 0);
            UserLabelLabel.Margin = new Padding(3, 0, 0, 3);
            UserLabelLabel.Name = "UserLabelLabel";
            UserLabelLabel.Size = new System.Drawing.Size(30, 13);
            UserLabelLabel.TabIndex = 62;
            UserLabelLabel.Text = "Label";
            // 
            // ColumnLabel
            // 
            ColumnLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            ColumnLabel.Appearance.Options.UseFont = true;
            ColumnLabel.Location = new System.Drawing.Point(22, 0);
            ColumnLabel.Margin = new Padding(3, 0, 0, 3);
            ColumnLabel.Name = "ColumnLabel";
            ColumnLabel.Size = new System.Drawing.Size(42, 13);
            ColumnLabel.TabIndex = 61;
            ColumnLabel.Text = "Column";
            // 
            // HeadingLabel
            // 
            HeadingLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            HeadingLabel.Location = new System.Drawing.Point(133, 114);
            HeadingLabel.Margin = new Padding(3, 6, 3, 3);
            HeadingLabel.Name = "HeadingLabel";
            HeadingLabel.Size = new System.Drawing.Size(82, 13);
            HeadingLabel.TabIndex = 75;
            HeadingLabel.Text = "Column Headings";
            // 
            // ObjectsTab
            // 
            ObjectsTab.Controls.Add(MilestonesLabel);
            ObjectsTab.Controls.Add(MilestoneSizeEdit);
            ObjectsTab.Controls.Add(HeightMilestoneLabel);
            ObjectsTab.Controls.Add(BarsLabel);
            ObjectsTab.Controls.Add(DateLabelLabel);
            ObjectsTab.Controls.Add(OverlapLabel);
            ObjectsTab.Controls.Add(OverlapPanel);
            ObjectsTab.Controls.Add(DateFormatPanel);
            ObjectsTab.Controls.Add(LabelLabel);
            ObjectsTab.Controls.Add(LabelFontSizeEdit);
            ObjectsTab.Controls.Add(FontSizeLabelLabel);
            ObjectsTab.Controls.Add(ElementSizeEdit);
            ObjectsTab.Controls.Add(HeightObjectLabel);
            ObjectsTab.Name = "ObjectsTab";
            ObjectsTab.Padding = new Padding(10);
            ObjectsTab.Size = new System.Drawing.Size(572, 320);
            ObjectsTab.Text = "Objects";
            // 
            // MilestonesLabel
            // 
            MilestonesLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            MilestonesLabel.Appearance.Options.UseFont = true;
            MilestonesLabel.Location = new System.Drawing.Point(10, 82);
            MilestonesLabel.Margin = new Padding(10, 10, 3, 3);
            MilestonesLabel.Name = "MilestonesLabel";
            MilestonesLabel.Size = new System.Drawing.Size(61, 13);
            MilestonesLabel.TabIndex = 96;
            MilestonesLabel.Text = "Milestones";
            // 
            // MilestoneSizeEdit
            // 
            MilestoneSizeEdit.EditValue = "Auto";
            MilestoneSizeEdit.Location = new System.Drawing.Point(99, 98);
            MilestoneSizeEdit.Name = "MilestoneSizeEdit";
            MilestoneSizeEdit.Properties.AllowFocused = false;
            MilestoneSizeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            MilestoneSizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            MilestoneSizeEdit.Properties.DropDownRows = 9;
            MilestoneSizeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            MilestoneSizeEdit.Size = new System.Drawing.Size(77, 20);
            MilestoneSizeEdit.TabIndex = 95;
            // 
            // HeightMilestoneLabel
            // 
            HeightMilestoneLabel.Location = new System.Drawing.Point(10, 101);
            HeightMilestoneLabel.Margin = new Padding(0, 3, 10, 3);
            HeightMilestoneLabel.Name = "HeightMilestoneLabel";
            HeightMilestoneLabel.Size = new System.Drawing.Size(31, 13);
            HeightMilestoneLabel.TabIndex = 94;
            HeightMilestoneLabel.Text = "Height";
            // 
            // BarsLabel
            // 
            BarsLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            BarsLabel.Appearance.Options.UseFont = true;
            BarsLabel.Location = new System.Drawing.Point(13, 13);
            BarsLabel.Name = "BarsLabel";
            BarsLabel.Size = new System.Drawing.Size(25, 13);
            BarsLabel.TabIndex = 93;
            BarsLabel.Text = "Bars";
            // 
            // DateLabelLabel
            // 
            DateLabelLabel.Location = new System.Drawing.Point(10, 172);
            DateLabelLabel.Margin = new Padding(0, 3, 28, 3);
            DateLabelLabel.Name = "DateLabelLabel";
            DateLabelLabel.Size = new System.Drawing.Size(60, 13);
            DateLabelLabel.TabIndex = 92;
            DateLabelLabel.Text = "Date Format";
            // 
            // OverlapLabel
            // 
            OverlapLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            OverlapLabel.Appearance.Options.UseFont = true;
            OverlapLabel.Location = new System.Drawing.Point(13, 56);
            OverlapLabel.Margin = new Padding(0, 3, 50, 3);
            OverlapLabel.Name = "OverlapLabel";
            OverlapLabel.Size = new System.Drawing.Size(38, 13);
            OverlapLabel.TabIndex = 91;
            OverlapLabel.Text = "Overlap";
            // 
            // OverlapPanel
            // 
            OverlapPanel.Controls.Add(OverlapTypeEdit);
            OverlapPanel.Controls.Add(OverlapEdit);
            OverlapPanel.Location = new System.Drawing.Point(99, 53);
            OverlapPanel.Name = "OverlapPanel";
            OverlapPanel.Size = new System.Drawing.Size(254, 22);
            OverlapPanel.TabIndex = 90;
            // 
            // OverlapTypeEdit
            // 
            OverlapTypeEdit.EditValue = "";
            OverlapTypeEdit.Location = new System.Drawing.Point(0, 0);
            OverlapTypeEdit.Margin = new Padding(0, 0, 10, 0);
            OverlapTypeEdit.Name = "OverlapTypeEdit";
            OverlapTypeEdit.Properties.AllowFocused = false;
            OverlapTypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            OverlapTypeEdit.Properties.DropDownRows = 8;
            OverlapTypeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            OverlapTypeEdit.Size = new System.Drawing.Size(93, 20);
            OverlapTypeEdit.TabIndex = 79;
            // 
            // OverlapEdit
            // 
            OverlapEdit.EditValue = new decimal(new int[] { 30, 0, 0, 0 });
            OverlapEdit.Location = new System.Drawing.Point(103, 0);
            OverlapEdit.Margin = new Padding(0);
            OverlapEdit.Name = "OverlapEdit";
            OverlapEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            OverlapEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            OverlapEdit.Properties.IsFloatValue = false;
            OverlapEdit.Properties.Mask.EditMask = "P0";
            OverlapEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            OverlapEdit.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            OverlapEdit.Properties.MinValue = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            OverlapEdit.Size = new System.Drawing.Size(65, 20);
            OverlapEdit.TabIndex = 80;
            // 
            // DateFormatPanel
            // 
            DateFormatPanel.Controls.Add(DatePosEdit);
            DateFormatPanel.Controls.Add(DateFormatEdit);
            DateFormatPanel.Location = new System.Drawing.Point(99, 169);
            DateFormatPanel.Name = "DateFormatPanel";
            DateFormatPanel.Size = new System.Drawing.Size(431, 22);
            DateFormatPanel.TabIndex = 89;
            // 
            // DatePosEdit
            // 
            DatePosEdit.EditValue = "Hide";
            DatePosEdit.Location = new System.Drawing.Point(0, 0);
            DatePosEdit.Margin = new Padding(0, 0, 10, 0);
            DatePosEdit.Name = "DatePosEdit";
            DatePosEdit.Properties.AllowFocused = false;
            DatePosEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            DatePosEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DatePosEdit.Properties.DropDownRows = 9;
            DatePosEdit.Properties.EditFormat.FormatString = "##0.#";
            DatePosEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            DatePosEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            DatePosEdit.Size = new System.Drawing.Size(90, 20);
            DatePosEdit.TabIndex = 82;
            // 
            // DateFormatEdit
            // 
            DateFormatEdit.EditValue = "Start";
            DateFormatEdit.Location = new System.Drawing.Point(100, 0);
            DateFormatEdit.Margin = new Padding(0);
            DateFormatEdit.Name = "DateFormatEdit";
            DateFormatEdit.Properties.AllowFocused = false;
            DateFormatEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            DateFormatEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DateFormatEdit.Properties.DropDownRows = 9;
            DateFormatEdit.Properties.EditFormat.FormatString = "##0.#";
            DateFormatEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            DateFormatEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            DateFormatEdit.Size = new System.Drawing.Size(87, 20);
            DateFormatEdit.TabIndex = 83;
            // 
            // LabelLabel
            // 
            LabelLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            LabelLabel.Appearance.Options.UseFont = true;
            LabelLabel.Location = new System.Drawing.Point(10, 127);
            LabelLabel.Margin = new Padding(10, 10, 3, 3);
            LabelLabel.Name = "LabelLabel";
            LabelLabel.Size = new System.Drawing.Size(36, 13);
            LabelLabel.TabIndex = 88;
            LabelLabel.Text = "Labels";
            // 
            // LabelFontSizeEdit
            // 
            LabelFontSizeEdit.EditValue = "Auto";
            LabelFontSizeEdit.Location = new System.Drawing.Point(99, 143);
            LabelFontSizeEdit.Name = "LabelFontSizeEdit";
            LabelFontSizeEdit.Properties.AllowFocused = false;
            LabelFontSizeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            LabelFontSizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            LabelFontSizeEdit.Properties.DropDownRows = 9;
            LabelFontSizeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            LabelFontSizeEdit.Size = new System.Drawing.Size(77, 20);
            LabelFontSizeEdit.TabIndex = 87;
            // 
            // FontSizeLabelLabel
            // 
            FontSizeLabelLabel.Location = new System.Drawing.Point(10, 146);
            FontSizeLabelLabel.Margin = new Padding(20, 3, 10, 3);
            FontSizeLabelLabel.Name = "FontSizeLabelLabel";
            FontSizeLabelLabel.Size = new System.Drawing.Size(44, 13);
            FontSizeLabelLabel.TabIndex = 86;
            FontSizeLabelLabel.Text = "Font Size";
            // 
            // ElementSizeEdit
            // 
            ElementSizeEdit.EditValue = "Auto";
            ElementSizeEdit.Location = new System.Drawing.Point(99, 29);
            ElementSizeEdit.Name = "ElementSizeEdit";
            ElementSizeEdit.Properties.AllowFocused = false;
            ElementSizeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            ElementSizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ElementSizeEdit.Properties.DropDownRows = 9;
            ElementSizeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ElementSizeEdit.Size = new System.Drawing.Size(77, 20);
            ElementSizeEdit.TabIndex = 85;
            // 
            // HeightObjectLabel
            // 
            HeightObjectLabel.Location = new System.Drawing.Point(13, 32);
            HeightObjectLabel.Margin = new Padding(0, 3, 10, 3);
            HeightObjectLabel.Name = "HeightObjectLabel";
            HeightObjectLabel.Size = new System.Drawing.Size(31, 13);
            HeightObjectLabel.TabIndex = 84;
            HeightObjectLabel.Text = "Height";
            // 
            // WeekendEdit
            // 
            WeekendEdit.EditValue = "";
            WeekendEdit.Location = new System.Drawing.Point(215, 19);
            WeekendEdit.Margin = new Padding(0);
            WeekendEdit.Name = "WeekendEdit";
            WeekendEdit.Properties.AllowFocused = false;
            WeekendEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            WeekendEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            WeekendEdit.Size = new System.Drawing.Size(80, 20);
            WeekendEdit.TabIndex = 46;
            WeekendEdit.Visible = false;
            // 
            // TimelineSettingsForm
            // 
            Appearance.BackColor = System.Drawing.Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = CloseButton;
            ClientSize = new System.Drawing.Size(602, 423);
            Controls.Add(Logo);
            Controls.Add(Tabs);
            Controls.Add(ButtonPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TimelineSettingsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Timeline Settings";
            Shown += TimelineSettingsForm_Shown;
            ((System.ComponentModel.ISupportInitialize)Logo).EndInit();
            ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Tabs).EndInit();
            Tabs.ResumeLayout(false);
            BasicsTab.ResumeLayout(false);
            BasicsTab.PerformLayout();
            CulturePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)CultureEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)RtlEdit.Properties).EndInit();
            ShadeAltPeriodsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ShadeAltPeriods.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)AltPeriodsEdit.Properties).EndInit();
            LayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)LayoutEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ResetLayoutCheck.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DistributeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CheckRowBorders.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CheckRowShades.Properties).EndInit();
            CalendarTab.ResumeLayout(false);
            CalendarTab.PerformLayout();
            TimeframePanel.ResumeLayout(false);
            TimeframePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)StartEdit.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)StartEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)EndEdit.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)EndEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DaysEdit.Properties).EndInit();
            CalendarSettingsPanel.ResumeLayout(false);
            CalendarSettingsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)SeparatorsEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)WeekendFormatEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)WeekendDaysEdit.Properties).EndInit();
            CalendarFormatPanel.ResumeLayout(false);
            CalendarFormatPanel.PerformLayout();
            CalendarWeekPanel.ResumeLayout(false);
            CalendarWeekPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)CalendarWeekEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)WeeksPrefixEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)YearsPrefixEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DaysFormatEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)WeeksFormatEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)MonthsFormatEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)YearsFormatEdit.Properties).EndInit();
            StartMonthPanel.ResumeLayout(false);
            StartMonthPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)StartMonthEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)StartMonthLastYearEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)MonthsFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)YearsFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)WeeksFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DaysFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)MonthsFormatCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DaysFormatCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)WeeksFormatCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)YearsFormatCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)QuartersFormatCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)QuartersFormatEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)QuartersPrefixEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)QuartersFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)PeriodsFormatCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)PeriodsFormatEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)PeriodsPrefixEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)PeriodsFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CalendarFontEdit.Properties).EndInit();
            HolidaysTab.ResumeLayout(false);
            HolidaysTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)HolidaysGridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)HolidaysGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)HolidayDateEdit.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)HolidayDateEdit).EndInit();
            ((System.ComponentModel.ISupportInitialize)RepositoryItemMemoEdit).EndInit();
            FlowLayoutPanel.ResumeLayout(false);
            FlowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)CountryEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)RegionEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ShowHolidays.Properties).EndInit();
            ColumnsTab.ResumeLayout(false);
            ColumnsPanel.ResumeLayout(false);
            ColumnsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ActivityLabelEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CommentLabelEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CommentFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ResponsibleFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ResponsibleLabelEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ActivityFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)HeadingsFontEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ActivityCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ResponsibleCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CommentCheckEdit.Properties).EndInit();
            ObjectsTab.ResumeLayout(false);
            ObjectsTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)MilestoneSizeEdit.Properties).EndInit();
            OverlapPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)OverlapTypeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)OverlapEdit.Properties).EndInit();
            DateFormatPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DatePosEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DateFormatEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)LabelFontSizeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ElementSizeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)WeekendEdit.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
