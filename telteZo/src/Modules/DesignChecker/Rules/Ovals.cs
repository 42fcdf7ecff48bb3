using Microsoft.Office.Core;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.Rules
{
    /// <summary>
    /// This rule class checks if visible ovals have equal width and height.
    /// </summary>
    public class Ovals : Rule
    {
        /// <summary>
        /// Tolerance in points for the width and height difference; the constructor overrides it
        /// from the rule's XML.
        /// </summary>
        float epsilon = 0.1f;

        /// <summary>
        /// Initializes a new instance of the <see cref="Ovals"/> class.
        /// </summary>
        /// <param name="xRule">An xml element containing the rule's attributes.</param>
        /// <param name="xCategory">An xml element describing the parent category this rule belongs to.</param>
        public Ovals(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
            // A missing or unparsable epsilon attribute falls back to 0.1.
            this.epsilon = FileHelpers.ParseFloat(xRule.GetAttribute("epsilon"), 0.1f);
        }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> finds = new List<Finding>();
            foreach (PowerPointSlide slide in model.Slides)
            {
                // This uses Shapes, not the visible-and-group list, so ovals inside groups are not
                // checked.
                foreach (var shp in slide.Shapes.Where(s => s.Visible && s.Type == MsoShapeType.msoAutoShape && s.AutoShapeType == MsoAutoShapeType.msoShapeOval))
                {
                    if (System.Math.Abs(shp.Width-shp.Height) > epsilon)
                    {
                        OvalFinding find = new OvalFinding(this, slide, shp, string.Format("w={0:N1} pt, h={1:N1} pt", shp.Width, shp.Height), "");
                        // The minimum float values are passed for the left and top positions; the
                        // fix sets both sides to the current height, making a circle of that
                        // height.
                        ShapePositionFixOption fo1 = new ShapePositionFixOption(Resources.GetString("ShapePositionFixOption_KeepHeight_Label"), false, float.MinValue, float.MinValue, shp.Height, shp.Height, true);
                        find.AddFixOption(fo1);
                        ShapePositionFixOption fo2 = new ShapePositionFixOption(Resources.GetString("ShapePositionFixOption_KeepWidth_Label"), false, float.MinValue, float.MinValue, shp.Width, shp.Width, true);
                        find.AddFixOption(fo2);
                        ShapeDeleteFixOption fo3 = new ShapeDeleteFixOption(Resources.GetString("ShapeDeleteFixOption_Label"), false);
                        find.AddFixOption(fo3);
                        finds.Add(find);
                    }
                }
            }
            return finds;
        }
    }
}
