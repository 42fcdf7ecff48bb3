/*
 * Inserts content into the active PowerPoint presentation through the COM interop API.
 * TryPasteOnCurrentSlide merges a source slide onto an existing slide or master: it moves text
 * from index-matched placeholders, strips some source placeholders, then copies the remaining
 * source shapes through the clipboard and pastes them on the destination. PasteImage places an
 * image file either on a new slide after the current one or on the current slide, choosing how
 * from the selection and the free picture placeholders. COM objects are released explicitly with
 * Marshal.ReleaseComObject as each step finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using View = Microsoft.Office.Interop.PowerPoint.View;
using telteZo.Helpers;
using ElementWizardResources = telteZo.Resources.Modules.ElementWizard.ElementWizard;

namespace telteZo.Modules.ElementWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class ElementWizard : Module
    {
        /// <summary>
        /// Merges srcSld onto dstObj, which may be a Slide or a Master. If any index-matched
        /// placeholder pair already holds text on both sides, it sets insertAsNewSlide and leaves
        /// both slides untouched. Otherwise the source slide is changed in place: its text
        /// placeholders are emptied into the destination and deleted before the rest of its shapes
        /// are copied.
        /// </summary>
        private static void TryPasteOnCurrentSlide(View actVw, Slide srcSld, object dstObj, int zOrder, ref bool insertAsNewSlide)
        {
            var srcShps = srcSld.Shapes;
            var dstSld = dstObj as Slide;
            var dstMst = dstObj as Master;
            var dstSldShps = dstMst == null ? dstSld.Shapes : dstMst.Shapes;
            var srcPlhs = srcShps.Placeholders;
            var dstPlhs = dstSldShps.Placeholders;
            // Placeholders are paired by collection index up to the shorter count. For example, if
            // source placeholder 1 says "A" and destination placeholder 1 says "B", the flag is
            // set and the loop stops.
            for (var i = 1; i <= dstPlhs.Count && i <= srcPlhs.Count; i++)
            {
                var srcPlh = srcPlhs[i];
                var dstPlh = dstPlhs[i];
                if (dstPlh.HasTextFrame == MsoTriState.msoTrue && srcPlh.HasTextFrame == MsoTriState.msoTrue)
                {
                    var dstTf = dstPlh.TextFrame2;
                    var srcTf = srcPlh.TextFrame2;
                    if (srcTf.HasText == MsoTriState.msoTrue && dstTf.HasText == MsoTriState.msoTrue)
                    {
                        insertAsNewSlide = true;
                        break;
                    }
                    Marshal.ReleaseComObject(srcTf);
                    Marshal.ReleaseComObject(dstTf);
                }
                Marshal.ReleaseComObject(srcPlh);
                Marshal.ReleaseComObject(dstPlh);
            }
            // If the caller passes insertAsNewSlide already true, this whole merge is skipped and
            // only the shared collections are released.
            if (!insertAsNewSlide)
            {
                // Walks backwards because placeholders are deleted inside the loop, so lower
                // indices not yet visited keep their positions.
                for (var i = srcPlhs.Count; i >= 1; i--)
                {
                    var srcPlh = srcPlhs[i];
                    if (srcPlh.HasTextFrame == MsoTriState.msoTrue)
                    {
                        var srcTf = srcPlh.TextFrame2;
                        if (srcTf.HasText == MsoTriState.msoTrue && i <= dstPlhs.Count)
                        {
                            var dstPlh = dstPlhs[i];
                            if (dstPlh.HasTextFrame == MsoTriState.msoTrue)
                            {
                                var dstTf = dstPlh.TextFrame2;
                                var dstTr = dstTf.TextRange;
                                // The destination text is cleared first so the source runs below
                                // rebuild it from scratch rather than appending to old text.
                                dstTr.Delete();
                                var srcTr = srcTf.TextRange;
                                var srcRs = srcTr.get_Runs(-1, -1);
                                // Each run is appended after the text built so far. Only the run's
                                // text and its fill fore colour are carried over; other run
                                // formatting is not copied here.
                                foreach (TextRange2 srcR in srcRs)
                                {
                                    var dstR = dstTr.InsertAfter(srcR.Text);
                                    var srcFnt = srcR.Font;
                                    var dstFnt = dstR.Font;
                                    var srcFill = srcFnt.Fill;
                                    var dstFill = dstFnt.Fill;
                                    var srcFCol = srcFill.ForeColor;
                                    var dstFCol = dstFill.ForeColor;
                                    FormatHelpers.CopyColor(srcFCol, dstFCol);
                                    Marshal.ReleaseComObject(dstFCol);
                                    Marshal.ReleaseComObject(srcFCol);
                                    Marshal.ReleaseComObject(dstFill);
                                    Marshal.ReleaseComObject(srcFill);
                                    Marshal.ReleaseComObject(dstFnt);
                                    Marshal.ReleaseComObject(srcFnt);
                                    Marshal.ReleaseComObject(dstR);
                                    Marshal.ReleaseComObject(srcR);
                                }
                                Marshal.ReleaseComObject(srcRs);
                                Marshal.ReleaseComObject(srcTr);
                                Marshal.ReleaseComObject(dstTr);
                                Marshal.ReleaseComObject(dstTf);
                            }
                            Marshal.ReleaseComObject(dstPlh);
                            var count = srcPlhs.Count; // Fix to avoid possible runtime error
                            // The source placeholder is removed once its text has moved, so the
                            // later clipboard copy does not bring the same text a second time.
                            srcPlh.Delete();
                            if (srcPlhs.Count == count)
                            {
                                Marshal.ReleaseComObject(srcPlh);
                                srcPlh = srcPlhs[i];
                                srcPlh.Delete();
                            }
                        }
                        Marshal.ReleaseComObject(srcTf);
                    }
                    Marshal.ReleaseComObject(srcPlh);
                }
                // Date, footer and slide-number placeholders are deleted from the source so they
                // are not pasted onto the destination. The loop runs backwards for the same
                // index-shifting reason as above.
                for (var i = srcShps.Count; i > 0; i--)
                {
                    var srcShp = srcShps[i];
                    if (srcShp.Type == MsoShapeType.msoPlaceholder)
                    {
                        var srcPlh = srcShp.PlaceholderFormat;
                        if (
                            srcPlh.Type == PpPlaceholderType.ppPlaceholderDate ||
                            srcPlh.Type == PpPlaceholderType.ppPlaceholderFooter ||
                            srcPlh.Type == PpPlaceholderType.ppPlaceholderSlideNumber
                            )
                        { srcShp.Delete(); }
                        Marshal.ReleaseComObject(srcPlh);
                    }
                    Marshal.ReleaseComObject(srcShp);
                }
                // Paired with UntouchPlaceholders on the pasted range, so the placeholders left on
                // the source are handled before the copy and undone after the paste.
                TouchPlaceholders(srcSld);
                var srcShpRng = srcShps.Range();
                // If every source shape was deleted, nothing is copied and no error is shown.
                if (srcShpRng.Count > 0)
                {
                    srcShpRng.Copy();
                    ClipboardHelpers.WaitForShapes(10, 100);
                    object pstRng = null;
                    // Paste goes through TryPaste with retry arguments. Only a failed paste shows
                    // the clipboard error; a successful paste whose result is not a ShapeRange is
                    // left as pasted.
                    if (PowerPointHelpers.TryPaste(() => dstSldShps.Paste(), out pstRng, 20, 50))
                    {
                        // For a Master destination dstSld is null, so the pasted shapes keep their
                        // default stacking and are not selected.
                        if (dstSld != null)
                        {
                            var shpRng = pstRng as ShapeRange;
                            if (shpRng != null)
                            {
                                UntouchPlaceholders(shpRng);
                                // Example: with 6 shapes on the destination after the paste, a
                                // zOrder of 2 moves the pasted range to position 2. A zOrder of 6
                                // or more leaves it on top.
                                if (zOrder < dstSldShps.Count) { shpRng.SetZOrderPosition(zOrder); }
                                // Slide sorter view is skipped because the code does not navigate
                                // to or select shapes there.
                                if (actVw.Type != PpViewType.ppViewSlideSorter)
                                {
                                    actVw.GotoSlide(dstSld.SlideIndex);
                                    shpRng.Select();
                                }
                            }
                        }
                    }
                    else
                    {
                        UiHelpers.ShowError(ElementWizardResources.ClipboardIssues, FormLocation.NearCursor);
                    }
                    if (pstRng != null) { Marshal.ReleaseComObject(pstRng); }
                }
                Marshal.ReleaseComObject(srcShpRng);
            }
            Marshal.ReleaseComObject(dstPlhs);
            Marshal.ReleaseComObject(srcPlhs);
            Marshal.ReleaseComObject(dstSldShps);
            Marshal.ReleaseComObject(srcShps);
        }

        /// <summary>
        /// Returns the integer stored in the slide tag "rendavo_stretch", or 0 when reading or
        /// parsing fails. Because int.Parse throws on text that is not an integer, the empty catch
        /// maps such a tag to 0.
        /// </summary>
        private static int GetStretchTag(Slide srcSld)
        {
            Tags srcSldTgs = null;
            try
            {
                srcSldTgs = srcSld.Tags;
                var stretchTag = srcSldTgs["rendavo_stretch"];
                return int.Parse(stretchTag);
            }
            catch
            {
            }
            finally
            {
                // The finally block releases the Tags object on both the successful return and the
                // fallback path.
                if (srcSldTgs != null) { Marshal.ReleaseComObject(srcSldTgs); }
            }
            return 0;
        }

        /// <summary>
        /// Inserts the image file filename. Only when pasteOnCurrentSlide is true and imageMode is
        /// Undefined does the mode-selection logic run. Every other combination, including a mode
        /// preset by the caller, ends in PasteImageDefault on the target shapes. Errors are logged,
        /// not rethrown.
        /// </summary>
        public static void PasteImage(string filename, bool pasteOnCurrentSlide, float resize, ImageMode imageMode = ImageMode.Undefined)
        {
            Presentation pres = null;
            Slides slides = null;
            DocumentWindow window = null;
            View view = null;
            Shapes shps = null;
            Placeholders phs = null;
            PageSetup ps = null;
            Selection sel = null;
            ShapeRange shpRng = null;
            Shape shp = null;
            PlaceholderFormat phf = null;

            try
            {
                pres = PowerPointHelpers.PptApp.ActivePresentation;
                slides = pres.Slides;
                ps = pres.PageSetup;
                window = PowerPointHelpers.PptApp.ActiveWindow;
                sel = window.Selection;
                view = window.View;

                // In master views view.Slide is not a plain Slide, so it is read as dynamic to
                // reach whichever Shapes collection it exposes.
                if (pasteOnCurrentSlide || view.Type == PpViewType.ppViewSlideMaster || view.Type == PpViewType.ppViewTitleMaster)
                {
                    var sld = (dynamic)view.Slide;
                    shps = sld.Shapes;
                    Marshal.ReleaseComObject(sld);
                }
                else
                {
                    // A new slide with the current slide's custom layout is added right after it.
                    // For example, current slide 4 gives new slide 5. If selecting the new slide
                    // fails, the failure is ignored.
                    Slide sld = (dynamic)view.Slide;
                    var cst = sld.CustomLayout;
                    var nSld = slides.AddSlide(sld.SlideIndex + 1, cst);
                    shps = nSld.Shapes;
                    try { nSld.Select(); } catch { }
                    Marshal.ReleaseComObject(nSld);
                    Marshal.ReleaseComObject(cst);
                    Marshal.ReleaseComObject(sld);
                }

                // The non-short-circuit & on two bools gives the same result as && here.
                if (imageMode == ImageMode.Undefined & pasteOnCurrentSlide)
                {
                    if (view.Type == PpViewType.ppViewSlideMaster || view.Type == PpViewType.ppViewTitleMaster)
                    {
                        imageMode = ImageMode.Default;
                    }
                    else
                    {

                        // shp is set only for a selection of exactly one shape, and phf only when
                        // that shape is a placeholder. Both stay null otherwise, and later
                        // branches check shp for null.
                        if (sel.Type == PpSelectionType.ppSelectionShapes)
                        {
                            shpRng = sel.ShapeRange;
                            if (shpRng.Count == 1)
                            {
                                shp = shpRng[1];
                                if (shp.Type == MsoShapeType.msoPlaceholder) { phf = shp.PlaceholderFormat; }
                            }
                        }
                        // Candidate placeholders are object, picture or bitmap placeholders that
                        // either have no text frame or have an empty one. HasImage records whether
                        // the placeholder already contains a picture or linked picture.
                        var phCll = new List<AvailablePlaceholder>();
                        phs = shps.Placeholders;
                        foreach (Shape ph in phs)
                        {
                            var phFmt = ph.PlaceholderFormat;
                            if (
                                phFmt.Type == PpPlaceholderType.ppPlaceholderObject ||
                                phFmt.Type == PpPlaceholderType.ppPlaceholderPicture ||
                                phFmt.Type == PpPlaceholderType.ppPlaceholderBitmap
                                )
                            {
                                var phImg = phFmt.ContainedType == MsoShapeType.msoPicture || phFmt.ContainedType == MsoShapeType.msoLinkedPicture;
                                // Marks a placeholder as selected when it is the same object
                                // reference as the single selected shape.
                                var phSel = shp == ph;
                                if (ph.HasTextFrame == MsoTriState.msoTrue)
                                {
                                    var tf = ph.TextFrame2;
                                    if (tf.HasText == MsoTriState.msoFalse)
                                    {
                                        phCll.Add(new AvailablePlaceholder(phImg, phSel, ph.Id));
                                    }
                                    else
                                    {
                                        Marshal.ReleaseComObject(ph);
                                    }
                                    Marshal.ReleaseComObject(tf);
                                }
                                else
                                {
                                    phCll.Add(new AvailablePlaceholder(phImg, phSel, ph.Id));
                                }
                            }
                            else
                            {
                                Marshal.ReleaseComObject(ph);
                            }
                            Marshal.ReleaseComObject(phFmt);
                        }

                        // An SVG file, matched case-insensitively by extension, is always inserted
                        // as a new object, whatever is selected.
                        if (filename.ToLowerInvariant().EndsWith(".svg")) { imageMode = ImageMode.NewObject; }
                        else if (shp != null && (shp.Type == MsoShapeType.msoPicture || shp.Type == MsoShapeType.msoLinkedPicture))
                        {
                            // With a picture selected, replacing it or inserting a new object is
                            // always offered. Filling an empty placeholder is offered only if some
                            // candidate has no image. The allowed modes are combined with | and
                            // passed to GetImageMode.
                            if (phCll.Count(p => !p.HasImage) > 0)
                            {
                                imageMode = GetImageMode(ImageMode.SelectedImage | ImageMode.EmptyPlaceholder | ImageMode.NewObject);
                            }
                            else
                            {
                                imageMode = GetImageMode(ImageMode.SelectedImage | ImageMode.NewObject);
                            }
                        }
                        else if (phCll.Any(p => p.Selected))
                        {
                            // When a candidate placeholder is selected, EmptyPlaceholder is
                            // offered only if some other, unselected candidate still lacks an
                            // image.
                            if (phCll.Count(p => !p.Selected && !p.HasImage) == 0)
                            {
                                imageMode = GetImageMode(ImageMode.SelectedPlaceholder | ImageMode.NewObject);
                            }
                            else
                            {
                                imageMode = GetImageMode(ImageMode.SelectedPlaceholder | ImageMode.EmptyPlaceholder | ImageMode.NewObject);
                            }
                        }
                        else if (phCll.Count(p => !p.HasImage) > 0)
                        {
                            imageMode = GetImageMode(ImageMode.EmptyPlaceholder | ImageMode.NewObject);
                        }
                        else
                        {
                            imageMode = ImageMode.NewObject;
                        }
                    }

                    // Cancel does nothing. Every other mode either inserts or replaces a picture
                    // before the selection is cleared below.
                    switch (imageMode)
                    {
                        case ImageMode.SelectedImage:
                            // A new object is created with resize 0. The old picture's formatting
                            // is picked up and applied to it, it is cropped to the old bounds, and
                            // it takes the old z-order before the old picture is deleted.
                            var novShp = PasteImageAsNewObject(sel, ps, filename, 0);
                            if (novShp != null)
                            {
                                try { shp.PickUp(); } catch { }
                                // The crop string is width;height;left;top;0;0 in invariant
                                // culture. For example, a 200 x 100 picture at left 50, top 80
                                // gives "200;100;50;80;0;0".
                                novShp.CropImage(string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3};0;0", shp.Width, shp.Height, shp.Left, shp.Top), true);
                                novShp.SetZOrderPosition(shp.ZOrderPosition);
                                try { novShp.Apply(); } catch { }
                                shp.Delete();
                                Marshal.ReleaseComObject(novShp);
                            }
                            break;
                        case ImageMode.SelectedPlaceholder:
                            // The file is put on the clipboard as a file drop list, so the
                            // view.Paste below inserts the image file into the selected
                            // placeholder.
                            Clipboard.SetFileDropList(new StringCollection() { filename });
                            var shpExt = new RotatedShape(shp);
                            var areax = shpExt.Left;
                            var areay = shpExt.Top;
                            var areaw = shpExt.Width;
                            var areah = shpExt.Height;
                            var clix = areax;
                            var cliy = areay;
                            var cliw = areaw;
                            var clih = areah;
                            // If the placeholder already holds a picture, that shape is deleted.
                            // The last shape in the collection is then treated as the placeholder
                            // left behind, and it is selected, restored to the old z-order and
                            // used as the crop target.
                            if (phf.ContainedType == MsoShapeType.msoPicture || phf.ContainedType == MsoShapeType.msoLinkedPicture)
                            {
                                var zpos = shp.ZOrderPosition;
                                shp.Delete();
                                var phShp = shps[shps.Count];
                                try { phShp.Select(); } catch { }
                                phShp.SetZOrderPosition(zpos);
                                var phExt = new RotatedShape(phShp);
                                clix = phExt.Left;
                                cliy = phExt.Top;
                                cliw = phExt.Width;
                                clih = phExt.Height;
                                Marshal.ReleaseComObject(phShp);
                            }
                            if (PowerPointHelpers.TryPaste(() => { view.Paste(); }, 20, 50))
                            {
                                ShapeRange insShpRng = null;
                                Shape insShp = null;
                                try
                                {
                                    insShpRng = sel.ShapeRange;
                                    insShp = insShpRng[1];
                                    var insExt = new RotatedShape(insShp);
                                    // Cropping happens only if the pasted shape differs from the
                                    // original area by more than 0.1 on any edge. For example,
                                    // widths 300 and 300.05 skip the crop; 300 and 280 trigger it.
                                    // The crop target is the cli values, which may come from the
                                    // restored placeholder.
                                    if (Math.Abs(areax - insExt.Left) > 0.1f || Math.Abs(areay - insExt.Top) > 0.1f || Math.Abs(areaw - insExt.Width) > 0.1f || Math.Abs(areah - insExt.Height) > 0.1f)
                                    {
                                        insShp.CropImage(string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3};0;0", cliw, clih, clix, cliy), true);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    UiHelpers.LogError(ex);
                                }
                                finally
                                {
                                    if (insShp != null) { Marshal.ReleaseComObject(insShp); }
                                    if (insShpRng != null) { Marshal.ReleaseComObject(insShpRng); }
                                }
                            }
                            break;
                        case ImageMode.EmptyPlaceholder:
                            // Each placeholder's bounds and Id are recorded under its z-order
                            // position, so after the insert the position whose Id changed shows
                            // where the picture landed.
                            var phCrop = new Dictionary<int, PlaceholderInfo>();
                            foreach (Shape ph in phs)
                            {
                                phCrop.Add(ph.ZOrderPosition, new PlaceholderInfo(ph));
                                Marshal.ReleaseComObject(ph);
                            }
                            PasteImageDefault(shps, ps, filename);
                            foreach (Shape ph in phs)
                            {
                                try
                                {
                                    // A z-order with no recorded entry throws on lookup. The error
                                    // is logged and the loop moves on to the next placeholder.
                                    var cInf = phCrop[ph.ZOrderPosition];
                                    if (cInf.Id != ph.Id)
                                    {
                                        ShapeRange insShpRng = null;
                                        Shape insShp = null;
                                        try
                                        {
                                            insShpRng = sel.ShapeRange;
                                            insShp = insShpRng[1];
                                            var insExt = new RotatedShape(insShp);
                                            if (Math.Abs(cInf.Left - insExt.Left) > 0.1f || Math.Abs(cInf.Top - insExt.Top) > 0.1f || Math.Abs(cInf.Width - insExt.Width) > 0.1f || Math.Abs(cInf.Height - insExt.Height) > 0.1f)
                                            {
                                                insShp.CropImage(string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3};0;0", cInf.Width, cInf.Height, cInf.Left, cInf.Top), true);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            UiHelpers.LogError(ex);
                                        }
                                        finally
                                        {
                                            if (insShp != null) { Marshal.ReleaseComObject(insShp); }
                                            if (insShpRng != null) { Marshal.ReleaseComObject(insShpRng); }
                                        }
                                        // Only the first placeholder with a changed Id is cropped;
                                        // the finally block still releases ph when the loop
                                        // breaks.
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    UiHelpers.LogError(ex);
                                }
                                finally
                                {
                                    Marshal.ReleaseComObject(ph);
                                }
                            }
                            break;
                        case ImageMode.Default:
                            PasteImageDefault(shps, ps, filename);
                            break;
                        case ImageMode.NewObject:
                            PasteImageAsNewObject(sel, ps, filename, resize);
                            break;
                        case ImageMode.Cancel:
                            break;
                    }
                    // Clears the selection after any current-slide mode, including shapes that
                    // PasteImageDefault or the paste just selected.
                    sel.Unselect();
                }
                else
                {
                    PasteImageDefault(shps, ps, filename);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Releases the COM objects in roughly the reverse order they were acquired;
                // objects never fetched stay null and are skipped.
                if (phf != null) { Marshal.ReleaseComObject(phf); }
                if (shp != null) { Marshal.ReleaseComObject(shp); }
                if (shpRng != null) { Marshal.ReleaseComObject(shpRng); }
                if (sel != null) { Marshal.ReleaseComObject(sel); }
                if (ps != null) { Marshal.ReleaseComObject(ps); }
                if (phs != null) { Marshal.ReleaseComObject(phs); }
                if (shps != null) { Marshal.ReleaseComObject(shps); }
                if (view != null) { Marshal.ReleaseComObject(view); }
                if (window != null) { Marshal.ReleaseComObject(window); }
                if (slides != null) { Marshal.ReleaseComObject(slides); }
                if (pres != null) { Marshal.ReleaseComObject(pres); }
            }
        }

        /// <summary>
        /// Adds the file as an embedded picture at its native size, and centres it unless
        /// PowerPoint placed it into a placeholder.
        /// </summary>
        private static void PasteImageDefault(Shapes shps, PageSetup ps, string filename)
        {
            // A width and height of -1 keep the picture's own size. The picture is embedded in the
            // document, not linked to the file.
            var shp = shps.AddPicture(filename, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, -1, -1);
            // Centring example: on a 960 x 540 slide, a 400 x 300 picture gets Top 270 - 150 = 120
            // and Left 480 - 200 = 280.
            if (shp.Type != MsoShapeType.msoPlaceholder)
            {
                shp.Top = ps.SlideHeight / 2 - shp.Height / 2;
                shp.Left = ps.SlideWidth / 2 - shp.Width / 2;
            }
            // If selecting the new picture fails, the failure is ignored, so the insert still
            // counts as done.
            try { shp.Select(); } catch { }
            Marshal.ReleaseComObject(shp);
        }
    }
}
