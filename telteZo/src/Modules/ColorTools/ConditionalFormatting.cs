/*
 * Colours the text of the given PowerPoint shapes or table cells by their values, either with a
 * gradient between two chosen colours or with user-defined rules. The constructor takes the shape
 * range and the extracted texts. It builds the sorted distinct value list (valueItems and the
 * parallel orderedTexts), records the original run colours of every text frame, and fills the
 * colour, rule and range combos. Sorting and parsing go through TextComparer and the static
 * culture and numberStyles, so numbers are ordered by value ahead of plain text. On Apply, the
 * chosen mode becomes lists of matching texts with a colour, and each list is handed shape by
 * shape to ColorHelpers.ReplaceColorsConditional along with the saved original colours. Text
 * frames held in that saved map stay alive as COM references until the form closes and releases
 * them.
 */
using telteZo.Helpers;
using telteZo.Styles;
using Microsoft.Office.Interop.PowerPoint;
using Point = System.Drawing.Point;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Modules.ColorTools
{
    /// <summary>
    /// Form holding all state for one conditional-formatting session over the shape range and text
    /// list passed to its constructor.
    /// </summary>
    public class ConditionalFormatting : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Static so the nested TextComparer and ValuesGridItem can parse without a form reference;
        /// every constructor call overwrites this and culture, so all instances share the last
        /// values set.
        /// </summary>
        private static NumberStyles numberStyles;
        private static CultureInfo culture;

        /// <summary>
        /// Set while RangeEdit_SelectedIndexChanged swaps the two range combos, so the
        /// SelectedIndexChanged events raised by that swap do not swap again.
        /// </summary>
        private bool rangeChanging = false;
        /// <summary>
        /// Shapes to recolour; enumerated afresh on each pass, and every Shape taken from it is
        /// released after use.
        /// </summary>
        private ShapeRange shprng;

        /// <summary>
        /// Texts as passed in, duplicates included; its count is the total shown under the values
        /// grid.
        /// </summary>
        private List<string> texts;
        /// <summary>
        /// When Invalid, AutoRulesButton_Click builds one Equal rule per distinct text instead of
        /// numeric Between segments.
        /// </summary>
        private FormatHelpers.CheckNumberFormatResult result;
        private string decimalSeparator;
        /// <summary>
        /// Shared comparer for sorting the values and for every comparison rule, so rules compare
        /// numbers by value.
        /// </summary>
        private TextComparer tc;
        /// <summary>
        /// Style whose ColorPalette.xml feeds the colour lists.
        /// </summary>
        private Styles.Style style;

        /// <summary>
        /// Distinct values with their counts, in TextComparer order; the range combos' selected
        /// indices point into this list.
        /// </summary>
        private List<ValuesGridItem> valueItems;
        /// <summary>
        /// Texts of valueItems in the same order, so one index from the range combos addresses both
        /// lists.
        /// </summary>
        private List<string> orderedTexts;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl RulesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView RulesGridView;
        private DevExpress.XtraGrid.Columns.GridColumn ColorColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ConditionsColumn;
        private DevExpress.XtraGrid.Columns.GridColumn RuleColumn;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private RepositoryItemColorComboBox ColorEdit;
        private FlowLayoutPanel ButtonPanel;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraGrid.GridControl ValuesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView ValuesGridView;
        private DevExpress.XtraGrid.Columns.GridColumn FrequencyColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox RuleEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit;
        private DevExpress.XtraEditors.CheckEdit RulesRadio;
        private DevExpress.XtraEditors.CheckEdit AutomaticGradientRadio;
        private DevExpress.XtraEditors.SimpleButton AutoRulesButton;
        private DevExpress.XtraEditors.CheckEdit ContrastingColorsRadio;
        private DevExpress.XtraEditors.CheckEdit HiddenRadio;
        private DevExpress.XtraEditors.CheckEdit OriginalRadio;
        private DevExpress.XtraEditors.LabelControl DistinctValuesLabel;
        private DevExpress.XtraEditors.LabelControl DistinctValues;
        private DevExpress.XtraEditors.LabelControl ValuesTotal;
        private DevExpress.XtraEditors.LabelControl ValuesTotalLabel;
        private FlowLayoutPanel AutomaticGradientPanel;
        private DevExpress.XtraEditors.LabelControl EndColorLabel;
        private ColorComboBoxEdit EndColorEdit;
        private ColorComboBoxEdit StartColorEdit;
        private DevExpress.XtraEditors.LabelControl StartColorLabel;
        private telteZo.Controls.ComboBoxAutoWidth RangeStartEdit;
        private DevExpress.XtraEditors.LabelControl DashLabel;
        private telteZo.Controls.ComboBoxAutoWidth RangeEndEdit;
        private DevExpress.XtraEditors.LabelControl FontLabel;
        private DevExpress.XtraEditors.CheckEdit DiscreteRadio;
        private DevExpress.XtraEditors.CheckEdit ProportionalRadio;
        private FlowLayoutPanel AutoRulesButtonPanel;
        private DevExpress.XtraEditors.LabelControl RangeLabel;
        private DevExpress.XtraEditors.LabelControl HintLabel;
        private FlowLayoutPanel FontPanel;
        private DevExpress.XtraGrid.Columns.GridColumn IsNumericColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ValueColumn;

        /// <summary>
        /// Localised strings and images for the captions, prompts, placeholders and icons of this
        /// form.
        /// </summary>
        private static telteZo.Resources.CustomizableResourceManager resources = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Modules.ColorTools.ConditionalFormatting));

        public ConditionalFormatting(ShapeRange shprng, List<string> texts, FormatHelpers.CheckNumberFormatResult result, string decimalSeparator)
        {
            InitializeComponent();
            // Rows the user adds, edits or deletes in the grid land directly in rulesGridItems,
            // which OkButton_Click reads.
            RulesGrid.DataSource = rulesGridItems;

            this.shprng = shprng;
            this.texts = texts;
            this.result = result;
            this.decimalSeparator = decimalSeparator;
            // Example: with a comma separator, "2,5" parses as 2.5.
            culture = decimalSeparator == "," ? new CultureInfo("de") : new CultureInfo("en-US");
            // Allows surrounding spaces, a leading sign, a decimal separator and thousands
            // separators, but no currency symbol or exponent, so "1e3" counts as text.
            numberStyles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;
            tc = new TextComparer();

            // The style must be loaded before the colour lists are filled from its palette.
            style = StyleManager.GetStyle(false);
            PopulateColorEdit();
            PopulateRuleEdit();

            #region Apply translation

            Text = resources.GetString("Form_Text");

            ValueColumn.Caption = resources.GetString("ValueColumn_Caption");
            FrequencyColumn.Caption = resources.GetString("FrequencyColumn_Caption");

            StartColorLabel.Text = resources.GetString("StartColorLabel_Text");
            EndColorLabel.Text = resources.GetString("EndColorLabel_Text");
            RangeLabel.Text = resources.GetString("RangeLabel_Text");

            DistinctValuesLabel.Text = resources.GetString("DistinctValuesLabel_Text");
            ValuesTotalLabel.Text = resources.GetString("ValuesTotalLabel_Text");

            AutomaticGradientRadio.Text = resources.GetString("AutomaticGradientRadio_Text");
            ProportionalRadio.Text = resources.GetString("ProportionalRadio_Text");
            DiscreteRadio.Text = resources.GetString("DiscreteRadio_Text");
            RulesRadio.Text = resources.GetString("RulesRadio_Text");
            AutoRulesButton.Text = resources.GetString("AutoRulesButton_Text");

            RuleColumn.Caption = resources.GetString("RuleColumn_Caption");
            ConditionsColumn.Caption = resources.GetString("ConditionsColumn_Caption");
            ColorColumn.Caption = resources.GetString("ColorColumn_Caption");

            FontLabel.Text = resources.GetString("FontLabel_Text");
            ContrastingColorsRadio.Text = resources.GetString("ContrastingColorsRadio_Text");
            HiddenRadio.Text = resources.GetString("HiddenRadio_Text");
            OriginalRadio.Text = resources.GetString("OriginalRadio_Text");

            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            #endregion Apply translation

            #region Adjust widths

            // Translated captions differ in length, so widths are recomputed after the texts are
            // set.
            AutomaticGradientRadio.Width = AutomaticGradientRadio.CalcBestSize().Width;
            RulesRadio.Width = RulesRadio.CalcBestSize().Width;

            // Buttons get 10 pixels of padding beyond their best size; radios are fitted exactly.
            AutoRulesButton.Width = AutoRulesButton.CalcBestSize().Width + 10;

            ContrastingColorsRadio.Width = ContrastingColorsRadio.CalcBestSize().Width;
            HiddenRadio.Width = HiddenRadio.CalcBestSize().Width;
            OriginalRadio.Width = OriginalRadio.CalcBestSize().Width;

            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            #endregion Adjust widths

            // These calls depend on each other: the range combos and
            // ProporationalOrDiscreteEnable index into valueItems, so PopulateValuesGrid must run
            // first.
            PopulateValuesGrid();
            // Runs once; the colours captured here are the ones every later Apply passes along.
            GetFontColorsFromSelectedShapes();
            PopulateAutomaticGradientValues();
            // Sets enabled states for the starting mode, gradient, which the designer checks by
            // default.
            AutomaticGradientOrRulesEnable();
        }

        private void PopulateValuesGrid()
        {
            // Sorts with TextComparer before grouping, then counts each exact string; "1" and
            // "1.0" stay separate entries although the comparer ranks them equal.
            valueItems = texts
                .OrderBy(t => t, tc)
                .GroupBy(t => t)
                .ToDictionary(g => g.Key, g => g.Count())
                .Select(g => new ValuesGridItem(g.Key, g.Value))
                .ToList();
            orderedTexts = valueItems.Select(i => i.Text).ToList();

            DistinctValues.Text = valueItems.Count.ToString();
            ValuesTotal.Text = texts.Count.ToString();

            // The warning hint appears only when numeric and non-numeric values are mixed;
            // example: "5", "7", "n/a" shows it, "5", "7" does not.
            if (valueItems.Count(i => i.IsNumeric) > 0 && valueItems.Count(i => !i.IsNumeric) > 0)
            {
                HintLabel.Text = resources.GetString("HintLabel_Text");
            }

            // The grid only displays these items; all its columns are read-only.
            ValuesGrid.DataSource = new BindingList<ValuesGridItem>(valueItems);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ConditionalFormatting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Text frames kept as dictionary keys in GetFontColorsFromSelectedShapes were not
            // released there; their COM references are let go here.
            foreach (TextFrame2 tf in fontColorsOriginal.Keys)
            {
                Marshal.ReleaseComObject(tf);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Commits a cell still being edited so its value is in rulesGridItems before they are
            // read.
            RulesGridView.CloseEditor();

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Original applies when neither other font radio is checked; HiddenRadio maps to
                // Fill and ContrastingColorsRadio to Contrast.
                ColorHelpers.FontColorMode fontColorMode = ColorHelpers.FontColorMode.Original;

                if (HiddenRadio.Checked)
                {
                    fontColorMode = ColorHelpers.FontColorMode.Fill;
                }
                else if (ContrastingColorsRadio.Checked)
                {
                    fontColorMode = ColorHelpers.FontColorMode.Contrast;
                }

                if (RulesRadio.Checked)
                {
                    // Each row is handled on its own: its matching texts are collected from all
                    // distinct values, then passed with its colour to every shape.
                    foreach (RulesGridItem rgi in rulesGridItems)
                    {
                        // Rows without a rule or without conditions, such as a freshly added empty
                        // row, are skipped.
                        if (rgi.RuleItem != null && rgi.Conditions != null)
                        {
                            List<string> textValues = new List<string>();

                            Rule rule = rgi.RuleItem.Rule;
                            // Semicolons separate several values or ranges; the four comparison
                            // rules ignore this split and use the whole string.
                            List<string> conditions = rgi.Conditions.Split(';').ToList();
                            switch (rule)
                            {
                                case Rule.Between:
                                    foreach (string text in orderedTexts)
                                    {
                                        for (int i = 0; i < conditions.Count; i++)
                                        {
                                            string condition = conditions[i].Trim();
                                            if (!string.IsNullOrEmpty(condition))
                                            {
                                                // Example: "10-20" gives bounds 10 and 20 and
                                                // matches 10, 15 and 20, both ends inclusive; a part
                                                // without a dash is its own lower and upper bound,
                                                // so it matches equal values only.
                                                string[] boundaries = condition.Split('-');
                                                if (tc.Compare(text, boundaries[0]) >= 0 && tc.Compare(text, boundaries[boundaries.Length - 1]) <= 0)
                                                {
                                                    // Several ranges can match the same text, so the
                                                    // duplicate check keeps it in the list once.
                                                    if (!textValues.Contains(text))
                                                    {
                                                        textValues.Add(text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case Rule.Greater:
                                case Rule.Less:
                                case Rule.GreaterThanOrEqual:
                                case Rule.LessThanOrEqual:
                                    foreach (string text in orderedTexts)
                                    {
                                        // The entire Conditions string is the single threshold;
                                        // example: Greater with "10" takes 12 and 100 and, since
                                        // numbers sort before text, every non-numeric value too.
                                        if (rule == Rule.Greater && tc.Compare(text, rgi.Conditions) > 0
                                            || rule == Rule.Less && tc.Compare(text, rgi.Conditions) < 0
                                            || rule == Rule.GreaterThanOrEqual && tc.Compare(text, rgi.Conditions) >= 0
                                            || rule == Rule.LessThanOrEqual && tc.Compare(text, rgi.Conditions) <= 0)
                                        {
                                            if (!textValues.Contains(text))
                                            {
                                                textValues.Add(text);
                                            }
                                        }
                                    }
                                    break;
                                case Rule.Equal:
                                    foreach (string text in orderedTexts)
                                    {
                                        bool add = false;
                                        for (int i = 0; i < conditions.Count; i++)
                                        {
                                            string condition = conditions[i].Trim();

                                            // Numeric conditions match by value through
                                            // TextComparer, so "5" equals "5.0"; text values go
                                            // through string.Compare.
                                            if (!string.IsNullOrEmpty(condition) && tc.Compare(text, condition) == 0)
                                            {
                                                add = true;
                                                break;
                                            }
                                        }
                                        if (add && !textValues.Contains(text))
                                        {
                                            textValues.Add(text);
                                        }
                                    }
                                    break;
                                case Rule.NotEqual:
                                    foreach (string text in orderedTexts)
                                    {
                                        // Starts true and is cleared by any matching condition, so
                                        // a text is kept only if it equals none of them; empty
                                        // conditions are ignored.
                                        bool add = true;
                                        for (int i = 0; i < conditions.Count; i++)
                                        {
                                            string condition = conditions[i].Trim();

                                            if (!string.IsNullOrEmpty(condition) && tc.Compare(text, condition) == 0)
                                            {
                                                add = false;
                                                break;
                                            }
                                        }
                                        if (add && !textValues.Contains(text))
                                        {
                                            textValues.Add(text);
                                        }
                                    }
                                    break;
                                case Rule.Contains:
                                case Rule.StartsWith:
                                case Rule.EndsWith:
                                    foreach (string text in orderedTexts)
                                    {
                                        bool add = false;
                                        for (int i = 0; i < conditions.Count; i++)
                                        {
                                            string condition = conditions[i].Trim();

                                            // Case-sensitive substring tests; one matching
                                            // condition is enough to include the text.
                                            if (!string.IsNullOrEmpty(condition)
                                                && ((rule == Rule.Contains && text.Contains(condition))
                                                    || (rule == Rule.StartsWith && text.StartsWith(condition))
                                                    || (rule == Rule.EndsWith && text.EndsWith(condition))))
                                            {
                                                add = true;
                                                break;
                                            }
                                        }
                                        if (add && !textValues.Contains(text))
                                        {
                                            textValues.Add(text);
                                        }
                                    }
                                    break;
                                case Rule.DoesNotContain:
                                case Rule.DoesNotStartWith:
                                case Rule.DoesNotEndWith:
                                    foreach (string text in orderedTexts)
                                    {
                                        // Kept only when no condition hits; example:
                                        // DoesNotStartWith "A;B" drops "Apple" and "Berry" but
                                        // keeps "cherry".
                                        bool add = true;
                                        for (int i = 0; i < conditions.Count; i++)
                                        {
                                            string condition = conditions[i].Trim();

                                            if (!string.IsNullOrEmpty(condition)
                                                && ((rule == Rule.DoesNotContain && text.Contains(condition))
                                                    || (rule == Rule.DoesNotStartWith && text.StartsWith(condition))
                                                    || (rule == Rule.DoesNotEndWith && text.EndsWith(condition))))
                                            {
                                                add = false;
                                                break;
                                            }
                                        }
                                        if (add && !textValues.Contains(text))
                                        {
                                            textValues.Add(text);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }

                            foreach (Shape shape in shprng)
                            {
                                try
                                {
                                    // A row with no colour chosen passes an empty colour string to
                                    // ReplaceColorsConditional.
                                    if (rgi.ColorItem != null && !string.IsNullOrWhiteSpace(rgi.ColorItem.XmlValue))
                                    {
                                        ColorHelpers.ReplaceColorsConditional(shape, textValues.ToArray(), fontColorMode, fontColorsOriginal, rgi.ColorItem.NewXmlValue);
                                    }
                                    else
                                    {
                                        ColorHelpers.ReplaceColorsConditional(shape, textValues.ToArray(), fontColorMode, fontColorsOriginal, "");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    UiHelpers.LogError(ex);
                                }
                                finally
                                {
                                    // Each Shape from the enumeration is released whether or not
                                    // recolouring failed; a failure is logged and the loop moves
                                    // on to the next shape.
                                    Marshal.ReleaseComObject(shape);
                                }
                            }
                        }
                    }
                    // Rules mode ends here; the finally block still restores the cursor.
                    return;
                }

                // Gradient mode needs both colours; without either, nothing is applied.
                ColorItem startItem = StartColorEdit.EditValue as ColorItem;
                if (startItem == null)
                {
                    return;
                }

                ColorItem endItem = EndColorEdit.EditValue as ColorItem;
                if (endItem == null)
                {
                    return;
                }

                int startIndex = RangeStartEdit.SelectedIndex;
                int endIndex = RangeEndEdit.SelectedIndex;
                // At least two values are needed; RangeEdit_SelectedIndexChanged keeps start
                // before end, so equal indices mean a one-value range.
                if (startIndex >= endIndex)
                {
                    return;
                }

                // Discrete: each value in the range gets its own evenly spaced colour regardless
                // of its number; example: indices 2 to 4 give three colours at positions 0, 0.5
                // and 1.
                if (DiscreteRadio.Checked)
                {
                    List<Color> colors = GetGradientColors(startItem, endItem, endIndex - startIndex + 1);

                    for (int colorIndex = 0; colorIndex < colors.Count; colorIndex++)
                    {
                        string colorXml = ColorHelpers.ToHtml(colors[colorIndex]);
                        // colorIndex 0 maps to orderedTexts[startIndex], so colours follow the
                        // sorted order.
                        string[] textValues = new[] { orderedTexts[startIndex + colorIndex] };

                        foreach (Shape shape in shprng)
                        {
                            try
                            {
                                ColorHelpers.ReplaceColorsConditional(shape, textValues.ToArray(), fontColorMode, fontColorsOriginal, colorXml);
                            }
                            catch (Exception ex)
                            {
                                UiHelpers.LogError(ex);
                            }
                            finally
                            {
                                Marshal.ReleaseComObject(shape);
                            }
                        }
                    }
                }
                else
                {
                    // Proportional: a value's place in the gradient follows its number; example:
                    // range 10 to 30, value 15 gives (15 - 10) / (30 - 10) = 0.25.
                    // ProporationalOrDiscreteEnable checks DiscreteRadio whenever the range holds
                    // text, since GetDecimal would give 0 for it.
                    decimal start = GetDecimal(orderedTexts[startIndex]);
                    decimal end = GetDecimal(orderedTexts[endIndex]);
                    for (int textIndex = startIndex; textIndex <= endIndex; textIndex++)
                    {
                        // Values sort by number, so the position stays between 0 and 1 for every
                        // index in the range.
                        decimal position = (GetDecimal(orderedTexts[textIndex]) - start) / (end - start);

                        Color color = GetGradientColor(startItem, endItem, position);
                        string[] textValues = new[] { orderedTexts[textIndex] };
                        string colorXml = ColorHelpers.ToHtml(color);

                        foreach (Shape shape in shprng)
                        {
                            try
                            {
                                ColorHelpers.ReplaceColorsConditional(shape, textValues.ToArray(), fontColorMode, fontColorsOriginal, colorXml);
                            }
                            catch (Exception ex)
                            {
                                UiHelpers.LogError(ex);
                            }
                            finally
                            {
                                Marshal.ReleaseComObject(shape);
                            }
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns count colours evenly spaced from start to end inclusive; the first is the start
        /// colour itself, and a count of 1 returns only it without dividing by count - 1. Example:
        /// count 3 gives positions 0, 0.5 and 1.
        /// </summary>
        private List<Color> GetGradientColors(ColorItem startItem, ColorItem endItem, int count)
        {
            List<Color> colors = new List<Color>();

            Color start = startItem.Color;

            colors.Add(start);
            for (int i = 1; i < count; i++)
            {
                decimal position = (decimal)i / (count - 1);
                Color color = GetGradientColor(startItem, endItem, position);
                colors.Add(color);
            }
            return colors;
        }

        private Color GetGradientColor(ColorItem startItem, ColorItem endItem, decimal position)
        {
            Color start = startItem.Color;
            Color end = endItem.Color;

            // Interpolates red, green and blue separately, rounding each, with alpha 255. Example:
            // red 0 to 255 at position 0.5 gives 127.5, rounded to 128. Positions outside 0 to 1
            // can push a channel out of range and make FromArgb throw.
            return Color.FromArgb(start.R + (int)Math.Round((end.R - start.R) * position),
                start.G + (int)Math.Round((end.G - start.G) * position),
                start.B + (int)Math.Round((end.B - start.B) * position));
        }

        /// <summary>
        /// Fills both range combos with the sorted distinct texts and selects the full range, first
        /// to last; needs at least one value, since First and Last throw on an empty list.
        /// </summary>
        public void PopulateAutomaticGradientValues()
        {
            foreach (string text in orderedTexts)
            {
                RangeStartEdit.Properties.Items.Add(text);
                RangeEndEdit.Properties.Items.Add(text);
            }
            RangeStartEdit.EditValue = orderedTexts.First();
            RangeEndEdit.EditValue = orderedTexts.Last();

            // Refreshes the proportional/discrete choice for the newly selected range.
            ProporationalOrDiscreteEnable();
        }

        private void PopulateColorEdit()
        {
            // Theme colours are read without a slide, and the same set is used for every ColorItem
            // built below.
            SafeXmlDocument doc = FileHelpers.LoadXmlDocumentInStyle(style, "ColorPalette.xml");
            var themeColors = PowerPointHelpers.GetThemeColors((Slide)null);
            if (doc != null)
            {
                // Without a palette document, the fallback branch lists the theme colour indices
                // instead.
                foreach (System.Xml.XmlElement xmlElementGroup in doc.SelectNodes("/rendavo/palette/group"))
                {
                    bool first = true;

                    // Skips colours marked hide='1' and those with fill, line and font all set to
                    // '0'.
                    foreach (System.Xml.XmlElement xmlElementColor in xmlElementGroup.SelectNodes("color[not(@hide='1') and not(@fill='0' and @line='0' and @font='0')]"))
                    {
                        try
                        {
                            string xmlValue = null;
                            // An rgb attribute wins over a theme attribute; an element with
                            // neither is ignored.
                            if (xmlElementColor.HasAttribute("rgb"))
                            {
                                xmlValue = xmlElementColor.GetAttribute("rgb");
                            }
                            else if (xmlElementColor.HasAttribute("theme"))
                            {
                                xmlValue = xmlElementColor.GetAttribute("theme");
                            }
                            if (xmlValue != null)
                            {
                                ColorItem colorItem = new ColorItem(xmlValue, themeColors, xmlElementColor.GetAttributeInCurrentCulture("name"));
                                // Only the first colour of each group gets BeginGroup, marking
                                // where the group starts in the lists.
                                colorItem.BeginGroup = first;
                                // The same ColorItem instance goes into the rules grid editor and
                                // both gradient combos.
                                ColorEdit.Items.Add(colorItem);
                                StartColorEdit.Properties.Items.Add(colorItem);
                                EndColorEdit.Properties.Items.Add(colorItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A bad entry is logged with its XML and the style, then skipped; the
                            // rest of the palette still loads.
                            UiHelpers.LogError(ex);
                            UiHelpers.LogError(xmlElementColor.OuterXml);
                            UiHelpers.LogError("Style: " + style?.Name + " (" + style?.Id + ")");
                        }

                        first = false;
                    }
                }
            }
            else
            {
                foreach (Microsoft.Office.Core.MsoThemeColorIndex index in PowerPointHelpers.ThemeColorIndices10)
                {
                    // The numeric value of the theme colour index serves as the colour's value,
                    // like a palette theme attribute.
                    ColorItem colorItem = new ColorItem(((int)index).ToString(), themeColors, null);
                    ColorEdit.Items.Add(colorItem);
                    StartColorEdit.Properties.Items.Add(colorItem);
                    EndColorEdit.Properties.Items.Add(colorItem);
                }
            }

            // A More Colors entry closes each of the three lists, after the palette or theme
            // colours.
            ColorItem colorItemMoreColors = new ColorItem(resources.GetString("MoreColors"), true, true);
            ColorEdit.Items.Add(colorItemMoreColors);
            StartColorEdit.Properties.Items.Add(colorItemMoreColors);
            EndColorEdit.Properties.Items.Add(colorItemMoreColors);
        }

        /// <summary>
        /// Starts at 1; Enum.GetValues lists members in value order, which sets the order in the
        /// rule combo, and each member name forms the resource key Rule_&lt;name&gt;.
        /// </summary>
        private enum Rule
        {
            Between = 1,
            Greater,
            Less,
            GreaterThanOrEqual,
            LessThanOrEqual,
            Equal,
            NotEqual,
            Contains,
            DoesNotContain,
            StartsWith,
            DoesNotStartWith,
            EndsWith,
            DoesNotEndWith
        }

        /// <summary>
        /// One row of the rules grid, bound by field name to RuleColumn, ConditionsColumn and
        /// ColorColumn.
        /// </summary>
        private class RulesGridItem
        {
            public RuleItem RuleItem { get; set; }

            public string Conditions { get; set; }

            public ColorItem ColorItem { get; set; }

            /// <summary>
            /// The parameterless constructor lets the BindingList create a row when the user adds
            /// one through the grid's new-item row.
            /// </summary>
            public RulesGridItem()
            {
            }

            /// <summary>
            /// Used by AutoRulesButton_Click, which leaves the colour empty for the user to choose.
            /// </summary>
            public RulesGridItem(RuleItem ruleItem, string conditions, ColorItem colorItem = null)
            {
                RuleItem = ruleItem;
                Conditions = conditions;
                ColorItem = colorItem;
            }
        }

        /// <summary>
        /// One distinct value with how often it occurs; bound to ValuesGrid, whose IsNumeric cell
        /// shows an icon.
        /// </summary>
        private class ValuesGridItem
        {
            public string Text { get; set; }

            public decimal Value { get; set; }

            public int Frequency { get; set; }

            public bool IsNumeric { get; private set; }

            public ValuesGridItem(string text, int frequency)
            {
                Text = text;
                Frequency = frequency;

                decimal value;
                // Parsed with the form's static culture and styles; a non-number gets Value 0 and
                // IsNumeric false.
                IsNumeric = decimal.TryParse(text, numberStyles, culture, out value);
                Value = value;
            }

            public ValuesGridItem()
            {
            }
        }

        /// <summary>
        /// Pairs a rule with its localised name; the combo shows Name through ToString.
        /// </summary>
        private class RuleItem
        {
            public Rule Rule { get; private set; }

            public string Name { get; private set; }

            public RuleItem(Rule rule, string name)
            {
                Rule = rule;
                Name = name;
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Bound to RulesGrid; OkButton_Click reads it and AutoRulesButton_Click clears and refills
        /// it.
        /// </summary>
        private BindingList<RulesGridItem> rulesGridItems = new BindingList<RulesGridItem>();
        /// <summary>
        /// Original run colours per text frame, filled once by GetFontColorsFromSelectedShapes and
        /// passed to every ReplaceColorsConditional call; keys are live COM objects released on
        /// form closing.
        /// </summary>
        private Dictionary<TextFrame2, List<TextRangeRGB>> fontColorsOriginal = new Dictionary<TextFrame2, List<TextRangeRGB>>();
        /// <summary>
        /// One RuleItem per rule, shared by the rule combo and AutoRulesButton_Click, so generated
        /// rows hold the same instances the combo lists.
        /// </summary>
        private Dictionary<Rule, RuleItem> ruleItems = new Dictionary<Rule, RuleItem>();

        private class TextComparer : IComparer<string>
        {
            public TextComparer()
            {
            }

            /// <summary>
            /// Orders numbers by value ahead of all text, and text by culture-sensitive
            /// string.Compare. Example: "b", "10", "2", "a" sort as 2, 10, a, b.
            /// </summary>
            public int Compare(string s1, string s2)
            {
                bool s1IsNumeric = decimal.TryParse(s1, numberStyles, culture, out decimal n1);
                bool s2IsNumeric = decimal.TryParse(s2, numberStyles, culture, out decimal n2);

                if (s1IsNumeric && s2IsNumeric)
                {
                    return n1.CompareTo(n2);
                }
                else if (s1IsNumeric)
                {
                    return -1;
                }
                else if (s2IsNumeric)
                {
                    return 1;
                }
                else
                {
                    return string.Compare(s1, s2);
                }
            }
        }

        private void PopulateRuleEdit()
        {
            // Each Rule gets one entry; Add would throw on a second call, so this runs once, from
            // the constructor.
            foreach (Rule rule in Enum.GetValues(typeof(Rule)))
            {
                ruleItems.Add(rule, new RuleItem(rule, resources.GetString(string.Format("Rule_{0}", rule))));
            }

            RuleEdit.Items.AddRange(ruleItems.Values);
        }

        private void RuleEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Posting at once stores the new rule in the row, so the Conditions placeholder, which
            // depends on the rule, updates without leaving the cell.
            if (RulesGridView.PostEditor())
            {
                RulesGridView.UpdateCurrentRow();
            }
        }

        private void RulesGridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // Empty Conditions cells draw the placeholder from
            // RulesGridView_CustomColumnDisplayText in grey italics; all other cells draw
            // normally.
            if (e.Column == ConditionsColumn
                && string.IsNullOrEmpty(e.CellValue as string))
            {
                e.Cache.DrawString(e.DisplayText, new System.Drawing.Font(e.Appearance.GetFont(), FontStyle.Italic), Brushes.Gray, e.Bounds);
                e.Handled = true;
            }
            else
            {
                e.DefaultDraw();
            }
        }

        private void RulesGridView_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            // The rule is read from the row's data, since the placeholder in the Conditions cell
            // depends on it.
            RuleItem ruleItem = (sender as DevExpress.XtraGrid.Views.Base.ColumnView).GetListSourceRowCellValue(e.ListSourceRowIndex, "RuleItem") as RuleItem;

            if (ruleItem != null && e.Column == ConditionsColumn && e.ListSourceRowIndex != int.MinValue)
            {
                // Only empty conditions get a placeholder: a range hint for Between, a single
                // value for the four comparisons, a list for every other rule.
                if (e.Value == null || e.Value.ToString() == "")
                {
                    switch (ruleItem.Rule)
                    {
                        case Rule.Between:
                            e.DisplayText = resources.GetString("ConditionsColumn_Between");
                            break;
                        case Rule.Greater:
                        case Rule.Less:
                        case Rule.GreaterThanOrEqual:
                        case Rule.LessThanOrEqual:
                            e.DisplayText = resources.GetString("ConditionsColumn_Value");
                            break;
                        default:
                            e.DisplayText = resources.GetString("ConditionsColumn_List");
                            break;
                    }
                }
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape closes the form; other keys keep the default handling.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void ReplaceColorsGridControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                int[] selectedRows = RulesGridView.GetSelectedRows();
                // Deletes from the end of the selection backwards; removing a row shifts the
                // handles after it, so going from higher handles to lower keeps the rest valid.
                for (int i = selectedRows.Length - 1; i >= 0; i--)
                {
                    RulesGridView.DeleteRow(selectedRows[i]);
                }
            }
        }

        private void AutomaticGradientRadio_CheckedChanged(object sender, EventArgs e)
        {
            AutomaticGradientOrRulesEnable();
        }

        private void RulesRadio_CheckedChanged(object sender, EventArgs e)
        {
            AutomaticGradientOrRulesEnable();
        }

        /// <summary>
        /// Enables the rules grid and its button in rules mode and the colour and range editors in
        /// gradient mode, then refreshes the proportional/discrete radios for the current range.
        /// </summary>
        private void AutomaticGradientOrRulesEnable()
        {
            RulesGrid.Enabled = RulesRadio.Checked;
            AutoRulesButton.Enabled = RulesRadio.Checked;

            StartColorEdit.Enabled = AutomaticGradientRadio.Checked;
            EndColorEdit.Enabled = AutomaticGradientRadio.Checked;
            StartColorLabel.Enabled = AutomaticGradientRadio.Checked;
            EndColorLabel.Enabled = AutomaticGradientRadio.Checked;
            RangeStartEdit.Enabled = AutomaticGradientRadio.Checked;
            RangeEndEdit.Enabled = AutomaticGradientRadio.Checked;

            ProporationalOrDiscreteEnable();
        }

        private void ProporationalOrDiscreteEnable()
        {
            // Example: start index 1 and end index 3 check items 1, 2 and 3; relies on both combos
            // having a selection with start not after end.
            bool hasNonNumeric = valueItems.GetRange(RangeStartEdit.SelectedIndex, (RangeEndEdit.SelectedIndex - RangeStartEdit.SelectedIndex) + 1).Any(i => !i.IsNumeric);

            // Proportional is offered only in gradient mode with an all-numeric range; the checked
            // state is reset on every call, so a range change overrides the user's earlier choice.
            ProportionalRadio.Enabled = AutomaticGradientRadio.Checked && !hasNonNumeric;
            DiscreteRadio.Enabled = AutomaticGradientRadio.Checked;

            ProportionalRadio.Checked = !hasNonNumeric;
            DiscreteRadio.Checked = hasNonNumeric;
        }

        private void AutoRulesButton_Click(object sender, EventArgs e)
        {
            // Existing rules are replaced only after the user confirms.
            if (rulesGridItems.Count > 0)
            {
                if (UiHelpers.AskQuestion(resources.GetString("AutoRulesButton_Confirm"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }

            rulesGridItems.Clear();
            // Values that did not pass the number-format check get one Equal rule per distinct
            // text, in sorted order.
            if (result == FormatHelpers.CheckNumberFormatResult.Invalid)
            {
                foreach (string t in orderedTexts)
                {
                    RulesGridItem rgi = new RulesGridItem(ruleItems[Rule.Equal], t);
                    rulesGridItems.Add(rgi);
                }
            }
            else
            {
                using (Forms.TextInput txt = new Forms.TextInput(resources.GetString("NumberOfSegments_Prompt"), resources.GetString("NumberOfSegments_Caption"), ""))
                {
                    txt.StartPosition = FormStartPosition.CenterParent;

                    if (txt.ShowDialog(this) == DialogResult.OK)
                    {
                        int count;
                        // A non-integer or a count below 1 shows a warning; cancelling the prompt
                        // does nothing.
                        if (int.TryParse(txt.Input, out count) && count > 0)
                        {
                            decimal start = GetDecimal(orderedTexts.First());
                            // Segment width over the whole value span; example: values 0 to 10 in
                            // 4 segments give 2.5.
                            decimal distance = Math.Abs((GetDecimal(orderedTexts.Last()) - start) / count);

                            int decimals = 0;
                            // Adds decimals until the rounded width is nonzero and within 10% of
                            // the true width. Example 2.5: zero decimals round to 2 (midpoint to
                            // even), 25% off, so one decimal is used; 0.03 needs two. A width of 0
                            // stays at zero decimals.
                            while (distance != 0 && (Math.Round(distance, decimals) == 0 || Math.Abs((distance / Math.Round(distance, decimals)) - 1) > 0.1m))
                            {
                                decimals++;
                            }

                            string format = string.Format("f{0}", decimals);
                            for (int i = 0; i < count; i++)
                            {
                                decimal min;
                                decimal max;
                                min = start + (i * distance);
                                max = start + ((i + 1) * distance);

                                // Example with 0 to 10 in 4 segments and US English: 0.0-2.5,
                                // 2.5-5.0, 5.0-7.5, 7.5-10.0; Between is inclusive, so a value on
                                // a shared bound such as 2.5 matches two rows.
                                string condition = min.ToString(format, culture) + "-" + max.ToString(format, culture);
                                RulesGridItem rgi = new RulesGridItem(ruleItems[Rule.Between], condition);
                                rulesGridItems.Add(rgi);
                            }
                        }
                        else
                        {
                            UiHelpers.ShowWarning(resources.GetString("NumberOfSegments_Invalid"), FormLocation.NearCursor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the original run colours of each shape's text frame, or of each selected cell in
        /// a table; frames without text are skipped.
        /// </summary>
        public void GetFontColorsFromSelectedShapes()
        {
            foreach (Shape shape in shprng)
            {
                Table tbl = null;
                Rows rows = null;
                Columns cols = null;

                TextFrame2 parentTextFrame2 = null;

                try
                {
                    if (PowerPointHelpers.IsTable(shape))
                    {
                        tbl = (Table)shape.Table;
                        rows = tbl.Rows;
                        cols = tbl.Columns;

                        var selection = PowerPointHelpers.GetCellSelection(tbl);

                        for (int row = 1; row <= rows.Count; row++)
                        {
                            for (int col = 1; col <= cols.Count; col++)
                            {
                                // The selection array is zero-based while Rows, Columns and Cell
                                // are one-based.
                                if (selection[row - 1, col - 1])
                                {
                                    Cell cell = null;
                                    Microsoft.Office.Interop.PowerPoint.Shape shpCell = null;
                                    TextFrame2 tf = null;
                                    try
                                    {
                                        cell = tbl.Cell(row, col);
                                        shpCell = cell.Shape;
                                        tf = shpCell.TextFrame2;

                                        if (tf.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                                        {
                                            // The frame stored as a key must stay alive until
                                            // FormClosing releases it.
                                            fontColorsOriginal.Add(tf, GetRunsRGB(tf));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        UiHelpers.LogError(ex);
                                    }
                                    finally
                                    {
                                        // A frame stored as a key is kept; any other frame, and
                                        // the cell shape and cell, are released here even after an
                                        // error.
                                        if (tf != null && !fontColorsOriginal.ContainsKey(tf))
                                        {
                                            Marshal.ReleaseComObject(tf);
                                        }
                                        if (shpCell != null) Marshal.ReleaseComObject(shpCell);
                                        if (cell != null) Marshal.ReleaseComObject(cell);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            parentTextFrame2 = shape.TextFrame2;

                            if (parentTextFrame2.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                fontColorsOriginal.Add(parentTextFrame2, GetRunsRGB(parentTextFrame2));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    // As for cells: a stored frame is kept, everything else obtained for this
                    // shape, the shape included, is released.
                    if (parentTextFrame2 != null && !fontColorsOriginal.ContainsKey(parentTextFrame2))
                    {
                        Marshal.ReleaseComObject(parentTextFrame2);
                    }
                    if (cols != null) Marshal.ReleaseComObject(cols);
                    if (rows != null) Marshal.ReleaseComObject(rows);
                    if (tbl != null) Marshal.ReleaseComObject(tbl);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        private List<TextRangeRGB> GetRunsRGB(TextFrame2 tf)
        {
            Microsoft.Office.Core.TextRange2 tr = tf.TextRange;
            // Passing -1 for start and length asks for every run of the text.
            Microsoft.Office.Core.TextRange2 runs = tr.get_Runs(-1, -1);

            List<TextRangeRGB> runsRGB = new List<TextRangeRGB>();
            foreach (Microsoft.Office.Core.TextRange2 r in runs)
            {
                var font = r.Font;
                var fill = font.Fill;
                var col = fill.ForeColor;
                // Records each run with its font fill's RGB value; the font, fill and colour
                // objects are released each pass.
                runsRGB.Add(new TextRangeRGB(r, col.RGB));

                Marshal.ReleaseComObject(col);
                Marshal.ReleaseComObject(fill);
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(r);
            }
            Marshal.ReleaseComObject(runs);
            Marshal.ReleaseComObject(tr);
            return runsRGB;
        }

        public decimal GetDecimal(string s)
        {
            // Unparseable text returns 0, the value TryParse leaves on failure, so the result
            // means something only for numeric text.
            decimal.TryParse(s, numberStyles, culture, out decimal ret);
            return ret;
        }

        private void ValuesGridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // The IsNumeric cell shows a centred icon instead of True/False: the text is cleared,
            // the default background drawn, then the image placed at the cell centre.
            if (e.Column == IsNumericColumn)
            {
                e.DisplayText = string.Empty;
                e.DefaultDraw();
                bool numeric = (bool)e.CellValue;
                var image = (Image)resources.GetObject(numeric ? "Numeric_Image" : "Alphabetic_Image");
                e.Cache.DrawImage(image, (e.Bounds.Left + e.Bounds.Right) / 2 - (image.Width / 2), (e.Bounds.Top + e.Bounds.Bottom) / 2 - (image.Height / 2));
            }
        }

        private void ColorEdit_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            // Clears the text of the start and end colour combos so no colour name is displayed.
            e.DisplayText = "";
        }

        private void RangeEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only when both combos have a selection and start lies after end; example: start
            // 5 and end 2 become start 2 and end 5.
            if (!rangeChanging && RangeStartEdit.SelectedIndex > -1 && RangeEndEdit.SelectedIndex > -1 && RangeStartEdit.SelectedIndex > RangeEndEdit.SelectedIndex)
            {
                try
                {
                    // The swap raises this event again for each combo; the flag stops those nested
                    // calls from swapping back.
                    rangeChanging = true;

                    int startIndex = RangeStartEdit.SelectedIndex;
                    int endIndex = RangeEndEdit.SelectedIndex;

                    RangeEndEdit.SelectedIndex = startIndex;
                    RangeStartEdit.SelectedIndex = endIndex;
                }
                finally
                {
                    rangeChanging = false;
                }
            }

            // Runs on every change, including the nested calls raised by the swap.
            ProporationalOrDiscreteEnable();
        }

        /// <summary>
        /// Disposes the designer components; the COM text frames are released in FormClosing
        /// instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Radio group 0 picks gradient or rules, group 1 proportional or
        /// discrete, group 2 the font colour mode; Apply is the accept button and Close the cancel
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            RulesGrid = new DevExpress.XtraGrid.GridControl();
            RulesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            RuleColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            RuleEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ConditionsColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ColorColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            ColorEdit = new RepositoryItemColorComboBox();
            CloseButton = new DevExpress.XtraEditors.SimpleButton();
            ButtonPanel = new FlowLayoutPanel();
            OkButton = new DevExpress.XtraEditors.SimpleButton();
            ValuesGrid = new DevExpress.XtraGrid.GridControl();
            ValuesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            IsNumericColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            ValueColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            FrequencyColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            RulesRadio = new DevExpress.XtraEditors.CheckEdit();
            AutomaticGradientRadio = new DevExpress.XtraEditors.CheckEdit();
            AutoRulesButton = new DevExpress.XtraEditors.SimpleButton();
            ContrastingColorsRadio = new DevExpress.XtraEditors.CheckEdit();
            HiddenRadio = new DevExpress.XtraEditors.CheckEdit();
            OriginalRadio = new DevExpress.XtraEditors.CheckEdit();
            DistinctValuesLabel = new DevExpress.XtraEditors.LabelControl();
            DistinctValues = new DevExpress.XtraEditors.LabelControl();
            ValuesTotal = new DevExpress.XtraEditors.LabelControl();
            ValuesTotalLabel = new DevExpress.XtraEditors.LabelControl();
            AutomaticGradientPanel = new FlowLayoutPanel();
            StartColorLabel = new DevExpress.XtraEditors.LabelControl();
            StartColorEdit = new ColorComboBoxEdit();
            EndColorLabel = new DevExpress.XtraEditors.LabelControl();
            EndColorEdit = new ColorComboBoxEdit();
            RangeLabel = new DevExpress.XtraEditors.LabelControl();
            RangeStartEdit = new telteZo.Controls.ComboBoxAutoWidth();
            DashLabel = new DevExpress.XtraEditors.LabelControl();
            RangeEndEdit = new telteZo.Controls.ComboBoxAutoWidth();
            FontLabel = new DevExpress.XtraEditors.LabelControl();
            DiscreteRadio = new DevExpress.XtraEditors.CheckEdit();
            ProportionalRadio = new DevExpress.XtraEditors.CheckEdit();
            AutoRulesButtonPanel = new FlowLayoutPanel();
            HintLabel = new DevExpress.XtraEditors.LabelControl();
            FontPanel = new FlowLayoutPanel();
            ((ISupportInitialize)RulesGrid).BeginInit();
            ((ISupportInitialize)RulesGridView).BeginInit();
            ((ISupportInitialize)RuleEdit).BeginInit();
            ((ISupportInitialize)textEdit).BeginInit();
            ((ISupportInitialize)ColorEdit).BeginInit();
            ButtonPanel.SuspendLayout();
            ((ISupportInitialize)ValuesGrid).BeginInit();
            ((ISupportInitialize)ValuesGridView).BeginInit();
            ((ISupportInitialize)RulesRadio.Properties).BeginInit();
            ((ISupportInitialize)AutomaticGradientRadio.Properties).BeginInit();
            ((ISupportInitialize)ContrastingColorsRadio.Properties).BeginInit();
            ((ISupportInitialize)HiddenRadio.Properties).BeginInit();
            ((ISupportInitialize)OriginalRadio.Properties).BeginInit();
            AutomaticGradientPanel.SuspendLayout();
            ((ISupportInitialize)StartColorEdit.Properties).BeginInit();
            ((ISupportInitialize)EndColorEdit.Properties).BeginInit();
            ((ISupportInitialize)RangeStartEdit.Properties).BeginInit();
            ((ISupportInitialize)RangeEndEdit.Properties).BeginInit();
            ((ISupportInitialize)DiscreteRadio.Properties).BeginInit();
            ((ISupportInitialize)ProportionalRadio.Properties).BeginInit();
            AutoRulesButtonPanel.SuspendLayout();
            FontPanel.SuspendLayout();
            SuspendLayout();
            // 
            // RulesGrid
            // 
            RulesGrid.AllowDrop = true;
            gridLevelNode1.RelationName = "Level1";
            RulesGrid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] { gridLevelNode1 });
            RulesGrid.Location = new Point(369, 123);
            RulesGrid.MainView = RulesGridView;
            RulesGrid.Name = "RulesGrid";
            RulesGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { textEdit, RuleEdit, ColorEdit });
            RulesGrid.Size = new Size(574, 285);
            RulesGrid.TabIndex = 86;
            RulesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { RulesGridView });
            RulesGrid.PreviewKeyDown += new PreviewKeyDownEventHandler(ReplaceColorsGridControl_PreviewKeyDown);
            // 
            // RulesGridView
            // 
            RulesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { RuleColumn, ConditionsColumn, ColorColumn });
            RulesGridView.GridControl = RulesGrid;
            RulesGridView.Name = "RulesGridView";
            RulesGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            RulesGridView.OptionsCustomization.AllowColumnMoving = false;
            RulesGridView.OptionsCustomization.AllowFilter = false;
            RulesGridView.OptionsCustomization.AllowGroup = false;
            RulesGridView.OptionsCustomization.AllowQuickHideColumns = false;
            RulesGridView.OptionsDetail.EnableMasterViewMode = false;
            RulesGridView.OptionsMenu.EnableColumnMenu = false;
            RulesGridView.OptionsMenu.EnableFooterMenu = false;
            RulesGridView.OptionsMenu.EnableGroupPanelMenu = false;
            RulesGridView.OptionsNavigation.AutoFocusNewRow = true;
            RulesGridView.OptionsSelection.MultiSelect = true;
            RulesGridView.OptionsView.BestFitMaxRowCount = 0;
            RulesGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            RulesGridView.OptionsView.RowAutoHeight = true;
            RulesGridView.OptionsView.ShowGroupPanel = false;
            RulesGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            RulesGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(RulesGridView_CustomDrawCell);
            RulesGridView.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(RulesGridView_CustomColumnDisplayText);
            // 
            // RuleColumn
            // 
            RuleColumn.Caption = "Rule";
            RuleColumn.ColumnEdit = RuleEdit;
            RuleColumn.FieldName = "RuleItem";
            RuleColumn.Name = "RuleColumn";
            RuleColumn.Visible = true;
            RuleColumn.VisibleIndex = 0;
            RuleColumn.Width = 167;
            // 
            // RuleEdit
            // 
            RuleEdit.AutoHeight = false;
            RuleEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            RuleEdit.DropDownRows = 11;
            RuleEdit.HideSelection = false;
            RuleEdit.Name = "RuleEdit";
            RuleEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            RuleEdit.EditValueChanged += new EventHandler(RuleEdit_EditValueChanged);
            // 
            // ConditionsColumn
            // 
            ConditionsColumn.Caption = "Conditions";
            ConditionsColumn.ColumnEdit = textEdit;
            ConditionsColumn.FieldName = "Conditions";
            ConditionsColumn.Name = "ConditionsColumn";
            ConditionsColumn.Visible = true;
            ConditionsColumn.VisibleIndex = 1;
            ConditionsColumn.Width = 230;
            // 
            // textEdit
            // 
            textEdit.AutoHeight = false;
            textEdit.Name = "textEdit";
            textEdit.NullValuePrompt = "Test...";
            textEdit.NullValuePromptShowForEmptyValue = true;
            // 
            // ColorColumn
            // 
            ColorColumn.Caption = "Color";
            ColorColumn.ColumnEdit = ColorEdit;
            ColorColumn.FieldName = "ColorItem";
            ColorColumn.Name = "ColorColumn";
            ColorColumn.Visible = true;
            ColorColumn.VisibleIndex = 2;
            ColorColumn.Width = 154;
            // 
            // ColorEdit
            // 
            ColorEdit.AutoHeight = false;
            ColorEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ColorEdit.DropDownRows = 11;
            ColorEdit.HideSelection = false;
            ColorEdit.Name = "ColorEdit";
            ColorEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // CloseButton
            // 
            CloseButton.AllowFocus = false;
            CloseButton.DialogResult = DialogResult.Cancel;
            CloseButton.Location = new Point(228, 0);
            CloseButton.Margin = new Padding(10, 0, 0, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new Size(62, 23);
            CloseButton.TabIndex = 91;
            CloseButton.Text = "&Close";
            CloseButton.Click += new EventHandler(CloseButton_Click);
            // 
            // ButtonPanel
            // 
            ButtonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ButtonPanel.BackColor = Color.Transparent;
            ButtonPanel.Controls.Add(CloseButton);
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            ButtonPanel.Location = new Point(653, 460);
            ButtonPanel.Margin = new Padding(0, 10, 0, 0);
            ButtonPanel.Name = "ButtonPanel";
            ButtonPanel.Size = new Size(290, 23);
            ButtonPanel.TabIndex = 92;
            // 
            // OkButton
            // 
            OkButton.AllowFocus = false;
            OkButton.Location = new Point(118, 0);
            OkButton.Margin = new Padding(10, 0, 0, 0);
            OkButton.Name = "OkButton";
            OkButton.Size = new Size(100, 23);
            OkButton.TabIndex = 7;
            OkButton.Text = "&Apply";
            OkButton.Click += new EventHandler(OkButton_Click);
            // 
            // ValuesGrid
            // 
            ValuesGrid.AllowDrop = true;
            ValuesGrid.Anchor = AnchorStyles.Top;
            ValuesGrid.Location = new Point(7, 15);
            ValuesGrid.MainView = ValuesGridView;
            ValuesGrid.Margin = new Padding(0);
            ValuesGrid.Name = "ValuesGrid";
            ValuesGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { textEdit });
            ValuesGrid.Size = new Size(305, 393);
            ValuesGrid.TabIndex = 95;
            ValuesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ValuesGridView });
            // 
            // ValuesGridView
            // 
            ValuesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { IsNumericColumn, ValueColumn, FrequencyColumn });
            ValuesGridView.GridControl = ValuesGrid;
            ValuesGridView.Name = "ValuesGridView";
            ValuesGridView.OptionsCustomization.AllowColumnMoving = false;
            ValuesGridView.OptionsCustomization.AllowFilter = false;
            ValuesGridView.OptionsCustomization.AllowGroup = false;
            ValuesGridView.OptionsCustomization.AllowQuickHideColumns = false;
            ValuesGridView.OptionsDetail.EnableMasterViewMode = false;
            ValuesGridView.OptionsMenu.EnableColumnMenu = false;
            ValuesGridView.OptionsMenu.EnableFooterMenu = false;
            ValuesGridView.OptionsMenu.EnableGroupPanelMenu = false;
            ValuesGridView.OptionsNavigation.AutoFocusNewRow = true;
            ValuesGridView.OptionsSelection.MultiSelect = true;
            ValuesGridView.OptionsView.RowAutoHeight = true;
            ValuesGridView.OptionsView.ShowGroupPanel = false;
            ValuesGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            ValuesGridView.OptionsView.ShowIndicator = false;
            ValuesGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(ValuesGridView_CustomDrawCell);
            // 
            // IsNumericColumn
            // 
            IsNumericColumn.ColumnEdit = textEdit;
            IsNumericColumn.FieldName = "IsNumeric";
            IsNumericColumn.Name = "IsNumericColumn";
            IsNumericColumn.OptionsColumn.AllowEdit = false;
            IsNumericColumn.OptionsColumn.AllowFocus = false;
            IsNumericColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            IsNumericColumn.OptionsColumn.AllowIncrementalSearch = false;
            IsNumericColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            IsNumericColumn.OptionsColumn.AllowMove = false;
            IsNumericColumn.OptionsColumn.AllowShowHide = false;
            IsNumericColumn.OptionsColumn.AllowSize = false;
            IsNumericColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            IsNumericColumn.OptionsColumn.FixedWidth = true;
            IsNumericColumn.OptionsColumn.ReadOnly = true;
            IsNumericColumn.OptionsColumn.ShowCaption = false;
            IsNumericColumn.OptionsColumn.TabStop = false;
            IsNumericColumn.OptionsFilter.AllowFilter = false;
            IsNumericColumn.Visible = true;
            IsNumericColumn.VisibleIndex = 0;
            IsNumericColumn.Width = 20;
            // 
            // ValueColumn
            // 
            ValueColumn.Caption = "Value";
            ValueColumn.FieldName = "Text";
            ValueColumn.Name = "ValueColumn";
            ValueColumn.OptionsColumn.AllowEdit = false;
            ValueColumn.OptionsColumn.AllowFocus = false;
            ValueColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            ValueColumn.OptionsColumn.AllowIncrementalSearch = false;
            ValueColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            ValueColumn.OptionsColumn.AllowMove = false;
            ValueColumn.OptionsColumn.AllowShowHide = false;
            ValueColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            ValueColumn.OptionsColumn.ReadOnly = true;
            ValueColumn.OptionsColumn.TabStop = false;
            ValueColumn.OptionsFilter.AllowFilter = false;
            ValueColumn.Visible = true;
            ValueColumn.VisibleIndex = 1;
            ValueColumn.Width = 191;
            // 
            // FrequencyColumn
            // 
            FrequencyColumn.Caption = "Frequency";
            FrequencyColumn.FieldName = "Frequency";
            FrequencyColumn.Name = "FrequencyColumn";
            FrequencyColumn.OptionsColumn.AllowEdit = false;
            FrequencyColumn.OptionsColumn.AllowFocus = false;
            FrequencyColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            FrequencyColumn.OptionsColumn.AllowIncrementalSearch = false;
            FrequencyColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            FrequencyColumn.OptionsColumn.AllowMove = false;
            FrequencyColumn.OptionsColumn.AllowShowHide = false;
            FrequencyColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            FrequencyColumn.OptionsColumn.ReadOnly = true;
            FrequencyColumn.OptionsColumn.TabStop = false;
            FrequencyColumn.OptionsFilter.AllowFilter = false;
            FrequencyColumn.Visible = true;
            FrequencyColumn.VisibleIndex = 2;
            FrequencyColumn.Width = 76;
            // 
            // RulesRadio
            // 
            RulesRadio.Location = new Point(352, 100);
            RulesRadio.Name = "RulesRadio";
            RulesRadio.Properties.AllowFocused = false;
            RulesRadio.Properties.Caption = "Rules";
            RulesRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            RulesRadio.Properties.RadioGroupIndex = 0;
            RulesRadio.Size = new Size(48, 19);
            RulesRadio.TabIndex = 100;
            RulesRadio.TabStop = false;
            RulesRadio.CheckedChanged += new EventHandler(RulesRadio_CheckedChanged);
            // 
            // AutomaticGradientRadio
            // 
            AutomaticGradientRadio.EditValue = true;
            AutomaticGradientRadio.Location = new Point(352, 12);
            AutomaticGradientRadio.Name = "AutomaticGradientRadio";
            AutomaticGradientRadio.Properties.AllowFocused = false;
            AutomaticGradientRadio.Properties.Caption = "Automatic Gradient";
            AutomaticGradientRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            AutomaticGradientRadio.Properties.RadioGroupIndex = 0;
            AutomaticGradientRadio.Size = new Size(148, 19);
            AutomaticGradientRadio.TabIndex = 101;
            AutomaticGradientRadio.CheckedChanged += new EventHandler(AutomaticGradientRadio_CheckedChanged);
            // 
            // AutoRulesButton
            // 
            AutoRulesButton.AllowFocus = false;
            AutoRulesButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            AutoRulesButton.Location = new Point(106, 0);
            AutoRulesButton.Margin = new Padding(20, 0, 0, 0);
            AutoRulesButton.Name = "AutoRulesButton";
            AutoRulesButton.Size = new Size(219, 20);
            AutoRulesButton.TabIndex = 102;
            AutoRulesButton.Text = "Create Rules Automatically";
            AutoRulesButton.Click += new EventHandler(AutoRulesButton_Click);
            // 
            // ContrastingColorsRadio
            // 
            ContrastingColorsRadio.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            ContrastingColorsRadio.EditValue = true;
            ContrastingColorsRadio.Location = new Point(0, 0);
            ContrastingColorsRadio.Margin = new Padding(0, 0, 20, 0);
            ContrastingColorsRadio.Name = "ContrastingColorsRadio";
            ContrastingColorsRadio.Properties.AllowFocused = false;
            ContrastingColorsRadio.Properties.Caption = "Contrasting Colors";
            ContrastingColorsRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            ContrastingColorsRadio.Properties.RadioGroupIndex = 2;
            ContrastingColorsRadio.Size = new Size(127, 19);
            ContrastingColorsRadio.TabIndex = 103;
            // 
            // HiddenRadio
            // 
            HiddenRadio.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            HiddenRadio.Location = new Point(147, 0);
            HiddenRadio.Margin = new Padding(0, 0, 20, 0);
            HiddenRadio.Name = "HiddenRadio";
            HiddenRadio.Properties.AllowFocused = false;
            HiddenRadio.Properties.Caption = "Fill";
            HiddenRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            HiddenRadio.Properties.RadioGroupIndex = 2;
            HiddenRadio.Size = new Size(49, 19);
            HiddenRadio.TabIndex = 104;
            HiddenRadio.TabStop = false;
            // 
            // OriginalRadio
            // 
            OriginalRadio.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            OriginalRadio.Location = new Point(216, 0);
            OriginalRadio.Margin = new Padding(0, 0, 20, 0);
            OriginalRadio.Name = "OriginalRadio";
            OriginalRadio.Properties.AllowFocused = false;
            OriginalRadio.Properties.Caption = "Original";
            OriginalRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            OriginalRadio.Properties.RadioGroupIndex = 2;
            OriginalRadio.Size = new Size(67, 19);
            OriginalRadio.TabIndex = 105;
            OriginalRadio.TabStop = false;
            // 
            // DistinctValuesLabel
            // 
            DistinctValuesLabel.Location = new Point(32, 416);
            DistinctValuesLabel.Margin = new Padding(0, 3, 10, 3);
            DistinctValuesLabel.Name = "DistinctValuesLabel";
            DistinctValuesLabel.Size = new Size(68, 13);
            DistinctValuesLabel.TabIndex = 106;
            DistinctValuesLabel.Text = "distinct values";
            // 
            // DistinctValues
            // 
            DistinctValues.Appearance.Options.UseTextOptions = true;
            DistinctValues.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            DistinctValues.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            DistinctValues.Location = new Point(9, 416);
            DistinctValues.Margin = new Padding(0, 3, 10, 3);
            DistinctValues.Name = "DistinctValues";
            DistinctValues.Size = new Size(18, 13);
            DistinctValues.TabIndex = 107;
            DistinctValues.Text = "xxx";
            // 
            // ValuesTotal
            // 
            ValuesTotal.Appearance.Options.UseTextOptions = true;
            ValuesTotal.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            ValuesTotal.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            ValuesTotal.Location = new Point(9, 432);
            ValuesTotal.Margin = new Padding(0, 3, 10, 3);
            ValuesTotal.Name = "ValuesTotal";
            ValuesTotal.Size = new Size(18, 13);
            ValuesTotal.TabIndex = 109;
            ValuesTotal.Text = "yyy";
            // 
            // ValuesTotalLabel
            // 
            ValuesTotalLabel.Location = new Point(32, 432);
            ValuesTotalLabel.Margin = new Padding(0, 3, 10, 3);
            ValuesTotalLabel.Name = "ValuesTotalLabel";
            ValuesTotalLabel.Size = new Size(56, 13);
            ValuesTotalLabel.TabIndex = 108;
            ValuesTotalLabel.Text = "values total";
            // 
            // AutomaticGradientPanel
            // 
            AutomaticGradientPanel.BackColor = Color.Transparent;
            AutomaticGradientPanel.Controls.Add(StartColorLabel);
            AutomaticGradientPanel.Controls.Add(StartColorEdit);
            AutomaticGradientPanel.Controls.Add(EndColorLabel);
            AutomaticGradientPanel.Controls.Add(EndColorEdit);
            AutomaticGradientPanel.Controls.Add(RangeLabel);
            AutomaticGradientPanel.Controls.Add(RangeStartEdit);
            AutomaticGradientPanel.Controls.Add(DashLabel);
            AutomaticGradientPanel.Controls.Add(RangeEndEdit);
            AutomaticGradientPanel.Location = new Point(369, 32);
            AutomaticGradientPanel.Margin = new Padding(0, 10, 0, 0);
            AutomaticGradientPanel.Name = "AutomaticGradientPanel";
            AutomaticGradientPanel.Size = new Size(574, 21);
            AutomaticGradientPanel.TabIndex = 110;
            // 
            // StartColorLabel
            // 
            StartColorLabel.Location = new Point(0, 3);
            StartColorLabel.Margin = new Padding(0, 3, 10, 0);
            StartColorLabel.Name = "StartColorLabel";
            StartColorLabel.Size = new Size(24, 13);
            StartColorLabel.TabIndex = 102;
            StartColorLabel.Text = "Start";
            // 
            // StartColorEdit
            // 
            StartColorEdit.Location = new Point(34, 0);
            StartColorEdit.Margin = new Padding(0, 0, 20, 0);
            StartColorEdit.Name = "StartColorEdit";
            StartColorEdit.Properties.AllowFocused = false;
            StartColorEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            StartColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            StartColorEdit.Properties.DropDownRows = 9;
            StartColorEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            StartColorEdit.Size = new Size(36, 20);
            StartColorEdit.TabIndex = 100;
            StartColorEdit.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(ColorEdit_CustomDisplayText);
            // 
            // EndColorLabel
            // 
            EndColorLabel.Location = new Point(90, 3);
            EndColorLabel.Margin = new Padding(0, 3, 10, 0);
            EndColorLabel.Name = "EndColorLabel";
            EndColorLabel.Size = new Size(18, 13);
            EndColorLabel.TabIndex = 103;
            EndColorLabel.Text = "End";
            // 
            // EndColorEdit
            // 
            EndColorEdit.Location = new Point(118, 0);
            EndColorEdit.Margin = new Padding(0, 0, 40, 0);
            EndColorEdit.Name = "EndColorEdit";
            EndColorEdit.Properties.AllowFocused = false;
            EndColorEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            EndColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            EndColorEdit.Properties.DropDownRows = 9;
            EndColorEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            EndColorEdit.Size = new Size(36, 20);
            EndColorEdit.TabIndex = 101;
            EndColorEdit.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(ColorEdit_CustomDisplayText);
            // 
            // RangeLabel
            // 
            RangeLabel.Location = new Point(194, 3);
            RangeLabel.Margin = new Padding(0, 3, 10, 0);
            RangeLabel.Name = "RangeLabel";
            RangeLabel.Size = new Size(31, 13);
            RangeLabel.TabIndex = 103;
            RangeLabel.Text = "Range";
            // 
            // RangeStartEdit
            // 
            RangeStartEdit.EditValue = "1";
            RangeStartEdit.Location = new Point(235, 0);
            RangeStartEdit.Margin = new Padding(0, 0, 10, 0);
            RangeStartEdit.Name = "RangeStartEdit";
            RangeStartEdit.Properties.AllowFocused = false;
            RangeStartEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            RangeStartEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            RangeStartEdit.Properties.DropDownRows = 9;
            RangeStartEdit.Properties.EditFormat.FormatString = "##0.#";
            RangeStartEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            RangeStartEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            RangeStartEdit.Size = new Size(68, 20);
            RangeStartEdit.TabIndex = 112;
            RangeStartEdit.SelectedIndexChanged += new EventHandler(RangeEdit_SelectedIndexChanged);
            // 
            // DashLabel
            // 
            DashLabel.Location = new Point(313, 3);
            DashLabel.Margin = new Padding(0, 3, 9, 0);
            DashLabel.Name = "DashLabel";
            DashLabel.Size = new Size(4, 13);
            DashLabel.TabIndex = 114;
            DashLabel.Text = "-";
            // 
            // RangeEndEdit
            // 
            RangeEndEdit.EditValue = "1";
            RangeEndEdit.Location = new Point(326, 0);
            RangeEndEdit.Margin = new Padding(0, 0, 10, 0);
            RangeEndEdit.Name = "RangeEndEdit";
            RangeEndEdit.Properties.AllowFocused = false;
            RangeEndEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            RangeEndEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            RangeEndEdit.Properties.DropDownRows = 9;
            RangeEndEdit.Properties.EditFormat.FormatString = "##0.#";
            RangeEndEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            RangeEndEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            RangeEndEdit.Size = new Size(68, 20);
            RangeEndEdit.TabIndex = 115;
            RangeEndEdit.SelectedIndexChanged += new EventHandler(RangeEdit_SelectedIndexChanged);
            // 
            // FontLabel
            // 
            FontLabel.Location = new Point(352, 417);
            FontLabel.Margin = new Padding(0, 6, 6, 0);
            FontLabel.Name = "FontLabel";
            FontLabel.Size = new Size(22, 13);
            FontLabel.TabIndex = 111;
            FontLabel.Text = "Font";
            // 
            // DiscreteRadio
            // 
            DiscreteRadio.Location = new Point(369, 75);
            DiscreteRadio.Margin = new Padding(3, 0, 10, 0);
            DiscreteRadio.Name = "DiscreteRadio";
            DiscreteRadio.Properties.AllowFocused = false;
            DiscreteRadio.Properties.Caption = "Discrete - the values will be distributed evenly across the color spectrum";
            DiscreteRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            DiscreteRadio.Properties.RadioGroupIndex = 1;
            DiscreteRadio.Size = new Size(574, 19);
            DiscreteRadio.TabIndex = 113;
            DiscreteRadio.TabStop = false;
            // 
            // ProportionalRadio
            // 
            ProportionalRadio.EditValue = true;
            ProportionalRadio.Location = new Point(369, 56);
            ProportionalRadio.Margin = new Padding(0, 3, 10, 0);
            ProportionalRadio.Name = "ProportionalRadio";
            ProportionalRadio.Properties.AllowFocused = false;
            ProportionalRadio.Properties.Caption = "Proportional - the values will be distributed proportionally across the color spectrum";
            ProportionalRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            ProportionalRadio.Properties.RadioGroupIndex = 1;
            ProportionalRadio.Size = new Size(574, 19);
            ProportionalRadio.TabIndex = 112;
            // 
            // AutoRulesButtonPanel
            // 
            AutoRulesButtonPanel.Controls.Add(AutoRulesButton);
            AutoRulesButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            AutoRulesButtonPanel.Location = new Point(618, 100);
            AutoRulesButtonPanel.Name = "AutoRulesButtonPanel";
            AutoRulesButtonPanel.Size = new Size(325, 20);
            AutoRulesButtonPanel.TabIndex = 114;
            // 
            // HintLabel
            // 
            HintLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            HintLabel.Appearance.ForeColor = Color.FromArgb(192, 42, 38);
            HintLabel.Appearance.Options.UseFont = true;
            HintLabel.Appearance.Options.UseForeColor = true;
            HintLabel.Appearance.Options.UseTextOptions = true;
            HintLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            HintLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            HintLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            HintLabel.Location = new Point(7, 455);
            HintLabel.Margin = new Padding(0, 3, 10, 3);
            HintLabel.Name = "HintLabel";
            HintLabel.Size = new Size(305, 28);
            HintLabel.TabIndex = 108;
            // 
            // FontPanel
            // 
            FontPanel.Controls.Add(ContrastingColorsRadio);
            FontPanel.Controls.Add(HiddenRadio);
            FontPanel.Controls.Add(OriginalRadio);
            FontPanel.Location = new Point(352, 433);
            FontPanel.Name = "FontPanel";
            FontPanel.Size = new Size(591, 19);
            FontPanel.TabIndex = 116;
            // 
            // ConditionalFormatting
            // 
            AcceptButton = OkButton;
            Appearance.BackColor = Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = CloseButton;
            ClientSize = new Size(952, 495);
            Controls.Add(DiscreteRadio);
            Controls.Add(ProportionalRadio);
            Controls.Add(FontPanel);
            Controls.Add(AutoRulesButtonPanel);
            Controls.Add(FontLabel);
            Controls.Add(AutomaticGradientPanel);
            Controls.Add(ValuesTotal);
            Controls.Add(HintLabel);
            Controls.Add(ValuesTotalLabel);
            Controls.Add(DistinctValues);
            Controls.Add(DistinctValuesLabel);
            Controls.Add(RulesRadio);
            Controls.Add(AutomaticGradientRadio);
            Controls.Add(ValuesGrid);
            Controls.Add(ButtonPanel);
            Controls.Add(RulesGrid);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = telteZo.Properties.Resources.Logo;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConditionalFormatting";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Conditional Formatting";
            FormClosing += new FormClosingEventHandler(ConditionalFormatting_FormClosing);
            ((ISupportInitialize)RulesGrid).EndInit();
            ((ISupportInitialize)RulesGridView).EndInit();
            ((ISupportInitialize)RuleEdit).EndInit();
            ((ISupportInitialize)textEdit).EndInit();
            ((ISupportInitialize)ColorEdit).EndInit();
            ButtonPanel.ResumeLayout(false);
            ((ISupportInitialize)ValuesGrid).EndInit();
            ((ISupportInitialize)ValuesGridView).EndInit();
            ((ISupportInitialize)RulesRadio.Properties).EndInit();
            ((ISupportInitialize)AutomaticGradientRadio.Properties).EndInit();
            ((ISupportInitialize)ContrastingColorsRadio.Properties).EndInit();
            ((ISupportInitialize)HiddenRadio.Properties).EndInit();
            ((ISupportInitialize)OriginalRadio.Properties).EndInit();
            AutomaticGradientPanel.ResumeLayout(false);
            AutomaticGradientPanel.PerformLayout();
            ((ISupportInitialize)StartColorEdit.Properties).EndInit();
            ((ISupportInitialize)EndColorEdit.Properties).EndInit();
            ((ISupportInitialize)RangeStartEdit.Properties).EndInit();
            ((ISupportInitialize)RangeEndEdit.Properties).EndInit();
            ((ISupportInitialize)DiscreteRadio.Properties).EndInit();
            ((ISupportInitialize)ProportionalRadio.Properties).EndInit();
            AutoRulesButtonPanel.ResumeLayout(false);
            FontPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
