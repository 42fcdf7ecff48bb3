/*
 * Edits the list of allowed line spacing entries for a design-checker rule, stored as XML, and
 * writes them back when Apply is clicked. The constructor localizes the captions, sizes the
 * columns from measured text, fills the two combo lists, and then loads the rows. The profile
 * rule's values/value children are read first, and the base rule's are used only when the profile
 * yields none. Each grid row is a Value held in a BindingList. CustomRowCellEdit picks each space
 * cell's spin editor from that row's LineRule flag, and Apply rewrites only the profile rule's
 * values element.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using telteZo.Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Settings
{
    public partial class LineSpacingSettingsForm : XtraForm
    {
        /// <summary>
        /// Static so that the nested LineRule and IndentLevel classes can use it in their ToString
        /// overrides to produce localized display text.
        /// </summary>
        private static Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Modules.DesignChecker.Settings.LineSpacingSettingsForm));

        /// <summary>
        /// Base rule, read only as a fallback when the profile rule has no values; it is never
        /// written.
        /// </summary>
        private XmlElement xRule;
        /// <summary>
        /// Profile rule, read first and the only element WriteValues changes.
        /// </summary>
        private XmlElement xProfileRule;
        /// <summary>
        /// Grid data source; edits, added rows and deleted rows all land here and reach the XML
        /// only through WriteValues.
        /// </summary>
        private BindingList<Value> values;

        public LineSpacingSettingsForm(XmlElement xRule, XmlElement xProfileRule)
        {
            InitializeComponent();

            this.xRule = xRule;
            this.xProfileRule = xProfileRule;

            Text = resources.GetString("Form_Text");
            TitleLabel.Text = resources.GetString("TitleLabel_Text");
            IndentLevelColumn.Caption = resources.GetString("IndentLevelColumn_Caption");
            SpaceBeforeColumn.Caption = resources.GetString("SpaceBeforeColumn_Caption");
            SpaceAfterColumn.Caption = resources.GetString("SpaceAfterColumn_Caption");
            SpaceWithinColumn.Caption = resources.GetString("SpaceWithinColumn_Caption");
            CloseButton.Text = resources.GetString("CloseButton_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            // Widths follow the localized text plus 10 px, so longer translations are not clipped.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            ValuesView.GetViewInfo();

            using (Graphics g = CreateGraphics())
            {
                // Level 0 displays as the "All" text, so that text plus 30 px for the drop-down
                // button is the minimum width of the Level column.
                int w = LineRuleBeforeColumn.AppearanceHeader.CalcTextSizeInt(g, resources.GetString("All"), int.MaxValue).Width + 30;

                IndentLevelColumn.Width = Math.Max(w, IndentLevelColumn.AppearanceHeader.CalcTextSizeInt(g, IndentLevelColumn.Caption, int.MaxValue).Width + 10);
                SpaceBeforeColumn.Width = SpaceBeforeColumn.AppearanceHeader.CalcTextSizeInt(g, SpaceBeforeColumn.Caption, int.MaxValue).Width + 10;
                SpaceAfterColumn.Width = SpaceAfterColumn.AppearanceHeader.CalcTextSizeInt(g, SpaceAfterColumn.Caption, int.MaxValue).Width + 10;
                SpaceWithinColumn.Width = SpaceWithinColumn.AppearanceHeader.CalcTextSizeInt(g, SpaceWithinColumn.Caption, int.MaxValue).Width + 10;

                // The rule columns have no caption and show either "Lines" or "Pt", so all three
                // get the width of "Lines" plus 30 px.
                w = LineRuleBeforeColumn.AppearanceHeader.CalcTextSizeInt(g, resources.GetString("Lines"), int.MaxValue).Width + 30;

                LineRuleBeforeColumn.Width = w;
                LineRuleAfterColumn.Width = w;
                LineRuleWithinColumn.Width = w;

                // Only the width changes. Example: w = 60 and the four other columns 50, 90, 80
                // and 90 give 39 + 10 + 180 + 310 = 539.
                ClientSize = new Size(
                    39 + ValuesGrid.Left + 3 * w + IndentLevelColumn.Width + SpaceBeforeColumn.Width + SpaceAfterColumn.Width + SpaceWithinColumn.Width,
                    ClientSize.Height);
            }

            // Index 0 shows "Pt" (false) and index 1 shows "Lines" (true).
            RuleEdit.Items.AddRange(new object[] { new LineRule(false), new LineRule(true) });

            // Levels 0 to 9, where 0 is listed as "All".
            for (int i = 0; i < 10; i++)
            {
                IndentLevelEdit.Items.Add(new IndentLevel(i));
            }

            ReadValues();
        }

        private void ReadValues()
        {
            // A new list on each call, so earlier rows never carry over.
            values = new BindingList<Value>();

            ReadValues(xProfileRule);
            if (values.Count == 0)
            {
                // Fallback only when the profile had no value elements at all.
                ReadValues(xRule);
            }

            ValuesGrid.DataSource = values;
        }

        private void ReadValues(XmlElement xElement)
        {
            // The defaults passed for absent attributes match Value's parameterless constructor: 0
            // pt before and after, 1 line within, and level 0.
            foreach (XmlElement xValue in xElement.SelectNodes("values/value"))
            {
                decimal spaceBefore = FileHelpers.ParseDecimal(xValue.GetAttribute("spaceBefore"), 0);
                decimal spaceAfter = FileHelpers.ParseDecimal(xValue.GetAttribute("spaceAfter"), 0);
                decimal spaceWithin = FileHelpers.ParseDecimal(xValue.GetAttribute("spaceWithin"), 1);
                bool lineRuleBefore = FileHelpers.ParseBool(xValue.GetAttribute("lineRuleBefore"), false);
                bool lineRuleAfter = FileHelpers.ParseBool(xValue.GetAttribute("lineRuleAfter"), false);
                bool lineRuleWithin = FileHelpers.ParseBool(xValue.GetAttribute("lineRuleWithin"), true);
                int indentLevel = FileHelpers.ParseInt(xValue.GetAttribute("indentLevel"),0);

                values.Add(new Value(spaceBefore, spaceAfter, spaceWithin, lineRuleBefore, lineRuleAfter, lineRuleWithin, indentLevel));
            }
        }

        private void WriteValues()
        {
            // The existing values element is reused, and setting IsEmpty to true removes all its
            // children, so the list fully replaces the old entries.
            XmlElement xValues = (XmlElement)xProfileRule.SelectSingleNode("values");
            if (xValues == null)
            {
                xValues = xProfileRule.OwnerDocument.CreateElement("values");
                xProfileRule.AppendChild(xValues);
            }
            else
            {
                xValues.IsEmpty = true;
            }

            // Entries are written in list order, so they include rows the user added and omit rows
            // deleted in the grid.
            foreach (Value value in values)
            {
                XmlElement xValue = xValues.OwnerDocument.CreateElement("value");

                // InvariantCulture keeps the decimal point as '.' whatever the UI culture, so 1.5
                // is written as "1.5" and reads back the same.
                xValue.SetAttribute("spaceBefore", value.SpaceBefore.ToString(CultureInfo.InvariantCulture));
                xValue.SetAttribute("spaceAfter", value.SpaceAfter.ToString(CultureInfo.InvariantCulture));
                xValue.SetAttribute("spaceWithin", value.SpaceWithin.ToString(CultureInfo.InvariantCulture));
                // Flags are stored as "1" or "0".
                xValue.SetAttribute("lineRuleBefore", value.LineRuleBefore.Value ? "1" : "0");
                xValue.SetAttribute("lineRuleAfter", value.LineRuleAfter.Value ? "1" : "0");
                xValue.SetAttribute("lineRuleWithin", value.LineRuleWithin.Value ? "1" : "0");
                xValue.SetAttribute("indentLevel", value.IndentLevel.Value.ToString());

                xValues.AppendChild(xValue);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // This changes only the in-memory profile element; the form itself saves nothing to
            // disk.
            WriteValues();
            Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ValuesGrid_ProcessGridKey(object sender, KeyEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (sender as DevExpress.XtraGrid.GridControl).FocusedView
                as DevExpress.XtraGrid.Views.Grid.GridView;

            // With MultiSelect on, Delete removes every selected row, but only while no cell
            // editor is open, so Delete inside an edited cell still edits text; Handled stops the
            // grid's own handling.
            if (e.KeyData == Keys.Delete && view.ActiveEditor == null)
            {
                view.DeleteSelectedRows();
                e.Handled = true;
            }
        }

        /// <summary>
        /// A grid row; each space value is in lines when its matching LineRule is true and in
        /// points when it is false.
        /// </summary>
        private class Value
        {
            public decimal SpaceBefore { get; set; }
            public decimal SpaceAfter { get; set; }
            public decimal SpaceWithin { get; set; }
            public LineRule LineRuleBefore { get; set; }
            public LineRule LineRuleAfter { get; set; }
            public LineRule LineRuleWithin { get; set; }
            public IndentLevel IndentLevel { get; set; }

            public Value(decimal spaceBefore, decimal spaceAfter, decimal spaceWithin, bool lineRuleBefore, bool lineRuleAfter, bool lineRuleWithin,
                int indentLevel)
            {
                SpaceBefore = spaceBefore;
                SpaceAfter = spaceAfter;
                SpaceWithin = spaceWithin;
                LineRuleBefore = new LineRule(lineRuleBefore);
                LineRuleAfter = new LineRule(lineRuleAfter);
                LineRuleWithin = new LineRule(lineRuleWithin);
                IndentLevel = new IndentLevel(indentLevel);
            }

            public Value()
            {
                SpaceBefore = 0;
                SpaceAfter = 0;
                SpaceWithin = 1;
                LineRuleBefore = new LineRule(false);
                LineRuleAfter = new LineRule(false);
                LineRuleWithin = new LineRule(true);
                IndentLevel = new IndentLevel(0);
            }
        }

        /// <summary>
        /// Wraps the flag so the combo and cell show the localized "Lines" or "Pt" instead of True
        /// or False.
        /// </summary>
        private class LineRule
        {
            public bool Value { get; set; }

            public LineRule(bool value)
            {
                Value = value;
            }

            public override string ToString()
            {
                return Value ? resources.GetString("Lines") : resources.GetString("Pt");
            }
        }

        /// <summary>
        /// Level 0 is displayed as "All"; other levels show their number.
        /// </summary>
        public class IndentLevel
        {
            public int Value { get; set; }

            public IndentLevel(int value)
            {
                Value = value;
            }

            public override string ToString()
            {
                return (Value == 0) ? resources.GetString("All") : Value.ToString();
            }
        }

        /// <summary>
        /// Picks the editor per cell from the row's flag: true uses LineEdit (step 0.05, two
        /// decimals) and false uses SpaceEdit (step 3, one decimal). Switching the flag changes
        /// only the editor; the stored number is not converted.
        /// </summary>
        private void ValuesView_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            Value value = ValuesView.GetRow(e.RowHandle) as Value;
            // When the row holds no Value, the column's designer editor stays in use.
            if (value != null)
            {
                if (e.Column == SpaceBeforeColumn)
                {
                    if (value.LineRuleBefore.Value)
                    {
                        e.RepositoryItem = LineEdit;
                    }
                    else
                    {
                        e.RepositoryItem = SpaceEdit;
                    }
                }
                if (e.Column == SpaceAfterColumn)
                {
                    if (value.LineRuleAfter.Value)
                    {
                        e.RepositoryItem = LineEdit;
                    }
                    else
                    {
                        e.RepositoryItem = SpaceEdit;
                    }
                }
                if (e.Column == SpaceWithinColumn)
                {
                    if (value.LineRuleWithin.Value)
                    {
                        e.RepositoryItem = LineEdit;
                    }
                    else
                    {
                        e.RepositoryItem = SpaceEdit;
                    }
                }
            }
        }
    }
}
