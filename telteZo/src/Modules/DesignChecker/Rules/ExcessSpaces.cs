/*
 * A pattern rule built with false as the base constructor's third argument.
 */
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class ExcessSpaces : PatternRule
    {
        public ExcessSpaces(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory, false) { }
    }
}
