/*
 * Flags shapes on each slide whose edges or sizes almost but do not quite line up, checking the
 * horizontal and vertical axes separately. Visible shapes at right-angle rotations are sorted by
 * their left or top edge. Sorted neighbours closer than max are chained into clusters, and
 * clusters whose spread exceeds min become finding groups with one fix option per distinct edge
 * value. Within each chained cluster, widths or heights are clustered the same way to report
 * shapes of nearly equal size. Each group marks its smallest value's option as AutoFix and is
 * labelled with the spread between its largest and smallest option.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class AlignmentOnSlide : Rule
    {
        /// <summary>
        /// Tolerance in points. Clusters whose spread is at or below it count as aligned, and
        /// ShapePosition and ShapeSize treat values closer than it as equal.
        /// </summary>
        private float min;
        /// <summary>
        /// Gap in points between sorted neighbours below which they are chained into one cluster,
        /// used for both edges and sizes.
        /// </summary>
        private float max;

        /// <summary>
        /// Both values come from the rule's min and max attributes, with 0.1 and 3 passed to
        /// FileHelpers.ParseFloat as fallbacks.
        /// </summary>
        public AlignmentOnSlide(XmlElement xRule, XmlElement xCategory) : base(xRule, xCategory)
        {
            this.min = FileHelpers.ParseFloat(xRule.GetAttribute("min"), 0.1f); 
            this.max = FileHelpers.ParseFloat(xRule.GetAttribute("max"), 3f); 
        }

        public override List<Finding> Check(PowerPointPresentation model)
        {
            List<Finding> fndAll = new List<Finding>(); 

            foreach(PowerPointSlide sld in model.Slides)
            {
                List<Finding> fndSld = new List<Finding>();
                // The horizontal pass (left edges, widths) runs first, then the vertical pass (top
                // edges, heights), and both results are appended for the slide.
                fndSld.AddRange(this.CheckPosition(sld, true)); 
                fndSld.AddRange(this.CheckPosition(sld, false)); 
                fndAll.AddRange(fndSld); 
            }
            return fndAll;
        }
        private List<Finding> CheckPosition(PowerPointSlide sld, bool x)
        {
            List<Finding> fnds = new List<Finding>();
            List<ShapePosition> positions = new List<ShapePosition>();

            foreach(PowerPointShape shp in sld.Shapes)
            {
                // Float modulo keeps rotations such as 0, 90, 180 and 270 and skips e.g. 45, so
                // only shapes with edges parallel to the slide axes are compared; hidden shapes
                // are ignored.
                if(shp.Visible && shp.Shape.Rotation % 90 == 0)
                {
                    RotatedShape rs = shp.RotatedShape;
                    // Shape has the smallest x and y coordinate, not necessarily top left. This is important for validating the shape position, not for the shape position itself
                    positions.Add(new ShapePosition(shp, (x) ? rs.Left : rs.Top, this.min));
                }
            }
            // Clustering depends on this ascending order, because it compares each position only
            // with its immediate predecessor.
            positions = positions.OrderBy(p => p.Position).ToList();

            fnds.AddRange(this.GetPositionFindings(positions, sld, x));
            fnds.AddRange(this.GetSizeFindings(positions, sld, x));
            return fnds;
        }
        private List<Finding> GetSizeFindings(List<ShapePosition> positions, PowerPointSlide sld, bool x)
        {
            List<Finding> findings = new List<Finding>(); 
            // Passing Single.MinValue disables the spread filter, so every chained group of two or
            // more edges is kept, even edges that already match exactly, and only their sizes are
            // judged below.
            foreach(List<ShapePosition> cluster in this.GetPositionClusters(positions, Single.MinValue))
            {
                List<ShapeSize> sizes = new List<ShapeSize>(); 
                foreach(PowerPointShape shp in cluster.Select(c => c.Shape))
                {
                    RotatedShape rs = shp.RotatedShape; 
                    sizes.Add(new ShapeSize(shp, (x) ? rs.Width : rs.Height, this.min)); 
                }
                // Sizes are clustered again within one edge cluster, so widths or heights are
                // compared only among shapes sharing roughly the same edge. Example with max 3 and
                // min 0.1: widths 100, 101.5 and 110 give the sub-cluster {100, 101.5} with spread
                // 1.5.
                foreach(List<ShapeSize> subCluster in this.GetSizeClusters(sizes))
                {
                    FindingGroup fg = new FindingGroup(this); 

                    List<ShapeSize> distinctSubCluster = subCluster.Distinct().ToList(); 
                    List<FixOption> fixOptions = new List<FixOption>(); 
                    foreach(ShapeSize s in distinctSubCluster)
                    {
                        // Only the width slot (x) or the height slot (y) gets the size; the
                        // position slots and the other size slot get Single.MinValue.
                        FixOption fo = new ShapePositionFixOption(string.Format("{0}={1:N1} pt", (x) ? "w" : "h", s.Size), false, Single.MinValue, Single.MinValue, (x) ? s.Size : Single.MinValue, (x) ? Single.MinValue : s.Size, true); 
                        fixOptions.Add(fo); 
                    }
                    fg.FixOptions = fixOptions; 
                    foreach (ShapeSize s in subCluster)
                    {
                        ShapePositionFinding fnd = new ShapePositionFinding(this, sld, s.Shape, string.Format("{0}={1:N1} pt", (x) ? "w" : "h", s.Size), "");
                        // Every finding holds the same list instance as its group, not a copy.
                        fnd.FixOptions = fixOptions; 
                        fg.AddFinding(fnd); 
                    }
                    fg.FixOptions = fixOptions; 
                    ((ShapePositionFixOption)fixOptions.OrderBy(o => (x) ? ((ShapePositionFixOption)o).Width :  ((ShapePositionFixOption)o).Height).First()).AutoFix = true;
                    // The option with the smallest size was just marked AutoFix; in the example
                    // above that is w=100.0 pt, and the label reads Δw=1.5 pt.
                    float min = fixOptions.Min(o => (x) ? ((ShapePositionFixOption)o).Width : ((ShapePositionFixOption)o).Height);
                    float max = fixOptions.Max(o => (x) ? ((ShapePositionFixOption)o).Width : ((ShapePositionFixOption)o).Height);
                    fg.Label = string.Format("Δ{0}={1:N1} pt", (x) ? "w" : "h", max - min);
                    findings.Add(fg); 
                }
            }
            return findings; 
        }
        private List<Finding> GetPositionFindings(List<ShapePosition> positions, PowerPointSlide sld, bool x)
        {
            List<Finding> findings = new List<Finding>(); 
            // Example with min 0.1 and max 3: left edges 10, 11.5, 12 and 40 give the cluster {10,
            // 11.5, 12}, while 40 is 28 pt away from 12 and breaks the chain. Spread 2 exceeds
            // 0.1, so the cluster is reported.
            foreach (List<ShapePosition> cluster in this.GetPositionClusters(positions, this.min))
            {
                FindingGroup fg = new FindingGroup(this);
                List<ShapePosition> distinctCluster = cluster.Distinct().ToList();

                List<FixOption> fixOptions = new List<FixOption>();
                foreach (ShapePosition p in distinctCluster)
                {
                    // Only the left slot (x) or the top slot (y) gets the position; the remaining
                    // slots get Single.MinValue.
                    FixOption fo = new ShapePositionFixOption(string.Format("{0}={1:N1} pt", (x) ? "x" : "y", p.Position), false, 
                        (x) ? p.Position : Single.MinValue, (x) ? Single.MinValue : p.Position, Single.MinValue, Single.MinValue, true); 
                    fixOptions.Add(fo);
                }
                fg.FixOptions = fixOptions;
                // Findings cover every cluster entry, while fix options were built from the
                // distinct list.
                foreach (ShapePosition p in cluster)
                {
                    ShapePositionFinding fnd = new ShapePositionFinding(this, sld, p.Shape, string.Format("{0}={1:N1} pt", (x) ? "x" : "y", p.Position), "");
                    fnd.FixOptions = fixOptions; 
                    fg.AddFinding(fnd);
                }
                fg.FixOptions = fixOptions;
                ((ShapePositionFixOption)fixOptions.OrderBy(o => (x) ? ((ShapePositionFixOption)o).Left : ((ShapePositionFixOption)o).Top).First()).AutoFix = true;

                // The smallest edge got AutoFix just above; for the example that is x=10.0 pt, and
                // the label is Δx=2.0 pt.
                float min = fixOptions.Min(o => (x) ? ((ShapePositionFixOption)o).Left : ((ShapePositionFixOption)o).Top);
                float max = fixOptions.Max(o => (x) ? ((ShapePositionFixOption)o).Left : ((ShapePositionFixOption)o).Top);
                fg.Label = string.Format("Δ{0}={1:N1} pt", (x) ? "x" : "y", max - min);
                findings.Add(fg); 
            }
            return findings; 
        }
        /// <summary>
        /// Expects positions sorted ascending. Neighbours are chained while their gap is below the
        /// field max, so a cluster can span more than max in total; e.g. 0, 2 and 4 with max 3 form
        /// one cluster of spread 4. The parameter min, which shadows the field, is the spread a
        /// cluster must exceed to be returned.
        /// </summary>
        private List<List<ShapePosition>> GetPositionClusters(List<ShapePosition> positions, float min)
        {
            List<List<ShapePosition>> clusters = new List<List<ShapePosition>>();
            List<ShapePosition> cluster = null; 

            for(int i = 1; i < positions.Count; i++)
            {
                ShapePosition p1 = positions[i - 1];
                ShapePosition p2 = positions[i];

                float distance = Math.Abs(p1.Position - p2.Position);
                // A gap of max or more ends the current cluster, and the next close pair starts a
                // new one.
                if (distance < this.max)
                {
                    if (cluster == null)
                    {
                        cluster = new List<ShapePosition>();
                        cluster.Add(p1);
                        clusters.Add(cluster);
                    }
                    cluster.Add(p2);
                }
                else
                {
                    cluster = null;
                }
            }
            // Clusters spread by min or less, e.g. edges 10.0 and 10.05 with min 0.1, count as
            // already aligned and are dropped.
            return clusters.Where(c => c.Count > 1 && Math.Abs(c.Min(s => s.Position) - c.Max(s => s.Position)) > min).ToList();
        }
        /// <summary>
        /// Uses the same chaining as GetPositionClusters, but over sizes, which it sorts itself,
        /// and with the spread filter fixed to the field min.
        /// </summary>
        private List<List<ShapeSize>> GetSizeClusters(List<ShapeSize> sizes)
        {
            sizes = sizes.OrderBy(p => p.Size).ToList(); 
            List<List<ShapeSize>> clusters = new List<List<ShapeSize>>();
            List<ShapeSize> psCluster = null;

            for (int i = 1; i < sizes.Count; i++)
            {
                ShapeSize p1 = sizes[i - 1];
                ShapeSize p2 = sizes[i];

                float dsize = Math.Abs(p1.Size - p2.Size);
                if ( dsize < this.max)
                {
                    if (psCluster == null)
                    {
                        psCluster = new List<ShapeSize>();
                        psCluster.Add(p1);
                        clusters.Add(psCluster);
                    }
                    psCluster.Add(p2);
                }
                else
                {
                    psCluster = null;
                }
            }
            return clusters.Where(c => c.Count > 1 && Math.Abs(c.Min(s => s.Size) - c.Max(s => s.Size)) > this.min).ToList();
        }
        /// <summary>
        /// Pairs a shape with one edge coordinate; Equals treats two entries as equal when their
        /// positions differ by less than the stored min.
        /// </summary>
        private class ShapePosition
        {
            private float min;
            public PowerPointShape Shape { get; private set; }
            public float Position { get; private set; }
            public ShapePosition(PowerPointShape shp, float position, float min)
            {
                this.Shape = shp;
                this.Position = position;
                this.min = min; 
            }
            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (ReferenceEquals(obj, this)) return true;
                if (obj.GetType() != this.GetType()) return false;
                return Equals(obj as ShapePosition);
            }
            public bool Equals(ShapePosition other)
            {
                if (other == null) return false;
                return (Math.Abs(other.Position - this.Position) < this.min); 
            }
        }

        /// <summary>
        /// Pairs a shape with its width or height, compared with the same tolerance rule as
        /// ShapePosition.
        /// </summary>
        private class ShapeSize
        {
            private float min;
            public PowerPointShape Shape { get; private set; }
            public float Size { get; private set; }
            public ShapeSize(PowerPointShape shp, float size, float min)
            {
                this.Shape = shp;
                this.Size = size;
                this.min = min;
            }
            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (ReferenceEquals(obj, this)) return true;
                if (obj.GetType() != this.GetType()) return false;
                return Equals(obj as ShapeSize);
            }
            public bool Equals(ShapeSize other)
            {
                if (other == null) return false;
                return (Math.Abs(other.Size - this.Size) < this.min);
            }
        }
    }
}
