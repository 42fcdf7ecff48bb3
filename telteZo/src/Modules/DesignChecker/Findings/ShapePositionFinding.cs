/*
 * A finding for a shape's position and size. The constructor records left, top, width and height.
 * Fix writes the option's values either through the rotated-shape view or straight to the shape,
 * and Undo writes the recorded values back to the shape itself.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class ShapePositionFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }

        /// <summary>
        /// The geometry as read from the shape in the constructor. Undo restores all four values.
        /// </summary>
        private float left, top, width, height;

        public ShapePositionFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description)
            : base(rule, sld, label, description)
        {
            Shape = shp;
            left = shp.Left;
            top = shp.Top;
            width = shp.Width;
            height = shp.Height;
        }

        /// <summary>
        /// float.MinValue in any option field means leave that value unchanged. Each value that is
        /// set is first written as value+1 and then as the exact value, so the final write always
        /// differs from the write just before it. For example, Left=100 with Top=float.MinValue
        /// sets Left to 101 and then 100, and leaves Top unchanged. A rotated option writes through
        /// RotatedShape instead of the shape.
        /// </summary>
        public override void Fix(FixOption option)
        {
            ShapePositionFixOption opt = option as ShapePositionFixOption;
            if (opt != null)
            {
                if (opt.Rotated)
                {
                    RotatedShape rShp = Shape.RotatedShape;
                    if (opt.Left != float.MinValue)
                    {
                        rShp.Left = opt.Left + 1;
                        rShp.Left = opt.Left;
                    }
                    if (opt.Top != float.MinValue)
                    {
                        rShp.Top = opt.Top + 1;
                        rShp.Top = opt.Top;
                    }
                    if (opt.Width != float.MinValue)
                    {
                        rShp.Width = opt.Width + 1;
                        rShp.Width = opt.Width;
                    }
                    if (opt.Height != float.MinValue)
                    {
                        rShp.Height = opt.Height + 1;
                        rShp.Height = opt.Height;
                    }
                }
                else
                {
                    if (opt.Left != float.MinValue)
                    {
                        Shape.Left = opt.Left + 1f;
                        Shape.Left = opt.Left;
                    }
                    if (opt.Top != float.MinValue)
                    {
                        Shape.Top = opt.Top + 1f;
                        Shape.Top = opt.Top;
                    }
                    if (opt.Width != float.MinValue)
                    {
                        Shape.Width = opt.Width + 1f;
                        Shape.Width = opt.Width;
                    }
                    if (opt.Height != float.MinValue)
                    {
                        Shape.Height = opt.Height + 1f;
                        Shape.Height = opt.Height;
                    }
                }
                base.Fix(option);
            }
        }

        /// <summary>
        /// Restores all four values directly on the shape, even after a rotated fix. Each property
        /// first gets value+1, and only after all four are set does the second pass write the exact
        /// values.
        /// </summary>
        public override void Undo()
        {
            Shape.Left = left + 1f;
            Shape.Top = top + 1f;
            Shape.Width = width + 1f;
            Shape.Height = height + 1f;
            Shape.Left = left;
            Shape.Top = top;
            Shape.Width = width;
            Shape.Height = height;
            base.Undo();
        }

        /// <summary>
        /// Activates the slide pane, then fits the highlight to the shape.
        /// </summary>
        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(Shape);
        }

        public override void Dispose()
        {
        }
    }
}
