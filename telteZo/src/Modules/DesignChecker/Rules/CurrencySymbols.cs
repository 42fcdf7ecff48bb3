/*
 * A pattern rule built with false as the base constructor's third argument.
 */
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class CurrencySymbols : PatternRule
    {
        public CurrencySymbols(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory, false) { }
    }
}
