/*
 * Builds an XML format preset from the first shape in the current PowerPoint selection, and either
 * stores it in the user's formats file or hands it back to the caller. The constructor picks the
 * mode. With a document, the dialog shows name and group boxes and lists the file's groups when
 * shown; on OK it validates the input and calls AddFormat, which files the GetFormat element under
 * a group and saves the whole file. Without one, the name and group row is hidden, and OK puts the
 * GetFormat result in AdvancedFormat and hides the dialog. GetFormat writes one child element per
 * property family and reads only the properties whose check boxes are ticked. The checks sit in a
 * seven-row grid whose first column holds a tri-state summary for the row, and one overall check
 * summarises those seven; UpdateAllChecks keeps the summaries in step, and the summary handlers
 * push a click down to the checks below them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using telteZo.Helpers;
using telteZo.Resources;

using PPT = Microsoft.Office.Interop.PowerPoint;

#pragma warning disable IDE1006
#pragma warning disable RCS1110

namespace telteZo.Modules.FormatWizard
{
    using Core = Microsoft.Office.Core;
    public partial class AddToMyFormatsForm : XtraForm
    {
        /// <summary>
        /// Combo box entry for an existing group read from the formats file. ToString returns Name,
        /// so the list shows the group name, while Id is kept so AddFormat can find the group
        /// element again.
        /// </summary>
        private class GroupItem
        {
            public string Id { get; private set; }
            public string Name { get; private set; }

            /// <summary>
            /// Takes the name first and the id second, the reverse of the property order above.
            /// </summary>
            public GroupItem(string name, string id)
            {
                Id = id;
                Name = name;
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Shared by every instance. All captions, titles, warnings and the no-group entry are
        /// looked up through it by key.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.FormatWizard.AddToMyFormatsForm));

        /// <summary>
        /// Loaded again from FormatWizard.MyFormatsXmlPath when the dialog is shown, so it replaces
        /// whatever document the constructor received, unless that load fails.
        /// </summary>
        private SafeXmlDocument xMyFormats;

        /// <summary>
        /// True only when the parameterless constructor ran. It makes the Shown handler skip the
        /// group list and makes OK return the format instead of saving it, so xMyFormats is not
        /// used in that mode.
        /// </summary>
        private bool advancedFormatPainter;

        /// <summary>
        /// Set by OK in the mode without a document. The element belongs to a fresh document made
        /// in GetFormat, not to any formats file, and it stays null if the dialog is cancelled.
        /// </summary>
        public XmlElement AdvancedFormat;

        /// <summary>
        /// Setup shared by both constructors. It builds the designer controls, swaps the designer
        /// captions for resource strings, and only then sizes the controls, because CalcBestSize
        /// measures the current caption; measuring first would keep widths fitted to the designer
        /// text.
        /// </summary>
        private void Initialize()
        {
            InitializeComponent();

            // set the logo
            Logo.Image = UiHelpers.GetLogo(Handle);

            // load captions from embedded resources
            NameLabel.Text = resources.GetString("NameLabel_Text");
            GroupLabel.Text = resources.GetString("GroupLabel_Text");
            AllPositionCheck.Text = resources.GetString("PositionLabel_Text");
            AllSizeCheck.Text = resources.GetString("SizeLabel_Text");
            AllShapeCheck.Text = resources.GetString("ShapeLabel_Text");
            AllFormatCheck.Text = resources.GetString("FormatLabel_Text");
            AllTextBoxCheck.Text = resources.GetString("TextBoxLabel_Text");
            AllParagraphCheck.Text = resources.GetString("ParagraphLabel_Text");
            AllFontCheck.Text = resources.GetString("FontLabel_Text");
            LeftCheck.Text = resources.GetString("LeftCheck_Text");
            CenterCheck.Text = resources.GetString("CenterCheck_Text");
            RightCheck.Text = resources.GetString("RightCheck_Text");
            TopCheck.Text = resources.GetString("TopCheck_Text");
            MiddleCheck.Text = resources.GetString("MiddleCheck_Text");
            BottomCheck.Text = resources.GetString("BottomCheck_Text");
            WidthCheck.Text = resources.GetString("WidthCheck_Text");
            HeightCheck.Text = resources.GetString("HeightCheck_Text");
            ShapeCheck.Text = resources.GetString("ShapeCheck_Text");
            AdjustmentCheck.Text = resources.GetString("AdjustmentCheck_Text");
            RotationCheck.Text = resources.GetString("RotationCheck_Text");
            FlipCheck.Text = resources.GetString("FlipCheck_Text");
            LineCheck.Text = resources.GetString("LineCheck_Text");
            FillCheck.Text = resources.GetString("FillCheck_Text");
            HorizontalAnchorCheck.Text = resources.GetString("HorizontalAnchorCheck_Text");
            VerticalAnchorCheck.Text = resources.GetString("VerticalAnchorCheck_Text");
            OrientationCheck.Text = resources.GetString("OrientationCheck_Text");
            WordWrapCheck.Text = resources.GetString("WordWrapCheck_Text");
            AutoSizeCheck.Text = resources.GetString("AutoSizeCheck_Text");
            MarginsCheck.Text = resources.GetString("MarginsCheck_Text");
            AlignmentCheck.Text = resources.GetString("AlignmentCheck_Text");
            LineSpacingCheck.Text = resources.GetString("LineSpacingCheck_Text");
            BulletFormatCheck.Text = resources.GetString("BulletFormatCheck_Text");
            FontNameCheck.Text = resources.GetString("FontNameCheck_Text");
            FontSizeCheck.Text = resources.GetString("FontSizeCheck_Text");
            FontStyleCheck.Text = resources.GetString("FontStyleCheck_Text");
            FontColorCheck.Text = resources.GetString("FontColorCheck_Text");
            FontSpacingCheck.Text = resources.GetString("FontSpacingCheck_Text");
            AllCheck.Text = resources.GetString("AllCheck_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // adjust control dimensions depending on text length
            AllPositionCheck.Width = AllPositionCheck.CalcBestSize().Width;
            AllSizeCheck.Width = AllSizeCheck.CalcBestSize().Width;
            AllShapeCheck.Width = AllShapeCheck.CalcBestSize().Width;
            AllFormatCheck.Width = AllFormatCheck.CalcBestSize().Width;
            AllTextBoxCheck.Width = AllTextBoxCheck.CalcBestSize().Width;
            AllParagraphCheck.Width = AllParagraphCheck.CalcBestSize().Width;
            AllFontCheck.Width = AllFontCheck.CalcBestSize().Width;
            XCheck.Width = XCheck.CalcBestSize().Width;
            LeftCheck.Width = LeftCheck.CalcBestSize().Width;
            CenterCheck.Width = CenterCheck.CalcBestSize().Width;
            RightCheck.Width = RightCheck.CalcBestSize().Width;
            YCheck.Width = YCheck.CalcBestSize().Width;
            TopCheck.Width = TopCheck.CalcBestSize().Width;
            MiddleCheck.Width = MiddleCheck.CalcBestSize().Width;
            BottomCheck.Width = BottomCheck.CalcBestSize().Width;
            // Each of the four position columns is as wide as the wider of its two checks plus
            // that check's left margin. For example, with X 20 and Y 21 wide and 10-pixel margins,
            // the first column counts 31; the four column values add up to the panel width.
            PositionPanel.Width = Math.Max(XCheck.Width + XCheck.Margin.Left, YCheck.Width + YCheck.Margin.Left) +
                Math.Max(LeftCheck.Width + LeftCheck.Margin.Left, TopCheck.Width + TopCheck.Margin.Left) +
                Math.Max(CenterCheck.Width + CenterCheck.Margin.Left, MiddleCheck.Width + MiddleCheck.Margin.Left) +
                Math.Max(RightCheck.Width + RightCheck.Margin.Left, BottomCheck.Width + BottomCheck.Margin.Left);
            WidthCheck.Width = WidthCheck.CalcBestSize().Width;
            HeightCheck.Width = HeightCheck.CalcBestSize().Width;
            ShapeCheck.Width = ShapeCheck.CalcBestSize().Width;
            AdjustmentCheck.Width = AdjustmentCheck.CalcBestSize().Width;
            RotationCheck.Width = RotationCheck.CalcBestSize().Width;
            LineCheck.Width = LineCheck.CalcBestSize().Width;
            FillCheck.Width = FillCheck.CalcBestSize().Width;
            HorizontalAnchorCheck.Width = HorizontalAnchorCheck.CalcBestSize().Width;
            VerticalAnchorCheck.Width = VerticalAnchorCheck.CalcBestSize().Width;
            OrientationCheck.Width = OrientationCheck.CalcBestSize().Width;
            WordWrapCheck.Width = WordWrapCheck.CalcBestSize().Width;
            AutoSizeCheck.Width = AutoSizeCheck.CalcBestSize().Width;
            MarginsCheck.Width = MarginsCheck.CalcBestSize().Width;
            // Margins are not added per check here; the constant 30 matches three columns of
            // 10-pixel left margins as set in the designer.
            TextBoxPanel.Width = Math.Max(HorizontalAnchorCheck.Width, WordWrapCheck.Width) + Math.Max(VerticalAnchorCheck.Width, AutoSizeCheck.Width) +
                Math.Max(OrientationCheck.Width, MarginsCheck.Width) + 30;
            AlignmentCheck.Width = AlignmentCheck.CalcBestSize().Width;
            BulletFormatCheck.Width = BulletFormatCheck.CalcBestSize().Width;
            LineSpacingCheck.Width = LineSpacingCheck.CalcBestSize().Width;
            FontNameCheck.Width = FontNameCheck.CalcBestSize().Width;
            FontSizeCheck.Width = FontSizeCheck.CalcBestSize().Width;
            FontStyleCheck.Width = FontStyleCheck.CalcBestSize().Width;
            FontColorCheck.Width = FontColorCheck.CalcBestSize().Width;
            FontSpacingCheck.Width = FontSpacingCheck.CalcBestSize().Width;
            AllCheck.Width = AllCheck.CalcBestSize().Width;
            // Buttons get 10 pixels beyond their measured caption size.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
        }

        /// <summary>
        /// Advanced format painter mode. No name, group or formats document is needed, so the name
        /// and group row is hidden and everything below it moves up.
        /// </summary>
        public AddToMyFormatsForm()
        {
            Initialize();

            Text = resources.GetString("Form_Text_AdvancedFormatPainter");
            Heading.Text = resources.GetString("Heading_Text_AdvancedFormatPainter");

            // remove the name and group input boxes
            NameAndGroupPanel.Visible = false;
            // The gap left by the hidden row is the distance from its top to the grid top. With
            // the designer positions that is 86 - 44 = 42, so the grid moves to 44, the button row
            // from 366 to 324, the All check from 368 to 326, and the form shrinks by 42.
            int d = PropertiesPanel.Top - NameAndGroupPanel.Top;
            PropertiesPanel.Top -= d;
            ButtonPanel.Top -= d;
            AllCheck.Top -= d;
            Height -= d;

            advancedFormatPainter = true;
        }

        /// <summary>
        /// Add to My Formats mode. The document passed in is only a fallback: the Shown handler
        /// replaces it with a fresh load of the formats file when that load succeeds.
        /// </summary>
        public AddToMyFormatsForm(SafeXmlDocument xMyTexts)
        {
            Initialize();

            Text = resources.GetString("Form_Text_AddToMyFormats");
            Heading.Text = resources.GetString("Heading_Text_AddToMyFormats");

            xMyFormats = xMyTexts;
        }

        // show

        private void AddToMyFormatsForm_Shown(object sender, EventArgs e)
        {
            // Painter mode has no group box to fill.
            if (advancedFormatPainter) return;

            // The no-group entry always sits at index 0, which AddFormat maps to the root element
            // and GroupEdit_Validating falls back to.
            GroupEdit.Properties.Items.Add(resources.GetString("NoGroup"));
            GroupEdit.SelectedIndex = 0;
            // If the file is missing or cannot be read, the error is ignored. Only the "no group"
            // entry is listed, and xMyFormats keeps the document the constructor received.
            try
            {
                SafeXmlDocument xLoaded = new SafeXmlDocument();
                xLoaded.Load(FormatWizard.MyFormatsXmlPath);
                xMyFormats = xLoaded;
                // Only group elements directly under the root named rendavo are listed. Groups
                // with a blank name are skipped, so they cannot be chosen here.
                foreach (XmlElement xGroup in xMyFormats.SelectNodes("/rendavo/group"))
                {
                    string name = xGroup.GetAttributeInCurrentCulture("name");
                    string id = xGroup.GetAttribute("id");
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        // A group without an id gets a new GUID written into the loaded document
                        // so AddFormat can find it by id. The change reaches the file only if
                        // AddFormat saves.
                        if (string.IsNullOrWhiteSpace(id))
                        {
                            id = Guid.NewGuid().ToString();
                            xGroup.SetAttribute("id", id);
                        }
                        GroupEdit.Properties.Items.Add(new GroupItem(name, id));
                    }
                }
            }
            catch
            {
                // ignore
            }

            // Focus goes to the name box, the first field the user must fill.
            NameEdit.Focus();
        }

        // buttons

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // The button also carries DialogResult Cancel and is the form's CancelButton, so
            // Escape ends the dialog the same way.
            Close();
        }

        /// <summary>
        /// Both modes finish here. In painter mode the format is built in a fresh document and the
        /// dialog is hidden rather than closed, so the caller can still read AdvancedFormat.
        /// Otherwise name and group are checked first; a warning near the cursor leaves the dialog
        /// open, and only valid input is saved and closes it.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (advancedFormatPainter)
            {
                AdvancedFormat = GetFormat();
                Hide();
                return;
            }

            // The trimmed name is written back into the box, so AddFormat stores it without
            // surrounding spaces, and a name of only spaces counts as empty.
            NameEdit.Text = NameEdit.Text.Trim();
            if (NameEdit.Text.Length == 0)
            {
                UiHelpers.ShowWarning(resources.GetString("EmptyNameWarning"), FormLocation.NearCursor);
                return;
            }

            // GroupEdit_Validating turns blank group text into the no-group entry when it runs;
            // this check stops the save if blank text still gets this far.
            if (string.IsNullOrWhiteSpace(GroupEdit.Text))
            {
                UiHelpers.ShowWarning(resources.GetString("NoGroupWarning"), FormLocation.NearCursor);
                return;
            }

            // If GetFormat or the save inside AddFormat throws, Close is skipped and the dialog
            // stays open.
            AddFormat();

            Close();
        }

        // format data

        private void AddFormat()
        {
            // Picks the parent element. Index 0 means the root, a selected GroupItem means the
            // existing group with that id, and any other text means a group typed by the user,
            // which is created on the spot.
            XmlElement xGroup;

            if (GroupEdit.SelectedIndex == 0)
            {
                // default group
                xGroup = xMyFormats.DocumentElement;
            }
            else if (GroupEdit.SelectedItem is GroupItem)
            {
                // existing group
                GroupItem group = (GroupItem)GroupEdit.SelectedItem;
                // The id came from this same document in the Shown handler, either read or freshly
                // assigned, so the lookup finds that element.
                xGroup = (XmlElement)xMyFormats.SelectSingleNode(String.Format("/rendavo/group[@id='{0}']", group.Id));
            }
            else
            {
                // new group
                xGroup = xMyFormats.CreateElement("group");
                // The new group gets the trimmed typed name and a fresh GUID, and is appended to
                // the root before the format is added to it.
                xGroup.SetAttributeInCurrentCulture("name", GroupEdit.Text.Trim());
                xGroup.SetAttribute("id", Guid.NewGuid().ToString());
                xMyFormats.DocumentElement.AppendChild(xGroup);
            }

            // Every saved format gets its own GUID as id, next to the name from the box.
            string formatId = Guid.NewGuid().ToString();
            // Passing xMyFormats makes the element belong to that document; XmlNode.AppendChild
            // rejects a node owned by another document.
            XmlElement xFormat = GetFormat(xMyFormats);
            xFormat.SetAttributeInCurrentCulture("name", NameEdit.Text);
            xFormat.SetAttribute("id", formatId);
            xGroup.AppendChild(xFormat);

            // save to file
            xMyFormats.Save(FormatWizard.MyFormatsXmlPath);
        }

        /// <summary>
        /// Builds one preset element from the active window's selection. Each property family
        /// becomes a child element only when at least one of its checks is ticked. Line and fill
        /// are wrapped so that a COM failure is logged and only that family is left out. Text
        /// properties are read only when the shape has a text frame holding at least one character.
        /// </summary>
        private XmlElement GetFormat(SafeXmlDocument xMyFormats = null)
        {
            // Painter mode passes nothing, so the element is created in a throwaway document.
            if (xMyFormats == null) xMyFormats = new SafeXmlDocument();
            XmlElement xFormat = xMyFormats.CreateElement("preset");

            PPT.DocumentWindow window = PowerPointHelpers.PptApp.ActiveWindow;
            PPT.Selection sel = window.Selection;
            // ShapeRange is 1-based, so this is the first selected shape; any other selected
            // shapes are ignored.
            PPT.Shape shape = sel.ShapeRange[1];

            // All shape geometry checks write into one position element. It is added whenever any
            // of them is ticked, even if none yields an attribute, for example X ticked with no
            // edge chosen.
            if (XCheck.Checked || YCheck.Checked || WidthCheck.Checked || HeightCheck.Checked ||
                ShapeCheck.Checked || AdjustmentCheck.Checked || RotationCheck.Checked || FlipCheck.Checked)
            {
                // shape properties
                XmlElement xPosition = xMyFormats.CreateElement("position");
                xFormat.AppendChild(xPosition);
                if (XCheck.Checked)
                {
                    // The click handlers below keep at most one of the three checked. For Left 100
                    // and Width 200, center is 100 + 0.5 × 200 = 200 and right is 300. Invariant
                    // culture keeps the decimal point the same on every locale.
                    if (LeftCheck.Checked) xPosition.SetAttribute("left", shape.Left.ToString(CultureInfo.InvariantCulture));
                    if (CenterCheck.Checked) xPosition.SetAttribute("center", (shape.Left + 0.5 * shape.Width).ToString(CultureInfo.InvariantCulture));
                    if (RightCheck.Checked) xPosition.SetAttribute("right", (shape.Left + shape.Width).ToString(CultureInfo.InvariantCulture));
                }
                if (YCheck.Checked)
                {
                    // The vertical edge works the same way: Top 50 and Height 40 give middle 70
                    // and bottom 90.
                    if (TopCheck.Checked) xPosition.SetAttribute("top", shape.Top.ToString(CultureInfo.InvariantCulture));
                    if (MiddleCheck.Checked) xPosition.SetAttribute("middle", (shape.Top + 0.5 * shape.Height).ToString(CultureInfo.InvariantCulture));
                    if (BottomCheck.Checked) xPosition.SetAttribute("bottom", (shape.Top + shape.Height).ToString(CultureInfo.InvariantCulture));
                }
                if (WidthCheck.Checked) xPosition.SetAttribute("width", shape.Width.ToString(CultureInfo.InvariantCulture));
                if (HeightCheck.Checked) xPosition.SetAttribute("height", shape.Height.ToString(CultureInfo.InvariantCulture));
                if (ShapeCheck.Checked)
                {
                    // A shape with no built-in type is stored with the rectangle type, so the
                    // saved value is a built-in autoshape number in both branches.
                    if (shape.AutoShapeType == Core.MsoAutoShapeType.msoShapeNotPrimitive)
                    {
                        // custom shape, saved as a rectangle
                        xPosition.SetAttribute("autoshape", Convert.ToInt32(Core.MsoAutoShapeType.msoShapeRectangle).ToString());
                    }
                    else
                    {
                        // built-in shape
                        xPosition.SetAttribute("autoshape", Convert.ToInt32(shape.AutoShapeType).ToString());
                    }
                }
                if (AdjustmentCheck.Checked)
                {
                    // If reading the adjustments throws, the empty catch leaves n at 0 and no
                    // attribute is written.
                    PPT.Adjustments adjustments = null;
                    int n = 0;
                    try
                    {
                        adjustments = shape.Adjustments;
                        n = adjustments.Count;
                    }
                    catch { }
                    if (n > 0)
                    {
                        // save nonempty adjustment lists only
                        StringBuilder sb = new StringBuilder();
                        // Adjustment values are 1-based and joined with semicolons; two values
                        // 0.25 and 0.5 give "0.25;0.5".
                        for (int i = 1; i <= n; i++)
                        {
                            sb.Append(adjustments[i].ToString(CultureInfo.InvariantCulture));
                            if (i < n) sb.Append(";");
                        }
                        if (sb.Length > 0)
                        {
                            // save nonempty adjustment lists only
                            xPosition.SetAttribute("adjustments", sb.ToString());
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(adjustments);
                    }
                }
                if (RotationCheck.Checked) xPosition.SetAttribute("rotation", shape.Rotation.ToString(CultureInfo.InvariantCulture));
                // Flips are recorded only when set, as "1"; a missing attribute means not flipped.
                if (FlipCheck.Checked && shape.HorizontalFlip == Core.MsoTriState.msoTrue) xPosition.SetAttribute("horizontalFlip", "1");
                if (FlipCheck.Checked && shape.VerticalFlip == Core.MsoTriState.msoTrue) xPosition.SetAttribute("verticalFlip", "1");
            }

            // The line element is appended only after all its reads succeed, so any failure drops
            // the whole element and only logs the error.
            if (LineCheck.Checked)
            {
                PPT.LineFormat line = null;
                PPT.ColorFormat color = null;
                try
                {
                    line = shape.Line;
                    XmlElement xLine = xMyFormats.CreateElement("line");
                    // Visibility is always written; weight, style, dash style, color and
                    // transparency are written only for a visible line.
                    xLine.SetAttribute("visible", (line.Visible == Core.MsoTriState.msoTrue) ? "1" : "0");
                    if (line.Visible == Core.MsoTriState.msoTrue)
                    {
                        xLine.SetAttribute("weight", line.Weight.ToString(CultureInfo.InvariantCulture));
                        if (line.Style != Core.MsoLineStyle.msoLineStyleMixed)
                            // save line style if all lines in the group have the same style
                            xLine.SetAttribute("style", ((int)line.Style).ToString());
                        // Dash style has its own try, so this one COM error skips only the dash
                        // style; any other exception goes to the outer catch and drops the line
                        // element.
                        try
                        {
                            if (line.DashStyle != Core.MsoLineDashStyle.msoLineDashStyleMixed)
                            {
                                // save dash style if all lines in the group have the same dash style
                                xLine.SetAttribute("dashStyle", ((int)line.DashStyle).ToString());
                            }
                        }
                        catch (System.Runtime.InteropServices.COMException ex) when (ex.ErrorCode == -2147467259)
                        {
                            // reading the dash style may fail with an unspecified error
                        }
                        color = line.ForeColor;
                        string s = ColorHelpers.ToXml(color);
                        // A null result from ColorHelpers.ToXml writes no color attribute.
                        if (s != null) xLine.SetAttribute("foreColor", s);
                        // Transparency is written only above 0, so an opaque line has no
                        // attribute.
                        if (line.Transparency > 0.0f) xLine.SetAttribute("transparency", line.Transparency.ToString(CultureInfo.InvariantCulture));
                    }
                    xFormat.AppendChild(xLine);
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    // Released in finally so the COM references are freed even when a read above
                    // throws.
                    if (color != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
                    if (line != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(line);
                }
            }

            // Fill follows the line's pattern: visibility always, color and transparency only when
            // visible, and the element is added only if every read succeeds.
            if (FillCheck.Checked)
            {
                PPT.FillFormat fill = null;
                PPT.ColorFormat color = null;
                try
                {
                    // shape fill
                    fill = shape.Fill;
                    XmlElement xFill = xMyFormats.CreateElement("fill");
                    xFill.SetAttribute("visible", (fill.Visible == Core.MsoTriState.msoTrue) ? "1" : "0");
                    if (fill.Visible == Core.MsoTriState.msoTrue)
                    {
                        color = fill.ForeColor;
                        string s = ColorHelpers.ToXml(color);
                        if (s != null) xFill.SetAttribute("foreColor", s);
                        if (fill.Transparency > 0.0f) xFill.SetAttribute("transparency", fill.Transparency.ToString(CultureInfo.InvariantCulture));
                    }
                    xFormat.AppendChild(xFill);
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (color != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
                    if (fill != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(fill);
                }
            }

            // Text checks are ignored for shapes without a text frame and, below, for frames with
            // empty text, so such shapes get no textframe, paragraph, bullet or font element.
            if (shape.HasTextFrame == Core.MsoTriState.msoTrue)
            {
                PPT.TextFrame2 textFrame = shape.TextFrame2;
                Core.TextRange2 textRange = textFrame.TextRange;

                // text frame formatting
                if (textRange.Length > 0)
                {
                    // Font properties are taken from the first character only.
                    Core.TextRange2 rFirstChar = textRange.Characters[1];
                    Core.Font2 fChar = rFirstChar.Font;

                    if (HorizontalAnchorCheck.Checked || VerticalAnchorCheck.Checked || OrientationCheck.Checked ||
                        WordWrapCheck.Checked || AutoSizeCheck.Checked || MarginsCheck.Checked)
                    {
                        XmlElement xTextFrame = xMyFormats.CreateElement("textframe");
                        xFormat.AppendChild(xTextFrame);
                        // Mixed values are skipped attribute by attribute, so the element can stay
                        // empty.
                        if (HorizontalAnchorCheck.Checked && textFrame.HorizontalAnchor != Core.MsoHorizontalAnchor.msoHorizontalAnchorMixed)
                            xTextFrame.SetAttribute("horizontalAnchor", ((int)textFrame.HorizontalAnchor).ToString());
                        if (VerticalAnchorCheck.Checked && textFrame.VerticalAnchor != Core.MsoVerticalAnchor.msoVerticalAnchorMixed)
                            xTextFrame.SetAttribute("verticalAnchor", ((int)textFrame.VerticalAnchor).ToString());
                        if (OrientationCheck.Checked && textFrame.Orientation != Core.MsoTextOrientation.msoTextOrientationMixed)
                            xTextFrame.SetAttribute("orientation", ((int)textFrame.Orientation).ToString());
                        // Word wrap is written only for a definite true or false state.
                        if (WordWrapCheck.Checked && (textFrame.WordWrap == Core.MsoTriState.msoTrue || textFrame.WordWrap == Core.MsoTriState.msoFalse))
                            xTextFrame.SetAttribute("wordWrap", (textFrame.WordWrap == Core.MsoTriState.msoTrue) ? "1" : "0");
                        if (AutoSizeCheck.Checked && textFrame.AutoSize != Core.MsoAutoSize.msoAutoSizeMixed)
                            xTextFrame.SetAttribute("autoSize", ((int)textFrame.AutoSize).ToString());
                        // All four margins are written together.
                        if (MarginsCheck.Checked)
                        {
                            xTextFrame.SetAttribute("marginLeft", textFrame.MarginLeft.ToString(CultureInfo.InvariantCulture));
                            xTextFrame.SetAttribute("marginRight", textFrame.MarginRight.ToString(CultureInfo.InvariantCulture));
                            xTextFrame.SetAttribute("marginTop", textFrame.MarginTop.ToString(CultureInfo.InvariantCulture));
                            xTextFrame.SetAttribute("marginBottom", textFrame.MarginBottom.ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    // Paragraph settings come from the whole text range. The element is added even
                    // when mixed or undefined values leave it without attributes.
                    if (AlignmentCheck.Checked || LineSpacingCheck.Checked)
                    {
                        XmlElement xParagraph = xMyFormats.CreateElement("paragraphformat");
                        xFormat.AppendChild(xParagraph);
                        Core.ParagraphFormat2 paragraphFormat = textRange.ParagraphFormat;
                        if (AlignmentCheck.Checked && paragraphFormat.Alignment != Core.MsoParagraphAlignment.msoAlignMixed)
                            xParagraph.SetAttribute("alignment", ((int)textRange.ParagraphFormat.Alignment).ToString());
                        if (LineSpacingCheck.Checked)
                        {
                            // Line spacing is saved only when all three line rules are definite
                            // true or false; then all six values go in together, otherwise none of
                            // them.
                            if (paragraphFormat.LineRuleBefore == Core.MsoTriState.msoTrue || paragraphFormat.LineRuleBefore == Core.MsoTriState.msoFalse)
                            {
                                if (paragraphFormat.LineRuleWithin == Core.MsoTriState.msoTrue || paragraphFormat.LineRuleWithin == Core.MsoTriState.msoFalse)
                                {
                                    if (paragraphFormat.LineRuleAfter == Core.MsoTriState.msoTrue || paragraphFormat.LineRuleAfter == Core.MsoTriState.msoFalse)
                                    {
                                        xParagraph.SetAttribute("lineRuleBefore", (paragraphFormat.LineRuleBefore == Core.MsoTriState.msoTrue) ? "1" : "0");
                                        xParagraph.SetAttribute("lineRuleWithin", (paragraphFormat.LineRuleWithin == Core.MsoTriState.msoTrue) ? "1" : "0");
                                        xParagraph.SetAttribute("lineRuleAfter", (paragraphFormat.LineRuleAfter == Core.MsoTriState.msoTrue) ? "1" : "0");
                                        xParagraph.SetAttribute("spaceBefore", paragraphFormat.SpaceBefore.ToString(CultureInfo.InvariantCulture));
                                        xParagraph.SetAttribute("spaceWithin", paragraphFormat.SpaceWithin.ToString(CultureInfo.InvariantCulture));
                                        xParagraph.SetAttribute("spaceAfter", paragraphFormat.SpaceAfter.ToString(CultureInfo.InvariantCulture));
                                    }
                                }
                            }
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(paragraphFormat);
                    }

                    if (BulletFormatCheck.Checked)
                    {
                        // paragraph format bullet settings
                        XmlElement xBulletFormat = xMyFormats.CreateElement("bulletformat");
                        xFormat.AppendChild(xBulletFormat);

                        // Each paragraph kind has one slot per indent level, at index level - 1,
                        // so levels 1 to 9 fit. The reference arrays keep the LeftIndent of the
                        // paragraph first recorded at each level, and deeper levels are measured
                        // against it.
                        XmlElement[] xBullet = new XmlElement[9];
                        XmlElement[] xNumbering = new XmlElement[9];
                        XmlElement[] xText = new XmlElement[9];
                        float[] referenceLinearLeft = new float[9];
                        float[] referenceUnnumberedLeft = new float[9];
                        float[] referenceNumberedLeft = new float[9];

                        // The paragraph count is read through COM again on each pass; paragraphs
                        // are addressed 1-based.
                        for (int i = 1; i <= textRange.Paragraphs[-1, -1].Count; i++)
                        {
                            Core.TextRange2 rParagraph = textRange.Paragraphs[i, -1];
                            Core.ParagraphFormat2 paragraphFormat = rParagraph.ParagraphFormat;
                            Core.BulletFormat2 bulletFormat = paragraphFormat.Bullet;
                            Core.Font2 bulletFont = bulletFormat.Font;

                            int level = paragraphFormat.IndentLevel;
                            float left = paragraphFormat.LeftIndent;

                            Core.TextRange2 rParFirstChar = rParagraph.Characters[1];
                            Core.Font2 fParChar = rParFirstChar.Font;
                            // Indents are divided by this size, taken from the paragraph's first
                            // character, so they are stored relative to the font size.
                            float fontSize = fParChar.Size;

                            // Each paragraph is classed by bullet type, and only the first
                            // paragraph of each kind at each level is recorded.
                            switch (paragraphFormat.Bullet.Type)
                            {
                                case Core.MsoBulletType.msoBulletUnnumbered:
                                {
                                    // unnumbered bullet (bullet style chosen from a set of character bullets)
                                    if (xBullet[level - 1] == null)
                                    {
                                        // save first bullet only
                                        xBullet[level - 1] = xMyFormats.CreateElement("bullet");
                                        referenceUnnumberedLeft[level - 1] = paragraphFormat.LeftIndent;

                                        // The reference is the LeftIndent of the nearest shallower
                                        // level already recorded with an unnumbered bullet, or 0
                                        // if there is none. Only earlier paragraphs count, because
                                        // later ones are not recorded yet.
                                        float referenceLeft = 0.0f;
                                        for (int j = level - 2; j >= 0; j--)
                                        {
                                            if (xBullet[j] != null)
                                            {
                                                referenceLeft = referenceUnnumberedLeft[j];
                                                break;
                                            }
                                        }
                                        // FirstLineIndent is negated so a hanging indent becomes
                                        // positive. For example, with level 1 recorded at
                                        // LeftIndent 18, a level 2 paragraph at LeftIndent 45 with
                                        // FirstLineIndent -18 and font size 18 gives bulletIndent
                                        // (45 - 18 - 18) / 18 = 0.5 and a stored firstLineIndent
                                        // of 1.
                                        float firstLineIndent = -paragraphFormat.FirstLineIndent;
                                        float bulletIndent = (left - referenceLeft - firstLineIndent)/fontSize;
                                        xBullet[level - 1].SetAttribute("bulletIndent", bulletIndent.ToString(CultureInfo.InvariantCulture));
                                        xBullet[level - 1].SetAttribute("firstLineIndent", (firstLineIndent/fontSize).ToString(CultureInfo.InvariantCulture));
                                        xBullet[level - 1].SetAttribute("relativeSize", bulletFormat.RelativeSize.ToString(CultureInfo.InvariantCulture));
                                        xBullet[level - 1].SetAttribute("useTextColor", (bulletFormat.UseTextColor == Core.MsoTriState.msoTrue) ? "1" : "0");
                                        // Bullet color and font are stored only when the bullet
                                        // does not follow the text.
                                        if (bulletFormat.UseTextColor == Core.MsoTriState.msoFalse)
                                        {
                                            Core.ColorFormat color = bulletFont.Fill.ForeColor;
                                            string s = ColorHelpers.ToXml(color);
                                            if (s != null) xBullet[level - 1].SetAttribute("color", s);
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
                                        }
                                        xBullet[level - 1].SetAttribute("useTextFont", (bulletFormat.UseTextFont == Core.MsoTriState.msoTrue) ? "1" : "0");
                                        if (bulletFormat.UseTextFont == Core.MsoTriState.msoFalse)
                                            xBullet[level - 1].SetAttribute("font", bulletFont.Name);
                                        // The bullet's Character value is written in its string
                                        // form.
                                        xBullet[level - 1].SetAttribute("character", bulletFormat.Character.ToString());
                                    }
                                    break;
                                }
                                case Core.MsoBulletType.msoBulletNumbered:
                                {
                                    // numbering
                                    if (xNumbering[level - 1] == null)
                                    {
                                        // save first numbering only
                                        xNumbering[level - 1] = xMyFormats.CreateElement("numbering");
                                        // Numbered paragraphs use their own reference chain, so a
                                        // numbered level is measured only from the nearest
                                        // shallower numbered level.
                                        referenceNumberedLeft[level - 1] = paragraphFormat.LeftIndent;

                                        float referenceLeft = 0.0f;
                                        for (int j = level - 2; j >= 0; j--)
                                        {
                                            if (xNumbering[j] != null)
                                            {
                                                referenceLeft = referenceNumberedLeft[j];
                                                break;
                                            }
                                        }
                                        float firstLineIndent = -paragraphFormat.FirstLineIndent;
                                        float bulletIndent = (left - referenceLeft - firstLineIndent)/fontSize;
                                        xNumbering[level - 1].SetAttribute("bulletIndent", bulletIndent.ToString(CultureInfo.InvariantCulture));
                                        xNumbering[level - 1].SetAttribute("firstLineIndent", (firstLineIndent/fontSize).ToString(CultureInfo.InvariantCulture));
                                        xNumbering[level - 1].SetAttribute("relativeSize", bulletFormat.RelativeSize.ToString(CultureInfo.InvariantCulture));
                                        xNumbering[level - 1].SetAttribute("useTextColor", (bulletFormat.UseTextColor == Core.MsoTriState.msoTrue) ? "1" : "0");
                                        if (bulletFormat.UseTextColor == Core.MsoTriState.msoFalse)
                                        {
                                            Core.ColorFormat color = bulletFont.Fill.ForeColor;
                                            string s = ColorHelpers.ToXml(color);
                                            if (s != null) xNumbering[level - 1].SetAttribute("color", s);
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
                                        }
                                        // save numbering type if all formats in selection have the same type
                                        if (bulletFormat.Style != Core.MsoNumberedBulletStyle.msoBulletStyleMixed)
                                            xNumbering[level - 1].SetAttribute("style", ((int)bulletFormat.Style).ToString());
                                    }
                                    break;
                                }
                                default:
                                {
                                    // Paragraphs without a bullet or numbering get a text element
                                    // that holds only indents.
                                    if (xText[level - 1] == null)
                                    {
                                        // save first text style only
                                        xText[level - 1] = xMyFormats.CreateElement("text");
                                        referenceLinearLeft[level - 1] = paragraphFormat.LeftIndent;

                                        float referenceLeft = 0.0f;
                                        for (int j = level - 2; j >= 0; j--)
                                        {
                                            if (xText[j] != null)
                                            {
                                                referenceLeft = referenceLinearLeft[j];
                                                break;
                                            }
                                        }
                                        float firstLineIndent = -paragraphFormat.FirstLineIndent;
                                        // The left indent is stored relative to the nearest
                                        // shallower text level; LeftIndent 36 over a reference of
                                        // 18 at font size 12 gives 1.5.
                                        left = (left - referenceLeft)/fontSize;
                                        xText[level - 1].SetAttribute("leftIndent", left.ToString(CultureInfo.InvariantCulture));
                                        xText[level - 1].SetAttribute("firstLineIndent", (firstLineIndent/fontSize).ToString(CultureInfo.InvariantCulture));
                                    }
                                    break;
                                }
                            }
                            // Per-paragraph COM objects are released before the next paragraph is
                            // read.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(fParChar);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(rParFirstChar);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(bulletFont);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(bulletFormat);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(paragraphFormat);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(rParagraph);
                        }

                        // Levels are written in ascending order with their 1-based index, so empty
                        // levels are left out but gaps stay visible: data at levels 1 and 3 yields
                        // index 1 and 3. Within a level the order is bullet, numbering, text.
                        for (int level = 0; level < 9; level++)
                        {
                            // create only those bullet levels for which format settings exist, but respect gaps in the level indication
                            if (xBullet[level] != null || xNumbering[level] != null || xText[level] != null)
                            {
                                XmlElement xBulletLevel = xMyFormats.CreateElement("level");
                                xBulletLevel.SetAttribute("index", (level + 1).ToString());
                                xBulletFormat.AppendChild(xBulletLevel);
                                if (xBullet[level] != null) xBulletLevel.AppendChild(xBullet[level]);
                                if (xNumbering[level] != null) xBulletLevel.AppendChild(xNumbering[level]);
                                if (xText[level] != null) xBulletLevel.AppendChild(xText[level]);
                            }
                        }
                    }

                    if (FontNameCheck.Checked || FontSizeCheck.Checked || FontStyleCheck.Checked || FontColorCheck.Checked || FontSpacingCheck.Checked)
                    {
                        // font formatting
                        XmlElement xFont = xMyFormats.CreateElement("font");
                        xFormat.AppendChild(xFont);
                        // Every font attribute describes the first character read above.
                        if (FontNameCheck.Checked) xFont.SetAttribute("name", fChar.Name);
                        if (FontSizeCheck.Checked) xFont.SetAttribute("size", fChar.Size.ToString(CultureInfo.InvariantCulture));
                        if (FontStyleCheck.Checked)
                        {
                            // Any state other than a definite true, mixed included, is stored as
                            // 0.
                            xFont.SetAttribute("bold", (fChar.Bold == Core.MsoTriState.msoTrue) ? "1" : "0");
                            xFont.SetAttribute("italic", (fChar.Italic == Core.MsoTriState.msoTrue) ? "1" : "0");
                            xFont.SetAttribute("underlineStyle", ((int)fChar.UnderlineStyle).ToString());
                        }
                        if (FontColorCheck.Checked) xFont.SetAttribute("color", ColorHelpers.ToXml(fChar.Fill.ForeColor));
                        if (FontSpacingCheck.Checked)
                        {
                            xFont.SetAttribute("spacing", fChar.Spacing.ToString(CultureInfo.InvariantCulture));
                            xFont.SetAttribute("kerning", fChar.Kerning.ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fChar);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rFirstChar);
                }
                // textRange is released whether or not the text was empty.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
            }

            // Released last, after every property read has finished with them.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(sel);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(window);

            return xFormat;
        }

        // position checks

        private void LeftCheck_Click(object sender, EventArgs e)
        {
            // Left, Center and Right are drawn as radios but are separate check edits; clearing
            // the other two on click keeps at most one set. Because this runs on Click, setting
            // Checked from code does not clear the others.
            CenterCheck.Checked = false;
            RightCheck.Checked = false;
        }

        private void CenterCheck_Click(object sender, EventArgs e)
        {
            LeftCheck.Checked = false;
            RightCheck.Checked = false;
        }

        private void RightCheck_Click(object sender, EventArgs e)
        {
            LeftCheck.Checked = false;
            CenterCheck.Checked = false;
        }

        private void TopCheck_Click(object sender, EventArgs e)
        {
            // Same exclusivity for Top, Middle and Bottom.
            MiddleCheck.Checked = false;
            BottomCheck.Checked = false;
        }

        private void MiddleCheck_Click(object sender, EventArgs e)
        {
            TopCheck.Checked = false;
            BottomCheck.Checked = false;
        }

        private void BottomCheck_Click(object sender, EventArgs e)
        {
            TopCheck.Checked = false;
            MiddleCheck.Checked = false;
        }

        private void XCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling keeps the edge checks' state. GetFormat reads them only while X is ticked,
            // so a disabled choice has no effect.
            LeftCheck.Enabled = XCheck.Checked;
            CenterCheck.Enabled = XCheck.Checked;
            RightCheck.Enabled = XCheck.Checked;
            UpdateAllChecks(sender);
        }

        private void YCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Works like the X handler, for the vertical edges.
            TopCheck.Enabled = YCheck.Checked;
            MiddleCheck.Enabled = YCheck.Checked;
            BottomCheck.Enabled = YCheck.Checked;
            UpdateAllChecks(sender);
        }

        // check all

        private void AllChecks_MouseDown(object sender, MouseEventArgs e)
        {
            // The summary checks are read-only, so a click does not toggle them and this handler
            // sets the state itself. Checked turns to Unchecked, and both Unchecked and
            // Indeterminate turn to Checked, so a click never produces Indeterminate; that state
            // only comes from UpdateAllChecks.
            CheckEdit check = sender as CheckEdit;
            switch (check.CheckState)
            {
                case CheckState.Checked:
                    check.CheckState = CheckState.Unchecked;
                    break;
                case CheckState.Unchecked:
                case CheckState.Indeterminate:
                    check.CheckState = CheckState.Checked;
                    break;
            }
        }

        private void Checks_CheckedChanged(object sender, EventArgs e)
        {
            // Every standard check in the grid routes here; X and Y reach UpdateAllChecks through
            // their own handlers.
            UpdateAllChecks(sender);
        }

        private void UpdateAllChecks(object sender)
        {
            // Recomputes the summary for the changed check's row, then the overall summary from
            // the seven row summaries.
            CheckEdit check = (CheckEdit)sender;

            // update respective 'check all' check edit first
            int row = (check.Parent == PropertiesPanel) ? PropertiesPanel.GetRow(check) : PropertiesPanel.GetRow(check.Parent);
            CheckEdit allCheck = GetAllCheck(row);
            List<CheckEdit> checks = GetChecks(row);
            // All ticked gives Checked, none gives Unchecked, and a mix gives Indeterminate; the
            // font row with three of five ticked becomes Indeterminate. A Checked or Unchecked
            // result already matches the row, so the push-down in AllChecks_CheckedChanged changes
            // nothing.
            if (checks.All(c => c.Checked))
                allCheck.CheckState = CheckState.Checked;
            else if (!checks.Any(c => c.Checked))
                allCheck.CheckState = CheckState.Unchecked;
            else
                allCheck.CheckState = CheckState.Indeterminate;

            // then update the overall 'check all' check edit
            List<CheckEdit> allChecks = GetAllChecks();
            // The overall check is Checked or Unchecked only when every row summary is. Any mix,
            // including a row that is itself Indeterminate, makes it Indeterminate.
            if (allChecks.All(c => c.CheckState == CheckState.Checked))
                AllCheck.CheckState = CheckState.Checked;
            else if (allChecks.All(c => c.CheckState == CheckState.Unchecked))
                AllCheck.CheckState = CheckState.Unchecked;
            else
                AllCheck.CheckState = CheckState.Indeterminate;
        }

        private CheckEdit GetAllCheck(int row)
        {
            // Column 0 of each grid row holds that row's summary check.
            return (CheckEdit)PropertiesPanel.GetControlFromPosition(0, row);
        }

        private List<CheckEdit> GetAllChecks()
        {
            List<CheckEdit> allChecks = new List<CheckEdit>();
            // Collects the column 0 summary of every row, top to bottom.
            for (int i = 0; i < PropertiesPanel.RowCount; i++)
            {
                Control allCheck = PropertiesPanel.GetControlFromPosition(0, i);
                allChecks.Add((CheckEdit)allCheck);
            }
            return allChecks;
        }

        private List<CheckEdit> GetChecks(int row)
        {
            List<CheckEdit> checks = new List<CheckEdit>();
            // Column 1 holds either a single check or a panel of checks. From a panel only
            // Standard-style checks are taken, which leaves out the radio-style edge choices, so
            // the position row counts only X and Y.
            Control c = PropertiesPanel.GetControlFromPosition(1, row);
            if (c is CheckEdit)
            {
                // simple row with just one check box
                checks.Add((CheckEdit)c);
            }
            else if (c.HasChildren)
            {
                // row with flow layout panel container for multiple check boxes
                checks.AddRange(c.Controls.OfType<CheckEdit>().Where(cc => cc.Properties.CheckStyle == DevExpress.XtraEditors.Controls.CheckStyles.Standard));
            }
            return checks;
        }

        private void AllChecks_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit allCheck = (CheckEdit)sender;
            // Indeterminate is only ever computed from the row, so it is not pushed back down. A
            // Checked or Unchecked summary sets every standard check in its row, and each change
            // runs UpdateAllChecks again to refresh the summaries.
            if (allCheck.CheckState != CheckState.Indeterminate)
            {
                bool check = allCheck.Checked;
                int row = PropertiesPanel.GetRow(allCheck);
                List<CheckEdit> checks = GetChecks(row);
                foreach (CheckEdit c in checks)
                {
                    c.Checked = check;
                    c.Checked = check;
                }
            }
        }

        private void AllCheck_CheckStateChanged(object sender, EventArgs e)
        {
            // Same rule one level up: a definite overall state sets all seven row summaries, and
            // their own handler then sets the checks in each row.
            if (AllCheck.CheckState != CheckState.Indeterminate)
            {
                bool check = AllCheck.Checked;
                List<CheckEdit> allChecks = GetAllChecks();
                foreach (CheckEdit c in allChecks)
                {
                    c.Checked = check;
                    c.Checked = check;
                }
            }
        }

        // visual decoration

        private void PropertiesPanel_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws a separator under each row at the running total of the absolute row
                // heights: 60, 90, 120, 150, 210, 240 and 270.
                float y = 0;
                foreach (RowStyle r in PropertiesPanel.RowStyles)
                {
                    y += r.Height;
                    e.Graphics.DrawLine(Pens.Gainsboro, 0, y, PropertiesPanel.Width, y);
                }
            }
            catch (Exception ex)
            {
                // A drawing error is logged rather than thrown out of the paint handler.
                UiHelpers.LogError(ex);
            }
        }

        private void GroupEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blank group text falls back to the no-group entry at index 0 when the box is
            // validated.
            if (string.IsNullOrWhiteSpace(GroupEdit.Text))
                GroupEdit.SelectedIndex = 0;
        }
    }
}
