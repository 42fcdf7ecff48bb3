/*
 * Reports a shape and fixes it either by resizing it or by marking it deleted, depending on the
 * type of the option. The constructor stores the original width and height. Undo either clears the
 * deleted mark or restores that size.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class OvalFinding : Finding
    {
        private float width;
        private float height;

        public PowerPointShape Shape { get; private set; }

        public OvalFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description)
            : base(rule, sld, label, description)
        {
            Shape = shp;
            width = shp.Width;
            height = shp.Height;
        }

        public override void Fix(FixOption option)
        {
            var sizeOption = option as ShapePositionFixOption;
            if (sizeOption != null)
            {
                // float.MinValue means the dimension is left as is, so an option with Width 120
                // and Height float.MinValue changes only the width.
                if (sizeOption.Width != float.MinValue)
                {
                    Shape.Width = sizeOption.Width;
                }
                if (sizeOption.Height != float.MinValue)
                {
                    Shape.Height = sizeOption.Height;
                }

                base.Fix(option);
            }

            if (option is ShapeDeleteFixOption)
            {
                // The shape is only flagged through the wrapper's Deleted property, which Undo
                // clears again.
                Shape.Deleted = true;

                base.Fix(option);
            }
        }

        public override void Undo()
        {
            // A deleted shape is only undeleted; its size is restored only when the shape was
            // resized rather than deleted.
            if (Shape.Deleted)
            {
                Shape.Deleted = false;
            }
            else
            {
                Shape.Width = width;
                Shape.Height = height;
            }

            base.Undo();
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(Shape);
        }

        public override void Dispose()
        {
            //No action on purpose 
        }
    }
}
