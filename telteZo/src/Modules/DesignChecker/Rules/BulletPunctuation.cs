/*
 * Rule that only forwards its rule and category XML elements to the base constructor and declares
 * nothing of its own.
 */
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class BulletPunctuation : Rule
    {
        public BulletPunctuation(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
        }
    }
}
