/*
 * A rule that passes its XML elements to Rule and defines no checking code of its own in this
 * class.
 */
using Microsoft.Office.Core;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources.Modules.DesignChecker;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class DecimalPlaces : Rule
    {
        public DecimalPlaces(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }
    }
}
