/*
 * Pattern-based rule passing false as PatternRule's third constructor argument.
 */
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class BracketSpaces : PatternRule
    {
        public BracketSpaces(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory, false)
        {
        }
    }
}
