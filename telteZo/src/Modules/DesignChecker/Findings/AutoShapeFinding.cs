/*
 * Changes a shape's auto-shape type and, optionally, its adjustment values, and restores both on
 * Undo. The constructor records the original type and copies the live COM Adjustments collection
 * into a list. Fix sets the type from an AutoShapeFixOption first, then parses its
 * semicolon-separated Adjustments string and writes the values by position. Undo sets the type
 * back before writing the recorded adjustments. Every COM Adjustments reference is released in a
 * finally block, and COM errors are swallowed.
 */
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Findings
{
    /// <summary>
    /// Finding of a Slide object inconsistency.
    /// </summary>
    public class AutoShapeFinding : Finding
    {
        /// <summary>
        /// Shape type read from the wrapper at construction; Undo sets it back before restoring the
        /// adjustments.
        /// </summary>
        private readonly MsoAutoShapeType autoShapeType;
        /// <summary>
        /// Adjustment values at construction, where list position 0 matches COM index 1.
        /// </summary>
        private readonly List<float> adjustments;

        /// <summary>
        /// The Slide object.
        /// </summary>
        public PowerPointShape Shape
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoShapeFinding"/> class.
        /// </summary>
        /// <param name="rule">Rule which triggered the finding.</param>
        /// <param name="sld">PowerPointSlideObject belonging to finding.</param>
        /// <param name="shp">Slide object with inconsistency.</param>
        /// <param name="label">Short description of inconsistency.</param>
        /// <param name="description">Long description of inconsistency.</param>
        public AutoShapeFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description) : base(rule, sld, label, description)
        {
            Shape = shp;
            autoShapeType = shp.AutoShapeType;
            adjustments = new List<float>();
            Microsoft.Office.Interop.PowerPoint.Adjustments adj = null;
            try
            {
                adj = shp.Shape.Adjustments;
                // The 1-based COM collection is read from 1 to Count; zero adjustments leaves the
                // list empty.
                for (int i = 1; i <= adj.Count; i++)
                {
                    adjustments.Add(adj[i]);
                }
            }
            catch
            {
            }
            finally
            {
                if (adj != null)
                {
                    Marshal.ReleaseComObject(adj);
                }
            }
        }

        /// <summary>
        /// Calls the fix handler of the fix option, if provided.
        /// </summary>
        /// <param name="option">The fix option.</param>
        public override void Fix(FixOption option)
        {
            if (option is AutoShapeFixOption afo)
            {
                // The type is set even when no adjustments are given, and it is set before the
                // adjustments are parsed, so the values below are written to the new type's
                // adjustment slots.
                Shape.Shape.AutoShapeType = afo.AutoShapeType;

                if (!string.IsNullOrWhiteSpace(afo.Adjustments))
                {
                    var adjs = new List<float>();
                    foreach (var adj in afo.Adjustments.Split(';'))
                    {
                        if (adj.StartsWith("!"))
                        {
                            // float.MinValue is the fallback passed in and tested afterwards, so
                            // it marks a failed parse, which becomes 0.
                            var size = FileHelpers.ParseFloat(adj.TrimStart('!'), float.MinValue);
                            if (size != float.MinValue)
                            {
                                // The switch tests the option's target type, which equals the type
                                // just assigned, rather than reading it back from the shape.
                                switch (afo.AutoShapeType)
                                {
                                    case MsoAutoShapeType.msoShapeRoundedRectangle:
                                    case MsoAutoShapeType.msoShapeRound1Rectangle:
                                    case MsoAutoShapeType.msoShapeRound2SameRectangle:
                                    case MsoAutoShapeType.msoShapeRound2DiagRectangle:
                                    case MsoAutoShapeType.msoShapeSnipRoundRectangle:
                                    case MsoAutoShapeType.msoShapeSnip1Rectangle:
                                    case MsoAutoShapeType.msoShapeSnip2SameRectangle:
                                    case MsoAutoShapeType.msoShapeSnip2DiagRectangle:
                                        // The size is divided by the shorter side: on a 100 x 50
                                        // shape, "!10" gives 10 / 50 = 0.2.
                                        adjs.Add(Shape.Shape.Height < Shape.Shape.Width ? size / Shape.Shape.Height : size / Shape.Shape.Width);
                                        break;
                                    default:
                                        // Types outside the listed rectangles get 0 for a '!'
                                        // value, so positions stay aligned.
                                        adjs.Add(0);
                                        break;
                                }
                            }
                            else
                            {
                                adjs.Add(0);
                            }
                        }
                        else
                        {
                            var adjustment = FileHelpers.ParseFloat(adj, float.MinValue);
                            // An unparsable plain segment is stored as 0 rather than skipped,
                            // keeping later values at their indexes.
                            adjs.Add(adjustment != float.MinValue ? adjustment : 0);
                        }
                    }

                    if (adjs.Count > 0)
                    {
                        Microsoft.Office.Interop.PowerPoint.Adjustments adjustments = null;
                        try
                        {
                            adjustments = Shape.Shape.Adjustments;
                            for (int i = 0; i < adjs.Count; i++)
                            {
                                // List position i goes to COM index i + 1; an error stops the loop
                                // with the earlier writes kept.
                                adjustments[i + 1] = adjs[i];
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (adjustments != null)
                            {
                                Marshal.ReleaseComObject(adjustments);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes any changes made by the fix handler of the fix option, if provided. 
        /// </summary>
        public override void Undo()
        {
            // The original type is restored first, so the recorded values land in that type's
            // adjustment slots rather than in the fixed type's.
            Shape.Shape.AutoShapeType = autoShapeType;
            
            Microsoft.Office.Interop.PowerPoint.Adjustments adj = null;
            try
            {
                adj = Shape.Shape.Adjustments;
                for (int i = 0; i < adjustments.Count; i++)
                {
                    // Values are written back in the order the constructor read them.
                    adj[i + 1] = adjustments[i];
                }
            }
            catch
            {
            }
            finally
            {
                if (adj != null)
                {
                    Marshal.ReleaseComObject(adj);
                }
            }
        }

        public override void UpdateHighlight(Highlight highlight)
        {
            ActivateSlidePane();
            highlight.Update(Shape);
        }

        public override void Dispose()
        {
        }
    }
}
