/*
 * Groups color findings that share one RGB value and one FillLineFont value; the group keeps both
 * so they can be read once from the group instead of from each member.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class ColorFindingGroup : FindingGroup
    {
        public int RGB { get; private set; }
        public FillLineFont FillLineFont { get; private set; }

        public ColorFindingGroup(Rule rule, int rgb, FillLineFont fillLineFont)
            : base(rule)
        {
            RGB = rgb;
            FillLineFont = fillLineFont;
        }
    }
}
