/*
 * Fills the content-area and color-palette parts of a PowerPoint quick customization wizard, and
 * steers its page navigation. PopulateContentArea reads geometry and fonts from the XML style
 * element xStyle when it is set. Otherwise it scans the slide masters and their custom layouts
 * through GetDrawingArea, which also stores master fonts in shared fields as a side effect.
 * PopulatePalettes builds three palettes of theme colors and preselects one field in each.
 * ColorField_Click keeps fill and font colors apart, then rebuilds tagged shapes on the content
 * slide before calling UpdateColors. Every COM object obtained here is released in a finally
 * block.
 */
#region Using Directives

using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using telteZo.Core;
using telteZo.Controls;
using telteZo.Helpers;
using telteZo.Modules;
using telteZo.Resources;

using PPT = Microsoft.Office.Interop.PowerPoint;

#endregion Using Directives

namespace telteZo.Styles
{
    public partial class QuickCustomizationForm : XtraForm
    {

        #region Methods

        /// <summary>
        /// Values come from the style XML when xStyle is set, otherwise from the open
        /// presentation's designs; the four position edits always show values converted into the
        /// unit currently chosen in IndividualUnit.
        /// </summary>
        void PopulateContentArea(PPT.Slide sld)
        {
            string unit = (string)IndividualUnit.EditValue;

            if (xStyle != null)
            {
                FontEdit.Text = xStyle.GetAttribute("font");
                FontFarEastEdit.Text = xStyle.GetAttribute("fontFarEast");
                FontComplexScriptEdit.Text = xStyle.GetAttribute("fontComplexScript");
                GetLayout(LayoutEdit, xStyle);

                // Place content area
                XmlElement xDrawingArea = (XmlElement)xStyle.SelectSingleNode("./drawingarea");

                // The drawingarea attributes are read as points ("pt") and converted to the
                // display unit, so the XML stays unit-independent.
                LeftEdit.Value = PowerPointHelpers.ConvertUnit(xDrawingArea.GetAttribute("left").ParseDecimal(), "pt", unit);
                TopEdit.Value = PowerPointHelpers.ConvertUnit(xDrawingArea.GetAttribute("top").ParseDecimal(), "pt", unit);
                WidthEdit.Value = PowerPointHelpers.ConvertUnit(xDrawingArea.GetAttribute("width").ParseDecimal(), "pt", unit);
                HeightEdit.Value = PowerPointHelpers.ConvertUnit(xDrawingArea.GetAttribute("height").ParseDecimal(), "pt", unit);
            }
            else
            {
                // Both rectangles stay Empty unless GetDrawingArea finds a large placeholder, and
                // Empty is the signal used below to fall back to defaults.
                RectangleF masterDrawingArea = RectangleF.Empty;
                RectangleF layoutDrawingArea = RectangleF.Empty;
                PPT.Designs designs = null;
                PPT.PageSetup ps = null;

                // Any failure in the scan is logged, and the edits keep whatever values they held
                // before.
                try
                {
                    designs = pptx.Designs;

                    // masterDrawingArea is overwritten for each design visited, so after the loop
                    // it holds the value of the design where the scan stopped, or of the last
                    // design.
                    foreach (PPT.Design d in designs)
                    {
                        PPT.Master master = null;
                        PPT.Shapes masterShps = null;
                        PPT.CustomLayouts layouts = null;

                        try
                        {
                            master = d.SlideMaster;
                            masterShps = master.Shapes;
                            // ps is kept after the loop because the default size calculation below
                            // needs the slide dimensions.
                            ps = pptx.PageSetup;

                            // When masterFont is still null, this call also fills masterFont,
                            // masterFontFarEast and masterFontComplexScript from the first
                            // qualifying placeholder.
                            masterDrawingArea = GetDrawingArea(masterShps, ps);

                            layouts = master.CustomLayouts;

                            // Take only the first layout that has a drawing area
                            bool entryFound = false;

                            // PowerPoint collections are 1-based, so indexing runs from 1 to Count
                            // inclusive.
                            for (int l = 1; l <= layouts.Count; l++)
                            {
                                // Declared dynamic so layout.Name is resolved at run time.
                                dynamic layout = null;
                                PPT.Shapes layoutShps = null;

                                try
                                {
                                    layout = layouts[l];
                                    layoutShps = layout.Shapes;

                                    layoutDrawingArea = GetDrawingArea(layoutShps, ps);

                                    // The first layout that has a placeholder covering more than
                                    // half the slide is preselected in LayoutEdit by design and
                                    // layout name, and both loops end.
                                    if (layoutDrawingArea != RectangleF.Empty)
                                    {
                                        SetLayout(LayoutEdit, new DesignLayout(d.Name, layout.Name));
                                        entryFound = true;
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    UiHelpers.LogError(ex);
                                }
                                finally
                                {
                                    // Released in reverse order of acquisition; a failing layout
                                    // is logged and the scan moves to the next one.
                                    if (layoutShps != null) Marshal.ReleaseComObject(layoutShps);
                                    if (layout != null) Marshal.ReleaseComObject(layout);
                                }
                            }

                            // Stops visiting further designs once a layout has been chosen.
                            if (entryFound) break;
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (layouts != null) Marshal.ReleaseComObject(layouts);
                            if (masterShps != null) Marshal.ReleaseComObject(masterShps);
                            if (master != null) Marshal.ReleaseComObject(master);
                            Marshal.ReleaseComObject(d);
                        }
                    }

                    // The master's rectangle wins; the layout's rectangle is used only when the
                    // master has none. The result is stored in the drawingArea field.
                    drawingArea = (masterDrawingArea != RectangleF.Empty) ? masterDrawingArea : layoutDrawingArea;

                    // Place content area
                    if (drawingArea != RectangleF.Empty)
                    {
                        LeftEdit.Value = PowerPointHelpers.ConvertUnit((decimal)drawingArea.Left, "pt", unit);
                        TopEdit.Value = PowerPointHelpers.ConvertUnit((decimal)drawingArea.Top, "pt", unit);
                        WidthEdit.Value = PowerPointHelpers.ConvertUnit((decimal)drawingArea.Width, "pt", unit);
                        HeightEdit.Value = PowerPointHelpers.ConvertUnit((decimal)drawingArea.Height, "pt", unit);
                    }
                    else
                    {
                        // Using default values

                        LeftEdit.Value = PowerPointHelpers.ConvertUnit(1m, "cm", unit);
                        // Defaults are a 1 cm left and 4 cm top offset, a width of slide width
                        // minus 2 cm, and a height of slide height minus 6 cm. For example, if a
                        // 960 pt slide converts to about 33.87 cm, the width becomes about 31.87
                        // cm.
                        TopEdit.Value = PowerPointHelpers.ConvertUnit(4m, "cm", unit);
                        WidthEdit.Value = PowerPointHelpers.ConvertUnit(
                            PowerPointHelpers.PointsToCentimeters((decimal)ps.SlideWidth) - 2m, "cm", unit);
                        HeightEdit.Value = PowerPointHelpers.ConvertUnit(
                            PowerPointHelpers.PointsToCentimeters((decimal)ps.SlideHeight) - 6m, "cm", unit);
                    }

                    // These fields were filled by the GetDrawingArea calls above, or by an earlier
                    // call if masterFont was already set.
                    FontEdit.Text = masterFont;
                    FontFarEastEdit.Text = masterFontFarEast;
                    FontComplexScriptEdit.Text = masterFontComplexScript;
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (ps != null) Marshal.ReleaseComObject(ps);
                    if (designs != null) Marshal.ReleaseComObject(designs);
                }
            }
        }

        /// <summary>
        /// Returns the bounds of the first placeholder that is wider than half the slide and taller
        /// than half the slide, or RectangleF.Empty when there is none. For a 960 x 540 pt slide, a
        /// placeholder must exceed 480 pt wide and 270 pt high. While masterFont is null, the same
        /// placeholder's first-character fonts are captured. Errors on a shape are logged and
        /// scanning continues.
        /// </summary>
        RectangleF GetDrawingArea(PPT.Shapes shps, PPT.PageSetup ps)
        {
            foreach (PPT.Shape shp in shps)
            {
                PPT.TextFrame2 tf = null;
                TextRange2 trs = null;
                TextRange2 tr1 = null;
                TextRange2 tr = null;
                Font2 f = null;

                try
                {
                    if (shp.Type == MsoShapeType.msoPlaceholder && shp.Width > ps.SlideWidth / 2 && shp.Height > ps.SlideHeight / 2)
                    {
                        RectangleF da = new RectangleF(shp.Left, shp.Top, shp.Width, shp.Height);

                        // Fonts are captured only once, so the first qualifying placeholder with a
                        // text frame across all calls decides the master fonts.
                        if (da != RectangleF.Empty && masterFont == null && shp.HasTextFrame == MsoTriState.msoTrue)
                        {
                            tf = shp.TextFrame2;
                            trs = tf.TextRange;

                            // With more than one character, the font comes from the first
                            // character; otherwise the whole range's font is used.
                            if (trs.Length > 1)
                            {
                                tr1 = trs.Characters[1];
                                tr = tr1.Characters[1];
                                f = tr.Font;
                            }
                            else
                                f = trs.Font;

                            masterFont = f.Name;
                            // Names starting with "+mn-" or "+mj-" are theme font references
                            // rather than real font names, so they become an empty string.
                            masterFontFarEast = Regex.IsMatch(f.NameFarEast, @"^\+m[nj]-") ? "" : f.NameFarEast;
                            masterFontComplexScript = Regex.IsMatch(f.NameComplexScript, @"^\+m[nj]-") ? "" : f.NameComplexScript;
                        }

                        // The finally block below still runs before the rectangle is returned, and
                        // it releases the shape whose bounds were already copied into da.
                        return da;
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (f != null) Marshal.ReleaseComObject(f);
                    if (tr != null) Marshal.ReleaseComObject(tr);
                    if (tr1 != null) Marshal.ReleaseComObject(tr1);
                    if (trs != null) Marshal.ReleaseComObject(trs);
                    if (tf != null) Marshal.ReleaseComObject(tf);
                    // Each enumerated shape is released here, whether or not it qualified.
                    Marshal.ReleaseComObject(shp);
                }
            }

            return RectangleF.Empty;
        }

        /// <summary>
        /// The preselected theme indices come from the style's accent1, background1 and text1
        /// attributes. The enum defaults apply when an attribute doesn't parse, and ?? applies when
        /// xStyle is null.
        /// </summary>
        void PopulatePalettes(PPT.Slide sld)
        {
            MsoThemeColorIndex accent1 = xStyle?.GetAttribute("accent1").ParseEnum(MsoThemeColorIndex.msoThemeColorAccent1) ?? MsoThemeColorIndex.msoThemeColorAccent1;
            MsoThemeColorIndex background1 = xStyle?.GetAttribute("background1").ParseEnum(MsoThemeColorIndex.msoThemeColorBackground1) ?? MsoThemeColorIndex.msoThemeColorBackground1;
            MsoThemeColorIndex text1 = xStyle?.GetAttribute("text1").ParseEnum(MsoThemeColorIndex.msoThemeColorText1) ?? MsoThemeColorIndex.msoThemeColorText1;
            // Maps theme color index to color value; any scheme color missing from this map gets
            // no field in any palette.
            Dictionary<MsoThemeColorIndex, int> tc = PowerPointHelpers.GetThemeColors(sld);

            foreach (MsoThemeColorIndex tci in PowerPointHelpers.SchemeColors)
            {
                if (tc.TryGetValue(tci, out int color))
                {
                    Modules.ColorTools.PaletteColor pc = new Modules.ColorTools.PaletteColor(tci, color);

                    ColorPaletteColorField fillField = new ColorPaletteColorField(pc, 17, ColorHelpers.ColorFormatType.Fill);
                    ColorPaletteColorField fontField = new ColorPaletteColorField(pc, 17, ColorHelpers.ColorFormatType.Font);
                    // The font and text palettes both use the Font format type; they differ only
                    // in which palette and selection field they feed.
                    ColorPaletteColorField textField = new ColorPaletteColorField(pc, 17, ColorHelpers.ColorFormatType.Font);

                    fillField.Click += ColorField_Click;
                    fontField.Click += ColorField_Click;
                    textField.Click += ColorField_Click;

                    // Preselection records the field in lastFillColorField, lastFontColorField or
                    // lastTextColorField, which ColorField_Click later uses to deselect and to
                    // compare.
                    if (fillField.PaletteColor.ThemeColorIndex == accent1)
                    {
                        fillField.Selected = true;
                        lastFillColorField = fillField;
                    }

                    if (fontField.PaletteColor.ThemeColorIndex == background1)
                    {
                        fontField.Selected = true;
                        lastFontColorField = fontField;
                    }

                    if (textField.PaletteColor.ThemeColorIndex == text1)
                    {
                        textField.Selected = true;
                        lastTextColorField = textField;
                    }

                    FillColorPalette.Controls.Add(fillField);
                    FontColorPalette.Controls.Add(fontField);
                    TextColorPalette.Controls.Add(textField);
                }
            }
        }

        /// <summary>
        /// The palette that was clicked is identified by the field's Parent. Fill and font may not
        /// share a theme index: such a click shows a message and changes nothing. The text palette
        /// has no such check. After any accepted click the content slide is rebuilt and recolored.
        /// </summary>
        void ColorField_Click(object sender, EventArgs e)
        {
            ColorPaletteColorField pcf = (ColorPaletteColorField)sender;

            if (pcf.Parent == FillColorPalette)
            {
                if (lastFontColorField.PaletteColor.ThemeColorIndex == pcf.PaletteColor.ThemeColorIndex)
                {
                    UiHelpers.ShowInformation(resources.GetString("NoContrast_Message"), FormLocation.NearCursor);
                    return;
                }

                // Clicking the field that is already selected skips reselection but still falls
                // through to the slide refresh below.
                if (lastFillColorField != pcf)
                {
                    lastFillColorField.Selected = false;
                    pcf.Selected = true;
                    lastFillColorField = pcf;
                }
            }
            else if (pcf.Parent == FontColorPalette)
            {
                if (lastFillColorField.PaletteColor.ThemeColorIndex == pcf.PaletteColor.ThemeColorIndex)
                {
                    UiHelpers.ShowInformation(resources.GetString("NoContrast_Message"), FormLocation.NearCursor);
                    return;
                }

                if (lastFontColorField != pcf)
                {
                    lastFontColorField.Selected = false;
                    pcf.Selected = true;
                    lastFontColorField = pcf;
                }
            }
            else if (pcf.Parent == TextColorPalette)
            {
                if (lastTextColorField != pcf)
                {
                    lastTextColorField.Selected = false;
                    pcf.Selected = true;
                    lastTextColorField = pcf;
                }
            }

            PPT.Slide sld = null;
            PPT.Shapes shps = null;

            try
            {
                sld = GetSlide(SlideType.Content);
                // The loop runs from Count down to 1, so a deletion never shifts the index of a
                // shape not yet visited. Duplicates are added past the starting Count and are not
                // revisited.
                shps = sld.Shapes;

                // Remove "colored" shapes
                for (int s = shps.Count; s > 0; s--)
                {
                    PPT.Shape shp = null;
                    PPT.Tags tgs = null;
                    PPT.ShapeRange sr = null;

                    try
                    {
                        shp = shps[s];
                        tgs = shp.Tags;

                        // Shapes tagged "1" are discarded and each shape tagged "2" yields a fresh
                        // copy tagged "1", so every click replaces the previous copies before
                        // UpdateColors recolors the slide.
                        switch (tgs[QCW_TAG])
                        {
                            case "1":
                                shp.Delete();
                                break;
                            case "2":
                                sr = shp.Duplicate();
                                // The duplicate is moved back onto the source's position, because
                                // Duplicate places the copy elsewhere.
                                sr.Left = shp.Left;
                                sr.Top = shp.Top;
                                // The copy is forced visible, because its source may be hidden.
                                sr.Visible = MsoTriState.msoTrue;
                                AddTag(sr, "1");
                                break;
                        }
                    }
                    finally
                    {
                        if (sr != null) Marshal.ReleaseComObject(sr);
                        if (tgs != null) Marshal.ReleaseComObject(tgs);
                        if (shp != null) Marshal.ReleaseComObject(shp);
                    }
                }

                UpdateColors(sld);
            }
            finally
            {
                if (shps != null) Marshal.ReleaseComObject(shps);
                if (sld != null) Marshal.ReleaseComObject(sld);
            }
        }

        // Navigation

        void QuickCustomizationWizard_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            // Unless customizing now, Next on the welcome page jumps straight to the thank-you
            // page, and Back from there returns to the welcome page, skipping the customization
            // pages.
            if (!CustomizeNowRadio.Checked)
            {
                if (e.PrevPage == WelcomePage)
                    e.Page = ThankYouPage;

                if (e.PrevPage == ThankYouPage)
                    e.Page = WelcomePage;
            }

            if (e.Page == CustomizeStylePage)
            {
                // The template opens when the style page is entered from template selection, or
                // when forceCurrent is true; if OpenTemplate returns false, the page change is
                // cancelled.
                if (e.PrevPage == SelectTemplatePage || forceCurrent == true)
                    e.Cancel = !OpenTemplate();
            }

            if (e.Page == SelectTemplatePage && e.PrevPage == CustomizeStylePage)
            {
                // Going back to template selection closes the open template and repopulates the
                // mode choice.
                CloseTemplate();
                PopulateMode();
            }

            if (e.Page == CustomizeAgendaPage && e.PrevPage == CustomizeStylePage)
            {
                // Each page shows its own slide: the agenda slide here, and the content slide when
                // returning to the style page.
                SelectSlide(SlideType.Agenda);
            }

            if (e.Page == CustomizeStylePage && e.PrevPage == CustomizeAgendaPage)
            {
                SelectSlide(SlideType.Content);
            }

            if (e.Page == ThankYouPage)
            {
                if (CustomizeNowRadio.Checked)
                {
                    // Both "customize now" and "do not ask again" store the flag, while "ask
                    // later" deletes it so the prompt can appear again.
                    Settings.Write("quickCustomizationDoNotAsk", 1);
                    ThankYouLabel.Text = resources.GetString("ThankYouLabel_Text_CustomizeNow");
                    ThankYouLabel.Visible = true;
                    CreateNewLabel.Visible = true;
                }
                else if (AskLaterRadio.Checked)
                {
                    Settings.Delete("quickCustomizationDoNotAsk");
                    ThankYouLabel.Text = resources.GetString("ThankYouLabel_Text_AskLater");
                    ThankYouLabel.Visible = true;
                    CreateNewLabel.Visible = false;
                }
                else if (DoNotAskAgainRadio.Checked)
                {
                    Settings.Write("quickCustomizationDoNotAsk", 1);
                    ThankYouLabel.Visible = false;
                    CreateNewLabel.Visible = false;
                }
            }
        }

        // PowerPoint

        PPT.Slide GetSlide(SlideType type)
        {
            // Slides are 1-based and indexed at slideCount plus the enum value. For example, if
            // slideCount is 3 and type converts to 1, slide 4 is returned. Only the Slides
            // collection is released here; the caller must release the returned slide.
            PPT.Slides slds = null;

            try
            {
                slds = pptx.Slides;
                return slds[(int)type + slideCount];

            }
            finally
            {
                if (slds != null) Marshal.ReleaseComObject(slds);
            }
        }

        /// <summary>
        /// Brings the requested wizard slide into view and releases it right after selecting it.
        /// </summary>
        void SelectSlide(SlideType type)
        {
            PPT.Slide sld = null;

            try
            {
                sld = GetSlide(type);
                sld.Select();
            }
            finally
            {
                if (sld != null) Marshal.ReleaseComObject(sld);
            }
        }

        #endregion
    }
}
