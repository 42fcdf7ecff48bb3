using Microsoft.Office.Core;
using System;
using System.Globalization;

namespace telteZo.Modules.DesignChecker.Model {
    /// <summary>
    /// A paragraph's spacing before, within and after, each in lines or points, for one indent
    /// level (0 stands for every level).
    /// </summary>
    public class OfficeLineSpacingFormat : IDisposable {
        public float SpaceBefore { get; private set; }
        public float SpaceWithin { get; private set; }
        public float SpaceAfter { get; private set; }
        public MsoTriState LineRuleBefore { get; private set; }
        public MsoTriState LineRuleWithin { get; private set; }
        public MsoTriState LineRuleAfter { get; private set; }
        public int IndentLevel { get; private set; }

        public OfficeLineSpacingFormat(float spaceBefore, float spaceWithin, float spaceAfter, MsoTriState lineRuleBefore, MsoTriState lineRuleWithin, MsoTriState lineRuleAfter, int indentLevel) {
            SpaceBefore = spaceBefore;
            SpaceWithin = spaceWithin;
            SpaceAfter = spaceAfter;
            LineRuleBefore = lineRuleBefore;
            LineRuleWithin = lineRuleWithin;
            LineRuleAfter = lineRuleAfter;
            IndentLevel = indentLevel;
        }

        /// <summary>
        /// Writes the spacing to every paragraph of the range; the line rules go first, as they
        /// decide the unit of the spacing that follows.
        /// </summary>
        public void Apply(TextRange2 tr) {
            var pf = tr.ParagraphFormat;
            pf.LineRuleBefore = LineRuleBefore;
            pf.LineRuleWithin = LineRuleWithin;
            pf.LineRuleAfter = LineRuleAfter;
            pf.SpaceBefore = SpaceBefore;
            pf.SpaceWithin = SpaceWithin;
            pf.SpaceAfter = SpaceAfter;
        }

        public override bool Equals(object obj) {
            return Equals(obj as OfficeLineSpacingFormat);
        }

        /// <summary>
        /// Level 0 on either side matches any level.
        /// </summary>
        public bool Equals(OfficeLineSpacingFormat other) {
            return other != null &&
                other.SpaceBefore == SpaceBefore &&
                other.SpaceWithin == SpaceWithin &&
                other.SpaceAfter == SpaceAfter &&
                other.LineRuleBefore == LineRuleBefore &&
                other.LineRuleWithin == LineRuleWithin &&
                other.LineRuleAfter == LineRuleAfter &&
                (other.IndentLevel == IndentLevel || other.IndentLevel == 0 || IndentLevel == 0);
        }

        public override int GetHashCode() {
            return unchecked(((13 * 7 + SpaceBefore.GetHashCode()) * 7 + SpaceWithin.GetHashCode()) * 7 + SpaceAfter.GetHashCode());
        }

        public override string ToString() {
            return string.Format("{0} / {1} / {2}", Space(SpaceBefore, LineRuleBefore), Space(SpaceWithin, LineRuleWithin), Space(SpaceAfter, LineRuleAfter));
        }

        private static string Space(float space, MsoTriState lineRule) {
            return space.ToString("0.##", CultureInfo.CurrentCulture) + (lineRule == MsoTriState.msoTrue ? "" : " pt");
        }

        public void Dispose() {
        }
    }
}
