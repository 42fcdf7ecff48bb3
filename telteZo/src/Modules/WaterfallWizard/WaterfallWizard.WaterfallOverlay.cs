/*
 * Draws waterfall-chart adornments on a borderless overlay form that does not take activation and
 * whose background colour is keyed out: a framed shape with round handles, dashed outlines, lines,
 * ellipses, an edit-data button, a cursor tooltip and a cursor guide line. Callers pass in their
 * PaintEventArgs. Slide positions in points, usually offset by Waterfall.GetShapePos, go through
 * the active window's PointsToScreenPixelsX/Y and RectangleToClient to become overlay pixels.
 * CalculatePolygon writes into the shared Polygon property, and OverlayPaint sets the side flags
 * that PaintEditDataButton reads.
 */
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay2 : Form
    {
        /// <summary>
        /// Radius in overlay pixels of each handle circle in OverlayPaint; the frame lines also
        /// stop this far short of each handle so the circles fit in the gaps.
        /// </summary>
        public int Radius { get; set; }
        /// <summary>
        /// OverlayPaint reads only the Width and Height; the frame is positioned by Center and
        /// Mitte instead of by this rectangle's location.
        /// </summary>
        public Rectangle ShapeRect { get; set; }
        /// <summary>
        /// Center and Mitte are the horizontal and vertical middle of the framed shape, in overlay
        /// client pixels.
        /// </summary>
        public int Center { get; set; }
        public int Mitte { get; set; }
        /// <summary>
        /// Closed outline in overlay pixels, rewritten by each CalculatePolygon call and read right
        /// after by PaintPoints, PaintShape or PaintRectangle.
        /// </summary>
        System.Drawing.Point[] Polygon { get; set; }


        /// <summary>
        /// Every visible OverlayPaint call resets these flags. A side whose frame line would fall
        /// too close to the overlay edge gets false, and then gets no line or handles.
        /// PaintEditDataButton reads the Left and Top flags, so it relies on OverlayPaint having
        /// run first.
        /// </summary>
        public bool LeftInBorders = true;
        public bool TopInBorders = true;
        public bool RightInBorders = true;
        public bool BottomInBorders = true;
        /// <summary>
        /// Supplies the shape offset, the point and label rectangles and chartType; it has to be
        /// set before any method here that uses it.
        /// </summary>
        public Waterfall Waterfall;



        public WaterfallOverlay2()
        {
            // The designer setup runs first; the assignments after it repeat or override what it
            // set.
            InitializeComponent();

            FormBorderStyle = FormBorderStyle.None;

            DoubleBuffered = true;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.FromArgb(255, 255, 254);

            // Any pixel painted in exactly the background colour becomes transparent, so only the
            // drawn adornments appear and the slide shows through the rest.
            TransparencyKey = BackColor;

            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            AutoScroll = false;
        }
        /// <summary>
        /// This works together with WS_EX_NOACTIVATE and the WM_MOUSEACTIVATE handling below, so
        /// that neither showing nor clicking the overlay activates it and the window underneath
        /// keeps activation.
        /// </summary>
        protected override bool ShowWithoutActivation => true;
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x08000000; // WS_EX_NOACTIVATE
                return cp;
            }
        }
        protected override void DefWndProc(ref Message m)
        {
            // WM_MOUSEACTIVATE
            if (m.Msg == 0x0021)
            {
                // Returning MA_NOACTIVATE without calling the base lets the click reach the
                // overlay without activating it.
                m.Result = (IntPtr)3; // MA_NOACTIVATE
                return;
            }

            base.DefWndProc(ref m);
        }

        /// <summary>
        /// OnPaint nhưng không vẽ chức năng di chuyển shape
        /// </summary>
        /// <param name="e">Các thông số vẽ đồ họa</param>
        public void OverlayPaint(PaintEventArgs e, bool moveForm = false)
        {
            if (!Visible)
                return;

            // The frame is laid out half of borderWidth outside the shape on each side, so the
            // handles sit on a line a little outside the true shape edges.
            int borderWidth = WaterfallHelpers.Zoom(20);

            try
            {
                // Kiểm tra nếu đường tâm Center nằm bên trong hoặc bên ngoài window
                bool isCenterInWindow = Center > 0 && Center < Size.Width;
                // Mitte has the same test vertically; it decides whether the middle handles on the
                // left and right sides are drawn.
                bool isMitteInWindow = Mitte > 0 && Mitte < Size.Height;

                // Example: if Zoom(20) is 20, with Center 150, Mitte 120 and a 200×100 ShapeRect,
                // the frame runs left 40, right 260, top 60, bottom 180, and the true edges are
                // 50, 250, 70 and 170.
                int left = Center - ShapeRect.Width / 2 - borderWidth / 2;
                int middleX = Center;
                int right = Center + ShapeRect.Width / 2 + borderWidth / 2;
                int top = Mitte - ShapeRect.Height / 2 - borderWidth / 2;
                int middleY = Mitte;
                int bottom = Mitte + ShapeRect.Height / 2 + borderWidth / 2;
                int TRUE_left = Center - ShapeRect.Width / 2;
                int TRUE_right = Center + ShapeRect.Width / 2;
                int TRUE_top = Mitte - ShapeRect.Height / 2;
                int TRUE_bottom = Mitte + ShapeRect.Height / 2;

                // A side is in bounds when its frame line is at least half a border inside the
                // overlay. With a 284×258 overlay, the example gives 40 ≥ 10, 60 ≥ 10, 260 ≤ 274
                // and 180 ≤ 248, so all four sides are in bounds.
                LeftInBorders = left >= borderWidth / 2;
                TopInBorders = top >= borderWidth / 2;
                RightInBorders = right <= Size.Width - borderWidth / 2;
                BottomInBorders = bottom <= Size.Height - borderWidth / 2;

                e.Graphics.PixelOffsetMode = PixelOffsetMode.None;

                // The move mode draws only a 1-pixel outline along the true shape edges, one full
                // line per in-bounds side, with no gaps and no handles.
                if (moveForm)
                {
                    using (Pen redPen = new Pen(Constants.CORPORATE_RED, 1)) // Cấu hình cho Pen vẽ hình chữ nhật cho ra form move
                    {
                        if (LeftInBorders) e.Graphics.DrawLine(redPen, TRUE_left, TRUE_top, TRUE_left, TRUE_bottom);
                        if (TopInBorders) e.Graphics.DrawLine(redPen, TRUE_left, TRUE_top, TRUE_right, TRUE_top);
                        if (RightInBorders) e.Graphics.DrawLine(redPen, TRUE_right, TRUE_top, TRUE_right, TRUE_bottom);
                        if (BottomInBorders) e.Graphics.DrawLine(redPen, TRUE_left, TRUE_bottom, TRUE_right, TRUE_bottom);
                    }
                }
                else
                {
                    using (Pen redPen = new Pen(Constants.CORPORATE_RED, 1)) // Cấu hình cho Pen vẽ hình chữ nhật
                    {
                        // Each side is drawn as two segments that stop Radius short of the corners
                        // and of the midpoint, leaving gaps where the handle circles are drawn
                        // below.
                        if (TopInBorders)
                        {
                            e.Graphics.DrawLine(redPen, left + Radius, top, middleX - Radius, top);
                            e.Graphics.DrawLine(redPen, middleX + Radius, top, right - Radius, top);
                        }
                        if (RightInBorders)
                        {
                            e.Graphics.DrawLine(redPen, right, top + Radius, right, middleY - Radius);
                            e.Graphics.DrawLine(redPen, right, middleY + Radius, right, bottom - Radius);
                        }
                        if (BottomInBorders)
                        {
                            e.Graphics.DrawLine(redPen, left + Radius, bottom, middleX - Radius, bottom);
                            e.Graphics.DrawLine(redPen, middleX + Radius, bottom, right - Radius, bottom);
                        }
                        if (LeftInBorders)
                        {
                            e.Graphics.DrawLine(redPen, left, top + Radius, left, middleY - Radius);
                            e.Graphics.DrawLine(redPen, left, middleY + Radius, left, bottom - Radius);
                        }
                    }

                    e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                    // Vẽ đường tâm nếu nó nằm trong khung window
                    using (Pen redPen = new Pen(Constants.CORPORATE_RED, 2)) // Màu và độ dày của bút
                    {
                        using (Brush whiteBrush = new SolidBrush(Color.White))
                        {
                            // Each handle is a white-filled circle ringed by the 2-pixel pen and
                            // centred on a frame corner or an edge midpoint, so its bounding box
                            // starts Radius up and to the left of that point.
                            int circleDiameter = (Radius + Radius); // Đường kính hình tròn

                            // A corner handle needs both of its sides in bounds. The top and
                            // bottom middle handles also need Center to lie strictly inside the
                            // overlay width.
                            if (TopInBorders)
                            {
                                if (isCenterInWindow)
                                {
                                    e.Graphics.FillEllipse(whiteBrush, middleX - Radius, top - Radius, circleDiameter, circleDiameter);
                                    e.Graphics.DrawEllipse(redPen, middleX - Radius, top - Radius, circleDiameter, circleDiameter);
                                }
                                if (LeftInBorders)
                                {
                                    e.Graphics.FillEllipse(whiteBrush, left - Radius, top - Radius, circleDiameter, circleDiameter);
                                    e.Graphics.DrawEllipse(redPen, left - Radius, top - Radius, circleDiameter, circleDiameter);
                                }
                                if (RightInBorders)
                                {
                                    e.Graphics.FillEllipse(whiteBrush, right - Radius, top - Radius, circleDiameter, circleDiameter);
                                    e.Graphics.DrawEllipse(redPen, right - Radius, top - Radius, circleDiameter, circleDiameter);
                                }
                            }
                            if (BottomInBorders)
                            {
                                if (isCenterInWindow)
                                {
                                    e.Graphics.FillEllipse(whiteBrush, middleX - Radius, bottom - Radius, circleDiameter, circleDiameter);
                                    e.Graphics.DrawEllipse(redPen, middleX - Radius, bottom - Radius, circleDiameter, circleDiameter);
                                }
                                if (LeftInBorders)
                                {
                                    e.Graphics.FillEllipse(whiteBrush, left - Radius, bottom - Radius, circleDiameter, circleDiameter);
                                    e.Graphics.DrawEllipse(redPen, left - Radius, bottom - Radius, circleDiameter, circleDiameter);
                                }
                                if (RightInBorders)
                                {
                                    e.Graphics.FillEllipse(whiteBrush, right - Radius, bottom - Radius, circleDiameter, circleDiameter);
                                    e.Graphics.DrawEllipse(redPen, right - Radius, bottom - Radius, circleDiameter, circleDiameter);
                                }
                            }
                            // The middle handles on the left and right need their side in bounds
                            // and Mitte strictly inside the overlay height.
                            if (LeftInBorders & isMitteInWindow)
                            {
                                e.Graphics.FillEllipse(whiteBrush, left - Radius, middleY - Radius, circleDiameter, circleDiameter);
                                e.Graphics.DrawEllipse(redPen, left - Radius, middleY - Radius, circleDiameter, circleDiameter);
                            }
                            if (RightInBorders & isMitteInWindow)
                            {
                                e.Graphics.FillEllipse(whiteBrush, right - Radius, middleY - Radius, circleDiameter, circleDiameter);
                                e.Graphics.DrawEllipse(redPen, right - Radius, middleY - Radius, circleDiameter, circleDiameter);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }

        }
        public void PaintPoints(List<Point> points, bool labelSelected, PaintEventArgs e)
        {
            // For each chart point, the method outlines either its bar rectangle or its label
            // rectangle. Both are treated as relative to the shape position, because the default
            // nullPos of false adds GetShapePos.
            foreach (var pt in points)
            {
                RectangleF destRect;
                if (!labelSelected)
                    destRect = Waterfall.GetPtRect(pt);
                else
                    destRect = Waterfall.GetLabelRectForChartPoint(pt);

                CalculatePolygon(destRect);

                // Polygon stays null until a conversion succeeds, and only an outline with at
                // least three points is drawn.
                if (Polygon != null && Polygon.Length >= 3)
                {
                    Point[] poly = (Point[])Polygon.Clone();
                    using (Pen borderPen = new Pen(Color.FromArgb(236, 106, 2), 3f))
                    {
                        // GDI+ dash lengths are multiples of the pen width, so {1, 1} with a
                        // 3-pixel pen gives 3-pixel dashes and 3-pixel gaps.
                        borderPen.DashPattern = new float[] { 1, 1 };
                        e.Graphics.DrawPolygon(borderPen, poly);
                    }
                }

            }
        }
        public void PaintShape(Shape shp, PaintEventArgs e, bool dirUp = true, bool dest = false)
        {

            if (!Visible)
                return;

            // Shapes whose name contains "_line" are drawn as one line across their bounding box.
            // Any other shape is drawn as the outline of its box.
            if(shp.Name.Contains("_line"))
            {
                float x1, x2, y1, y2;
                x1 = x2 = y1 = y2 = 0;
                // A box under 2 points high counts as horizontal and one under 2 points wide as
                // vertical. Otherwise the line is diagonal, and dirUp makes it run from the
                // bottom-left corner to the top-right corner.
                if(shp.Height < 2)
                {
                    x1 = shp.Left;
                    x2 = shp.Left + shp.Width;
                    y1 = y2 = shp.Top;
                }
                else if (shp.Width < 2)
                {
                    x1 = x2 = shp.Left;
                    y1 = shp.Top;
                    y2 = shp.Top + shp.Height;
                }
                else if(shp.Height >= 2 & shp.Width >= 2)
                {
                    x1 = shp.Left;
                    x2 = shp.Left + shp.Width;
                    if (dirUp)
                    {
                        y1 = shp.Top + shp.Height;
                        y2 = shp.Top;
                    }
                    else
                    {
                        y1 = shp.Top;
                        y2 = shp.Top + shp.Height;
                    }
                }
                // The endpoints are still in slide points relative to the shape position;
                // PaintLine adds the offset and converts them to pixels.
                PaintLine(x1, y1, x2, y2, e, dest);
            }
            else
            {
                // Converts the shape's box into Polygon with the GetShapePos offset applied.
                CalculatePolygon(shp);

                if (Polygon != null && Polygon.Length >= 3)
                {
                    Point[] poly = (Point[])Polygon.Clone();
                    using (Pen borderPen = new Pen(Color.FromArgb(236, 106, 2), 3f))
                    using (Pen destborderPen = new Pen(Color.Gray, 2f))
                    {
                        // When dest is true, a 2-pixel gray dashed outline is drawn instead of the
                        // 3-pixel coloured one.
                        borderPen.DashPattern = new float[] { 1, 1 };
                        destborderPen.DashPattern = new float[] { 1, 1 };
                        // Vẽ viền từ mảng điểm (đường thẳng trong koordinate hệ điểm)
                        if (dest == false)
                            e.Graphics.DrawPolygon(borderPen, poly);
                        else
                            e.Graphics.DrawPolygon(destborderPen, poly);
                    }
                }
            }
        }
        public void PaintRectangle(RectangleF rect, PaintEventArgs e, bool dest = false)
        {
            if (!Visible)
                return;

            // A zero-width rectangle draws nothing.
            if (rect.Width == 0)
                return;

            // nullPos true skips the GetShapePos offset, so rect must already be in absolute slide
            // points.
            CalculatePolygon(rect, true);

            if (Polygon != null && Polygon.Length >= 3)
            {
                Point[] poly = (Point[])Polygon.Clone();
                using (Pen borderPen = new Pen(Color.FromArgb(236, 106, 2), 3f))
                using (Pen destborderPen = new Pen(Color.Gray, 2f))
                {
                    borderPen.DashPattern = new float[] { 1, 1 };
                    destborderPen.DashPattern = new float[] { 1, 1 };
                    // Vẽ viền từ mảng điểm (đường thẳng trong koordinate hệ điểm)
                    if (dest == false)
                        e.Graphics.DrawPolygon(borderPen, poly);
                    else
                        e.Graphics.DrawPolygon(destborderPen, poly);
                }
            }
        }

        public void PaintLine(float x1, float y1, float x2, float y2, PaintEventArgs e, bool dest = false)
        {
            if (!Visible)
                return;

            // The endpoints are offset by the shape position in the same way as in
            // CalculatePolygon(Shape).
            PointF zoomshapePos = Waterfall.GetShapePos();

            DocumentWindow dw = null;
            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;

                int pixelsX1 = dw.PointsToScreenPixelsX(x1 + zoomshapePos.X);

                int pixelsX2 = dw.PointsToScreenPixelsX(x2 + zoomshapePos.X);

                int pixelsY1 = dw.PointsToScreenPixelsY(y1 + zoomshapePos.Y);

                int pixelsY2 = dw.PointsToScreenPixelsY(y2 + zoomshapePos.Y);

                // The width or height can be negative, for example with dirUp, where y1 is below
                // y2. Left + Width and Top + Height below still give the second endpoint, so the
                // line runs from the first point to the second.
                Rectangle plotAreaRect =
                    new Rectangle(pixelsX1, pixelsY1, pixelsX2 - pixelsX1, pixelsY2 - pixelsY1);
                plotAreaRect = RectangleToClient(plotAreaRect);

                float left = plotAreaRect.Left;
                float right = plotAreaRect.Left + plotAreaRect.Width;
                float top = plotAreaRect.Top;
                float bottom = plotAreaRect.Top + plotAreaRect.Height;

                // Despite the pen names, dest false draws with the 3-pixel coloured pen and dest
                // true with the 2-pixel gray pen, which matches PaintShape and PaintRectangle.
                using (Pen borderPen = new Pen(Color.Gray, 2f))
                using (Pen destPen = new Pen(Color.FromArgb(236, 106, 2), 3f))
                {
                    destPen.DashPattern = new[] { 1f, 1f };
                    borderPen.DashPattern = new[] { 1f, 1f };
                    // Vẽ đường thẳng
                    if (dest == false)
                        e.Graphics.DrawLine(destPen, left, top, right, bottom);
                    else
                        e.Graphics.DrawLine(borderPen, left, top, right, bottom);
                }
            }
            catch
            {
                // Any failure in the conversion, such as having no active window, skips the
                // drawing; the finally block still releases the window.
                return;
            }
            finally
            {
                if (dw != null)
                {
                    // Each method here fetches its own DocumentWindow reference and releases it
                    // once it is done with it.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
                }
            }

        }

        public void CalculatePolygon(Shape shp)
        {
            // Dịch rect để căn theo vùng vẽ của pe.
            PointF zoomshapePos = Waterfall.GetShapePos();

            DocumentWindow dw = null;
            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;

                // The right and bottom edges are taken as Left + Width and Top + Height of the
                // shape, offset the same way as Left and Top.
                int pixelsX1 = dw.PointsToScreenPixelsX(shp.Left + zoomshapePos.X);

                int pixelsX2 = dw.PointsToScreenPixelsX(shp.Left + shp.Width + zoomshapePos.X);

                int pixelsY1 = dw.PointsToScreenPixelsY(shp.Top + zoomshapePos.Y);

                int pixelsY2 = dw.PointsToScreenPixelsY(shp.Top + shp.Height + zoomshapePos.Y);

                Rectangle plotAreaRect =
                    new Rectangle(pixelsX1, pixelsY1, pixelsX2 - pixelsX1, pixelsY2 - pixelsY1);
                plotAreaRect = RectangleToClient(plotAreaRect);

                // Five points are stored; the last repeats the first, so the outline ends where it
                // began.
                Polygon = new System.Drawing.Point[5];
                // Vẽ viền từ mảng điểm (đường thẳng trong koordinate hệ điểm)
                Polygon[0] = new Point(plotAreaRect.Left, plotAreaRect.Top);
                Polygon[1] = new Point(plotAreaRect.Right, plotAreaRect.Top);
                Polygon[2] = new Point(plotAreaRect.Right, plotAreaRect.Bottom);
                Polygon[3] = new Point(plotAreaRect.Left, plotAreaRect.Bottom);
                Polygon[4] = new Point(plotAreaRect.Left, plotAreaRect.Top);
            }
            catch
            {
                return;
            }
            finally
            {
                if (dw != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
                }
            }
        }

        public void CalculatePolygon(RectangleF destRect, bool nullPos = false)
        {
            // Dịch rect để căn theo vùng vẽ của pe.
            PointF zoomshapePos = nullPos ? new Point(0,0) : Waterfall.GetShapePos();

            DocumentWindow dw = null;
            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;

                int pixelsX1 = dw.PointsToScreenPixelsX(destRect.Left + zoomshapePos.X);

                int pixelsX2 = dw.PointsToScreenPixelsX(destRect.Right + zoomshapePos.X);

                int pixelsY1 = dw.PointsToScreenPixelsY(destRect.Top + zoomshapePos.Y);

                int pixelsY2 = dw.PointsToScreenPixelsY(destRect.Bottom + zoomshapePos.Y);

                Rectangle plotAreaRect =
                    new Rectangle(pixelsX1, pixelsY1, pixelsX2 - pixelsX1, pixelsY2 - pixelsY1);
                plotAreaRect = RectangleToClient(plotAreaRect);

                Polygon = new System.Drawing.Point[5];
                // Vẽ viền từ mảng điểm (đường thẳng trong koordinate hệ điểm)
                Polygon[0] = new Point(plotAreaRect.Left, plotAreaRect.Top);
                Polygon[1] = new Point(plotAreaRect.Right, plotAreaRect.Top);
                Polygon[2] = new Point(plotAreaRect.Right, plotAreaRect.Bottom);
                Polygon[3] = new Point(plotAreaRect.Left, plotAreaRect.Bottom);
                Polygon[4] = new Point(plotAreaRect.Left, plotAreaRect.Top);
            }
            catch
            {
                return;
            }
            finally
            {
                if (dw != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
                }
            }
        }

        /// <summary>
        /// Vẽ nút EditData trên overlay
        /// </summary>
        public void PaintEditDataButton(bool EditDataButtonOver, string tooltip, PaintEventArgs e)
        {
            if(Visible)
            {
                // If Zoom returns its argument unchanged, the button is a 21-pixel square, the
                // icon is 16 pixels, and the icon is inset 3 pixels from the button's top-left
                // corner.
                int borderWidth = WaterfallHelpers.Zoom(20); // Độ dày của border
                int borderRect = WaterfallHelpers.Zoom(22)-1; // Kích thước nút
                int cooridinateShift = WaterfallHelpers.Zoom(3); // Độ dịch của hình
                int cooridinateShiftImage = WaterfallHelpers.Zoom(12+4); // Kích thước hình

                // Tạo phiên bản của HCN cv
                int left = LeftInBorders ? borderWidth : 0;
                int top = TopInBorders ? borderWidth : 0;

                // Vẽ hình
                e.Graphics.PixelOffsetMode = PixelOffsetMode.None;
                // The fill changes while the button is hovered, and the tooltip is drawn only in
                // that state.
                e.Graphics.FillRectangle(EditDataButtonOver ? Brushes.MistyRose : Brushes.White, left, top, borderRect, borderRect);
                using (Pen redPen = new Pen(Constants.CORPORATE_RED))
                {
                    e.Graphics.DrawRectangle(redPen, left, top, borderRect, borderRect);
                }
                e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                // Vẽ nội dung
                using (Image image = telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard.EditData_Image)
                {
                    e.Graphics.DrawImage(image, left + cooridinateShift, top+ cooridinateShift, cooridinateShiftImage, cooridinateShiftImage);
                }

                if (EditDataButtonOver)
                {
                    DrawTooltipToCursor(e, tooltip, 9f);
                }
            }

        }

        public void PaintEllipse(RectangleF inRect, PaintEventArgs e, bool sel = false)
        {
            if (!Visible)
                return;


            // A zero-width rectangle draws nothing.
            if (inRect.Width == 0)
                return;

            DocumentWindow dw = null;
            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;

                // No GetShapePos offset is added here, so inRect must be in absolute slide points.
                int pixelsX1 = dw.PointsToScreenPixelsX(inRect.Left);

                int pixelsX2 = dw.PointsToScreenPixelsX(inRect.Right);

                int pixelsY1 = dw.PointsToScreenPixelsY(inRect.Top);

                int pixelsY2 = dw.PointsToScreenPixelsY(inRect.Bottom);

                Rectangle plotAreaRect =
                    new Rectangle(pixelsX1, pixelsY1, pixelsX2 - pixelsX1, pixelsY2 - pixelsY1);
                plotAreaRect = RectangleToClient(plotAreaRect);

                using (Pen borderPen = new Pen(Color.FromArgb(236, 106, 2), 3f))
                using (Brush destPen = sel ? new SolidBrush(Color.FromArgb(236, 106, 2)) : new SolidBrush(Color.White))
                {
                    e.Graphics.FillEllipse(destPen, plotAreaRect);
                    e.Graphics.DrawEllipse(borderPen, plotAreaRect);
                }
            }
            catch
            {
                return;
            }
            finally
            {
                if (dw != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
                }
            }

        }

        public void DrawTooltipToCursor(PaintEventArgs e, string text, float size = 8f, bool lv = false)
        {
            if (!Visible)
                return;

            using (Pen outline = new Pen(Color.Gray))
            using (Brush txt = new SolidBrush(Color.Gray))
            using (Brush fill = new SolidBrush(Color.White))
            using (Font ttFont = new Font("Tahoma", size, FontStyle.Regular))
            {
                // 1. Lấy vị trí con trỏ + đổi sang tọa độ client của overlay
                Point cursorPos = new Point(Cursor.Position.X, Cursor.Position.Y);
                cursorPos = PointToClient(cursorPos);

                // 2. Kích thước popup
                SizeF stringSize = e.Graphics.MeasureString(
                    text,
                    ttFont,
                    10000,
                    StringFormat.GenericTypographic);

                // The box adds half a line of height and one line-height of width as padding.
                // Example: text measuring 60×12 gives a 72×18 box.
                float height = stringSize.Height + stringSize.Height / 2;
                float width = stringSize.Width + stringSize.Height;

                // 3. Tính toạ độ
                float left = cursorPos.X + WaterfallHelpers.Zoom(12);
                // The box starts Zoom(12) to the right of the cursor and is centred vertically on
                // it.
                float top = cursorPos.Y - height / 2;

                if (lv)
                {
                    // With lv set, the box moves up by another half height plus Zoom(6). Its top
                    // is then cursorY − height − Zoom(6), so its bottom sits Zoom(6) above the
                    // cursor.
                    top -= height / 2 + WaterfallHelpers.Zoom(6);   
                }

                // 4. Vẽ
                e.Graphics.FillRectangle(fill, left, top, width, height);
                e.Graphics.DrawRectangle(outline, left, top, width, height);
                // The text is inset by half a line on the left and a quarter line on the top. This
                // centres it in the padded box: 6 and 3 pixels in the 72×18 example.
                e.Graphics.DrawString(
                    text,
                    ttFont,
                    txt,
                    left + stringSize.Height / 2,
                    top + stringSize.Height / 4,
                    StringFormat.GenericTypographic);
            }
        }

        public void DrawLineToCursor(PaintEventArgs e, RectangleF plotAreaRect)
        {
            if (!Visible)
                return;

            // kích thước vẽ hình trong màn hình
            PointF zoomshapePos = Waterfall.GetShapePos();

            DocumentWindow dw = null;
            // newrect starts as an empty rectangle at the origin because it is read after the try
            // block, even when the conversion fails.
            Rectangle newrect = default(Rectangle);
            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;

                int pixelsX1 = dw.PointsToScreenPixelsX(plotAreaRect.Left + zoomshapePos.X);

                int pixelsX2 = dw.PointsToScreenPixelsX(plotAreaRect.Left + plotAreaRect.Width + zoomshapePos.X);

                int pixelsY1 = dw.PointsToScreenPixelsY(plotAreaRect.Top + zoomshapePos.Y);

                // The bottom edge is extended by Zoom(3) in point units before the conversion, so
                // the guide line reaches slightly past the rectangle.
                int pixelsY2 = dw.PointsToScreenPixelsY(plotAreaRect.Top + plotAreaRect.Height + zoomshapePos.Y + WaterfallHelpers.Zoom(3));

                // Rect của shape trên màn hình
                newrect = new Rectangle(pixelsX1, pixelsY1, pixelsX2 - pixelsX1, pixelsY2 - pixelsY1);
                newrect = RectangleToClient(newrect); // Chuyển đổi kích thước theo overlay
            }
            catch
            {
            }
            finally
            {
                if (dw != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dw);
                }
            }

            using (Pen redPen = new Pen(Color.FromArgb(236, 106, 2), 3)) // Màu và độ dày của bút
            {
                redPen.DashPattern = new float[] { 1, 1 };

                // LẤy toạ độ của con trỏ (để vẽ đường thẳng từ nó) theo overlay
                Point cursorPos = new Point(Cursor.Position.X, Cursor.Position.Y);
                cursorPos = PointToClient(cursorPos);
                float cX = cursorPos.X;
                float cY = cursorPos.Y;

                // Dò tìm nếu là shape column chart
                if (Waterfall.chartType == ChartType.Column) // Cấu hình cho Pen vẽ đường ngang
                    e.Graphics.DrawLine(redPen, newrect.Left, cY, newrect.Right, cY);
                else // Cấu hình cho Pen vẽ đường dọc 
                    e.Graphics.DrawLine(redPen, cX, newrect.Top, cX, newrect.Bottom);
            }
        }

        #region Design

        static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard));
        public SplashScreenManager splashScreenManager1;

        /// <summary>
        /// Creates the SplashScreenManager bound to this form with WaitForm1 and a 500 ms closing
        /// delay. It turns off automatic scaling and sets the borderless, taskbar-free form
        /// defaults while layout is suspended.
        /// </summary>
        private void InitializeComponent()
        {
            splashScreenManager1 = new SplashScreenManager(this, typeof(WaitForm1), true, true);
            SuspendLayout();
            // 
            // WaterfallOverlay
            // 
            splashScreenManager1.ClosingDelay = 500;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 258);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WaterfallOverlay2";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "WaterfallOverlay";
            ResumeLayout(false);
        }

        #endregion

    }
}
