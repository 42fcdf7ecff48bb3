/*
 * Rule that only passes its XML rule and category to PatternRule, with false.
 */
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
	public class DashSpaces : PatternRule
	{
		public DashSpaces(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory, false) { }
	}
}
