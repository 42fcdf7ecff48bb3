/*
 * Inserts images into the selected slide, and restyles, recolors, moves and resizes shapes that
 * have been copied onto a slide, all through PowerPoint COM interop. PasteImageAsNewObject routes
 * a picture file through a throwaway presentation and the clipboard, then sizes the picture and
 * centers it on the target slide. GetSourceRange and GetDestinationRange build the ShapeRange sets
 * that the Apply methods work on. ApplyFont walks charts, tables and text frames and hands text
 * ranges to ApplyBulletFormat, ApplyColors hands the style's search and replace lists to
 * ColorHelpers, and ApplyStretch maps a diagram's bounds into a style's drawing area. Most COM
 * objects obtained along the way are released with Marshal.ReleaseComObject once used, while
 * ranges passed in or returned stay with the caller.
 */
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Action = System.Action;
using ApplicationException = System.ApplicationException;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.ElementWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class ElementWizard : Module
    {
        /// <summary>
        /// Adds the picture in filename to the first slide of the selection's slide range and
        /// returns it, or returns null if the work fails before the paste lands; errors are logged
        /// rather than thrown. The picture is inserted into a new temporary presentation, copied to
        /// the clipboard and pasted into the target slide. With resize above zero the longer side
        /// is set to resize; otherwise a picture larger than the slide in ps is shrunk to fit. In
        /// both cases the picture ends up centered on the slide.
        /// </summary>
        private static Shape PasteImageAsNewObject(Selection sel, PageSetup ps, string filename, float resize = 0)
        {
            // Every COM reference starts as null so that the finally block releases only the
            // objects that were actually obtained, whichever step fails.
            Shape retVal = null;
            var srcCopied = false;
            Presentations prs = null;
            Presentation prTmp = null;
            Slides slds = null;
            Slide sld = null;
            Shapes shps = null;
            Shape shp = null;
            SlideRange srcSldRng = null;
            Slide srcSld = null;
            Shapes srcShps = null;
            ShapeRange srcShpRng = null;
            try
            {
                // Make a new presentation
                prs = PowerPointHelpers.PptApp.Presentations;
                // msoTrue asks for the temporary presentation to be created with a window.
                prTmp = prs.Add(MsoTriState.msoTrue);

                slds = prTmp.Slides;
                sld = slds.Add(1, PpSlideLayout.ppLayoutBlank);
                shps = sld.Shapes;

                // Copy Daigram Image
                shp = shps.AddPicture(filename, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, -1, -1);
                // AddPicture above embeds the file at the origin, and -1 for width and height
                // keeps the image's own size; the copy puts the picture on the clipboard before
                // the temporary presentation is closed.
                shp.Copy();

                // Closing the presentation here and then setting srcCopied means the finally block
                // closes it only when an earlier step failed, so it is never closed twice.
                prTmp.Close();
                srcCopied = true;

                srcSldRng = sel.SlideRange;
                srcSld = srcSldRng[1];
                srcShps = srcSld.Shapes;

                // First waits for the clipboard to offer shapes, then pastes through TryPaste,
                // which takes the paste as a delegate, so srcShpRng is assigned inside the lambda.
                ClipboardHelpers.WaitForShapes(10, 100);
                PowerPointHelpers.TryPaste(() => { srcShpRng = srcShps.Paste(); }, 20, 50);

                // Only the first pasted shape is used; locking its aspect ratio makes each later
                // Width or Height assignment scale the other side too.
                retVal = srcShpRng[1];
                retVal.LockAspectRatio = MsoTriState.msoTrue;
                // For example, resize 200 on a 400x300 picture sets Width to 200 and the locked
                // ratio gives Height 150; a portrait or square picture has its Height set instead.
                if (resize > 0f)
                {
                    if (retVal.Width > retVal.Height)
                    {
                        retVal.Width = resize;
                    }
                    else
                    {
                        retVal.Height = resize;
                    }
                }
                else
                {
                    // Resize the Daigram to fit into the slide
                    var slideAspect = ps.SlideWidth / ps.SlideHeight;
                    var daigAspect = retVal.Width / retVal.Height;
                    // Fits along the side that constrains: a picture relatively taller than the
                    // slide is capped by height, a relatively wider one by width, and a picture
                    // already inside the slide keeps its size. For a 960x540 slide (aspect about
                    // 1.78) and a 2000x500 picture (aspect 4), the second branch sets Width to 960
                    // and the locked ratio gives Height 240.
                    if (slideAspect >= daigAspect && retVal.Height > ps.SlideHeight)
                    {
                        retVal.Height = ps.SlideHeight;
                    }
                    else if (slideAspect <= daigAspect && retVal.Width > ps.SlideWidth)
                    {
                        retVal.Width = ps.SlideWidth;
                    }
                }
                // Centers the picture on the slide: with the 960x540 slide and the 960x240
                // picture, Top = 270 - 120 = 150 and Left = 480 - 480 = 0.
                retVal.Top = (ps.SlideHeight / 2) - (retVal.Height / 2);
                retVal.Left = (ps.SlideWidth / 2) - (retVal.Width / 2);
                try
                {
                    // A failed selection is ignored so that the positioned picture is still
                    // returned.
                    retVal.Select(MsoTriState.msoTrue);
                }
                catch
                {
                    // Do nothing
                }

            }
            catch (Exception ex)
            {
                // After a logged exception the method returns whatever retVal held at that point,
                // which is null if the paste had not yet produced a shape.
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Releases run in roughly the reverse order of acquisition; retVal is not released
                // here because it goes back to the caller.
                if (srcShpRng != null) { Marshal.ReleaseComObject(srcShpRng); }
                if (srcShps != null) { Marshal.ReleaseComObject(srcShps); }
                if (srcSld != null) { Marshal.ReleaseComObject(srcSld); }
                if (srcSldRng != null) { Marshal.ReleaseComObject(srcSldRng); }
                if (shp != null) { Marshal.ReleaseComObject(shp); }
                if (shps != null) { Marshal.ReleaseComObject(shps); }
                if (sld != null) { Marshal.ReleaseComObject(sld); }
                if (slds != null) { Marshal.ReleaseComObject(slds); }
                if (prTmp != null)
                {
                    if (!srcCopied) { prTmp.Close(); }
                    Marshal.ReleaseComObject(prTmp);
                }
                if (prs != null) { Marshal.ReleaseComObject(prs); }
            }
            return retVal;
        }

        /// <summary>
        /// Shows ImageOptionsForm modally with the allowed modes and returns the dialog's ImageMode
        /// after it closes, without checking how it was closed; the using block disposes of the
        /// form afterwards.
        /// </summary>
        private static ImageMode GetImageMode(ImageMode modes)
        {
            using (ImageOptionsForm dlg = new ImageOptionsForm(modes))
            {
                dlg.ShowDialog();
                return dlg.ImageMode;
            }
        }

        /// <summary>
        /// Removes the comma-separated tag names in deleteTags from each shape whose index is above
        /// oldShapeCount, that is, the shapes appended after that count was taken. Names are
        /// trimmed and blank entries skipped, so "a, ,b" deletes the tags "a" and "b". A failure on
        /// one shape is logged and the loop moves on to the next shape.
        /// </summary>
        private static void DeleteTags(Shapes pastedSldShps, int oldShapeCount, string deleteTags)
        {
            if (String.IsNullOrWhiteSpace(deleteTags)) { return; }
            var delTagsList = deleteTags.Split(',');
            for (int i = oldShapeCount + 1; i <= pastedSldShps.Count; i++)
            {
                Shape s = null;
                Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                try
                {
                    s = pastedSldShps[i];
                    tags = s.Tags;
                    foreach (var tag in delTagsList)
                    {
                        if (String.IsNullOrWhiteSpace(tag)) { continue; }
                        tags.Delete(tag.Trim());
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError($"Error deleting tags: {deleteTags}");
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (tags != null) { Marshal.ReleaseComObject(tags); }
                    if (s != null) { Marshal.ReleaseComObject(s); }
                }
            }
        }

        /// <summary>
        /// Applies style.Font to every shape in the range, descending one level into groups through
        /// GetGroupItems so that the Shape overload handles grouped shapes one by one. A blank font
        /// name makes the whole call do nothing; the Shape overload has no such check of its own.
        /// Each enumerated shape and group item is released after use.
        /// </summary>
        private static void ApplyFont(ShapeRange dstSldShpRng, Styles.Style style)
        {
            if (String.IsNullOrWhiteSpace(style.Font)) { return; }

            foreach (Shape s in dstSldShpRng)
            {
                if (s.Type == MsoShapeType.msoGroup)
                {
                    foreach (Shape gs in PowerPointHelpers.GetGroupItems(s))
                    {
                        ApplyFont(gs, style);
                        Marshal.ReleaseComObject(gs);
                    }
                }
                else
                {
                    ApplyFont(s, style);
                }
                Marshal.ReleaseComObject(s);
            }
        }

        /// <summary>
        /// Sets fonts on one shape by kind, testing for a chart first, then a table, then a plain
        /// text frame, so a shape takes only the first branch that matches. Chart parts (title,
        /// legend entries, axis labels and titles, data labels) get only style.Font. Table cells
        /// and text frames also get the far-east and complex-script names and the level-one bullet
        /// settings from ApplyBulletFormat.
        /// </summary>
        private static void ApplyFont(Shape shp, Styles.Style style)
        {
            if (shp.HasChart == MsoTriState.msoTrue)
            {
                var chrt = shp.Chart;
                if (chrt.HasTitle)
                {
                    var chtTitle = chrt.ChartTitle;
                    var titleFmt = chtTitle.Format;
                    ApplyFontToChartFormat(titleFmt, style.Font);
                    Marshal.ReleaseComObject(titleFmt);
                    Marshal.ReleaseComObject(chtTitle);
                }
                if (chrt.HasLegend)
                {
                    var lgnd = chrt.Legend;
                    // The call with Type.Missing returns the whole collection, which is used only
                    // for its Count; each entry is then fetched by its 1-based index.
                    LegendEntries legntries = lgnd.LegendEntries(Type.Missing);
                    for (int i = 1; i <= legntries.Count; i++)
                    {
                        LegendEntry legEntry = lgnd.LegendEntries(i);
                        var legFont = legEntry.Font;
                        legFont.Name = style.Font;
                        Marshal.ReleaseComObject(legFont);
                        Marshal.ReleaseComObject(legEntry);
                    }
                    Marshal.ReleaseComObject(legntries);
                    Marshal.ReleaseComObject(lgnd);
                }
                // Tries every pair of axis type and axis group enum values; any call that fails
                // for a pair is caught by the outer empty catch, so the loop carries on with the
                // next pair.
                foreach (XlAxisType axisType in Enum.GetValues(typeof(XlAxisType)))
                {
                    foreach (XlAxisGroup axisGrp in Enum.GetValues(typeof(XlAxisGroup)))
                    {
                        Axis axis = null;
                        try
                        {
                            axis = chrt.Axes(axisType, axisGrp);
                            var test = axis.Type;
                            // Display unit labels are read only on value axes, tick-label fonts
                            // are set only when tick labels are shown, and axis titles only when
                            // present; each part has its own try so that a failure in one does not
                            // skip the others.
                            if (axisType == XlAxisType.xlValue && axis.HasDisplayUnitLabel)
                            {
                                DisplayUnitLabel dispLbl = null;
                                ChartFormat format = null;
                                try
                                {
                                    dispLbl = axis.DisplayUnitLabel;
                                    format = dispLbl.Format;
                                    ApplyFontToChartFormat(format, style.Font);
                                }
                                catch
                                {
                                    // Do nothing
                                }
                                finally
                                {
                                    if (format != null) { Marshal.ReleaseComObject(format); }
                                    if (dispLbl != null) { Marshal.ReleaseComObject(dispLbl); }
                                }
                            }
                            if (axis.TickLabelPosition != XlTickLabelPosition.xlTickLabelPositionNone)
                            {
                                TickLabels labels = null;
                                ChartFont chrtFnt = null;
                                try
                                {
                                    labels = axis.TickLabels;
                                    chrtFnt = labels.Font;
                                    chrtFnt.Name = style.Font;
                                }
                                catch
                                {
                                    // Do nothing
                                }
                                finally
                                {
                                    if (chrtFnt != null) { Marshal.ReleaseComObject(chrtFnt); }
                                    if (labels != null) { Marshal.ReleaseComObject(labels); }
                                }
                            }
                            if (axis.HasTitle)
                            {
                                AxisTitle title = null;
                                ChartFormat format = null;
                                try
                                {
                                    title = axis.AxisTitle;
                                    format = title.Format;
                                    ApplyFontToChartFormat(format, style.Font);
                                }
                                catch
                                {
                                    // Do nothing
                                }
                                finally
                                {
                                    if (format != null) { Marshal.ReleaseComObject(format); }
                                    if (title != null) { Marshal.ReleaseComObject(title); }
                                }
                            }
                        }
                        catch
                        {
                            // Do nothing
                        }
                        finally
                        {
                            if (axis != null) { Marshal.ReleaseComObject(axis); }
                        }
                    }
                }
                // Series and their data labels are visited the same way: a collection for the
                // count, then each item fetched by 1-based index.
                SeriesCollection srsColl = chrt.SeriesCollection(Type.Missing);
                for (int i = 1; i <= srsColl.Count; i++)
                {
                    Series srs = chrt.SeriesCollection(i);
                    if (srs.HasDataLabels)
                    {
                        DataLabels dataLabels = srs.DataLabels(Type.Missing);
                        for (int j = 1; j <= dataLabels.Count; j++)
                        {
                            DataLabel dataLabel = srs.DataLabels(j);
                            var chrtFmt = dataLabel.Format;
                            ApplyFontToChartFormat(chrtFmt, style.Font);
                            Marshal.ReleaseComObject(chrtFmt);
                            Marshal.ReleaseComObject(dataLabel);
                        }
                        Marshal.ReleaseComObject(dataLabels);
                    }
                    Marshal.ReleaseComObject(srs);
                }
                Marshal.ReleaseComObject(srsColl);
                Marshal.ReleaseComObject(chrt);
            }
            else if (shp.HasTable == MsoTriState.msoTrue)
            {
                // Every cell is visited by 1-based row and column index, and only cells whose text
                // frame holds text get the fonts and bullet formatting.
                var tbl = shp.Table;
                var rows = tbl.Rows;
                var cols = tbl.Columns;
                for (int i = 1; i <= rows.Count; i++)
                {
                    for (int j = 1; j <= cols.Count; j++)
                    {
                        var cell = tbl.Cell(i, j);
                        var cellShp = cell.Shape;
                        if (cellShp.HasTextFrame == MsoTriState.msoTrue)
                        {
                            var tf = cellShp.TextFrame2;
                            if (tf.HasText == MsoTriState.msoTrue)
                            {
                                var tr = tf.TextRange;
                                var rangeFont = tr.Font;
                                rangeFont.Name = style.Font;
                                rangeFont.NameFarEast = style.FontFarEast;
                                rangeFont.NameComplexScript = style.FontComplexScript;
                                ApplyBulletFormat(tr, style);
                                Marshal.ReleaseComObject(rangeFont);
                                Marshal.ReleaseComObject(tr);
                            }
                            Marshal.ReleaseComObject(tf);
                        }
                        Marshal.ReleaseComObject(cellShp);
                        Marshal.ReleaseComObject(cell);
                    }
                }
                Marshal.ReleaseComObject(cols);
                Marshal.ReleaseComObject(rows);
                Marshal.ReleaseComObject(tbl);
            }
            else if (shp.HasTextFrame == MsoTriState.msoTrue)
            {
                // Gives the shape's own text the same three font names and bullet handling as a
                // table cell.
                var tf = shp.TextFrame2;
                if (tf.HasText == MsoTriState.msoTrue)
                {
                    var tr = tf.TextRange;
                    var rangeFont = tr.Font;
                    rangeFont.Name = style.Font;
                    rangeFont.NameFarEast = style.FontFarEast;
                    rangeFont.NameComplexScript = style.FontComplexScript;
                    ApplyBulletFormat(tr, style);
                    Marshal.ReleaseComObject(rangeFont);
                    Marshal.ReleaseComObject(tr);
                }
                Marshal.ReleaseComObject(tf);
            }
        }

        /// <summary>
        /// Applies the bullet and numbering settings of level 1 in style.Levels to every paragraph
        /// of tr; if Levels is null or has no key 1, nothing changes. Paragraphs with unnumbered
        /// bullets take the Bullet settings and numbered ones take the Numbering settings, each
        /// only when that setting is non-null, and all other paragraphs are left alone. Other
        /// entries in Levels are not consulted, whatever a paragraph's indent level.
        /// </summary>
        private static void ApplyBulletFormat(TextRange2 tr, Styles.Style style)
        {
            if (style.Levels != null && style.Levels.ContainsKey(1))
            {
                // Passing -1, -1 returns all paragraphs of the range as one TextRange2, which is
                // then enumerated paragraph by paragraph.
                TextRange2 trs = tr.Paragraphs[-1, -1];
                foreach (TextRange2 t in trs)
                {
                    ParagraphFormat2 pf = t.ParagraphFormat;
                    BulletFormat2 bf = pf.Bullet;
                    Styles.Bullet bullet = style.Levels[1].Bullet;
                    if (bullet != null && bf.Type == MsoBulletType.msoBulletUnnumbered)
                    {
                        // The indents are read before the bullet is changed and written back
                        // afterwards, so the paragraph keeps the indentation it had.
                        var firstIndent = pf.FirstLineIndent;
                        var leftIndent = pf.LeftIndent;
                        // UseTextColor makes the bullet follow the text colour; otherwise the
                        // style's explicit colour is assigned through FormatHelpers. The font
                        // choice below follows the same pattern.
                        if (bullet.UseTextColor)
                        {
                            bf.UseTextColor = MsoTriState.msoTrue;
                        }
                        else
                        {
                            FormatHelpers.AssignColor(bf.Font.Fill.ForeColor, bullet.Color);
                        }
                        if (bullet.UseTextFont)
                        {
                            bf.UseTextFont = MsoTriState.msoTrue;
                        }
                        else
                        {
                            bf.Font.Name = bullet.Font;
                        }
                        bf.Character = bullet.Character;
                        bf.RelativeSize = bullet.RelativeSize;
                        pf.FirstLineIndent = firstIndent;
                        pf.LeftIndent = leftIndent;
                    }
                    Styles.Numbering numbering = style.Levels[1].Numbering;
                    if (numbering != null && bf.Type == MsoBulletType.msoBulletNumbered)
                    {
                        var firstIndent = pf.FirstLineIndent;
                        var leftIndent = pf.LeftIndent;
                        // Numbering carries no font setting here; only its style, colour and
                        // relative size change.
                        bf.Style = numbering.Style;
                        if (numbering.UseTextColor)
                        {
                            bf.UseTextColor = MsoTriState.msoTrue;
                        }
                        else
                        {
                            FormatHelpers.AssignColor(bf.Font.Fill.ForeColor, numbering.Color);
                        }
                        bf.RelativeSize = numbering.RelativeSize;
                        pf.FirstLineIndent = firstIndent;
                        pf.LeftIndent = leftIndent;
                    }
                    Marshal.ReleaseComObject(bf);
                    Marshal.ReleaseComObject(pf);
                    Marshal.ReleaseComObject(t);
                }
                Marshal.ReleaseComObject(trs);
            }
        }

        /// <summary>
        /// Sets only the Latin font name on the chart element's text; the far-east and
        /// complex-script names are left as they are.
        /// </summary>
        private static void ApplyFontToChartFormat(ChartFormat cf, string font)
        {
            var tf = cf.TextFrame2;
            var tr = tf.TextRange;
            var rangeFont = tr.Font;
            rangeFont.Name = font;
            Marshal.ReleaseComObject(rangeFont);
            Marshal.ReleaseComObject(tr);
            Marshal.ReleaseComObject(tf);
        }

        /// <summary>
        /// Replaces colours in the range using the style's SearchColors and ReplaceColors lists
        /// after SanitizeColorReplacement has processed them. Nothing happens when style.Colors is
        /// null, when the replacement list is empty or when every replacement entry is the string
        /// "0".
        /// </summary>
        private static void ApplyColors(ShapeRange dstSldShpRng, Styles.Style style)
        {
            if (style.Colors == null) { return; }

            List<String> srchClrs = style.SearchColors;
            List<String> rplClrs = style.ReplaceColors;

            if (rplClrs.Any(r => r != "0"))
            {
                ColorHelpers.SanitizeColorReplacement(srchClrs, rplClrs);
                ColorHelpers.ReplaceColors(dstSldShpRng, srchClrs.ToArray(), rplClrs.ToArray());
            }
        }

        /// <summary>
        /// Moves and resizes dstSldShpRng so that the copied shapes keep their position relative to
        /// the source diagram's bounds when mapped into the style's drawing area, and optionally
        /// scales their fonts. The diagram bounds come from a rectangle shape on the first source
        /// slide, and srcRect gives the copied shapes' bounds in the same coordinates. stretch
        /// picks the mapping: 6 uses the destination slide size, 1 and 5 stretch per axis, 3 and 4
        /// align to top or bottom, and other positive values center. The range is passed by ref
        /// because SetShapeRangeDimensions takes it by ref.
        /// </summary>
        private static void ApplyStretch(int stretch, bool stretchFont, Presentation srcPptx,
            Slides srcSlds, Presentation dstPptx, ref ShapeRange dstSldShpRng, RectangleF srcRect, Styles.Style style)
        {
            // Returns without changes when stretch is zero or negative, the source has no slides,
            // or srcRect is empty.
            if (stretch <= 0 || srcSlds.Count == 0 || srcRect == RectangleF.Empty) { return; }

            RectangleF pptRect = RectangleF.Empty;
            // A null style, or one without a DrawingArea, leaves pptRect empty, and that later
            // skips all resizing.
            if (style != null)
            {
                var drwArea = style.DrawingArea;
                if (drwArea != null)
                {
                    pptRect = new RectangleF(drwArea.Left, drwArea.Top, drwArea.Width, drwArea.Height);
                }
            }

            RectangleF dgmRect = RectangleF.Empty;
            if (pptRect != RectangleF.Empty)
            {
                // Find the drawing bounds
                Slide srcSld = srcSlds[1];
                Shapes srcShps = srcSld.Shapes;
                // Diagram bounds are taken only when the first source slide has one or two shapes:
                // either a non-placeholder rectangle in first position, or, when the first shape
                // is a placeholder and a second exists, a rectangle in second position. Any other
                // layout leaves dgmRect empty and nothing is resized.
                if (srcShps.Count > 0 && srcShps.Count <= 2)
                {
                    Shape srcShp = srcShps[1];
                    if (srcShp.Type != MsoShapeType.msoPlaceholder && srcShp.AutoShapeType == MsoAutoShapeType.msoShapeRectangle)
                    {
                        dgmRect = new RectangleF(srcShp.Left, srcShp.Top, srcShp.Width, srcShp.Height);
                    }
                    else if (srcShp.Type == MsoShapeType.msoPlaceholder && srcShps.Count == 2)
                    {
                        // The first shape is released before the variable is reused, so both
                        // references get freed.
                        Marshal.ReleaseComObject(srcShp);
                        srcShp = srcShps[2];
                        if (srcShp.AutoShapeType == MsoAutoShapeType.msoShapeRectangle)
                        {
                            dgmRect = new RectangleF(srcShp.Left, srcShp.Top, srcShp.Width, srcShp.Height);
                        }
                    }
                    Marshal.ReleaseComObject(srcShp);
                }
                Marshal.ReleaseComObject(srcShps);
                Marshal.ReleaseComObject(srcSld);
            }

            if (dgmRect != RectangleF.Empty && pptRect != RectangleF.Empty)
            {
                var left = 0f;
                var top = 0f;
                var width = 0f;
                var height = 0f;
                var scaleFactor = 0f;
                // For example, a source slide 540 high and a destination slide 810 high give
                // scaleFactor 1.5, and the range fills the destination slide from its top-left
                // corner.
                if (stretch == 6) // Set to PowerPoint Slide width and height
                {
                    PageSetup pstSrc = srcPptx.PageSetup;
                    PageSetup pstDst = dstPptx.PageSetup;
                    left = 0;
                    top = 0;
                    width = pstDst.SlideWidth;
                    height = pstDst.SlideHeight;
                    scaleFactor = pstDst.SlideHeight / pstSrc.SlideHeight;
                    Marshal.ReleaseComObject(pstDst);
                    Marshal.ReleaseComObject(pstSrc);
                }
                else if (stretch == 1 || stretch == 5) // PowerPoint
                {
                    // Maps each axis on its own from the diagram rectangle into the drawing area.
                    // With dgmRect (0,0,1000,500), pptRect (50,100,800,400) and srcRect
                    // (100,50,200,100): left = 50 + 100/1000*800 = 130, top = 100 + 50/500*400 =
                    // 140, width 160, height 80, scaleFactor 0.8.
                    left = pptRect.Left + ((srcRect.Left - dgmRect.Left) / dgmRect.Width * pptRect.Width);
                    top = pptRect.Top + ((srcRect.Top - dgmRect.Top) / dgmRect.Height * pptRect.Height);
                    width = (srcRect.Width / dgmRect.Width) * pptRect.Width;
                    height = (srcRect.Height / dgmRect.Height) * pptRect.Height;
                    scaleFactor = pptRect.Height / dgmRect.Height;
                }
                else // Normal
                {
                    // Uniform scaling: diaRatio divides the srcRect width by the dgmRect height
                    // and is compared with the drawing area's aspect. For example, srcRect 1000
                    // wide over a dgmRect 500 high gives 2, which matches an 800x400 area's aspect
                    // of 2, so the first branch runs with pptRatio 0.8.
                    var pptRatio = pptRect.Width / srcRect.Width;
                    var dgmRatio = pptRect.Height / dgmRect.Height;
                    var diaRatio = (srcRect.Width / dgmRect.Height);
                    var pptAspect = pptRect.Width / pptRect.Height;

                    // In this branch the width fills the drawing area and pptRatio scales the
                    // height. Top alignment keeps the diagram's offset, Bottom adds all the unused
                    // height (pptRect.Height minus the scaled diagram height), and Center adds
                    // half of it.
                    if (diaRatio >= pptAspect)
                    {
                        left = pptRect.Left;
                        if (stretch == 3) // Top
                        {
                            top = pptRect.Top + ((srcRect.Top - dgmRect.Top) * pptRatio);
                        }
                        else if (stretch == 4) // Bottom
                        {
                            top = pptRect.Top + ((srcRect.Top - dgmRect.Top) * pptRatio) + (pptRect.Height - (dgmRect.Height * pptRatio));
                        }
                        else // Center
                        {
                            top = pptRect.Top + ((srcRect.Top - dgmRect.Top) * pptRatio) + (pptRect.Height - (dgmRect.Height * pptRatio)) / 2;
                        }
                        width = pptRect.Width;
                        height = (srcRect.Height * pptRatio);
                        scaleFactor = pptRatio;
                    }
                    else
                    {
                        // Here the diagram height fits the area and dgmRatio scales both sides;
                        // the unused width is added in full for Bottom and halved for Center,
                        // while top always follows the diagram's top edge.
                        if (stretch == 3) // Top
                        {
                            left = pptRect.Left + ((srcRect.Left - dgmRect.Left) * dgmRatio);
                        }
                        else if (stretch == 4) // Bottom
                        {
                            left = pptRect.Left + ((srcRect.Left - dgmRect.Left) * dgmRatio) + (pptRect.Width - (dgmRect.Width * dgmRatio));
                        }
                        else // Center
                        {
                            left = pptRect.Left + ((srcRect.Left - dgmRect.Left) * dgmRatio) + (pptRect.Width - (dgmRect.Width * dgmRatio)) / 2;
                        }
                        top = pptRect.Top + ((srcRect.Top - dgmRect.Top) * dgmRatio);
                        width = (srcRect.Width * dgmRatio);
                        height = (srcRect.Height * dgmRatio);
                        scaleFactor = dgmRatio;
                    }
                }
                // Only stretch 5 lets SetShapeRangeDimensions ignore the aspect ratio; the other
                // modes pass false.
                var ignoreRatio = stretch == 5;
                PowerPointHelpers.SetShapeRangeDimensions(ref dstSldShpRng, new RectangleF(left, top, width, height), ignoreRatio);
                // Fonts are scaled only when requested and when the factor differs from 1 by more
                // than 0.05, so 0.96 leaves them alone while 0.8 scales them.
                if (stretchFont && Math.Abs(scaleFactor - 1) > 0.05)
                {
                    FormatHelpers.ScaleFonts(dstSldShpRng, scaleFactor);
                }
            }
        }

        /// <summary>
        /// Returns the visible non-placeholder shapes of sld as one range, or null if there are
        /// none, deleting every hidden shape from the slide along the way. Shapes are walked from
        /// last to first so that a deletion shifts only shapes already recorded, whose indices are
        /// then lowered by one.
        /// </summary>
        private static ShapeRange GetSourceRange(Slide sld)
        {
            ShapeRange retVal = null;
            var shapes = sld.Shapes;
            List<int> shapeIndices = new List<int>();
            for (int i = shapes.Count; i > 0; i--)
            {
                Shape shp = shapes[i];
                if (shp.Visible == Microsoft.Office.Core.MsoTriState.msoFalse)
                {
                    shp.Delete();
                    // For example, with three shapes where shape 3 is kept and shape 2 is hidden,
                    // the list goes from [3] to [2] after the deletion, then to [1, 2] once shape
                    // 1 is inserted at the front.
                    for (int j = 0; j < shapeIndices.Count; j++)
                    {
                        shapeIndices[j]--;
                    }
                }
                // Ignore placeholder as it could be a title/footer text...
                else if (shp.Type != MsoShapeType.msoPlaceholder)
                {
                    // Inserting at the front keeps the indices in ascending order for Range.
                    shapeIndices.Insert(0, i);
                }
                Marshal.ReleaseComObject(shp);
            }
            if (shapeIndices.Count > 0)
            {
                retVal = shapes.Range(shapeIndices.ToArray());
            }
            Marshal.ReleaseComObject(shapes);
            return retVal;
        }

        /// <summary>
        /// Returns the last count non-placeholder shapes of shps as one range in ascending index
        /// order, or null when count is zero or negative or shps holds fewer than count shapes. The
        /// loop stops once count shapes are found; if placeholders leave fewer than that, the range
        /// holds only those found. shps itself is not released, because the caller passed it in.
        /// </summary>
        private static ShapeRange GetDestinationRange(Shapes shps, int count)
        {
            ShapeRange retVal = null;
            if (count > 0 && shps.Count >= count)
            {
                List<int> shapeIndices = new List<int>();
                for (int i = shps.Count; i > 0; i--)
                {
                    Shape shp = shps[i];
                    // Don't add a placeholder because this will be a footer (e.g. slide number) added just for diagram generation
                    if (shp.Type != MsoShapeType.msoPlaceholder)
                    {
                        shapeIndices.Add(i);
                    }
                    Marshal.ReleaseComObject(shp);
                    if (shapeIndices.Count == count) { break; }
                }
                // The indices were gathered from the end, so reversing them restores slide order.
                shapeIndices.Reverse();
                retVal = shps.Range(shapeIndices.ToArray());
            }
            return retVal;
        }
    }
}
