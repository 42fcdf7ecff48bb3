/*
 * Builds on PatternRule, passing its rule and category XML plus false to the base constructor and
 * adding no behaviour of its own.
 */
using System.Xml;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class LeadingSpaces : PatternRule
    {
        public LeadingSpaces(System.Xml.XmlElement xRule, System.Xml.XmlElement xCategory) : base(xRule, xCategory, false)
        {
  
          
        }
    }
}
