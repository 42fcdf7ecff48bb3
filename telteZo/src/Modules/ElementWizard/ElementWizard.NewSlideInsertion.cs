/*
 * Copies a source slide through the clipboard and pastes it right after a destination slide, then
 * adjusts the pasted slide's design, layout and footer, slide number and date elements. Before the
 * paste it records how many custom layouts each design has, keyed by design index, and after the
 * paste it deletes any layouts above those counts in each design it enumerates. The layout comes
 * from a named design and layout pair on the style, or else from a "layoutIndex" attribute on the
 * XML element or the style's positive layout index. COM objects obtained along the way are
 * released in finally blocks, and exceptions are logged rather than rethrown, so the caller gets
 * the pasted slide or null.
 */
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Styles;

namespace telteZo.Modules.ElementWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    using Design = Microsoft.Office.Interop.PowerPoint.Design;
    using Designs = Microsoft.Office.Interop.PowerPoint.Designs;
    public partial class ElementWizard : Module
    {
        /// <summary>
        /// The pasted slide is placed right after dstSld in actSlds; myElementsOrTeamElements set
        /// to true skips all layout handling, while design matching, footer handling and layout
        /// cleanup still run.
        /// </summary>
        private static Slide InsertAsNewSlide(XmlElement xElement, DocumentWindow actWnd, Slides actSlds, string srcPath, Slide srcSld, Slide dstSld, Style style, bool myElementsOrTeamElements)
        {
            // Stays null unless the paste succeeds, so a null return means nothing usable was
            // inserted or an exception was raised before the first pasted slide was read.
            var slide = (Slide)null;
            SlideRange? sldrng = null;
            Pane? actWndActivePane = null;
            Design? sourceDesign = null;
            Design? destinationDesign = null;
            Presentation? myPresentation = null;
            Designs? presentation_Designs = null;

            // Any exception in this block is logged by the outer catch, and the finally still
            // releases the COM objects held by the locals declared above.
            try
            {
                //initial copy
                srcSld.Copy();

                //wait for slides to appear in the clipboard
                ClipboardHelpers.WaitForSlides(10, 100);

                //fix the right click out of normal view (page jump bug)
                if (actWnd.ViewType == PpViewType.ppViewNormal)
                {
                    // Only in normal view is the first pane fetched and activated when it is not
                    // already active; it is kept in a local so the outer finally can release it.
                    actWndActivePane = actWnd.Panes[1];
                    if (actWndActivePane.Active == MsoTriState.msoFalse)
                        actWndActivePane.Activate();
                }

                //determine what designs exist and their indexes
                myPresentation = actSlds.Parent;
                // Kept in a local because the same collection is enumerated before and after the
                // paste, indexed by name for the style's design, and released at the end.
                presentation_Designs = myPresentation.Designs;
                // Maps each design's Index to its custom layout count before the paste, e.g.
                // design 2 with 11 layouts gives {2: 11}; the cleanup loop at the end deletes
                // layouts above these counts.
                var designs = new Dictionary<int, int>();
                foreach (Design des in presentation_Designs)
                {
                    Master? mastr = null;
                    CustomLayouts? customLayouts = null;
                    try
                    {
                        mastr = des.SlideMaster;
                        customLayouts = mastr.CustomLayouts;
                        // Add throws if two designs report the same Index, and that exception
                        // would end the whole method through the outer catch.
                        designs.Add(des.Index, customLayouts.Count);
                    }
                    finally
                    {
                        if (customLayouts != null)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(customLayouts);
                        if (mastr != null)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(mastr);
                        // Each enumerated design is released in the finally, even when reading its
                        // master or layouts throws.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(des);
                    }
                }

                //paste to slides into the actual presentation
                var index = dstSld.SlideIndex + 1;
                // The paste position is one past the destination slide, so destination index 4
                // pastes at 5; the lambda stores the pasted range in sldrng and TryPaste is given
                // up to 20 attempts.
                if (PowerPointHelpers.TryPaste(() => sldrng = actSlds.Paste(index), attempts: 20))
                {
                    // SlideRange indexing is 1-based, so this takes the first pasted slide, which
                    // is also the method's return value.
                    slide = sldrng[1];

                    //determine if design setting required
                    sourceDesign = srcSld.Design;
                    // Both designs are held so the outer finally can release them; only their
                    // names are compared below.
                    destinationDesign = slide.Design;

                    //change the design of our inserted slide to the a different design of the same name
                    if (sourceDesign.Name != destinationDesign.Name)
                    {
                        // Looks for a design in the presentation whose name matches the source
                        // slide's design; the first match is assigned and the loop breaks, and a
                        // missing match leaves the pasted design unchanged.
                        foreach (Design des in presentation_Designs)
                        {
                            try
                            {
                                if (des.Name == sourceDesign.Name)
                                {
                                    slide.Design = des;
                                    break;
                                }
                            }
                            catch (Exception exc)
                            {
                                // A failure on one design is logged and the search continues with
                                // the next design.
                                UiHelpers.LogError(exc);
                            }
                            finally
                            {
                                // The enumerated design is released even after being assigned to
                                // the slide.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(des);
                            }
                        }
                    }

                    //apply a layout unless the element comes from my or team elements
                    if (!myElementsOrTeamElements)
                    {
                        // Zero means no layout index was given; only positive values select a
                        // layout.
                        var intMasterIndex = 0;

                        //try the element first
                        var sIndex = XmlHelpers.GetAttributeRecursive(xElement, "layoutIndex");
                        if (!String.IsNullOrWhiteSpace(sIndex))
                        {
                            // The element's attribute wins over the style, e.g. layoutIndex "3"
                            // gives 3 even if the style's index is 5.
                            intMasterIndex = FileHelpers.ParseInt(sIndex);
                        }
                        else if (style?.QCWLayoutIndex > 0)
                        {
                            // The style's index is used only when the element has no attribute and
                            // the style exists with a positive index.
                            intMasterIndex = style.QCWLayoutIndex;
                        }

                        //get the layout defensively
                        var myDesign = style?.QCWDesign;
                        // Both names must be non-blank to take the named layout path; otherwise
                        // only the index path can apply.
                        var myLayout = style?.QCWLayout;

                        //Set our layout for this most recently added slide
                        if (intMasterIndex > 0 || (!string.IsNullOrWhiteSpace(myDesign) && !String.IsNullOrWhiteSpace(myLayout)))
                        {
                            // Holds the chosen layout; it stays null when no layout matches, which
                            // skips the layout assignment and placeholder removal.
                            var mybestlayout = (dynamic?)null;
                            Design? oDesign = null;
                            Master? oMaster = null;
                            CustomLayouts? oCustomLayouts = null;
                            dynamic? slideCustomLayout = null;
                            Shapes? slideshapes = null;
                            Placeholders? slideplaceholders = null;

                            try
                            {
                                // is there a pretty layout?
                                if (!String.IsNullOrWhiteSpace(myDesign) && !String.IsNullOrWhiteSpace(myLayout))
                                {
                                    // The named design and layout take precedence over any index,
                                    // even when an index was found.
                                    oDesign = presentation_Designs[myDesign];
                                    oMaster = oDesign.SlideMaster;
                                    oCustomLayouts = oMaster.CustomLayouts;
                                    // Non-matching layouts are released at once; if several
                                    // layouts share the name, the last match is the one kept for
                                    // assignment.
                                    foreach (dynamic oCustomLayout in oCustomLayouts)
                                    {
                                        if (oCustomLayout.Name == myLayout)
                                        {
                                            mybestlayout = oCustomLayout;
                                        }
                                        else
                                        {
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(oCustomLayout);
                                        }
                                    }
                                }
                                // is an index?
                                else if (intMasterIndex > 0)
                                {
                                    // The index is resolved against the slide's current master,
                                    // after any design change above, and is 1-based.
                                    oMaster = slide.Master;
                                    oCustomLayouts = oMaster.CustomLayouts;
                                    // An index beyond the count selects nothing, e.g. index 12 on
                                    // a master with 11 layouts leaves the layout unchanged.
                                    if (intMasterIndex <= oCustomLayouts.Count)
                                        mybestlayout = oCustomLayouts[intMasterIndex];
                                }

                                //set the layout
                                if (mybestlayout != null)
                                {
                                    slideCustomLayout = slide.CustomLayout;
                                    // The layout is assigned and placeholders are pruned only when
                                    // the chosen layout differs from the one the slide already
                                    // has.
                                    if (mybestlayout != slideCustomLayout)
                                    {
                                        slide.CustomLayout = mybestlayout;

                                        //remove the placeholders inside the drawing area
                                        if (style != null && style.DrawingArea != null)
                                        {
                                            var myDrawingArea = style.DrawingArea;
                                            slideshapes = slide.Shapes;
                                            slideplaceholders = slideshapes.Placeholders;
                                            // Iterates backwards because deleting a placeholder
                                            // shifts the indexes of those after it.
                                            for (var i = slideplaceholders.Count; i > 0; i--)
                                            {
                                                var shape = slideplaceholders[i];
                                                var rotShape = new RotatedShape(shape);
                                                // Uses the center of the rotated bounds, e.g. Left
                                                // 100 and Width 200 gives an x of 200.
                                                var shapeX = rotShape.Left + rotShape.Width / 2;
                                                var shapeY = rotShape.Top + rotShape.Height / 2;
                                                // The comparisons are strict, so a placeholder whose
                                                // center lies exactly on the drawing area's edge is
                                                // kept.
                                                if (shapeX > myDrawingArea.Left && shapeX < myDrawingArea.Right && shapeY > myDrawingArea.Top && shapeY < myDrawingArea.Bottom)
                                                    shape.Delete();
                                                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                // Layout failures are logged only, so the pasted slide is still
                                // returned and the footer handling below still runs.
                                UiHelpers.LogError(exc);
                            }
                            finally
                            {
                                //release pretty layout
                                if (slideplaceholders != null)
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slideplaceholders);
                                // Released from the innermost objects outward, each guarded
                                // because any step may have thrown before it was assigned.
                                if (slideshapes != null)
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slideshapes);
                                if (slideCustomLayout != null)
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slideCustomLayout);
                                // Only the matching layout reaches here, since non-matching ones
                                // were released inside the loop.
                                if (mybestlayout != null)
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mybestlayout);

                                //release custom layouts
                                if (oCustomLayouts != null)
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oCustomLayouts);
                                if (oMaster != null)
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMaster);
                                if (oDesign != null)
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oDesign);
                            }
                        }
                    }

                    //determine if premade slide elements required
                    if ((FileHelpers.ParseBool(XmlHelpers.GetAttributeRecursive(xElement, "showFooter"))) | (FileHelpers.ParseBool(XmlHelpers.GetAttributeRecursive(xElement, "showSlideNumber"))) | (FileHelpers.ParseBool(XmlHelpers.GetAttributeRecursive(xElement, "showDateAndTime"))))
                    {
                        // Entered when any of the three flags is true; the non-short-circuit |
                        // parses all three attributes, and each flag is parsed again below to pick
                        // which element to handle.
                        dynamic? slideCustomLayout = null;
                        Microsoft.Office.Interop.PowerPoint.HeadersFooters? slideHeadersFooters = null;
                        Microsoft.Office.Interop.PowerPoint.HeadersFooters? layoutHeadersFooters = null;
                        Microsoft.Office.Interop.PowerPoint.HeaderFooter? slideHeaderFooter = null;
                        Microsoft.Office.Interop.PowerPoint.HeaderFooter? layoutHeaderFooter = null;
                        Microsoft.Office.Interop.PowerPoint.HeaderFooter? slideSlideNumberer = null;
                        Microsoft.Office.Interop.PowerPoint.HeaderFooter? layoutSlideNumberer = null;
                        Microsoft.Office.Interop.PowerPoint.HeaderFooter? slideDateAndTimer = null;
                        Microsoft.Office.Interop.PowerPoint.HeaderFooter? layoutDateAndTimer = null;

                        try
                        {
                            //get layouts for sources and target
                            slideCustomLayout = slide.CustomLayout;
                            slideHeadersFooters = slide.HeadersFooters;
                            // The layout's header and footer settings are read from the slide's
                            // current layout, so they reflect any layout assigned above.
                            layoutHeadersFooters = slideCustomLayout.HeadersFooters;

                            //set footer visibility
                            if ((FileHelpers.ParseBool(XmlHelpers.GetAttributeRecursive(xElement, "showFooter"))))
                            {
                                slideHeaderFooter = slideHeadersFooters.Footer;
                                // Acts only when the slide hides the footer and its layout shows
                                // it; otherwise the slide's setting is left as it is.
                                if (slideHeaderFooter.Visible == MsoTriState.msoFalse)
                                {
                                    layoutHeaderFooter = layoutHeadersFooters.Footer;
                                    if (layoutHeaderFooter.Visible == MsoTriState.msoTrue)
                                    {
                                        slideHeaderFooter.Visible = MsoTriState.msoFalse;
                                        slideHeaderFooter.Visible = MsoTriState.msoTrue;
                                    }
                                }
                            }

                            //set slide number visibility
                            if ((FileHelpers.ParseBool(XmlHelpers.GetAttributeRecursive(xElement, "showSlideNumber"))))
                            {
                                // Same rule as the footer: changed only when the slide hides the
                                // slide number and its layout shows it.
                                slideSlideNumberer = slideHeadersFooters.SlideNumber;
                                if (slideSlideNumberer.Visible == MsoTriState.msoFalse)
                                {
                                    layoutSlideNumberer = layoutHeadersFooters.SlideNumber;
                                    if (layoutSlideNumberer.Visible == MsoTriState.msoTrue)
                                    {
                                        slideSlideNumberer.Visible = MsoTriState.msoFalse;
                                        slideSlideNumberer.Visible = MsoTriState.msoTrue;
                                    }
                                }
                            }

                            //set date and time visibility
                            if ((FileHelpers.ParseBool(XmlHelpers.GetAttributeRecursive(xElement, "showDateAndTime"))))
                            {
                                // Same rule again for the date and time element.
                                slideDateAndTimer = slideHeadersFooters.DateAndTime;
                                if (slideDateAndTimer.Visible == MsoTriState.msoFalse)
                                {
                                    layoutDateAndTimer = layoutHeadersFooters.DateAndTime;
                                    if (layoutDateAndTimer.Visible == MsoTriState.msoTrue)
                                    {
                                        slideDateAndTimer.Visible = MsoTriState.msoFalse;
                                        slideDateAndTimer.Visible = MsoTriState.msoTrue;
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // A failure here is logged and the slide is still returned with
                            // whatever settings were applied before it.
                            UiHelpers.LogError(exc);
                        }
                        finally
                        {
                            //release premades
                            if (layoutDateAndTimer != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(layoutDateAndTimer);
                            // Every header and footer object is released independently, since only
                            // those reached before an exception are non-null.
                            if (slideDateAndTimer != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(slideDateAndTimer);
                            if (layoutSlideNumberer != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(layoutSlideNumberer);
                            if (slideSlideNumberer != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(slideSlideNumberer);
                            if (layoutHeaderFooter != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(layoutHeaderFooter);
                            if (slideHeaderFooter != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(slideHeaderFooter);
                            if (layoutHeadersFooters != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(layoutHeadersFooters);
                            if (slideHeadersFooters != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(slideHeadersFooters);

                            //release custom layouts
                            if (slideCustomLayout != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(slideCustomLayout);
                        }
                    }
                }
                else
                    UiHelpers.ShowError(Resources.Modules.ElementWizard.ElementWizard.ClipboardIssues, FormLocation.NearCursor);

                //delete the custom layouts added by the paste
                foreach (Design des in presentation_Designs)
                {
                    // Runs whether or not the paste succeeded, comparing each design's current
                    // layout count with the count recorded before the paste.
                    Master? mastr = null;
                    CustomLayouts? customLayouts = null;
                    try
                    {
                        mastr = des.SlideMaster;
                        customLayouts = mastr.CustomLayouts;
                        // A design whose Index is not in the recorded counts makes this lookup
                        // throw, which ends the loop through the outer catch.
                        if (customLayouts.Count > designs[des.Index])
                        {
                            // Deletes from the top down to the recorded count, e.g. 13 layouts
                            // with 11 recorded deletes layouts 13 and 12.
                            for (var ili = customLayouts.Count; ili > designs[des.Index]; ili--)
                            {
                                dynamic? layout = null;
                                try
                                {
                                    layout = customLayouts[ili];
                                    // Delete failures are swallowed so the remaining layouts are
                                    // still tried.
                                    layout.Delete();
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    if (layout != null)
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(layout);
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (customLayouts != null)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(customLayouts);
                        if (mastr != null)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(mastr);
                        // The enumerated design is released even if reading its layouts or
                        // deleting one throws.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(des);
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception, including one from the paste or cleanup, is logged, and slide
                // keeps whatever value it had reached.
                UiHelpers.LogError(exc);
            }
            finally
            {
                //release collection members
                if (presentation_Designs != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation_Designs);
                // Designs and presentation were taken from actSlds and are released here together
                // with the other locals.
                if (myPresentation != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(myPresentation);

                //release object
                if (destinationDesign != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(destinationDesign);
                // Both designs are non-null only when the paste succeeded and the design
                // comparison was reached.
                if (sourceDesign != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(sourceDesign);

                //release collections
                if (actWndActivePane != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(actWndActivePane);
                // The pasted range is released, while the slide taken from it is returned to the
                // caller.
                if (sldrng != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(sldrng);
            }

            // Returns the first pasted slide, or null when the paste failed or an exception came
            // before it was read.
            return slide;
        }
    }
}
