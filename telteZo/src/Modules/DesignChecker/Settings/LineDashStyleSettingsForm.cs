/*
 * A dialog for editing the list of allowed line dash styles of one rule. The constructor localizes
 * the captions, fills the combo editor with eight dash-style choices, and binds a BindingList of
 * rows to the grid. The rows are read from the profile rule element, or from the rule element when
 * the profile gives none. Apply writes the list back into the profile rule and closes. Cancel
 * closes without writing. Pressing Delete removes the selected rows.
 */
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.DesignChecker;
using Microsoft.Office.Core;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Settings
{
    public partial class LineDashStyleSettingsForm : XtraForm
    {
        #region Local Classes

        /// <summary>
        /// One grid row. The column's FieldName "Style" binds to the Style property, so the combo
        /// editor sets it from its DashStyle items.
        /// </summary>
        private class Value
        {
            #region Properties

            public DashStyle Style { get; set; }

            #endregion


            #region Constructors

            public Value(int style)
            {
                Style = new DashStyle(style);
            }

            /// <summary>
            /// A public parameterless constructor lets the BindingList create rows for the grid's
            /// new-item row at the bottom, with style 1 as the default.
            /// </summary>
            public Value()
            {
                Style = new DashStyle();
            }

            #endregion


            #region ToString Method

            public override string ToString() => Style.ToString();

            #endregion
        }


        private class DashStyle
        {
            #region Properties

            public int Style { get; set; }

            private CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Model));

            #endregion


            #region Constructors

            public DashStyle(int style)
            {
                Style = style;
            }

            public DashStyle()
            {
                Style = 1;
            }

            #endregion


            #region ToString Method

            /// <summary>
            /// Looks up the label in the model resources using the name of the MsoLineDashStyle
            /// member for the number.
            /// </summary>
            public override string ToString() => modelResources.GetString(((MsoLineDashStyle)Style).ToString());

            #endregion
        }

        #endregion


        #region Private Variables

        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Settings.LineDashStyleSettingsForm));

        private XmlElement xRule;
        private XmlElement xProfileRule;
        private BindingList<Value> values;

        #endregion


        #region Constructors

        public LineDashStyleSettingsForm(XmlElement xRule, XmlElement xProfileRule)
        {
            InitializeComponent();

            this.xRule = xRule;
            this.xProfileRule = xProfileRule;

            Text = resources.GetString("Form_Text");
            TitleLabel.Text = resources.GetString("TitleLabel_Text");
            LineDashStyleColumn.Caption = resources.GetString("LineDashStyleColumn_Caption");
            CloseButton.Text = resources.GetString("CloseButton_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // The dropdown lists the items in this order. Only styles 1 to 8 are offered, which
            // matches the range that ReadValues accepts.
            LineDashStyleEdit.Items.Add(new DashStyle(1));
            LineDashStyleEdit.Items.Add(new DashStyle(3));
            LineDashStyleEdit.Items.Add(new DashStyle(2));
            LineDashStyleEdit.Items.Add(new DashStyle(4));
            LineDashStyleEdit.Items.Add(new DashStyle(5));
            LineDashStyleEdit.Items.Add(new DashStyle(6));
            LineDashStyleEdit.Items.Add(new DashStyle(7));
            LineDashStyleEdit.Items.Add(new DashStyle(8));

            ReadValues();
        }

        #endregion


        #region Private Methods

        private void ReadValues()
        {
            values = new BindingList<Value>();

            // Profile values take precedence, and the rule's values act only as defaults. For
            // example, a profile whose only value is style="0" leaves the count at 0, so the
            // rule's values are loaded instead.
            ReadValues(xProfileRule);

            if (values.Count == 0)
            {
                ReadValues(xRule);
            }

            ValuesGrid.DataSource = values;
        }

        private void ReadValues(XmlElement xElement)
        {
            foreach (XmlElement xValue in xElement.SelectNodes("values/value"))
            {
                int style = FileHelpers.ParseInt(xValue.GetAttribute("style"), 0);
                // A missing or unparsable attribute parses to 0 and is skipped, like any number
                // outside 1 to 8.
                if ((style < 1) || (style > 8)) continue;
                values.Add(new Value(style));
            }
        }

        private void WriteValues()
        {
            // If a values element already exists, setting IsEmpty removes its children. The saved
            // list then replaces the old one instead of being appended to it.
            XmlElement xValues = (XmlElement)xProfileRule.SelectSingleNode("values");
            if (xValues == null)
            {
                xValues = xProfileRule.OwnerDocument.CreateElement("values");
                xProfileRule.AppendChild(xValues);
            }
            else xValues.IsEmpty = true;

            foreach (Value value in values)
            {
                XmlElement xValue = xValues.OwnerDocument.CreateElement("value");
                // Writes the numeric style into the same attribute that ReadValues parses.
                xValue.SetAttribute("style", value.Style.Style.ToString());
                xValues.AppendChild(xValue);
            }
        }

        /// <summary>
        /// Only the profile rule element is changed. xRule is never written.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            WriteValues();
            Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ValuesGrid_ProcessGridKey(object sender, KeyEventArgs e)
        {
            var grid = sender as DevExpress.XtraGrid.GridControl;
            var view = grid.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;

            // Rows are deleted only while no cell editor is open, so Delete inside an editor still
            // reaches the editor. Setting Handled stops the grid's own handling of the key.
            if (e.KeyData == Keys.Delete
                && view.ActiveEditor == null)
            {
                view.DeleteSelectedRows();
                e.Handled = true;
            }
        }

        #endregion
    }
}
