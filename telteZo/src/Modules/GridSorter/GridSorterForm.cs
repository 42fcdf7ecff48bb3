/*
 * A modeless dialog that shows the active PowerPoint presentation's slides in a GridSorterControl,
 * where the user can rearrange them and apply the result. The constructor localizes and sizes the
 * controls and reads the grid scale factor, and Show disables all PowerPoint windows and parents
 * the form to the active document window. The Shown handler then loads the style, the presentation
 * and two tag-based options before swapping the wait labels for the grid. OK applies the grid's
 * changes, stores the options as presentation tags, calls UpdateSlides and closes, and FormClosed
 * re-enables the PowerPoint windows. The pptx field is shared by these handlers and released in
 * Dispose.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.GridSorter.Controls;
using telteZo.Modules.Presentation;
using telteZo.Resources;
using telteZo.Styles;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Modules.GridSorter
{
    public partial class GridSorterForm : XtraForm
    {
        /// <summary>
        /// Static, so every form instance shares one manager for its localized strings.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.GridSorter.GridSorterForm));

        /// <summary>
        /// COM reference set in the Shown handler; Dispose releases it with
        /// Marshal.ReleaseComObject when it is not null.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Presentation pptx;
        private Style style;

        public GridSorterForm()
        {
            // Must run first: the localization below overwrites texts on controls that
            // InitializeComponent creates.
            this.InitializeComponent();

            // Localize
            this.Text = resources.GetString("Form_Text");
            this.GridSlideShowButton.Text = resources.GetString("GridSlideShowButton_Text");
            this.ExportButton.Text = resources.GetString("ExportButton_Text");
            this.NavigationArrowsCheck.Text = resources.GetString("NavigationArrowsCheck_Text");
            this.NavigationArrowsCheck.ToolTip = resources.GetString("NavigationArrowsCheck_ToolTip");
            this.ClientFriendlyCheck.Text = resources.GetString("ClientFriendlyCheck_Text");
            this.ClientFriendlyCheck.ToolTip = resources.GetString("ClientFriendlyCheck_ToolTip");
            this.OkButton.Text = resources.GetString("OkButton_Text");
            this.CloseButton.Text = resources.GetString("CloseButton_Text");

            this.GridSorter.DeleteButtonCaption = resources.GetString("GridSorter_DeleteButtonCaption");
            this.GridSorter.ApplyChangesConfirmation = resources.GetString("GridSorter_ApplyChangesConfirmation");

            this.WaitLabel.Text = resources.GetString("WaitLabel_Text");
            this.WaitInfoLabel.Text = resources.GetString("WaitInfoLabel_Text");
            this.StatusLabel.Text = resources.GetString("StatusLabel_Text");

            // Apply settings
            this.GridSorter.ScaleFactor = Settings.Read("gridSorterScaleFactor", 0.25f);
            // Progress reports from the grid are shown in StatusLabel while it is visible.
            this.GridSorter.StatusUpdated += this.GridSorter_StatusUpdated;

            // Resize buttons
            this.GridSlideShowButton.Width = this.GridSlideShowButton.CalcBestSize().Width + 10;
            this.ExportButton.Width = this.ExportButton.CalcBestSize().Width + 10;
            this.NavigationArrowsCheck.Width = this.NavigationArrowsCheck.CalcBestSize().Width;
            this.ClientFriendlyCheck.Width = this.ClientFriendlyCheck.CalcBestSize().Width;
            this.OkButton.Width = this.OkButton.CalcBestSize().Width + 10;
            this.CloseButton.Width = this.CloseButton.CalcBestSize().Width + 10;
        }

        /// <summary>
        /// Declared with new, so it hides Form.Show only when called through a GridSorterForm
        /// reference; a call through a Form or XtraForm reference skips the window disabling and
        /// parenting.
        /// </summary>
        public new void Show()
        {
            // Paired with EnableAllWindows in the FormClosed handler, so the dialog behaves
            // modally without blocking.
            PowerPointHelpers.DisableAllWindows();

            IntPtr parent = IntPtr.Zero;
            DocumentWindow activeWindow = null;

            // If there is no active window the error is swallowed and parent stays IntPtr.Zero,
            // which leads to the unowned Show below.
            try
            {
                activeWindow = PowerPointHelpers.PptApp.ActiveWindow;
                parent = new IntPtr(activeWindow.HWND);
            }
            catch { }
            finally
            {
                // The HWND has already been copied, so the COM window object can be released at
                // once.
                if (activeWindow != null)
                {
                    Marshal.ReleaseComObject(activeWindow);
                }
            }

            // Mono takes only a control of its own as the owner of a modeless form.
            if (Control.FromHandle(parent) is Control owner)
            {
                // The PowerPoint window becomes the owner, so the dialog stays in front of it.
                this.Show(owner);
            }
            else
            {
                base.Show();
            }
        }

        private void GridSorter_StatusUpdated(object sender, StatusUpdatedEventArgs e)
        {
            this.StatusLabel.Text = string.Format(resources.GetString("StatusLabel_StatusUpdated_" + e.Action), e.Current, e.Total);
        }

        private void GridSorterForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // Input is blocked while loading; Refresh and DoEvents paint the wait labels
                // before the blocking PowerPoint calls start.
                WindowHelpers.EnableWindow(this.Handle, false);
                this.Refresh();
                System.Windows.Forms.Application.DoEvents();

                // Get Style
                style = StyleManager.GetOrSelectStyle();

                // Ppresentation
                this.pptx = PowerPointHelpers.PptApp.ActivePresentation;

                // Settings
                Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                // Any failure reading the tags is ignored and both check edits keep their previous
                // state.
                try
                {
                    tags = pptx.Tags;
                    this.NavigationArrowsCheck.Checked = FileHelpers.ParseBool(tags["RENDAVO_GRIDSORTER_NAVIGATION_ARROWS"], false);
                    this.ClientFriendlyCheck.Checked = FileHelpers.ParseBool(tags["RENDAVO_GRIDSORTER_CLIENT_FRIENDLY"], false);
                }
                catch { }
                finally
                {
                    if (tags != null)
                    {
                        Marshal.ReleaseComObject(tags);
                    }
                }

                // Load Slides
                this.GridSorter.Style = this.style;
                // Style is assigned before Presentation, in that order.
                this.GridSorter.Presentation = this.pptx;

                // Swap in the results
                this.GridSorter.Visible = true;
                this.GridSorter.Focus();

                this.WaitLabel.Visible = false;
                this.WaitInfoLabel.Visible = false;
                this.StatusLabel.Visible = false;
                this.ButtonPanel.Visible = true;
                this.ActionsPanel.Visible = true;
            }
            finally
            {
                // This try has no catch, so a loading error still re-enables and focuses the form
                // before it propagates.
                WindowHelpers.EnableWindow(this.Handle, true);
                WindowHelpers.FocusWindow(this.Handle);
            }

            // Attached only after the loaded values were assigned, so the confirmation handlers
            // apply to later changes only.
            this.NavigationArrowsCheck.EditValueChanging += this.NavigationArrowsCheck_EditValueChanging;
            this.ClientFriendlyCheck.EditValueChanging += this.ClientFriendlyCheck_EditValueChanging;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                WindowHelpers.EnableWindow(this.Handle, false);

                this.GridSorter.Visible = false;
                this.ButtonPanel.Visible = false;
                this.GridSlideShowButton.Visible = false;

                // Switches back to the wait view with a second wait text; StatusLabel is cleared
                // so ApplyChanges progress starts fresh.
                this.WaitLabel.Text = resources.GetString("WaitLabel_Text2");
                this.StatusLabel.Text = "";

                this.WaitLabel.Visible = true;
                this.WaitInfoLabel.Visible = true;
                this.StatusLabel.Visible = true;
                this.Refresh();
                System.Windows.Forms.Application.DoEvents();

                this.GridSorter.ApplyChanges();

                Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                try
                {
                    tags = this.pptx.Tags;
                    // A checked option is stored as tag value "1" and an unchecked one removes its
                    // tag; the Shown handler reads these tags back on the next open. Errors here
                    // are ignored.
                    if (this.NavigationArrowsCheck.Checked)
                    {
                        tags.Add("RENDAVO_GRIDSORTER_NAVIGATION_ARROWS", "1");
                    }
                    else
                    {
                        tags.Delete("RENDAVO_GRIDSORTER_NAVIGATION_ARROWS");
                    }

                    if (this.ClientFriendlyCheck.Checked)
                    {
                        tags.Add("RENDAVO_GRIDSORTER_CLIENT_FRIENDLY", "1");
                    }
                    else
                    {
                        tags.Delete("RENDAVO_GRIDSORTER_CLIENT_FRIENDLY");
                    }
                }
                catch { }
                finally
                {
                    if (tags != null)
                    {
                        Marshal.ReleaseComObject(tags);
                    }
                }

                // Runs last, after the tags already hold the current option values.
                global::telteZo.Modules.GridSorter.GridSorter.UpdateSlides(this.pptx);
            }
            finally
            {
                // The form closes even when applying fails, which in turn raises FormClosed and
                // re-enables the PowerPoint windows.
                this.Close();
            }
        }

        private void GridSorterForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            PowerPointHelpers.EnableAllWindows();
        }
        private void GridSlideShowButton_Click(object sender, EventArgs e)
        {
            // Close comes first, so FormClosed has re-enabled the PowerPoint windows before the
            // slide show starts.
            this.Close();
            Presentation.Presentation.SlideShow(false);
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            // Passes the presentation's Name to the grid's Export.
            this.GridSorter.Export(this.pptx.Name);
        }

        private void NavigationArrowsCheck_EditValueChanging(object sender, ChangingEventArgs e)
        {
            bool doNotAskAgain = false;

            // The prompt appears only when the box is being checked and the hint is not
            // suppressed; because of short-circuiting, unchecking never asks. Cancel sets
            // e.Cancel, so the box stays unchecked, and returns before the do-not-ask choice is
            // saved.
            if ((bool)e.NewValue && !Settings.Read("noGridSorterNavigationArrowsHint", false) && UiHelpers.ShowMessageBoxWithCheck(resources.GetString("NavigationArrowsCheck_Confirm"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, resources.GetString("DoNotAskAgain"), ref doNotAskAgain) == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }

            // Saved only after an OK answer; afterwards the prompt is skipped on every form.
            if (doNotAskAgain)
            {
                Settings.Write("noGridSorterNavigationArrowsHint", true);
            }
        }
        private void ClientFriendlyCheck_EditValueChanging(object sender, ChangingEventArgs e)
        {
            bool doNotAskAgain = false;

            // Same pattern as the navigation arrows handler, with its own message and suppression
            // setting.
            if ((bool)e.NewValue && !Settings.Read("noGridSorterClientFriendlyHint", false) && UiHelpers.ShowMessageBoxWithCheck(resources.GetString("ClientFriendlyCheck_Confirm"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, resources.GetString("DoNotAskAgain"), ref doNotAskAgain) == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }

            if (doNotAskAgain)
            {
                Settings.Write("noGridSorterClientFriendlyHint", true);
            }
        }
    }
}
