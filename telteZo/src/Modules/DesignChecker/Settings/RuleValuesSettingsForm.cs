using DevExpress.XtraEditors;
using telteZo.Resources;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Settings
{
    /// <summary>
    /// Edits a rule's values: one row per value, one column per attribute the rule reads. The
    /// profile's values are shown if it has any, otherwise the style's; OK writes the rows into the
    /// profile.
    /// </summary>
    public class RuleValuesSettingsForm : XtraForm
    {
        private readonly string[] Attributes;

        private XmlElement xProfileRule;
        private DataTable values = new DataTable();

        protected RuleValuesSettingsForm(XmlElement xRule, XmlElement xProfileRule, string[] attributes, CustomizableResourceManager resources)
        {
            Attributes = attributes;
            this.xProfileRule = xProfileRule;
            Text = resources.GetString("Form_Text");
            foreach (string attribute in Attributes)
            {
                values.Columns.Add(attribute);
            }
            // The profile's values replace the rule's as a whole, so a single profile value hides
            // all of the rule's values.
            var xValues = xProfileRule.SelectNodes("values/value").Count > 0 ? xProfileRule.SelectNodes("values/value") : xRule.SelectNodes("values/value");
            foreach (XmlElement xValue in xValues)
            {
                // GetAttribute gives an empty string for a missing attribute, so every loaded cell
                // holds a string.
                values.Rows.Add(Attributes.Select(a => (object)xValue.GetAttribute(a)).ToArray());
            }

            var grid = new DataGridView { Name = "ValuesGrid", Dock = DockStyle.Fill, DataSource = values };
            // Headers come from the resources as "<attribute>Column_Caption". They are set after
            // binding because the bound columns exist only then.
            grid.DataBindingComplete += (s, e) => { foreach (DataGridViewColumn c in grid.Columns) c.HeaderText = resources.GetString(c.Name + "Column_Caption"); };
            var okButton = new SimpleButton { Name = "OkButton", Text = resources.GetString("OkButton_Text"), Dock = DockStyle.Right };
            okButton.Click += OkButton_Click;
            var closeButton = new SimpleButton { Name = "CloseButton", Text = resources.GetString("CloseButton_Text"), Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var buttons = new PanelControl { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(closeButton);
            Controls.Add(grid);
            Controls.Add(buttons);
            CancelButton = closeButton;
        }

        /// <summary>
        /// Replaces the profile's values with the rows; empty cells leave their attribute out.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            XmlElement xValues = (XmlElement)xProfileRule.SelectSingleNode("values");
            if (xValues == null)
            {
                xValues = xProfileRule.OwnerDocument.CreateElement("values");
                xProfileRule.AppendChild(xValues);
            }
            else
            {
                // This drops every old child of values, so the rows written below are the whole
                // new list.
                xValues.IsEmpty = true;
            }

            foreach (DataRow row in values.Rows)
            {
                // Deleted rows stay in the table, and reading their fields would throw.
                if (row.RowState == DataRowState.Deleted) continue;
                XmlElement xValue = xValues.OwnerDocument.CreateElement("value");
                foreach (string attribute in Attributes)
                {
                    // Convert.ToString turns DBNull, as in a new row's untouched cell, into an
                    // empty string.
                    string value = Convert.ToString(row[attribute]);
                    if (value.Length > 0) xValue.SetAttribute(attribute, value);
                }
                xValues.AppendChild(xValue);
            }
            // The XML is already written when OK is reported.
            DialogResult = DialogResult.OK;
        }
    }
}
