/*
 * Runs a modal properties dialog for one timeline object (an item, a shade or a milestone): it
 * loads the object's values into the editors, writes them back on Preview or OK, and restores
 * saved copies on Cancel or when the window is closed. The constructor copies each editable
 * property into the in* fields, fills the lists and rearranges the layout for milestones versus
 * dated ranges. Only after that does it wire the change handlers and set isInitialized. UpdateDays
 * and the change handlers keep the date, day-count and warning controls in step. The warning
 * buttons set the autoStart/autoEnd flags, which SetProperty turns into a wider timeline range;
 * ResetProperty undoes SetProperty.
 */
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.ViewInfo;
using telteZo.Controls;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DrawItemState = DevExpress.XtraEditors.DrawItemState;

namespace telteZo.Modules.TimelineWizard
{
    public partial class TimelineDynamicObjectPropertyForm : XtraForm
    {
        /// <summary>
        /// Wraps a PeriodType so the Periods combo shows localized text while SetProperty can cast
        /// EditValue back and read the enum.
        /// </summary>
        class PeriodsItem
        {
            public PeriodType PeriodType { get; private set; }
            public PeriodsItem(PeriodType type)
            {
                this.PeriodType = type;
            }

            /// <summary>
            /// Any value without a case, including PeriodType.Periods (which PopulatePeriodsEdit
            /// never lists), displays as "[ERROR]".
            /// </summary>
            public override string ToString()
            {
                switch (this.PeriodType)
                {
                    case PeriodType.Years: return resourcesST.GetString("SeparatorsType_Years");
                    case PeriodType.Quarters: return resourcesST.GetString("SeparatorsType_Quarters");
                    case PeriodType.Months: return resourcesST.GetString("SeparatorsType_Months");
                    case PeriodType.Weeks: return resourcesST.GetString("SeparatorsType_Weeks");
                    case PeriodType.Days: return resourcesST.GetString("SeparatorsType_Days");
                    default: return "[ERROR]";
                }
            }
        }

        /// <summary>
        /// Same wrapper pattern for MilestonePosition, used by PositionEdit and cast back in
        /// UpdateDays, PositionEdit_EditValueChanged and SetProperty.
        /// </summary>
        class MilestonePositionItem
        {
            public MilestonePosition MilestonePosition { get; private set; }
            public MilestonePositionItem(MilestonePosition pos)
            {
                this.MilestonePosition = pos;
            }

            public override string ToString()
            {
                switch (this.MilestonePosition)
                {
                    case MilestonePosition.Left: return resources.GetString("MilestonePosition_Left");
                    case MilestonePosition.Center: return resources.GetString("MilestonePosition_Center");
                    case MilestonePosition.Right: return resources.GetString("MilestonePosition_Right");
                    default: return "[ERROR]";
                }
            }
        }

        /// <summary>
        /// Three static resource managers: this form's strings, the wizard's strings and images
        /// (shape images, colors, working days), and the settings form's period names used by
        /// PeriodsItem.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.TimelineWizard.TimelineItemPropertyForm));
        private static CustomizableResourceManager resourcesTW = new CustomizableResourceManager(typeof(Resources.Modules.TimelineWizard.TimelineWizard));
        private static CustomizableResourceManager resourcesST = new CustomizableResourceManager(typeof(Resources.Modules.TimelineWizard.TimelineSettingsForm));

        private Timeline timeline;
        private TimelineForm form;

        private TimelineDynamicObject dynObj;
        private TimelineDynamicObjectLabel itemLabel;
        private List<XmlElement> shapes;

        /// <summary>
        /// The in* fields are captured in the constructor before any editor touches the object, so
        /// ResetProperty can undo Preview and the side effects of populating the lists.
        /// </summary>
        private string inText = "";
        private TextAlignment inTextAlignment;
        private TextPosition inTextPosition;
        private int inLabelUseDate = 0;
        private int inDateFormat = 0;
        private ShapeType inShapeType;
        private DateTime inStart;
        private DateTime inEnd;
        private DateTime inCalendarStart;
        private DateTime inCalendarEnd;
        private int inRepeat;
        private PeriodType inRepeatPeriodType;
        private DateTime inUntil;
        private TimelineColor inColor;
        private MilestonePosition inMilestonePosition;

        /// <summary>
        /// Read by the caller after the dialog closes; SetProperty clears it and sets it only when
        /// a warning answer moved the timeline start or end, and ResetProperty sets it when the
        /// calendar range differs from the saved one.
        /// </summary>
        public bool SollUpdate { get; private set; }
        /// <summary>
        /// Becomes true on the first Preview and is never cleared here, so it tells the caller that
        /// the object was already redrawn at least once.
        /// </summary>
        public bool AfterPreview { get; private set; }
        /// <summary>
        /// StartChanged and PeriodChanged are computed only for milestones in SetProperty, and both
        /// are cleared by ResetProperty.
        /// </summary>
        public bool StartChanged { get; private set; }
        public bool PeriodChanged { get; private set; }

        /// <summary>
        /// Set by the warning-button questions and consumed by SetProperty to push
        /// timeline.Settings.Start or End outward.
        /// </summary>
        private bool autoStart;
        private bool autoEnd;
        private string TextRes;
        /// <summary>
        /// Stays true unless OK or Cancel closes the form, so FormClosing can tell a title-bar or
        /// Escape close apart and still revert the object.
        /// </summary>
        private bool XClose = true;
        /// <summary>
        /// Guards the EditValueChanging validators: while the constructor sets StartEdit and
        /// EndEdit, the other editor may still hold its designer date, and validation would
        /// otherwise reject or prompt on the first assignment.
        /// </summary>
        private bool isInitialized;

        private List<int> listCG = new List<int>();// contains indices after which a separator item should appear

        private Color pickColor = Color.Empty; // custom user-defined fill color (must be outside of popup list for re-access)
        /// <summary>
        /// Overwritten by PopulateColorEdit with Colors.Count + 1, e.g. 6 when there are five
        /// palette colors (Standard at 0, palette at 1 to 5, picker at 6).
        /// </summary>
        private int pickIndex = 100; // index for custom color picked

        public TimelineDynamicObjectPropertyForm(TimelineDynamicObject dynObj, Timeline timeline, TimelineForm form, List<XmlElement> shapes, List<string> datePositions, List<string> dateFormats)
        {
            this.AfterPreview = false;
            this.isInitialized = false;
            this.dynObj = dynObj;
            this.timeline = timeline;
            this.form = form;
            this.shapes = shapes;
            this.itemLabel = dynObj.TimelineDynObjLabel;

            //backup properties here
            inText = dynObj.Text;
            inLabelUseDate = dynObj.LabelUseDate;
            inDateFormat = dynObj.DateFormat;
            inTextAlignment = itemLabel.TextAlignment;
            inTextPosition = itemLabel.TextPosition;
            inShapeType = dynObj.ShapeType;
            inStart = dynObj.Start;
            inEnd = dynObj.Until;
            inColor = dynObj.Color;
            inRepeat = dynObj.Repeat;
            // Mirrors the rule in SetProperty, where a non-repeating milestone stores
            // PeriodType.Periods, so PeriodChanged compares like with like.
            inRepeatPeriodType = dynObj.Milestone && dynObj.Repeat > 0 ? dynObj.RepeatPeriod : PeriodType.Periods;
            inUntil = dynObj.Until;
            inCalendarStart = timeline.Calendar.Start;
            inCalendarEnd = timeline.Calendar.End;
            inMilestonePosition = dynObj.MilestonePosition;

            InitializeComponent();
            Logo.Image = UiHelpers.GetLogo(this.Handle, false);

            StartEdit.EditValue = dynObj.Start;
            // A non-repeating milestone has no until date of its own, so the until editor starts
            // at the timeline's end.
            EndEdit.EditValue = dynObj.Milestone && dynObj.Repeat == 0 ? timeline.Settings.End : dynObj.Until;
            WorkingDaysLabel.Visible = !dynObj.Milestone;

            // For milestones the Days spinner is reused as the repeat count, so zero (no
            // repetition) must be allowed; ranged objects keep the designer minimum of 1.
            if (dynObj.Milestone)
            {
                DaysEdit.Properties.MinValue = 0;
                DaysEdit.EditValue = dynObj.Repeat;
            }

            TextLabel.Text = resources.GetString("Label");
            StartLabel.Text = !dynObj.Milestone ? resources.GetString("Start") : resources.GetString("Date");
            EndLabel.Text = !dynObj.Milestone ? resources.GetString("End") : resources.GetString("RepeatUntil");
            DaysLabel.Text = resources.GetString("Days");
            ColorLabel.Text = resources.GetString("Color");
            ShapeLabel.Text = resources.GetString("Shape");
            CloseButton.Text = resources.GetString("Cancel");
            PreviewButton.Text = resources.GetString("Preview");
            Text = resources.GetString("Text");
            DateLabel.Text = resources.GetString("Date");
            RepeatLabel.Text = resources.GetString("Repeat");
            AllLabel.Text = resources.GetString("Every");
            DateLabel.Text = resources.GetString("DateInLabel");

            this.DashedCheckBox.Text = resources.GetString("Dashed");
            this.Bold.Text = resources.GetString("CheckButton_Bold");
            this.Italic.Text = resources.GetString("CheckButton_Italic");
            this.Underline.Text = resources.GetString("CheckButton_Underline");
            this.PositionLabel.Text = resources.GetString("Position");
            this.AlignmentButtonLeft.Image = Resources.Modules.TimelineWizard.TimelineWizard.TextAlignLeft;
            this.AlignmentButtonCenter.Image = Resources.Modules.TimelineWizard.TimelineWizard.TextAlignCenter;
            this.AlignmentButtonRight.Image = Resources.Modules.TimelineWizard.TimelineWizard.TextAlignRight;

            this.StartWarning.Image = Resources.Modules.TimelineWizard.TimelineWizard.Warning;
            this.EndWarning.Image = Resources.Modules.TimelineWizard.TimelineWizard.Warning;

            PopulateColorEdit();

            DashedCheckBox.Visible = false;
            // Shape choice exists only for TimelineItem; other dynamic objects hide the shape row,
            // and a brace keeps its standard color, so the color editor is disabled.
            if (dynObj is TimelineItem)
            {
                PopulateShapeEdit();
                if (dynObj.ShapeType == ShapeType.Brace)
                {
                    ColorEdit.Enabled = false;
                    ColorLabel.Enabled = false;
                }
            }
            else
            {
                ShapeEdit.Visible = false;
                ShapeLabel.Visible = false;
            }

            EnableTextControls(dynObj.ShapeType);

            PreviewButton.Visible = true;

            PopulateComboBox(DatePosEdit, datePositions);
            // Each combo is sized to its widest entry after filling; SelectedIndex relies on
            // LabelUseDate and DateFormat being valid positions in the lists supplied by the
            // caller.
            DatePosEdit.Width = DatePosEdit.CalcBestSize().Width;
            this.DatePosEdit.SelectedIndex = dynObj.LabelUseDate;

            PopulateComboBox(DateFormatEdit, dateFormats);
            DateFormatEdit.Width = DateFormatEdit.CalcBestSize().Width;
            // Milestones hide DateFormatEdit (below), so it is parked on the first format.
            this.DateFormatEdit.SelectedIndex = dynObj.Milestone ? 0 : dynObj.DateFormat;

            if (dynObj.Milestone)
            {
                PopulatePeriodsEdit();
            }

            if (dynObj.Milestone)
            {
                PopulatePositionEdit();
            }

            PeriodsEdit.Visible = dynObj.Milestone;
            // Until date, period and their warning are only meaningful when a milestone repeats,
            // i.e. when Repeat > 0; ranged objects always have an end.
            PeriodsEdit.Enabled = dynObj.Milestone && dynObj.Repeat > 0;
            EndLabel.Enabled = !dynObj.Milestone || dynObj.Repeat > 0;
            EndEdit.Enabled = !dynObj.Milestone || dynObj.Repeat > 0;
            EndWarning.Enabled = !dynObj.Milestone || dynObj.Repeat > 0;
            PositionLabel.Visible = dynObj.Milestone;
            PositionEdit.Visible = dynObj.Milestone;
            PositionEdit.Width = PositionEdit.CalcBestSize().Width;
            // Set after PopulatePositionEdit chose Center, so the object's stored position wins;
            // UpdateDays just below casts this value.
            PositionEdit.EditValue = new MilestonePositionItem(dynObj.MilestonePosition);

            UpdateDays();

            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            DateFormatEdit.Visible = !dynObj.Milestone;

            if (dynObj.Milestone)
            {
                // Milestones hide the date-format combo, so the dialog is narrowed by 120 pixels
                // scaled to the current DPI.
                Width -= UiHelpers.Zoom(120, Handle); // remove DayFormat combo box
            }

            if (dynObj is TimelineItem)
            {
                // Text counts as fitting when its rendered width plus 5% slack fits in the shape;
                // e.g. a 90-pixel label needs a shape at least 94.5 wide. Milestones and braces
                // never get inner alignment.
                bool fitText = !dynObj.Milestone && dynObj.ShapeType != ShapeType.Brace && (itemLabel.TextRect.Width * 1.05f <= dynObj.Shape.Width);
                bool fitTextH = fitText && (itemLabel.TextRect.Height <= dynObj.Shape.Height);
                DisplayTextAlignmentButtons(fitText, fitTextH);
                // Wired only after PopulateShapeEdit selected the current shape, so the initial
                // selection does not rebuild colors or buttons.
                ShapeEdit.SelectedIndexChanged += new EventHandler(ShapeEdit_EditValueChanged);
                PeriodsEdit.EditValueChanged += new EventHandler(PeriodsEdit_EditValueChanged);
            }
            else
            {
                DisplayTextAlignmentButtons(false);
            }

            // A FlowLayoutPanel places children in collection order, so the milestone layout moves
            // the until and count editors onto the repeat row and uses SetChildIndex to fix their
            // left-to-right order.
            if (dynObj.Milestone)
            {
                flowLayoutPanel1.Controls.Remove(EndLabel);
                flowLayoutPanel1.Controls.Remove(EndEdit);
                flowLayoutPanel1.Controls.Remove(EndWarning);
                flowLayoutPanel1.Controls.Remove(DaysLabel);
                flowLayoutPanel1.Controls.Remove(DaysEdit);

                flowLayoutPanel1.Controls.Add(PositionEdit);

                flowLayoutPanel4.Controls.Add(EndLabel);
                flowLayoutPanel4.Controls.Add(EndEdit);
                flowLayoutPanel4.Controls.Add(EndWarning);
                flowLayoutPanel4.Controls.Add(DaysEdit);
                flowLayoutPanel4.Controls.Add(PeriodsEdit);
                flowLayoutPanel4.Controls.SetChildIndex(AllLabel, 1);
                flowLayoutPanel4.Controls.SetChildIndex(DaysEdit, 2);
                flowLayoutPanel4.Controls.SetChildIndex(PeriodsEdit, 3);
                flowLayoutPanel4.Controls.SetChildIndex(EndLabel, 4);
                flowLayoutPanel4.Controls.SetChildIndex(EndEdit, 5);
                flowLayoutPanel4.Controls.SetChildIndex(EndWarning, 6);
            }
            else
            {
                // Ranged objects have no repeat row, so it is taken out of the table and the form
                // is shortened by its height further down.
                TableLayoutPanel.Controls.Remove(flowLayoutPanel4);
                TableLayoutPanel.Controls.Remove(RepeatLabel);
                TableLayoutPanel.Controls.Remove(AllLabel);

                flowLayoutPanel1.Controls.Remove(PositionEdit);
            }

            // Change handlers are attached last so the programmatic values set above do not run
            // UpdateDays or the repeat logic before everything is populated; UpdateDays was called
            // once explicitly instead.
            StartEdit.EditValueChanged += new EventHandler(StartEdit_EditValueChanged);
            EndEdit.EditValueChanged += new EventHandler(EndEdit_EditValueChanged);
            DaysEdit.EditValueChanged += new EventHandler(DaysEdit_EditValueChanged);
            PositionEdit.EditValueChanged += PositionEdit_EditValueChanged;

            if (!dynObj.Milestone)
            {
                this.ClientSize = new Size(ClientSize.Width, ClientSize.Height - flowLayoutPanel4.Height);
            }

            // Shades have no shape row, so the dialog loses the height of flowLayoutPanel3 (30
            // pixels in the designer).
            if (dynObj is TimelineShade)
            {
                // Remove options which are not available for shades
                this.ClientSize = new Size(ClientSize.Width, ClientSize.Height - flowLayoutPanel3.Height);
            }

            isInitialized = true;
        }

        /// <summary>
        /// The stored text is HTML: the editor gets the plain text first, then the formatting
        /// parsed from the same HTML is applied; null or empty text yields an empty box.
        /// </summary>
        private void TimelineDynamicObjectPropertyForm_Shown(object sender, EventArgs e)
        {
            TextEdit.Text = !string.IsNullOrEmpty(dynObj.Text) ? HtmlHelpers.HtmlToPlainText(dynObj.Text) : "";
            TextEdit.SetTextProperties(HtmlHelpers.ParseText(dynObj.Text));
            TextEdit.Focus();
        }

        /// <summary>
        /// Makes the custom-color entry show the picker caption rather than its RGB description
        /// when the item at pickIndex is displayed.
        /// </summary>
        private void Properties_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
        {
            if (e.Index == pickIndex)
            {
                e.DisplayText = resourcesTW.GetString("ColorPicker_Text");
            }
        }

        /// <summary>
        /// Undoes the MouseClick subscription made in ColorEdit_Popup, so each opening of the list
        /// adds exactly one handler.
        /// </summary>
        private void ColorEdit_Closed(object sender, ClosedEventArgs e)
        {
            PopupListBox listBox = (PopupListBox)((PopupListBoxForm)(sender as IPopupControl).PopupWindow).ListBox;
            listBox.MouseClick -= ListBox_MouseClick;
        }

        /// <summary>
        /// listCG holds indices of the items that end a group; a gray rule is drawn along their
        /// bottom edge, indented by 20 DPI-scaled pixels.
        /// </summary>
        private void ColorEdit_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            if (listCG.Contains(e.Index))
            {
                e.Graphics.DrawLine(Pens.Gray, new Point(e.Bounds.Left + UiHelpers.Zoom(20, this.Handle), e.Bounds.Bottom - 1), new Point(e.Bounds.Right, e.Bounds.Bottom - 1));
            }
        }

        /// <summary>
        /// Recomputes derived values from the two date editors: the inclusive day count and working
        /// days for ranged objects, and the out-of-range warnings for both kinds.
        /// </summary>
        private void UpdateDays()
        {
            DateTime start = (DateTime)StartEdit.EditValue;
            DateTime end = (DateTime)EndEdit.EditValue;

            if (!dynObj.Milestone)
            {
                // Inclusive count with truncation: start 1 May 16:24 and end 3 May 00:00 gives
                // TotalDays 1.3, so (int) 1 + 1 = 2. Setting DaysEdit here fires
                // DaysEdit_EditValueChanged, which recomputes EndEdit from the same start and
                // count.
                DaysEdit.EditValue = (int)(end - start).TotalDays + 1;
                this.WorkingDaysLabel.Text = String.Format(resourcesTW.GetString("WorkingDays_Text"), TimelineHelpers.WorkingDays(start, end, dynObj.Timeline.Settings));
            }

            if (dynObj.Milestone)
            {
                // Uses the object's stored Repeat, not the spinner; only a single milestone is
                // checked, against the drawn box from center - width/2 to center + width/2.
                if (dynObj.Repeat == 0)
                {
                    float width = dynObj.MilestoneWidth();
                    float center = dynObj.MilestoneCenter(start, ((MilestonePositionItem)PositionEdit.EditValue).MilestonePosition);
                    float mileX = center - width / 2;

                    StartWarning.Visible = ((mileX < timeline.CalendarColumn.Left) || (mileX + width > timeline.CalendarColumn.Right));
                }
                else
                {
                    StartWarning.Visible = false;
                }

            }
            else
            {
                // Ranged objects warn when they start before or end after the timeline settings
                // range; the milestone branch never touches EndWarning.
                StartWarning.Visible = (start < timeline.Settings.Start);
                EndWarning.Visible = (end > timeline.Settings.End);
            }
        }

        /// <summary>
        /// Origin buttons share GroupIndex 0 and alignment buttons GroupIndex 1, so checking one
        /// button in a group unchecks the others; fitText controls the alignment buttons and
        /// fitTextH the center origin.
        /// </summary>
        private void DisplayTextAlignmentButtons(bool fitText, bool fitTextH = false)
        {
            bool visible = dynObj is TimelineItem && !dynObj.MilestoneLineGlobal && dynObj.ShapeType != ShapeType.Brace;

            OriginTopCenter.Visible = visible;
            OriginMiddleLeft.Visible = visible;
            OriginMiddleRight.Visible = visible;
            OriginBottomCenter.Visible = visible;

            OriginMiddleCenter.Visible = fitTextH;
            AlignmentButtonLeft.Visible = fitText;
            AlignmentButtonCenter.Visible = fitText;
            AlignmentButtonRight.Visible = fitText;

            if (!(dynObj is TimelineItem))
            {
                return;
            }

            switch (itemLabel.TextPosition)
            {
                case TextPosition.Top: OriginTopCenter.Checked = true; break;
                case TextPosition.Bottom: OriginBottomCenter.Checked = true; break;
                case TextPosition.Left: OriginMiddleLeft.Checked = true; break;
                case TextPosition.Right: OriginMiddleRight.Checked = true; break;
                // A centered label whose text no longer fits inside the shape falls back to the
                // bottom origin, and any other unknown position does too.
                case TextPosition.Center: if (fitText) OriginMiddleCenter.Checked = true; else OriginBottomCenter.Checked = true; break;
                default: OriginBottomCenter.Checked = true; break;
            }
            // This writes to the label itself, not just the buttons; ResetItemLabel restores the
            // saved alignment on cancel.
            if (!fitText) { itemLabel.TextAlignment = TextAlignment.Center; }

            if (itemLabel.TextAlignment == TextAlignment.Left) AlignmentButtonLeft.Checked = true;
            else if (itemLabel.TextAlignment == TextAlignment.Right) AlignmentButtonRight.Checked = true;
            else AlignmentButtonCenter.Checked = true;
        }

        /// <summary>
        /// A global line shape carries no label, so text and date-in-label editing are disabled for
        /// it.
        /// </summary>
        private void EnableTextControls(ShapeType shapeType)
        {
            this.TextLabel.Enabled = shapeType != ShapeType.LineGlobal;
            this.TextEdit.Enabled = shapeType != ShapeType.LineGlobal;

            this.DateLabel.Enabled = shapeType != ShapeType.LineGlobal;
            this.DatePosEdit.Enabled = shapeType != ShapeType.LineGlobal;
        }

        /// <summary>
        /// Reads the radio-style buttons back into the label; when no origin button is checked the
        /// position is left unchanged.
        /// </summary>
        private void SetTextAlignAndPosition()
        {
            if (!(dynObj is TimelineItem))
            {
                return;
            }

            if (OriginTopCenter.Checked) itemLabel.TextPosition = TextPosition.Top;
            else if (OriginBottomCenter.Checked) itemLabel.TextPosition = TextPosition.Bottom;
            else if (OriginMiddleLeft.Checked) itemLabel.TextPosition = TextPosition.Left;
            else if (OriginMiddleRight.Checked) itemLabel.TextPosition = TextPosition.Right;
            else if (OriginMiddleCenter.Checked) itemLabel.TextPosition = TextPosition.Center;

            // Alignment applies only in the center column (top, middle, bottom); for left or right
            // origins the previous alignment is kept.
            if (OriginMiddleCenter.Checked || OriginTopCenter.Checked || OriginBottomCenter.Checked)
            {
                if (AlignmentButtonLeft.Checked) itemLabel.TextAlignment = TextAlignment.Left;
                else if (AlignmentButtonRight.Checked) itemLabel.TextAlignment = TextAlignment.Right;
                else itemLabel.TextAlignment = TextAlignment.Center;
            }
        }

        /// <summary>
        /// TextRes is set to the saved text as well, so later readers of it see the restored text.
        /// </summary>
        private void ResetItemLabel()
        {
            itemLabel.TextAlignment = inTextAlignment;
            itemLabel.TextPosition = inTextPosition;
            dynObj.Text = inText;
            dynObj.LabelUseDate = inLabelUseDate;
            dynObj.DateFormat = inDateFormat;
            TextRes = inText;
        }

        /// <summary>
        /// Undoes SetProperty and any list side effects by restoring every saved field, including
        /// the calendar range.
        /// </summary>
        private void ResetProperty()
        {
            ResetItemLabel();

            dynObj.Start = inStart;
            dynObj.End = inEnd;
            dynObj.ShapeType = inShapeType;
            dynObj.Color = inColor;

            // For milestones End doubles as the until date, so it is written again from inUntil
            // after the common restore.
            if (dynObj.Milestone)
            {
                dynObj.Repeat = inRepeat;
                dynObj.RepeatPeriod = inRepeatPeriodType;
                dynObj.End = inUntil;
            }

            // The caller must redraw if the calendar range was changed while the dialog was open,
            // so the flag is raised before the range is restored.
            if (inCalendarStart != timeline.Calendar.Start || inCalendarEnd != timeline.Calendar.End)
            {
                SollUpdate = true;
            }
            timeline.Calendar.Start = inCalendarStart;
            timeline.Calendar.End = inCalendarEnd;

            StartChanged = false;
            PeriodChanged = false;
        }

        /// <summary>
        /// OK clears XClose before closing so FormClosing does not revert the values SetProperty
        /// just wrote.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            SetProperty();
            XClose = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Cancel reverts itself, then clears XClose so FormClosing does not revert a second time;
        /// DialogResult comes from the designer's Cancel setting.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            ResetProperty();
            XClose = false;
            Close();
        }

        /// <summary>
        /// Reached for every close; only closes not started by OK or Cancel revert here.
        /// </summary>
        private void TimelineItemPropertyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (XClose)
            {
                ResetProperty();
            }
        }

        /// <summary>
        /// Writes the current editor state into the object and asks the owning form to redraw, so
        /// the live object changes before OK; Cancel relies on the saved in* values to undo this.
        /// </summary>
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            AfterPreview = true;
            SetProperty();

            if (dynObj is TimelineItem)
            {
                TimelineItem item = (TimelineItem)dynObj;
                form.UpdateItemProperty(item);
                // Re-measured after the redraw because the text and shape may have changed; same
                // 5% width slack as in the constructor.
                bool fitText = !item.Milestone && item.ShapeType != ShapeType.Brace && (itemLabel.TextRect.Width * 1.05f <= dynObj.Shape.Width);
                bool fitTextH = fitText && (itemLabel.TextRect.Height <= dynObj.Shape.Height);
                DisplayTextAlignmentButtons(fitText, fitTextH);
            }
            else
            {
                form.UpdateShadeProperty();
            }
        }

        /// <summary>
        /// Both flags are cleared first, so answering No withdraws any earlier automatic
        /// adjustment.
        /// </summary>
        private void StartWarning_Click(object sender, EventArgs e)
        {
            autoStart = false;
            autoEnd = false;

            DateTime newStart = (DateTime)StartEdit.EditValue;
            string startAutomatic = "StartDateAutomatic";
            if (dynObj.Milestone)
            {
                float width = dynObj.MilestoneWidth();
                float center = dynObj.MilestoneCenter(newStart, ((MilestonePositionItem)PositionEdit.EditValue).MilestonePosition);
                float mileX = center - width / 2;

                // A single milestone sticking out past the right edge of the calendar column
                // offers to extend the end; every other case offers to extend the start.
                startAutomatic = (dynObj.Repeat == 0 && mileX + width > timeline.CalendarColumn.Right) ? "DateAutomaticAfterLastDate" : "DateAutomaticBeforeFirstDate";
            }

            // The second button (No) is the default, so pressing Enter does not widen the
            // timeline.
            if (UiHelpers.AskQuestion(resources.GetString(startAutomatic), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (dynObj.Milestone)
                {
                    if (startAutomatic == "DateAutomaticAfterLastDate")
                    {
                        autoEnd = true;
                    }
                    else
                    {
                        autoStart = true;
                    }
                }
                else
                {
                    autoStart = true;
                }
            }
        }

        /// <summary>
        /// Only autoEnd is reset; an earlier start answer stays in effect.
        /// </summary>
        private void EndWarning_Click(object sender, EventArgs e)
        {
            autoEnd = false;

            if (UiHelpers.AskQuestion(!dynObj.Milestone ? resources.GetString("EndDateAutomatic") : resources.GetString("DateAutomaticAfterLastDate"),
                    MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                autoEnd = true;
            }
        }

        private void StartEdit_EditValueChanged(object sender, EventArgs e)
        {
            UpdateDays();
        }

        private void EndEdit_EditValueChanged(object sender, EventArgs e)
        {
            UpdateDays();
        }

        /// <summary>
        /// Same overflow test as in UpdateDays, rerun because the milestone's center moves with its
        /// position even when its date does not.
        /// </summary>
        private void PositionEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (dynObj.Milestone)
            {
                if (dynObj.Repeat == 0)
                {
                    DateTime start = (DateTime)StartEdit.EditValue;
                    float width = dynObj.MilestoneWidth();
                    float center = dynObj.MilestoneCenter(start, ((MilestonePositionItem)PositionEdit.EditValue).MilestonePosition);

                    StartWarning.Visible = (center - width / 2 < timeline.CalendarColumn.Left) || (center + width / 2 > timeline.CalendarColumn.Right);
                }
                else
                {
                    StartWarning.Visible = false;
                }

            }
        }

        /// <summary>
        /// Ranged objects: the count drives the end date, e.g. start 1 May and 3 days gives end 1
        /// May + 2 = 3 May. Milestones: the count is the repeat number and only enables the until
        /// controls.
        /// </summary>
        private void DaysEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (!dynObj.Milestone)
            {
                DateTime startDate = (DateTime)StartEdit.EditValue;
                EndEdit.EditValue = startDate.AddDays(Convert.ToInt32(DaysEdit.EditValue) - 1);

                WorkingDaysLabel.Text = String.Format(resourcesTW.GetString("WorkingDays_Text"), TimelineHelpers.WorkingDays(startDate, (DateTime)EndEdit.EditValue, dynObj.Timeline.Settings));
            }
            else
            {
                int days = Convert.ToInt32(DaysEdit.EditValue);

                PeriodsEdit.Enabled = days > 0;
                EndLabel.Enabled = days > 0;
                EndEdit.Enabled = days > 0;
                EndWarning.Enabled = days > 0;

                // A repeating milestone must run at least to the timeline's end, so an earlier
                // until date is pushed forward; the EndEdit validator still applies to this
                // assignment.
                if (timeline.Settings.End > (DateTime)EndEdit.EditValue)
                {
                    EndEdit.EditValue = timeline.Settings.End;
                }
            }
        }

        /// <summary>
        /// Changing the repeat period applies the same minimum until date as changing the count.
        /// </summary>
        private void PeriodsEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (dynObj.Milestone)
            {
                if (timeline.Settings.End > (DateTime)EndEdit.EditValue)
                {
                    EndEdit.EditValue = timeline.Settings.End;
                }
            }
        }

        /// <summary>
        /// Cancelling keeps the old value. A milestone's until date must be strictly after its
        /// date, while a ranged object may end on its start day (a one-day item).
        /// </summary>
        private void EndEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (e.NewValue == null || !isInitialized) { return; }

            DateTime startDate = (DateTime)StartEdit.EditValue;
            DateTime endDate = (DateTime)e.NewValue;

            if (dynObj.Milestone)
            {
                if (endDate <= startDate)
                {
                    UiHelpers.ShowInformation(resources.GetString("UntilAfterDate"), FormLocation.NearCursor, false);
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                if (endDate < startDate)
                {
                    UiHelpers.ShowInformation(resources.GetString("EndAfterStart"), FormLocation.NearCursor, false);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// A single milestone may move past the until date, since that date is unused without
        /// repetition; only a repeating milestone is blocked.
        /// </summary>
        private void StartEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (e.NewValue == null || !isInitialized) { return; }

            DateTime startDate = (DateTime)e.NewValue;
            DateTime endDate = (DateTime)EndEdit.EditValue;


            if (dynObj.Milestone)
            {
                if (endDate <= startDate)
                {
                    if (dynObj.Repeat > 0)
                    {
                        UiHelpers.ShowInformation(resources.GetString("DateBeforeUntil"), FormLocation.NearCursor, false);
                        e.Cancel = true;
                        return;
                    }
                }
            }
            else
            {
                if (startDate > endDate)
                {
                    UiHelpers.ShowInformation(resources.GetString("StartBeforeEnd"), FormLocation.NearCursor, false);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Fires for user shape changes; it re-parses the selected shape's type (1 when unparsable)
        /// and updates colors, alignment buttons, text controls and the Dashed box together.
        /// </summary>
        private void ShapeEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Disable color editor, if shape brace is choosen          
            ShapeType shapeType = (ShapeType)FileHelpers.ParseInt(this.shapes[(int)ShapeEdit.EditValue].GetAttribute("type"), 1);
            this.ColorEdit.Enabled = shapeType != ShapeType.Brace;
            this.ColorLabel.Enabled = shapeType != ShapeType.Brace;
            // The color list is rebuilt so that its entries and the pick index match the current
            // object.
            PopulateColorEdit();
            if (shapeType == ShapeType.Brace)
            {
                // A brace keeps only the Standard entry at index 0 and centered text.
                ColorEdit.EditValue = 0;
                AlignmentButtonCenter.Checked = true;
            }

            bool fitText = FitText();
            bool fitTextH = fitText && FitTextH();

            DisplayTextAlignmentButtons(fitText, fitTextH);

            EnableTextControls(shapeType);

            this.DashedCheckBox.Visible = CanDasheIndicator();
        }

        /// <summary>
        /// Enter on the picker row opens the color dialog, matching the mouse path in
        /// ListBox_MouseClick.
        /// </summary>
        private void ColorEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            PopupListBox listBox = (PopupListBox)((PopupListBoxForm)(sender as IPopupControl).PopupWindow).ListBox;
            if (listBox.SelectedIndex == pickIndex)
            {
                UpdatePickColor();
            }
        }

        /// <summary>
        /// When the dialog returns Color.Empty nothing changes; otherwise the picker row gets an
        /// RGB description, a new swatch and the selection.
        /// </summary>
        private void UpdatePickColor()
        {
            pickColor = TimelineHelpers.ShowColorDialog(pickColor);
            if (pickColor == Color.Empty)
            {
                return;
            }

            this.ColorEdit.Properties.Items[pickIndex].Description = String.Format("RGB [{0}, {1}, {2}]", pickColor.R, pickColor.G, pickColor.B);
            CreatePickBmp();
            this.ColorEdit.SelectedIndex = pickIndex;
        }

        /// <summary>
        /// The popup list box exists only while the list is open, so the click handler is attached
        /// here and removed again in ColorEdit_Closed.
        /// </summary>
        private void ColorEdit_Popup(object sender, EventArgs e)
        {
            PopupListBox listBox = (PopupListBox)((PopupListBoxForm)(sender as IPopupControl).PopupWindow).ListBox;
            listBox.MouseClick += ListBox_MouseClick;
        }

        private void ListBox_MouseClick(object sender, MouseEventArgs e)
        {
            BaseListBoxViewInfo listView = (BaseListBoxViewInfo)((PopupListBox)sender).GetViewInfo();
            BaseListBoxViewInfo.ItemInfo item = listView.GetItemInfoByPoint(e.Location);

            // Only a click on the already-selected picker row opens the dialog.
            if (item.Index == pickIndex && item.State == DrawItemState.Selected)
            {
                UpdatePickColor();
            }
        }

        /// <summary>
        /// SelectionFont is null when the selection mixes fonts, so the toggle buttons also look
        /// for the RTF control words in the selected RTF; any formatted run checks the button.
        /// </summary>
        private void TextEdit_SelectionChanged(object sender, EventArgs e)
        {
            if (this.TextEdit.SelectionFont != null)
            {
                this.Bold.Checked = this.TextEdit.SelectionFont.Bold || this.TextEdit.SelectedRtf.IndexOf(@"\b") > -1;
                this.Italic.Checked = this.TextEdit.SelectionFont.Italic || this.TextEdit.SelectedRtf.IndexOf(@"\i") > -1;
                this.Underline.Checked = this.TextEdit.SelectionFont.Underline || this.TextEdit.SelectedRtf.IndexOf(@"\ul") > -1;
            }

            this.Superscript.Checked = this.TextEdit.SelectionSuperscript || this.TextEdit.SelectedRtf.IndexOf(@"\up") > -1;
            this.Subscript.Checked = this.TextEdit.SelectionSubscript || this.TextEdit.SelectedRtf.IndexOf(@"\dn") > -1;
        }

        /// <summary>
        /// Draws a one-pixel frame in RGB 171,171,171; width and height are reduced by 1 so the
        /// right and bottom lines stay inside the area.
        /// </summary>
        private void TextEditPanel_Paint(object sender, PaintEventArgs e)
        {
            using (Pen p = new Pen(Color.FromArgb(171, 171, 171)))
            {
                e.Graphics.DrawRectangle(p, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
            }
        }

        /// <summary>
        /// Each format button flips the corresponding property of the current selection in the rich
        /// text editor.
        /// </summary>
        private void Bold_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionBold = !this.TextEdit.SelectionBold;
        }

        private void Italic_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionItalic = !this.TextEdit.SelectionItalic;
        }

        private void Underline_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionUnderline = !this.TextEdit.SelectionUnderline;
        }

        private void Superscript_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionSuperscript = !this.TextEdit.SelectionSuperscript;
        }

        private void Subscript_Click(object sender, EventArgs e)
        {
            this.TextEdit.SelectionSubscript = !this.TextEdit.SelectionSubscript;
        }

        /// <summary>
        /// Measures the current text in the label font with an almost unlimited layout width
        /// (10000), then converts pixels by 72/Dpi; e.g. at 96 DPI, 120 px becomes 90, and 90 ×
        /// 1.05 = 94.5 must not exceed Shape.Width. A failure is logged and counts as not fitting.
        /// </summary>
        private bool FitText()
        {
            if (dynObj.Milestone || dynObj.ShapeType == ShapeType.Brace) { return false; }

            string text = dynObj.CurrentText;
            bool fit = false;

            try
            {
                Font font = new Font(dynObj.FontName, timeline.Settings.LabelFontSize, FontStyle.Regular);
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    SizeF size = graphics.MeasureString(text, font, 10000, StringFormat.GenericTypographic);

                    float dpi = UiHelpers.Dpi / 72f;
                    fit = (size.Width / dpi) * 1.05f <= dynObj.Shape.Width;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            return fit;
        }

        /// <summary>
        /// Same measurement as FitText but compares height, without the 5% slack.
        /// </summary>
        private bool FitTextH()
        {
            if (dynObj.Milestone || dynObj.ShapeType == ShapeType.Brace) { return false; }

            string text = dynObj.CurrentText;
            bool fit = false;

            try
            {
                Font font = new Font(dynObj.FontName, timeline.Settings.LabelFontSize, FontStyle.Regular);
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    SizeF size = graphics.MeasureString(text, font, 10000, StringFormat.GenericTypographic);

                    float dpi = UiHelpers.Dpi / 72f;
                    fit = (size.Height / dpi) <= dynObj.Shape.Height;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            return fit;
        }

        /// <summary>
        /// Rebuilds the color list from scratch: Standard at index 0, palette colors at 1 to
        /// Colors.Count, and the picker at Colors.Count + 1 when custom colors are allowed. Item
        /// values equal their positions, and the picker's value is pickIndex.
        /// </summary>
        private void PopulateColorEdit()
        {
            ColorEdit.Properties.Items.Clear();
            ColorImages.Clear();
            listCG = new List<int>();
            pickIndex = dynObj.Colors.Count + 1;

            int count = 0;
            int size = UiHelpers.Zoom(16, Handle);
            bool selected = false;

            TimelineColor def = new TimelineColor(dynObj.GetDefaultColor());
            string value = def.Value;
            // Only the part before the first '!' is kept; that part is what the color swatches and
            // comparisons use.
            if (value.Contains("!")) { value = value.Split('!')[0]; }

            if (dynObj.ShapeType == ShapeType.Brace)
            {
                ColorImages.AddImage(TimelineHelpers.CreateZoomedImage(size, def.Color));
            }
            else
            {
                ColorImages.AddImage(TimelineHelpers.CreateZoomedImage(size, new TimelineColor(value).Color));
            }
            ImageComboBoxItem defItem = new ImageComboBoxItem(resourcesTW.GetString("Standard"), count);
            defItem.Value = count;
            ColorEdit.Properties.Items.Add(defItem);

            // A brace offers only Standard, and the return also skips the handler wiring at the
            // end.
            if (dynObj.ShapeType == ShapeType.Brace)
            {
                ColorEdit.EditValue = 0;
                return;
            }

            // An unset color or one equal to the default selects Standard and also rewrites
            // dynObj.Color to the default object.
            if (value == dynObj.Color.Value || string.IsNullOrEmpty(dynObj.Color.Value))
            {
                ColorEdit.EditValue = count;
                selected = true;

                dynObj.Color = def;
            }

            count++;

            foreach (TimelineColor col in dynObj.Colors)
            {
                if (col.BeginGroup)
                {
                    // Records the previous item's index, so ColorEdit_DrawItem draws the rule
                    // under the entry above the one that starts the group.
                    listCG.Add(count - 1);
                }

                value = col.Value;
                if (value.Contains("!")) { value = value.Split('!')[0]; }
                ColorImages.AddImage(TimelineHelpers.CreateZoomedImage(size, new TimelineColor(value).Color));
                ImageComboBoxItem item = new ImageComboBoxItem(col.Description, count);
                item.Value = count;
                ColorEdit.Properties.Items.Add(item);

                // The first palette entry equal to the object's color wins; with duplicates the
                // later ones are never selected.
                if (value == dynObj.Color.Value && !selected)
                {
                    ColorEdit.EditValue = count;
                    selected = true;
                }
                count++;
            }

            if (dynObj.ColorsCustom)
            {
                this.pickColor = dynObj.Color.Color;

                listCG.Add(count - 1);
                ColorImages.AddImage(TimelineHelpers.CreateZoomedImage(size, dynObj.Color.Color));
                ImageComboBoxItem item = new ImageComboBoxItem(resourcesTW.GetString("ColorPicker_Text"), count);
                item.Value = pickIndex;
                ColorEdit.Properties.Items.Add(item);

                // No listed color matched, so the object's own color is shown as the custom pick
                // with its RGB text.
                if (!selected)
                {
                    ColorEdit.EditValue = pickIndex;
                    item.Description = String.Format("RGB [{0}, {1}, {2}]", pickColor.R, pickColor.G, pickColor.B);
                }
            }

            // Removing before adding keeps exactly one subscription per event, since this method
            // runs again on every shape change.
            ColorEdit.Popup -= new EventHandler(ColorEdit_Popup);
            ColorEdit.Closed -= new ClosedEventHandler(ColorEdit_Closed);
            ColorEdit.KeyDown -= new KeyEventHandler(ColorEdit_KeyDown);
            ColorEdit.Properties.CustomItemDisplayText -= new CustomItemDisplayTextEventHandler(this.Properties_CustomItemDisplayText);
            ColorEdit.Popup += new EventHandler(ColorEdit_Popup);
            ColorEdit.Closed += new ClosedEventHandler(ColorEdit_Closed);
            ColorEdit.KeyDown += new KeyEventHandler(ColorEdit_KeyDown);
            ColorEdit.Properties.CustomItemDisplayText += new CustomItemDisplayTextEventHandler(this.Properties_CustomItemDisplayText);
        }

        /// <summary>
        /// Adds one entry per shape XML element, taking its image and caption from resource keys
        /// built from the type and autoShapeType attributes; if several shapes share the object's
        /// type, the last one stays selected.
        /// </summary>
        private void PopulateShapeEdit()
        {
            int count = 0;
            foreach (XmlElement shape in shapes)
            {
                String rawType = shape.GetAttribute("type");
                ShapeType type = (ShapeType)FileHelpers.ParseInt(rawType);
                String autoShape = shape.GetAttribute("autoShapeType");
                Image img = (Image)resourcesTW.GetObject(String.Format("Element_{0}_{1}_Image", rawType, autoShape));
                this.ShapeImages.AddImage(img);

                ImageComboBoxItem item = new ImageComboBoxItem(resourcesTW.GetString(String.Format("Element_{0}_{1}_Label", rawType, autoShape)), count);
                item.Value = count;
                this.ShapeEdit.Properties.Items.Add(item);
                if (type == dynObj.ShapeType)
                {
                    this.ShapeEdit.EditValue = count;
                }

                count++;
            }

            // Must run after the loop because CanDasheIndicator reads the shape at ShapeEdit's
            // current index.
            bool candash = CanDasheIndicator();
            this.DashedCheckBox.Visible = candash;
            if (candash)
            {
                this.DashedCheckBox.CheckState = dynObj.Dashed ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        private void PopulateComboBox(ComboBoxEdit dropdown, List<string> items)
        {
            foreach (var item in items)
            {
                dropdown.Properties.Items.Add(item);
            }
        }

        /// <summary>
        /// Replaces the swatch at pickIndex with one in the newly picked color, 16 pixels scaled to
        /// the current DPI.
        /// </summary>
        private void CreatePickBmp()
        {
            int size = UiHelpers.Zoom(16, Handle);
            this.ColorImages.Images[pickIndex] = TimelineHelpers.CreateZoomedImage(size, pickColor);
        }

        /// <summary>
        /// Every PeriodType except Periods is inserted at the front, so the list shows them in
        /// reverse declaration order.
        /// </summary>
        private void PopulatePeriodsEdit()
        {
            foreach (PeriodType t in Enum.GetValues(typeof(PeriodType)))
            {
                if (t != PeriodType.Periods)
                {
                    PeriodsEdit.Properties.Items.Insert(0, new PeriodsItem(t));
                }
            }

            PeriodsEdit.EditValue = new PeriodsItem(dynObj.RepeatPeriod);
        }

        /// <summary>
        /// The list has Left then Center; the object's stored position is applied later by the
        /// constructor.
        /// </summary>
        private void PopulatePositionEdit()
        {
            PositionEdit.Properties.Items.Insert(0, new MilestonePositionItem(MilestonePosition.Center));
            PositionEdit.Properties.Items.Insert(0, new MilestonePositionItem(MilestonePosition.Left));

            PositionEdit.EditValue = new MilestonePositionItem(MilestonePosition.Center);
        }

        /// <summary>
        /// Copies the editor state into the object and, for accepted warnings, into
        /// timeline.Settings; Preview and OK both go through it.
        /// </summary>
        private void SetProperty()
        {
            Cursor.Current = Cursors.WaitCursor;
            SollUpdate = false;
            dynObj.Start = (DateTime)StartEdit.EditValue;
            dynObj.End = (DateTime)EndEdit.EditValue;
            dynObj.Text = TextEdit.Text;
            dynObj.LabelUseDate = DatePosEdit.SelectedIndex;
            dynObj.DateFormat = DateFormatEdit.SelectedIndex;
            SetTextAlignAndPosition();

            // The shape index is checked against the list size before reading, and shades, whose
            // shape editor is hidden, keep their type.
            if ((ShapeEdit.Visible) && (shapes.Count > (int)ShapeEdit.EditValue))
            {
                XmlElement shape = shapes[(int)ShapeEdit.EditValue];
                dynObj.ShapeType = (ShapeType)FileHelpers.ParseInt(shape.GetAttribute("type"), 1);
            }
            if (dynObj.ShapeType != ShapeType.Brace)
            {
                if (ColorEdit.SelectedIndex == 0)
                {
                    dynObj.Color = new TimelineColor(dynObj.GetDefaultColor());
                }
                else if (ColorEdit.SelectedIndex == pickIndex) //user-defined color
                {
                    dynObj.Color = new TimelineColor(this.pickColor);
                }
                else
                {
                    // Item values are shifted by one for the Standard entry; e.g. EditValue 3 maps
                    // to palette index 2.
                    dynObj.Color = TimelineHelpers.GetColorByIndex(dynObj.Colors, (int)ColorEdit.EditValue - 1);
                }
            }

            if (autoStart || autoEnd)
            {
                // Update Timespan
                if (autoStart)
                {
                    if (dynObj.Milestone)
                    {
                        float width = dynObj.MilestoneWidth();
                        float center = dynObj.MilestoneCenter((DateTime)StartEdit.EditValue, ((MilestonePositionItem)PositionEdit.EditValue).MilestonePosition);
                        float mileX = center - width / 2;

                        // Moves the timeline start back by whole days until the milestone's left
                        // edge fits; e.g. column left 100, mileX 70, day width 8 gives ceil(30 /
                        // 8) = 4 days before the milestone date.
                        int days = (int)Math.Ceiling((timeline.CalendarColumn.Left - mileX) / timeline.DayWidth);
                        timeline.Settings.Start = ((DateTime)StartEdit.EditValue).AddDays(-days);
                    }
                    else
                    {
                        timeline.Settings.Start = (DateTime)StartEdit.EditValue;
                    }
                }
                if (autoEnd)
                {
                    if (dynObj.Milestone)
                    {

                        float width = dynObj.MilestoneWidth();
                        float center = dynObj.MilestoneCenter((DateTime)StartEdit.EditValue, ((MilestonePositionItem)PositionEdit.EditValue).MilestonePosition);
                        float mileX = center - width / 2;

                        // Pushes the end past the milestone date by enough days to cover the
                        // overflow; e.g. mileX 490, width 20, column right 500, day width 4 gives
                        // ceil(10 / 4) = 3.
                        int days = (int)Math.Ceiling((mileX + width - timeline.CalendarColumn.Right) / timeline.DayWidth);
                        timeline.Settings.End = ((DateTime)StartEdit.EditValue).AddDays(days);
                    }
                    else
                    {
                        timeline.Settings.End = (DateTime)EndEdit.EditValue;
                    }
                }
                SollUpdate = true;
            }

            dynObj.Dashed = CanDasheIndicator() && (DashedCheckBox.Checked);

            // The final text is the editor's HTML with leading and trailing CR and LF removed; it
            // replaces the plain text assigned earlier.
            TextRes = TextEdit.GetHtml();
            TextRes = TextRes.Trim((char)13, (char)10);

            dynObj.Text = TextRes;

            if (dynObj.Milestone)
            {
                dynObj.Repeat = Convert.ToInt32(DaysEdit.EditValue);
                // A repeat count of zero stores PeriodType.Periods, which matches how
                // inRepeatPeriodType was captured, so PeriodChanged compares equal values for
                // unchanged single milestones.
                dynObj.RepeatPeriod = dynObj.Repeat > 0 ? ((PeriodsItem)PeriodsEdit.EditValue).PeriodType : PeriodType.Periods;

                StartChanged = dynObj.Start != inStart;
                PeriodChanged = dynObj.RepeatPeriod != inRepeatPeriodType || dynObj.Repeat != inRepeat;

                dynObj.MilestonePosition = ((MilestonePositionItem)PositionEdit.EditValue).MilestonePosition;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Only milestone lines can be dashed: the selected shape's indicator element needs a
        /// dashStyle2 attribute whose parsed value is positive and differs from dashStyle (1 when
        /// unparsable); e.g. 1 and 2 gives true, 1 and 1 gives false.
        /// </summary>
        private bool CanDasheIndicator()
        {
            bool dashbale = false;
            if (dynObj.MilestoneLine)
            {
                XmlElement shape = shapes[(int)ShapeEdit.EditValue];
                XmlElement indicator = shape.SelectSingleNode("indicator") as XmlElement;
                if ((indicator != null) && (indicator.HasAttribute("dashStyle2")))
                {
                    int style1 = FileHelpers.ParseInt(indicator.GetAttribute("dashStyle"), 1);
                    int style2 = FileHelpers.ParseInt(indicator.GetAttribute("dashStyle2"), 1);
                    dashbale = (style2 > 0) && (style1 != style2);
                }
            }
            return dashbale;
        }

    }
}
