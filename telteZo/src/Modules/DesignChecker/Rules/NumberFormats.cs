/*
 * A rule with only a constructor; checking and customizing are inherited from Rule.
 */
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class NumberFormats : Rule
    {
        public NumberFormats(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory) { }

    }
}
