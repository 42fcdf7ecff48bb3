/*
 * Applies a chosen bullet style to the unnumbered paragraphs of a PowerPoint text range, and
 * handles layout gallery events that switch the agenda or content slide to a custom layout found
 * by design and layout name. Both paths walk chains of COM objects and release the ones they hold
 * with Marshal.ReleaseComObject, innermost first. The layout handler decides which slide to change
 * by which gallery raised the event, and the display-text handler shows only the layout name for a
 * gallery value.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using telteZo.Helpers;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing;
using System.Windows.Forms;
using static telteZo.Helpers.FormatHelpers;
using static telteZo.Helpers.PowerPointHelpers;
using static telteZo.Helpers.UiHelpers;

namespace telteZo.Styles
{
    public partial class QuickCustomizationForm : DevExpress.XtraEditors.XtraForm
    {
        #region Formatting

        /// <summary>
        /// Leaves the range untouched when GetBullet returns null; otherwise only paragraphs whose
        /// bullet type is unnumbered are changed, and numbered or bullet-less paragraphs pass
        /// through as they were.
        /// </summary>
        private void ApplyBulletFormat(TextRange2 tr)
        {
            Bullet bullet = GetBullet();
            if (bullet == null)
                return;

            // Takes the range's paragraphs as one collection so the loop can read and set the
            // format of each paragraph separately.
            TextRange2 paragraphs = tr.Paragraphs[-1, -1];
            foreach (TextRange2 textRangeLevel in paragraphs)
            {
                ParagraphFormat2 pf2 = textRangeLevel.ParagraphFormat;
                BulletFormat2 bf2 = pf2.Bullet;

                // Skip if not unnumbered bullet

                switch (bf2.Type)
                {
                    case MsoBulletType.msoBulletUnnumbered:
                        // Remember the current bullet indentation
                        float firstLine = pf2.FirstLineIndent;
                        float left = pf2.LeftIndent;

                        // With UseTextColor the bullet follows the text colour and bullet.Color is
                        // ignored; otherwise the colour is written onto the bullet font's fill.
                        // The font choice below follows the same rule.
                        if (bullet.UseTextColor)
                            bf2.UseTextColor = MsoTriState.msoTrue;
                        else
                            AssignColor(bf2.Font.Fill.ForeColor, bullet.Color);

                        if (bullet.UseTextFont)
                            bf2.UseTextFont = MsoTriState.msoTrue;
                        else
                            bf2.Font.Name = bullet.Font;

                        // Character and relative size are set whatever the colour and font
                        // choices, and the indents saved above are written back only after all
                        // these changes.
                        bf2.Character = bullet.Character;
                        bf2.RelativeSize = bullet.RelativeSize;

                        // Restore the bullet indentation
                        pf2.FirstLineIndent = firstLine;
                        pf2.LeftIndent = left;

                        break;
                    default:
                        break;
                }
                // Runs for every paragraph, including those the switch skipped, releasing the
                // bullet, format and paragraph objects in reverse order of acquisition.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(bf2);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pf2);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(textRangeLevel);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(paragraphs);
        }

        #endregion Formatting
        #region Events

        private void ToggleGuidesButton_Click(object sender, EventArgs e)
        {
            // Runs the built-in command with the id GuidesShowHide, which toggles the slide
            // guides.
            ExecuteMso("GuidesShowHide");
        }

        private void LayoutEdit_EditValueChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.PopupGalleryEdit pge = (DevExpress.XtraEditors.PopupGalleryEdit)sender;

            PowerPoint.Slide activeSlide = null;
            dynamic currentLayout = null;
            PowerPoint.Designs designs = null;
            PowerPoint.Design design = null;
            PowerPoint.Master master = null;
            PowerPoint.CustomLayouts customLayouts = null;

            try
            {
                // The agenda gallery acts on the agenda slide; any other gallery sender acts on
                // the content slide.
                activeSlide = GetSlide(pge == AgendaLayoutEdit ? SlideType.Agenda : SlideType.Content);
                DesignLayout dlayout = GetDesignLayout(pge.EditValue);
                if (dlayout != null)
                {
                    // Kept so that choosing the layout the slide already has skips the
                    // reassignment and the forced redraw.
                    currentLayout = activeSlide.CustomLayout;

                    designs = pptx.Designs;
                    // If no design matches dlayout.Design, the indexer throws and the catch below
                    // logs the error.
                    design = designs[dlayout.Design];
                    master = design.SlideMaster;
                    customLayouts = master.CustomLayouts;

                    // The first layout whose name equals dlayout.Layout wins. The return inside
                    // the try still runs both finally blocks, so the loop item and the outer
                    // objects are released. If no name matches, the handler ends without changing
                    // the slide.
                    foreach (dynamic oLayout in customLayouts)
                    {
                        try
                        {
                            // Compare
                            if (oLayout.Name == dlayout.Layout)
                            {
                                if (oLayout != currentLayout)
                                {
                                    // Change
                                    activeSlide.CustomLayout = oLayout;

                                    PowerPointHelpers.ForceScreenUpdate();
                                }
                                return;
                            }
                        }
                        finally
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(oLayout);
                        }
                    }
                }
            }
            catch (Exception x) { UiHelpers.LogError(x); }

            finally
            {
                // Each reference is checked for null because an exception can occur before any of
                // them is assigned.
                if (customLayouts != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(customLayouts);
                if (master != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(master);
                if (design != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(design);
                if (designs != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(designs);

                if (currentLayout != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(currentLayout);
                if (activeSlide != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activeSlide);
            }
        }

        private void LayoutEdit_Properties_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            DesignLayout dl = GetDesignLayout(e.EditValue);
            // A value that maps to no DesignLayout yields null display text.
            e.DisplayText = dl?.Layout;
        }
        #endregion Events

        protected override void Dispose(bool disposing)
        {
            // Disposes the form's component container only on an explicit dispose, then lets the
            // base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
