// Stand-in for Microsoft.Office.Interop.PowerPoint.FreeformBuilder: collects nodes and makes a freeform with their bounds.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class FreeformBuilder
    {
        private readonly Shapes shapes;
        private readonly List<float[]> points = new List<float[]>();
        private readonly List<MsoSegmentType> segments = new List<MsoSegmentType> { MsoSegmentType.msoSegmentLine };

        internal FreeformBuilder(Shapes shapes, float x, float y)
        {
            this.shapes = shapes;
            points.Add(new[] { x, y });
        }

        public void AddNodes(MsoSegmentType SegmentType, MsoEditingType EditingType, float X1, float Y1, float X2 = 0, float Y2 = 0, float X3 = 0, float Y3 = 0)
        {
            if (SegmentType == MsoSegmentType.msoSegmentCurve && EditingType == MsoEditingType.msoEditingCorner)
            {
                points.Add(new[] { X1, Y1 });
                points.Add(new[] { X2, Y2 });
                points.Add(new[] { X3, Y3 });
                segments.AddRange(new[] { SegmentType, SegmentType, SegmentType });
            }
            else
            {
                points.Add(new[] { X1, Y1 });
                segments.Add(SegmentType);
            }
        }

        public Shape ConvertToShape()
        {
            float l = points.Min(p => p[0]), t = points.Min(p => p[1]);
            float r = points.Max(p => p[0]), b = points.Max(p => p[1]);
            var s = new Shape(MsoShapeType.msoFreeform, l, t, r - l, b - t) { AutoShapeType = MsoAutoShapeType.msoShapeNotPrimitive };
            s.nodes = new ShapeNodes(s, points, segments);
            return shapes.Add(s);
        }
    }
}
