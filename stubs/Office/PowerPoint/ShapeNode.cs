// Stand-in for Microsoft.Office.Interop.PowerPoint.ShapeNode: Points is a 1-based [1..1, 1..2] array as COM gives it.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeNode
    {
        internal float X, Y;

        internal ShapeNode(float x, float y, MsoSegmentType segment)
        {
            X = x;
            Y = y;
            SegmentType = segment;
        }

        public MsoSegmentType SegmentType { get; }
        /// <summary>
        /// Always msoEditingCorner; PowerPoint reports each node's own editing type.
        /// </summary>
        public MsoEditingType EditingType => MsoEditingType.msoEditingCorner;

        public dynamic Points
        {
            get
            {
                var a = (float[,])Array.CreateInstance(typeof(float), new[] { 1, 2 }, new[] { 1, 1 });
                a[1, 1] = X;
                a[1, 2] = Y;
                return a;
            }
        }
    }
}
