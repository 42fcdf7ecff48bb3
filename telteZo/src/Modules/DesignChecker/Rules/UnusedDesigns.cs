/*
 * A rule with only a constructor, which hands its rule and category XML elements to Rule.
 */
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules {
    public class UnusedDesigns : Rule {

        public UnusedDesigns(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) {
        }

    }
}
