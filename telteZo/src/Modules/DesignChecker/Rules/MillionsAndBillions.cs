/*
 * A pattern-based rule that takes all its behavior from PatternRule, passing false as the third
 * constructor argument.
 */
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class MillionsAndBillions : PatternRule
    {
        public MillionsAndBillions(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory, false) { }
    }
}
