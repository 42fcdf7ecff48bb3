/*
 * Reuses the inherited footer format and position checks and points them at slide-number
 * placeholders by setting PlaceholderType in the constructor.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class SlideNumberFormatsAndPositions : FooterFormatsAndPositions
    {
        public SlideNumberFormatsAndPositions(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
            PlaceholderType = PpPlaceholderType.ppPlaceholderSlideNumber;
        }
    }
}
