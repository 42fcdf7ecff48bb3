/*
 * Rule that only forwards its rule and category XML elements to the base constructor and adds no
 * members.
 */
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class AlignmentToGuides : Rule
    {
        public AlignmentToGuides(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
        }
    }
}
