/*
 * Records a shape's adjustment values when the finding is created, lets an AdjustmentFixOption
 * overwrite them, and lets Undo write the recorded values back. The constructor copies the live
 * COM Adjustments collection into a list. Fix parses a semicolon-separated string into floats and
 * writes them by position. Undo writes the snapshot back in the same positions. Each access to the
 * COM Adjustments object releases the reference in a finally block, and COM errors are swallowed
 * so the method still returns. UpdateHighlight activates the slide pane before pointing the
 * highlight at the shape.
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
    public class AdjustmentFinding : Finding
    {
        /// <summary>
        /// Snapshot of the adjustment values at construction, in order, where list position 0
        /// matches COM index 1; only the constructor fills it and Undo reads it.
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
        /// Initializes a new instance of the <see cref="AdjustmentFinding"/> class.
        /// </summary>
        /// <param name="rule">Rule which triggered the finding.</param>
        /// <param name="sld">PowerPointSlideObject belonging to finding.</param>
        /// <param name="shp">Slide object with inconsistency.</param>
        /// <param name="label">Short description of inconsistency.</param>
        /// <param name="description">Long description of inconsistency.</param>
        public AdjustmentFinding(Rule rule, PowerPointSlide sld, PowerPointShape shp, string label, string description) : base(rule, sld, label, description)
        {
            Shape = shp;
            adjustments = new List<float>();
            Microsoft.Office.Interop.PowerPoint.Adjustments adj = null;
            try
            {
                adj = shp.Shape.Adjustments;
                // The COM collection is 1-based, so the loop runs from 1 to Count inclusive; a
                // shape with no adjustments has Count 0 and leaves the list empty, so Undo then
                // writes nothing.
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
            // Only an AdjustmentFixOption with a non-blank Adjustments string changes anything;
            // any other option leaves the shape as it is. For example, "0.25;!10" yields two
            // values written to indexes 1 and 2.
            if (option is AdjustmentFixOption afo && !string.IsNullOrWhiteSpace(afo.Adjustments))
            {
                var adjs = new List<float>();
                foreach (var adj in afo.Adjustments.Split(';'))
                {
                    // A leading '!' marks an absolute size that is turned into a ratio of the
                    // shape's shorter side.
                    if (adj.StartsWith("!"))
                    {
                        // float.MinValue is passed as the fallback and tested right after, so it
                        // serves as the failed-parse marker; a failed '!' value is stored as 0.
                        var size = FileHelpers.ParseFloat(adj.TrimStart('!'), float.MinValue);
                        if (size != float.MinValue)
                        {
                            switch (Shape.Shape.AutoShapeType)
                            {
                                case MsoAutoShapeType.msoShapeRoundedRectangle:
                                case MsoAutoShapeType.msoShapeRound1Rectangle:
                                case MsoAutoShapeType.msoShapeRound2SameRectangle:
                                case MsoAutoShapeType.msoShapeRound2DiagRectangle:
                                case MsoAutoShapeType.msoShapeSnipRoundRectangle:
                                case MsoAutoShapeType.msoShapeSnip1Rectangle:
                                case MsoAutoShapeType.msoShapeSnip2SameRectangle:
                                case MsoAutoShapeType.msoShapeSnip2DiagRectangle:
                                    // Divides by the shorter side: on a 100 x 50 shape, "!10"
                                    // gives 10 / 50 = 0.2; when height equals width the width is
                                    // used, with the same result.
                                    adjs.Add(Shape.Shape.Height < Shape.Shape.Width ? size / Shape.Shape.Height : size / Shape.Shape.Width);
                                    break;
                                default:
                                    // Shape types outside the listed rectangles get 0, so the
                                    // value still holds its position and later values keep their
                                    // indexes.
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
                        // A plain segment whose parse returns the marker, such as non-numeric
                        // text, is stored as 0 rather than dropped, keeping later positions
                        // aligned.
                        var adjustment = FileHelpers.ParseFloat(adj, float.MinValue);
                        adjs.Add(adjustment != float.MinValue ? adjustment : 0);
                    }
                }

                // Split always returns at least one element, so this holds whenever the string
                // passed the earlier blank check.
                if (adjs.Count > 0)
                {
                    Microsoft.Office.Interop.PowerPoint.Adjustments adjustments = null;
                    try
                    {
                        adjustments = Shape.Shape.Adjustments;
                        for (int i = 0; i < adjs.Count; i++)
                        {
                            // List position i maps to COM index i + 1; if a write raises an error,
                            // the loop stops there, and the positions written before it stay
                            // changed.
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

        /// <summary>
        /// Undoes any changes made by the fix handler of the fix option, if provided. 
        /// </summary>
        public override void Undo()
        {
            Microsoft.Office.Interop.PowerPoint.Adjustments adj = null;
            try
            {
                adj = Shape.Shape.Adjustments;
                // Writes the snapshot back in the same position order the constructor read it.
                for (int i = 0; i < adjustments.Count; i++)
                {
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
            // The slide pane is activated before the highlight moves to the shape.
            ActivateSlidePane();
            highlight.Update(Shape);
        }

        public override void Dispose()
        {
        }
    }
}
