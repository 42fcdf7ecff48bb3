/*
 * A rule with no logic of its own: PatternRule does all the checking from the rule and category
 * XML elements, with its third constructor argument set to false.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Xml;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using PptShape = Microsoft.Office.Interop.PowerPoint.Shape;
using PptRange = Microsoft.Office.Interop.PowerPoint.TextRange;
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.Rules {
    public class TrailingSpaces : PatternRule {

        public TrailingSpaces(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory, false) {
        }

    }
}
