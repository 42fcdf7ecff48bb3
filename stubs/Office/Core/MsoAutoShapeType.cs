// Stand-in for Microsoft.Office.Core.MsoAutoShapeType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoAutoShapeType
    {
        msoShapeMixed = -2,
        msoShapeRectangle = 1,
        msoShapeParallelogram = 2,
        msoShapeTrapezoid = 3,
        msoShapeDiamond = 4,
        msoShapeRoundedRectangle = 5,
        msoShapeOctagon = 6,
        msoShapeIsoscelesTriangle = 7,
        msoShapeRightTriangle = 8,
        msoShapeOval = 9,
        msoShapeHexagon = 10,
        msoShapeCross = 11,
        msoShapeRegularPentagon = 12,
        msoShapeCan = 13,
        msoShapeCube = 14,
        msoShapeNoSymbol = 19,
        msoShapeArc = 25,
        msoShape5pointStar = 92,
        msoShapeRightArrow = 33,
        msoShapeLeftArrow = 34,
        msoShapeUpArrow = 35,
        msoShapeDownArrow = 36,
        msoShapeLeftRightArrow = 37,
        msoShapeUpDownArrow = 38,
        msoShapeStripedRightArrow = 49,
        msoShapeNotchedRightArrow = 50,
        msoShapePentagon = 51,
        msoShapeChevron = 52,
        msoShapeRectangularCallout = 105,
        msoShapeNotPrimitive = 138,
        msoShapeRound1Rectangle = 151,
        msoShapeRound2SameRectangle = 152,
        msoShapeRound2DiagRectangle = 153,
        msoShapeSnipRoundRectangle = 154,
        msoShapeSnip1Rectangle = 155,
        msoShapeSnip2SameRectangle = 156,
        msoShapeSnip2DiagRectangle = 157
    }
}
