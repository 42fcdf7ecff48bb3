/*
 * Applies pasted or picked content to PowerPoint slides. SetSlideBackground puts a picture file
 * into the background of the selected slides whose layout name matches a pattern, removes large
 * picture-like placeholders through DeletePicturePlaceholders, and warns when some slides were
 * skipped. UpdatePastedContent post-processes a slide pasted from a source presentation: it pairs
 * source and pasted shape ranges, refreshes intelligent elements, removes tags, then applies
 * colors, fonts, stretching or absolute placement driven by XML attributes that fall back to the
 * style. COM objects obtained along the way are released explicitly with Marshal.ReleaseComObject.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Text.RegularExpressions;
using telteZo.Styles;
using telteZo.Helpers;
using telteZo.Resources;
using System.Windows.Forms;

namespace telteZo.Modules.ElementWizard
{
    public partial class ElementWizard : Module
    {
        /// <summary>
        /// The layout pattern is read from the parent of xElement, so xElement must have an element
        /// parent. A missing parent ends in the outer catch, which only logs. No exception leaves
        /// this method.
        /// </summary>
        static void SetSlideBackground(string filename, XmlElement xElement)
        {
            // Declared outside the try so the finally block can release whichever COM objects were
            // actually acquired before a failure.
            PowerPoint.DocumentWindow win = null;
            PowerPoint.Selection sel = null;
            PowerPoint.SlideRange slds = null;
            PowerPoint.Presentation pptx = null;
            PowerPoint.PageSetup pageSetup = null;

            try
            {
                XmlElement xVariable = xElement.ParentNode as XmlElement;
                string layoutPattern = xVariable.GetAttribute("layoutPattern");

                // A blank pattern becomes ".*", which matches every layout name. Regex.IsMatch is
                // unanchored, so a pattern such as "Title" also matches a layout named "Title
                // Only".
                if (String.IsNullOrWhiteSpace(layoutPattern)) // -> Use default pattern
                {
                    layoutPattern = ".*";
                }

                win = PowerPointHelpers.PptApp.ActiveWindow;
                sel = win.Selection;
                slds = sel.SlideRange;
                pptx = win.Presentation;
                pageSetup = pptx.PageSetup;
                // Slide size is the reference for the 75 percent placeholder size test in
                // DeletePicturePlaceholders.
                float pptW = pageSetup.SlideWidth;
                float pptH = pageSetup.SlideHeight;
                // i counts selected slides whose layout did not match, and j is the total
                // selected, both used for the warning.
                int i = 0;
                int j = slds.Count;

                foreach (PowerPoint.Slide sld in slds)
                {
                    // The layout name is copied into a string before the layout COM object is
                    // released, so the match below does not touch the released object.
                    dynamic slt = sld.CustomLayout;
                    string sltName = slt.Name;
                    Marshal.ReleaseComObject(slt);

                    if (Regex.IsMatch(sltName, layoutPattern))
                    {
                        PowerPoint.ShapeRange shRange = null;
                        PowerPoint.FillFormat shFill = null;
                        try
                        {
                            // The slide must stop following the master background, so that the
                            // picture fill set below belongs to this slide itself.
                            sld.FollowMasterBackground = Microsoft.Office.Core.MsoTriState.msoFalse;
                            shRange = sld.Background;
                            shFill = shRange.Fill;
                            // If the file cannot be loaded the exception skips placeholder removal
                            // for this slide only. The loop continues with the next slide.
                            shFill.UserPicture(filename);

                            //Delete old picture placeholder (first attempt)
                            DeletePicturePlaceholders(sld, pptW, pptH);

                            //Delete old picture placeholder (second attempt)
                            DeletePicturePlaceholders(sld, pptW, pptH);
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (shFill != null) Marshal.ReleaseComObject(shFill);
                            if (shRange != null) Marshal.ReleaseComObject(shRange);
                        }
                    }
                    else
                    {
                        // Non-matching slides keep their background untouched and are only
                        // counted.
                        i++;
                    }

                    Marshal.ReleaseComObject(sld);
                }

                // Example: five slides selected, two with non-matching layouts, gives i = 2 and j
                // = 5 in the warning text. When every slide matches, no warning is shown.
                if (i > 0)
                {
                    UiHelpers.ShowWarning(string.Format(Resources.Modules.ElementWizard.ElementWizard.SetSlideBackground_LayoutNotMatching, i, j), FormLocation.NearCursor);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Released in reverse order of acquisition, skipping any that were never obtained.
                if (pageSetup != null) Marshal.ReleaseComObject(pageSetup);
                if (pptx != null) Marshal.ReleaseComObject(pptx);
                if (slds != null) Marshal.ReleaseComObject(slds);
                if (sel != null) Marshal.ReleaseComObject(sel);
                if (win != null) Marshal.ReleaseComObject(win);
            }
        }

        /// <summary>
        /// Walks the placeholders from Count down to 1 because the collection is 1-based and
        /// deleting an item shifts the indexes of the ones after it. Only picture, bitmap, object
        /// and vertical-object placeholders are candidates.
        /// </summary>
        static void DeletePicturePlaceholders(PowerPoint.Slide sld, float slideWidth, float slideHeight)
        {
            PowerPoint.Shapes shapes = null;
            PowerPoint.Placeholders phs = null;
            try
            {
                shapes = sld.Shapes;
                phs = shapes.Placeholders;
                for (int i = phs.Count; i > 0; i--)
                {
                    PowerPoint.Shape sh = null;
                    PowerPoint.PlaceholderFormat phFmt = null;
                    try
                    {
                        // Failures on a single placeholder are swallowed by the empty catch, so
                        // one bad shape does not stop the scan.
                        sh = phs[i];
                        phFmt = sh.PlaceholderFormat;
                        if (phFmt.Type == PowerPoint.PpPlaceholderType.ppPlaceholderPicture ||
                            phFmt.Type == PowerPoint.PpPlaceholderType.ppPlaceholderBitmap ||
                            phFmt.Type == PowerPoint.PpPlaceholderType.ppPlaceholderObject ||
                            phFmt.Type == PowerPoint.PpPlaceholderType.ppPlaceholderVerticalObject)
                        {
                            // Both dimensions must exceed 75 percent. On a 960 by 540 slide a
                            // placeholder needs width above 720 and height above 405, so a
                            // full-width strip of 900 by 200 stays.
                            if (sh.Width > 0.75 * slideWidth && sh.Height > 0.75 * slideHeight)
                            {
                                sh.Delete();
                            }
                        }
                    }
                    catch {}
                    finally
                    {
                        if (sh != null) Marshal.ReleaseComObject(sh);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (phs != null) Marshal.ReleaseComObject(phs);
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        static void UpdatePastedContent(XmlElement xElement, PowerPoint.Presentation srcPptx, PowerPoint.Presentation dstPptx, PowerPoint.Slides srcSlds, PowerPoint.Slide srcSld, object pastedSld, Style style, bool myElementsOrTeamElements, bool asSlide, int oldShapeCount, string deleteTags)
        {
            // Nothing happens unless the pasted object is a Slide, because its Shapes collection
            // is reached through a dynamic call below.
            if (!(pastedSld is PowerPoint.Slide)) return;

            var srcPageSetup = srcPptx.PageSetup;
            var dstPageSetup = dstPptx.PageSetup;

            string[] searchColors = null;
            string[] replaceColors = null;
            // The split keeps empty entries. "FF0000, 00FF00" yields three entries, with an empty
            // one between the comma and the space, and that count must equal the count on the
            // replace side.
            string attrSearchColors = XmlHelpers.GetAttributeRecursive(xElement, "searchColors");
            string attrReplaceColors = XmlHelpers.GetAttributeRecursive(xElement, "replaceColors");
            if (!String.IsNullOrWhiteSpace(attrSearchColors))
            {
                searchColors = attrSearchColors.Split(new char[] { ',', ' ', ';' });
            }
            if (!string.IsNullOrWhiteSpace(attrReplaceColors))
            {
                replaceColors = attrReplaceColors.Split(new char[] { ',', ' ', ';' });
            }

            bool needsFitRotation = false;
            if (style.Stretch)
            {
                // Only content pasted as a whole slide can need fitting, and only when width or
                // height differ by more than one point. Example: 720 source width against 960
                // target width differs by 240, so fitting is needed.
                needsFitRotation = asSlide && (Math.Abs(srcPageSetup.SlideWidth - dstPageSetup.SlideWidth) > 1 || Math.Abs(srcPageSetup.SlideHeight - dstPageSetup.SlideHeight) > 1);
            }

            PowerPoint.ShapeRange srcRange = GetSourceRange(srcSld);
            if (srcRange != null)
            {
                PowerPoint.Shapes pastedShs = ((dynamic)pastedSld).Shapes;

                // Intelligent elements are refreshed on the pasted shapes before tags are removed
                // and the destination range is resolved.
                IntelligentElements.IntelligentElements.UpdateIntelligentElements(dstPptx, pastedShs, true, false);

                DeleteTags(pastedShs, oldShapeCount, deleteTags);

                // The source shape count is passed so the destination range can be paired with the
                // source range.
                PowerPoint.ShapeRange destRange = GetDestinationRange(pastedShs, srcRange.Count);
                if (destRange != null)
                {
                    // For my or team elements every formatting and positioning step is skipped,
                    // and the pasted shapes are only released.
                    if (!myElementsOrTeamElements)
                    {
                        RectangleF originalDimensions = RectangleF.Empty;

                        if (style.Stretch)
                        {
                            if (needsFitRotation) //try to stretch to pasted slide dimensions and not to target
                            {
                                // The source bounds are applied to the pasted shapes, so they keep
                                // the source slide layout rather than being scaled to the target
                                // slide.
                                originalDimensions = PowerPointHelpers.GetShapeRangeDimensions(ref srcRange); // get original dimensions
                                if (originalDimensions != RectangleF.Empty)
                                {
                                    PowerPointHelpers.SetShapeRangeDimensions(ref destRange, originalDimensions, false);
                                }
                            }

                            FormatHelpers.CopyPasteTextFormats(srcRange, destRange);
                        }

                        // An explicit color mapping applies only when both lists exist, are
                        // non-empty and have equal length. Otherwise the style colors are used.
                        if (searchColors != null && replaceColors != null && searchColors.Length == replaceColors.Length && searchColors.Length > 0)
                        {
                            ColorHelpers.ReplaceColors(destRange, searchColors, replaceColors);
                        }
                        else
                        {
                            ApplyColors(destRange, style);
                        }

                        ApplyFont(destRange, style);

                        bool bStretch;
                        // An XML "stretch" attribute overrides style.Stretch here. The fit and
                        // text-format steps above used style.Stretch alone.
                        string attrStretch = XmlHelpers.GetAttributeRecursive(xElement, "stretch");
                        if (!String.IsNullOrWhiteSpace(attrStretch))
                        {
                            bStretch = FileHelpers.ParseBool(attrStretch);
                        }
                        else
                        {
                            bStretch = style.Stretch;

                        }

                        if (bStretch)
                        {
                            int stretchTag = GetStretchTag(srcSld);
                            
                            // A stretch tag of zero or less on the source slide means no
                            // stretching is applied.
                            if (stretchTag > 0)
                            {
                                bool bStretchFont;
                                string attrStretchFont = XmlHelpers.GetAttributeRecursive(xElement, "stretchFont");
                                if (!String.IsNullOrWhiteSpace(attrStretchFont))
                                {
                                    bStretchFont = FileHelpers.ParseBool(attrStretchFont);
                                }
                                else
                                {
                                    bStretchFont = style.StretchFont;
                                }
                                // Dimensions already read during the fit step are reused.
                                // Otherwise they are read now, and an empty result skips
                                // ApplyStretch.
                                if (originalDimensions == RectangleF.Empty)
                                {
                                    originalDimensions = PowerPointHelpers.GetShapeRangeDimensions(ref srcRange);
                                }
                                
                                if (originalDimensions != RectangleF.Empty)
                                {
                                    ApplyStretch(stretchTag, bStretchFont, srcPptx, srcSlds, dstPptx, ref destRange, originalDimensions, style);
                                }
                            }
                        }
                        else
                        {
                            // Single.MinValue marks an attribute that is missing or cannot be
                            // parsed. "left" takes priority over "right".
                            float tmpLeft = FileHelpers.ParseFloat(XmlHelpers.GetAttributeRecursive(xElement, "left"), Single.MinValue);
                            if (tmpLeft != Single.MinValue)
                            {
                                destRange.Left = tmpLeft;
                            }
                            else
                            {
                                float tmpRight = FileHelpers.ParseFloat(XmlHelpers.GetAttributeRecursive(xElement, "right"), Single.MinValue);
                                if (tmpRight != Single.MinValue)
                                {
                                    // "right" is a distance from the slide's right edge. With
                                    // slide width 960, right 20 and range width 300, Left becomes
                                    // 640.
                                    destRange.Left = dstPageSetup.SlideWidth - tmpRight - destRange.Width;
                                }
                            }
                            float tmpTop = FileHelpers.ParseFloat(XmlHelpers.GetAttributeRecursive(xElement, "top"), Single.MinValue);
                            if (tmpTop != Single.MinValue)
                            {
                                destRange.Top = tmpTop;
                            }
                            else
                            {
                                float tmpBottom = FileHelpers.ParseFloat(XmlHelpers.GetAttributeRecursive(xElement, "bottom"), Single.MinValue);
                                if (tmpBottom != Single.MinValue)
                                {
                                    // "bottom" is a distance from the slide's bottom edge. With
                                    // slide height 540, bottom 30 and range height 100, Top
                                    // becomes 410.
                                    destRange.Top = dstPageSetup.SlideHeight - tmpBottom - destRange.Height;
                                }
                            }
                        }
                    }

                    Marshal.ReleaseComObject(destRange);
                }

                Marshal.ReleaseComObject(pastedShs);
                Marshal.ReleaseComObject(srcRange);
                Marshal.ReleaseComObject(dstPageSetup);
                Marshal.ReleaseComObject(srcPageSetup);
            }
        }
    }
}
