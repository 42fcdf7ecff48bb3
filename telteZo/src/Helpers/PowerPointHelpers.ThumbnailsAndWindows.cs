/*
 * Builds slide and shape thumbnails through PowerPoint's export, checks saved thumbnail sizes,
 * opens presentations emptied of slides, enables or disables PowerPoint frame windows, saves
 * templates as the default theme, filters slide ranges and maps slide positions to screen pixels.
 * The multi-resolution thumbnail methods share one sheet layout: for each percentage in scalings,
 * a THUMBS_WIDTH_16_9 by THUMBS_HEIGHT_16_9 cell scaled by that percentage is placed left to
 * right, and IsValidThumbSize recomputes the same layout to check a file on disk. Each scaled
 * export is written to the target filename, read back into memory and drawn into its cell. The
 * finished sheet then overwrites that same file, with an image description that records each
 * cell's size. COM objects fetched along the way are released with Marshal.ReleaseComObject once
 * they have been read, and the canvas methods combine window split percentages with screen-pixel
 * sampling to find the slide editing area.
 */
using Alphaleonis.Win32.Filesystem;
using telteZo.Forms;
using telteZo.Resources;
using telteZo.Styles;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    public static partial class PowerPointHelpers
    {
        #region "Thumbnails"

        /// <summary>
        /// Resize the image (preserving aspect ratio), center in a bitmap with white background.
        /// </summary>
        /// <returns></returns>
        public static Image CreateThumbnail(Image src)
        {
            // Null input returns null instead of throwing, and any later failure is logged and
            // also returns null, so callers must check the result.
            if (src == null) { return null; }
            try
            {
                // Only the largest scaling is used, giving a single cell rather than a strip. For
                // example, if the largest scaling were 200, the sheet would be twice
                // THUMBS_WIDTH_16_9 by twice THUMBS_HEIGHT_16_9, with integer division truncating
                // each side.
                int Resolution = scalings.Max();
                int SheetWidth = THUMBS_WIDTH_16_9 * Resolution / 100;
                int SheetHeight = THUMBS_HEIGHT_16_9 * Resolution / 100;

                //create the final bitmap
                Bitmap b = new Bitmap(SheetWidth, SheetHeight);

                //set resolution
                b.SetResolution(96, 96);

                //resize the image
                int srcWidth = src.Width;
                int srcHeight = src.Height;
                int destWidth = SheetWidth;
                int destHeight = SheetHeight;
                // The image is scaled down only when it overflows either side. Smaller images are
                // drawn at their own size and are never enlarged.
                if (srcWidth > SheetWidth || srcHeight > SheetHeight)
                {
                    double scaleWidth = ((double)SheetWidth / (double)srcWidth);
                    double scaleHeight = ((double)SheetHeight / (double)srcHeight);
                    // The smaller factor wins so that both sides fit. Example: a 320x180 sheet and
                    // a 640x200 source give scaleWidth 0.5 and scaleHeight 0.9, so the image is
                    // drawn at 320x100.
                    if (scaleWidth < scaleHeight)
                    {
                        destWidth = SheetWidth;
                        destHeight = (int)(srcHeight * scaleWidth);
                    }
                    else
                    {
                        destHeight = SheetHeight;
                        destWidth = (int)(srcWidth * scaleHeight);
                    }
                }
                else
                {
                    destWidth = srcWidth;
                    destHeight = srcHeight;
                }

                //make sure the width or height is at least 1 pixel
                if (destWidth < 1) { destWidth = 1; }
                if (destHeight < 1) { destHeight = 1; }

                // Only vertical centering is applied. The image is drawn at x 0, so a narrow image
                // stays left-aligned and the rest of the row stays white.
                int destY = (SheetHeight - destHeight) / 2;

                //Image resizing
                using (Graphics gbThumb = Graphics.FromImage(b))
                {
                    gbThumb.Clear(Color.White);
                    gbThumb.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gbThumb.DrawImage(
                        src, // image 1
                        0, // destination x
                        destY, // destination y
                        destWidth, // width
                        destHeight
                    ); // height
                    gbThumb.Flush();
                }
                // The description uses the same "resolution:WxH" form as the multi-resolution
                // sheets, with a single entry, which lets readers of the file tell the cell size.
                ImageHelpers.SetPropertyTagImageDescription(b, String.Format("{0}:{1}x{2}", Resolution, SheetWidth, SheetHeight));
                return b;
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Exports the whole slide once per scaling into a transparent sheet, rewrites filename
        /// with that sheet and returns the bitmap, which the caller then owns. The slide is fitted
        /// inside each cell by aspect ratio and centered vertically only.
        /// </summary>
        public static Image CreateThumbnail(Slide sld, PageSetup ps, string filename, Style style)
        {
            float SlideWidth = ps.SlideWidth;
            float SlideHeight = ps.SlideHeight;
            float RatioWH = (SlideWidth / SlideHeight);

            int ThumbWidth = THUMBS_WIDTH_16_9;
            int ThumbHeight = THUMBS_HEIGHT_16_9;

            int PxWidth, PxHeight;

            // Fits the slide's aspect ratio inside the thumbnail box. Example: with a 16:9 box
            // (about 1.78) and a 4:3 slide (about 1.33), the box is wider, so the full height is
            // used and width = height * 1.33.
            if ((float)ThumbWidth / (float)ThumbHeight > RatioWH)
            {
                PxHeight = ThumbHeight;
                PxWidth = (int)(ThumbHeight * RatioWH);
            }
            else
            {
                PxWidth = ThumbWidth;
                PxHeight = (int)(ThumbWidth / RatioWH);
            }

            try {

                // Sheet width is the sum of the scaled cell widths and sheet height is the tallest
                // cell, so cells sit side by side from x 0. ratios records each cell's size in the
                // same order as the drawing loop.
                int SheetWidth = 0;
                int SheetHeight = 0;
                List<string> ratios = new List<string>();
                foreach (int Resolution in scalings)
                {
                    int ThumbWidthCurrent1 = ThumbWidth * Resolution / 100;
                    int ThumbHeightCurrent1 = ThumbHeight * Resolution / 100;
                    SheetWidth += ThumbWidthCurrent1;
                    if (ThumbHeightCurrent1 > SheetHeight) { SheetHeight = ThumbHeightCurrent1; }

                    ratios.Add(String.Format("{0}:{1}x{2}", Resolution, ThumbWidthCurrent1, ThumbHeightCurrent1));
                }

                Bitmap b = new Bitmap(SheetWidth, SheetHeight);
                {
                    //set resolution
                    b.SetResolution(96, 96);

                    using (Graphics g = Graphics.FromImage(b))
                    {
                        g.Clear(Color.Transparent);
                        int ThumbXCurrent = 0;

                        //generate the images at the different resolutions
                        foreach (int Resolution in scalings)
                        {
                            int ThumbWidthCurrent = ThumbWidth * Resolution / 100;
                            int ThumbHeightCurrent = ThumbHeight * Resolution / 100;
                            int PixelWidthCurrent = PxWidth * Resolution / 100;
                            int PixelHeidhtCurrent = PxHeight * Resolution / 100;

                            //export
                            sld.Export(filename, "PNG", PixelWidthCurrent, PixelHeidhtCurrent);

                            // Loading from a byte copy rather than from the path avoids the file
                            // lock that GDI+ keeps on a Bitmap built from a file name, so the next
                            // Export and the final File.Create can overwrite it.
                            using (Bitmap exportedImage = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(filename))))
                            {
                                //set resolution
                                exportedImage.SetResolution(b.HorizontalResolution, b.VerticalResolution);

                                // The export is placed at the cell's left edge and centered
                                // vertically, and the offset is clamped to 0 when the export is
                                // taller than the cell.
                                g.DrawImage(
                                    exportedImage,
                                    ThumbXCurrent,
                                    Math.Max((ThumbHeightCurrent - exportedImage.Height) / 2, 0)
                                );
                            }

                            // Cells advance by the full scaled cell width, not the export width,
                            // so each cell starts where IsValidThumbSize expects it.
                            ThumbXCurrent += ThumbWidthCurrent;

                        }

                        ImageHelpers.SetPropertyTagImageDescription(b, string.Join("|", ratios));
                        // The composed sheet replaces the last single export on disk, and the
                        // bitmap in memory is still returned to the caller.
                        using (var stream = System.IO.File.Create(filename)) b.Save(stream, ImageFormat.Png);
                        return b;
                    }
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
            }

            return null;
        }

        /// <summary>
        /// Writes a multi-resolution thumbnail sheet to filename and reports success. Mode "1"
        /// renders the whole slide, and any other value, null included, renders only the visible
        /// shapes, enlarged so they fill the cell with a margin.
        /// </summary>
        public static bool CreateThumbnail(Slide sld, ShapeRange shprng, PageSetup ps, string filename, Color backColor, string thumbMode = null)
        {
            //for slides with no shapes, we need to force 1 option
            ShapeRange VisibleShapes = GetVisibleShapeRange(sld, shprng);
            // Any thumbMode other than "1" selects shape mode, so a slide with no visible shapes
            // is switched to full-slide mode here.
            if (VisibleShapes == null || VisibleShapes.Count == 0)
            {
                thumbMode = "1";
            }

            float SlideWidth = ps.SlideWidth;
            float SlideHeight = ps.SlideHeight;
            float RatioWH = (SlideWidth / SlideHeight);

            // GetShapeRangeDimensions receives VisibleShapes by ref, so the range used for export
            // afterwards is whatever that call leaves in the variable.
            RectangleF ShapeRangeDimen = (thumbMode == "1" ? new RectangleF(0, 0, SlideWidth, SlideHeight) : GetShapeRangeDimensions(ref VisibleShapes));

            // An empty rectangle means the bounding box could not be measured, so the method
            // returns false before anything is exported.
            if (ShapeRangeDimen == RectangleF.Empty)
            {
                UiHelpers.LogError("Error getting shape range dimensions for thumb " + filename);
                return false;
            }

            //apply a factor to reduce the size of the shapes in the slide
            float MoveShapeFactor = (thumbMode == "1" ? 1 : 0.75f);
            // In shape mode the usable box is 90% of the cell on each side. Shapes then fill 75%
            // of that box, because fact divides by MoveShapeFactor.
            double FreeSpacePct = (thumbMode == "1" ? 0 : .10);

            float PxRatioWH = ShapeRangeDimen.Width / ShapeRangeDimen.Height;
            int maxWidth = (int)(THUMBS_WIDTH_16_9 * (1d - FreeSpacePct));
            int maxHeight = (int)(THUMBS_HEIGHT_16_9 * (1d - FreeSpacePct));

            int PxWidth, PxHeight;

            // Trace for the height-limited branch: PxHeight = maxHeight * 0.75 * SlideHeight /
            // shapeHeight. A shape box half the slide's height gives fact ≈ 0.667 and PxHeight =
            // 1.5 * maxHeight, so the shapes span 0.75 * maxHeight pixels. PxWidth keeps the slide
            // ratio because the export size describes the whole slide.
            if ((float)maxWidth / (float)maxHeight > PxRatioWH)
            {
                float fact = (ShapeRangeDimen.Height / SlideHeight) / MoveShapeFactor;
                PxHeight = (int)(maxHeight / fact);
                PxWidth = (int)(maxHeight * RatioWH / fact);
            }
            else
            {
                float fact = (ShapeRangeDimen.Width / SlideWidth) / MoveShapeFactor;
                PxWidth = (int)(maxWidth / fact);
                PxHeight = (int)(maxWidth / RatioWH / fact);
            }

            try
            {
                int SheetWidth = 0;
                int SheetHeight = 0;
                List<string> ratios = new List<string>();
                // The sheet layout is the same as in the other overloads and uses full cell sizes
                // in either mode, so IsValidThumbSize with isImage false matches these files.
                foreach (int Resolution in scalings)
                {
                    int ThumbWidth = THUMBS_WIDTH_16_9 * Resolution / 100;
                    int ThumbHeight = THUMBS_HEIGHT_16_9 * Resolution / 100;

                    SheetWidth += ThumbWidth;
                    if (ThumbHeight > SheetHeight) { SheetHeight = ThumbHeight; }

                    ratios.Add(String.Format("{0}:{1}x{2}", Resolution, ThumbWidth, ThumbHeight));
                }

                // The sheet is disposed here because only a success flag is returned, unlike the
                // overload that hands its bitmap back.
                using (Bitmap b = new Bitmap(SheetWidth, SheetHeight))
                {
                    //set resolution
                    b.SetResolution(96, 96);

                    using (Graphics g = Graphics.FromImage(b))
                    {
                        g.Clear(Color.Transparent);
                        int ThumbXCurrent = 0;

                        //generate the images at the different resolutions
                        foreach (int Resolution in scalings)
                        {
                            int ThumbWidth = THUMBS_WIDTH_16_9 * Resolution / 100;
                            int ThumbHeight = THUMBS_HEIGHT_16_9 * Resolution / 100;
                            int PixelWidthCurrent = PxWidth * Resolution / 100;
                            int PixelHeidhtCurrent = PxHeight * Resolution / 100;


                            //export
                            if (thumbMode == "1")
                            {
                                sld.Export(filename, "PNG", PixelWidthCurrent, PixelHeidhtCurrent);
                            }
                            else
                            {
                                // With ppRelativeToSlide, the given pixel size is read against the
                                // whole slide. This is why PxWidth and PxHeight were computed from
                                // the slide ratio and enlarged by fact.
                                VisibleShapes.Export(filename, PpShapeFormat.ppShapeFormatPNG, PixelWidthCurrent, PixelHeidhtCurrent, PpExportMode.ppRelativeToSlide);
                            }
                            using (System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(backColor))
                            {
                                // The sheet was cleared to transparent, so each cell is first
                                // filled with backColor. Any area the export does not cover then
                                // shows that colour.
                                g.FillRectangle(myBrush, new RectangleF(ThumbXCurrent, 0, ThumbWidth, ThumbHeight));

                                using (Bitmap exportedImage = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(filename))))
                                {
                                    if (thumbMode == "1")
                                    {
                                        int PosX = 0;
                                        // On a white background the image stays at the cell's left
                                        // edge, and any other colour centers it horizontally.
                                        // Vertical centering applies in both cases.
                                        if (backColor != Color.White)
                                        {
                                            PosX = Math.Max((ThumbWidth - exportedImage.Width) / 2, 0);
                                        }

                                        //set resolution
                                        exportedImage.SetResolution(b.HorizontalResolution, b.VerticalResolution);

                                        g.DrawImage(
                                            exportedImage,
                                            ThumbXCurrent + PosX,
                                            Math.Max((ThumbHeight - exportedImage.Height) / 2, 0)
                                        );
                                    }
                                    else
                                    {
                                        //trim the exported image
                                        using (Bitmap trimmedImage = ImageHelpers.TrimBitmap(exportedImage))
                                        {
                                            // Shape exports are trimmed to their content before
                                            // placement. If TrimBitmap returns null, the cell
                                            // keeps only its background fill.
                                            if (trimmedImage != null)
                                            {
                                                int PosX = 0;
                                                if (backColor != Color.White)
                                                {
                                                    PosX = Math.Max((ThumbWidth - trimmedImage.Width) / 2, 0);
                                                }

                                                //set resolution
                                                trimmedImage.SetResolution(b.HorizontalResolution, b.VerticalResolution);

                                                g.DrawImage(
                                                    trimmedImage,
                                                    ThumbXCurrent + PosX,
                                                    Math.Max((ThumbHeight - trimmedImage.Height) / 2, 0)
                                                );
                                            }
                                        }

                                    }


                                }
                            }
                            // The cursor advances by the full cell width whatever was drawn, so
                            // later cells keep their fixed positions.
                            ThumbXCurrent += ThumbWidth;
                        }

                        ImageHelpers.SetPropertyTagImageDescription(b, string.Join("|", ratios));
                        // The composed sheet overwrites the last intermediate export at filename.
                        using (var stream = System.IO.File.Create(filename)) b.Save(stream, ImageFormat.Png);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError("Error creating thumb for " + filename);
                UiHelpers.LogError(e);
                return false;
            }
            finally
            {
                // VisibleShapes is released in the finally block, so the release happens on both
                // the success and the exception paths once the range was obtained.
                if (VisibleShapes != null) { Marshal.ReleaseComObject(VisibleShapes); }
            }

        }

        /// <summary>
        /// Compares a PNG's pixel size with the size this class would produce now. isImage expects
        /// the single largest-scaling cell from CreateThumbnail(Image), and otherwise the full
        /// side-by-side sheet. A size mismatch or a read error gives false.
        /// </summary>
        public static bool IsValidThumbSize(string png, bool isImage)
        {
            try
            {
                Size size = ImageHelpers.GetPngSize(png);

                if (isImage)
                {
                    //resize, center and whitewash image
                    int maxres = scalings.Max();
                    int szx = THUMBS_WIDTH_16_9 * maxres / 100;
                    int szy = THUMBS_HEIGHT_16_9 * maxres / 100;
                    return (szx == size.Width && szy == size.Height);
                }
                else
                {
                    int SheetWidth = 0;
                    int SheetHeight = 0;

                    //generate the images at the different scalings
                    foreach (int Resolution in scalings)
                    {
                        int ThumbWidthCurrent1 = THUMBS_WIDTH_16_9 * Resolution / 100;
                        int ThumbHeightCurrent1 = THUMBS_HEIGHT_16_9 * Resolution / 100;
                        SheetWidth += ThumbWidthCurrent1;
                        if (ThumbHeightCurrent1 > SheetHeight) { SheetHeight = ThumbHeightCurrent1; }
                    }

                    return (SheetWidth == size.Width && SheetHeight == size.Height);
                }
            }
            catch (Exception e)
            {
                UiHelpers.LogError("Error trying to determine thumb size: " + png);
                UiHelpers.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Works in two passes. It first collects the Ids of the visible shapes in shprng, then
        /// finds their 1-based positions in sld.Shapes and builds a new range from those indices. A
        /// null slide, or no visible shapes, gives null, and shprng itself is not released here.
        /// </summary>
        public static ShapeRange GetVisibleShapeRange(Slide sld, ShapeRange shprng)
        {
            if (sld != null)
            {
                List<int> vshapeNames = new List<int>();
                // PowerPoint collections are 1-based, so the loop runs from 1 to Count inclusive.
                for (int i = 1; i <= shprng.Count; i++)
                {
                    Shape shape = shprng[i];
                    if (shape.Visible == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        vshapeNames.Add(shape.Id);
                    }

                    // Each shape wrapper is released right after reading Visible and Id, and only
                    // the integer Id is kept.
                    Marshal.ReleaseComObject(shape);
                }

                ShapeRange vshprng = null;
                // Shapes.Range is only called with a non-empty index list, so an empty visible set
                // gives null instead of a range.
                if (vshapeNames.Count > 0)
                {
                    List<int> vshapeIndices = new List<int>();
                    Shapes shapes = sld.Shapes;

                    for (int i = 1; i <= shapes.Count; i++)
                    {
                        Shape shape = shapes[i];

                        if (vshapeNames.Contains(shape.Id))
                        {
                            vshapeIndices.Add(i);
                        }

                        Marshal.ReleaseComObject(shape);
                    }
                    // Indices are taken in slide order, so the new range follows the slide's
                    // stacking order, not the order of shprng.
                    vshprng = shapes.Range(vshapeIndices.ToArray());

                    Marshal.ReleaseComObject(shapes);
                }
                return vshprng;
            }
            return null;
        }
        #endregion "Thumbnails"

        #region "Opening"

        /// <summary>
        /// Opens the file through PptApp and deletes every slide, which leaves the layouts and
        /// masters as they were. The returned presentation belongs to the caller.
        /// </summary>
        public static Presentation OpenEmptyPresentation(string FileName, Microsoft.Office.Core.MsoTriState ReadOnly = Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState Untitled = Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState WithWindow = Microsoft.Office.Core.MsoTriState.msoTrue)
        {
            Presentations pptxs = PptApp.Presentations;
            Presentation pptx = pptxs.Open(FileName, ReadOnly, Untitled, WithWindow);
            Slides slides = pptx.Slides;

            //delete all the slides, last to first
            for (int i = slides.Count; i > 0; i--)
            {
                Slide sld = slides[i];
                sld.Delete();
                Marshal.ReleaseComObject(sld);
            }

            Marshal.ReleaseComObject(slides);
            Marshal.ReleaseComObject(pptxs);
            return pptx;
        }

        #endregion "Opening"

        #region "Dialogs"

        public static void DisableWindow(DocumentWindow wnd)
        {
            // The window that gets disabled is the grandparent of the document window's handle,
            // two GetParent steps up.
            WindowHelpers.EnableWindow(WindowHelpers.GetParent(WindowHelpers.GetParent((IntPtr)wnd.HWND)), false);
        }

        public static void DisableAllWindows()
        {
            EnableOrDisableAllWindows(false);
        }

        public static void EnableAllWindows()
        {
            EnableOrDisableAllWindows(true);
        }

        /// <summary>
        /// Enumerates the windows of the thread that owns MainWindowHandle and toggles only those
        /// whose class name equals GetPowerPointFrameClass. The callback always returns true so
        /// that enumeration covers every window, and the method passes back EnumThreadWindows'
        /// result.
        /// </summary>
        private static bool EnableOrDisableAllWindows(bool enabled)
        {
            uint threadId = WindowHelpers.GetWindowThreadProcessId(MainWindowHandle, IntPtr.Zero);

            string frameClass = PowerPointHelpers.GetPowerPointFrameClass();
            return WindowHelpers.EnumThreadWindows(threadId,
                (hWnd, lParam) =>
                {
                    if (WindowHelpers.GetClassName(hWnd) == frameClass)
                    {
                        WindowHelpers.EnableWindow(hWnd, enabled);
                    }
                    return true;
                },
                IntPtr.Zero);
        }

        #endregion "Dialogs"

        #region "Saving"

        /// <summary>
        /// Accepts one of three sources. A .potx path is copied byte for byte over the target. Any
        /// other path is opened read-only, untitled and without a window, then saved as an Open XML
        /// template. Failing both, an already open presentation is saved directly. It returns true
        /// on success, and false with a log entry otherwise.
        /// </summary>
        private static bool SaveTemplate(string templatePath, Presentation templatePptx, string targetPath) {
            
            try
            {
                if (templatePath != null)
                {
                    // string.Equals here compares ordinally, so ".POTX" or ".Potx" goes to the
                    // open-and-save branch instead of the copy.
                    if (Path.GetExtension(templatePath).Equals(".potx"))
                    {
                        File.Copy(templatePath, targetPath, true);
                    }
                    else
                    {
                        Presentations pptxs = PptApp.Presentations;
                        Presentation pptx = pptxs.Open(templatePath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse);

                        // SavingFromCode is raised only around SaveAs and cleared in finally, so
                        // it is reset even when SaveAs throws.
                        SavingFromCode = true;
                        try
                        {
                            pptx.SaveAs(targetPath, PpSaveAsFileType.ppSaveAsOpenXMLTemplate, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                        }
                        finally
                        {
                            SavingFromCode = false;
                            // The presentation opened in this branch is closed and released here.
                            // A templatePptx passed by the caller is saved but left open.
                            pptx.Close();

                            Marshal.ReleaseComObject(pptx);
                            Marshal.ReleaseComObject(pptxs);
                        }
                    }
                }
                else if (templatePptx != null)
                {
                    SavingFromCode = true;
                    try
                    {
                        templatePptx.SaveAs(targetPath, PpSaveAsFileType.ppSaveAsOpenXMLTemplate, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                    }
                    finally
                    {
                        SavingFromCode = false;
                    }
                }
                else
                {
                    UiHelpers.LogError("Both templatePath and templatePptx were null in PowerPointHelpers.SaveTemplate()");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                UiHelpers.LogError(e);
                // The error is always logged, but the dialog is only shown when IsVBAOff(false)
                // returns false.
                if (!PowerPointHelpers.IsVBAOff(false))
                {
                    UiHelpers.ShowError(String.Format(resources.GetString("SaveTemplate_Error"), targetPath), FormLocation.NearCursor);
                }
                return false;
            }
        }

        public static void MakeDefault(string templatePath)
        {
            MakeDefault(templatePath, null);
        }

        public static void MakeDefault(Presentation templatePptx)
        {
            MakeDefault(null, templatePptx);
        }

        /// <summary>
        /// Targets "Default Theme.potx" under the Document Themes folder of the templates path. If
        /// the file exists and the user answers No, nothing is written and no message appears. A
        /// success message is shown only when SaveTemplate returns true.
        /// </summary>
        private static void MakeDefault(string templatePath, Presentation templatePptx)
        {

            string templatesDir = PowerPointHelpers.GetTemplatesPath();
            string targetPath = Path.Combine(
                        templatesDir,
                        "Document Themes",
                        "Default Theme.potx"
                    );
            bool done;

            if (File.Exists(targetPath))
            {
                DialogResult dr = UiHelpers.AskQuestion(resources.GetString("MakeDefault_OverwriteBlankPotx"),
                                   MessageBoxButtons.YesNo,
                                   MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question);

                if (dr == DialogResult.Yes)
                {
                    //archive the previous
                    File.Copy(targetPath, targetPath + String.Format(".ee_{0}", DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture)), true);

                    done = SaveTemplate(templatePath, templatePptx, targetPath);
                    if (done) { UiHelpers.ShowInformation(resources.GetString("MakeDefault_Success"), FormLocation.NearCursor, false); }
                }
            }
            else
            {
                done = SaveTemplate(templatePath, templatePptx, targetPath);
                if (done) { UiHelpers.ShowInformation(resources.GetString("MakeDefault_Success"), FormLocation.NearCursor, false); }
            }
        }

        #endregion "Saving"

        #region "Helpers"

        public static bool IsSlideShowMode
        {
            get
            {
                // The command line is lower-cased, so any casing of "/s" or "-embedding" matches.
                // This is a substring test, so any argument containing "/s" counts as well.
                string ComandLine = Environment.CommandLine.ToLower();
                return (ComandLine.Contains(@"/s") || ComandLine.Contains("-embedding"));
                
            }
        }

        public static bool IsPreviewMode()
        {
            // Unlike IsSlideShowMode, this test is case-sensitive and only matches "-Embedding"
            // spelled exactly this way.
            return (Environment.CommandLine.Contains("-Embedding"));
        }

        public static bool IsPreviewMode(Presentation pptx)
        {
            try
            {
                // Reading Name is used only as a probe: any exception counts as preview mode, and
                // the value itself is discarded.
                string name = pptx.Name;
                return false;
            }
            catch
            {
                return true;
            }
        }

        public static bool HasWindows(Presentation pptx)
        {
            DocumentWindows Windows = null;
            try
            {
                Windows = pptx.Windows;
                // Both an exception and a zero window count give false, and the collection is
                // released in finally either way.
                return Windows.Count > 0;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (Windows != null) { Marshal.ReleaseComObject(Windows); }
            }
        }

        public static bool IsPreviewMode(DocumentWindow wnd)
        {
            try
            {
                // A window whose handle reads as 0, or whose HWND property throws, is treated as a
                // preview.
                int hwnd = wnd.HWND;
                return (hwnd == 0);
            }
            catch
            {
                return true;
            }
        }

        public static bool IsPreviewMode(SlideShowWindow wnd)
        {
            try
            {
                // Only whether HWND can be read matters here, and unlike the DocumentWindow
                // overload, a value of 0 still counts as not preview.
                int hwnd = wnd.HWND;
                return false;
            }
            catch
            {
                return true;
            }
        }

        #endregion "Helpers"

        #region "Selection"

        public static SlideRange GetSlideRange(Presentation ppt, bool visibleSlides = false, List<Layout> layouts = null)
        {

            // Takes a range over all slides and releases the Slides collection at once. When
            // filtering is requested, the result can be null if no slide passes.
            Slides slides = ppt.Slides;
            SlideRange sldrng = slides.Range();
            Marshal.ReleaseComObject(slides);

            if (visibleSlides || layouts != null)
            {
                return GetVisibleSlidesByLayout(sldrng, visibleSlides, layouts);
            }

            return sldrng;
        }

        public static SlideRange GetSelectedSlideRange(bool visibleSlides = false, List<Layout> layouts = null)
        {
            // Returns null when there is no active window or the selection carries no slide range.
            // The exception from that case is swallowed, and the window and selection wrappers are
            // released while the slide range goes to the caller.
            SlideRange sldrng = null;
            DocumentWindow wnd = null;
            Selection sel = null;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                sel = wnd.Selection;
                sldrng = sel.SlideRange;

            }
            catch
            {
                //when running in background error is Value does not fall within the expected range.
            }
            finally
            {
                if (wnd != null) { Marshal.ReleaseComObject(wnd); }
                if (sel != null) { Marshal.ReleaseComObject(sel); }
            }

            if (sldrng != null)
            {
                if (visibleSlides || layouts != null)
                {
                    return GetVisibleSlidesByLayout(sldrng, visibleSlides, layouts);
                }
                else
                {
                    return sldrng;
                }
            }
            else { return null; }
        }

        /// <summary>
        /// Keeps a slide when it is not hidden (checked only if visibleSlides) and when at least
        /// one layout's CheckSlide accepts it (checked only if layouts is non-null). An empty
        /// layouts list therefore rejects every slide. The result is rebuilt from SlideIndex values
        /// through the parent presentation's Slides, and it is null when nothing passes.
        /// </summary>
        public static SlideRange GetVisibleSlidesByLayout(SlideRange sldrng, bool visibleSlides, List<Layout> layouts)
        {
            List<int> sldIds = new List<int>();
            foreach (Slide sld in sldrng)
            {
                bool isVisibleSlide = true;
                if (visibleSlides)
                {
                    SlideShowTransition sst = sld.SlideShowTransition;
                    if (sst.Hidden == Microsoft.Office.Core.MsoTriState.msoTrue) { isVisibleSlide = false; }
                    Marshal.ReleaseComObject(sst);
                }

                bool isValidLayout = true;
                if (layouts != null)
                {
                    isValidLayout = false;

                    foreach (Layout lay in layouts)
                    {
                        if (lay.CheckSlide(sld))
                        {
                            isValidLayout = true;
                            break;
                        }
                    }
                }

                if (isVisibleSlide && isValidLayout)
                {
                    sldIds.Add(sld.SlideIndex);
                }

                // Each enumerated slide wrapper is released whether it was kept or not, since only
                // its index is stored.
                Marshal.ReleaseComObject(sld);
            }

            if (sldIds.Count > 0)
            {
                Presentation pptx = sldrng.Parent;
                Slides slds = pptx.Slides;
                SlideRange newsldrng = slds.Range(sldIds.ToArray());

                Marshal.ReleaseComObject(slds);
                Marshal.ReleaseComObject(pptx);
                return newsldrng;
            }
            else
            {
                return null;
            }
        }
        #endregion Selection

        #region "Math"

        /// <summary>
        /// Worked example: 1.23456 becomes 12345.6 after scaling, truncates to 12345 and returns
        /// 1.2345. Math.Truncate moves toward zero, so -1.23456 gives -1.2345.
        /// </summary>
        public static decimal FloatToDecimal(this float f)
        {
            // don't let them round up on decimal place 5, truncate all after 4 decimals
            //https://github.com/OfficeDev/office-js/issues/237#issuecomment-491154055
            return Math.Truncate((new decimal(10000)) * (decimal)f) / new decimal(10000);
        }

        #endregion "Math"
        
        #region "Window
        /// <summary>
        /// Compares each open presentation's FullName with path by exact, case-sensitive string
        /// equality. A presentation whose FullName throws a COMException is logged and skipped, and
        /// each wrapper is released in finally, including the one that ends the loop with break.
        /// </summary>
        public static bool IsOpen(string path)
        {

            Presentations ppts = PptApp.Presentations;
            bool found = false;
            foreach (Presentation pptx in ppts)
            {
                try
                {
                    if (pptx.FullName == path)
                    {
                        found = true;
                        break;
                    }
                }
                catch (COMException e)
                {
                    UiHelpers.LogError(e);
                    continue;
                }
                finally
                {
                    Marshal.ReleaseComObject(pptx);
                }

            }
            Marshal.ReleaseComObject(ppts);

            return found;
        }
        public static DocumentWindow GetWindowByHandle(int hwnd)
        {

            DocumentWindow wnd = null;
            // The matching window is kept unreleased for the caller, and every other window is
            // released. If no handle matches, null is returned.
            foreach (DocumentWindow w in PowerPointHelpers.PptApp.Windows)
            {
                if (w.HWND == hwnd)
                {
                    wnd = w;
                }
                else
                {
                    Marshal.ReleaseComObject(w);
                }
            }
            return wnd;
        }

        public static Rectangle GetShapeRect(DocumentWindow wnd, Shape shape)
        {

            // Each edge is converted to screen pixels separately, so width and height come out as
            // differences of rounded edges and follow the window's zoom and scroll.
            int x = wnd.PointsToScreenPixelsX(shape.Left);
            int x2 = wnd.PointsToScreenPixelsX(shape.Left + shape.Width);
            int y = wnd.PointsToScreenPixelsY(shape.Top);
            int y2 = wnd.PointsToScreenPixelsY(shape.Top + shape.Height);

            int w = x2 - x;
            int h = y2 - y;

            return new Rectangle(x, y, w, h);
        }

        public static Rectangle GetShapeRect(DocumentWindow wnd, float left, float top, float width, float height)
        {

            // Same conversion as the Shape overload, for a rectangle given in slide points.
            int x = wnd.PointsToScreenPixelsX(left);
            int x2 = wnd.PointsToScreenPixelsX(left + width);
            int y = wnd.PointsToScreenPixelsY(top);
            int y2 = wnd.PointsToScreenPixelsY(top + height);

            int w = x2 - x;
            int h = y2 - y;

            return new Rectangle(x, y, w, h);
        }

        public static Rectangle GetRotatedShapeRect(DocumentWindow wnd, RotatedShape shape)
        {

            // Same corner conversion, applied to a RotatedShape's Left, Top, Width and Height.
            int x = wnd.PointsToScreenPixelsX(shape.Left);
            int x2 = wnd.PointsToScreenPixelsX(shape.Left + shape.Width);
            int y = wnd.PointsToScreenPixelsY(shape.Top);
            int y2 = wnd.PointsToScreenPixelsY(shape.Top + shape.Height);

            int w = x2 - x;
            int h = y2 - y;

            return new Rectangle(x, y, w, h);
        }

        /// <summary>
        /// Determines the slide canvas rectangle relative to the left top corner of the screen.
        /// </summary>
        /// <returns></returns>
        public static Rectangle GetSlideCanvas(DocumentWindow wnd)
        {

            // Builds the rectangle in the parent window's client coordinates (ruler,
            // thumbnail-pane splitter, notes splitter, scrollbars), then shifts it by the parent
            // window's screen origin.
            bool rulervis = IsRulerVisible();

            int VertScroll = UiHelpers.Zoom(System.Windows.Forms.SystemInformation.VerticalScrollBarWidth, wnd.HWND);
            int HorzScroll = UiHelpers.Zoom(System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight, wnd.HWND);
            // The ruler strip width is a fixed value passed through UiHelpers.Zoom with the window
            // handle, and it is zero when the ruler is hidden.
            int Ruler = rulervis ? UiHelpers.Zoom(29, wnd.HWND) : 0;

            //screen rect relative to the parent window
            RECT rc = new RECT();
            // rc is the client area of the document window's parent, starting at 0,0, and wrc is
            // the same parent's rectangle on screen, used for sampling and for the final offset.
            WindowHelpers.GetClientRect(WindowHelpers.GetParent((IntPtr)wnd.HWND), out rc);

            RECT wrc = new RECT();
            WindowHelpers.GetWindowRect(WindowHelpers.GetParent((IntPtr)wnd.HWND), out wrc);

            //if slides tabstrip is hidden - preview pane (panes) occupy all the space

            int SplitterSlidesX;

            // in PowerPoint 16.0 wnd.SplitHorizontal is incorrect when Normal View is selected
            // in Normal view - Horizontal is the division line between Shapes and Slides thumbnail pane
            // SplitHorizontal is not dismissing default and other windows panes
            if (wnd.SplitHorizontal == 0 && wnd.ViewType == PpViewType.ppViewNormal)
            {
                // In normal view with a zero split, the scan starts from a fixed zoomed guess and
                // searches left to right for the thumbnail pane edge.
                SplitterSlidesX = UiHelpers.Zoom(48, wnd.HWND); //default value
                SplitterSlidesX = GetThumbnailsWidth(wrc, SplitterSlidesX, false);
            }
            else
            {
                // SplitHorizontal is read as a percentage of client width. Example: a 1000-pixel
                // client with 15 gives 150, which the screen scan then refines.
                SplitterSlidesX = (int)((float)rc.Right * (float)wnd.SplitHorizontal / 100f);
                SplitterSlidesX = GetThumbnailsWidth(wrc, SplitterSlidesX);

            }

            //if normal mode with slide and notes
            int SplitterSlidesY = ((int)rc.Bottom * wnd.SplitVertical / 100);
            // The notes splitter is refined only in normal view while notes take space
            // (SplitVertical below 100), by sampling just left of the vertical scrollbar.
            if (wnd.SplitVertical < 100 && wnd.ViewType == PpViewType.ppViewNormal)
            {
                SplitterSlidesY = GetSplitterDistanceVert(wrc, rc.Right - VertScroll, SplitterSlidesY);
            }

            int Left = SplitterSlidesX + Ruler;
            int Right = rc.Right;
            int Top = Ruler;
            int Bottom = SplitterSlidesY - 2;
            int Width = Right - Left;
            int Height = Bottom - Top;

            //preserve white space to aviod the scrollbars. 
            Size sz = GetSlideSizeInPixels(wnd);//real slide size in pixels
            // The vertical scrollbar width is always removed, while the horizontal one is removed
            // only when the area is shorter than the slide's pixel height.
            Width -= VertScroll;
            if (Height < sz.Height) { Height -= HorzScroll; }

            Left += wrc.Left;
            Top += wrc.Top;

            Rectangle canvas = new Rectangle(Left, Top, Width, Height);
            return canvas;

        }

        /// <summary>
        /// Captures a w by h strip of the screen centered on offsetX at the window's top. It then
        /// scans pixel row 3 for two colour changes in adjacent columns, which marks a thin
        /// separator line. With SplitHorizontal it scans right to left over 20 columns, and
        /// otherwise left to right over 40.
        /// </summary>
        private static int GetThumbnailsWidth(RECT rect, int offsetX, bool SplitHorizontal = true)
        {
            int w = SplitHorizontal ? 20 : 40;
            int h = 60;
            using (Bitmap bmpScreenshot = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                // Create a graphics object from the bitmap.
                using (Graphics gfxScreenshot = Graphics.FromImage(bmpScreenshot))
                {
                    gfxScreenshot.CopyFromScreen(rect.Left + offsetX - w / 2, rect.Top, 0, 0, new Size(w, h), CopyPixelOperation.SourceCopy);

                    int x = 3; //x position = custom separator line
                    if (SplitHorizontal)
                    {
                        Color color = bmpScreenshot.GetPixel(w - 1, 2);
                        int lastVariation = w - 1;
                        for (int i = w - 1; i > 0; i--)
                        {
                            var pixel = bmpScreenshot.GetPixel(i, x);
                            if (pixel != color)
                            {
                                color = pixel;
                                if (lastVariation - i == 1)
                                {
                                    // Converts the strip column back to a window offset. Example:
                                    // w = 20 with a change found at i = 9 gives offsetX + 9 - 10 +
                                    // 1, which is offsetX.
                                    return offsetX + i - w / 2 + 1;
                                }
                                lastVariation = i;
                            }
                        }
                    }
                    else
                    {
                        Color color = bmpScreenshot.GetPixel(1, 2);
                        int lastVariation = 1;
                        for (int i = 1; i < w; i++)
                        {
                            var pixel = bmpScreenshot.GetPixel(i, x);
                            if (pixel != color)
                            {
                                color = pixel;
                                if (i - lastVariation == 1)
                                {
                                    return offsetX + i - w / 2 + 1;
                                }
                                lastVariation = i;
                            }
                        }
                    }

                    // If no adjacent pair of changes is found, the estimate moves one pixel right
                    // of offsetX.
                    return offsetX + 1;
                }
            }
        }

        /// <summary>
        /// Captures a 60 by 30 area that ends just right of offsetX and is centered vertically on
        /// offsetY. It walks up column w - 1 from the bottom and returns the first row whose colour
        /// differs from the bottom-right pixel, as a window offset.
        /// </summary>
        private static int GetSplitterDistanceVert(RECT rect, int offsetX, int offsetY)
        {
            int w = 60;
            int h = 30;
            using (Bitmap bmpScreenshot = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                // Create a graphics object from the bitmap.
                using (Graphics gfxScreenshot = Graphics.FromImage(bmpScreenshot))
                {
                    gfxScreenshot.CopyFromScreen(rect.Left + offsetX - 50, rect.Top + offsetY - h / 2, 0, 0, new Size(w, h), CopyPixelOperation.SourceCopy);

                    Color color = bmpScreenshot.GetPixel(w - 1, h - 1);
                    int lastVariation = w - 1;
                    for (int i = h - 1; i > 0; i--)
                    {
                        var pixel = bmpScreenshot.GetPixel(lastVariation, i);
                        if (pixel != color)
                        {
                            // Example: a first differing row at i = 20 gives offsetY + 20 - 15,
                            // which is offsetY + 5. If no row differs, offsetY is returned
                            // unchanged.
                            return offsetY + i - h / 2;
                        }
                    }

                    return offsetY;
                }
            }
        }

        public static bool IsRulerVisible()
        {
            
           // Reads the ruler state from the pressed state of the ribbon's ViewRulerPowerPoint
           // control rather than from a view property.
           return PowerPointHelpers.GetPressedMso("ViewRulerPowerPoint");
        }

        /// <summary>
        /// Gives true when the point is within 6 pixels of the left ruler's outer edge while the
        /// cursor is the horizontal resize cursor, or when it lies inside the left or top ruler
        /// strip. A hidden ruler, or any error, gives false, and the active window is released in
        /// finally.
        /// </summary>
        public static bool IsPositionInRuler(System.Drawing.Point position)
        {
            if (!PowerPointHelpers.IsRulerVisible())
            {
                return false;
            }
            DocumentWindow wnd = null;
            bool success = false;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                Rectangle canvas = PowerPointHelpers.GetSlideCanvas(wnd);
                int Ruler = PowerPointHelpers.IsRulerVisible() ? UiHelpers.Zoom(29, wnd.HWND) : 0;
                int hotspot = 6;
                // canvas.Left already includes the ruler width, so subtracting it gives the ruler
                // strip's outer edge, the point where the hotspot and the left-strip test both
                // start.
                int Left = canvas.Left - Ruler;

                if (position.X >= Left - hotspot && position.X <= Left + hotspot && Cursor.Current == Cursors.SizeWE)
                {
                    success = true;
                }
                else if (PowerPointHelpers.IsRulerVisible())
                {
                    //ignore our invisible ruler with guides used for alignment
                    if ((position.X >= Left && position.X <= canvas.Left)
                        || (position.Y >= (canvas.Top - Ruler) && position.Y <= canvas.Top))
                    {
                        success = true;
                    }
                }
            }
            catch(Exception e)
            {
                UiHelpers.LogError(e);
            }
            finally
            {
                if (wnd != null) { Marshal.ReleaseComObject(wnd); }
            }

            return success;
        }

        #endregion "Window"
        
    }
}
