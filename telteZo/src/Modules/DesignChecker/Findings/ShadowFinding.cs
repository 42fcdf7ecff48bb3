/*
 * Reports a shape's shadow and fixes it either by hiding it or by setting its type from a
 * ShadowFixOption. The constructor records the shadow's type and its visibility. Undo writes back
 * each of the two values that is not mixed.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Core;
using System;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class ShadowFinding : Finding
    {
        public PowerPointShape Shape { get; private set; }

        /// <summary>
        /// Mixed is only the default; the constructor overwrites both fields with the shape's
        /// current values.
        /// </summary>
        private MsoShadowType type = MsoShadowType.msoShadowMixed;

        private MsoTriState visible = MsoTriState.msoTriStateMixed;

        public ShadowFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description)
            : base(rule, sld, label, description)
        {
            Shape = shp;

            type = shp.Shadow.Type;
            visible = shp.Shadow.Visible;
        }

        public override void Fix(FixOption option)
        {
            var shadowOption = option as ShadowFixOption;
            if (shadowOption != null)
            {
                // Type 0 sets Visible to false and leaves the type unchanged. A defined
                // MsoShadowType value replaces the type and leaves visibility alone. The value -2,
                // and any value that MsoShadowType does not define, changes nothing, yet the
                // finding is still marked fixed.
                if (shadowOption.Type == 0)
                    Shape.Shadow.Visible = MsoTriState.msoFalse;
                else if (shadowOption.Type != -2 && Enum.IsDefined(typeof(MsoShadowType), shadowOption.Type))
                    Shape.Shadow.Type = (MsoShadowType)shadowOption.Type;

                base.Fix(option);
            }
        }

        public override void Undo()
        {
            // A mixed type cannot be assigned back, so Undo leaves the shadow type as it is in that
            // case.
            if (type != MsoShadowType.msoShadowMixed)
            {
                Shape.Shadow.Type = type;
            }
            // A mixed visibility likewise has no single value to restore, so the current
            // visibility is kept.
            if (visible != MsoTriState.msoTriStateMixed)
            {
                Shape.Shadow.Visible = visible;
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
