/*
 * A finding for a line shape's arrowheads. The constructor records the length, style and width of
 * both ends, Fix applies one chosen format to each end that has an arrowhead, and Undo writes the
 * recorded values back. The checks on the current style decide which ends each step touches.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class LineArrowHeadFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }

        /// <summary>
        /// A snapshot of both ends taken in the constructor, before any fix. Undo restores these
        /// values.
        /// </summary>
        private Office.MsoArrowheadLength beginLength, endLength;
        private Office.MsoArrowheadStyle beginStyle, endStyle;
        private Office.MsoArrowheadWidth beginWidth, endWidth;

        public LineArrowHeadFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description = null)
            : base(rule, sld, label, description)
        {
            Shape = shp;
            beginLength = shp.Line.BeginArrowheadLength;
            beginStyle = shp.Line.BeginArrowheadStyle;
            beginWidth = shp.Line.BeginArrowheadWidth;
            endLength = shp.Line.EndArrowheadLength;
            endStyle = shp.Line.EndArrowheadStyle;
            endWidth = shp.Line.EndArrowheadWidth;
        }

        /// <summary>
        /// Only a LineArrowHeadFixOption has any effect. Any other option returns without calling
        /// base.Fix. An end whose style is None is skipped, so Fix does not put an arrowhead on an
        /// end that had none. Both ends receive the same length, style and width.
        /// </summary>
        public override void Fix(FixOption option)
        {
            LineArrowHeadFixOption opt = option as LineArrowHeadFixOption;
            if (opt != null)
            {
                if (Shape.Line.BeginArrowheadStyle != Office.MsoArrowheadStyle.msoArrowheadNone)
                {
                    Shape.Line.BeginArrowheadLength = opt.Format.Length;
                    Shape.Line.BeginArrowheadStyle = opt.Format.Style;
                    Shape.Line.BeginArrowheadWidth = opt.Format.Width;
                }
                if (Shape.Line.EndArrowheadStyle != Office.MsoArrowheadStyle.msoArrowheadNone)
                {
                    Shape.Line.EndArrowheadLength = opt.Format.Length;
                    Shape.Line.EndArrowheadStyle = opt.Format.Style;
                    Shape.Line.EndArrowheadWidth = opt.Format.Width;
                }
                base.Fix(option);
            }
        }

        /// <summary>
        /// Writes the snapshot back only for ends whose current style is not None, then calls
        /// base.Undo.
        /// </summary>
        public override void Undo()
        {
            if (Shape.Line.BeginArrowheadStyle != Office.MsoArrowheadStyle.msoArrowheadNone)
            {
                Shape.Line.BeginArrowheadLength = beginLength;
                Shape.Line.BeginArrowheadStyle = beginStyle;
                Shape.Line.BeginArrowheadWidth = beginWidth;
            }
            if (Shape.Line.EndArrowheadStyle != Office.MsoArrowheadStyle.msoArrowheadNone)
            {
                Shape.Line.EndArrowheadLength = endLength;
                Shape.Line.EndArrowheadStyle = endStyle;
                Shape.Line.EndArrowheadWidth = endWidth;
            }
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

        /// <summary>
        /// Nothing is released here. The shape wrapper is not disposed by this finding.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
