/*
 * Dialog for choosing which sums to add around a table: a horizontal sum on either side, a
 * vertical sum and a grand total where they meet, plus the decimal separator when the number
 * format is ambiguous. The constructor localizes texts, fits control widths, enables only the
 * check boxes allowed by the SumAreas flags and attaches the CheckedChanged handlers last. The
 * three handlers share the changing flag to keep the two horizontal options exclusive and to show
 * each grand-total box only while the vertical sum and its side's horizontal sum are both checked.
 * Callers read the public properties after OK; GrandTotal is set only in OkButton_Click.
 */
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Elements;
using System;
using System.Resources;
using static telteZo.Helpers.FormatHelpers;

namespace telteZo.Modules.SmartElements.Forms {
    public partial class TableSmartElementsSum : XtraForm {
        /// <summary>
        /// Set while a handler changes other check boxes, so the CheckedChanged events those
        /// changes raise return at once instead of re-entering the handlers.
        /// </summary>
        private bool changing;
        /// <summary>
        /// True for a sum on either side; IsRtl tells which side was chosen.
        /// </summary>
        public bool Horizontal { get { return (HorizontalCheckEdit.Checked || HorizontalRtlCheckEdit.Checked); } }
        public bool IsRtl { get { return HorizontalRtlCheckEdit.Checked; } }
        public bool Vertical { get { return VerticalCheckEdit.Checked; } }
        public bool GrandTotal { get; private set; }
        /// <summary>
        /// The "1.234,56" entry gives a comma; any other selected entry gives a period.
        /// </summary>
        public string DecimalSeparator { get { return NumberFormatEdit.SelectedItem.ToString() == "1.234,56" ? "," : "."; } }

        // Get global application resources
        private readonly ResourceManager resources = Resources.Modules.SmartElements.SmartElements.ResourceManager;
        public TableSmartElementsSum(CheckNumberFormatResult textInCulture, SumAreas areas) {
            InitializeComponent();

            // Internationalize the texts
            Text = resources.GetString("TableSum_Text");
            NumberFormatLabel.Text = resources.GetString("NumberFormatLabel_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // Fix controls sizes
            VerticalCheckEdit.Width = VerticalCheckEdit.CalcBestSize().Width;
            HorizontalCheckEdit.Width = HorizontalCheckEdit.CalcBestSize().Width;
            HorizontalRtlCheckEdit.Width = HorizontalRtlCheckEdit.CalcBestSize().Width;
            GrandTotalCheckEdit.Width = GrandTotalCheckEdit.CalcBestSize().Width;
            GrandTotalRtlCheckEdit.Width = GrandTotalRtlCheckEdit.CalcBestSize().Width;
            NumberFormatEdit.Width = NumberFormatEdit.CalcBestSize().Width;
            // Adds 10 pixels to the best-fit width of the localized caption.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // Enable options
            HorizontalCheckEdit.Enabled = areas.HasFlag(SumAreas.Horizontal);
            HorizontalRtlCheckEdit.Enabled = areas.HasFlag(SumAreas.HorizontalRtl);
            VerticalCheckEdit.Enabled = areas.HasFlag(SumAreas.Vertical);
            // The designer checks no box, so both grand-total boxes start hidden here.
            GrandTotalCheckEdit.Visible = areas.HasFlag(SumAreas.Vertical) && HorizontalCheckEdit.Checked;
            GrandTotalRtlCheckEdit.Visible = areas.HasFlag(SumAreas.Vertical) && HorizontalRtlCheckEdit.Checked;

            // Add number formats
            PopulateNumberFormat(NumberFormatEdit, textInCulture);
            // The format list stays disabled unless the culture check reported Ambiguous.
            var enableNumberFormat = textInCulture == CheckNumberFormatResult.Ambiguous;
            NumberFormatLabel.Enabled = enableNumberFormat;
            NumberFormatEdit.Enabled = enableNumberFormat;

            // Add events
            HorizontalCheckEdit.CheckedChanged += HorizontalCheckEdit_CheckedChanged;
            HorizontalRtlCheckEdit.CheckedChanged += HorizontalRtlCheckEdit_CheckedChanged;
            VerticalCheckEdit.CheckedChanged += VerticalCheckEdit_CheckedChanged;
        }

        private void OkButton_Click(object sender, EventArgs e) {
            // A hidden grand-total box can still be checked from an earlier state, so it counts
            // only while visible.
            GrandTotal = (GrandTotalCheckEdit.Visible && GrandTotalCheckEdit.Checked) || (GrandTotalRtlCheckEdit.Visible && GrandTotalRtlCheckEdit.Checked);
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// CloseButton's DialogResult is Cancel, so closing here returns Cancel.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Example: with Vertical, the RTL horizontal sum and its grand total checked, checking
        /// Horizontal unchecks the RTL box (its handler returns because changing is set), hides the
        /// RTL grand total, shows GrandTotalCheckEdit and copies the checked state into it, so the
        /// grand-total choice moves to the new side.
        /// </summary>
        private void HorizontalCheckEdit_CheckedChanged(object sender, EventArgs e) {
            if (changing) return;
            try {
                changing = true;
                if (HorizontalCheckEdit.Checked && HorizontalRtlCheckEdit.Checked) {
                    HorizontalRtlCheckEdit.Checked = false;
                }
                GrandTotalCheckEdit.Visible = VerticalCheckEdit.Checked && HorizontalCheckEdit.Checked;
                GrandTotalRtlCheckEdit.Visible = VerticalCheckEdit.Checked && HorizontalRtlCheckEdit.Checked;
                if (HorizontalCheckEdit.Checked && GrandTotalCheckEdit.Visible) {
                    // Carries the grand-total choice over from the other side's box.
                    GrandTotalCheckEdit.Checked = GrandTotalRtlCheckEdit.Checked;
                }
            }
            finally {
                changing = false;
            }
        }

        private void HorizontalRtlCheckEdit_CheckedChanged(object sender, EventArgs e) {
            if (changing) return;
            try {
                changing = true;
                if (HorizontalCheckEdit.Checked && HorizontalRtlCheckEdit.Checked) {
                    HorizontalCheckEdit.Checked = false;
                }
                GrandTotalCheckEdit.Visible = VerticalCheckEdit.Checked && HorizontalCheckEdit.Checked;
                GrandTotalRtlCheckEdit.Visible = VerticalCheckEdit.Checked && HorizontalRtlCheckEdit.Checked;
                if (HorizontalRtlCheckEdit.Checked && GrandTotalRtlCheckEdit.Visible) {
                    // Mirror of the left-to-right handler: the grand-total choice follows the
                    // horizontal sum to the RTL side.
                    GrandTotalRtlCheckEdit.Checked = GrandTotalCheckEdit.Checked;
                }
            }
            finally {
                changing = false;
            }
        }

        /// <summary>
        /// Only visibility changes here; the grand-total checked states are kept for when the boxes
        /// reappear.
        /// </summary>
        private void VerticalCheckEdit_CheckedChanged(object sender, EventArgs e) {
            if (changing) return;
            try {
                changing = true;
                GrandTotalCheckEdit.Visible = VerticalCheckEdit.Checked && HorizontalCheckEdit.Checked;
                GrandTotalRtlCheckEdit.Visible = VerticalCheckEdit.Checked && HorizontalRtlCheckEdit.Checked;
            }
            finally {
                changing = false;
            }
        }
    }
}
