/*
 * A small borderless popup that asks the user to pick one of two styles for a timeline and then
 * applies it. The constructor stores the timeline and builds the controls. Initialize must then be
 * called to fill in the localized captions, which contain the style names, and to widen the form
 * so they fit. Apply passes the choice to the timeline, saves it and closes. Clicking the logo
 * closes the form without applying anything.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.TimelineWizard;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.TimelineWizard
{
    public partial class StyleSelector : XtraForm
    {
        /// <summary>
        /// Static, so every StyleSelector shares one resource lookup; Initialize reads all four
        /// caption keys from it.
        /// </summary>
        static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.TimelineWizard.StyleSelector));

        Timeline timeline;
        public StyleSelector(Timeline timeline)
        {
            this.timeline = timeline;
            InitializeComponent();
            // Replaces the logo image set in the designer with one obtained for this window's
            // handle. Reading Handle also creates the native window at this point.
            Logo.Image = UiHelpers.GetLogo(Handle, true);
        }
        public void Initialize(string oldStyle, string newStyle)
        {
            // The caption format strings receive the style name as argument {0}, so each radio
            // shows which style it stands for.
            NewStyleCheck.Text = string.Format(resources.GetString("NewStyleCheck_Text"), newStyle);
            OldStyleCheck.Text = string.Format(resources.GetString("OldStyleCheck_Text"), oldStyle);
            Heading.Text = resources.GetString("Heading_Text");
            ApplyButton.Text = resources.GetString("ApplyButton_Text");

            // Shrinks each radio to fit its new caption, so that its Right edge reflects the text
            // length used for the form width below.
            NewStyleCheck.Width = NewStyleCheck.CalcBestSize().Width;
            OldStyleCheck.Width = OldStyleCheck.CalcBestSize().Width;

            // This is the fallback gap when the PowerPoint window cannot be read. Otherwise the
            // gap is the logo width scaled for the active window. Any failure is swallowed, and
            // the COM window is released either way.
            int margin = 20;
            Microsoft.Office.Interop.PowerPoint.DocumentWindow pres = null;
            try
            {
                pres = PowerPointHelpers.PptApp.ActiveWindow;
                margin = UiHelpers.Zoom(Logo.Width, pres.HWND);
            }
            catch { }
            finally
            {
                if (pres != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pres);
            }
            int maxRight = new int[] { NewStyleCheck.Right, OldStyleCheck.Right, Heading.Right }.Max();
            // The new width is the rightmost control edge, plus the heading's left inset mirrored
            // on the right, plus two margins. For example, a right edge of 180, an inset of 7 and
            // a margin of 20 give 227.
            ClientSize = new System.Drawing.Size(maxRight + Heading.Left + margin * 2, ClientSize.Height);

            // The logo is anchored top-right, so it follows the resized edge; bringing it to the
            // front keeps it visible if it overlaps a caption.
            Logo.BringToFront();


        }
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            // True means the old style radio is checked. Both radios share one radio group, and
            // the new style starts checked.
            timeline.ApplyStyle(OldStyleCheck.Checked);
            timeline.Save(true);
            Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {

                using (System.Drawing.Pen pen = new System.Drawing.Pen(Constants.CORPORATE_RED))
                {
                    // Width and height are reduced by one because DrawRectangle draws one pixel
                    // past the given size.
                    e.Graphics.DrawRectangle(pen, 0, 0, this.Size.Width - 1, this.Size.Height - 1);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private void Logo_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
