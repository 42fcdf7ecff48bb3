/*
 * Shows the position and size of the current PowerPoint selection in points, centimetres and
 * inches, lets the user edit them, and writes them back to the shapes. PopulateDimensions reads
 * the active window's selection, using the child shape range when there is one, and fills every
 * field. A three-by-three grid of origin buttons picks which point of the shape the horizontal and
 * vertical fields describe; changing it re-labels the rows and re-reads the selection. Editing any
 * field runs a handler that converts the value into the other two units of the same row, guarded
 * by the shared updating flag. Apply writes back only the point fields, and the copy buttons put
 * invariant-culture numbers on the clipboard.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace telteZo.Modules.Admin
{
    public partial class ShapeDimensionsForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Set while a change handler writes the sibling unit fields. The handlers raised by those
        /// writes see it and return, so one user edit converts once instead of bouncing between the
        /// three fields. All four rows share this single flag.
        /// </summary>
        bool updating = false;

        /// <summary>
        /// PowerPoint must have an active window with a shape selection, because PopulateDimensions
        /// reads it before the form is shown.
        /// </summary>
        public ShapeDimensionsForm()
        {
            InitializeComponent();

            Logo.Image = UiHelpers.GetLogo(Handle, false);

            // The localized strings replace the designer texts here. This has to happen before the
            // width recalculations below, because those measure whatever text the labels and
            // buttons hold at that moment.
            Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            XLabel.Text = resources.GetString("LeftLabel_Text");
            YLabel.Text = resources.GetString("TopLabel_Text");
            WidthLabel.Text = resources.GetString("WidthLabel_Text");
            HeightLabel.Text = resources.GetString("HeightLabel_Text");
            PtLabel.Text = resources.GetString("PtLabel_Text");
            CmLabel.Text = resources.GetString("CmLabel_Text");
            InLabel.Text = resources.GetString("InLabel_Text");

            // All twelve per-field copy buttons use the main copy button's caption as their
            // tooltip.
            XCmCopyButton.ToolTip = resources.GetString("CopyButton_Text");
            XInCopyButton.ToolTip = resources.GetString("CopyButton_Text");
            XPtCopyButton.ToolTip = resources.GetString("CopyButton_Text");

            YCmCopyButton.ToolTip = resources.GetString("CopyButton_Text");
            YInCopyButton.ToolTip = resources.GetString("CopyButton_Text");
            YPtCopyButton.ToolTip = resources.GetString("CopyButton_Text");

            WidthCmCopyButton.ToolTip = resources.GetString("CopyButton_Text");
            WidthInCopyButton.ToolTip = resources.GetString("CopyButton_Text");
            WidthPtCopyButton.ToolTip = resources.GetString("CopyButton_Text");

            HeightCmCopyButton.ToolTip = resources.GetString("CopyButton_Text");
            HeightInCopyButton.ToolTip = resources.GetString("CopyButton_Text");
            HeightPtCopyButton.ToolTip = resources.GetString("CopyButton_Text");

            CopyButton.Text = resources.GetString("CopyButton_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // workaround for not adapting label control sizes on localization
            XLabel.Width = XLabel.CalcBestSize().Width;
            YLabel.Width = YLabel.CalcBestSize().Width;
            WidthLabel.Width = WidthLabel.CalcBestSize().Width;
            HeightLabel.Width = HeightLabel.CalcBestSize().Width;
            PtLabel.Width = PtLabel.CalcBestSize().Width;
            CmLabel.Width = CmLabel.CalcBestSize().Width;
            InLabel.Width = InLabel.CalcBestSize().Width;

            // workaround for not adapting 'simple' button controls sizes on localization
            CopyButton.Width = CopyButton.CalcBestSize().Width + 10;
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // The designer checks the top-left origin at start, so the first fill shows the Left
            // and Top edges directly.
            PopulateDimensions();
        }

        /// <summary>
        /// All nine origin buttons use this handler. Labels and values are rebuilt from the current
        /// check states, not from the sender, so it does not matter which button raised the event.
        /// If no button is checked, none of the row or column properties is true. In that case the
        /// labels stay as they were, and PopulateDimensions leaves the X and Y fields untouched
        /// while still refreshing width and height.
        /// </summary>
        private void Origin_CheckedChanged(object sender, EventArgs e)
        {
            if (IsLeft)
                XLabel.Text = resources.GetString("LeftLabel_Text");

            if (IsCenter)
                XLabel.Text = resources.GetString("CenterLabel_Text");

            if (IsRight)
                XLabel.Text = resources.GetString("RightLabel_Text");

            if (IsTop)
                YLabel.Text = resources.GetString("TopLabel_Text");

            if (IsMiddle)
                YLabel.Text = resources.GetString("MiddleLabel_Text");

            if (IsBottom)
                YLabel.Text = resources.GetString("BottomLabel_Text");

            // Re-reads the selection from PowerPoint instead of shifting the numbers already
            // shown. Any unapplied edits in the fields are replaced by the shape's current values.
            PopulateDimensions();
        }

        /// <summary>
        /// Each of these six properties ORs one column or one row of the origin grid. With one
        /// button checked, exactly one horizontal and one vertical property is true.
        /// </summary>
        private bool IsLeft =>
            OriginTopLeft.Checked || OriginMiddleLeft.Checked || OriginBottomLeft.Checked;

        private bool IsCenter =>
            OriginTopCenter.Checked || OriginMiddleCenter.Checked || OriginBottomCenter.Checked;

        private bool IsRight =>
            OriginTopRight.Checked || OriginMiddleRight.Checked || OriginBottomRight.Checked;

        private bool IsTop =>
            OriginTopLeft.Checked || OriginTopCenter.Checked || OriginTopRight.Checked;

        private bool IsMiddle =>
            OriginMiddleLeft.Checked || OriginMiddleCenter.Checked || OriginMiddleRight.Checked;

        private bool IsBottom =>
            OriginBottomLeft.Checked || OriginBottomCenter.Checked || OriginBottomRight.Checked;

        /// <summary>
        /// Turns the selection's edges into the chosen reference point in points, as PowerPoint
        /// reports them. The centimetre and inch text is derived through PowerPointHelpers from the
        /// same point values.
        /// </summary>
        private void PopulateDimensions()
        {
            DocumentWindow docWin = PowerPointHelpers.PptApp.ActiveWindow;
            Selection selection = docWin.Selection;
            // A shape selected inside a group gives a child shape range. Using it makes the dialog
            // describe that inner shape rather than the whole group.
            ShapeRange shapeRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;

            if (IsLeft)
            {
                XPt.Text = shapeRange.Left.ToString();
                XCm.Text = PowerPointHelpers.PointsToCentimeters(shapeRange.Left).ToString();
                XIn.Text = PowerPointHelpers.PointsToInches(shapeRange.Left).ToString();
            }

            if (IsCenter)
            {
                // The center is the left edge plus half the width: Left 100 and Width 50 give 125.
                XPt.Text = (shapeRange.Left + 0.5 * shapeRange.Width).ToString();
                XCm.Text = PowerPointHelpers.PointsToCentimeters(shapeRange.Left + 0.5 * shapeRange.Width).ToString();
                XIn.Text = PowerPointHelpers.PointsToInches(shapeRange.Left + 0.5 * shapeRange.Width).ToString();
            }

            if (IsRight)
            {
                // The right edge is left plus width: Left 100 and Width 50 give 150.
                XPt.Text = (shapeRange.Left + shapeRange.Width).ToString();
                XCm.Text = PowerPointHelpers.PointsToCentimeters(shapeRange.Left + shapeRange.Width).ToString();
                XIn.Text = PowerPointHelpers.PointsToInches(shapeRange.Left + shapeRange.Width).ToString();
            }

            if (IsTop)
            {
                YPt.Text = shapeRange.Top.ToString();
                YCm.Text = PowerPointHelpers.PointsToCentimeters(shapeRange.Top).ToString();
                YIn.Text = PowerPointHelpers.PointsToInches(shapeRange.Top).ToString();
            }

            if (IsMiddle)
            {
                YPt.Text = (shapeRange.Top + 0.5 * shapeRange.Height).ToString();
                YCm.Text = PowerPointHelpers.PointsToCentimeters(shapeRange.Top + 0.5 * shapeRange.Height).ToString();
                YIn.Text = PowerPointHelpers.PointsToInches(shapeRange.Top + 0.5 * shapeRange.Height).ToString();
            }

            if (IsBottom)
            {
                // The bottom edge is top plus height: Top 20 and Height 30 give 50.
                YPt.Text = (shapeRange.Top + shapeRange.Height).ToString();
                YCm.Text = PowerPointHelpers.PointsToCentimeters(shapeRange.Top + shapeRange.Height).ToString();
                YIn.Text = PowerPointHelpers.PointsToInches(shapeRange.Top + shapeRange.Height).ToString();
            }

            // Width and height are shown the same way whichever origin is chosen.
            WidthPt.Text = shapeRange.Width.ToString();
            WidthCm.Text = PowerPointHelpers.PointsToCentimeters(shapeRange.Width).ToString();
            WidthIn.Text = PowerPointHelpers.PointsToInches(shapeRange.Width).ToString();

            HeightPt.Text = shapeRange.Height.ToString();
            HeightCm.Text = PowerPointHelpers.PointsToCentimeters(shapeRange.Height).ToString();
            HeightIn.Text = PowerPointHelpers.PointsToInches(shapeRange.Height).ToString();

            // Releases the COM wrappers in the reverse order they were obtained. This drops the
            // PowerPoint references now rather than whenever the garbage collector runs.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeRange);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(docWin);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The form stays open after applying. The fields are not re-read, so they keep showing
            // what the user entered.
            ApplyDimensions();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Changes already written by Apply stay on the shape; closing only dismisses the
            // dialog.
            Close();
        }

        /// <summary>
        /// Only the point fields are read. The centimetre and inch fields affect the result only
        /// through the change handlers, which keep the point fields in step with them.
        /// </summary>
        private void ApplyDimensions()
        {
            DocumentWindow docWin = PowerPointHelpers.PptApp.ActiveWindow;
            Selection selection = docWin.Selection;
            ShapeRange shapeRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;

            // Size is written before position: the center, right, middle and bottom cases below
            // subtract the shape's Width or Height, which must already hold the new value. An
            // empty field leaves that property unchanged.
            if (WidthPt.Text.Length > 0) 
                shapeRange.Width = float.Parse(WidthPt.Text);

            if (HeightPt.Text.Length > 0)
                shapeRange.Height = float.Parse(HeightPt.Text);

            if (XPt.Text.Length > 0)
            {
                // Converts the reference-point value back into a left edge. With X 200 and a new
                // width of 100, center gives Left 150 and right gives Left 100.
                if (IsLeft)
                    shapeRange.Left = float.Parse(XPt.Text);
                else if (IsCenter)
                    shapeRange.Left = float.Parse(XPt.Text) - 0.5f * shapeRange.Width;
                else if (IsRight)
                    shapeRange.Left = float.Parse(XPt.Text) - shapeRange.Width;
            }

            if (YPt.Text.Length > 0)
            {
                // The same conversion applies vertically: Y 200 with a height of 60 gives Top 170
                // for middle and Top 140 for bottom.
                if (IsTop)
                    shapeRange.Top = float.Parse(YPt.Text);
                else if (IsMiddle)
                    shapeRange.Top = float.Parse(YPt.Text) - 0.5f * shapeRange.Height;
                else if (IsBottom)
                    shapeRange.Top = float.Parse(YPt.Text) - shapeRange.Height;
            }

            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeRange);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(docWin);
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            string vRef;
            string hRef;

            // Only top and bottom are tested here. Anything else, including no checked button,
            // falls back to middle; the horizontal side likewise falls back to center.
            if (IsTop)
                vRef = "top";
            else if (IsBottom)
                vRef = "bottom";
            else
                vRef = "middle";

            if (IsLeft)
                hRef = "left";
            else if (IsRight)
                hRef = "right";
            else
                hRef = "center";

            try
            {
                // The text is parsed in the current culture and formatted with the invariant
                // culture, so the copied text uses a period as the decimal separator whatever the
                // locale. An empty field makes float.Parse throw, which lands in the catch below.
                string x = float.Parse(XPt.Text).ToString(CultureInfo.InvariantCulture);
                string y = float.Parse(YPt.Text).ToString(CultureInfo.InvariantCulture);
                string w = float.Parse(WidthPt.Text).ToString(CultureInfo.InvariantCulture);
                string h = float.Parse(HeightPt.Text).ToString(CultureInfo.InvariantCulture);

                // Produces, for example, left="100" top="20" width="50" height="30". The clipboard
                // can be held by another process; that failure and an empty field are reported
                // instead of thrown.
                Clipboard.SetText(string.Format("{4}=\"{0}\" {5}=\"{1}\" width=\"{2}\" height=\"{3}\"", x, y, w, h, hRef, vRef));
                // Only this full copy reports success; CopyValue reports failures only.
                UiHelpers.ShowInformation(resources.GetString("CopyButton_Success"), FormLocation.NearCursor, false);
            }
            catch
            {
                UiHelpers.ShowError(resources.GetString("CopyButton_Error"), FormLocation.NearCursor);
            }
        }

        /// <summary>
        /// The same pattern repeats for all twelve unit fields. Raise the flag, convert this
        /// field's text into the other two units of its row, then lower the flag. The sibling
        /// assignments raise their own handlers, which return at once because the flag is set.
        /// </summary>
        private void XPt_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (XPt.Text.Length > 0)
            {
                XCm.EditValue = PowerPointHelpers.PointsToCentimeters(float.Parse(XPt.Text));
                XIn.EditValue = PowerPointHelpers.PointsToInches(float.Parse(XPt.Text));
            }
            else
            {
                // Clearing a field sets its two siblings to zero but leaves the cleared field
                // empty. If the point field itself was cleared, Apply skips it and the property
                // keeps its value. If a centimetre or inch field was cleared, the point field
                // becomes 0 and Apply uses that 0.
                XCm.EditValue = 0;
                XIn.EditValue = 0;
            }

            updating = false;
        }

        private void XCm_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (XCm.Text.Length > 0)
            {
                // Both other units are computed from the same parsed centimetre value, not from
                // the freshly computed point value. A rounding step in one conversion therefore
                // does not feed into the other.
                XPt.EditValue = PowerPointHelpers.CentimetersToPoints(float.Parse(XCm.Text));
                XIn.EditValue = PowerPointHelpers.CentimetersToInches(float.Parse(XCm.Text));
            }
            else
            {
                XPt.EditValue = 0;
                XIn.EditValue = 0;
            }

            updating = false;
        }

        private void XIn_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (XIn.Text.Length > 0)
            {
                XPt.EditValue = PowerPointHelpers.InchesToPoints(float.Parse(XIn.Text));
                XCm.EditValue = PowerPointHelpers.InchesToCentimeters(float.Parse(XIn.Text));
            }
            else
            {
                XPt.EditValue = 0;
                XCm.EditValue = 0;
            }

            updating = false;
        }

        /// <summary>
        /// The Y row mirrors the X row, including the negative range the designer allows for these
        /// fields.
        /// </summary>
        private void YPt_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (YPt.Text.Length > 0)
            {
                YCm.EditValue = PowerPointHelpers.PointsToCentimeters(float.Parse(YPt.Text));
                YIn.EditValue = PowerPointHelpers.PointsToInches(float.Parse(YPt.Text));
            }
            else
            {
                YCm.EditValue = 0;
                YIn.EditValue = 0;
            }

            updating = false;
        }

        private void YCm_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (YCm.Text.Length > 0)
            {
                YPt.EditValue = PowerPointHelpers.CentimetersToPoints(float.Parse(YCm.Text));
                YIn.EditValue = PowerPointHelpers.CentimetersToInches(float.Parse(YCm.Text));
            }
            else
            {
                YPt.EditValue = 0;
                YIn.EditValue = 0;
            }

            updating = false;
        }

        private void YIn_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (YIn.Text.Length > 0)
            {
                YPt.EditValue = PowerPointHelpers.InchesToPoints(float.Parse(YIn.Text));
                YCm.EditValue = PowerPointHelpers.InchesToCentimeters(float.Parse(YIn.Text));
            }
            else
            {
                YPt.EditValue = 0;
                YCm.EditValue = 0;
            }

            updating = false;
        }

        /// <summary>
        /// The width and height fields have no negative minimum in the designer, unlike the X and Y
        /// fields, but they convert in the same way.
        /// </summary>
        private void WidthPt_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (WidthPt.Text.Length > 0)
            {
                WidthCm.EditValue = PowerPointHelpers.PointsToCentimeters(float.Parse(WidthPt.Text));
                WidthIn.EditValue = PowerPointHelpers.PointsToInches(float.Parse(WidthPt.Text));
            }
            else
            {
                WidthCm.EditValue = 0;
                WidthIn.EditValue = 0;
            }

            updating = false;
        }

        private void WidthCm_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (WidthCm.Text.Length > 0)
            {
                WidthPt.EditValue = PowerPointHelpers.CentimetersToPoints(float.Parse(WidthCm.Text));
                WidthIn.EditValue = PowerPointHelpers.CentimetersToInches(float.Parse(WidthCm.Text));
            }
            else
            {
                WidthPt.EditValue = 0;
                WidthIn.EditValue = 0;
            }

            updating = false;
        }

        private void WidthIn_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (WidthIn.Text.Length > 0)
            {
                WidthPt.EditValue = PowerPointHelpers.InchesToPoints(float.Parse(WidthIn.Text));
                WidthCm.EditValue = PowerPointHelpers.InchesToCentimeters(float.Parse(WidthIn.Text));
            }
            else
            {
                WidthPt.EditValue = 0;
                WidthCm.EditValue = 0;
            }

            updating = false;
        }

        private void HeightPt_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (HeightPt.Text.Length > 0)
            {
                HeightCm.EditValue = PowerPointHelpers.PointsToCentimeters(float.Parse(HeightPt.Text));
                HeightIn.EditValue = PowerPointHelpers.PointsToInches(float.Parse(HeightPt.Text));
            }
            else
            {
                HeightCm.EditValue = 0;
                HeightIn.EditValue = 0;
            }

            updating = false;
        }

        private void HeightCm_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (HeightCm.Text.Length > 0)
            {
                HeightPt.EditValue = PowerPointHelpers.CentimetersToPoints(float.Parse(HeightCm.Text));
                HeightIn.EditValue = PowerPointHelpers.CentimetersToInches(float.Parse(HeightCm.Text));
            }
            else
            {
                HeightPt.EditValue = 0;
                HeightIn.EditValue = 0;
            }

            updating = false;
        }

        private void HeightIn_EditValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            updating = true;

            if (HeightIn.Text.Length > 0)
            {
                HeightPt.EditValue = PowerPointHelpers.InchesToPoints(float.Parse(HeightIn.Text));
                HeightCm.EditValue = PowerPointHelpers.InchesToCentimeters(float.Parse(HeightIn.Text));
            }
            else
            {
                HeightPt.EditValue = 0;
                HeightCm.EditValue = 0;
            }

            updating = false;
        }

        /// <summary>
        /// Shared by the twelve small copy buttons; it takes any control and uses only its Text.
        /// The value goes through float, so a culture-specific decimal comma becomes a period.
        /// Empty text or a clipboard held by another process shows the error message instead.
        /// </summary>
        private void CopyValue(Control edit)
        {
            try
            {
                string s = float.Parse(edit.Text).ToString(CultureInfo.InvariantCulture);
                Clipboard.SetText(s);
            }
            catch
            {
                UiHelpers.ShowError(resources.GetString("CopyButton_Error"), FormLocation.NearCursor);
            }
        }

        /// <summary>
        /// Each of the twelve click handlers passes the field of its own row and unit. Each button
        /// sits in the table column to the right of the field it copies.
        /// </summary>
        private void XPtCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(XPt);
        }

        private void YPtCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(YPt);
        }

        private void WidthPtCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(WidthPt);
        }

        private void HeightPtCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(HeightPt);
        }

        private void XCmCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(XCm);
        }

        private void YCmCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(YCm);
        }

        private void WidthCmCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(WidthCm);
        }

        private void HeightCmCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(HeightCm);
        }

        private void XInCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(XIn);
        }

        private void YInCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(YIn);
        }

        private void WidthInCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(WidthIn);
        }

        private void HeightInCopyButton_Click(object sender, EventArgs e)
        {
            CopyValue(HeightIn);
        }
    }
}
