/*
 * Holds the heading shape of one timeline column on the slide and keeps it in step with the
 * column. Create adds a rectangle, fills in the column's label and alignment, applies the layout
 * formatting, then measures the size that fits the text. FindShapes reattaches to an existing
 * shape instead. MinWidth and MinHeight are measured on first read, through AutoSize, which
 * briefly lets the text resize the shape. ReleaseComObjects drops the COM reference, after which
 * every method returns early and Left and Top read 0.
 */
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Exceptions;

using ms_Core = Microsoft.Office.Core;
using ms_PPT = Microsoft.Office.Interop.PowerPoint;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
    {
    public class TimelineHeading
        {
        public ms_PPT.Shape Shape { get; private set; }
        public Timeline Timeline { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        /// <summary>
        /// Left and Top pass straight through to the shape. With no shape, reads return 0 and
        /// writes are ignored.
        /// </summary>
        public float Left { get { return Shape == null ? 0 : Shape.Left; } set { if (Shape != null) { Shape.Left = value; } } }
        public float Top { get { return Shape == null ? 0 : Shape.Top; } set { if (Shape != null) { Shape.Top = value; } } }
        private float minWidth;
        /// <summary>
        /// Zero counts as not yet measured, so the first read calls AutoSize(true) to measure
        /// without moving the shape. With no shape, the value stays 0.
        /// </summary>
        public float MinWidth { get { if (minWidth == 0) { AutoSize(true); } return minWidth; } set { minWidth = value; } }
        private float minHeight;
        public float MinHeight { get { if (minHeight == 0) { AutoSize(true); } return minHeight; } set { minHeight = value; } }
        private TimelineColumn column;

        #region init

        public TimelineHeading(TimelineColumn column)
            {
            this.column = column;
            this.Timeline = column.Timeline;
            }

        #endregion

        #region autosize

        /// <summary>
        /// Finds the text-fitting size by turning shape-to-fit-text on, reading the new Width and
        /// Height as the minimums, then turning autosize off again. With lockShape set, the
        /// original size and position are put back, so only the stored measurements change.
        /// </summary>
        public void AutoSize(bool lockShape = false)
            {
            if (Shape == null) { return; }
            float width = Shape.Width;
            float height = Shape.Height;
            float left = Shape.Left;
            float top = Shape.Top;

            ms_PPT.TextFrame2 tf = Shape.TextFrame2;
            tf.AutoSize = ms_Core.MsoAutoSize.msoAutoSizeShapeToFitText;
            Width = Shape.Width;
            Height = Shape.Height;
            MinWidth = Width;
            MinHeight = Height;
            tf.AutoSize = ms_Core.MsoAutoSize.msoAutoSizeNone;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);

            if (lockShape)
                {
                Shape.SetWidth(width);
                Shape.SetHeight(height);
                Shape.SetLeft(left);
                Shape.SetTop(top);
                }
            }

        #endregion

        #region creation

        public void UpdateText()
            {
            if (Shape == null) { return; }
            ms_PPT.TextFrame2 tf = Shape.TextFrame2;
            ms_Core.TextRange2 tr = tf.TextRange;
            // A user label takes precedence over the column's own label.
            tr.Text = column.HasUserLabel ? column.UserLabel : column.Label;

            // Alignment is applied only when there is text. Alignment values outside the three
            // listed cases leave the paragraph alignment unchanged.
            if (!string.IsNullOrEmpty(tr.Text))
                {
                ms_Core.ParagraphFormat2 p = tr.ParagraphFormat;
                switch (column.TextAlignment)
                    {
                    case TextAlignment.Left: { p.Alignment = ms_Core.MsoParagraphAlignment.msoAlignLeft; } break;
                    case TextAlignment.Center: { p.Alignment = ms_Core.MsoParagraphAlignment.msoAlignCenter; } break;
                    case TextAlignment.Right: { p.Alignment = ms_Core.MsoParagraphAlignment.msoAlignRight; } break;
                    }
                // Each COM object pulled from the shape is released here, in reverse order of
                // retrieval.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(p);
                }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(tr);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
            }

        /// <summary>
        /// The steps run in a fixed order: text, then formatting, then AutoSize, so that the
        /// measured size reflects the formatted text. Calendar columns get neither text nor
        /// measuring here.
        /// </summary>
        public void Create()
            {
            Shape = Timeline.AddShape(ms_Core.MsoAutoShapeType.msoShapeRectangle, false);
            Shape.Name = "rendavo_heading_" + column.Id;
            if (column.Type != ColumnType.Calendar) { UpdateText(); }
            Format();
            if (column.Type != ColumnType.Calendar) { AutoSize(false); }
            }

        public void Format()
            {
            if (Shape == null) { return; }
            // The heading font size is the lower bound. The upper bound is raised to at least that
            // value, so the range passed to the formatter is never inverted.
            float minFontSize = Timeline.Settings.HeadingsFontSize;
            float maxFontSize = Timeline.MaxFontSize;
            XmlElement xmlShapeConfig = Timeline.Layout.GetHeading(column.Type);
            TimelineFormatHelpers.FormatElement(
                Shape,
                xmlShapeConfig,
                minFontSize,
                System.Math.Max(minFontSize, maxFontSize));
            }

        public void ReleaseComObjects()
            {
            if (Shape != null)
                {
                // Setting Shape to null after release makes the other members treat the heading as
                // having no shape.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(Shape);
                Shape = null;
                }
            }

        #endregion

        #region find existing

        /// <summary>
        /// Looks up the shape by its prefixed name first, then by the bare column id. When both
        /// lookups fail it throws TimelineShapeNotFoundException with the prefixed name. Only Width
        /// is refreshed from a found shape.
        /// </summary>
        public void FindShapes()
            {
            string name = "rendavo_heading_" + column.Id;
            Shape = Timeline.FindShape(name);
            if (Shape == null)
                {
                Shape = Timeline.FindShape(column.Id);
                }
            if (Shape != null)
                {
                Width = Shape.Width;
                }
            else
                {
                throw new TimelineShapeNotFoundException(name);
                }
            }

        #endregion
        }
    }
