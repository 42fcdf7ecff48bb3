/*
 * Declares a rule whose only member is a constructor passing its rule and category XML to the Rule
 * base.
 */
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class HyphenatedWords : Rule
    {
        public HyphenatedWords(System.Xml.XmlElement xRule, System.Xml.XmlElement xCategory) : base(xRule, xCategory)
        {

        }
    }
}
