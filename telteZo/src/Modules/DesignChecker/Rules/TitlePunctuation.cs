/*
 * A pattern rule whose checking is done entirely by PatternRule, built with its third constructor
 * argument set to true.
 */
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules {
    public class TitlePunctuation : PatternRule {

        public TitlePunctuation(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory, true) {
        }

    }
}
