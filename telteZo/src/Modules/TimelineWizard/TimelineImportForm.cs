/*
 * Dialog that lets the user choose which parts of a plan to import and, for rows and holidays,
 * whether to add to or replace what exists. The constructor sets the localized captions and sizes
 * the controls to fit them. The Shown handler then either names the layout found in the supplied
 * XML or hides every section but Rows, Holidays and All and shrinks the form to match. The check
 * handlers keep the three-state All box and the OK button in step with the section boxes. The
 * caller reads the public properties once the dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using telteZo.Resources;
using telteZo.Resources.Modules.TimelineWizard;
using telteZo.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Xml;
using System.Globalization;

namespace telteZo.Modules.TimelineWizard
{
    public partial class TimelineImportForm : XtraForm
    {
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.TimelineImportForm));
        /// <summary>
        /// Reuses the section captions of the settings form, so both dialogs name each section the
        /// same way.
        /// </summary>
        private static readonly CustomizableResourceManager resourcesST = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.TimelineSettingsForm));

        public TimelineImportForm(string xml = "")
        {
            InitializeComponent();
            this.xml = xml;
            // Null and empty both select the spreadsheet mode; any other string is treated as XML.
            fromXml = !string.IsNullOrEmpty(xml);

            Logo.Image = UiHelpers.GetLogo(Handle, false);

            Text = resources.GetString(fromXml ? "Form_Text_Xml" : "Form_Text_Excel");
            Heading.Text = resources.GetString("Heading_Text");
            AllCheckEdit.Text = resources.GetString("AllCheckEdit_Text");
            RowsCheckEdit.Text = resources.GetString("RowsCheckEdit_Text");
            BasicsCheckEdit.Text = resourcesST.GetString("BasicsTab_Text");
            CalendarCheckEdit.Text = resourcesST.GetString("CalendarTab_Text");
            HolidaysCheckEdit.Text = resourcesST.GetString("HolidaysTab_Text");
            ColumnsCheckEdit.Text = resourcesST.GetString("ColumnsTab_Text");
            ObjectsCheckEdit.Text = resourcesST.GetString("ObjectsTab_Text");
            AddRowsRadio.Text = resources.GetString("Add");
            ReplaceRowsRadio.Text = resources.GetString("Replace");
            AddHolidaysRadio.Text = resources.GetString("Add");
            ReplaceHolidaysRadio.Text = resources.GetString("Replace");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // Widths are measured after the captions are set, because localized text changes their
            // length; the flow panels then place each radio after the box before it.
            RowsCheckEdit.Width = RowsCheckEdit.CalcBestSize().Width;
            AddRowsRadio.Width = AddRowsRadio.CalcBestSize().Width;
            ReplaceRowsRadio.Width = ReplaceRowsRadio.CalcBestSize().Width;
            HolidaysCheckEdit.Width = HolidaysCheckEdit.CalcBestSize().Width;
            AddHolidaysRadio.Width = AddHolidaysRadio.CalcBestSize().Width;
            ReplaceHolidaysRadio.Width = ReplaceHolidaysRadio.CalcBestSize().Width;

            // The extra 10 pixels keep the caption clear of the button's edges.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
        }

        private string xml;
        private bool fromXml;

        public bool All { get { return AllCheckEdit.Checked; } }
        /// <summary>
        /// When the Rows box is unchecked the result is No, whatever the radios show. Otherwise the
        /// two radios share radio group 0, so Add is returned unless Replace is selected.
        /// </summary>
        public AddOrReplace Rows { get { return RowsCheckEdit.Checked ? (AddRowsRadio.Checked ? AddOrReplace.Add : AddOrReplace.Replace) : AddOrReplace.No; } }
        public bool Basics { get { return BasicsCheckEdit.Checked; } }
        public bool Calendar { get { return CalendarCheckEdit.Checked; } }
        public AddOrReplace Holidays { get { return HolidaysCheckEdit.Checked ? (AddHolidaysRadio.Checked ? AddOrReplace.Add : AddOrReplace.Replace) : AddOrReplace.No; } }
        public bool Columns { get { return ColumnsCheckEdit.Checked; } }
        public bool Objects { get { return ObjectsCheckEdit.Checked; } }
        public bool ProjectPlanLayout { get { return LayoutCheckEdit.Checked; } }

        private void TimelineImportForm_Shown(object sender, EventArgs e)
        {
            if (fromXml)
            {
                SafeXmlDocument x = new SafeXmlDocument();
                x.LoadXml(xml);
                // Only the name attribute of the first layout element under /rendavo/layouts is
                // used, and it fills the placeholder in the Layout caption.
                string name = ((XmlElement)x.SelectSingleNode($"/rendavo/layouts/layout")).GetAttribute("name");

                LayoutCheckEdit.Text = string.Format(resources.GetString("LayoutCheckEdit_Text"), name);
            }
            else
            {
                // i sums the heights, with vertical margins, of the controls left visible, and j
                // sums those of every control. With the designer sizes the hidden controls take 28
                // + 22 + 4 × 25 = 150 pixels, so a 280-pixel-high client area becomes 130.
                int i = 0, j = 0;

                foreach (Control control in MainPanel.Controls)
                {
                    control.Visible = control == RowsPanel || control == HolidaysPanel || control == AllCheckEdit;

                    int height = control.Height + control.Margin.Top + control.Margin.Bottom;

                    if (control.Visible)
                        i += height;

                    j += height;
                }

                int k = j - i;
                ClientSize = new Size(ClientSize.Width, ClientSize.Height - k);
            }

            // Runs after the visibility changes, so the All box reflects only the sections that
            // are still shown.
            UpdateAllCheck();
        }

        private void AllCheckEdit_CheckStateChanged(object sender, EventArgs e)
        {
            // Indeterminate is set here by UpdateAllCheck or the mouse handler, so only a real
            // Checked or Unchecked state is copied to the visible section boxes.
            if (AllCheckEdit.CheckState != CheckState.Indeterminate)
            {
                bool value = AllCheckEdit.Checked;

                foreach (CheckEdit check in GetVisibleChecks())
                {
                    check.Checked = value;
                    check.Checked = value;
                }
            }
        }

        /// <summary>
        /// Moves a Checked All box to the grey state before the click's own toggle runs, so that
        /// toggle starts from Indeterminate rather than from Checked.
        /// </summary>
        private void AllCheckEdit_MouseDown(object sender, MouseEventArgs e)
        {
            CheckEdit check = sender as CheckEdit;

            if (check.CheckState == CheckState.Checked)
                check.CheckState = CheckState.Indeterminate;
        }

        /// <summary>
        /// Shared by all seven section boxes. The radios of Rows and Holidays are enabled only
        /// while their own box is checked.
        /// </summary>
        private void CheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit check = (CheckEdit)sender;
            UpdateAllCheck();

            if (check == RowsCheckEdit)
            {
                AddRowsRadio.Enabled = RowsCheckEdit.Checked;
                ReplaceRowsRadio.Enabled = RowsCheckEdit.Checked;
            }

            if (check == HolidaysCheckEdit)
            {
                AddHolidaysRadio.Enabled = HolidaysCheckEdit.Checked;
                ReplaceHolidaysRadio.Enabled = HolidaysCheckEdit.Checked;
            }
        }

        private void UpdateAllCheck()
        {
            List<CheckEdit> visibleChecks = GetVisibleChecks();

            // When every visible box is checked, All becomes Checked; when none is, Unchecked;
            // when some are, Indeterminate. For example, two of three checked gives Indeterminate.
            // An empty list counts as all checked.
            if (visibleChecks.All(c => c.CheckState == CheckState.Checked))
                AllCheckEdit.CheckState = CheckState.Checked;
            else if (!visibleChecks.Any(c => c.CheckState == CheckState.Checked))
                AllCheckEdit.CheckState = CheckState.Unchecked;
            else
                AllCheckEdit.CheckState = CheckState.Indeterminate;

            // OK stays enabled while at least one visible section is checked, or while there are
            // no visible sections.
            OkButton.Enabled = AllCheckEdit.CheckState != CheckState.Unchecked;
        }

        private List<CheckEdit> GetVisibleChecks()
        {
            // The list is rebuilt on each call and filtered by the Visible property, so after the
            // spreadsheet-mode hiding only Rows and Holidays remain.
            return new List<CheckEdit>()
            {
                LayoutCheckEdit,
                RowsCheckEdit,
                BasicsCheckEdit,
                CalendarCheckEdit,
                HolidaysCheckEdit,
                ColumnsCheckEdit,
                ObjectsCheckEdit,
            }.Where(c => c.Visible).ToList();
        }
    }
}
