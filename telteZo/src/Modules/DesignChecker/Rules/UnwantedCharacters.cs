/*
 * Rule that only forwards its XML definition to PatternRule, with false.
 */
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
	public class UnwantedCharacters : PatternRule
	{
		public UnwantedCharacters(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory, false) { }
	}
}
